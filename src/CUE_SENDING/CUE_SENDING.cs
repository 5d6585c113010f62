/*
 * Queues object read and write requests in a table of ten slots, and a background thread sends
 * them to the device, at most one request per 15 ms cycle. Callers use ADD_CUE_ELEMENT, which
 * merges a new request into a pending one for the same object and direction, so only the latest
 * data is sent. The sender thread walks the table round-robin from CUE_TX_PTR and passes the first
 * filled slot to DMXface.SET_OBJECT_VALUE or GET_OBJECT_VALUE. It then marks that slot empty. Both
 * sides share CUE_ENTRY under CUE_LOCK, Initialize must run before any request is added, and
 * STOP_CUE ends the thread after its current cycle.
 */
using System;
using System.Windows.Forms;
using System.Threading;


namespace CUE_SENDING
{
    // ==========================================================================
    // ==========================================================================
    struct _CUE_ENTRY
    {
        /// <summary>
        /// EMPTY marks a free slot, and SET or GET marks a pending request of that kind waiting for
        /// the sender thread.
        /// </summary>
        public _GET_SET GETset;
        public UInt16 OBJECTnumber;
        public byte DATAtype;
        /// <summary>
        /// Ten-byte buffer allocated by Initialize; SET payloads are copied into it with
        /// Array.Copy, so a payload may hold at most 10 bytes.
        /// </summary>
        public byte[] DATA;
        /// <summary>
        /// Passed on unchanged with DATA to SET_OBJECT_VALUE; it is stored as given and not
        /// compared with the buffer size.
        /// </summary>
        public int DATAlength;

        public void Initialize()
        {
            GETset = _GET_SET.EMPTY;
            OBJECTnumber = 0xFFFF;
            DATA = new byte[10];
            DATAtype = 0;
        }
    } //-_CUE_ENTRY
    // ==========================================================================
    static class CUE
    {

        public static _CUE_ENTRY[] CUE_ENTRY;
        /// <summary>
        /// Only the sender thread reads or changes it, and it carries over between cycles, so slots
        /// are served in rotation instead of always from index 0.
        /// </summary>
        static int CUE_TX_PTR;
        static bool CUE_ON;
        static readonly object CUE_LOCK = new object();
        /// <summary>
        /// While positive, each sender cycle only decrements it and sends nothing; a value of 4
        /// pauses sending for about four 15 ms cycles.
        /// </summary>
        public static int CUE_BREAK_CYCLES;


        public static void Initialize()
        {
            CUE_TX_PTR = 0;
            CUE_ON = false;
            CUE_ENTRY = new _CUE_ENTRY[10];
            for (int i = 0; i < CUE_ENTRY.Length; i++)
            {
                CUE_ENTRY[i] = new _CUE_ENTRY();
                CUE_ENTRY[i].Initialize();
            } //-for i
            Thread CUEthread = new Thread(CUE_SENDING_THREAD);
            // CUE_ON is set before Start, so the thread's loop condition already holds on its
            // first check.
            CUE_ON = true;
            CUEthread.Start();
        }
        public static void STOP_CUE()
        {
            CUE_ON = false;
        }
        /// <summary>
        /// Overwrites a pending request that matches both GETorSET and OBJECT_NR, else fills the
        /// first empty slot; if no slot matches and none is empty, the request is dropped without
        /// notice.
        /// </summary>
        public static void ADD_CUE_ELEMENT(_GET_SET GETorSET, UInt16 OBJECT_NR, byte[] SEND_DATA, int DATAlength, byte DATA_TYPE)
        {
            bool fin = false;
            int EMPTYpos = -1;
            //
            // the sender thread sends and frees a slot under the same lock
            lock (CUE_LOCK)
            {
                for (int i = 0; i < CUE_ENTRY.Length; i++)
                {
                    if (CUE_ENTRY[i].GETset == _GET_SET.EMPTY & EMPTYpos < 0)
                    {
                        EMPTYpos = i;
                    }

                    // The first match takes the new data; any later match for the same request is
                    // emptied, so at most one slot per object and direction stays pending.
                    if (CUE_ENTRY[i].GETset == GETorSET && CUE_ENTRY[i].OBJECTnumber == OBJECT_NR)
                    {
                        if (fin)
                        {
                            CUE_ENTRY[i].GETset = _GET_SET.EMPTY;
                        }
                        else
                        {
                            CUE_ENTRY[i].OBJECTnumber = OBJECT_NR;
                            CUE_ENTRY[i].DATAtype = DATA_TYPE;
                            CUE_ENTRY[i].DATAlength = DATAlength;
                            if (GETorSET == _GET_SET.SET && SEND_DATA != null)
                            {
                                Array.Copy(SEND_DATA, CUE_ENTRY[i].DATA, SEND_DATA.Length);
                            }
                            CUE_ENTRY[i].GETset = GETorSET;
                            fin = true;
                        }//-if
                    }
                }
                if (fin == false)
                {
                    if (EMPTYpos >= 0)
                    {
                        CUE_ENTRY[EMPTYpos].OBJECTnumber = OBJECT_NR;
                        CUE_ENTRY[EMPTYpos].DATAtype = DATA_TYPE;
                        CUE_ENTRY[EMPTYpos].DATAlength = DATAlength;
                        if (GETorSET == _GET_SET.SET && SEND_DATA != null) { Array.Copy(SEND_DATA, CUE_ENTRY[EMPTYpos].DATA, SEND_DATA.Length); }
                        CUE_ENTRY[EMPTYpos].GETset = GETorSET;
                        fin = true;
                    }
                }
            }
            //
        } //-ADD_CUE_ELEMENT
        static void CUE_SENDING_THREAD()
        {
            bool fin = false;
            //
            while (CUE_ON == true)
            {
                fin = false;
                if (CUE_BREAK_CYCLES <= 0)
                {
                    // Scans at most one full round starting at CUE_TX_PTR and stops right after
                    // the first request sent, so each cycle sends no more than one.
                    for (int i = 0; i < CUE_ENTRY.Length; i++)
                    {
                        lock (CUE_LOCK)
                        {
                            switch (CUE_ENTRY[CUE_TX_PTR].GETset)
                            {
                                case _GET_SET.SET:
                                    DMXface_CONTROLLER.DMXface.SET_OBJECT_VALUE(CUE_ENTRY[CUE_TX_PTR].OBJECTnumber, ref CUE_ENTRY[CUE_TX_PTR].DATA, CUE_ENTRY[CUE_TX_PTR].DATAlength, CUE_ENTRY[CUE_TX_PTR].DATAtype, true);
                                    // The slot is freed after the call returns; ADD_CUE_ELEMENT
                                    // waits for the lock, so nothing is merged into it meanwhile.
                                    CUE_ENTRY[CUE_TX_PTR].GETset = _GET_SET.EMPTY;
                                    fin = true;
                                    break;
                                case _GET_SET.GET:
                                    DMXface_CONTROLLER.DMXface.GET_OBJECT_VALUE(CUE_ENTRY[CUE_TX_PTR].OBJECTnumber, CUE_ENTRY[CUE_TX_PTR].DATAtype, true);
                                    CUE_ENTRY[CUE_TX_PTR].GETset = _GET_SET.EMPTY;
                                    fin = true;
                                    break;
                                case _GET_SET.EMPTY:
                                    break;
                            }//-switch
                        }
                        //
                        CUE_TX_PTR++;
                        if (CUE_TX_PTR >= CUE_ENTRY.Length)
                        {
                            CUE_TX_PTR = 0;
                        }
                        //
                        if (fin) { break; }
                    } //-for i
                } //-if
                else
                {
                    CUE_BREAK_CYCLES--;
                } //-else
                // This pause paces transmission to roughly one request per 15 ms and also sets the
                // length of each break cycle.
                Thread.Sleep(15);
            } //-while
        } //-CUE_SENDING_THREAD
        // ==========================================================================
    } //-CUE

}
