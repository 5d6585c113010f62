namespace DMXface_CONTROLLER
{
    /// <summary>
    /// Numbering is implicit from zero and equals ElementsOld; a new member belongs at the end in
    /// both.
    /// </summary>
    public enum _ELEMENT_TYPES
    {
        NOT_SET = 0,
        SCENE,
        DMX_CHANNEL, // also added new mode for min and max of channel
        PROGRAM,
        OUTPORT, // AD=VALUE  AD_BCK=VALUE_BACKUP
        INPORT,
        TRIGGER,
        BUSPORT, // also added new mode for min and max of channel
        SEQUENZ, //   255 of 256 bytes of sequence
        LCD_PAGE, // 0 to 255+3 LCDpages  OPTIONAL
        TIMEDATE,
        CHAR_BUFFER //4Kbyte LCDpages

    }
}
