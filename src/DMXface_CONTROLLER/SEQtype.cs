/*
 * Sequence targets, in three numbered bands: single ports 1 to 6, LAN sockets 16 to 23, and
 * character buffers 224 to 235.
 */
namespace DMXface_CONTROLLER
{
    public enum SEQtype
    {
        NOT_USED = 0,
        IR_CODE, //1
        SERIAL_PORT1,//2
        BUS_COMMAND, //3
        SERIAL_PORT2, //4
        MIDI_OUT, //5
        KNX_COMMAND, //6

        /// <summary>
        /// Socket n maps to 16 + n, so LAN_SOCKET5 is 21.
        /// </summary>
        LAN_SOCKET0 = 16,
        LAN_SOCKET1,
        LAN_SOCKET2,
        LAN_SOCKET3,
        LAN_SOCKET4,
        LAN_SOCKET5,
        LAN_SOCKET6,
        LAN_SOCKET7,

        CharBuffer1 = 224,
        CharBuffer2,
        CharBuffer3,
        CharBuffer4,
        CharBuffer5,
        CharBuffer6,
        CharBuffer7,
        CharBuffer8,
        CharBuffer9,
        CharBuffer10,
        CharBuffer11,
        CharBuffer12
    }
}
