using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using COMMUNICATION;
using CUE_SENDING;
using DMXface_CONTROLLER;
using LCD_DISPLAY;
using LCDremote.Properties;

namespace LCDremote
{
    /// <summary>
    /// The main window: starts the controller link, shows the LCD page and hands its timer and
    /// mouse on to LCD. Closing it stops CUE and COMM, whose threads are foreground threads.
    /// </summary>
    internal class frmMAIN : Form
    {
        Timer tmrLCD = new Timer();

        public frmMAIN()
        {
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.Add("Setup", null, mnuSETUP_Click);

            DMXface.INITIALIZE(DMXfaceGROUPS.DMXfaceXE, DMXfaceLEVEL.PROFESSIONAL);
            // subscribed before anything is sent: the event has no null check
            DMXface.EVENT_PORT_VALUE_RECEIVED += LCD.PORT_VALUE_RECEIVED;
            CUE.Initialize();
            SETUP_APPLY();

            tmrLCD.Interval = LCD.BASIC_TIMING;
            tmrLCD.Tick += delegate { TICK(); };
            tmrLCD.Start();
        }

        /// <summary>
        /// Size, title, raster and the link as the SETUP_ settings say; the tick then tells the
        /// LCD address and asks for the start page.
        /// </summary>
        internal void SETUP_APPLY()
        {
            Size SIZE = new Size(Settings.Default.SETUP_SIZE_X, Settings.Default.SETUP_SIZE_Y);
            if (Settings.Default.SETUP_LCD_TYPE == (int)LCD_DisplayTypes.DISPLAY_5INCH_VERTICAL)
            {
                SIZE = new Size(SIZE.Height, SIZE.Width);
            }
            ClientSize = SIZE;
            Text = Settings.Default.SETUP_TITEL_TEXT;
            LCD.INITIALIZE(SIZE.Width, SIZE.Height, Settings.Default.SETUP_RASTER_X, Settings.Default.SETUP_RASTER_Y);
            COMM.INITIALIZE(Settings.Default.SETUP_IP, int.Parse(Settings.Default.SETUP_PORT));
            Invalidate();
        }

        internal void TICK()
        {
            // Once the link is open, and again after a reconnect (COMM.CLOSE sets CONNECTION_LOST).
            if (COMM.CONN_STATUS == G_STATUS.OPEN && COMM.CONNECTION_LOST)
            {
                COMM_ERRORS ERR = DMXface.LCD_SET_LCDaddress_SOCKET(Settings.Default.SETUP_LCDADR);
                if (ERR != COMM_ERRORS.RX_BUFFER_NOT_FREE && ERR != COMM_ERRORS.TX_RX_IN_PROGRESS)
                {
                    COMM.CONNECTION_LOST = false;
                    CUE.ADD_CUE_ELEMENT(_GET_SET.GET, (UInt16)(0xB000 + Settings.Default.SETUP_LCDADR), new byte[0], 0, 0);
                }
            }
            LCD.TICK();
            Invalidate();
        }

        void mnuSETUP_Click(object sender, EventArgs e)
        {
            using (frmSETUP SETUP = new frmSETUP())
            {
                if (SETUP.ShowDialog(this) == DialogResult.OK)
                {
                    SETUP_SAVE(SETUP.EDIT);
                }
            }
        }

        /// <summary>
        /// Under Mono, Save writes a setting that was not assigned since loading as empty, so
        /// every setting is assigned before it.
        /// </summary>
        internal void SETUP_SAVE(Settings EDIT)
        {
            foreach (SettingsProperty P in Settings.Default.Properties)
            {
                Settings.Default[P.Name] = EDIT[P.Name];
            }
            Settings.Default.Save();
            SETUP_APPLY();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawImageUnscaled(LCD.bmpLCD, 0, 0);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) { LCD.MOUSE_DOWN(e.X, e.Y); }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) { LCD.MOUSE_MOVE(e.X, e.Y); }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) { LCD.MOUSE_UP(); }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            tmrLCD.Stop();
            CUE.STOP_CUE();
            COMM.CLOSE(true);
            base.OnFormClosed(e);
        }
    }
}
