using System;
using System.IO;
using System.Linq;
using System.Threading;
using COMMUNICATION;
using ControllerStandIn;
using CUE_SENDING;
using DMXface_CONTROLLER;
using LCD_DISPLAY;
using LCDremote;
using LCDremote.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LCDremote.Tests
{
    /// <summary>
    /// The program as it starts, against the controller stand-in on a port of loopback. COMM, CUE,
    /// DMXface and LCD are static, so every test runs in this one collection, one after another.
    /// </summary>
    public class PROGRAM : IDisposable
    {
        internal CONTROLLER STANDIN;
        internal frmMAIN FORM;

        public PROGRAM()
        {
            Settings.Default.SETUP_IP = "127.0.0.1";
            Settings.Default.SETUP_LCDADR = 0;
            Settings.Default.SETUP_SIZE_X = 1024;
            Settings.Default.SETUP_SIZE_Y = 600;
            Settings.Default.SETUP_RASTER_X = 3;
            Settings.Default.SETUP_RASTER_Y = 4;
            Settings.Default.SETUP_LCD_TYPE = 0;
            Settings.Default.SETUP_TITEL_TEXT = "LCDremote";
            STANDIN = NEW_STANDIN(0);
            Settings.Default.SETUP_PORT = STANDIN.PORT.ToString();
            FORM = new frmMAIN();
            FORM.Show();
        }

        internal static CONTROLLER NEW_STANDIN(int PORT)
        {
            CONTROLLER C = new CONTROLLER(PORT, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pages.txt"));
            C.START();
            return C;
        }

        /// <summary>
        /// Ticks the window, as its timer does, until OK holds or the time is up.
        /// </summary>
        internal bool WAIT(Func<bool> OK, int MS = 8000)
        {
            for (DateTime END = DateTime.Now.AddMilliseconds(MS); DateTime.Now < END; Thread.Sleep(LCD.BASIC_TIMING))
            {
                FORM.TICK();
                if (OK())
                {
                    FORM.TICK(); // draws what the last answer changed
                    return true;
                }
            }
            return OK();
        }

        /// <summary>
        /// The start anew (link, raster, start page 0), then page PAGE asked for as a page-select
        /// button does; waits until it is placed and polled once.
        /// </summary>
        internal void SHOW_PAGE(int PAGE)
        {
            Settings.Default.SETUP_PORT = STANDIN.PORT.ToString();
            Settings.Default.SETUP_LCDADR = 0;
            FORM.SETUP_APPLY();
            Assert.True(WAIT(() => LCD.LCDobject[0].BASE_INITIALIZED && !COMM.CONNECTION_LOST), "start page");
            if (PAGE != 0)
            {
                _LCD_OBJECTtypes TYPE = DMXface.LCD_DATA.PAGE[0].OBJ[0].OBJECT_TYPE;
                LCD.LCDobject[0].BASE_INITIALIZED = false;
                CUE.ADD_CUE_ELEMENT(_GET_SET.GET, (UInt16)(0xB000 + PAGE), new byte[0], 0, 0);
                Assert.True(WAIT(() => LCD.LCDobject[0].BASE_INITIALIZED && LCD.LCDobject[0].OBJECT_TYPE != TYPE), "page " + PAGE);
            }
        }

        internal static int SLOT(_LCD_OBJECTtypes TYPE)
        {
            return Array.FindIndex(LCD.LCDobject, O => O.OBJECT_TYPE == TYPE);
        }

        /// <summary>
        /// A touch in the middle of the slot's rectangle, pressed and released.
        /// </summary>
        internal static void TOUCH(int IDX)
        {
            LCD.MOUSE_DOWN((LCD.LCDobject[IDX].OBJ_START_X + LCD.LCDobject[IDX].OBJ_END_X) / 2, (LCD.LCDobject[IDX].OBJ_START_Y + LCD.LCDobject[IDX].OBJ_END_Y) / 2);
            LCD.MOUSE_UP();
        }

        /// <summary>
        /// SHOW_VALUE once a value was received or touched, -1 before.
        /// </summary>
        internal static int SHOWN(int IDX)
        {
            return (LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_SHOW_VALID) == 0 ? -1 : LCD.LCDobject[IDX].SHOW_VALUE;
        }

        /// <summary>
        /// The colour of a pixel of the page, as the controller's colour byte COLOR would give it.
        /// </summary>
        internal static void COLOR_AT(byte COLOR, int X, int Y)
        {
            Assert.Equal(LCD.PALETTE(COLOR).ToArgb(), LCD.bmpLCD.GetPixel(X, Y).ToArgb());
        }

        internal bool RECEIVED(params byte[] FRAME)
        {
            lock (STANDIN.FRAMES) { return STANDIN.FRAMES.Any(F => F.SequenceEqual(FRAME)); }
        }

        public void Dispose()
        {
            FORM.Close();
            STANDIN.STOP();
        }
    }

    [CollectionDefinition("PROGRAM")]
    public class PROGRAM_COLLECTION : ICollectionFixture<PROGRAM> { }
}
