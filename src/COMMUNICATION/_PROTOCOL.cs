/*
 * Three protocol choices numbered 0 to 2, with BINARY as the zero default.
 */
namespace COMMUNICATION
{ //
    //  Host command protocol
    //
    public enum _PROTOCOL
    {
        BINARY = 0,
        ECP_DEFAULT = 1,
        ECP_BUSADDRESS = 2
    }
}
