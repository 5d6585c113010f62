/*
 * Holds the in-memory model of a DMXface device: channel and port display values, status flags,
 * setup parameters, capacity limits, trigger definitions and LCD pages. Most types are structs
 * whose INITIALIZE sets defaults and allocates fixed-size arrays, so INITIALIZE must run before
 * those arrays are used. _Properties.INITIALIZE derives the capacity limits from the device group
 * and level. _LCD converts a page to and from a byte layout of 40 bytes per object. LCDfromDATA
 * and DATAfromLCD use the same offsets, so the output of one can be read by the other.
 */
using System;
using System.Text;
using System.IO.Ports;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using DMXface_CONTROLLER;


namespace DMXface_CONTROLLER
{
    // ==========================================================================
    public struct _DMXchannel
    {
        public string TEXT;
        public byte VALUE;
        public string VALUE_TEXT;
        public byte FLAG;

        public void INITIALIZE()
        {
            TEXT = "";
            VALUE = 0;
            VALUE_TEXT = "";
            FLAG = 0;
        } //-INITIALIZE
    } //-_DMXchannel
    // ==========================================================================
    public class _STATUS
    {
        public bool DMXreadMODE { get; set; }
        public bool DMXreadNOTavailable { get; set; }
        public bool TIMERblock { get; set; }
        public bool ERRinnerLOOP { get; set; }
        public bool ERRflashWRITE { get; set; }
        public int LAST_SCENE_TRIG { get; set; }
        public int LAST_SCENE_TMR { get; set; }
        public int LAST_SCENE_PG { get; set; }
        public int TIMER_STATUS { get; set; }
        public int DMX_MASTER { get; set; }
        /// <summary>
        /// Constructing a _STATUS resets it, but DMXreadNOTavailable is left at its default false
        /// because INITIALIZE does not set it.
        /// </summary>
        public _STATUS()
        {
            INITIALIZE();
        } //-_STATUS
        private void INITIALIZE()
        {
            DMXreadMODE = false;
            TIMERblock = false;
            ERRinnerLOOP = false;
            ERRflashWRITE = false;
            LAST_SCENE_TRIG = 0;
            LAST_SCENE_TMR = 0;
            LAST_SCENE_PG = 0;
            TIMER_STATUS = 0;
            DMX_MASTER = 0xFF;
        } //-INITIALIZE
    } //-_STATUS
    // ==========================================================================
    public struct _PORT
    {
        private string _TEXT;
        private byte _DIGITAL;
        private ushort _ANALOG;
        public string VALUE_TEXT;
        public byte FLAG;

        public string TEXT { get { return _TEXT; } set { _TEXT = value; } }
        public byte DIGITAL { get { return _DIGITAL; } set { _DIGITAL = value; } }
        public ushort ANALOG { get { return _ANALOG; } set { _ANALOG = value; } }

        /// <summary>
        /// Being private, it can only be called from inside _PORT; it writes through the property
        /// setters for TEXT, DIGITAL and ANALOG.
        /// </summary>
        private void INITIALIZE()
        {
            TEXT = "";
            DIGITAL = 0;
            ANALOG = 0;
            VALUE_TEXT = "";
            FLAG = 0;
        } //-INITIALIZE
    } //-_PORT
    // ========================================================================== 
    // ========================================================================== 
    public struct _DMXfaceSETUP
    {
        public bool setupLOADED;
        public byte START_SCENE;
        public ushort[] OUTPORT_DMXCHANNEL;
        public ushort PWW_STARTCHANNEL;
        public ushort PWM_CLKDIVIDER;
        public byte TRIGTIME_INIT;
        public byte LED_MODE_TRIG;
        public byte LED_MODE_ON;
        public byte LED_MODE_POWER;
        public byte BUS_ADDRESS;
        public byte[] TASK_CALL;
        public ushort[] TASK_TIME;
        public string SYSTEM_NAME;
        public string PASSWORD;
        public byte ACTIVE_SEND_MODE;
        public byte ACTIVE_SEND_ITEM;
        public byte ACTIVE_SEND_ADR;
        public byte SerialPort1_BAUD;
        public byte SerialPort1_PARITY;
        public byte SerialPort1_MODE;
        public ushort SerialPort1_DMXSTART;
        public byte SerialPort1_DMX_WINDOW;
        public byte SerialPort2_BAUD;
        public byte SerialPort2_PARITY;
        public byte SerialPort2_MODE;
        public ushort SerialPort2_DMXSTART;
        public byte SerialPort2_DMX_WINDOW;
        public byte RTC_SUMMER_TIME;
        public byte RTC_SECOND;
        public byte RTC_MINUTE;
        public byte RTC_HOUR;
        public byte RTC_WEEKDAY;
        public byte RTC_DAY;
        public byte RTC_MONTH;
        public byte RTC_YEAR;


        /// <summary>
        /// Sets defaults and allocates eight OUTPORT_DMXCHANNEL entries and four
        /// TASK_TIME/TASK_CALL pairs. The RTC time fields are not assigned here, so they keep
        /// whatever the struct held before, which is zero for a fresh struct.
        /// </summary>
        public void INITIALIZE()
        {
            setupLOADED = false;

            START_SCENE = 0;
            LED_MODE_TRIG = 254;
            LED_MODE_ON = 255;
            LED_MODE_POWER = 255;
            BUS_ADDRESS = 0;
            TRIGTIME_INIT = 0x00;
            PWW_STARTCHANNEL = 1;
            PWM_CLKDIVIDER = 0;

            OUTPORT_DMXCHANNEL = new ushort[8];

            SerialPort1_BAUD = 4;
            SerialPort1_MODE = 1;
            SerialPort1_PARITY = 0;
            SerialPort1_DMXSTART = 0;
            SerialPort1_DMX_WINDOW = 0;

            SerialPort2_BAUD = 4;
            SerialPort2_MODE = 0;
            SerialPort2_PARITY = 0;
            SerialPort2_DMXSTART = 0;
            SerialPort2_DMX_WINDOW = 0;

            SYSTEM_NAME = "";
            PASSWORD = "";
            ACTIVE_SEND_ADR = 0;
            ACTIVE_SEND_ITEM = 0;
            ACTIVE_SEND_MODE = 0;

            TASK_TIME = new ushort[4];
            TASK_CALL = new byte[4];
            RTC_SUMMER_TIME = 0;
        } //INITIALIZE
    } //-_DMXfaceSETUP
    // ==========================================================================
    public struct _Properties
    {
        public bool PROPERTIES_LOADED;
        public string SYSTEM_SERIAL;
        public bool SYSTEM_SERIAL_PROGRAMMED;
        public float VERSION;
        public DMXfaceGROUPS DMXfaceGroup;
        public DMXfaceLEVEL DMXfaceLevel;
        public int FLASH_WRITES;
        public int HARDWARE_STATUS;
        /// <summary>
        /// Static, so shared by every _Properties value and left untouched by INITIALIZE.
        /// </summary>
        public static int TEXTPAGE_LAST_USED = 0xFF;
        public static int TEXTPAGE_HIGHEST_NUMBER = 447;
        public int DMX_LIMIT;
        public int SCENE_LIMIT;
        public int PROGRAM_LIMIT;
        public int SEQUENCE_LIMIT;
        public int LCD_PAGE_LIMIT;
        public int TRIGGER_LIMIT;
        public int INPORT_LIMIT;
        public int OUTPORT_LIMIT;
        public int RELAIS_BITS;

        /// <summary>
        /// Resets every limit to 0 and then fills them from group and level; if either is
        /// NOT_SELECTED it returns early and PROPERTIES_LOADED stays false.
        /// </summary>
        public void INITIALIZE(DMXfaceGROUPS DeviceGroup, DMXfaceLEVEL DeviceLevel)
        {
            PROPERTIES_LOADED = false;
            SYSTEM_SERIAL = "";
            SYSTEM_SERIAL_PROGRAMMED = false;
            VERSION = 0f;
            DMXfaceGroup = DMXfaceGROUPS.NOT_SELECTED;
            DMXfaceLevel = DMXfaceLEVEL.NOT_SELECTED;
            FLASH_WRITES = 0;
            HARDWARE_STATUS = 0;
            DMX_LIMIT = 0;
            SCENE_LIMIT = 0;
            PROGRAM_LIMIT = 0;
            SEQUENCE_LIMIT = 0;
            LCD_PAGE_LIMIT = 0;
            TRIGGER_LIMIT = 0;
            INPORT_LIMIT = 0;
            OUTPORT_LIMIT = 0;
            RELAIS_BITS = 0;

            if (DeviceGroup == DMXfaceGROUPS.NOT_SELECTED | DeviceLevel == DMXfaceLEVEL.NOT_SELECTED)
            {
                return;
            }//-if

            // Base limits apply only to these three groups; RELAIS_BITS becomes 3 for 8I and 4I
            // and stays 0 for XE.
            if (DeviceGroup == DMXfaceGROUPS.DMXface8I | DeviceGroup == DMXfaceGROUPS.DMXface4I | DeviceGroup == DMXfaceGROUPS.DMXfaceXE)
            {
                DMX_LIMIT = 224;
                SCENE_LIMIT = 5 * 36;
                PROGRAM_LIMIT = 4 * 7;
                SEQUENCE_LIMIT = 8 * 4;
                LCD_PAGE_LIMIT = 16;
                TRIGGER_LIMIT = 64;
                INPORT_LIMIT = 8;
                OUTPORT_LIMIT = 8;

                if (DeviceGroup != DMXfaceGROUPS.DMXfaceXE)
                {
                    RELAIS_BITS = 3;
                } //-if
            } //-if

            // PROFESSIONAL overrides most limits whatever the group, but not SCENE_LIMIT or
            // RELAIS_BITS. For example, DMXface8I at this level ends with 544 DMX channels, 180
            // scenes, 56 programs, 48 sequences, 32 LCD pages, 80 triggers, 16 in ports, 16 out
            // ports and 3 relay bits. A group outside the three above keeps SCENE_LIMIT and
            // RELAIS_BITS at 0.
            if (DeviceLevel == DMXfaceLEVEL.PROFESSIONAL)
            {
                DMX_LIMIT = 544;
                PROGRAM_LIMIT = 8 * 7;
                SEQUENCE_LIMIT = 8 * 6;
                LCD_PAGE_LIMIT = 32;
                TRIGGER_LIMIT = 80;
                INPORT_LIMIT = 16;
                OUTPORT_LIMIT = 16;
            } //-if

            // Reached whenever both group and level are selected, so PROPERTIES_LOADED is true
            // even for a group that matched neither limit block.
            DMXfaceGroup = DeviceGroup;
            DMXfaceLevel = DeviceLevel;
            VERSION = 6.0F;
            SYSTEM_SERIAL_PROGRAMMED = true;
            SYSTEM_SERIAL = "Not set";
            PROPERTIES_LOADED = true;
        } //-INITIALIZE
    } //-_Properties
    // ========================================================================== 
    public struct _TRIGGER
    {
        public string TEXT;
        public bool TEXThasCHANGED;
        public bool TRIGGERhasCHANGED;
        public byte INPORTnumber;
        public byte INPORTvalue;
        public byte INPORTtime;
        public byte[] CALLS;
        public byte[] IRCODE;
        public byte[] TIMER;
        public byte[] MIDI;
        public byte[] DALI;
        public byte ROUTING;
        public ushort COM_SELECT;
        public byte[] SERIAL;

        /// <summary>
        /// Allocates each array at its fixed size: 4 calls, 9 IR code bytes, 8 timer, 3 MIDI, 3
        /// DALI and 17 serial bytes. Each call replaces the arrays with new zeroed ones.
        /// </summary>
        public void INITIALIZE()
        {
            TEXT = "";
            TEXThasCHANGED = false;
            TRIGGERhasCHANGED = false;
            INPORTnumber = 0;
            INPORTvalue = 0;
            INPORTtime = 0;
            CALLS = new byte[4];
            IRCODE = new byte[9];
            TIMER = new byte[8];
            MIDI = new byte[3];
            DALI = new byte[3];
            ROUTING = 0;
            COM_SELECT = 0;
            SERIAL = new byte[17];
        } //-INITIALIZE
    } //-_TRIGGER
    // ========================================================================== 
    public struct _LCD
    {
        public int NRofPAGES;
        public int NRofOBJECTSperPAGE;
        public _LCD_PAGE[] PAGE;
        /// <summary>
        /// Allocates NRofPAGES pages of NRofOBJECTSperPAGE objects each; PAGE[i].INITIALIZE acts on
        /// the array element itself, so the change is kept.
        /// </summary>
        public void INITIALIZE(int newNRofPAGES, int newNRofOBJECTSperPAGE)
        {
            NRofPAGES = newNRofPAGES;
            NRofOBJECTSperPAGE = newNRofOBJECTSperPAGE;
            PAGE = new _LCD_PAGE[NRofPAGES];
            for (int i = 0; i < PAGE.Length; i++)
            {
                PAGE[i].INITIALIZE(NRofOBJECTSperPAGE);
            }
        } //-INITIALIZE
        /// <summary>
        /// Bytes per LCD object record, used by both LCDfromDATA and DATAfromLCD.
        /// </summary>
        static int LCD_RX_OBJ_LENGTH = 40;
        /// <summary>
        /// Rebuilds page PAGEindex from consecutive 40-byte records, with record n filling OBJ[n].
        /// A trailing part shorter than 40 bytes is ignored, and the method returns OK in every
        /// case.
        /// </summary>
        public COMMUNICATION.COMM_ERRORS LCDfromDATA(ref byte[] DATA, int PAGEindex)
        {
            int i = 0;
            int p = 0;
            // initialize the object
            PAGE[PAGEindex].INITIALIZE(NRofOBJECTSperPAGE);
            while (DATA.Length >= (p + LCD_RX_OBJ_LENGTH))
            {
                // A record whose first or last byte is 255 is skipped and its object keeps its
                // defaults; i still advances, so later records keep their positions.
                if (DATA[p + 0] < 255 && DATA[p + 39] < 255)
                {
                    PAGE[PAGEindex].OBJ[i].OBJECT_TYPE = (_LCD_OBJECTtypes)DATA[p + 0];
                    //
                    int temp1 = ((DATA[p + 2] & 0x7F) << 8 | DATA[p + 8]);
                    PAGE[PAGEindex].OBJ[i].SHOW_CHANNEL = (ushort)temp1;
                    PAGE[PAGEindex].OBJ[i].SHOW_OBJECT = (_ELEMENT_TYPES)DATA[p + 7];
                    if ((DATA[p + 2] & 0x80) > 0)
                    {
                        PAGE[PAGEindex].OBJ[i].INVERT_SHOWVALUE = true;
                    }
                    //
                    temp1 = ((DATA[p + 1] << 8) | DATA[p + 6]);
                    PAGE[PAGEindex].OBJ[i].CONTROL_CHANNEL = (ushort)temp1;
                    PAGE[PAGEindex].OBJ[i].CONTROL_OBJECT = (_ELEMENT_TYPES)DATA[p + 5];
                    // Byte 3 packs the bottom, top, right and left flags in bits 7 to 4 and the
                    // area in tens in the low nibble, capped at 100. For example, 0xA3 sets BOTTOM
                    // and RIGHT with FX_AREA 30, while a nibble of 12 would give 120 and is
                    // clamped to 100.
                    temp1 = DATA[p + 3];
                    PAGE[PAGEindex].OBJ[i].FX_BOTTOM = System.Convert.ToBoolean(temp1 & 0x80);
                    PAGE[PAGEindex].OBJ[i].FX_TOP = System.Convert.ToBoolean(temp1 & 0x40);
                    PAGE[PAGEindex].OBJ[i].FX_RIGHT = System.Convert.ToBoolean(temp1 & 0x20);
                    PAGE[PAGEindex].OBJ[i].FX_LEFT = System.Convert.ToBoolean(temp1 & 0x10);
                    PAGE[PAGEindex].OBJ[i].FX_AREA = (temp1 & 0x0F) * 10;
                    if (PAGE[PAGEindex].OBJ[i].FX_AREA > 100)
                    {
                        PAGE[PAGEindex].OBJ[i].FX_AREA = 100;
                    }
                    // Byte 4 holds a magnitude in bits 0 to 6, capped at 100, and bit 7 set means
                    // positive; for example, 0x32 gives -50 and 0xB2 gives +50.
                    temp1 = DATA[p + 4];
                    PAGE[PAGEindex].OBJ[i].FX_COLOR = temp1 & 0x7F;
                    if (PAGE[PAGEindex].OBJ[i].FX_COLOR > 100)
                    {
                        PAGE[PAGEindex].OBJ[i].FX_COLOR = 100;
                    }
                    if ((temp1 & 0x80) == 0)
                    {
                        PAGE[PAGEindex].OBJ[i].FX_COLOR *= -1;
                    } //-if
                    //
                    PAGE[PAGEindex].OBJ[i].COLOR_BASE = DATA[p + 9];
                    PAGE[PAGEindex].OBJ[i].COLOR_BACK_NORMAL = DATA[p + 10];
                    PAGE[PAGEindex].OBJ[i].COLOR_BACK_HIGHLITE = DATA[p + 11];
                    PAGE[PAGEindex].OBJ[i].COLOR_TXT = DATA[p + 12];
                    PAGE[PAGEindex].OBJ[i].COLOR_ON = DATA[p + 13];
                    PAGE[PAGEindex].OBJ[i].COLOR_OFF = DATA[p + 14];
                    PAGE[PAGEindex].OBJ[i].MIN_VALUE = DATA[p + 15];
                    PAGE[PAGEindex].OBJ[i].MAX_VALUE = DATA[p + 16];
                    PAGE[PAGEindex].OBJ[i].OBJ_COLOR_BY_DMX = DATA[p + 17];
                    // Text is the 20 bytes at offsets 19 to 38, decoded with the system default
                    // code page, with NUL padding removed.
                    PAGE[PAGEindex].OBJ[i].TEXT = System.Text.Encoding.Default.GetString(DATA, p + 19, 20);
                    PAGE[PAGEindex].OBJ[i].TEXT = PAGE[PAGEindex].OBJ[i].TEXT.Replace(new string('\0', 1), "");
                } //-if
                i++;
                p += LCD_RX_OBJ_LENGTH;
            } //-while
            return COMMUNICATION.COMM_ERRORS.OK;
        } //-LCDfromDATA
        /// <summary>
        /// Writes page PAGEindex into DATA from DESTposition on, in the layout LCDfromDATA reads.
        /// DATA is resized to exactly DESTposition + 40 × NRofOBJECTSperPAGE bytes, and
        /// Array.Resize keeps the existing bytes before DESTposition. For example, 16 objects with
        /// DESTposition 2 give 642 bytes.
        /// </summary>
        public void DATAfromLCD(int PAGEindex, ref byte[] DATA, int DESTposition = 0)
        {
            int i = (LCD_RX_OBJ_LENGTH * NRofOBJECTSperPAGE) + DESTposition;
            if (DATA.Length != i)
            {
                Array.Resize(ref DATA, i);
            }
            int p = DESTposition;
            // OBJ.Length equals NRofOBJECTSperPAGE after INITIALIZE, which matches the size
            // computed above.
            for (int olpos = 0; olpos < PAGE[PAGEindex].OBJ.Length; olpos++)
            {
                DATA[p] = (byte)PAGE[PAGEindex].OBJ[olpos].OBJECT_TYPE;
                DATA[p + 1] = (byte)(PAGE[PAGEindex].OBJ[olpos].CONTROL_CHANNEL >> 8);
                DATA[p + 2] = (byte)(PAGE[PAGEindex].OBJ[olpos].SHOW_CHANNEL >> 8);
                if (PAGE[PAGEindex].OBJ[olpos].INVERT_SHOWVALUE) { DATA[p + 2] |= 0x80; }
                //
                byte temp1 = (byte)(PAGE[PAGEindex].OBJ[olpos].FX_AREA / 10 & 0x0F);
                if (PAGE[PAGEindex].OBJ[olpos].FX_BOTTOM) { temp1 |= 0x80; }
                if (PAGE[PAGEindex].OBJ[olpos].FX_TOP) { temp1 |= 0x40; }
                if (PAGE[PAGEindex].OBJ[olpos].FX_RIGHT) { temp1 |= 0x20; }
                if (PAGE[PAGEindex].OBJ[olpos].FX_LEFT) { temp1 |= 0x10; }

                DATA[p + 3] = temp1;
                DATA[p + 4] = 0x00;
                // Sign goes to bit 7, which is set for zero or positive, and the magnitude clamped
                // to 100 goes to the low bits; for example, -50 becomes 0x32 and 120 becomes 0xE4.
                int color = PAGE[PAGEindex].OBJ[olpos].FX_COLOR;
                if (color < 0)
                {
                    color *= -1;
                }
                else
                {
                    DATA[p + 4] = 0x80;
                } //-if
                if (color > 100)
                {
                    color = 100;
                }
                DATA[p + 4] |= (byte)color;
                DATA[p + 5] = (byte)PAGE[PAGEindex].OBJ[olpos].CONTROL_OBJECT;
                DATA[p + 6] = (byte)(PAGE[PAGEindex].OBJ[olpos].CONTROL_CHANNEL & 0xFF);
                DATA[p + 7] = (byte)PAGE[PAGEindex].OBJ[olpos].SHOW_OBJECT;
                DATA[p + 8] = (byte)(PAGE[PAGEindex].OBJ[olpos].SHOW_CHANNEL & 0xFF);
                DATA[p + 9] = PAGE[PAGEindex].OBJ[olpos].COLOR_BASE;
                DATA[p + 10] = PAGE[PAGEindex].OBJ[olpos].COLOR_BACK_NORMAL;
                DATA[p + 11] = PAGE[PAGEindex].OBJ[olpos].COLOR_BACK_HIGHLITE;
                DATA[p + 12] = PAGE[PAGEindex].OBJ[olpos].COLOR_TXT;
                DATA[p + 13] = PAGE[PAGEindex].OBJ[olpos].COLOR_ON;
                DATA[p + 14] = PAGE[PAGEindex].OBJ[olpos].COLOR_OFF;
                DATA[p + 15] = PAGE[PAGEindex].OBJ[olpos].MIN_VALUE;
                DATA[p + 16] = PAGE[PAGEindex].OBJ[olpos].MAX_VALUE;
                DATA[p + 17] = PAGE[PAGEindex].OBJ[olpos].OBJ_COLOR_BY_DMX;
                DATA[p + 18] = 0x00;
                // Each character is stored as its low 8 bits; text past 20 characters is cut, and
                // shorter text is zero-padded, which LCDfromDATA strips again.
                for (int t = 0; t < 20; t++)
                {
                    if (t < PAGE[PAGEindex].OBJ[olpos].TEXT.Length)
                    {
                        DATA[p + 19 + t] = (byte)(PAGE[PAGEindex].OBJ[olpos].TEXT[t]);
                    }
                    else
                    {
                        DATA[p + 19 + t] = (byte)0;
                    }
                }
                // Byte 39 is always written 0, so it never triggers the 255 skip test in
                // LCDfromDATA.
                DATA[p + 39] = 0x00;
                p += LCD_RX_OBJ_LENGTH;
            } //-for olpos
        } //-DATAfromLCD
    } //-_LCD
    // ========================================================================== 
    public struct _LCD_PAGE
    {
        public string TEXT;
        public _LCD_OBJECT[] OBJ;
        public void INITIALIZE(int NRofOBJECTS)
        {
            OBJ = new _LCD_OBJECT[NRofOBJECTS];
            for (int i = 0; i < OBJ.Length; i++)
            {
                OBJ[i].INITIALIZE();
            }
        } //-INITIALIZE
        /// <summary>
        /// Sums the fields each object occupies: 1 for the single-cell types, 2 for big labels,
        /// faders, two-cell buttons, DMX down/stop/up and double page selects, and 4 for superbig
        /// labels, timer adjust, time set and color pads. Every other type, EMPTY included, counts
        /// 0. For example, one FADER plus two BUTTON_STANDARD gives 4.
        /// </summary>
        public int REQUIRED_FIELDS()
        {
            int retVal = 0;
            for (int i = 0; i < OBJ.Length; i++)
            {
                switch (OBJ[i].OBJECT_TYPE)
                {
                    case _LCD_OBJECTtypes.BUTTON_STANDARD:
                    case _LCD_OBJECTtypes.COLOR_FIELD:
                    case _LCD_OBJECTtypes.BUTTON_FULL:
                    case _LCD_OBJECTtypes.BUTTON_LED_LEFT:
                    case _LCD_OBJECTtypes.MEDIUM_LABEL:
                    case _LCD_OBJECTtypes.SMALL_LABEL:
                    case _LCD_OBJECTtypes.LCD_PAGESELECT:
                    case _LCD_OBJECTtypes.BUTTON_FULL_TEXT:
                        retVal = retVal + 1;
                        break;
                    case _LCD_OBJECTtypes.BIG_LABEL:
                    case _LCD_OBJECTtypes.BUTTON_1x2_LED:
                    case _LCD_OBJECTtypes.BUTTON_2x1_LED:
                    case _LCD_OBJECTtypes.FADER:
                    case _LCD_OBJECTtypes.DMX_DOWN_STOP_UP:
                    case _LCD_OBJECTtypes.LCD_PAGESELECTx2:
                        retVal = retVal + 2;
                        break;
                    case _LCD_OBJECTtypes.SUPERBIG_LABEL:
                    case _LCD_OBJECTtypes.TIMER_ADJUST:
                    case _LCD_OBJECTtypes.SYSTEM_TIME_SET:
                    case _LCD_OBJECTtypes.COLOR_PAD:
                        retVal = retVal + 4;
                        break;
                    default:
                        break;
                } //-select
            } //-for i
            return retVal;
        } //-REQUIRED_FIELDS
    } //-_LCD_PAGE
    // ==========================================================================
    public struct _LCD_OBJECT
    {
        public _LCD_OBJECTtypes OBJECT_TYPE;
        public _ELEMENT_TYPES CONTROL_OBJECT;
        public ushort CONTROL_CHANNEL;
        public _ELEMENT_TYPES SHOW_OBJECT;
        public ushort SHOW_CHANNEL;
        public bool INVERT_SHOWVALUE;
        public byte COLOR_BASE;
        public byte COLOR_BACK_NORMAL;
        public byte COLOR_BACK_HIGHLITE;
        public byte COLOR_TXT;
        public byte COLOR_ON;
        public byte COLOR_OFF;
        public byte MIN_VALUE;
        public byte MAX_VALUE;
        public byte OBJ_COLOR_BY_DMX;
        public string TEXT;
        public bool FX_BOTTOM;
        public bool FX_TOP;
        public bool FX_RIGHT;
        public bool FX_LEFT;
        public int FX_COLOR;
        public int FX_AREA;
        /// <summary>
        /// COLOR_TXT, COLOR_ON, COLOR_OFF and MAX_VALUE start at 0xFF. The FX flags and FX_COLOR
        /// are not reset here, so they keep earlier values unless the array was freshly allocated,
        /// as in _LCD_PAGE.INITIALIZE.
        /// </summary>
        public void INITIALIZE()
        {
            OBJECT_TYPE = _LCD_OBJECTtypes.EMPTY;
            TEXT = "";
            CONTROL_CHANNEL = 0;
            CONTROL_OBJECT = _ELEMENT_TYPES.NOT_SET;
            SHOW_CHANNEL = 0;
            INVERT_SHOWVALUE = false;
            SHOW_OBJECT = _ELEMENT_TYPES.NOT_SET;
            FX_AREA = 0;
            COLOR_BASE = 0;
            COLOR_BACK_NORMAL = 0;
            COLOR_BACK_HIGHLITE = 0;
            COLOR_TXT = 0xFF;
            COLOR_ON = 0xFF;
            COLOR_OFF = 0xFF;
            MIN_VALUE = 0;
            MAX_VALUE = 0xFF;
            OBJ_COLOR_BY_DMX = 0;
        } //-INITIALIZE
    } //-_LCD_OBJECT
    // ==========================================================================
} //-DMXface_CONTROLLER
