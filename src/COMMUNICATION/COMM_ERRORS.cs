/*
 * Result codes for the communication layer, numbered explicitly and without gaps from 0 to 49; OK
 * is the only zero and every other member names a failure or a frame or transfer state.
 */
namespace COMMUNICATION
{ 
  public enum COMM_ERRORS
  {
         /// <summary>
         /// Zero is the default of any enum field, so a COMM_ERRORS value that was never assigned
         /// reads as OK.
         /// </summary>
         OK = 0,
         Invalid_Handle = 1,
         Device_not_found = 2,
         Device_not_opened = 3,
         IO_Error = 4,
         Insufficent_ressources = 5,
         Invalid_Parameter = 6,
         Invalid_Baudrate = 7,
         DEVICE_NOT_OPENED_FOR_ERASE = 8,
         DEVICE_NOT_OPENED_FOR_WRITE = 9,
         FAILED_TO_WRITE_DEVICE = 10,
         EEPROM_READ_FAILED = 11,
         EEPROM_WRITE_FAILED = 12,
         EEPROM_ERASE_FAILED = 13,
         EEPROM_NOT_PRESENT = 14,
         EEPROM_NOT_PROGRAMMED = 15,
         INVALID_ARGS = 16,
         RECEIVE_TIMOUT_FRAME_ERROR = 17,
         Frame_to_Long = 18,
         Error_at_netCOM_open = 19,
         All_indexable_Ports_open = 20,
         Invalid_Stopbit_setting = 21,
         Invalid_Baudrate_setting = 22,
         Invalid_Databit_setting = 23,
         Invalid_Parity_setting = 24,
         Invalid__DEVICE_TYPE = 25,
         Invalid_Index = 26,
         PORT_INDEX_not_set = 27,
         Port_not_opened = 28,
         Invalid_Destination_BUS_Address = 29,
         Invalid_Host_Bus_Address = 30,
         Byte_Parameter_required = 31,
         Invalid_DMX_Channel_Number = 32,
         Invalid_Scene_Number = 33,
         Invalid_Program_Number = 34,
         Invalid_Outport_Number = 35,
         Invalid_Inport_Number = 36,
         Wrong_Packet_Received = 37,
         Command_needs_ECP_mode = 38,
         COMMUNICATION_is_BLOCKED = 39,
         CHANNEL_ERROR_AT_OPEN = 40,
         CHANNEL_ERROR_AT_CLOSE = 41,
         Non_Expected_Data_Received = 42,
         INVALID_FRAME_ETX_CHARACTER = 43,
         INVALID_STX_CHARACTER = 44,
         DATA_FRAME_NOT_COMPLETE = 45,
         DATA_FRAME_COMPLETE = 46,
         RX_BUFFER_NOT_FREE = 47,
         TX_RX_IN_PROGRESS = 48,
         /// <summary>
         /// Because every member carries its own number, a new code appended as 50 leaves all
         /// existing values unchanged; reusing a number would make two names compare equal.
         /// </summary>
         OTHERerror = 49,
    }
}
