/*
 * Keeps one link open to a device, either over TCP or through an FTDI USB serial adapter via the
 * D2XX library, and wraps payloads in STX/length/ETX frames. Discovery fills the static
 * COMMchannels array: USB adapters are listed through D2XX, and LAN devices are appended as their
 * replies to a UDP broadcast query arrive. An INITIALIZE overload then selects a channel and
 * starts a background controller thread. That thread opens the link, reopens it after errors,
 * counts down the shared timeout and raises EVENT_DATA_RECEIVED for frames nobody asked for. SEND
 * blocks its caller: it frames and writes the payload, then polls for the reply while the
 * controller thread counts TIMER_TIMEOUT down, and while that timer runs the controller leaves the
 * receive buffer alone. COMM's static fields are shared between the caller's thread, the
 * controller thread and the UDP receiver thread.
 */
using MibeRix;
using System;
using System.Net.Sockets;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace COMMUNICATION
{
    internal static class COMM
    {
        /// <summary>
        /// Link state, read and written by both the caller's thread and the controller thread.
        /// Every send and receive requires OPEN. CLOSED makes the controller reopen at once,
        /// CLOSED_ERR makes it wait for TIMER_RECONNECT, and ERRROR_DETECT makes it close the link
        /// and reopen it.
        /// </summary>
        static public G_STATUS CONN_STATUS = G_STATUS.CLOSED;
        /// <summary>
        /// Set true by CLOSE, by failed LAN and USB opens and by a send that throws.
        /// </summary>
        static public bool CONNECTION_LOST = true;

        #region " STRUCTURES "

        /// <summary>
        /// One discovered or configured device. USB entries get DEVserial and DEVname from D2XX,
        /// and LAN entries get the fields parsed from a UDP reply. DEVprotocol selects the framing
        /// that both RX_PROTOCOLL_CHECK and SEND_DATA_WITH_PROTOCOLL apply.
        /// </summary>
        public struct _COMM_CHANNEL
        {
            public _DEVICE_TYPES DEVtype;
            public string DEVname;
            /// <summary>
            /// Setup-mode name taken from the "ST" reply line, with NUL characters removed.
            /// </summary>
            public string DEVnameSETUP;

            public string DEVserial;
            public string DEVversion;

            /// <summary>
            /// Taken from the "MC" reply line; INITIALIZE(string) compares it with the caller's
            /// identifier.
            /// </summary>
            public string LAN_MAC;

            public string LAN_IP;
            /// <summary>
            /// Set only by the "LP" reply line or by INITIALIZE(string, int); INITIALIZE leaves it
            /// 0 otherwise.
            /// </summary>
            public UInt16 LAN_PORT;
            public string LAN_SUBNET;
            public string LAN_GATEWAY;
            public _PROTOCOL DEVprotocol;
            public bool DMXface_GATEWAY;

            /// <summary>
            /// Passed to FT_SetBaudRate by OPEN_USB.
            /// </summary>
            public int BAUDrate;

            /// <summary>
            /// Sets the defaults: type NOT_SET, empty strings, port 0, ECP_DEFAULT framing and
            /// 115200 baud. Entries added by Array.Resize start zeroed, so each caller runs this on
            /// a new entry before filling it in.
            /// </summary>
            public void INITIALIZE()
            {
                DEVtype = _DEVICE_TYPES.NOT_SET;
                DEVname = "";
                DEVserial = "";

                LAN_IP = "";
                LAN_PORT = 0;

                DEVprotocol = _PROTOCOL.ECP_DEFAULT;
                DMXface_GATEWAY = false;

                LAN_MAC = "";
                BAUDrate = 115200;

                LAN_SUBNET = "";
                LAN_GATEWAY = "";
                DEVversion = "";
            }
        }

        public enum TX_STATUS : int
        {
            waitSTX = 0,      // wait STX         default
            waitLEN8 = 1,     // wait LEN         << generic, no header, no ETX, Len present
            waitLEN16low = 2, // wait LEN         << USBface
            waitLEN16high = 3,// wait LEN         << USBface
            waitTOadr = 4,    // wait TO   adress << RS485              
            waitFROMadr = 5,  // wait FROM adress << RS485   
            waitDATA = 6,     // get DATA
            waitETX = 7,      // wait ETX (complete)
        }

        /// <summary>
        /// Sends one UDP broadcast query. It then hands every datagram received afterwards to
        /// EVENT_UDP_RECEIVED from its own thread, until Close stops that thread.
        /// </summary>
        private class UDPbroadcast_SERACH
        {
            public delegate void _EVENT_UDP_RECEIVED(int LENGTH, byte[] DATEN);
            public event _EVENT_UDP_RECEIVED EVENT_UDP_RECEIVED;

            private System.Net.Sockets.Socket UDP_SOCKET;
            private bool TH_RECEIVE_RUN;
            private bool TH_RECEIVE_ACTIVE;

            /// <summary>
            /// Two-letter query codes, sent after the "PW " line, each on its own line ending in CR
            /// LF. RECEIVE_UDP_RESPONSE reads back the replies for MN, ST, LI, SM, GW, LP, MC and
            /// VR and ignores the others.
            /// </summary>
            string[] COMMANDS = 
            {
            // Group 1 - Network Reply required
            "MC", // Retrieve the MAC address
            "VR", // Retrieve the version ID
            "MN", // Model Name
            "UN", // Unit Name

            // Group 2 - Setup Mode Reply only
            "ST", // Retrieve the setup mode name

            // Group 3 - Setup Mode Write required
            "IM", // Retrieve the DHCP state  
            "OP", // Retrieve the IP address obtainment method
            "DD", // Retrieve the domain name service Dynamic DNS state 
            "CP", // Retrieve the security protocol settings state                
            "PO", // Retrieve the option code + port number state                
            "DG", // Retrieve the Diagnostic Messages setting state 
            "KA", // Retrieve the TCP keep alive messages state 
            "KI", // Retrieve the keep alive message intervals 
            "KE", // Retrieve the keep alive retry count message
            "RI", // Retrieve the retransmission interval 

            "LI", // Local IP address 
            "SM", // Subnet mask 
            "GW", // Gateway 
            "DS", // DNS server address 
                  
            "PI", // Primary DNS name or IP 
            "PP", // Primary DNS port 

            "DX", // Backup DNS name or IP 
            "DP", // Backup DNS port 
            "DI", // DNS retry interval 
            "DW", // Retry write if no DNS response 
            "DH", // Duration of“Hold onValue”in minutes 
            "LP", // Local port 
            "RP", // Remote writes port 
            "RH", // Remote reads port 
            "BR", // Baud Rate  
            "DB", // Data bits 

            "PR", // Parity 
            "SB", // Stop Bits 
            "FL", // Flow ctrl 
            "IT", // Inter-charact Timeout 
            "PT", // Packing timeout 
            "PS", // Packet size 
            "PD", // Packing delimiter 
            "TE", // Inactivity timeout enabled 
            "SS", // Send on silence 
            "NP", // Network packing enabled 
            "SP"  // Serial port protocol
        };

            /// <summary>
            /// Binds a broadcast-enabled UDP socket and starts the receiver thread, then sends the
            /// query asynchronously to the broadcast address on port 50001. Any exception is
            /// swallowed, so a failed search just adds no LAN entries.
            /// </summary>
            public void UDP_BROADCAST_SEARCH()
            {
                System.Net.IPAddress intIP;

                System.Net.EndPoint Local;
                System.Net.EndPoint Remote;
                byte[] arrBytes;
                try
                {
                    foreach (System.Net.IPAddress ip in System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList)
                    {
                        if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        {
                            intIP = ip;
                            break;
                        }
                    }
                    // Any local address with port 0, so the system picks the local port; replies
                    // come back to that port.
                    Local = new System.Net.IPEndPoint(IPAddress.Any, 0);
                    UDP_SOCKET = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
                    UDP_SOCKET.EnableBroadcast = true;
                    UDP_SOCKET.Bind(Local);
                    Remote = new System.Net.IPEndPoint(System.Net.IPAddress.Broadcast, 0);

                    // START RECEIVER
                    Thread TH_RX_2 = new Thread(UDP_RECEIVER);
                    // The receiver starts before the query goes out, so replies that arrive at
                    // once are not missed.
                    TH_RX_2.Start();

                    // SEND Broadcast Packet 
                    Remote = new System.Net.IPEndPoint(System.Net.IPAddress.Broadcast, 50001);
                    arrBytes = SeachMsgBytes();
                    // The socket is passed as the state object so SendToCallback can finish the
                    // send on it.
                    UDP_SOCKET.BeginSendTo(arrBytes, 0, arrBytes.Length, System.Net.Sockets.SocketFlags.None, Remote, new AsyncCallback(SendToCallback), UDP_SOCKET);
                }
                catch { }
            }

            // THREAD FUNCTION : RECEIVER  
            private void UDP_RECEIVER()
            {
                int LENGTH = 0;
                byte[] DATEN = new byte[0];
                // These two flags are the handshake with Close: Close clears TH_RECEIVE_RUN and
                // then waits for TH_RECEIVE_ACTIVE to drop.
                TH_RECEIVE_RUN = true;
                TH_RECEIVE_ACTIVE = true;
                while (TH_RECEIVE_RUN)
                {
                    // Polls the socket in a tight loop; nothing is read until bytes are queued.
                    if (UDP_SOCKET.Available > 0)
                    {
                        // The buffer is sized to all bytes queued on the socket at this moment.
                        LENGTH = UDP_SOCKET.Available;
                        DATEN = new byte[LENGTH];
                        UDP_SOCKET.Receive(DATEN, LENGTH, SocketFlags.None);

                        if (DATEN.Length > 0)
                        {
                            // Raised on the receiver thread, so RECEIVE_UDP_RESPONSE appends to
                            // COMMchannels on this thread while the caller may be reading the
                            // array.
                            EVENT_UDP_RECEIVED(DATEN.Length, DATEN);
                        }
                    }
                }
                TH_RECEIVE_ACTIVE = false;
            }
            /// <summary>
            /// Finishes the asynchronous broadcast send; send errors are swallowed.
            /// </summary>
            private void SendToCallback(IAsyncResult ar)
            {
                if (ar.IsCompleted)
                {
                    Socket SendSock = (Socket)ar.AsyncState;
                    try
                    {
                        int intBytesSent = SendSock.EndSendTo(ar);
                    }
                    catch { }
                }
            }
            /// <summary>
            /// Builds the query: the first 10 bytes of arrHdrBytes, then the ASCII text "PW " CR
            /// LF, then each COMMANDS entry followed by CR LF. With the 42 codes the text is 5 + 42
            /// × 4 = 173 bytes, so the query is 183 bytes long.
            /// </summary>
            private byte[] SeachMsgBytes()
            {
                short intLoopStepper = 0;
                string strEmpty = "PW " + '\r' + '\n';
                intLoopStepper = 0;
                while (intLoopStepper < COMMANDS.Length)
                {
                    strEmpty = strEmpty + COMMANDS[intLoopStepper] + '\r' + '\n';
                    intLoopStepper = (short)(intLoopStepper + 1);
                }

                byte[] arrMsgDataBytes = Encoding.ASCII.GetBytes(strEmpty);
                byte[] arrHdrBytes = { 77, 65, 255, 255, 255, 255, 255, 255, 255, 255, 13, 10 };
                byte[] arrByteQuery =
                    new byte[(10 + arrMsgDataBytes.Length)];

                // Only 10 of the 12 header bytes are copied, which fills exactly the 10 bytes
                // reserved at the front of arrByteQuery.
                Array.ConstrainedCopy(arrHdrBytes, 0, arrByteQuery, 0, 10);
                Array.ConstrainedCopy(arrMsgDataBytes, 0, arrByteQuery, 10, arrMsgDataBytes.Length);
                return arrByteQuery;
            }

            /// <summary>
            /// Stops the receiver: clears the run flag, gives the thread 100 ms, then waits at most
            /// a million spin iterations for TH_RECEIVE_ACTIVE to fall, so a thread that never
            /// stops cannot hang the caller. The socket is closed afterwards, and exceptions are
            /// swallowed.
            /// </summary>
            public void Close()
            {
                try
                {
                    TH_RECEIVE_RUN = false;

                    Thread.Sleep(100);

                    int LOCK = 0;
                    while (TH_RECEIVE_ACTIVE)
                    {
                        LOCK++;
                        if (LOCK > 1000000) { break; }
                    }

                    // The socket is null when UDP_BROADCAST_SEARCH threw before creating it.
                    if (UDP_SOCKET != null) { UDP_SOCKET.Close(); }

                }
                catch { }
            }
        }

        #endregion

        #region " VARIABLES "

        /// <summary>
        /// All known devices. GET_DEVICES rebuilds the array and UDP replies extend it. COMMindex
        /// selects the active entry, and a value of -1 makes the controller thread exit and
        /// DEVICE_RECEIVE refuse to read.
        /// </summary>
        public static _COMM_CHANNEL[] COMMchannels;
        static int COMMindex = 0;

        /// <summary>
        /// D2XX handle written by FT_OpenBySerialNumber; CLOSE passes it to FT_Close when it is
        /// nonzero.
        /// </summary>
        static uint USB_HANDLE = 0;

        /// <summary>
        /// Controllers OPEN definitions
        /// </summary>
        static int TIMER_RECONNECT = 0;
        /// <summary>
        /// Controllers Communications Controlling
        /// </summary>
        static int TIMER_TIMEOUT = 0;
        /// <summary>
        /// Counts controller cycles during which a partial frame has been waiting. Once it passes
        /// 50 the partial frame is discarded.
        /// </summary>
        static int TIMER_STUCK_FRAME = 0;

        // LAN interface
        static TcpClient MyClient;
        /// <summary>
        /// Stream of MyClient, used for every LAN read and write.
        /// </summary>
        static NetworkStream STREAM;

        /// <summary>
        /// THREADrun keeps the controller loop going, and THREADactive stays true until the loop
        /// has exited. The INITIALIZE overloads spin on THREADactive, so the old controller has
        /// ended before a new one starts.
        /// </summary>
        static bool THREADrun;
        static bool THREADactive;

        /// <summary>
        /// Set true by a successful LAN or USB open.
        /// </summary>
        public static bool CONNECTION_AVAILABLE = false;

        // DATA LOGGING SYSTEM
        static _RX_STATUS RX_STATUS = _RX_STATUS.RX_FREE;

        /// <summary>
        /// Receive buffer. Chunks are appended here until RX_PROTOCOLL_CHECK finds a whole frame,
        /// and the buffer is then cut down to that frame's payload. SEND or the event handler reads
        /// it before RX_RESET empties it.
        /// </summary>
        public static byte[] RX_DATA;
        /// <summary>
        /// Filled by RX_GetCommandReflections from a completed frame; RX_RESET sets it back to 0.
        /// </summary>
        public static byte RX_COMMAND_REFLECTION;
        public static byte RX_COMMAND_REFLECTION_OPTION;
        public static int RX_COMMAND_OBJECTNR;

        /// <summary>
        /// The TO and FROM bytes of the last bus-address frame received.
        /// </summary>
        public static byte BUSADDR_FROM;
        public static byte BUSADDR_TO;
        /// <summary>
        /// Written as the FROM byte of every outgoing bus-address frame.
        /// </summary>
        public static byte BUSADDR_THIS_APLICATION = 0xE0;

        /// <summary>
        /// Kept so that CLOSE can stop the receiver thread and close the UDP socket.
        /// </summary>
        private static UDPbroadcast_SERACH UDP_SEARCH;
        #endregion

        #region " FUNKTIONEN für USB "

        // getting number of devices
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_ListDevices")]
        public static extern uint FT_GetNumberOfDevices(ref uint lngNumberOfDevices, Byte[] pvArg2, uint lngFlags);
        /// <summary>
        /// The same D2XX export as the line above, but with a buffer for one device's text.
        /// GET_DEVICES calls it with FT_LIST_BY_INDEX and passes the device index as the first
        /// argument.
        /// </summary>
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_ListDevices")]
        public static extern uint FT_GetDeviceString(uint lngHandle, Byte[] lpszDeviceString, uint lngFlags);
        /// <summary>
        /// Flags for FT_ListDevices and FT_OpenEx. GET_DEVICES combines FT_LIST_BY_INDEX with the
        /// description flag or the serial-number flag to choose which string comes back.
        /// </summary>
        const uint FT_OPEN_BY_SERIAL_NUMBER = 1;
        const uint FT_OPEN_BY_DESCRIPTION = 2;
        const uint FT_LIST_NUMBER_ONLY = 0x80000000;
        const uint FT_LIST_BY_INDEX = 0x40000000;
        const uint FT_LIST_ALL = 0x20000000;

        [DllImport("FTD2XX.DLL", EntryPoint = "FT_GetDeviceInfo")]
        public static extern uint FT_GetDeviceInfo(
            uint lngHandle, ref uint lngFT_Type, ref uint lngID, byte[] pucSerialNumber, string pucDescription, ref byte pvDummy);

        [DllImport("FTD2XX.DLL", EntryPoint = "FT_Open")]
        public static extern uint FT_OpenByIndex(uint intDeviceNumber, ref uint lngHandle);
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_OpenEx")]
        public static extern uint FT_OpenBySerialNumber(string SerialNumber, uint lngFlag, ref uint lngHandle);
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_Close")]
        public static extern uint FT_Close(uint lngHandle);

        [DllImport("FTD2XX.DLL", EntryPoint = "FT_Read")]
        public static extern uint FT_Read_String(uint lngHandle, string lpvBuffer, uint lngBufferSize, ref uint lngBytesReturned);
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_Read")]
        public static extern uint FT_Read_Bytes(uint lngHandle, byte[] lpvBuffer, uint lngBufferSize, ref uint lngBytesReturned);
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_Write")]
        public static extern uint FT_Write_String(uint lngHandle, uint lpvBuffer, uint lngBufferSize, ref uint lngBytesWritten);
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_Write")]
        public static extern uint FT_Write_Bytes(uint lngHandle, byte[] lpvBuffer, uint lngBufferSize, ref uint lngBytesWritten);

        [DllImport("FTD2XX.DLL", EntryPoint = "FT_SetBaudRate")]
        public static extern uint FT_SetBaudRate(uint lngHandle, uint lngBaudRate);
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_SetDataCharacteristics")]
        public static extern uint FT_SetDataCharacteristics(uint lngHandle, byte byWordLength, byte byStopBits, byte byParity);
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_SetFlowControl")]
        public static extern uint FT_SetFlowControl(uint lngHandle, uint intFlowControl, byte byXonChar, byte byXoffChar);

        [DllImport("FTD2XX.DLL", EntryPoint = "FT_ResetDevice")]
        public static extern uint FT_ResetDevice(uint lngHandle);

        [DllImport("FTD2XX.DLL", EntryPoint = "FT_SetDtr")]
        public static extern uint FT_SetDtr(uint lngHandle);
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_ClrDtr")]
        public static extern uint FT_ClrDtr(uint lngHandle);
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_SetRts")]
        public static extern uint FT_SetRts(uint lngHandle);
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_ClrRts")]
        public static extern uint FT_ClrRts(uint lngHandle);

        [DllImport("FTD2XX.DLL", EntryPoint = "FT_GetModemStatus")]
        public static extern uint FT_GetModemStatus(uint lngHandle, ref uint lngModemStatus);
        /// <summary>
        /// Returns the number of bytes waiting in the receive queue; DEVICE_RECEIVE then reads
        /// exactly that many.
        /// </summary>
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_GetQueueStatus")]
        public static extern uint FT_GetQueueStatus(uint lngHandle, ref uint lngRxBytes);

        // BAUD RATES
        const uint FT_BAUD_300 = 300;
        const uint FT_BAUD_600 = 600;
        const uint FT_BAUD_1200 = 1200;
        const uint FT_BAUD_2400 = 2400;
        const uint FT_BAUD_4800 = 4800;
        const uint FT_BAUD_9600 = 9600;
        const uint FT_BAUD_14400 = 14400;
        const uint FT_BAUD_19200 = 19200;
        const uint FT_BAUD_38400 = 38400;
        const uint FT_BAUD_57600 = 57600;
        const uint FT_BAUD_115200 = 115200;
        const uint FT_BAUD_230400 = 230400;
        const uint FT_BAUD_460800 = 460800;
        const uint FT_BAUD_921600 = 921600;

        // DATABITS
        const byte FT_DATA_BITS_7 = 7;
        const byte FT_DATA_BITS_8 = 8;

        // STOP BITS
        const byte FT_STOP_BITS_1 = 0;
        const byte FT_STOP_BITS_2 = 2;

        // PARITY
        const byte FT_PARITY_NONE = 0;
        const byte FT_PARITY_ODD = 1;
        const byte FT_PARITY_EVEN = 2;
        const byte FT_PARITY_MARK = 3;
        const byte FT_PARITY_SPACE = 4;

        // FLOW CONTROL
        const uint FT_FLOW_NONE = 0;

        // MODEM STATUS
        const uint FT_MODEM_STATUS_CTS = 0x0010;
        const uint FT_MODEM_STATUS_DSR = 0x0020;
        const uint FT_MODEM_STATUS_RI = 0x0040;
        const uint FT_MODEM_STATUS_DCD = 0x0080;

        #endregion

        #region " EVENTS "

        /// <summary>
        /// Raised on the controller thread for each frame that arrives outside a SEND, after its
        /// last two bytes have been moved into the RX_COMMAND_REFLECTION fields. Handlers must read
        /// RX_DATA during the call, because the controller resets it right after.
        /// </summary>
        public delegate void _EVENT_DATA_RECEIVED();
        public static event _EVENT_DATA_RECEIVED EVENT_DATA_RECEIVED;

        #endregion

        #region " SOFTWARE INTERFACE "

        /// <summary>
        /// Configures a single LAN channel with the given address and port and starts the
        /// controller. The controller connects on its first cycle, because CLOSE leaves the status
        /// CLOSED. The port is cast to ushort, so 70000 would become 4464.
        /// </summary>
        public static void INITIALIZE(string new_IP, int new_PORT)
        {
            CLOSE(true);
            // Waits for the previous controller thread to leave its loop, so two controllers never
            // share the static state.
            while (THREADactive) { }

            COMMindex = 0;
            COMMchannels = new _COMM_CHANNEL[1];
            COMMchannels[0].INITIALIZE();
            COMMchannels[0].LAN_IP = new_IP;
            COMMchannels[0].LAN_PORT = (ushort)new_PORT;
            COMMchannels[0].DEVprotocol = _PROTOCOL.ECP_DEFAULT;
            COMMchannels[0].DEVtype = _DEVICE_TYPES.LAN_PORT;

            RX_RESET();
            // Zeroed so that a later CLOSE does not pass an old USB handle to FT_Close.
            USB_HANDLE = 0;

            Thread TH_BASE = new Thread(Thread_COMMUNICATION_CONTROLLER);
            TH_BASE.Start();
        }

        /// <summary>
        /// Selects an entry that an earlier GET_DEVICES put into COMMchannels and starts the
        /// controller on it. A negative INDEX makes the controller exit on its first cycle.
        /// </summary>
        public static void INITIALIZE(int INDEX)
        {
            try
            {
                CLOSE(true);
                while (THREADactive) { }

                COMMindex = INDEX;

                RX_RESET();

                Thread TH_BASE = new Thread(Thread_COMMUNICATION_CONTROLLER);
                TH_BASE.Start();
            }
            catch
            {
                // -1 also makes any controller thread that was started leave its loop.
                COMMindex = -1;
            }
        }
        /// <summary>
        /// Runs discovery, waits one second for UDP replies, then selects the first channel whose
        /// serial, MAC or IP equals Kennung, checking the three in that order for each entry. If
        /// nothing matches it returns Device_not_found and starts no controller.
        /// </summary>
        public static COMM_ERRORS INITIALIZE(string Kennung)
        {
            CLOSE(true);
            while (THREADactive) { }

            GET_DEVICES();

            // UDP replies are appended by the receiver thread during this pause; devices that
            // answer later are not searched.
            Thread.Sleep(1000);


            // SEARCH Index by Kennung
            int D = 0;
            bool GefundeneID = false;
            // D keeps its value after the break, so after the loop it holds the index of the
            // match.
            for (D = 0; D < COMMchannels.Length; D++)
            {
                if (COMMchannels[D].DEVserial == Kennung) 
                { GefundeneID = true; break; } // USB 

                if (COMMchannels[D].LAN_MAC == Kennung) 
                { GefundeneID = true; break; } // LAN with MacAddress

                if (COMMchannels[D].LAN_IP == Kennung)  
                { GefundeneID = true; break; } // LAN with IP
            }

            if (GefundeneID)
            {
                COMMindex = D;

                RX_RESET();

                Thread TH_BASE = new Thread(Thread_COMMUNICATION_CONTROLLER);
                TH_BASE.Start();

                return COMM_ERRORS.OK;
            }
            else
            {
                return COMM_ERRORS.Device_not_found;
            }
        }
        /// <summary>
        /// Loops roughly every 5 ms plus its own work. Each cycle it measures the elapsed time and
        /// counts down TIMER_TIMEOUT, closes the link after ERRROR_DETECT, and reopens it at once
        /// when CLOSED or every 5000 ms when CLOSED_ERR. When no SEND is waiting it also reads and
        /// parses incoming bytes.
        /// </summary>
        private static void Thread_COMMUNICATION_CONTROLLER()
        {
            THREADrun = true; THREADactive = true;
            // Only the millisecond part of the clock, 0 to 999, is used.
            int TIMESTAMP_REF = DateTime.Now.Millisecond;
            while (THREADrun)
            {
                if (COMMindex < 0) { break; }
                int TIMESTAMP_NOW = DateTime.Now.Millisecond;
                int TIMESTAMP_DIFF = TIMESTAMP_NOW - TIMESTAMP_REF;
                // The step is clamped to 0..50. When the second rolls over, for example from 990
                // to 5, the difference of -985 counts as 50, and any longer gap also counts as 50.
                // The timers therefore advance by at most 50 per cycle.
                if (TIMESTAMP_DIFF > 50 | TIMESTAMP_DIFF < 0) { TIMESTAMP_DIFF = 50; }
                TIMESTAMP_REF = TIMESTAMP_NOW;



                // ********************************************************************
                //                       ---  TIMER OPERATIONS ---
                // 1ms
                if (TIMER_TIMEOUT > 0)
                {
                    // SEND_DATA_WITH_PROTOCOLL waits on this timer, and only this thread decreases
                    // it, so the caller's wait ends when this loop has counted it down to zero.
                    TIMER_TIMEOUT -= TIMESTAMP_DIFF;
                }

                //CHECK IF CONNECTION ACTIVE
                if (CONN_STATUS == G_STATUS.ERRROR_DETECT)
                {
                    // CLOSE(false) keeps this loop running and leaves the status CLOSED, so the
                    // block below reopens the link in the same cycle.
                    CLOSE(false);
                }

                if (COMMindex >= 0)
                {
                    //Check if ports is disconnected and try to re-open 
                    try
                    {
                        // CLOSED means no open has failed yet, so an open is tried every cycle. A
                        // failed open sets CLOSED_ERR, which uses the slower retry below instead.
                        if (CONN_STATUS == G_STATUS.CLOSED)
                        {
                            if (COMMchannels[COMMindex].DEVtype == _DEVICE_TYPES.LAN_PORT)
                            {
                                OPEN_LANPORT();
                            }
                            if (COMMchannels[COMMindex].DEVtype == _DEVICE_TYPES.USB)
                            {
                                OPEN_USB();
                            }
                        }
                    }
                    catch { }

                    // Reconnect after Error
                    if (CONN_STATUS == G_STATUS.CLOSED_ERR)
                    {
                        // Because each step is capped at 50, the 5000 ms wait takes at least 100
                        // cycles.
                        TIMER_RECONNECT -= TIMESTAMP_DIFF;
                        if (TIMER_RECONNECT <= 0)
                        {
                            TIMER_RECONNECT = 5000;
                            if (COMMchannels[COMMindex].DEVtype == _DEVICE_TYPES.LAN_PORT)
                            {
                                OPEN_LANPORT();
                            }
                            if (COMMchannels[COMMindex].DEVtype == _DEVICE_TYPES.USB)
                            {
                                OPEN_USB();
                            }
                        }
                    }



                    // ----------------------- !!! RECEIVE !!! -------------------------------

                    if (RX_STATUS != _RX_STATUS.RX_COMPLETE && TIMER_TIMEOUT <= 0)
                    {
                        // Reached only while no SEND is waiting for its reply (TIMER_TIMEOUT <=
                        // 0), so the caller's own polling receives the response. It is also
                        // skipped while a completed frame has not yet been consumed.
                        COMM_ERRORS RX_ERROR = DEVICE_RECEIVE();
                        switch (RX_ERROR)
                        {
                            case COMM_ERRORS.OK:
                            // not complete
                            case COMM_ERRORS.DATA_FRAME_NOT_COMPLETE:
                                // Counts cycles, not milliseconds, also those in which no new
                                // byte came. After 51 cycles with a partial frame it is thrown
                                // away so a truncated frame cannot block the receiver.
                                if (RX_STATUS != _RX_STATUS.RX_RECEIVING) break;
                                TIMER_STUCK_FRAME++;
                                if (TIMER_STUCK_FRAME > 50)
                                {
                                    RX_RESET();
                                }
                                break;

                            // complete
                            case COMM_ERRORS.DATA_FRAME_COMPLETE:

                                // Only frames collected here lose their last two bytes; replies
                                // returned through SEND keep them.
                                RX_GetCommandReflections(ref RX_DATA, RXprocessing.CommandReflection); // DETECT Command relection in RX-ptotocol-dataframe
                                //
                                EVENT_DATA_RECEIVED.Invoke();

                                //
                                RX_RESET();
                                break;

                            // Any other result, including Port_not_opened while the link is down
                            // and a bad STX or ETX, discards the buffer, so the next byte starts a
                            // new frame.
                            default:

                                RX_RESET();
                                break;
                        }
                    }
                }
                Thread.Sleep(5);
            }
            THREADactive = false;
        }
        /// <summary>
        /// Closes the TCP client, the stream, the UDP search and the USB handle, swallowing the TCP
        /// errors, and ends with status CLOSED. FINALLY true also stops the controller loop; with
        /// false the loop keeps running and reopens the link on its next pass.
        /// </summary>
        public static void CLOSE(bool FINALLY = true)
        {

            CONN_STATUS = G_STATUS.CLOSING;
            CONNECTION_LOST = true;

            if (FINALLY)
            {
                THREADrun = false;
            }

            try
            {
                if (MyClient != null)
                {
                    MyClient.Close();
                }
            }
            catch { }
            try
            {
                if (STREAM != null)
                {
                    STREAM.Close();
                }
            }
            catch { }
            if (UDP_SEARCH != null)
            {
                UDP_SEARCH.Close();
            }


            if (USB_HANDLE > 0)
            {
                FT_Close(USB_HANDLE);
            }

            CONN_STATUS = G_STATUS.CLOSED;
        }
        /// <summary>
        /// Connects synchronously and blocks the controller thread while connecting. On success the
        /// status becomes OPEN; on failure it becomes CLOSED_ERR, and TIMER_RECONNECT is set to
        /// 5000 ms before the next attempt.
        /// </summary>
        private static void OPEN_LANPORT()
        {
            CONN_STATUS = G_STATUS.CONNECTING;
            // Any partial frame left from the previous connection is discarded.
            RX_RESET();
            try
            {
                MyClient = new TcpClient();
                // Nagle's algorithm is disabled so that short frames are sent immediately; the
                // send and receive timeouts bound blocking socket calls.
                MyClient.NoDelay = true;
                MyClient.ReceiveBufferSize = 2048;
                MyClient.SendBufferSize = 2048;
                MyClient.SendTimeout = 500;
                MyClient.ReceiveTimeout = 2000;

                MyClient.Connect(COMMchannels[COMMindex].LAN_IP, COMMchannels[COMMindex].LAN_PORT);
                if (MyClient.Connected)
                {
                    STREAM = MyClient.GetStream();
                    CONNECTION_AVAILABLE = true;
                    CONN_STATUS = G_STATUS.OPEN;
                }
                else
                {
                    CONN_STATUS = G_STATUS.CLOSED_ERR;
                    CONNECTION_LOST = true;
                    TIMER_RECONNECT = 5000;
                }
            }
            catch
            {
                // the failed client's socket is released before the next attempt makes a new one
                if (MyClient != null) MyClient.Close();
                CONN_STATUS = G_STATUS.CLOSED_ERR;
                TIMER_RECONNECT = 5000;
            }
        }
        private static void OPEN_USB()
        {
            CONN_STATUS = G_STATUS.CONNECTING;
            RX_RESET();

            // Each step must return 0, the D2XX success code, before the next runs. Any failure
            // ends in CLOSED_ERR with a 5000 ms retry, with the device closed again.
            if (FT_OpenBySerialNumber(COMMchannels[COMMindex].DEVserial, FT_OPEN_BY_SERIAL_NUMBER, ref USB_HANDLE) == 0)
            {
                if (FT_ResetDevice(USB_HANDLE) == 0)
                {
                    // Uses the channel's BAUDrate, which INITIALIZE sets to 115200.
                    if (FT_SetBaudRate(USB_HANDLE, (uint)COMMchannels[COMMindex].BAUDrate) == 0)
                    {
                        if (FT_SetFlowControl(USB_HANDLE, FT_FLOW_NONE, 0, 0) == 0)
                        {
                            // 8 data bits, 1 stop bit and no parity, with flow control off from
                            // the step above.
                            if (FT_SetDataCharacteristics(USB_HANDLE, FT_DATA_BITS_8, FT_STOP_BITS_1, FT_PARITY_NONE) == 0)
                            {
                                CONNECTION_AVAILABLE = true;
                                CONN_STATUS = G_STATUS.OPEN;
                                return;
                            }
                        }
                    }
                }
                // opened, but a later step failed: closed again, so the next attempt can open it
                FT_Close(USB_HANDLE);
            }
            CONN_STATUS = G_STATUS.CLOSED_ERR;
            CONNECTION_LOST = true;
            TIMER_RECONNECT = 5000;
        }
        /// <summary>
        /// Rebuilds COMMchannels from scratch. It closes the link and stops the controller, turns
        /// each FTDI device into a USB entry, and then starts the UDP search, whose replies add LAN
        /// entries later on the receiver thread. It returns OK in every case, because D2XX
        /// exceptions are swallowed and the list keeps the entries made so far.
        /// </summary>
        public static COMM_ERRORS GET_DEVICES()
        {
            CLOSE(true);

            // -1 makes DEVICE_RECEIVE refuse to read until an INITIALIZE overload selects an
            // entry.
            COMMindex = -1;
            UDP_SEARCH = new UDPbroadcast_SERACH();
            // Each reply is parsed by RECEIVE_UDP_RESPONSE on the UDP receiver thread.
            UDP_SEARCH.EVENT_UDP_RECEIVED += new UDPbroadcast_SERACH._EVENT_UDP_RECEIVED(RECEIVE_UDP_RESPONSE);

            string DDX = "";
            string SERIAL = "";

            COMMchannels = new _COMM_CHANNEL[0];

            try
            {
                uint DEVICES = 0;

                // USB 
                if (FT_GetNumberOfDevices(ref DEVICES, null, FT_LIST_NUMBER_ONLY) == 0 & DEVICES != 0)
                {
                    // USB devices are listed only when the count call returns 0, the D2XX success
                    // code, and reports at least one device.
                    byte[] DESCRIPTION = new byte[64];
                    for (uint K = 0; K < DEVICES; K++)
                    {
                        DESCRIPTION = new byte[64];
                        // The description is read into a 64-byte buffer and the serial number into
                        // a 16-byte buffer, each time by device index K.
                        FT_GetDeviceString(K, DESCRIPTION, FT_LIST_BY_INDEX | FT_OPEN_BY_DESCRIPTION);
                        DDX = SUPPORT.ARRAY_TO_STRING(ref DESCRIPTION, 0);
                        DESCRIPTION = new byte[16];
                        FT_GetDeviceString(K, DESCRIPTION, FT_LIST_BY_INDEX | FT_OPEN_BY_SERIAL_NUMBER);
                        SERIAL = SUPPORT.ARRAY_TO_STRING(ref DESCRIPTION, 0);

                        int LEN = COMMchannels.Length;
                        System.Array.Resize(ref COMMchannels, LEN + 1);
                        COMMchannels[LEN].INITIALIZE();

                        COMMchannels[LEN].DEVserial = SERIAL;
                        COMMchannels[LEN].DEVname = DDX;

                        COMMchannels[LEN].DEVtype = _DEVICE_TYPES.USB;

                        // IndexOf > 0 means "RS485" occurs after the first character. "USB-RS485",
                        // for example, gives index 4 and selects bus-address framing, while a name
                        // that starts with "RS485" keeps ECP_DEFAULT.
                        if (COMMchannels[LEN].DEVname.IndexOf("RS485") > 0)
                        {
                            COMMchannels[LEN].DEVprotocol = _PROTOCOL.ECP_BUSADDRESS;
                        }
                    }
                }
            }
            catch { }

            UDP_SEARCH.UDP_BROADCAST_SEARCH();
            return COMM_ERRORS.OK;
        }


        /// <summary>
        /// Writes raw bytes to the open link: LAN through STREAM, and USB through FT_Write_Bytes,
        /// whose D2XX status is cast directly to COMM_ERRORS. Any other device type returns OK
        /// without sending anything. A nonzero USB status or any exception sets ERRROR_DETECT, so
        /// the controller closes and reopens the link.
        /// </summary>
        private static COMM_ERRORS DEVICE_SEND(byte[] DATEN)
        {
            if (CONN_STATUS != G_STATUS.OPEN)
            {
                return COMM_ERRORS.Device_not_opened;
            }

            try
            {
                if (COMMchannels[COMMindex].DEVtype == _DEVICE_TYPES.LAN_PORT)
                {
                    STREAM.Write(DATEN, 0, DATEN.Length);
                    return COMM_ERRORS.OK;
                }
                else
                if (COMMchannels[COMMindex].DEVtype == _DEVICE_TYPES.USB)
                {
                    uint TX_SIZE = 0;
                    uint FT_ERROR = FT_Write_Bytes(USB_HANDLE, DATEN, (uint)DATEN.Length, ref TX_SIZE);
                    if (FT_ERROR != 0) { CONN_STATUS = G_STATUS.ERRROR_DETECT; }
                    return (COMM_ERRORS)FT_ERROR;
                }
                else
                {
                    return COMM_ERRORS.OK;
                }
            }
            catch
            {
                CONN_STATUS = G_STATUS.ERRROR_DETECT;
                CONNECTION_LOST = true;
                return COMM_ERRORS.Device_not_opened;
            }
        }
        /// <summary>
        /// Passes whatever bytes are waiting to RX_PROTOCOLL_CHECK and returns its result. With
        /// nothing waiting it returns OK, which both callers treat like an incomplete frame. It
        /// returns Port_not_opened unless the link is OPEN and a channel is selected.
        /// </summary>
        private static COMM_ERRORS DEVICE_RECEIVE()
        {
            if ((CONN_STATUS != G_STATUS.OPEN) | COMMindex < 0)
            {
                return COMM_ERRORS.Port_not_opened;
            }

            try
            {

                if (COMMchannels[COMMindex].DEVtype == _DEVICE_TYPES.LAN_PORT)
                {
                    // With nothing waiting, execution falls through to the OK at the end of the
                    // try block.
                    if (MyClient.Available > 0)
                    {
                        int BytesToRead = MyClient.Available;
                        byte[] BufferRx = new byte[BytesToRead];
                        try
                        {
                            // The rethrow reaches the outer catch, which sets ERRROR_DETECT.
                            STREAM.Read(BufferRx, 0, BytesToRead);
                        }
                        catch { Console.WriteLine("Error, Client Receive LEN = 0"); throw; }

                        return RX_PROTOCOLL_CHECK(ref BufferRx);
                    }
                }
                else
                if (COMMchannels[COMMindex].DEVtype == _DEVICE_TYPES.USB)
                {
                    uint Available = 0;
                    COMM_ERRORS FTDI_ERROR = (COMM_ERRORS)FT_GetQueueStatus(USB_HANDLE, ref Available);
                    // A queue-status error flags the link so the controller thread closes it and
                    // reconnects.
                    if (FTDI_ERROR != 0) { CONN_STATUS = G_STATUS.ERRROR_DETECT; return FTDI_ERROR; }
                    if (Available == 0)
                    {
                        return COMM_ERRORS.OK;
                    }
                    else
                    {
                        uint RX_READ_BYTES = 0;
                        byte[] BufferRx = new byte[Available];
                        // A read error is returned without changing the link status.
                        FTDI_ERROR = (COMM_ERRORS)FT_Read_Bytes(USB_HANDLE, BufferRx, Available, ref RX_READ_BYTES);
                        if (FTDI_ERROR != 0)
                        {
                            return FTDI_ERROR;
                        }
                        return RX_PROTOCOLL_CHECK(ref BufferRx);
                    }
                }


                return COMM_ERRORS.OK;
            }
            catch
            {
                CONN_STATUS = G_STATUS.ERRROR_DETECT;
                return COMM_ERRORS.Device_not_opened;
            }
        }

        #endregion

        #region " ECP-PROTOCOL "

        /// <summary>
        /// BEGIN RECEIVING NEW DATA
        /// </summary>
        private static void RX_RESET()
        {
            // Besides emptying the buffer, this clears both timers. Clearing TIMER_TIMEOUT lets
            // the controller resume receiving and lets a new SEND start.
            RX_DATA = new byte[0];
            RX_STATUS = _RX_STATUS.RX_FREE;
            RX_COMMAND_REFLECTION = 0;
            RX_COMMAND_REFLECTION_OPTION = 0;
            TIMER_TIMEOUT = 0;
            TIMER_STUCK_FRAME = 0;
        }
        /// <summary>
        /// Appends the new chunk to RX_DATA and checks the result against the channel's framing.
        /// ECP_DEFAULT and ECP_BUSADDRESS each accept two layouts, chosen by the first byte: 0x01
        /// with a two-byte length (low byte first), or 0x02 with a one-byte length, both ending in
        /// 0x03. Bytes after the frame's end are dropped when the payload is cut out.
        /// </summary>
        private static COMM_ERRORS RX_PROTOCOLL_CHECK(ref byte[] RECEIVED) // REV 11
        {
            // Marks a frame as started, which makes the controller's stuck-frame counter apply.
            if (RX_STATUS == _RX_STATUS.RX_FREE && RECEIVED.Length > 0)
            {
                RX_STATUS = _RX_STATUS.RX_RECEIVING;
            }

            switch (COMMchannels[COMMindex].DEVprotocol)
            {
                case _PROTOCOL.ECP_DEFAULT:

                    // The three-byte minimum below also covers the smallest 0x02 frame, STX LEN
                    // ETX with a length of 0.
                    int LEN = RX_DATA.Length;
                    System.Array.Resize(ref RX_DATA, RX_DATA.Length + RECEIVED.Length);
                    System.Array.Copy(RECEIVED, 0, RX_DATA, LEN, RECEIVED.Length); // ARRAY 

                    // header incomplete
                    if (RX_DATA.Length < 3)
                    {
                        return COMM_ERRORS.DATA_FRAME_NOT_COMPLETE;
                    }

                    if (RX_DATA[0] == 1) // STX (0x01)
                    {
                        if (RX_DATA.Length < 4)
                        {
                            return COMM_ERRORS.DATA_FRAME_NOT_COMPLETE;
                        }

                        // For example, 01 05 00 a b c d e 03 gives DATA_SIZE 5 + 0 × 256 = 5.
                        int DATA_SIZE = RX_DATA[1] + (RX_DATA[2] << 8);
                        // STX, two length bytes, the payload and ETX; the example above gives 9,
                        // with ETX at index 8.
                        int TOTAL_SIZE = DATA_SIZE + 4;

                        // check if ptocol complete // 1 LEN*2 ETX*1
                        if (RX_DATA.Length < TOTAL_SIZE)
                        {
                            return COMM_ERRORS.DATA_FRAME_NOT_COMPLETE;
                        }
                        else
                        {
                            if (RX_DATA[TOTAL_SIZE - 1] != 3) // ERROR WRONG ETX
                            {
                                return COMM_ERRORS.INVALID_FRAME_ETX_CHARACTER;
                            }

                            // Array.Copy handles a source and destination in the same array that
                            // overlap, so the payload moves down to index 0 intact.
                            System.Array.Copy(RX_DATA, 3, RX_DATA, 0, DATA_SIZE); // remove protocol bytes
                            System.Array.Resize(ref RX_DATA, DATA_SIZE);

                            RX_STATUS = _RX_STATUS.RX_COMPLETE;
                            return COMM_ERRORS.DATA_FRAME_COMPLETE;
                        }

                    }
                    else
                    if (RX_DATA[0] == 2) // STX (0x02)
                    {
                        if (RX_DATA.Length < 3)
                        {
                            return COMM_ERRORS.DATA_FRAME_NOT_COMPLETE;
                        }

                        // For example, 02 03 x y z 03 gives DATA_SIZE 3 and TOTAL_SIZE 6, with ETX
                        // at index 5 and the payload starting at index 2.
                        int DATA_SIZE = RX_DATA[1];
                        int TOTAL_SIZE = DATA_SIZE + 3;

                        // check if ptocol complete // 1 LEN*2 ETX*1
                        if (RX_DATA.Length < TOTAL_SIZE)
                        {
                            return COMM_ERRORS.DATA_FRAME_NOT_COMPLETE;
                        }
                        else
                        {
                            if (RX_DATA[TOTAL_SIZE - 1] != 3) // ERROR WRONG ETX
                            {
                                return COMM_ERRORS.INVALID_FRAME_ETX_CHARACTER;
                            }

                            System.Array.Copy(RX_DATA, 2, RX_DATA, 0, DATA_SIZE); // remove protocol bytes
                            System.Array.Resize(ref RX_DATA, DATA_SIZE);

                            RX_STATUS = _RX_STATUS.RX_COMPLETE;
                            return COMM_ERRORS.DATA_FRAME_COMPLETE;
                        }
                    }
                    else
                    {
                        // A first byte other than 0x01 or 0x02 is rejected, and the controller or
                        // SEND then discards the buffer.
                        return COMM_ERRORS.INVALID_STX_CHARACTER;
                    }
                // No framing: each read chunk counts as a complete frame as soon as it is appended
                // to whatever RX_DATA already held.
                case _PROTOCOL.BINARY:
                    System.Array.Resize(ref RX_DATA, RX_DATA.Length + RECEIVED.Length);
                    System.Array.Copy(RECEIVED, 0, RX_DATA, RX_DATA.Length - RECEIVED.Length, RECEIVED.Length); // ARRAY 
                    return COMM_ERRORS.DATA_FRAME_COMPLETE;

                // Layout is STX, length, TO address, FROM address, payload, ETX, where the length
                // counts the two address bytes as well as the payload.
                case _PROTOCOL.ECP_BUSADDRESS:

                    System.Array.Resize(ref RX_DATA, RX_DATA.Length + RECEIVED.Length);
                    System.Array.Copy(RECEIVED, 0, RX_DATA, RX_DATA.Length - RECEIVED.Length, RECEIVED.Length); // ARRAY 

                    // header incomplete
                    if (RX_DATA.Length < 5)
                    {
                        return COMM_ERRORS.DATA_FRAME_NOT_COMPLETE;
                    }

                    if (RX_DATA[0] == 1) // STX (0x01)
                    {
                        if (RX_DATA.Length < 6)
                        {
                            return COMM_ERRORS.DATA_FRAME_NOT_COMPLETE;
                        }

                        // For example, 01 05 00 20 E0 p q r 03 gives DATA_SIZE 5 and TOTAL_SIZE 9.
                        // TO is 0x20, FROM is 0xE0, and the payload p q r is 5 − 2 bytes starting
                        // at index 5.
                        int DATA_SIZE = RX_DATA[1] + (RX_DATA[2] << 8);
                        int TOTAL_SIZE = DATA_SIZE + 4;

                        // check if ptocol complete // 1 LEN*2 ETX*1
                        if (RX_DATA.Length < TOTAL_SIZE)
                        {
                            return COMM_ERRORS.DATA_FRAME_NOT_COMPLETE;
                        }
                        else
                        {
                            if (RX_DATA[TOTAL_SIZE - 1] != 3) // ERROR WRONG ETX
                            {
                                return COMM_ERRORS.INVALID_FRAME_ETX_CHARACTER;
                            }

                            if (DATA_SIZE < 2) // LEN must cover both bus addresses
                            {
                                return COMM_ERRORS.INVALID_FRAME_ETX_CHARACTER;
                            }

                            BUSADDR_TO = RX_DATA[3];
                            BUSADDR_FROM = RX_DATA[4];
                            System.Array.Copy(RX_DATA, 5, RX_DATA, 0, DATA_SIZE - 2); // remove protocol bytes
                            System.Array.Resize(ref RX_DATA, DATA_SIZE - 2);

                            RX_STATUS = _RX_STATUS.RX_COMPLETE;
                            return COMM_ERRORS.DATA_FRAME_COMPLETE;
                        }

                    }
                    else
                    if (RX_DATA[0] == 2) // STX (0x02)
                    {
                        if (RX_DATA.Length < 5)
                        {
                            return COMM_ERRORS.DATA_FRAME_NOT_COMPLETE;
                        }

                        // For example, 02 04 20 E0 p q 03 gives DATA_SIZE 4 and TOTAL_SIZE 7. TO
                        // is at index 2, FROM at index 3, and the 2-byte payload starts at index
                        // 4.
                        int DATA_SIZE = RX_DATA[1];
                        int TOTAL_SIZE = DATA_SIZE + 3;

                        // check if ptocol complete // 1 LEN*2 ETX*1
                        if (RX_DATA.Length < TOTAL_SIZE)
                        {
                            return COMM_ERRORS.DATA_FRAME_NOT_COMPLETE;
                        }
                        else
                        {
                            if (RX_DATA[TOTAL_SIZE - 1] != 3) // ERROR WRONG ETX
                            {
                                return COMM_ERRORS.INVALID_FRAME_ETX_CHARACTER;
                            }

                            if (DATA_SIZE < 2) // LEN must cover both bus addresses
                            {
                                return COMM_ERRORS.INVALID_FRAME_ETX_CHARACTER;
                            }

                            BUSADDR_TO = RX_DATA[2];
                            BUSADDR_FROM = RX_DATA[3];
                            System.Array.Copy(RX_DATA, 4, RX_DATA, 0, DATA_SIZE - 2); // remove protocol bytes
                            System.Array.Resize(ref RX_DATA, DATA_SIZE - 2);

                            RX_STATUS = _RX_STATUS.RX_COMPLETE;
                            return COMM_ERRORS.DATA_FRAME_COMPLETE;
                        }
                    }
                    else
                    {
                        return COMM_ERRORS.INVALID_STX_CHARACTER;
                    }

                // Any protocol value not handled above.
                default:
                    return COMM_ERRORS.Invalid_Parameter; ;
            }
        }
        /// <summary>
        /// Splits command metadata off the payload in place. The three fields are reset first, so a
        /// payload that is too short leaves them at 0, 0 and 65535. CommandReflection takes the
        /// last two bytes; GetSetObject takes the first four, with the object number high byte
        /// first.
        /// </summary>
        public static void RX_GetCommandReflections(ref byte[] Daten, RXprocessing RXprocess) // REV 11
        {
            RX_COMMAND_OBJECTNR = 65535; // init not valid 
            RX_COMMAND_REFLECTION = 0;
            RX_COMMAND_REFLECTION_OPTION = 0;

            switch (RXprocess)
            {
                case RXprocessing.CommandReflection:
                    // With fewer than two bytes the payload is left unchanged.
                    if (Daten.Length >= 2)
                    {
                        RX_COMMAND_REFLECTION = Daten[Daten.Length - 2];
                        RX_COMMAND_REFLECTION_OPTION = Daten[Daten.Length - 1];
                        RX_COMMAND_OBJECTNR = 65535; // init not valid 
                        System.Array.Resize(ref Daten, Daten.Length - 2);
                    }
                    return;

                // For example, 10 20 01 2C d gives reflection 0x10, option 0x20, object 0x012C =
                // 300 and payload d.
                case RXprocessing.GetSetObject:
                    if (Daten.Length >= 4)
                    {
                        RX_COMMAND_REFLECTION = Daten[0];
                        RX_COMMAND_REFLECTION_OPTION = Daten[1];
                        RX_COMMAND_OBJECTNR = (Daten[2] << 8) + Daten[3];

                        // move all data bytes down 
                        System.Array.Copy(Daten, 4, Daten, 0, Daten.Length - 4);

                        //resize protocol array to data only                      
                        System.Array.Resize(ref Daten, Daten.Length - 4);
                    }
                    return;

            }
        }


        /// <summary>
        /// Encoding.Default converts the text in both directions. RESP is set only when the
        /// exchange returns OK with a positive Timeout, and the buffer is then reset so the next
        /// send is allowed. With Timeout 0 the call only sends.
        /// </summary>
        public static COMM_ERRORS SEND(string DATEN, ref string RESP, int Timeout, byte TO_BUS_ADDRESS = 0x00)
        {
            COMM_ERRORS ERR = SEND_DATA_WITH_PROTOCOLL(Encoding.Default.GetBytes(DATEN), Timeout, TO_BUS_ADDRESS);

            if (ERR == COMM_ERRORS.OK & Timeout > 0)
            {
                RESP = Encoding.Default.GetString(RX_DATA);
                RX_RESET();
            }
            return ERR;
        }
        /// <summary>
        /// RESP gets its own copy of the payload before RX_RESET replaces RX_DATA.
        /// </summary>
        public static COMM_ERRORS SEND(byte[] DATEN, ref byte[] RESP, int Timeout, byte TO_BUS_ADDRESS = 0x00)
        {
            COMM_ERRORS ERR = SEND_DATA_WITH_PROTOCOLL(DATEN, Timeout, TO_BUS_ADDRESS);

            if (ERR == COMM_ERRORS.OK & Timeout > 0)
            {
                RESP = new byte[RX_DATA.Length];
                System.Array.Copy(RX_DATA, RESP, RX_DATA.Length);
                RX_RESET();
            }
            return ERR;
        }

        /// <summary>
        /// Requires an OPEN link, a free receive buffer and no exchange in progress, and accepts at
        /// most 1032 payload bytes. It frames DATEN for the channel's protocol and sends it. Unless
        /// maxTimeout is 0, it then polls DEVICE_RECEIVE until a whole frame arrives (OK, payload
        /// left in RX_DATA), a bad frame or device error occurs (returned after a reset), or the
        /// controller thread counts TIMER_TIMEOUT down (RECEIVE_TIMOUT_FRAME_ERROR).
        /// </summary>
        private static COMM_ERRORS SEND_DATA_WITH_PROTOCOLL(byte[] DATEN, int maxTimeout = 500, byte TO_BUS_ADDRESS = 0x00)
        {
            // check if channel available
            if (CONN_STATUS != G_STATUS.OPEN)
            {
                return COMM_ERRORS.Device_not_opened;
            }

            // check if we can send
            if (RX_STATUS != _RX_STATUS.RX_FREE)
            {
                // A frame still arriving, or a completed frame not yet consumed, blocks sending.
                return COMM_ERRORS.RX_BUFFER_NOT_FREE;
            }
            if (TIMER_TIMEOUT > 0)
            {
                return COMM_ERRORS.TX_RX_IN_PROGRESS;
            }

            // The largest accepted payload, 1032 = 0x0408, gives length bytes 0x08 and 0x04.
            if (DATEN.Length > 1032) { return COMM_ERRORS.Frame_to_Long; }

            // Setting the timer before the frame goes out stops the controller thread from reading
            // the device, so it cannot take the reply. After a failed send the timer still holds
            // maxTimeout, and further sends get TX_RX_IN_PROGRESS until the controller has counted
            // it down.
            TIMER_TIMEOUT = maxTimeout;

            COMM_ERRORS FD_ERR;

            byte[] BYTES;

            switch (COMMchannels[COMMindex].DEVprotocol)
            {
                case _PROTOCOL.ECP_DEFAULT:

                    // For example, a 3-byte payload becomes 7 bytes: 01 03 00 p q r 03.
                    BYTES = new byte[DATEN.Length + 4];

                    System.Array.Copy(DATEN, 0, BYTES, 3, DATEN.Length);
                    BYTES[0] = 0x01; // STX

                    BYTES[1] = (byte)(DATEN.Length & 0xFF); // LEN low
                    BYTES[2] = (byte)(DATEN.Length >> 8); // LEN high 

                    BYTES[BYTES.Length - 1] = 0x03;
                    break;

                case _PROTOCOL.ECP_BUSADDRESS:

                    // For example, a 3-byte payload to address 0x20 becomes 01 05 00 20 E0 p q r
                    // 03.
                    BYTES = new byte[DATEN.Length + 6];

                    System.Array.Copy(DATEN, 0, BYTES, 5, DATEN.Length);
                    BYTES[0] = 0x01; // STX

                    // LEN counts the two address bytes and the payload, as incoming bus frames are
                    // parsed.
                    BYTES[1] = (byte)((DATEN.Length + 2) & 0xFF); // LEN low
                    BYTES[2] = (byte)((DATEN.Length + 2) >> 8); // LEN high 


                    BYTES[3] = TO_BUS_ADDRESS;
                    BYTES[4] = BUSADDR_THIS_APLICATION;

                    BYTES[BYTES.Length - 1] = 0x03;
                    break;

                case _PROTOCOL.BINARY:

                    // Sent unframed; on receive, the first chunk read completes the reply.
                    BYTES = new byte[DATEN.Length];
                    System.Array.Copy(DATEN, 0, BYTES, 0, DATEN.Length);
                    break;

                default: ; return COMM_ERRORS.Invalid_Parameter;
            }

            // Send Serial Command ---------------------------------
            FD_ERR = DEVICE_SEND(BYTES);

            // The single | evaluates both sides. A failed send, or a send with maxTimeout 0,
            // returns at this point without waiting.
            if (FD_ERR != COMM_ERRORS.OK | maxTimeout == 0) { return FD_ERR; }

            // wait response
            TIMER_TIMEOUT = maxTimeout;

            // The timer is reloaded so the wait starts after the write. This loop never decreases
            // it; only the controller thread's clamped steps do.
            while (TIMER_TIMEOUT > 0)
            {
                FD_ERR = DEVICE_RECEIVE();
                if (FD_ERR != COMM_ERRORS.OK)
                {
                    if (FD_ERR == COMM_ERRORS.DATA_FRAME_COMPLETE)
                    {
                        // RX_STATUS stays COMPLETE, so the controller leaves RX_DATA alone until
                        // SEND has read it and called RX_RESET.
                        TIMER_TIMEOUT = 0;
                        return COMM_ERRORS.OK;
                    }
                    else
                    if (FD_ERR != COMM_ERRORS.DATA_FRAME_NOT_COMPLETE)
                    {
                        // a bad frame is dropped, so the next send starts from an empty buffer
                        RX_RESET();
                        return FD_ERR;
                    }
                }
            }
            // On timeout any partial reply is discarded.
            RX_RESET();
            return COMM_ERRORS.RECEIVE_TIMOUT_FRAME_ERROR;
        }


        #endregion

        #region " UDP SEARCH - LAN INTERFACE "

        /// <summary>
        /// Turns one discovery reply into a new LAN entry with ECP_DEFAULT framing; datagrams under
        /// 50 bytes are ignored. Each line is a two-letter code followed by its value, and lines
        /// shorter than 3 characters or with unknown codes are skipped. Every accepted reply adds
        /// an entry, so a device that answers twice is listed twice.
        /// </summary>
        private static void RECEIVE_UDP_RESPONSE(int LENGTH, byte[] DATEN)
        {
            if (LENGTH < 50) { return; }

            string DATA = Encoding.Default.GetString(DATEN);
            // Removing LF and then splitting on CR gives one element per CR LF line.
            DATA = DATA.Replace("\n", "");
            string[] LINES = DATA.Split('\r');

            int IDX = COMMchannels.Length;
            System.Array.Resize(ref COMMchannels, IDX + 1);
            COMMchannels[IDX].INITIALIZE();

            COMMchannels[IDX].DEVserial = "";
            COMMchannels[IDX].DEVtype = _DEVICE_TYPES.LAN_PORT;
            COMMchannels[IDX].DEVprotocol = _PROTOCOL.ECP_DEFAULT;


            for (int i = 0; i < LINES.Length; i++)
            {
                if (LINES[i].Length >= 3)
                {
                    switch (LINES[i].Substring(0, 2))
                    {
                        case "MN":
                            COMMchannels[IDX].DEVname = LINES[i].Substring(2);
                            break;
                        case "ST":
                            COMMchannels[IDX].DEVnameSETUP = LINES[i].Substring(2);
                            COMMchannels[IDX].DEVnameSETUP = COMMchannels[IDX].DEVnameSETUP.Replace("\0", string.Empty); ;
                            break;
                        case "LI":
                            // Stored exactly as received, without trimming; INITIALIZE(string)
                            // compares it as is.
                            COMMchannels[IDX].LAN_IP = LINES[i].Substring(2);
                            break;
                        case "SM":
                            COMMchannels[IDX].LAN_SUBNET = LINES[i].Substring(2);
                            break;
                        case "GW":
                            COMMchannels[IDX].LAN_GATEWAY = LINES[i].Substring(2);
                            break;
                        case "LP":
                            ushort LAN_PORT_VALUE;
                            // A value that does not parse as 0..65535 leaves LAN_PORT at 0.
                            if (UInt16.TryParse(LINES[i].Substring(2), out LAN_PORT_VALUE))
                            {
                                COMMchannels[IDX].LAN_PORT = LAN_PORT_VALUE;
                            }
                            break;
                        case "MC":
                            // Characters with code 25 are turned into colons before the value is
                            // stored.
                            LINES[i] = LINES[i].Replace((char)25, ':');
                            COMMchannels[IDX].LAN_MAC = LINES[i].Substring(2);
                            break;
                        case "VR":
                            COMMchannels[IDX].DEVversion = LINES[i].Substring(2);
                            break;
                    }
                }
            }
        }

        #endregion
    }
}
