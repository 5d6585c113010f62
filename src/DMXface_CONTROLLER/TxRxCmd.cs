namespace DMXface_CONTROLLER
{
    enum TxRxCmd : byte
    {			// ADMINISTRATION COMMANDS     general
        /// <summary>
        /// Get and Set are adjacent codes, 0x28 and 0x29.
        /// </summary>
        _Get=0x28,
        _Set=0x29,
    }
}
