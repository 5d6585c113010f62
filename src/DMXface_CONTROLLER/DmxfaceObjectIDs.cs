/*
 * Maps controller objects onto 16-bit addresses whose top hex digit picks a region (scenes,
 * programs, DMX out and in, timeline, ports, buffers, pages, tables, literal values). Also holds
 * the firmware opcode numbers and the commands that build sequence contents. Several names share
 * one value, which C# allows; such aliases compare equal, and Enum.ToString may return either
 * name. The bracketed values in the comments below are obtained by adding the stated offsets to
 * the region starts.
 */
namespace DMXface_CONTROLLER
{
    /// <summary>
    /// The ushort backing covers the full 0x0000 to 0xFFFF address space. An address such as 0x0005
    /// lies in the scene range 0x0000 to 0x0FFF.
    /// </summary>
    public enum ObjectNr : ushort
    {
        //  0x0000..... .... 0x0FFF  SCENEs
        SCENE = 0x0000,
        /// <summary>
        /// These two take the top slots of the scene range, so scene numbers 0xFFE and 0xFFF
        /// collide with them.
        /// </summary>
        ALLOFF = 0xFFE,
        DONOTHING = 0xFFF,

        //  0x1000..... .... 0x1FFF Programs 
        PROGRAM = 0x1000,

        //  0x2000....  .....0x2FFF  DMXout
        DMXOUT = 0x2000,
        /// <summary>
        /// DMXOUT1 equals DMXOUT. The four outputs are 0x400 (1024) apart, so DMXOUT3 = 0x2000 + 2
        /// × 0x400 = 0x2800.
        /// </summary>
        DMXOUT1 = 0x2000,
        DMXOUT2 = 0x2400,
        DMXOUT3 = 0x2800,
        DMXOUT4 = 0x2C00,

        //  0x3000....  .....0x3FFF  DMXIN (as channel)
        DMXIN = 0x3000,
        /// <summary>
        /// Same 0x400 spacing as the outputs, shifted up by 0x1000.
        /// </summary>
        DMXIN1 = 0x3000,
        DMXIN2 = 0x3400,
        DMXIN3 = 0x3800,
        DMXIN4 = 0x3C00,

        //  0x4000....  .....0x4FFF  TIMELINE
        TIMELINE = 0x4000,
          /// <summary>
          /// Play, stop and reset take the last three slots of the timeline region, just as ALLOFF
          /// and DONOTHING do for scenes.
          /// </summary>
          TIMELINE_PLAY = 0x4FFD,
          TIMELINE_STOP = 0x4FFE,
          TIMELINE_RESET = 0x4FFF,

        //  0x5000....  SEQUENCE
        SEQUENCE = 0x5000,

        //  0x6000....  Trigger
        TRIGGER = 0x6000,

        //  0x7000....  OUTPORT
        OUTPORT = 0x7000,

//  0x8000..... .... 0x8FFF  PORTs of all ports
        PORTS = 0x8000,

        /// <summary>
        /// INPORT shares 0x8000 with PORTS. The analog form sits 0x200 higher, and BUSPORT repeats
        /// the pair 0x800 higher (0x8800 and 0x8A00).
        /// </summary>
        INPORT = 0x8000,
        INPORT_AD = 0x8200,

        BUSPORT = 0x8800,
        BUSPORT_AD = 0x8A00,

        /// <summary>
        /// Uses the last slot of the ports region.
        /// </summary>
        INPORT_ALL = 0x8FFF,
        
        //  0x9000....  TIMER
        TIMER = 0x9000,

        //  0xA000....  BUFFERs of TextBUFFER
        BUFFERS = 0xA000,

        /// <summary>
        /// Shares 0xA000 with BUFFERS, so the two names are interchangeable.
        /// </summary>
        CHARBUFFER = 0xA000,  // also name reference


        /// <summary>
        /// These fixed single objects lie inside the 0xA000 region, between the char buffers and
        /// the port buffers.
        /// </summary>
        LASTRECEIVED = 0xAD00,
        RTCTIME = 0xAE00,
        DMXMASTER = 0xAE10,
        SETUP = 0xAE80,
        TASKS = 0xAEB0,

        //  BUFFERs of other ports
        COM1BUFFER = 0xAF00,
        /// <summary>
        /// Consecutive ports are 0x10 apart, as COM1 0xAF00 and COM2 0xAF10 show; the addresses
        /// between the named ones have no member here.
        /// </summary>
        COM2BUFFER = 0xAF10,
        USBBUFFER = 0xAF60,
        RS485BUFFER = 0xAF70,
        LANBUFFER = 0xAF80,
        IRBUFFER = 0xAFF0,

        LCDPAGE = 0xB000, // for 00*x LCDpages

        TEXTPAGE = 0xB800,

        DATATABLE = 0xC000,

        /// <summary>
        /// The low bits grow with payload size: BYTE 0xF000, WORD 0xF001, INT 0xF002. VALUE_CHAR
        /// equals VALUE_BYTE, so the two cannot be told apart once converted.
        /// </summary>
        VALUE_BYTE = 0xF000, // for 00  xx
        VALUE_WORD = 0xF001, // for 00 xx xx
        VALUE_INT = 0xF002, // for 00 xx xx xx
        VALUE_CHAR = 0xF000,
        VALUE_ARRAY = 0xF010,
        VALUE_FLOAT = 0xF020,

        TIMEFORMAT = 0xF0C0,

        /// <summary>
        /// These three fill the highest ushort values; NOTHNG at 0xFFFF is the maximum a ushort can
        /// hold, so nothing fits above it.
        /// </summary>
        UNDOTEXT = 0XFFFD,
        EMPTY = 0xFFFE,
        NOTHNG = 0xFFFF
    }


    //  OPCODES managed by Firmware
    //  --------------------------------------
    public enum OPCODES
    {

        /// <summary>
        /// Opcodes run without gaps from 0 to 96. The literals switch from hex to decimal at 19
        /// (0x13), but the notation doesn't change any value.
        /// </summary>
        EXIT_PROGRAM = 0x00,
        SET_OUTPORT_pattern = 0x01,  //KEEP
        SET_DMXout = 0x02,
        CALL_o0 = 0x03,

        IF_INPORT_pattern_o0 = 0x04,

        IF_INPORT_pattern_o1 = 0x05,
        IF_OUTPORT_pattern_o0 = 0x06,
        IF_OUTPORT_pattern_o1 = 0x07,
        IF_DMXout_value_o0 = 0x08,
        IF_DMXout_value_o1 = 0x09,

        IF_DMXout_value_o2 = 0x0A,
        IF_DMXout_value_o3 = 0x0B,
        IF_DMXout_value_o4 = 0x0C,
        IF_DMXout_value_o5 = 0x0D,
        ADD_to_DMXout = 0x0E,
        SUB_from_DMXout = 0x0F,

        RESET_TIMER = 0x10,

        RESET_TRIGGER = 0x11,

        STEP_OVER = 0x12,
        IF_ANALOG_INPORT_o0 = 19,    // 0x13
        IF_ANALOG_INPORT_o3 = 20,
        IF_ANALOG_INPORT_o2 = 21,

        MOVE_ANALOG_INPORT = 22,     // 0x16
        ADD_DMXout_CHANNELS = 23,
        SUB_DMXout_CHANNELS = 24,
        ADD_indexed_DMXout = 25,
        SUB_indexed_DMXout = 26,
        SAVE_DMXout_to_SCENE = 27,
        CALL_indexed_scene = 28,
        IF_DMXout_channel_o0 = 29,
        IF_DMXout_channel_o1 = 30,
        IF_DMXout_channel_o2 = 31,
        IF_DMXout_channel_o3 = 32,
        IF_DMXout_channel_o4 = 33,
        IF_DMXout_channel_o5 = 34,
        COPY_DMXout_channel = 35,

        IF_TIME_later_than = 36,
        IF_TIME_before = 37,
        IF_WEEKDAY_is = 38,
        SCENE_with_SUBMASTER = 39,

        MOVE_DMXin_all = 40,
        MOVE_DMXin_changed = 41,
        IF_DMXin_value_o0 = 42,

        IF_DMXin_value_o2 = 43,
        IF_DMXin_value_o3 = 44,

        IF_DMXin_equal_DMXout = 45,
        STOP_scene_fading = 46,
        DIFFERENTIAL_control = 47,

        REGULATE_by_inport = 48,
        MULTIPLY_DMXout_channels = 49,
        SUB_DMXout_from_value = 50,

        IF_DMXin_nonequal_DMXout = 51,
        IF_DMXout_values_non_zero = 52,
        COPY_DMXout_window = 53,
        FILL_DMXout_WINDOW = 54,
        IF_DMXin_changed = 55,
        RESET_all_TRIGGERS = 56,

        RESET_all_TIMERS = 57,

        ADD_brightness_from_scene = 58,
        Sub_brightness_from_scene = 59,

        IF_DMXIN_has_no_signal = 60,
        SET_TIMER = 61,
        SET_TIMER6_o6 = 62,
        SET_TIMER7_o7 = 63,
        SET_TIMER8_o8 = 64,
        Set_TIMER_by_DMXout = 65,
        SCENE_indexed_SUBMASTER = 66,
        IF_TIMER_is_active = 67,
        IF_DMXout_values_are_zero = 68,
        TIMELINE = 69,
        IF_DMXout_changed = 70,

        DMXin_to_scene_submaster = 71,

        SET_OUTPORT_9to16 = 72,
        IF_OUTPORT_9to16_o0 = 73,
        IF_OUTPORT_9to16_o1 = 74,
        SEND_LCDPAGE = 75,
   
        SET_INPORT = 76,
        IF_INPORT = 77,

        SUBSTRING = 78,
        CUTSTRING = 79,
        FILLSTRING = 80,
        IF_STRING_character_equals = 81,
        IF_STRING_length = 82,

        PLAY_SEQUENCE = 83,
        SEQUENCE_to_CharBuffer = 84,

        STRING_convert = 85,
        SCENE_FX_command = 86,
         
        RTC_correction = 87,

        Copy_DMX_indexed16 = 88,
        SAVE_DMXout_to_indexed_scene = 89,
        IF_TIMELINE_player = 90,
        SET_DMXout_changeflags = 91,
        NTP_receive_to_RTC = 92,

        MATH = 93,

        MOVE_OBJECT = 94,
        IF_OBJECT = 95,
        CALL_OBJECT = 96,

    }

    public enum SEQcommands
    {
        /// <summary>
        /// Commands run without gaps from 0x00 to 0x2B. The DMX variants come in triples whose
        /// suffixes _1, _257 and _513 step by 256.
        /// </summary>
        ADD_ASCII = 0x00,
        DMXasBYTE_1 = 0x01,
        DMXasDEZIMAL_1 = 0x02,
        DMXasHEX_1 = 0x03,
        //
        ADasBYTE = 0x04,
        ADfromTABLE = 0x05,
        //
        INPORTasBYTE = 0x06,
        INPORTasCHAR = 0x07,
        INPORTasONoff = 0x08,
        //
        INSERTcharbuffer = 0x09,
        DMXfromTABLE_1 = 0x0A,
        //
        OUTPORTasBYTE = 0x0B,
        OUTPORTasCHAR = 0x0C,
        OUTPORTasONoff = 0x0D,

        /// <summary>
        /// The triples are not adjacent: DMXasBYTE_1 is 0x01, but DMXasBYTE_257 is 0x0E and
        /// DMXasBYTE_513 is 0x0F.
        /// </summary>
        DMXasBYTE_257 = 0x0E,
        DMXasBYTE_513 = 0x0F,
        DMXasDEZIMAL_257 = 0x10,
        DMXasDEZIMAL_513 = 0x11,
        DMXasHEX_257 = 0x12,
        DMXasHEX_513 = 0x13,
        //
        DMXfromTABLE_257 = 0x14,
        DMXfromTABLE_513 = 0x15,
        //
        DMXasOSCvolume_1 = 0x16,
        DMXasOSCvolume_257 = 0x17,
        DMXasOSCvolume_513 = 0x18,
     //
        CurrentDate = 0x19,
        CurrentTime = 0x1A,
        //
        DMXasDEZIMAL99_1 = 0x1B,
        DMXasDEZIMAL99_257 = 0x1C,
        DMXasDEZIMAL99_513 = 0x1D,
        //
        DMXas7BIT_1 = 0x1E,
        DMXas7BIT_257 = 0x1F,
        DMXas7BIT_513 = 0x20,
        //
        DMXfromTABLEnoLEAD_1 = 0x21,
        DMXfromTABLEnoLEAD_257 = 0x22,
        DMXfromTABLEnoLEAD_513 = 0x23,
        //
        DMXasDEZIMALnoTRAIL_1 = 0x24,
        DMXasDEZIMALnoTRAIL_257 = 0x25,
        DMXasDEZIMALnoTRAIL_513 = 0x26,
        //
        InsertXORchecksum = 0x27,
        InsertMODBUSchecksum = 0x28,
        //
        FillToPositionPrevious = 0x29,
        FillToPositionX00 = 0x2A,
        FillToPositionBlank = 0x2B,
     }
}
