namespace DMXface_CONTROLLER
{ // DMXfaceXP control Elements
 // The OLD style DMXface controller
 //

    public enum ElementsOld
    {
        /// <summary>
        /// Values match _ELEMENT_TYPES one for one; change both together.
        /// </summary>
        NOT_SET = 0,
        SCENE = 1,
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
