/*
 * Connection states, counted upward implicitly from CLOSED as zero.
 */
namespace COMMUNICATION
{
    //************ CH341 Application Status status **********

    public enum G_STATUS
    {
        CLOSED = 0,
        OPEN,
        CLOSED_ERR,
        ERRROR_DETECT,
        CONNECTING,
        CLOSING
    }
}
