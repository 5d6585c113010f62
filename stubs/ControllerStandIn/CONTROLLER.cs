// Stand-in for the lighting and I/O controller device, which can't be had here: a plain
// controller on TCP that keeps its own state and answers the commands LCDremote sends, in the
// ECP_DEFAULT frames of src/COMMUNICATION/COMM.cs. It is not the device's firmware.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ControllerStandIn
{
    public class CONTROLLER
    {
        public byte[] DMX = new byte[545];            // channels 1..544
        public byte[] INPORT = new byte[24];          // digital
        public byte[] INPORT_ANALOG = new byte[24];
        public byte[] BUSPORT = new byte[32];
        public byte[] OUTPORT = new byte[24];
        public string[] CHARBUFFER = new string[16];
        public byte[] CLOCK = new byte[9];            // sec, min, hour, weekday, day, month, year, 0, summer time
        public byte[][] TRIGGER = new byte[80][];
        public byte[][] PAGE = new byte[32][];
        public byte[] SUBMASTER = new byte[256];
        public int LCD_ADDRESS;
        public int LAST_SCENE;
        public List<byte[]> FRAMES = new List<byte[]>(); // every command received, newest last

        readonly TcpListener LISTENER;
        TcpClient CLIENT;
        bool RUN = true;

        public CONTROLLER(int PORT, string PAGES_FILE)
        {
            LISTENER = new TcpListener(IPAddress.Loopback, PORT);
            for (int i = 0; i < 16; i++) CHARBUFFER[i] = "";
            for (int i = 0; i < TRIGGER.Length; i++) TRIGGER[i] = new byte[8];
            for (int i = 0; i < PAGE.Length; i++)
            {
                PAGE[i] = new byte[960];
                for (int b = 0; b < 960; b++) PAGE[i][b] = 0xFF; // 255 marks an empty record
            }
            // one line a page: "LCD", the page as 4 hex digits, ":", the records in hex
            foreach (string LINE in File.ReadAllLines(PAGES_FILE))
            {
                if (!LINE.StartsWith("LCD")) continue;
                int P = Convert.ToInt32(LINE.Substring(3, 4), 16);
                string HEX = LINE.Substring(8).Trim();
                for (int b = 0; b < HEX.Length / 2 && b < 960; b++) PAGE[P][b] = Convert.ToByte(HEX.Substring(b * 2, 2), 16);
            }
            DateTime NOW = DateTime.Now;
            int WEEKDAY = NOW.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)NOW.DayOfWeek;
            CLOCK = new byte[] { BCD(NOW.Second), BCD(NOW.Minute), BCD(NOW.Hour), (byte)WEEKDAY, BCD(NOW.Day), BCD(NOW.Month), BCD(NOW.Year % 100), 0, 0 };
        }

        static byte BCD(int VALUE) { return (byte)((VALUE / 10 << 4) + VALUE % 10); }

        public int PORT { get { return ((IPEndPoint)LISTENER.LocalEndpoint).Port; } }

        public void START()
        {
            LISTENER.Start();
            Console.WriteLine("controller stand-in listening on 127.0.0.1:" + PORT);
            Thread T = new Thread(ACCEPT);
            T.IsBackground = true;
            T.Start();
        }

        public void STOP()
        {
            RUN = false;
            LISTENER.Stop();
            if (CLIENT != null) CLIENT.Close();
        }

        // one client at a time, the next one after the old one went away
        void ACCEPT()
        {
            while (RUN)
            {
                try
                {
                    CLIENT = LISTENER.AcceptTcpClient();
                    Console.WriteLine("client connected");
                    SERVE(CLIENT.GetStream());
                }
                catch (Exception) { }
                if (CLIENT != null) CLIENT.Close();
                Console.WriteLine("client gone");
            }
        }

        void SERVE(NetworkStream STREAM)
        {
            while (RUN)
            {
                // frame: 0x01, length low, length high, payload, 0x03
                byte[] HEAD = READ(STREAM, 3);
                if (HEAD[0] != 0x01) { Console.WriteLine("wrong STX " + HEAD[0]); continue; }
                byte[] PAYLOAD = READ(STREAM, HEAD[1] + (HEAD[2] << 8));
                if (READ(STREAM, 1)[0] != 0x03) { Console.WriteLine("wrong ETX"); continue; }
                lock (FRAMES) FRAMES.Add(PAYLOAD);
                byte[] ANSWER = COMMAND(PAYLOAD);
                if (ANSWER == null) continue;
                byte[] FRAME = new byte[ANSWER.Length + 4];
                FRAME[0] = 0x01;
                FRAME[1] = (byte)(ANSWER.Length & 0xFF);
                FRAME[2] = (byte)(ANSWER.Length >> 8);
                Array.Copy(ANSWER, 0, FRAME, 3, ANSWER.Length);
                FRAME[FRAME.Length - 1] = 0x03;
                STREAM.Write(FRAME, 0, FRAME.Length);
            }
        }

        static byte[] READ(NetworkStream STREAM, int COUNT)
        {
            byte[] DATA = new byte[COUNT];
            for (int GOT = 0; GOT < COUNT; )
            {
                int N = STREAM.Read(DATA, GOT, COUNT - GOT);
                if (N <= 0) throw new IOException("closed");
                GOT += N;
            }
            return DATA;
        }

        // the data followed by the command and its option, as COMM.RX_GetCommandReflections takes them
        static byte[] REPLY(byte[] DATA, byte CMD, byte OPTION)
        {
            byte[] R = new byte[DATA.Length + 2];
            Array.Copy(DATA, R, DATA.Length);
            R[DATA.Length] = CMD;
            R[DATA.Length + 1] = OPTION;
            return R;
        }

        static byte[] TEXT(string T) { return Encoding.Default.GetBytes(T.PadRight(4)); }

        static byte BITS(byte[] PORTS, int FIRST)
        {
            int B = 0;
            for (int i = 0; i < 8; i++) if (PORTS[FIRST + i] != 0) B |= 1 << i;
            return (byte)B;
        }

        byte[] STATUS()
        {
            byte[] S = new byte[12];
            S[0] = (byte)LAST_SCENE;
            S[1] = BITS(INPORT, 0); S[9] = BITS(INPORT, 8); S[8] = BITS(INPORT, 16);
            S[2] = BITS(OUTPORT, 0); S[10] = BITS(OUTPORT, 8);
            S[11] = 0xFF;
            return REPLY(S, (byte)'C', 0);
        }

        byte[] CHANNEL(int CH)
        {
            byte[] T = Encoding.Default.GetBytes(DMX[CH].ToString());
            byte[] D = new byte[3 + T.Length];
            D[0] = (byte)(CH >> 8); D[1] = (byte)(CH & 0xFF); D[2] = DMX[CH];
            Array.Copy(T, 0, D, 3, T.Length);
            return REPLY(D, (byte)'U', 1);
        }

        byte[] PORT_VALUE(int N)
        {
            byte[] T;
            byte DIGITAL, ANALOG = 0;
            if (N >= 1 && N <= 24) { DIGITAL = INPORT[N - 1]; ANALOG = INPORT_ANALOG[N - 1]; T = TEXT(DIGITAL != 0 ? "ON" : "OFF"); }
            else if (N >= 25 && N <= 56) { DIGITAL = BUSPORT[N - 25]; T = TEXT(DIGITAL != 0 ? "ON" : "OFF"); }
            else if (N >= 225 && N <= 240) { string B = CHARBUFFER[N - 225]; DIGITAL = (byte)(B.Length > 0 ? 1 : 0); ANALOG = (byte)B.Length; T = TEXT(B); }
            else return null;
            byte[] D = new byte[2 + T.Length];
            D[0] = DIGITAL; D[1] = ANALOG;
            Array.Copy(T, 0, D, 2, T.Length);
            return REPLY(D, 0x1B, (byte)N);
        }

        /// <summary>
        /// Carries out one command and gives the answer's payload, or null where none is sent.
        /// </summary>
        public byte[] COMMAND(byte[] C)
        {
            Console.WriteLine("command " + BitConverter.ToString(C));
            if (C.Length == 0) return null;
            switch (C[0])
            {
                case (byte)'C':
                    return STATUS();
                case 0x1B:
                    if (C.Length >= 2) return PORT_VALUE(C[1]);
                    break;
                case (byte)'U':
                    if (C.Length >= 4 && C[1] == 1) return CHANNEL((C[2] << 8) + C[3]);
                    if (C.Length >= 5 && C[1] == 3) { SET_DMX((C[2] << 8) + C[3], C[4]); return CHANNEL((C[2] << 8) + C[3]); }
                    if (C[1] == 2)
                    {
                        for (int i = 2; i + 2 < C.Length; i += 3) SET_DMX((C[i] << 8) + C[i + 1], C[i + 2]);
                        return new byte[] { (byte)'U', 2 };
                    }
                    break;
                case (byte)'P':
                    if (C.Length >= 2) { LAST_SCENE = C[1]; Console.WriteLine("scene/program " + C[1] + " called"); return null; }
                    break;
                case (byte)' ':
                    if (C.Length >= 4)
                    {
                        LAST_SCENE = C[2];
                        SUBMASTER[C[2]] = C[3];
                        Console.WriteLine("scene " + C[2] + " submaster " + C[3] + (C[1] == 1 && C.Length >= 5 ? " fade " + C[4] : ""));
                        return null;
                    }
                    break;
                case 0x1C:
                    if (C.Length >= 3 && C[1] < 24) { INPORT[C[1]] = C[2]; Console.WriteLine("inport " + (C[1] + 1) + " = " + C[2]); return null; }
                    if (C.Length >= 3 && C[1] < 56) { BUSPORT[C[1] - 24] = C[2]; Console.WriteLine("busport " + (C[1] + 1) + " = " + C[2]); return null; }
                    break;
                case 118:
                    if (C.Length >= 3 && C[1] < 24) { OUTPORT[C[1]] = C[2]; Console.WriteLine("outport " + (C[1] + 1) + " = " + C[2]); return STATUS(); }
                    break;
                case 26:
                    if (C.Length >= 3 && C[1] == 0 && C[2] < 32) return REPLY(PAGE[C[2]], 26, C[2]);
                    if (C.Length >= 3 && C[1] == 6) { LCD_ADDRESS = C[2]; Console.WriteLine("LCD address " + C[2]); return null; }
                    break;
                case (byte)'Z':
                    if (C.Length >= 2 && C[1] == 'R') return REPLY(CLOCK, (byte)'Z', (byte)'R');
                    if (C.Length >= 11 && C[1] == 'S') { Array.Copy(C, 2, CLOCK, 0, 9); Console.WriteLine("clock = " + BitConverter.ToString(CLOCK)); return null; }
                    break;
                case 34:
                    if (C.Length >= 3 && C[1] == 0 && C[2] < 80) return REPLY(TRIGGER[C[2]], 34, C[2]);
                    if (C.Length >= 11 && C[1] == 1 && C[2] < 80) { Array.Copy(C, 3, TRIGGER[C[2]], 0, 8); Console.WriteLine("trigger " + C[2] + " = " + BitConverter.ToString(TRIGGER[C[2]])); return null; }
                    break;
            }
            Console.WriteLine("not answered");
            return null;
        }

        void SET_DMX(int CH, byte VALUE)
        {
            if (CH < 1 || CH > 544) return;
            DMX[CH] = VALUE;
            Console.WriteLine("dmx " + CH + " = " + VALUE);
        }

        /// <summary>
        /// The controller's own inputs, typed: in N 0|1, bus N 0|1, out N 0|1, dmx N V, buf N text.
        /// </summary>
        public void INPUT(string LINE)
        {
            string[] W = LINE.Trim().Split(new char[] { ' ' }, 3);
            int N, V = 0;
            if (W.Length < 3 || !int.TryParse(W[1], out N) || (W[0] != "buf" && !int.TryParse(W[2], out V)))
            {
                Console.WriteLine("usage: in N 0|1, bus N 0|1, out N 0|1, dmx N V, buf N text");
                return;
            }
            switch (W[0])
            {
                case "in": INPORT[N - 1] = (byte)V; break;
                case "bus": BUSPORT[N - 1] = (byte)V; break;
                case "out": OUTPORT[N - 1] = (byte)V; break;
                case "dmx": SET_DMX(N, (byte)V); return;
                case "buf": CHARBUFFER[N - 1] = W[2]; break;
            }
            Console.WriteLine(W[0] + " " + N + " = " + W[2]);
        }

        static void Main(string[] args)
        {
            int PORT = args.Length > 0 ? int.Parse(args[0]) : 5000;
            CONTROLLER C = new CONTROLLER(PORT, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pages.txt"));
            C.START();
            string LINE;
            while ((LINE = Console.ReadLine()) != null) C.INPUT(LINE);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
