/*
 * Two zero-based enums for network sockets: where a socket's data is routed, and which TCP or UDP
 * role the socket takes.
 */
namespace DMXface_CONTROLLER
{
    public enum NW_DATADESTS
    {
        SOCKET_DEST_MAIN = 0,
        SOCKET_DEST_ACTIVESEND,
        SOCKET_DEST_TRIGGER
    }

    public enum NW_SOCKET_MODES
    {
        SOCKET_MODE_OFF = 0,
        SOCKET_MODE_TCPSERVER,
        SOCKET_MODE_TCPCLIENT,
        SOCKET_MODE_UDPSERVER,
        SOCKET_MODE_UDPCLIENT,
        SOCKET_MODE_UDPBROAD
    }
}
