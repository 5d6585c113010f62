/*
 * Enums for DMXface device groups, models and interface level, plus the one-byte tags that
 * classify data values.
 */
using System;

namespace DMXface_CONTROLLER
{
    public enum DMXfaceGROUPS
    {
        NOT_SELECTED = 0,
        DMXfaceXH,
        DMXfaceXP,
        DMXfaceXE,
        DMXface8I,
        DMXface4I
    }

    public enum DMXfaceTYPES
    {
        NOT_SELECTED = 0,
        DMXfaceXH,
        DMXfaceXHpro,
        DMXfaceXP,
        DMXfaceXPpro,
        DMXfaceXE,
        DMXfaceXEpro
    }

    //
    // DMXface UNION Interface Level
    //
    public enum DMXfaceLEVEL
    {
        NOT_SELECTED = 0,
        STANDARD,
        PROFESSIONAL
    }

    /// <summary>
    /// The byte backing makes each tag fit one byte; the tags are grouped by range, and 0xFF is the
    /// catch-all for unsupported types.
    /// </summary>
    public enum Dtype : byte


    {   // Internal Array Typsss
        _DEFAULT = 0x00,
        _BYTE = 0x01,
        _WORD = 0x02,
        _INT = 0x03,

        /// <summary>
        /// Each signed code is its unsigned code plus 3: _BYTE 0x01 gives 0x04, _WORD 0x02 gives
        /// 0x05, _INT 0x03 gives 0x06.
        /// </summary>
        _BYTEsigned = 0x04,
        _WORDsigend = 0x05,
        _INTsigned = 0x06,

        _ARRAY = 0x0E,
        _FLOAT = 0x0F,

        _TRIG_TIME = 0x30,

        _DATA_TEXTRETURN = 0x40,
        _AD_DATA = 0x42,

        _PROGRAM = 0xA0,
        _NAME = 0xA1,
        _DALI = 0xA2,
        _MIDI = 0xA3,

        _NOT_SUPPORTED = 0xFF,
    }
}
