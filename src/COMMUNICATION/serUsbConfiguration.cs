namespace COMMUNICATION
{
    /// <summary>
    /// Explicit zero makes None the default for an unset field, so a fresh configuration stays
    /// silent.
    /// </summary>
    public enum RXprocessing
    {
        None = 0, // Stay Silent
        CommandReflection, // Echo
        GetSetObject, //Respond to Get and Set Commands
    }

    /// <summary>
    /// NOT_SET is zero, so an uninitialised device type reads as not chosen rather than as USB.
    /// </summary>
    public enum _DEVICE_TYPES
    {
        NOT_SET = 0,
        USB,
        LAN_PORT
    }
}
