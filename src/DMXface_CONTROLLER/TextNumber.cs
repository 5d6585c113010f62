/*
 * Start offsets of the name ranges for each element kind. They are not listed in numeric order,
 * because Channel_upper is 0x0400.
 */
namespace DMXface_CONTROLLER
{
    public enum TextNumber
    {
        Channel = 0x0000,
        Channel_upper = 0x0400,
        SCENE = 0x0100,
        Trigger = 0x0200,
        Inport = 0x0280,
        Outport = 0x0300,
        Program = 0x0320,
        SEQUENCE = 0x0360,
        LCDPAGE = 0x0580,
        TIMELINE = 0x05C0,
        TIMER = 0x05D0

    }

}
