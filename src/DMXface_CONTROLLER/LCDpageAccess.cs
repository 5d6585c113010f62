/*
 * Enums for LCD page content: the display size, the kinds of objects placed on a page, and which
 * property of a field an entry adjusts.
 */
namespace DMXface_CONTROLLER
{
    public enum LCD_DisplayTypes
    {
        DISPLAY_2INCH = 0,
        DISPLAY_5INCH,
        DISPLAY_5INCH_VERTICAL
    }


//  LCD page data structure
    public enum _LCD_OBJECTtypes
    {
        /// <summary>
        /// Members 0 to 18 match LCD_OBJECTtypes one for one; for example, BUTTON_FULL_TEXT is 18
        /// (0x12) in both.
        /// </summary>
        EMPTY = 0,
        BUTTON_STANDARD,
        COLOR_FIELD,
        BUTTON_FULL,
        BIG_LABEL,
        BUTTON_LED_LEFT,
        MEDIUM_LABEL,
        SMALL_LABEL,
        BUTTON_1x2_LED,
        BUTTON_2x1_LED,
        SUPERBIG_LABEL,
        FADER,
        LCD_PAGESELECT,
        TIMER_ADJUST,
        SYSTEM_TIME_SET,
        DMX_DOWN_STOP_UP,
        LCD_PAGESELECTx2,
        COLOR_PAD,
        BUTTON_FULL_TEXT,

        /// <summary>
        /// With implicit numbering, SUB_DMX_* take 19 to 21, SUB_RTC_* 22 to 31 and SUB_TMR_* 32 to
        /// 44. Inserting a member earlier shifts every later value.
        /// </summary>
        SUB_DMX_DOWN,
        SUB_DMX_STOP,
        SUB_DMX_UP,

        SUB_RTC_SAVE,
        SUB_RTC_TAG,
        SUB_RTC_MONAT,
        SUB_RTC_JAHR,
        SUB_RTC_STUNDE,
        SUB_RTC_MINUTE,
        SUB_RTC_WOCHENTAG,
        SUB_RTC_SOMMERZEIT,
        SUB_RTC_PLUS,
        SUB_RTC_MINUS,

        SUB_TMR_SAVE,
        SUB_TMR_AKTIV,
        SUB_TMR_MO,
        SUB_TMR_DI,
        SUB_TMR_MI,
        SUB_TMR_DO,
        SUB_TMR_FR,
        SUB_TMR_SA,
        SUB_TMR_SO,
        SUB_TMR_STUNDE,
        SUB_TMR_MINUTE,
        SUB_TMR_PLUS,
        SUB_TMR_MINUS,
    }

    //  LCD page data structure
    public enum LCD_OBJECTtypes
    {
        /// <summary>
        /// Each value is written out, so reordering the members here leaves every number unchanged,
        /// unlike in _LCD_OBJECTtypes.
        /// </summary>
        EMPTY = 0x0000,
        BUTTON_STANDARD = 0x0001,
        COLOR_FIELD = 0x0002,
        BUTTON_FULL = 0x0003,       
        BIG_LABEL = 0x0004,
        BUTTON_LED_LEFT = 0x0005,
        MEDIUM_LABEL = 0x0006,
        SMALL_LABEL = 0x0007,
        BUTTON_1x2_LED = 0x0008,
        BUTTON_2x1_LED = 0x0009,
        SUPERBIG_LABEL = 0x000A,
        FADER = 0x000B,
        LCD_PAGESELECT = 0x000C,
        TIMER_ADJUST = 0x000D,
        SYSTEM_TIME_SET = 0x000E,
        DMX_DOWN_STOP_UP = 0x000F,
        LCD_PAGESELECTx2 = 0x0010,
        COLOR_PAD = 0x0011,     
        BUTTON_FULL_TEXT = 0x0012
    }

    public enum LCD_FIELD_FUNCTION 
    {
        /// <summary>
        /// The colour entries come in fours (STD, HIGH, ON, OFF): inner 2 to 5, frame 6 to 9, text
        /// 10 to 13. The value limits and VALUE_SET follow at 14 to 16.
        /// </summary>
        NONE = 0,
        COLOR_RASTER,
        COLOR_INNER_STD,
        COLOR_INNER_HIGH,
        COLOR_INNER_ON,
        COLOR_INNER_OFF,
        COLOR_FRAME_STD,
        COLOR_FRAME_HIGH,
        COLOR_FRAME_ON,
        COLOR_FRAME_OFF,
        COLOR_TEXT_STD,
        COLOR_TEXT_HIGH,
        COLOR_TEXT_ON,
        COLOR_TEXT_OFF,
        VALUE_LIMIT_MIN,
        VALUE_LIMIT_MAX,
        VALUE_SET,
        FONT,
        TIMEOUT
    }


}
