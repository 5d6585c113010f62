/*
 * Checks the start page, reconnecting, and the placement helpers against the shared PROGRAM
 * fixture, then tests COMM and the parsers against a bare TCP listener. LINK_TESTS points COMM at
 * its own listener in the constructor and closes it in Dispose. ALONE holds the send queue so that
 * only the test's own requests go out.
 */
using System;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using COMMUNICATION;
using CUE_SENDING;
using DMXface_CONTROLLER;
using LCD_DISPLAY;
using LCDremote.Properties;
using Xunit;

namespace LCDremote.Tests
{
    [Collection("PROGRAM")]
    public class START_TESTS
    {
        readonly PROGRAM P;
        public START_TESTS(PROGRAM FIXTURE) { P = FIXTURE; }

        [Fact]
        public void START_SHOWS_THE_START_PAGE_IN_ITS_CELLS_AND_COLOURS()
        {
            P.SHOW_PAGE(0);
            // The client size comes from the SETUP_SIZE settings that PROGRAM sets before
            // starting.
            Assert.Equal(new Size(1024, 600), P.FORM.ClientSize);
            Assert.Equal("LCDremote", P.FORM.Text);
            Assert.Equal(0, P.STANDIN.LCD_ADDRESS);
            // cells of 341 x 150, each object inside the indent of 4
            Assert.Equal(_LCD_OBJECTtypes.BUTTON_FULL, LCD.LCDobject[0].OBJECT_TYPE);
            // 1024 / 3 gives 341 per cell and 600 / 4 gives 150, so object 1 in column 1 runs from
            // 341 + 4 to 682 - 4.
            Assert.Equal(new[] { 345, 4, 678, 146 }, new[] { LCD.LCDobject[1].OBJ_START_X, LCD.LCDobject[1].OBJ_START_Y, LCD.LCDobject[1].OBJ_END_X, LCD.LCDobject[1].OBJ_END_Y });
            Assert.Equal(_LCD_OBJECTtypes.FADER, LCD.LCDobject[3].OBJECT_TYPE);
            // The fader takes two cells of row 1: x from 4 to 2 * 341 - 4, y from 150 + 4 to 300 -
            // 4.
            Assert.Equal(new[] { 4, 154, 678, 296 }, new[] { LCD.LCDobject[3].OBJ_START_X, LCD.LCDobject[3].OBJ_START_Y, LCD.LCDobject[3].OBJ_END_X, LCD.LCDobject[3].OBJ_END_Y });
            Assert.Equal("Seite 1", LCD.LCDobject[9].OBJ_TEXT);
            // The page-select channel is 0xB000 plus the page number, as SHOW_PAGE uses it.
            Assert.Equal((ushort)0xB001, LCD.LCDobject[9].CONTROL_CHANNEL);
            // page select "Seite 1" in cell (1, 3): inner colour 0x03 is blue
            Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), LCD.bmpLCD.GetPixel(LCD.LCDobject[9].OBJ_START_X + 20, LCD.LCDobject[9].OBJ_END_Y - 20).ToArgb());
        }

        [Fact]
        public void RECONNECTS_BY_ITSELF_AND_SHOWS_THE_PAGE_AGAIN()
        {
            P.SHOW_PAGE(0);
            int PORT = P.STANDIN.PORT;
            P.STANDIN.STOP();
            // The test waits until COMM notices the lost link before starting the new controller,
            // so the reconnect is really tested.
            Assert.True(P.WAIT(() => COMM.CONN_STATUS != G_STATUS.OPEN), "link lost");
            LCD.LCDobject[0].BASE_INITIALIZED = false;
            // A new controller on the same port; the window must reconnect without any call from
            // the test.
            P.STANDIN = PROGRAM.NEW_STANDIN(PORT);
            // These are the frames the test expects after reconnecting; 15 s is allowed because
            // reconnecting takes longer than a normal poll.
            Assert.True(P.WAIT(() => P.RECEIVED(26, 0, 0, 0xAE) && LCD.LCDobject[0].BASE_INITIALIZED, 15000), "page again");
            Assert.True(P.RECEIVED(26, 6, 0));
        }

        /// <summary>
        /// A page of its own on a raster of 3 x 3 cells of 100 x 100.
        /// </summary>
        [Fact]
        public void PLACEMENT_TAKES_1_2_AND_4_FIELDS_AND_LEAVES_OUT_WHAT_HAS_NO_ROOM()
        {
            // On 3 x 3 cells, the fader takes the top two cells, the button the third, and the pad
            // the 2 x 2 block below. The big label finds no room, the page select and the first
            // full button take the last column, and the second full button is left out.
            _LCD_OBJECTtypes[] TYPES = { _LCD_OBJECTtypes.FADER, _LCD_OBJECTtypes.BUTTON_STANDARD, _LCD_OBJECTtypes.COLOR_PAD, _LCD_OBJECTtypes.BIG_LABEL, _LCD_OBJECTtypes.LCD_PAGESELECT, _LCD_OBJECTtypes.BUTTON_FULL, _LCD_OBJECTtypes.BUTTON_FULL };
            DMXface.LCD_DATA.PAGE[31].INITIALIZE(24);
            for (int i = 0; i < TYPES.Length; i++) { DMXface.LCD_DATA.PAGE[31].OBJ[i].OBJECT_TYPE = TYPES[i]; }
            // Rebuilds the shared object table at 300 x 300; the next SHOW_PAGE restores the
            // window's raster.
            LCD.INITIALIZE(300, 300, 3, 3);
            LCD.PLACE_PAGE(31);
            // Expected cell rectangles per object, or null for the ones left out; each object sits
            // 4 pixels inside its cells.
            int[][] CELLS = { new[] { 0, 0, 200, 100 }, new[] { 200, 0, 300, 100 }, new[] { 0, 100, 200, 300 }, null, new[] { 200, 100, 300, 200 }, new[] { 200, 200, 300, 300 }, null };
            for (int i = 0; i < CELLS.Length; i++)
            {
                if (CELLS[i] == null)
                {
                    // Placement goes on after an object that does not fit, so later objects still
                    // get cells.
                    Assert.Equal(_LCD_OBJECTtypes.EMPTY, LCD.LCDobject[i].OBJECT_TYPE);
                    continue;
                }
                Assert.Equal(TYPES[i], LCD.LCDobject[i].OBJECT_TYPE);
                Assert.Equal(new[] { CELLS[i][0] + 4, CELLS[i][1] + 4, CELLS[i][2] - 4, CELLS[i][3] - 4 }, new[] { LCD.LCDobject[i].OBJ_START_X, LCD.LCDobject[i].OBJ_START_Y, LCD.LCDobject[i].OBJ_END_X, LCD.LCDobject[i].OBJ_END_Y });
            }
            Assert.Equal((ushort)65535, LCD.LCDobject[0].SHOW_CHANNEL);
        }

        [Fact]
        public void FADER_POStoVALUE_GIVES_MIN_AND_MAX_AT_THE_ENDS()
        {
            LCD.INITIALIZE(300, 300, 3, 3);
            LCD.LCDobject[0].OBJECT_TYPE = _LCD_OBJECTtypes.FADER;
            LCD.LCDobject[0].OBJ_END_X = 200;
            LCD.LCDobject[0].OBJ_END_Y = 100;
            LCD.LCDobject[0].MIN_VALUE = 10;
            LCD.LCDobject[0].MAX_VALUE = 200;
            // A click at the bar's left end gives MIN_VALUE, and one left of it is clamped to the
            // same value.
            LCD.LCDobject[0].OBJ_CLICKPOS_X = LCD.FADER_TXT_OFFSET_X;
            Assert.Equal(10, LCD.FADER_POStoVALUE(0));
            LCD.LCDobject[0].OBJ_CLICKPOS_X = -50;
            Assert.Equal(10, LCD.FADER_POStoVALUE(0));
            // The right end gives MAX_VALUE, and a click past it is clamped to 200.
            LCD.LCDobject[0].OBJ_CLICKPOS_X = 200 - LCD.FADER_TXT_OFFSET_X;
            Assert.Equal(200, LCD.FADER_POStoVALUE(0));
            LCD.LCDobject[0].OBJ_CLICKPOS_X = 500;
            Assert.Equal(200, LCD.FADER_POStoVALUE(0));
        }

        [Fact]
        public void GETfreeLCDobject_ON_A_FULL_TABLE_GIVES_NONE_AND_NO_SUB_OBJECT_IS_MADE()
        {
            LCD.INITIALIZE(300, 300, 3, 3);
            for (int i = 0; i < LCD.LCDobject.Length; i++) { LCD.LCDobject[i].OBJECT_TYPE = _LCD_OBJECTtypes.BUTTON_FULL; }
            // -1 means no slot is free.
            Assert.Equal(-1, LCD.GETfreeLCDobject());
            LCD.LCDobject[0].OBJECT_TYPE = _LCD_OBJECTtypes.DMX_DOWN_STOP_UP;
            // The sub-object setup needs free slots; with none left it must not mark the object as
            // having sub-objects.
            LCD_DISPLAY.LCDobjects.LCDobject_SUBobjectSETUP(0);
            Assert.False(LCD.LCDobject[0].HAS_SUBOBJECTS);
            LCD.LCDobject[7].OBJECT_TYPE = _LCD_OBJECTtypes.EMPTY;
            // The first EMPTY slot is found.
            Assert.Equal(7, LCD.GETfreeLCDobject());
        }
    }

    /// <summary>
    /// COMM and the facade's parsers against a raw controller on loopback that sends what the
    /// test gives it.
    /// </summary>
    [Collection("PROGRAM")]
    public class LINK_TESTS : IDisposable
    {
        readonly PROGRAM P;
        /// <summary>
        /// Port 0 lets the system choose a free port, which the constructor reads back from
        /// LocalEndpoint.
        /// </summary>
        readonly TcpListener RAW = new TcpListener(IPAddress.Loopback, 0);
        readonly NetworkStream STREAM;
        int FRAMES_SEEN;

        public LINK_TESTS(PROGRAM FIXTURE)
        {
            P = FIXTURE;
            RAW.Start();
            COMM.EVENT_DATA_RECEIVED += COUNT;
            // COMM is pointed away from the STANDIN controller to this listener; the next
            // SHOW_PAGE links it back.
            COMM.INITIALIZE("127.0.0.1", ((IPEndPoint)RAW.LocalEndpoint).Port);
            // Blocks until COMM has connected.
            STREAM = RAW.AcceptTcpClient().GetStream();
            Assert.True(P.WAIT(() => COMM.CONN_STATUS == G_STATUS.OPEN));
        }

        /// <summary>
        /// Counts every frame COMM reports as complete.
        /// </summary>
        void COUNT() { FRAMES_SEEN++; }

        void SEND(params byte[] BYTES)
        {
            STREAM.Write(BYTES, 0, BYTES.Length);
            // The pause gives COMM time to read and report before the test counts.
            Thread.Sleep(60);
        }

        [Fact]
        public void COMM_JOINS_A_SPLIT_FRAME_AND_DROPS_A_WRONG_ETX_OR_STX()
        {
            byte[] DATA = null;
            COMM._EVENT_DATA_RECEIVED KEEP = () => { DATA = (byte[])COMM.RX_DATA.Clone(); };
            COMM.EVENT_DATA_RECEIVED += KEEP;
            try
            {
                // Only the first half of a frame, so nothing must be reported yet.
                SEND(0x01, 0x04, 0x00, 0xAA);
                Assert.Equal(0, FRAMES_SEEN);
                // The rest arrives in a second write, and the joined frame yields the data bytes
                // 0xAA and 0xBB.
                SEND(0xBB, 0x00, 0x00, 0x03);
                Assert.Equal(1, FRAMES_SEEN);
                Assert.Equal(new byte[] { 0xAA, 0xBB }, DATA);
                // One frame with a wrong end byte 0x04, then one with a wrong start byte 0x07;
                // neither is counted.
                SEND(0x01, 0x02, 0x00, 0x00, 0x00, 0x04);
                SEND(0x07, 0x02, 0x00, 0x00, 0x00, 0x03);
                Assert.Equal(1, FRAMES_SEEN);
                SEND(0x01, 0x03, 0x00, 0xCC, 0x00, 0x00, 0x03);
                Assert.Equal(2, FRAMES_SEEN);
                Assert.Equal(new byte[] { 0xCC }, DATA);
                // a truncated frame that nothing follows is dropped, so the next one is read
                SEND(0x01, 0x04, 0x00, 0xAA);
                // The pause lets COMM drop the truncated frame, so the following frame is read
                // from its own start.
                Thread.Sleep(1000);
                SEND(0x01, 0x03, 0x00, 0xDD, 0x00, 0x00, 0x03);
                Assert.Equal(3, FRAMES_SEEN);
                Assert.Equal(new byte[] { 0xDD }, DATA);
            }
            finally { COMM.EVENT_DATA_RECEIVED -= KEEP; }
        }

        [Fact]
        public void PARSERS_REFUSE_A_SHORT_PORT_ANSWER_AND_CHANNEL_0()
        {
            // SEEN counts answers per object number across the whole 16-bit range.
            int[] SEEN = new int[0x10000];
            DMXface._EVENT_PORT_VALUE_RECEIVED KEEP = (NR, V01, V, D) => { SEEN[NR]++; };
            DMXface.EVENT_PORT_VALUE_RECEIVED += KEEP;
            try
            {
                // inport 1 with 2 bytes of text, then with 4; channel 0, then channel 1
                SEND(0x01, 0x06, 0x00, 1, 0, (byte)'O', (byte)'N', 0x1B, 1, 0x03);
                SEND(0x01, 0x08, 0x00, 1, 0, (byte)'O', (byte)'N', (byte)' ', (byte)' ', 0x1B, 1, 0x03);
                SEND(0x01, 0x06, 0x00, 0, 0, 5, (byte)'5', (byte)'U', 1, 0x03);
                SEND(0x01, 0x06, 0x00, 0, 1, 5, (byte)'5', (byte)'U', 1, 0x03);
                // COMM counted all four frames, so the refusals happen in the parser, not in the
                // framing.
                Assert.Equal(4, FRAMES_SEEN);
                // Only the inport answer with 4 text bytes reached the event.
                Assert.Equal(1, SEEN[0x8000]);
                // Channel 0 was refused, and channel 1 arrived as object 0x2000.
                Assert.Equal(1, SEEN[0x2000]);
            }
            finally { DMXface.EVENT_PORT_VALUE_RECEIVED -= KEEP; }
        }

        /// <summary>
        /// Requests sent here straight, with the queue held so that nothing else goes out.
        /// </summary>
        void ALONE(Action REQUESTS)
        {
            // The queue is held, and the pause lets a request already under way finish.
            CUE.CUE_BREAK_CYCLES = 1000000;
            Thread.Sleep(50);
            // Bytes already sent by polls are drained, so the test reads only its own frame.
            while (STREAM.DataAvailable) { STREAM.ReadByte(); }
            STREAM.ReadTimeout = 5000;
            try { REQUESTS(); }
            finally
            {
                // The protocol and the queue are restored in finally, so a failed assert does not
                // leave COMM in bus-address mode.
                COMM.COMMchannels[0].DEVprotocol = _PROTOCOL.ECP_DEFAULT;
                CUE.CUE_BREAK_CYCLES = 0;
            }
        }

        [Fact]
        public void A_BUS_ADDRESS_FRAME_COUNTS_BOTH_ADDRESSES_IN_ITS_LENGTH()
        {
            ALONE(() =>
            {
                COMM.COMMchannels[0].DEVprotocol = _PROTOCOL.ECP_BUSADDRESS;
                byte[] RX = new byte[0];
                // The fourth argument, 5, shows up as the first byte after the length.
                Assert.Equal(COMM_ERRORS.OK, COMM.SEND(new byte[] { 0x43 }, ref RX, 0, 5));
                byte[] FRAME = new byte[7];
                // Read may return fewer bytes than asked, so the loop goes on until all 7 are in.
                for (int N = 0; N < FRAME.Length; ) { N += STREAM.Read(FRAME, N, FRAME.Length - N); }
                // With bus addresses, the length 3 counts both addresses as well as the one data
                // byte.
                Assert.Equal(new byte[] { 0x01, 0x03, 0x00, 5, COMM.BUSADDR_THIS_APLICATION, 0x43, 0x03 }, FRAME);
            });
        }

        [Fact]
        public void A_FAILED_WAITING_REQUEST_IS_REPORTED_AND_LEAVES_THE_LINK_FREE()
        {
            ALONE(() =>
            {
                byte[] RX = new byte[0];
                // an answer with a wrong ETX
                new Thread(() => { Thread.Sleep(100); SEND(0x01, 0x01, 0x00, 0xAA, 0x04); }).Start();
                Assert.Equal(COMM_ERRORS.INVALID_FRAME_ETX_CHARACTER, COMM.SEND(new byte[] { (byte)'C' }, ref RX, 1000));
                // A request right after the failure goes through, so the failure did not leave the
                // link marked busy.
                Assert.Equal(COMM_ERRORS.OK, COMM.SEND(new byte[] { (byte)'C' }, ref RX, 0));
                // a page save that gets no answer
                Assert.Equal(COMM_ERRORS.RECEIVE_TIMOUT_FRAME_ERROR, DMXface.LCD_SAVE_DATA(0));
            });
        }

        public void Dispose()
        {
            // COUNT is removed before closing, so later tests do not add to this instance's count.
            COMM.EVENT_DATA_RECEIVED -= COUNT;
            COMM.CLOSE(true);
            RAW.Stop();
        }
    }
}
