/*
 * Talks to a DMX controller device over the COMM link: builds short binary command frames, sends
 * them with COMM.SEND, and turns the replies into shared static state (port arrays, DMX channel
 * values, trigger times, LCD pages, char buffers, RTC fields and STATUS). INITIALIZE must run
 * first, because it subscribes ASYNC_RX_DATA_PROCESSING to COMM's receive event and sizes the
 * arrays from PROPERTIES. Every device object has a 16-bit object number whose top nibble picks
 * its kind; ELEMENTtoOBJECT_NR builds these numbers and GET_OBJECT_VALUE/SET_OBJECT_VALUE dispatch
 * on them. A request either waits for the reply and parses COMM.RX_DATA at once through its
 * matching _RX method, or, with ASYNC_RX, sends with a zero timeout and leaves parsing to
 * ASYNC_RX_DATA_PROCESSING, which routes on the reflected command byte to the same _RX methods.
 * Most parsers set FLAG to 1 on entries whose value changed and raise EVENT_PORT_VALUE_RECEIVED
 * with the object number.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using System.Threading;
using COMMUNICATION;
using MibeRix;


namespace DMXface_CONTROLLER
{
    /// <summary>
    /// All fields and methods are static, so every caller shares one set of arrays, one STATUS and
    /// one bus address.
    /// </summary>
    static class DMXface
    {
        // data structures with informations .....
        public static _Properties PROPERTIES;
        /// <summary>
        /// Index is the inport number minus 1. GETstatus_RX and GETallSTATUS_RX fill the digital
        /// state of the first 24 entries, and GETallSTATUS_RX fills the analog value of only the
        /// first 16.
        /// </summary>
        public static _PORT[] INPORT;
        /// <summary>
        /// Index is the bus port number minus 25, so entry 0 is bus port 25 and entry 31 is bus
        /// port 56, matching object numbers 0x8800 to 0x881F.
        /// </summary>
        public static _PORT[] BUSPORT;
        /// <summary>
        /// Index is the outport number minus 1; GETstatus_RX updates the first 16 entries and
        /// GETallSTATUS_RX the first 24.
        /// </summary>
        public static _PORT[] OUTPORT;
        /// <summary>
        /// Index is the DMX channel minus 1; the length is PROPERTIES.DMX_LIMIT as it stood when
        /// INITIALIZE_STRUCTURES last ran.
        /// </summary>
        public static _DMXchannel[] DMX_Channels;
        /// <summary>
        /// Holds the RTC fields that GET_RTC_TIME_RX fills and that the parameterless SET_RTC_TIME
        /// sends back.
        /// </summary>
        public static _DMXfaceSETUP SETUP;
        /// <summary>
        /// LCD pages, filled from device replies (LCD_LOAD_DATA or the async handler) or from file
        /// strings, and serialized again by LCD_SAVE_DATA and LCDtoFILESTRING.
        /// </summary>
        public static _LCD LCD_DATA;
        /// <summary>
        /// Index is the zero-based trigger number; each TIMER holds the 8 bytes of a trigger-time
        /// reply, and SET_TRIGGER_TIME(int) sends those bytes back.
        /// </summary>
        public static _TRIGGER[] TRIGGER;

        /// <summary>
        /// Used as the address by the status, port-read, DMX, text, RTC-read and trigger commands.
        /// Scene calls, port sets, RTC set, the version query, socket select and the first LCD save
        /// frame pass 0 instead.
        /// </summary>
        public static byte myBUSADDRESS { get; set; }
        public static COMM_ERRORS COMMstatus { get; set; }
        public static int COMMerrorcode { get; set; }
        public static bool DMXface_PROPERTYS_LOADED { get; set; }
        /// <summary>
        /// OBJECT_NR uses the ELEMENTtoOBJECT_NR numbering; VALUE01 is the on/off state, VALUE the
        /// analog or channel value, and DATA carries reply text or the raw reply payload, or is
        /// empty.
        /// </summary>
        public delegate void _EVENT_PORT_VALUE_RECEIVED(UInt16 OBJECT_NR, byte VALUE01, byte VALUE, byte[] DATA);
        /// <summary>
        /// Raised by most receive parsers for every value they decode, changed or not; the FLAG on
        /// the stored entry shows whether it changed.
        /// </summary>
        public static event _EVENT_PORT_VALUE_RECEIVED EVENT_PORT_VALUE_RECEIVED;

        #region initialize

        /// <summary>
        /// Each call adds another subscription to COMM.EVENT_DATA_RECEIVED, so calling it twice
        /// makes every async reply be parsed twice.
        /// </summary>
        public static void INITIALIZE(DMXfaceGROUPS DMXfaceGroup, DMXfaceLEVEL DMXfaceLevel)
        {
            // create receive event
            COMM.EVENT_DATA_RECEIVED += ASYNC_RX_DATA_PROCESSING;
            // PROPERTIES must be set before INITIALIZE_STRUCTURES, which reads DMX_LIMIT,
            // TRIGGER_LIMIT and LCD_PAGE_LIMIT from it.
            PROPERTIES.INITIALIZE(DMXfaceGroup, DMXfaceLevel);
            SETUP.INITIALIZE();
            INITIALIZE_STRUCTURES();
        }
        // initialize data structure depending on device properties
        // create DMX and LCD  and port-structures
        public static void INITIALIZE_STRUCTURES()
        {
            // port arrays have fix number of entrys
            DMX_Channels = new _DMXchannel[PROPERTIES.DMX_LIMIT];
            // The arrays are recreated, so cached values and FLAGs are lost. If
            // GET_DMXface_VERSION later changes the limits, the arrays keep their old sizes until
            // this runs again.
            for (int cnt = 0; cnt < DMX_Channels.Length; cnt++) DMX_Channels[cnt].INITIALIZE();
            TRIGGER = new _TRIGGER[PROPERTIES.TRIGGER_LIMIT];
            for (int cnt = 0; cnt < TRIGGER.Length; cnt++)TRIGGER[cnt].INITIALIZE();
            // Port arrays are fixed at 32 entries, which covers the 32 bus ports of
            // GETallSTATUS_RX and the 24 inports and outports.
            INPORT = new _PORT[32];
            OUTPORT = new _PORT[32];
            BUSPORT = new _PORT[32];
            LCD_DATA = new _LCD();
            // The page count comes from LCD_PAGE_LIMIT; LCD_LOAD_DATA and LCD_SAVE_DATA check page
            // indexes against that limit, and the file-string methods check against
            // LCD_DATA.NRofPAGES.
            LCD_DATA.INITIALIZE(PROPERTIES.LCD_PAGE_LIMIT, 24);
        }
        #endregion

        #region object view

        // get properties
        // VERSION, DMX_LIMIT, SZENE_LIMIT, PROGRAM_LIMIT, SEQUENCE_LIMIT, TRIGGER_LIMIT
        public static COMM_ERRORS GET_DMXface_VERSION()
        {
            byte[] RXdata = new byte[0];
            // Sends 'V' to address 0 and waits up to 200; the reply is text carrying tagged
            // fields.
            COMM_ERRORS ERR = COMM.SEND(new byte[] { (byte)'V' }, ref RXdata, 200, 0);
            if (ERR != COMM_ERRORS.OK)
            {
                return ERR;
            }
            string TEXTRAW = Encoding.Default.GetString(RXdata);
            // Each field is looked up by its tag, and a missing tag yields 0. For example, a reply
            // holding "Ch:512" gives DMX_LIMIT 512; the int casts truncate any fraction.
            PROPERTIES.VERSION = GET_FROM_STRING(ref TEXTRAW, "Ver:");
            PROPERTIES.DMX_LIMIT = (int)GET_FROM_STRING(ref TEXTRAW, "Ch:");
            PROPERTIES.SCENE_LIMIT = (int)GET_FROM_STRING(ref TEXTRAW, "Sz:");
            PROPERTIES.PROGRAM_LIMIT = (int)GET_FROM_STRING(ref TEXTRAW, "Pg:");
            PROPERTIES.SEQUENCE_LIMIT = (int)GET_FROM_STRING(ref TEXTRAW, "Seq:");
            PROPERTIES.TRIGGER_LIMIT = (int)GET_FROM_STRING(ref TEXTRAW, "Tg:");
            // Only PROPERTIES.PROPERTIES_LOADED is set here; the arrays are not resized by this
            // call.
            PROPERTIES.PROPERTIES_LOADED = true;
            return COMM_ERRORS.OK;
        }

        public static float GET_FROM_STRING(ref string INDATA, string find)
        {
            // Only the first occurrence of the tag counts, so a tag that also appears earlier
            // inside other text would be read from there.
            int val0 = INDATA.IndexOf(find);
            if (val0 == -1)
            {
                return 0;
            }
            // Reads at most 10 characters after the tag. Example: "Ch:512 Sz:64" with "Sz:" gives
            // val0 7 and length min(10, 12-7-3) = 2, so "64" is parsed as 64. A tag at the very
            // end gives length 0 and so returns 0.
            int numberlength = Math.Min(10, INDATA.Length - val0 - find.Length);
            string numberraw = INDATA.Substring(val0 + find.Length, numberlength);   //10 is length of longest 0xFFFFFFFF
            numberraw = onlyNUMERIC(numberraw);
            if (numberraw == "")
            {
                return 0;
            }
            // onlyNUMERIC turns ',' into '.', which the invariant culture reads as the decimal
            // mark on every machine. Text such as "-" or ".." gives 0.
            float value;
            float.TryParse(numberraw, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            return value;
        }

        /// <summary>
        /// Keeps the leading run of digits, decimal marks and '-' signs, and stops at the first
        /// other character. Example: "12,3 Sz" gives "12.3". A '-' is kept wherever it occurs, not
        /// only at the start.
        /// </summary>
        public static string onlyNUMERIC(string DATA)
        {
            // Built one character at a time; an empty input returns "".
            string numberraw = "";
            for (int cnt = 0; cnt < DATA.Length; cnt++)
            {
                if (char.IsDigit(DATA[cnt]))
                {
                    numberraw += DATA[cnt];
                }
                else
                {
                    // Both '.' and ',' become '.', so text written with either decimal mark parses
                    // the same way.
                    if ((DATA[cnt] == '.') | (DATA[cnt] == ','))
                    {
                        numberraw += '.';
                    }
                    else
                    {
                        if (DATA[cnt] == '-')
                        {
                            numberraw += '-';
                        }
                        else
                        {
                            break;
                        }
                    }

                }
            }
            return numberraw;
        }

        // get numerval value for any object
        public static COMM_ERRORS GET_OBJECT_VALUE(UInt16 OBJNR, byte DATAtype, bool ASYNC_RX)
        {
            COMM_ERRORS com_status;
            int function = OBJNR & 0xF000;
            // The top nibble picks the object kind: 0x0 scene, 0x1 program, 0x2 DMX channel, 0x6
            // trigger, 0x7 outport, 0x8 inport/bus port, 0xA char buffer/RTC, 0xB LCD page. Any
            // other kind, such as 0x5 from ELEMENTtoOBJECT_NR's SEQUENZ, returns Invalid_Index.
            // For scenes and programs a "get" sends a scene/program call, always in async mode.
            switch (function)
            {
                // SZENE
                case 0x0000:
                    // Scene object numbers are based on CHANNEL-1 (see ELEMENTtoOBJECT_NR), so 1 is
                    // added back before the call, as SET_OBJECT_VALUE does.
                    com_status = CALLSZENEorPG(OBJNR + 1, true);
                    return com_status;
                // PROGRAM
                case 0x1000:
                    // Program offsets 0..30 become 224..254, and offsets from 31 upward become 199
                    // upward. Example: 0x1000 sends 224, 0x101E sends 254 and 0x101F sends 199.
                    // SET_OBJECT_VALUE uses the same mapping.
                    int OBJNR2 = OBJNR - 0x1000;
                    if (OBJNR2 < 31)
                    {
                        OBJNR2 += 224;
                    }
                    else
                    {
                        OBJNR2 += (168);
                    }
                    com_status = CALLSZENEorPG(OBJNR2, true);
                    return com_status;
                // INPORT
                case 0x8000:
                    // 0x8FFF is the status object and requests the full 'C' status instead of one
                    // port.
                    if (OBJNR == 0x8FFF)
                    {
                        com_status = GETstatus(ASYNC_RX);
                        return com_status;
                    }
                    // Bus port objects 0x8800 and above map to request numbers from 25 upward, so
                    // 0x8800 asks for bus port 25 and 0x881F for bus port 56.
                    if ((OBJNR & 0xF800) == 0x8800)
                    {
                        UInt16 PORTnr1 = (UInt16)(OBJNR - 0x8800);
                        PORTnr1 += 24 + 1;
                        com_status = GETinportVALUE((int)PORTnr1, ASYNC_RX);
                        return com_status;
                    }
                    else
                    {
                        // Plain inport objects are zero-based, so 0x8000 asks for inport 1.
                        UInt16 PORTnr1 = (UInt16)(OBJNR - 0x8000);
                        PORTnr1 += 1;
                        com_status = GETinportVALUE((int)PORTnr1, ASYNC_RX);
                        return com_status;
                    }
                // 0xAE00 is the RTC object and is checked before the char-buffer mapping.
                case 0xA000:
                    if (OBJNR == 0xAE00)
                    {
                        com_status = GET_RTC_TIME(ASYNC_RX);
                        return com_status;
                    }
                    // Char buffer objects map to request numbers from 225, so 0xA000 asks for
                    // buffer 0 (225) and 0xA00F for buffer 15 (240); larger offsets are rejected
                    // by GETinportVALUE.
                    UInt16 PORTnr2 = (UInt16)(OBJNR - 0xA000);
                    PORTnr2 += 225;
                    com_status = GETinportVALUE((int)PORTnr2, ASYNC_RX);
                    return com_status;
                // DMX CHANNEL
                case 0x2000:
                    // The object offset is zero-based and the device channel is one-based, so
                    // 0x2000 asks for channel 1.
                    UInt16 CHANNELnr = (UInt16)(OBJNR - 0x2000);
                    CHANNELnr++;
                    com_status = GETdmxCHANNELwithTEXT(CHANNELnr, ASYNC_RX);
                    return com_status;
                // OUTPORT
                case 0x7000:
                    // Any outport object requests the whole status, because outport states only
                    // arrive as part of it.
                    com_status = GETstatus(ASYNC_RX);
                    return com_status;
                // TRIGGER
                case 0x6000:
                    // The trigger offset is passed as is, as a zero-based trigger number.
                    UInt16 TRIGGERnr = (UInt16)(OBJNR - 0x6000);
                    com_status = COMM_ERRORS.INVALID_ARGS;
                    // Only DATAtype _TRIG_TIME is handled for triggers. Any other type returns
                    // INVALID_ARGS without sending anything.
                    if (DATAtype == (byte)Dtype._TRIG_TIME)
                    {
                        com_status = GET_TRIGGER_TIME(TRIGGERnr, ASYNC_RX);
                    }
                    return com_status;
                // LCD_PAGES
                case 0xB000:
                    // LCD page objects are zero-based page indexes, since ELEMENTtoOBJECT_NR
                    // forces count base 0 for them.
                    UInt16 PAGEindex = (UInt16)(OBJNR - 0xB000);
                    com_status = LCD_LOAD_DATA(PAGEindex, ASYNC_RX);
                    return com_status;
                default:
                    return COMM_ERRORS.Invalid_Index;
            }
        }

        // set numeric value for any object
        // for outports DATAlength indicates fadetime 0 .. no fading or 1..10 fade 100..1000 ms
        public static COMM_ERRORS SET_OBJECT_VALUE(UInt16 OBJNR, ref byte[] DATA, int DATAlength, byte DATAtype, bool ASYNC_RX)
        {
            // DATA must hold at least one byte for DMX, bus port and outport objects, 8 for
            // triggers and 9 for RTC; a shorter array throws instead of returning a status.
            COMM_ERRORS com_status;
            int function = OBJNR & 0xF000;
            switch (function)
            {
                // SZENE
                case (0x0000):
                    int CHANNELnr_unsigned = OBJNR;
                    CHANNELnr_unsigned++;
                    // DATAlength picks the scene call: 2 or more sends scene, submaster DATA[0]
                    // and fade DATA[1]; exactly 1 sends the submaster only; 0 sends a plain call.
                    // All three are sent async whatever ASYNC_RX says.
                    if (DATAlength >= 2)
                    {
                        com_status = CALLSZENE_SUBMASTER_FADE(CHANNELnr_unsigned, DATA[0], DATA[1], true);
                        return com_status;
                    }
                    if (DATAlength == 1)
                    {
                        com_status = CALLSZENE_SUBMASTER(CHANNELnr_unsigned, DATA[0], true);
                        return com_status;
                    }
                    com_status = CALLSZENEorPG(CHANNELnr_unsigned, true);
                    return com_status;
                // PROGRAM
                case 0x1000:
                    // Same program mapping as in GET_OBJECT_VALUE: offsets 0..30 become 224..254,
                    // and 31 upward becomes 199 upward.
                    CHANNELnr_unsigned = OBJNR - 0x1000;
                    if (CHANNELnr_unsigned < 31)
                    {
                        CHANNELnr_unsigned += 224;
                    }
                    else
                    {
                        CHANNELnr_unsigned += (168);
                    }
                    com_status = CALLSZENEorPG(CHANNELnr_unsigned, true);
                    return com_status;
                // DMX-CHANNEL
                case (0x2000):
                    CHANNELnr_unsigned = OBJNR - 0x2000;
                    CHANNELnr_unsigned++;
                    // DATAtype _DATA_TEXTRETURN sets a single channel and asks for the echo with
                    // text. Any other type writes DATAlength consecutive channels starting at this
                    // one, and no reply is parsed.
                    if (DATAtype == (byte)Dtype._DATA_TEXTRETURN)
                    {
                        com_status = SETdmxCHANNELwithTEXTreturn(CHANNELnr_unsigned, DATA[0], ASYNC_RX);
                    }
                    else
                    {
                        // DMX values go out as one frame of DATAlength channels starting at this
                        // channel, and only the start channel is checked against DMX_LIMIT.
                        com_status = SETdmxCHANNELrow(CHANNELnr_unsigned, ref DATA, DATAlength, false);
                    }
                    return com_status;
                // INPORTS
                case (0x8000):
                    com_status = COMM_ERRORS.INVALID_ARGS;
                    // Only bus port objects can be set; plain inport objects 0x8000..0x87FF return
                    // INVALID_ARGS. The offset plus 24 gives setINPORT's zero-based number, so
                    // 0x8800 sets number 24, which is bus port 25.
                    if ((OBJNR & 0xF800) == 0x8800)
                    {
                        CHANNELnr_unsigned = OBJNR - 0x8800;
                        CHANNELnr_unsigned += 24;
                        com_status = setINPORT((byte)CHANNELnr_unsigned, DATA[0], true);
                    }
                    return com_status;
                // OUTPORT
                case 0x7000:
                    // The zero-based offset is cast to byte, and setOUTPORTbyNUMBER accepts only
                    // 0..23.
                    com_status = setOUTPORTbyNUMBER((byte)(OBJNR - 0x7000), DATA[0], ASYNC_RX);
                    return com_status;
                // Trigger
                case 0x6000:
                    CHANNELnr_unsigned = OBJNR - 0x6000;
                    com_status = COMM_ERRORS.INVALID_ARGS;
                    if (DATAtype == (byte)Dtype._TRIG_TIME)
                    {
                        // Sends the first 8 bytes of DATA as the trigger time; trigger numbers of
                        // 80 or more are rejected by the callee.
                        com_status = SET_TRIGGER_TIME(CHANNELnr_unsigned, ref DATA, true);
                    }
                    return com_status;
                // RTC
                case 0xA000:
                    com_status = COMM_ERRORS.INVALID_ARGS;
                    // Only 0xAE00 is writable in the 0xA000 range; char buffer objects return
                    // INVALID_ARGS.
                    if (OBJNR == 0xAE00)
                    {
                        com_status = SET_RTC_TIME(ref DATA, true);
                    }
                    return com_status;

                default:
                    return COMM_ERRORS.Invalid_Index;
            }
        }

        // get all status from device
        public static COMM_ERRORS GETstatus(bool ASYNC_RX = false)
        {
            COMM_ERRORS com_status;
            // Synchronous requests wait up to 100; async requests send with timeout 0 and leave
            // parsing to ASYNC_RX_DATA_PROCESSING (case 67).
            int timeout = 100;
            if (ASYNC_RX) { timeout = 0; }
            byte[] RXdata = new byte[0];
            com_status = COMM.SEND(new byte[] { (byte)'C' }, ref RXdata, timeout, myBUSADDRESS);
            if (com_status != COMM_ERRORS.OK)
            {
                return com_status;
            }
            if (ASYNC_RX)
            {
                return com_status;
            }
            // Parses the shared COMM.RX_DATA, not the local RXdata, so it relies on COMM.SEND
            // having stored the reply there.
            return GETstatus_RX();
        }
        // receive of all status informations for GETstatus
        // update of STATUS, INPORT, OUTPORT, TIMER_STATUS and SHORT & LONG TRIGGER ports
        // update of digital value and analog value of ports
        private static COMM_ERRORS GETstatus_RX()
        {
            UInt32 bitstore = 0;
            // Reply layout: byte 0 last scene by trigger; bytes 1, 9, 8 are inputs 1-8, 9-16,
            // 17-24; bytes 2 and 10 are outputs 1-8 and 9-16; byte 3 timer status; byte 4 flags;
            // byte 5 DMX-read flags; bytes 6 and 7 last scene by timer and by program; byte 11 the
            // optional DMX master.
            try
            {
                // get input and output statuss
                bitstore = COMM.RX_DATA[1] + ((UInt32)COMM.RX_DATA[9] << 8) + ((UInt32)COMM.RX_DATA[8] << 16);
                // Bit 0 of the assembled word is input 1. For example, bit 0 of RX_DATA[9] lands
                // at bit 8 and sets INPORT[8] (input 9).
                UInt32 bitmask = 1;
                byte TMP;
                for (int cnt = 0; cnt < 24; cnt++)
                {
                    TMP = 0;
                    if ((bitmask & bitstore) > 0)
                    {
                        TMP = 1;
                    }
                    if (INPORT[cnt].DIGITAL != TMP)
                    {
                        INPORT[cnt].DIGITAL = TMP;
                        INPORT[cnt].FLAG = 1;
                    }
                    // The event fires for every port on every status reply, with the digital state
                    // as both VALUE01 and VALUE.
                    EVENT_PORT_VALUE_RECEIVED((UInt16)(cnt + 0x8000), INPORT[cnt].DIGITAL, (byte)INPORT[cnt].DIGITAL, new byte[0]);
                    bitmask <<= 1;
                }
                // Only 16 outputs come from this reply; OUTPORT entries 16..23 are left as they
                // were.
                bitstore = COMM.RX_DATA[2] + ((UInt32)COMM.RX_DATA[10] << 8);
                bitmask = 1;
                for (int cnt = 0; cnt < 16; cnt++)
                {
                    TMP = 0;
                    if ((bitmask & bitstore) > 0)
                    {
                        TMP = 1;
                    }
                    if (OUTPORT[cnt].DIGITAL != TMP)
                    {
                        OUTPORT[cnt].DIGITAL = TMP;
                        OUTPORT[cnt].FLAG = 1;
                    }
                    EVENT_PORT_VALUE_RECEIVED((UInt16)(cnt + 0x7000), OUTPORT[cnt].DIGITAL, (byte)OUTPORT[cnt].DIGITAL, new byte[0]);
                    bitmask <<= 1;
                }
                bitstore = COMM.RX_DATA[4];
                // Byte 4: bit 0 is the timer block, bit 7 the inner-loop error, bit 6 the
                // flash-write error.
                if ((COMM.RX_DATA[4] & 1) > 0)
                {
                    STATUS.TIMERblock = true;
                }
                else
                {
                    STATUS.TIMERblock = false;
                }
                if ((COMM.RX_DATA[4] & 0x80) > 0)
                {
                    STATUS.ERRinnerLOOP = true;
                }
                else
                {
                    STATUS.ERRinnerLOOP = false;
                }
                if ((COMM.RX_DATA[4] & 0x40) > 0)
                {
                    STATUS.ERRflashWRITE = true;
                }
                else
                {
                    STATUS.ERRflashWRITE = false;
                }
                STATUS.TIMER_STATUS = COMM.RX_DATA[3];
                STATUS.LAST_SCENE_TRIG = COMM.RX_DATA[0];
                STATUS.LAST_SCENE_TMR = COMM.RX_DATA[6];
                STATUS.LAST_SCENE_PG = COMM.RX_DATA[7];
                // Byte 5: bit 0 is DMX read mode, bit 7 means DMX read is not available.
                if ((COMM.RX_DATA[5] & 1) > 0)
                {
                    STATUS.DMXreadMODE = true;
                }
                else
                {
                    STATUS.DMXreadMODE = false;
                }
                if ((COMM.RX_DATA[5] & 0x80) > 0)
                {
                    STATUS.DMXreadNOTavailable = true;
                }
                else
                {
                    STATUS.DMXreadNOTavailable = false;
                }
                // A reply without byte 11 sets DMX_MASTER to 0xFF.
                if (COMM.RX_DATA.Length >= 12)
                {
                    STATUS.DMX_MASTER = COMM.RX_DATA[11];
                }
                else
                {
                    STATUS.DMX_MASTER = 0xFF;
                }
                return COMM_ERRORS.OK;
            }
            catch
            {
                {
                    // A reply shorter than 11 bytes, or an exception from an event handler, ends
                    // here. Ports already updated before the throw keep their new values.
                    return COMM_ERRORS.Non_Expected_Data_Received;
                }
            }
        }
        // request status of inpots outport channels and busports
        // request new status values for first 'DMXchannelsTOrequest' values only !!!
        public static COMM_ERRORS GETallSTATUS(int DMXchannelsTOrequest, bool ASYNC_RX = false)
        {
            COMM_ERRORS com_status;
            int timeout = 100;
            if (ASYNC_RX) { timeout = 0; }
            byte[] RXdata = new byte[0];
            // Command 0x14 (20, case 20 in the async handler) followed by the DMX channel count
            // cast to byte, so a count of 256 is sent as 0.
            com_status = COMM.SEND(new byte[] { (byte)'\x14', (byte)DMXchannelsTOrequest }, ref RXdata, timeout, myBUSADDRESS);
            if (com_status != COMM_ERRORS.OK)
            {
                return com_status;
            }
            if (ASYNC_RX)
            {
                return com_status;
            }
            // Parses COMM.RX_DATA, as GETstatus does.
            return GETallSTATUS_RX();
        }
        // receive all status informations
        // update INPORTSstatus OUTPORTSstatus BUSPORTSSstatus and DMXstatus
        private static COMM_ERRORS GETallSTATUS_RX()
        {
            UInt32 bitstore;
            UInt16 cnt;
            // Layout: bytes 1-3 outputs with byte 3 lowest; bytes 9-12 bus ports with byte 12
            // lowest; bytes 13-15 inputs with byte 15 lowest; bytes 16-31 analog values of inports
            // 1-16; DMX values from channel 1 from byte 32 on. Byte 0 is not read.
            if (COMM.RX_DATA.Length < 32) // at least the status flags of the ports must exist
            {
                return COMM_ERRORS.Non_Expected_Data_Received;
            }
            // get output status
            bitstore = COMM.RX_DATA[3] + ((UInt32)(COMM.RX_DATA[2]) << 8) + ((UInt32)(COMM.RX_DATA[1]) << 16);
            // Example: RX_DATA[3] = 0x01 turns OUTPORT[0] (outport 1) on, and RX_DATA[1] bit 7 is
            // outport 24.
            UInt32 bitmask = 1;
            byte TMP;
            for (cnt = 0; cnt < 24; cnt++)
            {
                TMP = 0;
                if ((bitmask & bitstore) > 0) { TMP = 1; }
                bitmask <<= 1;
                if (OUTPORT[cnt].DIGITAL != TMP) { OUTPORT[cnt].FLAG = 1; OUTPORT[cnt].DIGITAL = TMP; }
                EVENT_PORT_VALUE_RECEIVED((UInt16)(cnt + 0x7000), OUTPORT[cnt].DIGITAL, OUTPORT[cnt].DIGITAL, new byte[0]);
            }
            for (cnt = 0; cnt < 16; cnt++)
            {
                // Analog values are stored before the digital loop, so the inport events below
                // already carry the new analog value.
                if (INPORT[cnt].ANALOG != COMM.RX_DATA[16 + cnt])
                {
                    INPORT[(ushort)cnt].FLAG = 1;
                    INPORT[(ushort)cnt].ANALOG = COMM.RX_DATA[16 + cnt];
                }
            }
            //get input status
            bitstore = COMM.RX_DATA[15] + ((UInt32)(COMM.RX_DATA[14]) << 8) + ((UInt32)(COMM.RX_DATA[13]) << 16);
            bitmask = 1;
            for (cnt = 0; cnt < 24; cnt++)
            {
                TMP = 0;
                if ((bitmask & bitstore) > 0) TMP = 1;
                bitmask <<= 1;
                if (INPORT[cnt].DIGITAL != TMP) { INPORT[cnt].FLAG = 1; INPORT[cnt].DIGITAL = TMP; }
                // The inport event passes the analog value as VALUE, unlike the output and bus
                // events, which pass the digital state twice.
                EVENT_PORT_VALUE_RECEIVED((UInt16)(cnt + 0x8000), INPORT[cnt].DIGITAL, (byte)INPORT[cnt].ANALOG, new byte[0]);
            }
            // get busports
            bitstore = COMM.RX_DATA[12] + ((UInt32)(COMM.RX_DATA[11]) << 8) + ((UInt32)(COMM.RX_DATA[10]) << 16) + ((UInt32)(COMM.RX_DATA[9]) << 24);
            // Example: RX_DATA[12] = 0x01 turns BUSPORT[0] (bus port 25) on, reported as object
            // 0x8800.
            bitmask = 1;
            for (cnt = 0; cnt < 32; cnt++)
            {
                TMP = 0;
                if ((bitmask & bitstore) > 0) TMP = 1;
                bitmask <<= 1;
                if (BUSPORT[cnt].DIGITAL != TMP) { BUSPORT[cnt].FLAG = 1; BUSPORT[cnt].DIGITAL = TMP; }
                EVENT_PORT_VALUE_RECEIVED((UInt16)(cnt + 0x8800), BUSPORT[cnt].DIGITAL, BUSPORT[cnt].DIGITAL, new byte[0]);
            }
            // get dmx channels
            int DMXchannelsRECEIVED = COMM.RX_DATA.Length - 32;
            // Every byte after offset 32 is written into DMX_Channels by index, so the requested
            // count must not exceed DMX_Channels.Length; this method has no try block.
            if (DMXchannelsRECEIVED > 0)
            {
                for (cnt = 0; cnt < DMXchannelsRECEIVED; cnt++)
                {
                    if (DMX_Channels[cnt].VALUE != COMM.RX_DATA[cnt + 32])
                    {
                        DMX_Channels[cnt].FLAG = 1;
                        DMX_Channels[cnt].VALUE = COMM.RX_DATA[cnt + 32];
                    }
                    byte dummy = 0;
                    if (DMX_Channels[cnt].VALUE > 0) { dummy = 1; }
                    // VALUE01 is 1 for any value above 0, and VALUE is the channel value 0..255.
                    EVENT_PORT_VALUE_RECEIVED((UInt16)(cnt + 0x2000), dummy, DMX_Channels[cnt].VALUE, new byte[0]);
                }
            }
            return COMM_ERRORS.OK;
        }
        // GET INPPORT VALUE (Installation-adress is taken from Port!)
        // Requestnummber
        // 1..24    reads InPort1 - InPort24
        // 25..56   reads BusPort25 - BusPort56
        // 225..240 reads CharBufferPort0 - CharBufferPort15
        // update of INPORT and BUSPORT or CharBuffer
        public static COMM_ERRORS GETinportVALUE(int PORTnr1,  bool ASYNC_RX = false)
        {
            // Accepted request numbers are 1..56 and 224..240; everything else returns
            // Invalid_Inport_Number without sending.
            if (PORTnr1 < 1) return COMM_ERRORS.Invalid_Inport_Number;
            if (PORTnr1 > 240) return COMM_ERRORS.Invalid_Inport_Number;
            if ((PORTnr1 > 56) && (PORTnr1 < 224)) return COMM_ERRORS.Invalid_Inport_Number;
            int timeout = 100;
            if (ASYNC_RX) { timeout = 0; }
            COMM_ERRORS com_status;
            byte[] RXdata = new byte[0];
            // Command 0x1B (27, case 27 in the async handler) with the one-byte port number, which
            // the device echoes as the reflection option.
            com_status = COMM.SEND(new byte[] { (byte)'\x1B', (byte)PORTnr1 }, ref RXdata, timeout, myBUSADDRESS);
            if (com_status != COMM_ERRORS.OK)
            {
                return com_status;
            }
            if (ASYNC_RX)
            {
                return com_status;
            }
            return GETportVALUE_RX();
        }
        // receive of GETinportVALUE
        // update Port Value and Port Text
        private static COMM_ERRORS GETportVALUE_RX()
        {
            // Needs at least 6 bytes: digital state, analog value, then text from byte 2 on.
            if (COMM.RX_DATA.Length < 6)  // at least value(1), analogstatus(1)
            {
                return COMM_ERRORS.Non_Expected_Data_Received;
            }
            // The port number comes from the reflected request option, not from the payload, so
            // the parser relies on the echo matching the request.
            int CHANNELnr1 = COMM.RX_COMMAND_REFLECTION_OPTION;
            byte[] TEXT_ARRAY = new byte[COMM.RX_DATA.Length - 2];
            System.Array.ConstrainedCopy(COMM.RX_DATA, 2, TEXT_ARRAY, 0, (COMM.RX_DATA.Length - 2));
            // Ports 1..24 go to INPORT[n-1]; their VALUE_TEXT is not updated, and the text only
            // goes out through the event.
            if (CHANNELnr1 <= 24)
            {
                CHANNELnr1--;
                if (COMM.RX_DATA[0] != INPORT[CHANNELnr1].DIGITAL)
                {
                    INPORT[CHANNELnr1].FLAG = 1;
                }
                INPORT[CHANNELnr1].DIGITAL = COMM.RX_DATA[0];
                if (COMM.RX_DATA[1] != INPORT[CHANNELnr1].ANALOG)
                {
                    INPORT[CHANNELnr1].FLAG = 1;
                }
                INPORT[CHANNELnr1].ANALOG = COMM.RX_DATA[1];
                EVENT_PORT_VALUE_RECEIVED((UInt16)(CHANNELnr1 + 0x8000), (byte)INPORT[CHANNELnr1].DIGITAL, (byte)INPORT[CHANNELnr1].ANALOG, TEXT_ARRAY);
                return COMM_ERRORS.OK;
            }
            if (CHANNELnr1 <= 56)
            {
                // Ports 25..56 go to BUSPORT[n-25]. For example, port 30 updates BUSPORT[5] and
                // raises object 0x8805.
                CHANNELnr1 -= (25);
                if (COMM.RX_DATA[0] != BUSPORT[CHANNELnr1].DIGITAL) { BUSPORT[CHANNELnr1].FLAG = 1; }
                BUSPORT[CHANNELnr1].DIGITAL = COMM.RX_DATA[0];
                if (COMM.RX_DATA[1] != BUSPORT[CHANNELnr1].ANALOG) { BUSPORT[CHANNELnr1].FLAG = 1; }
                BUSPORT[CHANNELnr1].ANALOG = COMM.RX_DATA[1];
                string DUMMY;
                DUMMY = SUPPORT.ARRAY_TO_STRING(ref COMM.RX_DATA, (byte)2);
                // A changed text also sets FLAG, so text-only changes are reported.
                if (BUSPORT[CHANNELnr1].VALUE_TEXT != DUMMY) { BUSPORT[CHANNELnr1].FLAG = 1; }
                BUSPORT[CHANNELnr1].VALUE_TEXT = DUMMY;
                EVENT_PORT_VALUE_RECEIVED((UInt16)(CHANNELnr1 + 0x8800), (byte)BUSPORT[CHANNELnr1].DIGITAL, (byte)BUSPORT[CHANNELnr1].ANALOG, TEXT_ARRAY);
                return COMM_ERRORS.OK;
            }
            if ((CHANNELnr1 >= 225) && (CHANNELnr1 <= 240))
            {
                CHANNELnr1 -= 225;
                // Ports 225..240 replace CHARbuffer[n-225] with the text; the event carries the
                // string length, cast to byte, in both value arguments.
                CHARbuffer[CHANNELnr1] = SUPPORT.ARRAY_TO_STRING(ref TEXT_ARRAY, 0);
                EVENT_PORT_VALUE_RECEIVED((UInt16)(CHANNELnr1 + 0xA000), (byte)CHARbuffer[CHANNELnr1].Length, (byte)CHARbuffer[CHANNELnr1].Length, TEXT_ARRAY);
                return COMM_ERRORS.OK;
            }
            // Reflected numbers 57..224 are not handled and report unexpected data.
            return COMM_ERRORS.Non_Expected_Data_Received;
        }


        // request single dmx values with text (channel 1...)
        // update of DMX_Channel Value and Text after receive of GETdmxCHANNELwithTEXT
        public static COMM_ERRORS GETdmxCHANNELwithTEXT(int DMX_CHANNEL1, bool ASYNC_RX = false)
        {
            if (DMX_CHANNEL1 < 1) return COMM_ERRORS.Invalid_Inport_Number;
            // Channels run from 1 to PROPERTIES.DMX_LIMIT; a limit left at 0 by the version query
            // rejects every channel.
            if (DMX_CHANNEL1 > DMXface.PROPERTIES.DMX_LIMIT) return COMM_ERRORS.Invalid_Inport_Number;
            COMM_ERRORS com_status;
            int timeout = 100;
            if (ASYNC_RX) { timeout = 0; }
            byte[] RXdata = new byte[0];
            // 'U' with sub-command 1 and the channel as a big-endian 16-bit number; channel 300 is
            // sent as 0x01, 0x2C.
            com_status = COMM.SEND(new byte[] { (byte)'U', (byte)1, (byte)(DMX_CHANNEL1 >> 8), (byte)(DMX_CHANNEL1 & 0xFF) }, ref RXdata, timeout, myBUSADDRESS);
            if (com_status != COMM_ERRORS.OK)
            {
                return com_status;
            }
            if (ASYNC_RX)
            {
                return com_status;
            }
            return GETdmxCHANNELwithTEXT_RX();
        }
        // SET dmx channel to DMXvalue1...
        // update of DMX_Channel Vlue and Text on DMXface as reply to SET DMX CHANNEL request
        public static COMM_ERRORS SETdmxCHANNELwithTEXTreturn(int DMXchannel1, byte DMXvalue, bool ASYNC_RX = false)
        {
            if (DMXchannel1 < 1)
            {
                return COMM_ERRORS.Invalid_Inport_Number;
            }
            if (DMXchannel1 > DMXface.PROPERTIES.DMX_LIMIT)
            {
                return COMM_ERRORS.Invalid_Inport_Number;
            }
            COMM_ERRORS com_status;
            int timeout = 100;
            if (ASYNC_RX) { timeout = 0; }
            byte[] RXdata = new byte[0];
            // Sub-command 3 writes one value and makes the device answer with the same reply
            // layout as a read, so GETdmxCHANNELwithTEXT_RX parses both.
            com_status = COMM.SEND(new byte[] { (byte)'U', (byte)3, (byte)(DMXchannel1 >> 8), (byte)(DMXchannel1 & 255), (byte)DMXvalue }, ref RXdata, timeout, myBUSADDRESS);
            if (com_status != COMM_ERRORS.OK)
            {
                return com_status;
            }
            if (ASYNC_RX)
            {
                return com_status;
            }
            return GETdmxCHANNELwithTEXT_RX();
        }
        // receive of GETdmxCHANNELwithTEXT or SETdmxCHANNELwithTEXTreturn
        // update DMX_Channel Value and Text
        private static COMM_ERRORS GETdmxCHANNELwithTEXT_RX()
        {
            // Bit 7 of the reflected command is masked off before comparing with 'U', as the async
            // handler also does.
            if ((COMM.RX_COMMAND_REFLECTION & 0x7F) != 'U') { return COMM_ERRORS.Non_Expected_Data_Received; }
            if (COMM.RX_DATA.Length < 3) { return COMM_ERRORS.Non_Expected_Data_Received; }
            // The first two payload bytes are the channel in big-endian order; 0x01, 0x2C is
            // channel 300, stored at index 299.
            UInt16 CHANNELnr = (UInt16)((COMM.RX_DATA[0] << 8) + COMM.RX_DATA[1]);
            if ((CHANNELnr <= 0) | (CHANNELnr > DMXface.PROPERTIES.DMX_LIMIT)) { return COMM_ERRORS.Non_Expected_Data_Received; }
            CHANNELnr--;
            byte VALUE = COMM.RX_DATA[2];
            byte ONOFF = 0;
            if (VALUE > 0) { ONOFF = 1; }
            // Bytes after the value are channel text; they go only to the event, and DMX_Channels
            // VALUE_TEXT is not written here.
            byte[] TEXT_ARRAY = new byte[COMM.RX_DATA.Length - 3];
            System.Array.ConstrainedCopy(COMM.RX_DATA, 3, TEXT_ARRAY, 0, (COMM.RX_DATA.Length - 3));
            if (DMX_Channels[CHANNELnr].VALUE != VALUE)
            {
                DMX_Channels[CHANNELnr].VALUE = VALUE;
                DMX_Channels[CHANNELnr].FLAG = 1;
            }
            EVENT_PORT_VALUE_RECEIVED((UInt16)(CHANNELnr + 0x2000), ONOFF, (byte)VALUE, TEXT_ARRAY);
            return COMM_ERRORS.OK;
        }

        // SET dmx channels to Values ....
        // max 25 values in one package !!!
        public static COMM_ERRORS SETdmxCHANNELrow(int DMXstartChannel1, ref byte[] DMXvalues, int NRofCHANNELS, bool ASYNC_RX)
        {
            if (DMXstartChannel1 < 1)
            {
                return COMM_ERRORS.Invalid_Inport_Number;
            }
            if (DMXstartChannel1 > DMXface.PROPERTIES.DMX_LIMIT)
            {
                return COMM_ERRORS.Invalid_Inport_Number;
            }
            // A count of 0 or less sends nothing and returns OK.
            if (NRofCHANNELS <= 0)
            {
                return COMM_ERRORS.OK;
            }
            if (DMXvalues.Length < NRofCHANNELS)
            {
                return COMM_ERRORS.INVALID_ARGS;
            }
            int timeout = 100;
            if (ASYNC_RX) { timeout = 0; }
            byte[] RXdata = new byte[0];
            // Frame is 'U', sub-command 2, then a channel-high, channel-low, value triple per
            // channel: 2 + 3n bytes.
            byte[] TXdata = new byte[(NRofCHANNELS * 3) + 2];
            TXdata[0] = (byte)'U';
            TXdata[1] = (byte)2;
            int cntTX = 2;
            // Example: start 10 with values {255, 0} gives 'U', 2, 0, 10, 255, 0, 11, 0.
            for (int cnt = 0; cnt < NRofCHANNELS; cnt++)
            {
                TXdata[cntTX] = (byte)((DMXstartChannel1 + cnt) >> 8);
                TXdata[cntTX + 1] = (byte)((DMXstartChannel1 + cnt) & 255);
                TXdata[cntTX + 2] = DMXvalues[cnt];
                cntTX += 3;
            }
            // No reply is parsed; the result is only the send status, and DMX_Channels is not
            // changed.
            return COMM.SEND(TXdata, ref RXdata, timeout, myBUSADDRESS);
        }
        #endregion
        #region SZENE & PROGRAMM CALL
        /// <summary>
        /// Written only by GETstatus_RX; each field keeps its last value until the next 'C' reply.
        /// </summary>
        public static _STATUS STATUS = new _STATUS();
        // CALL scene OR CALL program
        public static COMM_ERRORS CALLSZENEorPG(int SZENEN_PGNR, bool ASYNC_RX = false)
        {
            byte[] RXdata = new byte[0];
            // Only the low byte of the number is sent, so 256 becomes 0; this is what lets the
            // program numbers 224..254 and 199 upward from GET/SET_OBJECT_VALUE fit in one byte.
            byte[] TXdata = new byte[] { (byte)'P', (byte)(SZENEN_PGNR & 0xFF) };
            int timeout = 100;
            if (ASYNC_RX) { timeout = 0; }
            // Always sent to address 0, whatever myBUSADDRESS holds.
            return COMM.SEND(TXdata, ref RXdata, timeout, 0);
        }
        // CALL scene with submaster value
        public static COMM_ERRORS CALLSZENE_SUBMASTER(int SZENEN_NR, int SUBMASTER_VALUE = 255, bool ASYNC_RX = false)
        {
            byte[] RXdata = new byte[0];
            // Scene and submaster are masked to their low byte; a submaster of 300 is sent as 44.
            SZENEN_NR = SZENEN_NR & 0xFF;
            SUBMASTER_VALUE = SUBMASTER_VALUE & 0xFF;
            // Space command with sub-command 0 for scene plus submaster.
            byte[] TXdata = new byte[] { (byte)' ', (byte)0x00, (byte)(SZENEN_NR), (byte)(SUBMASTER_VALUE) };
            int timeout = 100;
            if (ASYNC_RX) { timeout = 0; }
            return COMM.SEND(TXdata, ref RXdata, timeout, 0);
        }
        // CALL scene with submaster value and fade time
        public static COMM_ERRORS CALLSZENE_SUBMASTER_FADE(int SZENEN_NR, int SUBMASTER_VALUE = 255, int FADE_TIME = 0, bool ASYNC_RX = false)
        {
            byte[] RXdata = new byte[0];
            int timeout = 100;
            if (ASYNC_RX) { timeout = 0; }
            SZENEN_NR = SZENEN_NR & 0xFF;
            SUBMASTER_VALUE = SUBMASTER_VALUE & 0xFF;
            FADE_TIME = FADE_TIME & 0xFF;
            // Sub-command 1 adds the fade time as a fifth byte, also masked to 0..255.
            return COMM.SEND(new byte[] { (byte)' ', (byte)0x01, (byte)(SZENEN_NR), (byte)(SUBMASTER_VALUE), (byte)FADE_TIME }, ref RXdata, timeout, 0);
        }
        #endregion

        #region InPorts&Outports
        // SET INPORT ONOFF    nr: 0..55  in1..in24, bus25..bus56  (in echo application @VIRTUAL IN or CHAR Buffer)
        public static COMM_ERRORS setINPORT(byte INPORTnr0, byte ONOFF, bool ASYNC_RX = false)
        {
            // Any ONOFF above 1 is treated as on.
            if (ONOFF > 1)
            {
                ONOFF = (byte)1;
            }
            // Numbers 0..23 are inputs 1..24 and 24..55 are bus ports 25..56, matching
            // SET_OBJECT_VALUE's bus port mapping.
            if (INPORTnr0 > 55)
            {
                return COMM_ERRORS.Invalid_Index;
            }
            byte[] RXdata = new byte[0];
            byte[] TXdata = new byte[3];
            TXdata[0] = (byte)'\x1C';
            TXdata[1] = (byte)INPORTnr0;
            TXdata[2] = ONOFF;
            int timeout = 100;
            if (ASYNC_RX) { timeout = 0; }
            return COMM.SEND(TXdata, ref RXdata, timeout, 0);
        }

        // No Receive confirmation or outport update required before setOUTPORT... cause this returns a GETSTATUS return!!
        public static COMM_ERRORS setOUTPORTbyNUMBER(byte OUTPORTnr0, byte ONOFF, bool ASYNC_RX = false)
        {
            if (ONOFF != 0) { ONOFF = 1; }
            // Only outport numbers 0..23 are sent; any nonzero ONOFF is sent as 1.
            if ((OUTPORTnr0 < 0) | (OUTPORTnr0 > 23)) { return COMM_ERRORS.Invalid_Index; }
            byte[] RXdata = new byte[0];
            byte[] TXdata = new byte[3];
            // Command 118, then the zero-based outport number and the on/off byte, sent to address
            // 0.
            TXdata[0] = (byte)118;
            TXdata[1] = OUTPORTnr0;
            TXdata[2] = ONOFF;
            int timeout = 100;
            if (ASYNC_RX) { timeout = 0; }
            return COMM.SEND(TXdata, ref RXdata, timeout, 0);
        }


        #endregion

        #region TEXT TO DMXFACE
        public static COMM_ERRORS LOADtextPAGES(int TXTpageSTART, int NRofPAGES, ref string[] TEXT_DATA, bool ASYNC_RX = false)
        {
            // Each device page holds four 32-byte texts. Text n is on page n/4 at offset (n%4)*32,
            // so text 6 is page 1, offset 64.
            int PAGEnr = TXTpageSTART >> 2;
            int PAGEindex = (TXTpageSTART % 4) * 32;
            bool LOADpage = true;
            byte[] RXdata = new byte[0];
            // Example: start 6, three texts: offset 64 gives text 6, offset 96 gives text 7, then
            // the offset passes 96, so page 2 is fetched and offset 0 gives text 8.
            for (; NRofPAGES > 0; NRofPAGES--)
            {
                COMM_ERRORS COMinfo;
                if (LOADpage)
                {
                    // Waits up to 200 whatever ASYNC_RX says, because the text is needed at once.
                    COMinfo = COMM.SEND(new byte[] { (byte)'F', (byte)(PAGEnr >> 8), (byte)(PAGEnr & 0xFF) }, ref RXdata, 200, myBUSADDRESS);
                    if (COMinfo != COMM_ERRORS.OK)
                    {
                        return COMinfo;
                    }
                    // A page reply shorter than 128 bytes stops the load; texts already appended
                    // stay in TEXT_DATA.
                    if (RXdata.Length < 128)
                    {
                        return COMM_ERRORS.Non_Expected_Data_Received;
                    }
                    LOADpage = false;
                }
                // Appends to the existing array one entry at a time, so TEXT_DATA must not be
                // null, and earlier entries are kept.
                System.Array.Resize(ref TEXT_DATA, TEXT_DATA.Length + 1);
                TEXT_DATA[TEXT_DATA.Length - 1] = Encoding.Default.GetString(RXdata, PAGEindex, 32);
                PAGEindex += 32;
                if (PAGEindex > 96)
                {
                    PAGEindex = 0;
                    PAGEnr++;
                    LOADpage = true;
                }
            }
            return COMM_ERRORS.OK;
        }

        // LOAD ALL TEXTS STORED IN LCD_PAGE_ARRAY
        // Response to DISPLAY INFO (A0)
        public static COMM_ERRORS LOAD_LCD_TEXTS(ref string[] TEXT_DATA)
        {
            COMM_ERRORS COMinfo;
            byte[] RXdata = new byte[0];
            // Fixed request frame with a 500 timeout; the reply is expected to hold the 32 LCD
            // texts of 32 bytes each.
            COMinfo = COMM.SEND(new byte[] { 0x28, 0xA1, 0xB0, 0x00, 0x00, 0x20 }, ref RXdata, 500, myBUSADDRESS);
            COMM.RX_GetCommandReflections(ref RXdata, RXprocessing.GetSetObject);
            if (COMinfo != COMM_ERRORS.OK)
            {
                return COMinfo;
            }
            // Fewer than 1024 bytes return an error and leave TEXT_DATA as it was.
            if (RXdata.Length < 1024)
            {
                return COMM_ERRORS.Non_Expected_Data_Received;
            }
            // The array is cut or grown to exactly 32 entries, replacing any earlier content at
            // those positions.
            System.Array.Resize(ref TEXT_DATA, 32);
            int PAGEindex = 0;
            int PAGEnr = 0;
            // Walks all of RXdata in 32-byte steps, so a 1024-byte reply fills entries 0..31.
            for (; PAGEindex < RXdata.Length; PAGEindex += 32)
            {
                TEXT_DATA[PAGEnr] = Encoding.Default.GetString(RXdata, PAGEindex, 32);
                PAGEnr++;
            }
            return COMM_ERRORS.OK;
        }
        #endregion


        #region INFO_DISPLAY_A0
        // SET which lcd address should be displayed at SOCKET ONBOARD VIEW
        public static COMM_ERRORS LCD_SET_LCDaddress_SOCKET(int LCDaddress)
        {
            // Only addresses 0..7 are sent.
            if ((LCDaddress < 0) | (LCDaddress > 7))
            {
                return COMM_ERRORS.Invalid_Index;
            }
            byte[] RXdata = new byte[0];
            byte[] TXdata = new byte[3];
            TXdata[0] = (byte)26;
            TXdata[1] = (byte)6;
            TXdata[2] = (byte)LCDaddress;
            // Command 26 with sub-command 6, sent with timeout 0 to address 0, so no reply is
            // awaited.
            return COMM.SEND(TXdata, ref RXdata, 0, 0);
        }


        #endregion

        #region time of day support

        // GET the BUSADRESS is ignored (taken from port) this is a global direct command
        public static COMM_ERRORS GET_RTC_TIME(bool ASYNC_RX = false)
        {
            COMM_ERRORS com_status;
            byte[] RXdata = new byte[0];
            byte[] TXdata = new byte[2];
            // Command 90 with sub-command 82 asks for the time; the reply reflects 90 and is
            // parsed by GET_RTC_TIME_RX.
            TXdata[0] = 90;
            TXdata[1] = 82;
            int timeout = 100;
            if (ASYNC_RX) { timeout = 0; }
            com_status = COMM.SEND(TXdata, ref RXdata, timeout, myBUSADDRESS);
            if (com_status != COMM_ERRORS.OK)
            {
                return com_status;
            }
            if (ASYNC_RX)
            {
                return com_status;
            }
            // Parses COMM.RX_DATA into SETUP and raises object 0xAE00.
            return GET_RTC_TIME_RX();
        }
        // SET the BUSADRESS is ignored (taken from port) this is a global direct command
        public static COMM_ERRORS SET_RTC_TIME(bool ASYNC_RX = false)
        {
            byte[] RXdata = new byte[0];
            // Payload order is second, minute, hour, weekday, day, month, year, a 0 byte, summer
            // time, which is the same order GET_RTC_TIME_RX reads, where byte 7 is skipped.
            byte[] TXdata = new byte[] { 90, 83, SETUP.RTC_SECOND, SETUP.RTC_MINUTE, SETUP.RTC_HOUR, SETUP.RTC_WEEKDAY, SETUP.RTC_DAY, SETUP.RTC_MONTH, SETUP.RTC_YEAR, 0, SETUP.RTC_SUMMER_TIME };
            int timeout = 100;
            if (ASYNC_RX) { timeout = 0; }
            return COMM.SEND(TXdata, ref RXdata, timeout, 0);
        }

        // SET the BUSADRESS is ignored (taken from port) this is a global direct command
        // 0 ..second
        // 1 .. minute
        // 2 .. hour
        public static COMM_ERRORS SET_RTC_TIME(ref byte[] RTCdata, bool ASYNC_RX = false)
        {
            // At least 9 bytes are required; only the first 9 are sent, in the same order as the
            // GET_RTC_TIME_RX payload, so that reply can be written back unchanged.
            if (RTCdata.Length < 9) return COMM_ERRORS.INVALID_ARGS;
            byte[] RXdata = new byte[0];
            int timeout = 100;
            if (ASYNC_RX) { timeout = 0; }
            byte[] TXdata = new byte[2] { 90, 83 };
            System.Array.Resize(ref TXdata, 11);
            System.Array.ConstrainedCopy(RTCdata, 0, TXdata, 2, 9);
            return COMM.SEND(TXdata, ref RXdata, timeout, 0);
        }


        // GET RTC receive (sub of GET RTC)
        public static COMM_ERRORS GET_RTC_TIME_RX()
        {
            // Accepts only a 90 reflection with exactly 9 payload bytes.
            if ((COMM.RX_COMMAND_REFLECTION & 0x7F) != 90) return COMM_ERRORS.Non_Expected_Data_Received;
            if (COMM.RX_DATA.Length != 9) return COMM_ERRORS.Non_Expected_Data_Received;
            SETUP.RTC_SECOND = COMM.RX_DATA[0];
            SETUP.RTC_MINUTE = COMM.RX_DATA[1];
            SETUP.RTC_HOUR = COMM.RX_DATA[2];
            // Only the low 3 bits of the weekday are kept, giving 0..7.
            SETUP.RTC_WEEKDAY = (byte)(COMM.RX_DATA[3] & 0x07);
            SETUP.RTC_DAY = COMM.RX_DATA[4];
            SETUP.RTC_MONTH = COMM.RX_DATA[5];
            SETUP.RTC_YEAR = COMM.RX_DATA[6];
            SETUP.RTC_SUMMER_TIME = COMM.RX_DATA[8];
            // The raw 9-byte payload goes with the event, so listeners can read byte 7, which
            // SETUP does not store.
            EVENT_PORT_VALUE_RECEIVED(0xAE00, 0, 0, COMM.RX_DATA);
            return COMM_ERRORS.OK;
        }

        #endregion


        #region TRIGGER TIME SUPPORT

        // GET the BUSADRESS is ignored (taken from port) this is a global direct command
        public static COMM_ERRORS GET_TRIGGER_TIME(int TRIGGER_NUMBER0, bool ASYNC_RX = false)
        {
            if (TRIGGER_NUMBER0 < 0) return COMM_ERRORS.INVALID_ARGS;
            // Reading accepts trigger numbers 0..79, as the setters below do.
            if (TRIGGER_NUMBER0 >= 80) return COMM_ERRORS.INVALID_ARGS;
            COMM_ERRORS com_status;
            byte[] RXdata = new byte[0];
            // Command 34 with sub-command 0 reads one trigger; the number is echoed as the
            // reflection option.
            byte[] TXdata = new byte[3] { 34, 0, (byte)TRIGGER_NUMBER0 };
            int timeout = 100;
            if (ASYNC_RX) { timeout = 0; }
            com_status = COMM.SEND(TXdata, ref RXdata, timeout, myBUSADDRESS);
            if (com_status != COMM_ERRORS.OK)
            {
                return com_status;
            }
            if (ASYNC_RX)
            {
                return com_status;
            }
            // Parses COMM.RX_DATA into TRIGGER and raises object 0x6000 plus the trigger number.
            return GET_TRIGGER_TIME_RX();
        }

        // GET TRIGGER receive (sub of GET TRIGGER TIME)
        public static COMM_ERRORS GET_TRIGGER_TIME_RX()
        {
            if ((COMM.RX_COMMAND_REFLECTION & 0x7F) != 34)
            {
                return COMM_ERRORS.Non_Expected_Data_Received;
            }
            // A trigger time is exactly 8 bytes; any other length is rejected.
            if (COMM.RX_DATA.Length != 8)
            {
                return COMM_ERRORS.Non_Expected_Data_Received;
            }
            // The trigger number comes from the reflected option, so the reply lands in the entry
            // that was asked for.
            int TRIGGERnr = COMM.RX_COMMAND_REFLECTION_OPTION;
            if (TRIGGERnr >= 80)
            {
                return COMM_ERRORS.Non_Expected_Data_Received;
            }
            // Copies into the existing TIMER array of that entry, which must hold at least 8
            // bytes; TRIGGER itself must be long enough for this number.
            System.Array.Copy(COMM.RX_DATA, TRIGGER[TRIGGERnr].TIMER, 8);
            EVENT_PORT_VALUE_RECEIVED((UInt16)(TRIGGERnr + 0x6000), 0, 0, COMM.RX_DATA);
            return COMM_ERRORS.OK;
        }

        // SET the BUSADRESS is ignored (taken from port) this is a global direct command
        public static COMM_ERRORS SET_TRIGGER_TIME(int TRIGGER_NUMBER0, bool ASYNC_RX = false)
        {
            if (TRIGGER_NUMBER0 < 0) return COMM_ERRORS.INVALID_ARGS;
            if (TRIGGER_NUMBER0 >= 80) return COMM_ERRORS.INVALID_ARGS;
            COMM_ERRORS com_status;
            byte[] RXdata = new byte[0];
            // Sub-command 1 writes; the 8 bytes sent are the cached TRIGGER[n].TIMER, for example
            // after GET_TRIGGER_TIME filled them.
            byte[] TXdata = new byte[3] { 34, 1, (byte)TRIGGER_NUMBER0 };
            System.Array.Resize(ref TXdata, 11);
            System.Array.ConstrainedCopy(TRIGGER[TRIGGER_NUMBER0].TIMER, 0, TXdata, 3, 8);
            // Always waits up to 100, whatever ASYNC_RX says.
            com_status = COMM.SEND(TXdata, ref RXdata, 100, myBUSADDRESS);
            return com_status;
        }

        // SET the BUSADRESS is ignored (taken from port) this is a global direct command
        public static COMM_ERRORS SET_TRIGGER_TIME(int TRIGGER_NUMBER0, ref byte[] TIMER_DATA, bool ASYNC_RX = false)
        {
            if (TRIGGER_NUMBER0 < 0) return COMM_ERRORS.INVALID_ARGS;
            if (TRIGGER_NUMBER0 >= 80) return COMM_ERRORS.INVALID_ARGS;
            COMM_ERRORS com_status;
            byte[] RXdata = new byte[0];
            byte[] TXdata = new byte[3] { 34, 1, (byte)TRIGGER_NUMBER0 };
            int timeout = 100;
            if (ASYNC_RX) { timeout = 0; }
            System.Array.Resize(ref TXdata, 11);
            // Exactly 8 bytes are taken from TIMER_DATA; a shorter array makes ConstrainedCopy
            // throw.
            System.Array.ConstrainedCopy(TIMER_DATA, 0, TXdata, 3, 8);
            com_status = COMM.SEND(TXdata, ref RXdata, timeout, myBUSADDRESS);
            return com_status;
        }

        #endregion

        #region asynchronous datareceive

        /// <summary>
        /// Runs on COMM.EVENT_DATA_RECEIVED and parses COMM.RX_DATA for replies to async requests;
        /// the parsers' return codes are dropped.
        /// </summary>
        public static void ASYNC_RX_DATA_PROCESSING()
        {
            // Bit 7 of the reflection is cleared first. Cases match the request bytes: 20
            // all-status, 85 'U' DMX, 67 'C' status, 27 port read, 26 LCD, 34 trigger, 90 RTC. Any
            // other reply is ignored.
            switch ((byte)(COMM.RX_COMMAND_REFLECTION & ~0x80))
            {
                // GETallSTATUS
                case (20): GETallSTATUS_RX(); return;
                // GETdmxCHANNELwithTEXT
                case (85): GETdmxCHANNELwithTEXT_RX(); return;
                // GETstatus
                case (67): GETstatus_RX(); return;
                // GET_INPPORT
                case (27): GETportVALUE_RX(); return;
                // LCD DATA
                case (26):
                    {
                        // The page index is the reflected option; the LCD event (0xB000 plus page)
                        // fires only when the page parsed without error.
                        if (LCD_DATA.LCDfromDATA(ref COMM.RX_DATA, COMM.RX_COMMAND_REFLECTION_OPTION) != COMM_ERRORS.OK) return;
                        EVENT_PORT_VALUE_RECEIVED((UInt16)(0xB000 + COMM.RX_COMMAND_REFLECTION_OPTION), 0, 0, new byte[0]);
                        return;
                    }
                // GET TRIGGER Response
                case (34): GET_TRIGGER_TIME_RX(); return;
                // GET RTC Response
                case (90): GET_RTC_TIME_RX(); return;
            }
        }

        #endregion

        #region

        /// <summary>
        /// Entry n holds the text of char-buffer port 225+n, written by GETportVALUE_RX; it is
        /// reported as objects 0xA000..0xA00F.
        /// </summary>
        public static string[] CHARbuffer = new string[16];
        #endregion

        #region generic access to all informations

        public static int GETonoffFROMchannelL(_ELEMENT_TYPES DATA_ELEMENT, int CHANNEL)
        {
            // CHANNEL is the zero-based array index, not an object number, so bus port 25 is index
            // 0. Any bad index is caught and gives 0.
            try
            {
                switch (DATA_ELEMENT)
                {
                    case _ELEMENT_TYPES.BUSPORT:
                        return BUSPORT[CHANNEL].DIGITAL;
                    case _ELEMENT_TYPES.INPORT:
                        return INPORT[CHANNEL].DIGITAL;
                    case _ELEMENT_TYPES.OUTPORT:
                        return OUTPORT[CHANNEL].DIGITAL;
                    case _ELEMENT_TYPES.DMX_CHANNEL:
                        if (DMX_Channels[CHANNEL].VALUE > 0) { return 1; }
                        return 0;
                    // A char buffer counts as on when its text is not the empty string.
                    case _ELEMENT_TYPES.CHAR_BUFFER:
                        if (CHARbuffer[CHANNEL] != "") return 1;
                        return 0;
                    default:
                        return 0;
                }
            }
            catch { return 0; }
        }

        /// <summary>
        /// Returns the analog value for ports and the channel value for DMX; an index out of range
        /// gives 0.
        /// </summary>
        public static int GETvalueFROMchannel(_ELEMENT_TYPES DATA_ELEMENT, int CHANNEL)
        {
            try
            {
                switch (DATA_ELEMENT)
                {
                    case _ELEMENT_TYPES.BUSPORT:
                        return BUSPORT[CHANNEL].ANALOG;
                    case _ELEMENT_TYPES.INPORT:
                        return INPORT[CHANNEL].ANALOG;
                    case _ELEMENT_TYPES.OUTPORT:
                        return OUTPORT[CHANNEL].ANALOG;
                    case _ELEMENT_TYPES.DMX_CHANNEL:
                        return DMX_Channels[CHANNEL].VALUE;
                    // Char buffers give 1 or 0 here, as in GETonoffFROMchannelL, not their length.
                    case _ELEMENT_TYPES.CHAR_BUFFER:
                        if (CHARbuffer[CHANNEL] != "") return 1;
                        return 0;
                    default:
                        return 0;
                }
            }
            catch { return 0; }
        }

        public static string GETstringFROMchannel(_ELEMENT_TYPES DATA_ELEMENT, int CHANNEL)
        {
            try
            {
                // Any other element type or an index out of range gives "".
                switch (DATA_ELEMENT)
                {
                    case _ELEMENT_TYPES.BUSPORT:
                        return BUSPORT[CHANNEL].VALUE_TEXT;
                    case _ELEMENT_TYPES.INPORT:
                        return INPORT[CHANNEL].VALUE_TEXT;
                    case _ELEMENT_TYPES.OUTPORT:
                        return OUTPORT[CHANNEL].VALUE_TEXT;
                    case _ELEMENT_TYPES.DMX_CHANNEL:
                        return DMX_Channels[CHANNEL].VALUE_TEXT;
                    case _ELEMENT_TYPES.CHAR_BUFFER:
                        return CHARbuffer[CHANNEL];
                    default:
                        return "";
                }
            }
            catch { return ""; }
        }

        /// <summary>
        /// Only these four kinds are handled; other element types do nothing. No index is checked,
        /// so a bad one throws.
        /// </summary>
        public static void SETchangedFLAG(_ELEMENT_TYPES DATA_PORT, UInt16 CHANNEL_0)
        {
            switch (DATA_PORT)
            {
                case _ELEMENT_TYPES.DMX_CHANNEL: DMX_Channels[CHANNEL_0].FLAG = 1; break;
                case _ELEMENT_TYPES.INPORT: INPORT[CHANNEL_0].FLAG = 1; break;
                case _ELEMENT_TYPES.BUSPORT:
                    {
                        // Bus ports take the 24..55 numbering of setINPORT, so 24 marks BUSPORT[0]
                        // (bus port 25); a value below 24 gives a negative index.
                        int PORTindex = (int)CHANNEL_0 - 24;
                        BUSPORT[PORTindex].FLAG = 1;
                        break;
                    }
                case _ELEMENT_TYPES.OUTPORT: OUTPORT[CHANNEL_0].FLAG = 1; break;
            }
        }


        #endregion

        #region LCD Display support


        public static COMM_ERRORS LCD_LOAD_DATA(int PAGEindex, bool ASYNC_RX = false)
        {
            // Valid pages are 0..LCD_PAGE_LIMIT-1.
            if ((PAGEindex >= PROPERTIES.LCD_PAGE_LIMIT) || (PAGEindex < 0))
            {
                return COMM_ERRORS.INVALID_ARGS;
            }
            // Command 26 with sub-command 0 requests one page; the reply reflects 26 with the page
            // as option, which is how the async handler finds the page.
            byte[] TXdata = new byte[] { (byte)26, (byte)0, (byte)PAGEindex, (byte)0xAE };
            byte[] RXdata = new byte[0];
            // Async sends with timeout 0 and lets case 26 of ASYNC_RX_DATA_PROCESSING parse the
            // page; synchronous waits up to 800.
            int timeout = 0;
            if (!ASYNC_RX) timeout = 800;
            COMM_ERRORS COMinfo;
            COMinfo = COMM.SEND(TXdata, ref RXdata, timeout, 0);
            if (ASYNC_RX) return COMinfo;
            if (COMinfo != COMM_ERRORS.OK) return COMinfo;
            // The synchronous path parses the local RXdata and raises no event, unlike the async
            // path.
            COMinfo = LCD_DATA.LCDfromDATA(ref RXdata, PAGEindex);
            return COMinfo;
        }

        public static COMM_ERRORS LCD_SAVE_DATA(int PAGEindex)
        {
            if ((PAGEindex >= PROPERTIES.LCD_PAGE_LIMIT) || (PAGEindex < 0))
            {
                return COMM_ERRORS.INVALID_ARGS;
            }
            // Sub-command 1 saves one page; the page data are appended by LCD_DATA.DATAfromLCD
            // from offset 3.
            byte[] TXdata = new byte[] { (byte)26, (byte)1, (byte)PAGEindex };
            byte[] RXdata = new byte[0];
            LCD_DATA.DATAfromLCD(PAGEindex, ref TXdata, 3);
            COMM_ERRORS COMinfo;
            // Sent to address 0 with a 1500 timeout; on failure the follow-up below is skipped.
            COMinfo = COMM.SEND(TXdata, ref RXdata, 1500, 0);
            if (COMinfo != COMM_ERRORS.OK) return COMinfo;
            // Pages 0..7 get an extra sub-command 2 after a successful save. Its timeout is 0, and
            // the 100 ms sleep gives the device time to handle it.
            if (PAGEindex <= 7)
            {
                COMinfo = COMM.SEND(new byte[] { (byte)26, (byte)2, (byte)PAGEindex }, ref RXdata, 0, myBUSADDRESS);
                Thread.Sleep(100);
            }

            return COMinfo;
        }
        #endregion

        #region LCD-File convertion support

        public static string LCDtoFILESTRING(int PAGEindex)
        {
            // Out-of-range pages give "" instead of a line.
            if ((PAGEindex < 0) | (PAGEindex >= LCD_DATA.NRofPAGES)) { return ""; }
            string V02Data = "";
            byte[] RXdata = new byte[0];
            LCD_DATA.DATAfromLCD(PAGEindex, ref RXdata, 0);
            SUPPORT.ARRAYtoHEXstring(ref RXdata, ref V02Data, false);
            // Line form is "LCD", the page index through BYTEtoHEX16, ":" and the page bytes as
            // hex; LCDfromFILESTRING reads the page index back from the four characters after
            // "LCD".
            return "LCD" + SUPPORT.BYTEtoHEX16(PAGEindex) + ":" + V02Data;
        }


        private static COMM_ERRORS LCDfromFILESTRING(ref string FILEstring, ref int PAGEindex)
        {
            // Reads characters 3..6 as hex, so "LCD000A:..." gives page 10. A shorter line or
            // non-hex text throws here.
            PAGEindex = Convert.ToInt32(FILEstring.Substring(3, 4), 16);
            if ((PAGEindex < 0) || (PAGEindex >= LCD_DATA.NRofPAGES))
            {
                return COMM_ERRORS.INVALID_ARGS;
            }
            byte[] LCDdata = new byte[0];
            // Parses the hex data of the line into LCDdata before it is loaded into the page.
            SUPPORT.ARRAYofHEX(ref FILEstring, ref LCDdata, -1, 0);
            LCD_DATA.LCDfromDATA(ref LCDdata, PAGEindex);
            // Returns OK whatever LCDfromDATA reports.
            return COMM_ERRORS.OK;
        }

        #endregion

        #region support

        // convert data from element to read or write in the array and also copy files
        // first is return value .. object number, second CHANNEL... 0,1 is based on count base
        public static UInt16 ELEMENTtoOBJECT_NR(_ELEMENT_TYPES ELEMENT, UInt16 CHANNEL, int COUNTbase = 1)
        {
            // LCD pages are always zero-based, whatever COUNTbase was passed.
            if (ELEMENT == _ELEMENT_TYPES.LCD_PAGE) COUNTbase = 0;
            // values are shifted at receive !!!
            switch (ELEMENT)
            {
                // 4095 is status port 
                case _ELEMENT_TYPES.SCENE:
                    // Scene 255 and scene 0 are checked before the count-base shift and map to
                    // 0xFFF and 0xFFE.
                    if (CHANNEL == 255)
                    {
                        return (ushort)0xFFF;
                    }
                    if (CHANNEL == 0)
                    {
                        return (ushort)0xFFE;
                    }
                    // With count base 1, CHANNEL 0 wraps to 65535 on the UInt16 decrement; the
                    // cast back to UInt16 then gives the kind's base minus 1, so DMX channel 0
                    // becomes 0x1FFF.
                    if (COUNTbase == 1)
                    {
                        CHANNEL--;
                    }
                    return (UInt16)(0x0000 + CHANNEL);
                case _ELEMENT_TYPES.PROGRAM:
                    if (COUNTbase == 1)
                    {
                        CHANNEL--;
                    }
                    return (UInt16)(0x1000 + CHANNEL);
                case _ELEMENT_TYPES.DMX_CHANNEL:
                    if (COUNTbase == 1) { CHANNEL--; }
                    return (UInt16)(0x2000 + CHANNEL);
                case _ELEMENT_TYPES.OUTPORT:
                    if (COUNTbase == 1)
                    {
                        CHANNEL--;
                    }
                    return (UInt16)(0x7000 + CHANNEL);
                case _ELEMENT_TYPES.INPORT:
                    if (COUNTbase == 1)
                    {
                        CHANNEL--;
                    }
                    return (UInt16)(0x8000 + CHANNEL);
                case _ELEMENT_TYPES.BUSPORT:
                    if (COUNTbase == 1)
                    {
                        CHANNEL--;
                    }
                    // Subtracting 24 makes bus port 25 (count base 1) map to 0x8800, the number
                    // GET_OBJECT_VALUE turns back into request 25.
                    return (UInt16)((UInt16)(0x8800 + CHANNEL) - 24);
                case _ELEMENT_TYPES.SEQUENZ:
                    if (COUNTbase == 1)
                    {
                        CHANNEL--;
                    }
                    // Sequence objects (0x5000) get a number here, but GET_OBJECT_VALUE and
                    // SET_OBJECT_VALUE return Invalid_Index for them.
                    return (UInt16)(0x5000 + CHANNEL);
                case _ELEMENT_TYPES.TRIGGER:
                    if (COUNTbase == 1)
                    {
                        CHANNEL--;
                    }
                    return (UInt16)(0x6000 + CHANNEL);
                case _ELEMENT_TYPES.LCD_PAGE:
                    if (COUNTbase == 1)
                    {
                        CHANNEL--;
                    }
                    return (UInt16)(0xB000 + CHANNEL);
                case _ELEMENT_TYPES.CHAR_BUFFER:
                    if (COUNTbase == 1)
                    {
                        CHANNEL--;
                    }
                    return (UInt16)(0xA000 + CHANNEL);
                case _ELEMENT_TYPES.TIMEDATE:
                    if (COUNTbase == 1)
                    {
                        CHANNEL--;
                    }
                    // Date and time is a single object, so CHANNEL does not affect the result.
                    return (UInt16)0xAE00;
                // Unknown element types give 0xFFFF, which falls into the 0xF000 kind and gets
                // Invalid_Index from GET/SET_OBJECT_VALUE.
                default: return (ushort)65535;
            }
        }

        #endregion




    }
}
