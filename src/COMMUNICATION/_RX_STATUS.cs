namespace COMMUNICATION
{
    // RX Handling structs and enums
    public enum _RX_STATUS
    {
        /// <summary>
        /// RX_FREE is zero, so a fresh receive status means nothing is pending.
        /// </summary>
        RX_FREE = 0, //Nothing Received
        RX_RECEIVING, //Receiption in progress
        RX_COMPLETE,  //Complete Frame received
    }
}
