/*
 * Drives each kind of page object through the static LCD touch methods, as the window does, and
 * checks both the STANDIN controller's state and what the page shows or draws. Every test calls
 * SHOW_PAGE, which restarts the link and raster and places the wanted page, so leftovers from
 * earlier tests are replaced. PROGRAM.WAIT then ticks the window until queued requests and their
 * answers have gone through. The SET helper retries SET_OBJECT_VALUE while the link is busy with a
 * poll. The CUE tests hold the send queue by raising CUE_BREAK_CYCLES and release it by setting it
 * back to 0.
 */
using System;
using System.Linq;
using System.Threading;
using COMMUNICATION;
using CUE_SENDING;
using DMXface_CONTROLLER;
using LCD_DISPLAY;
using Xunit;
using static LCDremote.Tests.PROGRAM;

namespace LCDremote.Tests
{
    /// <summary>
    /// Each kind of object on the stand-in's pages, touched through LCD as the window does, with
    /// the stand-in's state read back. Page 0: 0 scene, 1 program, 2 DMX button, 3 fader,
    /// 4 outport, 5 busport, 6 inport LED, 7 DMX label, 8 char buffer label, 9 and 10 page select.
    /// </summary>
    [Collection("PROGRAM")]
    public class OBJECT_TESTS
    {
        /// <summary>
        /// The shared fixture: one window and one STANDIN controller for every test in the PROGRAM
        /// collection.
        /// </summary>
        readonly PROGRAM P;
        public OBJECT_TESTS(PROGRAM FIXTURE) { P = FIXTURE; }

        [Fact]
        public void VALUES_CHANGED_AT_THE_CONTROLLER_SHOW_ON_THE_PAGE()
        {
            P.SHOW_PAGE(0);
            // Changes are made at the controller side, so the page can only learn them from its
            // polls.
            foreach (string INPUT in new[] { "dmx 1 77", "in 1 1", "bus 1 1", "out 1 1", "buf 1 Hallo" }) { P.STANDIN.INPUT(INPUT); }
            // The wait needs all five values at once, because they arrive over several poll
            // cycles.
            Assert.True(P.WAIT(() => LCD.LCDobject[7].OBJ_TEXT == "Kanal 1: 77" && LCD.LCDobject[8].OBJ_TEXT.StartsWith("Puffer 1: Hallo") && SHOWN(4) == 1 && SHOWN(5) == 1 && SHOWN(6) == 1));
            COLOR_AT(0xE0, LCD.LCDobject[4].OBJ_START_X + 10, LCD.LCDobject[4].OBJ_END_Y - 10);
            COLOR_AT(0x1F, LCD.LCDobject[5].OBJ_START_X + 10, LCD.LCDobject[5].OBJ_END_Y - 10);
            // The LED is sampled at its centre, which lies LED_INDENT plus half of LED_DIAMETER in
            // from the object's corner.
            COLOR_AT(0x1C, LCD.LCDobject[6].OBJ_START_X + LCD.LED_INDENT + LCD.LED_DIAMETER / 2, LCD.LCDobject[6].OBJ_START_Y + LCD.LED_INDENT + LCD.LED_DIAMETER / 2);
            P.STANDIN.INPUT("in 1 0");
            // Switching the inport back off must clear the LED value, not only set it.
            Assert.True(P.WAIT(() => SHOWN(6) == 0));
        }

        [Fact]
        public void SCENE_AND_PROGRAM_BUTTONS_CALL_THEM()
        {
            P.SHOW_PAGE(0);
            // Cleared first, so a scene 5 left over from an earlier test cannot satisfy the wait
            // below.
            P.STANDIN.LAST_SCENE = 0;
            TOUCH(0);
            Assert.True(P.WAIT(() => P.STANDIN.LAST_SCENE == 5));
            TOUCH(1);
            // The program button shows up as a scene call of 225 at the controller, matching the
            // 'P', 225 frame that 0x1001 gives in the frame table below.
            Assert.True(P.WAIT(() => P.STANDIN.LAST_SCENE == 225));
            // reading a scene object calls the same scene as setting it
            CUE.ADD_CUE_ELEMENT(_GET_SET.GET, 0x0004, new byte[0], 0, 0);
            // LAST_SCENE is 225 at this point, so seeing 5 again proves the GET caused a new call.
            Assert.True(P.WAIT(() => P.STANDIN.LAST_SCENE == 5));
        }

        [Fact]
        public void DMX_BUTTON_SWITCHES_THE_CHANNEL_BETWEEN_0_AND_MAX()
        {
            P.SHOW_PAGE(0);
            // The channel is forced to 0 and shown as 0 first, so the first touch must switch it
            // to the maximum.
            P.STANDIN.INPUT("dmx 2 0");
            Assert.True(P.WAIT(() => SHOWN(2) == 0));
            TOUCH(2);
            Assert.True(P.WAIT(() => P.STANDIN.DMX[2] == 255 && SHOWN(2) == 1));
            // BUTTON_STANDARD shows ON in its frame
            COLOR_AT(0x1C, LCD.LCDobject[2].OBJ_START_X + 2, LCD.LCDobject[2].OBJ_END_Y - 20);
            TOUCH(2);
            Assert.True(P.WAIT(() => P.STANDIN.DMX[2] == 0 && SHOWN(2) == 0));
        }

        [Fact]
        public void OUTPORT_BUTTON_SWITCHES_THE_OUTPORT()
        {
            P.SHOW_PAGE(0);
            P.STANDIN.INPUT("out 1 0");
            Assert.True(P.WAIT(() => SHOWN(4) == 0));
            TOUCH(4);
            // Both the controller's outport and the facade's own copy in DMXface.OUTPORT must
            // follow the touch.
            Assert.True(P.WAIT(() => P.STANDIN.OUTPORT[0] == 1 && DMXface.OUTPORT[0].DIGITAL == 1 && SHOWN(4) == 1));
            TOUCH(4);
            Assert.True(P.WAIT(() => P.STANDIN.OUTPORT[0] == 0 && DMXface.OUTPORT[0].DIGITAL == 0 && SHOWN(4) == 0));
        }

        [Fact]
        public void BUSPORT_PUSH_BUTTON_SENDS_1_ON_PRESS_AND_0_ON_RELEASE_AND_AN_INPORT_NOTHING()
        {
            P.SHOW_PAGE(0);
            LCD.MOUSE_DOWN(LCD.LCDobject[5].OBJ_START_X + 20, LCD.LCDobject[5].OBJ_START_Y + 20);
            Assert.True(P.WAIT(() => P.STANDIN.BUSPORT[0] == 1));
            LCD.MOUSE_UP();
            Assert.True(P.WAIT(() => P.STANDIN.BUSPORT[0] == 0));
            int SENT;
            // Frames starting with 0x1C are the busport frames (see case 0x8801 in the frame
            // table), counted under the FRAMES lock because the controller adds to the list from
            // its own thread.
            lock (P.STANDIN.FRAMES) { SENT = P.STANDIN.FRAMES.Count(F => F[0] == 0x1C); }
            TOUCH(6);
            // A condition that is never true just ticks the window for 500 ms, giving a wrongly
            // sent frame time to arrive.
            P.WAIT(() => false, 500);
            lock (P.STANDIN.FRAMES) { Assert.Equal(SENT, P.STANDIN.FRAMES.Count(F => F[0] == 0x1C)); }
        }

        [Fact]
        public void FADER_TOUCH_AND_DRAG_SET_THE_CHANNEL_AND_THE_BAR_FOLLOWS()
        {
            P.SHOW_PAGE(0);
            // the bar runs from START_X + 8 to END_X - 8: 4 + 8 .. 678 - 8, 658 wide
            int Y = LCD.LCDobject[3].OBJ_END_Y - 20;
            // 164 of the 658-pixel bar is about a quarter, which the test expects as 63; the drag
            // to 493, about three quarters, is expected as 191.
            LCD.MOUSE_DOWN(12 + 164, Y);
            Assert.True(P.WAIT(() => P.STANDIN.DMX[3] == 63));
            LCD.MOUSE_MOVE(12 + 493, Y);
            LCD.MOUSE_UP();
            Assert.True(P.WAIT(() => P.STANDIN.DMX[3] == 191 && LCD.LCDobject[3].OBJ_TEXT == "Kanal 3: 191"));
            // The bar is filled up to the pointer at 493, so a pixel at 480 has the fill colour
            // and one at 500 the background.
            COLOR_AT(0xFC, 12 + 480, Y);
            COLOR_AT(0x24, 12 + 500, Y);
        }

        [Fact]
        public void COLOUR_PAD_SETS_THREE_CHANNELS_TO_THE_COLOUR_UNDER_THE_POINTER()
        {
            P.SHOW_PAGE(1);
            // Pad coordinates are relative to the object's corner, moved down by COLORPAD_Ystart;
            // the same offsets are then used to read bmpCOLORPAD.
            int X = LCD.LCDobject[0].OBJ_START_X, Y = LCD.LCDobject[0].OBJ_START_Y + LCD.COLORPAD_Ystart;
            foreach (int[] AT in new[] { new[] { 100, 40 }, new[] { 400, 150 } })
            {
                // The first point is pressed and the second reached by dragging, so both touch and
                // move must send the colour.
                if (AT[0] == 100) { LCD.MOUSE_DOWN(X + AT[0], Y + AT[1]); } else { LCD.MOUSE_MOVE(X + AT[0], Y + AT[1]); }
                System.Drawing.Color C = LCD.bmpCOLORPAD.GetPixel(AT[0], AT[1]);
                // Channels 10, 11 and 12 must carry the red, green and blue of the pixel under the
                // pointer.
                Assert.True(P.WAIT(() => P.STANDIN.DMX[10] == C.R && P.STANDIN.DMX[11] == C.G && P.STANDIN.DMX[12] == C.B), AT[0] + " " + C);
            }
            LCD.MOUSE_UP();
        }

        [Fact]
        public void DMX_DOWN_STOP_UP_SEND_HALF_0_AND_MAX_AND_LIGHT()
        {
            P.SHOW_PAGE(1);
            // The three sub-buttons are found by type, since their slots depend on where the page
            // placed them.
            int AB = SLOT(_LCD_OBJECTtypes.SUB_DMX_DOWN), STOP = SLOT(_LCD_OBJECTtypes.SUB_DMX_STOP), AUF = SLOT(_LCD_OBJECTtypes.SUB_DMX_UP);
            // ON 0x1C, OFF 0x25, back 0x49, highlite 0xE0; MAX_VALUE 200
            foreach (int[] CASE in new[] { new[] { AB, 100, 0x1C, 0x49, 0x25 }, new[] { STOP, 0, 0x25, 0xE0, 0x25 }, new[] { AUF, 200, 0x25, 0x49, 0x1C } })
            {
                TOUCH(CASE[0]);
                // The three sub-buttons share one value, so each must show what the touched one
                // sent.
                Assert.True(P.WAIT(() => P.STANDIN.DMX[20] == CASE[1] && new[] { AB, STOP, AUF }.All(I => LCD.LCDobject[I].SHOW_VALUE == CASE[1])));
                COLOR_AT((byte)CASE[2], LCD.LCDobject[AB].OBJ_START_X + 8, LCD.LCDobject[AB].OBJ_START_Y + 8);
                COLOR_AT((byte)CASE[3], LCD.LCDobject[STOP].OBJ_START_X + 8, LCD.LCDobject[STOP].OBJ_START_Y + 8);
                COLOR_AT((byte)CASE[4], LCD.LCDobject[AUF].OBJ_START_X + 8, LCD.LCDobject[AUF].OBJ_START_Y + 8);
            }
        }

        [Fact]
        public void PAGE_SELECT_SHOWS_THAT_PAGE()
        {
            P.SHOW_PAGE(0);
            // Cleared so that the wait only passes once the new page has been placed.
            LCD.LCDobject[0].BASE_INITIALIZED = false;
            TOUCH(10);
            // Slot 10 selects the page that starts with the clock and timer editors.
            Assert.True(P.WAIT(() => LCD.LCDobject[0].OBJECT_TYPE == _LCD_OBJECTtypes.SYSTEM_TIME_SET && LCD.LCDobject[0].BASE_INITIALIZED));
            Assert.Equal(_LCD_OBJECTtypes.TIMER_ADJUST, LCD.LCDobject[1].OBJECT_TYPE);
        }

        [Fact]
        public void SYSTEM_TIME_SHOWS_THE_CLOCK_AND_SAVES_THE_EDITED_ONE()
        {
            // Day 0x31 is shown as "31", hour 0x23 as "23", and weekday 7 as "So".
            P.STANDIN.CLOCK = new byte[] { 0x30, 0x59, 0x23, 7, 0x31, 0x12, 0x99, 0, 0 };
            P.SHOW_PAGE(2);
            int TAG = SLOT(_LCD_OBJECTtypes.SUB_RTC_TAG), MONAT = SLOT(_LCD_OBJECTtypes.SUB_RTC_MONAT);
            Assert.True(P.WAIT(() => LCD.LCDobject[TAG].OBJ_TEXT == "31" && LCD.LCDobject[SLOT(_LCD_OBJECTtypes.SUB_RTC_WOCHENTAG)].OBJ_TEXT == "So"));
            Assert.Equal("23", LCD.LCDobject[SLOT(_LCD_OBJECTtypes.SUB_RTC_STUNDE)].OBJ_TEXT);
            TOUCH(TAG);
            TOUCH(SLOT(_LCD_OBJECTtypes.SUB_RTC_PLUS));
            TOUCH(MONAT);
            TOUCH(SLOT(_LCD_OBJECTtypes.SUB_RTC_MINUS));
            TOUCH(SLOT(_LCD_OBJECTtypes.SUB_RTC_SOMMERZEIT));
            // Day 31 plus one wraps to "01" before anything is saved.
            Assert.Equal("01", LCD.LCDobject[TAG].OBJ_TEXT);
            TOUCH(SLOT(_LCD_OBJECTtypes.SUB_RTC_SAVE));
            // The controller's clock expected after the save: first byte 0, day 0x01, month 0x12
            // minus one as 0x11, and last byte set to 1 by the summer-time touch.
            Assert.True(P.WAIT(() => P.STANDIN.CLOCK.SequenceEqual(new byte[] { 0, 0x59, 0x23, 7, 0x01, 0x11, 0x99, 0, 1 })));
        }

        [Fact]
        public void TIMER_ADJUST_SHOWS_THE_TRIGGER_TIME_AND_SAVES_THE_EDITED_ONE()
        {
            P.STANDIN.TRIGGER[0] = new byte[] { 0x80, 0x80, 0xB0, 0x87, 0x81, 0, 0, 0 };
            P.SHOW_PAGE(2);
            int STUNDE = SLOT(_LCD_OBJECTtypes.SUB_TMR_STUNDE), DI = SLOT(_LCD_OBJECTtypes.SUB_TMR_DI), AKTIV = SLOT(_LCD_OBJECTtypes.SUB_TMR_AKTIV);
            Assert.True(P.WAIT(() => LCD.LCDobject[STUNDE].OBJ_TEXT == "07h" && LCD.LCDobject[SLOT(_LCD_OBJECTtypes.SUB_TMR_MINUTE)].OBJ_TEXT == "30m"));
            // The flags are read from SHOW_VALUE: active 1, Monday 1, Tuesday 0.
            Assert.Equal(new[] { 1, 1, 0 }, new[] { AKTIV, SLOT(_LCD_OBJECTtypes.SUB_TMR_MO), DI }.Select(I => (int)LCD.LCDobject[I].SHOW_VALUE));
            TOUCH(STUNDE);
            TOUCH(SLOT(_LCD_OBJECTtypes.SUB_TMR_PLUS));
            TOUCH(DI);
            TOUCH(AKTIV);
            TOUCH(SLOT(_LCD_OBJECTtypes.SUB_TMR_SAVE));
            // After the hour plus and the touches on Tuesday and active, only the first, fourth
            // and fifth bytes of trigger 0 change.
            Assert.True(P.WAIT(() => P.STANDIN.TRIGGER[0].SequenceEqual(new byte[] { 0x00, 0x80, 0xB0, 0x92, 0x83, 0, 0, 0 })));
        }

        /// <summary>
        /// The data is copied into a 10-byte buffer, so SET_OBJECT_VALUE gets room beyond LENGTH.
        /// It is retried up to 50 times, 20 ms apart, while the link is busy, and the last result
        /// is returned, which may still be a busy code.
        /// </summary>
        static COMM_ERRORS SET(UInt16 OBJNR, byte[] DATA, int LENGTH, byte DATATYPE)
        {
            byte[] D = new byte[10];
            Array.Copy(DATA, D, DATA.Length);
            COMM_ERRORS ERR = COMM_ERRORS.RX_BUFFER_NOT_FREE;
            // the link takes one request at a time: a poll's answer may still be on its way
            for (int TRY = 0; TRY < 50 && (ERR == COMM_ERRORS.RX_BUFFER_NOT_FREE || ERR == COMM_ERRORS.TX_RX_IN_PROGRESS); TRY++, Thread.Sleep(20))
            {
                ERR = DMXface.SET_OBJECT_VALUE(OBJNR, ref D, LENGTH, DATATYPE, true);
            }
            return ERR;
        }

        [Fact]
        public void SET_OBJECT_VALUE_SENDS_THE_FRAME_OF_EACH_OBJECT_KIND()
        {
            P.SHOW_PAGE(2);
            byte[] TIMER = { 0x80, 0x80, 0xC5, 0xA1, 0x95, 0, 0, 0 };
            byte[] CLOCK = { 0x00, 0x07, 0x09, 3, 0x28, 0x02, 0x24, 0, 1 };
            // Each case gives the object number, the data, its length, the datatype, and the frame
            // the controller must receive for it.
            var CASES = new (UInt16 OBJNR, byte[] DATA, int LENGTH, byte DATATYPE, byte[] FRAME)[]
            {
                (0x0004, new byte[0], 0, 0, new byte[] { (byte)'P', 5 }),
                (0x0004, new byte[] { 200 }, 1, 0, new byte[] { (byte)' ', 0, 5, 200 }),
                (0x0004, new byte[] { 200, 7 }, 2, 0, new byte[] { (byte)' ', 1, 5, 200, 7 }),
                (0x1001, new byte[0], 0, 0, new byte[] { (byte)'P', 225 }),
                (0x101F, new byte[0], 0, 0, new byte[] { (byte)'P', 199 }),
                (0x2001, new byte[] { 99 }, 1, 64, new byte[] { (byte)'U', 3, 0, 2, 99 }),
                (0x2009, new byte[] { 1, 2, 3 }, 3, 0, new byte[] { (byte)'U', 2, 0, 10, 1, 0, 11, 2, 0, 12, 3 }),
                (0x8801, new byte[] { 1 }, 1, 0, new byte[] { 0x1C, 25, 1 }),
                (0x7002, new byte[] { 1 }, 1, 0, new byte[] { 118, 2, 1 }),
                (0x6003, TIMER, 8, 48, new byte[] { 34, 1, 3 }.Concat(TIMER).ToArray()),
                (0xAE00, CLOCK, 9, 0, new byte[] { (byte)'Z', (byte)'S' }.Concat(CLOCK).ToArray()),
            };
            foreach (var CASE in CASES)
            {
                Assert.Equal(COMM_ERRORS.OK, SET(CASE.OBJNR, CASE.DATA, CASE.LENGTH, CASE.DATATYPE));
                // The object number in hex names the failing case.
                Assert.True(P.WAIT(() => P.RECEIVED(CASE.FRAME)), CASE.OBJNR.ToString("X4"));
            }
            // Object 0x8001, a timer sent with datatype 0 instead of 48, and object 0xA001 are
            // refused before anything is sent.
            Assert.Equal(COMM_ERRORS.INVALID_ARGS, SET(0x8001, new byte[] { 1 }, 1, 0));
            Assert.Equal(COMM_ERRORS.INVALID_ARGS, SET(0x6003, TIMER, 8, 0));
            Assert.Equal(COMM_ERRORS.INVALID_ARGS, SET(0xA001, CLOCK, 9, 0));
        }

        [Fact]
        public void CUE_MERGES_TWO_REQUESTS_FOR_ONE_OBJECT_INTO_THE_LATEST()
        {
            P.SHOW_PAGE(2);
            // Holds the queue; the pause lets a request already on its way finish before the two
            // entries are added.
            CUE.CUE_BREAK_CYCLES = 1000000;
            Thread.Sleep(50);
            CUE.ADD_CUE_ELEMENT(_GET_SET.SET, 0x2010, new byte[] { 11 }, 1, 64);
            CUE.ADD_CUE_ELEMENT(_GET_SET.SET, 0x2010, new byte[] { 22 }, 1, 64);
            // The second request for 0x2010 replaced the first instead of being queued behind it.
            Assert.Equal(1, CUE.CUE_ENTRY.Count(E => E.GETset == _GET_SET.SET && E.OBJECTnumber == 0x2010));
            CUE.CUE_BREAK_CYCLES = 0;
            Assert.True(P.WAIT(() => P.STANDIN.DMX[17] == 22));
            // The earlier value 11 never went out on channel 17.
            Assert.False(P.RECEIVED((byte)'U', 3, 0, 17, 11));
        }

        [Fact]
        public void TRIGGER_TIME_AND_CLOCK_GO_OUT_AND_COME_BACK_UNCHANGED()
        {
            P.SHOW_PAGE(2);
            byte[] TIMER = { 0x80, 0x80, 0xC5, 0xA1, 0x95, 0, 0, 0 };
            Assert.Equal(COMM_ERRORS.OK, SET(0x6007, TIMER, 8, 48));
            Assert.True(P.WAIT(() => P.STANDIN.TRIGGER[7].SequenceEqual(TIMER)));
            // The local copy is cleared, so equality after the GET proves the answer was parsed
            // into TRIGGER[7].
            DMXface.TRIGGER[7].TIMER = new byte[8];
            CUE.ADD_CUE_ELEMENT(_GET_SET.GET, 0x6007, new byte[0], 0, 48);
            Assert.True(P.WAIT(() => DMXface.TRIGGER[7].TIMER.SequenceEqual(TIMER)));
            byte[] CLOCK = { 0x00, 0x07, 0x09, 3, 0x28, 0x02, 0x24, 0, 1 };
            Assert.Equal(COMM_ERRORS.OK, SET(0xAE00, CLOCK, 9, 0));
            // The same is done for the clock: RTC_MINUTE is zeroed so the wait only passes once
            // the read-back has been stored.
            DMXface.SETUP.RTC_MINUTE = 0;
            CUE.ADD_CUE_ELEMENT(_GET_SET.GET, 0xAE00, new byte[0], 0, 0);
            Assert.True(P.WAIT(() => DMXface.SETUP.RTC_MINUTE == 0x07));
            // The remaining clock bytes land in hour, weekday, day, month, year and summer time,
            // in that order.
            Assert.Equal(new byte[] { 0x09, 3, 0x28, 0x02, 0x24, 1 }, new[] { DMXface.SETUP.RTC_HOUR, DMXface.SETUP.RTC_WEEKDAY, DMXface.SETUP.RTC_DAY, DMXface.SETUP.RTC_MONTH, DMXface.SETUP.RTC_YEAR, DMXface.SETUP.RTC_SUMMER_TIME });
        }

        [Fact]
        public void PLUS_AND_MINUS_WRAP_DAY_MONTH_HOUR_MINUTE_AND_WEEKDAY()
        {
            P.SHOW_PAGE(2);
            // Waits until both editors show real values and not "--".
            Assert.True(P.WAIT(() => LCD.LCDobject[SLOT(_LCD_OBJECTtypes.SUB_RTC_TAG)].OBJ_TEXT != "--" && LCD.LCDobject[SLOT(_LCD_OBJECTtypes.SUB_TMR_STUNDE)].OBJ_TEXT != "--"));
            // Each case sets a field to FROM, selects it, presses plus or minus, and expects TO;
            // every case crosses a wrap-around.
            var CASES = new (_LCD_OBJECTtypes FIELD, byte FROM, bool PLUS, byte TO)[]
            {
                (_LCD_OBJECTtypes.SUB_RTC_TAG, 30, true, 1), (_LCD_OBJECTtypes.SUB_RTC_TAG, 1, false, 31),
                (_LCD_OBJECTtypes.SUB_RTC_MONAT, 12, true, 1), (_LCD_OBJECTtypes.SUB_RTC_MONAT, 1, false, 12),
                (_LCD_OBJECTtypes.SUB_RTC_STUNDE, 22, true, 0), (_LCD_OBJECTtypes.SUB_RTC_STUNDE, 0, false, 23),
                (_LCD_OBJECTtypes.SUB_RTC_MINUTE, 58, true, 0), (_LCD_OBJECTtypes.SUB_RTC_MINUTE, 0, false, 59),
                (_LCD_OBJECTtypes.SUB_RTC_WOCHENTAG, 7, true, 1), (_LCD_OBJECTtypes.SUB_RTC_WOCHENTAG, 1, false, 7),
                (_LCD_OBJECTtypes.SUB_TMR_STUNDE, 20, true, 0), (_LCD_OBJECTtypes.SUB_TMR_MINUTE, 0, false, 59),
            };
            foreach (var CASE in CASES)
            {
                int FIELD = SLOT(CASE.FIELD);
                // Relies on the enum order: the timer field types come at or after SUB_TMR_SAVE.
                bool TIMER = CASE.FIELD >= _LCD_OBJECTtypes.SUB_TMR_SAVE;
                // The start value is written straight into the object, with no controller round
                // trip.
                LCD.LCDobject[FIELD].SHOW_VALUE = CASE.FROM;
                TOUCH(FIELD);
                TOUCH(SLOT(CASE.PLUS ? (TIMER ? _LCD_OBJECTtypes.SUB_TMR_PLUS : _LCD_OBJECTtypes.SUB_RTC_PLUS) : (TIMER ? _LCD_OBJECTtypes.SUB_TMR_MINUS : _LCD_OBJECTtypes.SUB_RTC_MINUS)));
                Assert.True(CASE.TO == LCD.LCDobject[FIELD].SHOW_VALUE, CASE.FIELD + " from " + CASE.FROM);
            }
            // The weekday case from 1 minus ended on 7, which is shown as "So".
            Assert.Equal("So", LCD.LCDobject[SLOT(_LCD_OBJECTtypes.SUB_RTC_WOCHENTAG)].OBJ_TEXT);
        }
    }
}
