/*
 * Static helpers that convert between bytes, hexadecimal text, character strings and two-digit
 * packed decimal values, as used by a real-time clock. The methods are independent and share no
 * state. ARRAYofHEX and ARRAYtoHEXstring write into the caller's array or string through ref
 * parameters rather than returning a value.
 */
using System;
using System.Linq;

namespace MibeRix
{
    class SUPPORT
    {
        #region byte conversion
        /// <summary>
        /// Gives uppercase hex padded to two digits, so 10 becomes "0A" and 255 becomes "FF".
        /// </summary>
        public static string BYTEtoHEX8(byte INDATA)
        {
            string STR_CIN;
            int iTemp;

            STR_CIN = INDATA.ToString("X");

            iTemp = STR_CIN.Length;

            if (iTemp < 2) STR_CIN = "0" + STR_CIN;

            return STR_CIN;
        }


        public static string BYTEtoHEX16(int INDATA)
        {
            string STR_CIN;
            int iTemp;

            // Only the low 16 bits are kept, so the result is at most four digits: 0x12345 gives
            // "2345" and -1 gives "FFFF".
            INDATA &= 0x0ffff;

            STR_CIN = INDATA.ToString("X");

            iTemp = STR_CIN.Length;

            for (; iTemp < 4; iTemp++) STR_CIN = "0" + STR_CIN;

            return STR_CIN;
        }


        public static string STRINGofHEX(string HEXSTRING, int HEXlength = 2)
        {
            string F8HIN;
            Byte ABin;
            int INIhin, LENGTHhin;

            if (HEXlength == 0) HEXlength = 2;

            F8HIN = "";

            // The string is read in groups of HEXlength characters, and any shorter group left at
            // the end is dropped. Only the low byte of each group becomes a character, so "4142"
            // gives "AB", and with HEXlength 4, "0141" gives 0x141 & 0xFF = 0x41, which is "A".
            for (INIhin = 0; INIhin <= (HEXSTRING.Length - HEXlength); INIhin += HEXlength)
            {
                LENGTHhin = Convert.ToInt32(HEXSTRING.Substring(INIhin, HEXlength), 16);
                ABin = (byte)((LENGTHhin & 0x00FF));
                F8HIN += ((char)ABin).ToString();
            }
            return F8HIN;
        }


        public static void ARRAYofHEX(ref string sourceHEXstring, ref byte[] destARRAY, int ARRAYminOUTlength = -1, int ARRAYposition = 0)
        {
            int n1;

            // Two hex characters make one byte, written from ARRAYposition on, and an odd last
            // character is ignored.
            n1 = (sourceHEXstring.Length >> 1) + ARRAYposition;

            // Array.Resize keeps the existing bytes up to the new length, so an array longer than
            // the computed size is cut down to it.
            if ((ARRAYminOUTlength > 0) && (ARRAYminOUTlength > n1)) n1 = ARRAYminOUTlength;

            Array.Resize(ref destARRAY, n1);

            for (int n = 0; n < (sourceHEXstring.Length >> 1); n++)
            {
                destARRAY[n + ARRAYposition] = Convert.ToByte(sourceHEXstring.Substring(n * 2, 2), 16);
            }
        }
        #endregion



        public static int ToINTEGER(string INDATA, bool allowMINUS = false)
        {
            string STR_CIN;
            int i;

            STR_CIN = "";

            for (i = 0; i < INDATA.Length; i++)
            {
                if ((INDATA[i] >= '0') && (INDATA[i] <= '9')) STR_CIN += INDATA[i].ToString();
                // A '-' counts only before the first kept character, so "-5" gives -5 and "5-3"
                // gives 53.
                if ((true == allowMINUS) && (INDATA[i] == '-') && (STR_CIN.Length == 0)) STR_CIN += INDATA[i].ToString();
            }
            // Only the decimal digits, and a leading '-' where allowed, are kept and read as base
            // 10, so "12" gives 12 and "x1y0" gives 10.
            return Convert.ToInt32(STR_CIN, 10);
        }


        public static string FILLUPCHAR(ref string DATASTRING, string FILLCHAR, int OUTPUTlength)
        {
            string STR_OUT;

            // The input is cut to OUTPUTlength and then FILLCHAR is appended while it is shorter.
            // A longer FILLCHAR can overshoot: "ab" with "xy" and 5 gives "abxyxy".
            STR_OUT = DATASTRING.Substring(0, Math.Min(DATASTRING.Length, OUTPUTlength));
            for (; STR_OUT.Length < OUTPUTlength; STR_OUT += FILLCHAR)
            {
            }
            return STR_OUT;
        }


        public static string TRIM_SP(string INDATA)
        {
            // The NULs are removed before Trim, so spaces next to NULs go too.
            INDATA = INDATA.Replace("\0", String.Empty);
            return INDATA.Trim();
        }


        public static void ARRAYtoHEXstring(ref byte[] sourceARRAY, ref string destHEXstring, bool APPENDtoSTRING = false)
        {
            string STR_CIN;

            // With APPENDtoSTRING the hex digits go after the string's current content.
            if (false == APPENDtoSTRING) destHEXstring = "";

            STR_CIN = "";

            for (int i = 0; i < sourceARRAY.Length; i++)
            {
                STR_CIN = sourceARRAY[i].ToString("X");
                if (STR_CIN.Length == 1) STR_CIN = "0" + STR_CIN;

                destHEXstring += STR_CIN;
            }
        }


        public static byte RTC_HEX_TO_BYTE(byte RTC_HEX)
        {
            // Reads the byte as two decimal digits in its nibbles, so 0x59 gives 5 * 10 + 9 = 59.
            return (byte)(((RTC_HEX & 0xf0) >> 4) * 10 + (RTC_HEX & 0x0f));
        }


        public static byte RTC_BYTE_TO_HEX(byte RTC_DEZIMAL)
        {
            // The reverse of RTC_HEX_TO_BYTE: 59 gives (5 << 4) + 9 = 0x59.
            return (byte)(((RTC_DEZIMAL / 10) << 4) + RTC_DEZIMAL % 10);
        }


        public static string ARRAY_TO_STRING(ref byte[] DATA, int Position = 0)
        {
            string STR_CIN;

            STR_CIN = "";
            // Bytes from Position on become characters until the first zero byte or the end, so
            // {0x41, 0x42, 0, 0x43} gives "AB".
            if (DATA.Length <= Position)
                return "";

            for (int i = Position; i < DATA.Length; i++)
            {
                if (DATA[i] == 0)
                    return STR_CIN;
                else
                    STR_CIN += ((char)DATA[i]).ToString();
            }
            return STR_CIN;

        }

    }
}
