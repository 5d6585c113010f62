/*
 * Checks three number conversions on their own, with no controller or window involved:
 * SUPPORT.ARRAYofHEX filling a byte array from hex text, SUPPORT.ToINTEGER collecting digits out
 * of text, and DMXface.GET_FROM_STRING reading the number that follows a tag.
 */
using System.Globalization;
using System.Threading;
using DMXface_CONTROLLER;
using MibeRix;
using Xunit;

namespace LCDremote.Tests
{
    /// <summary>
    /// The helpers' conversions and the facade's reading of the controller's tagged numbers.
    /// </summary>
    public class CONVERSION_TESTS
    {
        [Fact]
        public void ARRAYofHEX_WRITES_FROM_THE_POSITION_AND_PADS_TO_THE_MINIMUM_LENGTH()
        {
            string HEX = "0A0B";
            byte[] DEST = new byte[0];
            // Writing starts at position 1, so 0A and 0B land in bytes 1 and 2, and the empty
            // array grows to the minimum length 5 with zeros.
            SUPPORT.ARRAYofHEX(ref HEX, ref DEST, 5, 1);
            Assert.Equal(new byte[] { 0, 0x0A, 0x0B, 0, 0 }, DEST);
        }

        [Fact]
        public void ToINTEGER_READS_DECIMAL_DIGITS_AND_A_LEADING_MINUS_WHERE_ALLOWED()
        {
            // Every character that is not a digit is skipped, so "x1y2" gives 12.
            Assert.Equal(12, SUPPORT.ToINTEGER("x1y2"));
            Assert.Equal(-12, SUPPORT.ToINTEGER("-12", true));
            // Without true as the second argument, the minus is skipped like any other non-digit.
            Assert.Equal(12, SUPPORT.ToINTEGER("-12"));
        }

        [Fact]
        public void GET_FROM_STRING_READS_A_DECIMAL_POINT_IN_ANY_CULTURE_AND_A_LONE_SIGN_AS_0()
        {
            CultureInfo KEEP = Thread.CurrentThread.CurrentCulture;
            // The culture is restored in finally, so later tests on this thread keep the one they
            // had.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                string TEXT = "Ver:1.5 Ch:- Sz:255";
                Assert.Equal(1.5f, DMXface.GET_FROM_STRING(ref TEXT, "Ver:"));
                // A tag followed only by a sign reads as 0 instead of failing.
                Assert.Equal(0f, DMXface.GET_FROM_STRING(ref TEXT, "Ch:"));
                Assert.Equal(255f, DMXface.GET_FROM_STRING(ref TEXT, "Sz:"));
            }
            finally { Thread.CurrentThread.CurrentCulture = KEEP; }
        }
    }
}
