using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DMXface_CONTROLLER;

namespace LCD_DISPLAY {
  /// <summary>
  /// The LCD page on show: the object slots that LCDobjects works on, the page bitmap they are
  /// drawn to, the placing of a controller page on the raster, the timer tick, received values and
  /// touch. The window only hands its size, timer and mouse on to it.
  /// </summary>
  internal static class LCD {
    /// <summary>
    /// A full page of 24 objects, each with room for the 13 sub-objects of a TIMER_ADJUST.
    /// </summary>
    public static LCDobjects._LCDobject[] LCDobject = new LCDobjects._LCDobject[24 * 14];
    public static int BASIC_TIMING = 50;
    public static int OBJ_REFRESH_TIME = 1000;
    public static byte FLAG_TOUCHED = 1;
    public static byte FLAG_HIGHLITE = 2;
    public static byte FLAG_SHOW_VALID = 4;

    public static Bitmap bmpLCD;
    public static Graphics DRAW_TO;
    public static Bitmap bmpCOLORPAD;
    public static int COLORPAD_Ystart = 28;
    public static int LCD_INDENTx = 4;
    public static int LCD_INDENTy = 4;
    public static int LED_INDENT = 10;
    public static int LED_DIAMETER = 18;
    public static int FADER_TXT_OFFSET_X = 8;
    public static int FADER_TXT_OFFSET_Y = 4;

    private static int RASTER_X;
    private static int RASTER_Y;
    // A page that arrived on the link's thread, placed by the next tick on the window's thread.
    private static volatile int PAGE_PENDING = -1;

    /// <summary>
    /// A new, black page bitmap of the window's size, empty slots and a colour pad that fills a
    /// 2 x 2 block of the raster below its text.
    /// </summary>
    public static void INITIALIZE(int SIZE_X, int SIZE_Y, int newRASTER_X, int newRASTER_Y) {
      RASTER_X = newRASTER_X;
      RASTER_Y = newRASTER_Y;
      bmpLCD = new Bitmap(SIZE_X, SIZE_Y);
      DRAW_TO = Graphics.FromImage(bmpLCD);
      DRAW_TO.Clear(Color.Black);
      for (int i = 0; i < LCDobject.Length; i++)
        LCDobjects.LCDobject_INITIALIZE(i);
      int W = Math.Max(1, 2 * (SIZE_X / RASTER_X) - 2 * LCD_INDENTx);
      int H = Math.Max(1, 2 * (SIZE_Y / RASTER_Y) - 2 * LCD_INDENTy - COLORPAD_Ystart);
      bmpCOLORPAD = new Bitmap(W, H);
      Rectangle R = new Rectangle(0, 0, W, H);
      using (Graphics G = Graphics.FromImage(bmpCOLORPAD))
      using (LinearGradientBrush HUE = new LinearGradientBrush(R, Color.Red, Color.Red, 0f))
      using (LinearGradientBrush DARK = new LinearGradientBrush(R, Color.Transparent, Color.Black, 90f)) {
        ColorBlend BLEND = new ColorBlend();
        BLEND.Colors = new Color[] { Color.Red, Color.Yellow, Color.Lime, Color.Cyan, Color.Blue, Color.Magenta, Color.Red };
        BLEND.Positions = new float[] { 0f, 1f / 6, 2f / 6, 3f / 6, 4f / 6, 5f / 6, 1f };
        HUE.InterpolationColors = BLEND;
        G.FillRectangle(HUE, R);
        G.FillRectangle(DARK, R);
      }
    }

    /// <summary>
    /// Puts page PAGE of DMXface.LCD_DATA into the slots, in page order on the raster, row by row,
    /// and draws it. An object with no room left is not shown.
    /// </summary>
    public static void PLACE_PAGE(int PAGE) {
      DRAW_TO.Clear(Color.Black);
      for (int i = 0; i < LCDobject.Length; i++)
        LCDobjects.LCDobject_INITIALIZE(i);
      int CELL_X = bmpLCD.Width / RASTER_X;
      int CELL_Y = bmpLCD.Height / RASTER_Y;
      bool[,] USED = new bool[RASTER_X, RASTER_Y];
      _LCD_PAGE ONE = new _LCD_PAGE();
      ONE.OBJ = new _LCD_OBJECT[1];
      _LCD_OBJECT[] OBJ = DMXface.LCD_DATA.PAGE[PAGE].OBJ;
      for (int i = 0; i < OBJ.Length; i++) {
        ONE.OBJ[0] = OBJ[i];
        int FIELDS = ONE.REQUIRED_FIELDS();
        if (FIELDS == 0)
          continue;
        int W = FIELDS == 1 ? 1 : 2;
        int H = FIELDS == 4 ? 2 : 1;
        int CX = -1, CY = -1;
        for (int y = 0; y + H <= RASTER_Y && CX < 0; y++)
          for (int x = 0; x + W <= RASTER_X && CX < 0; x++)
            if (!USED[x, y] && !USED[x + W - 1, y] && !USED[x, y + H - 1] && !USED[x + W - 1, y + H - 1]) {
              CX = x;
              CY = y;
            }
        if (CX < 0)
          continue;
        USED[CX, CY] = USED[CX + W - 1, CY] = USED[CX, CY + H - 1] = USED[CX + W - 1, CY + H - 1] = true;
        LCDobject[i].OBJECT_TYPE = OBJ[i].OBJECT_TYPE;
        LCDobject[i].CONTROL_CHANNEL = DMXface.ELEMENTtoOBJECT_NR(OBJ[i].CONTROL_OBJECT, OBJ[i].CONTROL_CHANNEL);
        LCDobject[i].SHOW_CHANNEL = DMXface.ELEMENTtoOBJECT_NR(OBJ[i].SHOW_OBJECT, OBJ[i].SHOW_CHANNEL);
        LCDobject[i].INVERT_SHOWVALUE = OBJ[i].INVERT_SHOWVALUE;
        LCDobject[i].COLOR_BASE = OBJ[i].COLOR_BASE;
        LCDobject[i].COLOR_BACK_NORMAL = OBJ[i].COLOR_BACK_NORMAL;
        LCDobject[i].COLOR_BACK_HIGHLITE = OBJ[i].COLOR_BACK_HIGHLITE;
        LCDobject[i].COLOR_TXT = OBJ[i].COLOR_TXT;
        LCDobject[i].COLOR_ON = OBJ[i].COLOR_ON;
        LCDobject[i].COLOR_OFF = OBJ[i].COLOR_OFF;
        LCDobject[i].MIN_VALUE = OBJ[i].MIN_VALUE;
        LCDobject[i].MAX_VALUE = OBJ[i].MAX_VALUE;
        LCDobject[i].OBJ_COLOR_BY_DMX = OBJ[i].OBJ_COLOR_BY_DMX;
        LCDobject[i].FX_BOTTOM = OBJ[i].FX_BOTTOM;
        LCDobject[i].FX_TOP = OBJ[i].FX_TOP;
        LCDobject[i].FX_RIGHT = OBJ[i].FX_RIGHT;
        LCDobject[i].FX_LEFT = OBJ[i].FX_LEFT;
        LCDobject[i].FX_COLOR = OBJ[i].FX_COLOR;
        LCDobject[i].FX_AREA = OBJ[i].FX_AREA;
        LCDobject[i].OBJ_TEXT = OBJ[i].TEXT;
        LCDobject[i].OBJ_TEXT_LEN = OBJ[i].TEXT.Length;
        LCDobject[i].OBJ_START_X = CX * CELL_X;
        LCDobject[i].OBJ_START_Y = CY * CELL_Y;
        LCDobject[i].OBJ_END_X = (CX + W) * CELL_X;
        LCDobject[i].OBJ_END_Y = (CY + H) * CELL_Y;
      }
      for (int i = 0; i < LCDobject.Length; i++)
        LCDobjects.LCDobject_DRAWBASE(i);
      for (int i = 0; i < LCDobject.Length; i++)
        if (LCDobject[i].OBJECT_TYPE != _LCD_OBJECTtypes.EMPTY)
          LCDobjects.LCDobject_DRAW(i);
    }

    /// <summary>
    /// One tick of the window's timer: a page that arrived is placed, then every slot polls, draws
    /// its base once and redraws when asked to.
    /// </summary>
    public static void TICK() {
      int PAGE = PAGE_PENDING;
      if (PAGE >= 0) {
        PAGE_PENDING = -1;
        PLACE_PAGE(PAGE);
      }
      for (int i = 0; i < LCDobject.Length; i++) {
        LCDobjects.LCDobject_TIMER_REQUEST(i);
        LCDobjects.LCDobject_DRAWBASE(i);
        if (LCDobject[i].REDRAW)
          LCDobjects.LCDobject_DRAW(i);
      }
    }

    /// <summary>
    /// DMXface.EVENT_PORT_VALUE_RECEIVED, on the link's thread. 0xB000 + n: page n has arrived.
    /// </summary>
    public static void PORT_VALUE_RECEIVED(UInt16 OBJECT_NR, byte VALUE01, byte VALUE, byte[] DATA) {
      if ((OBJECT_NR & 0xF000) == 0xB000) {
        PAGE_PENDING = OBJECT_NR - 0xB000;
        return;
      }
      for (int i = 0; i < LCDobject.Length; i++)
        if (LCDobject[i].SHOW_CHANNEL == OBJECT_NR || (LCDobject[i].OBJECT_TYPE == _LCD_OBJECTtypes.TIMER_ADJUST && LCDobject[i].CONTROL_CHANNEL == OBJECT_NR))
          LCDobjects.LCDobject_NEWDATA(i, VALUE01, VALUE, ref DATA);
    }

    public static void MOUSE_DOWN(int X, int Y) {
      for (int i = 0; i < LCDobject.Length; i++) {
        if (LCDobject[i].OBJECT_TYPE == _LCD_OBJECTtypes.EMPTY || !OBJECT_RECTANGLE(i).Contains(X, Y))
          continue;
        LCDobject[i].OBJ_CLICKPOS_X = X;
        LCDobject[i].OBJ_CLICKPOS_Y = Y;
        LCDobject[i].OBJ_FLAGS |= (byte) (FLAG_TOUCHED | FLAG_HIGHLITE);
        LCDobject[i].REDRAW = true;
        LCDobjects.LCDobject_TOUCH(i);
      }
    }

    public static void MOUSE_MOVE(int X, int Y) {
      for (int i = 0; i < LCDobject.Length; i++) {
        if ((LCDobject[i].OBJ_FLAGS & FLAG_TOUCHED) == 0)
          continue;
        LCDobject[i].OBJ_CLICKPOS_X = X;
        LCDobject[i].OBJ_CLICKPOS_Y = Y;
        LCDobjects.LCDobject_MOVE(i);
      }
    }

    public static void MOUSE_UP() {
      for (int i = 0; i < LCDobject.Length; i++)
        if ((LCDobject[i].OBJ_FLAGS & FLAG_TOUCHED) != 0)
          LCDobjects.LCDobject_UNTOUCH(i);
    }

    public static int GETfreeLCDobject() {
      for (int i = 0; i < LCDobject.Length; i++)
        if (LCDobject[i].OBJECT_TYPE == _LCD_OBJECTtypes.EMPTY)
          return i;
      return -1;
    }

    /// <summary>
    /// The controller's colour byte: 3 bits red, 3 bits green, 2 bits blue.
    /// </summary>
    public static Color PALETTE(byte COLOR) {
      return Color.FromArgb((COLOR >> 5 & 7) * 255 / 7, (COLOR >> 2 & 7) * 255 / 7, (COLOR & 3) * 255 / 3);
    }

    private static Rectangle OBJECT_RECTANGLE(int IDX) {
      return Rectangle.FromLTRB(LCDobject[IDX].OBJ_START_X, LCDobject[IDX].OBJ_START_Y, LCDobject[IDX].OBJ_END_X, LCDobject[IDX].OBJ_END_Y);
    }

    /// <summary>
    /// FULL fills the whole rectangle, otherwise only the part inside the indent.
    /// </summary>
    public static void FILL_OBJECT_RECTANGLE(int IDX, byte COLOR, bool FX, bool FULL) {
      Rectangle R = OBJECT_RECTANGLE(IDX);
      if (!FULL)
        R.Inflate(-LCD_INDENTx, -LCD_INDENTy);
      FILL(IDX, R, COLOR, FX);
    }

    public static void DRAW_OBJECT_RECTANGLES(int IDX, byte COLOR_INNER, byte COLOR_FRAME, bool FX) {
      FILL(IDX, OBJECT_RECTANGLE(IDX), COLOR_INNER, FX);
      DRAW_OBJECT_FRAME(IDX, COLOR_FRAME, false);
    }

    /// <summary>
    /// A frame 3 pixels wide; with FX in the shade that FX_COLOR gives the colour.
    /// </summary>
    public static void DRAW_OBJECT_FRAME(int IDX, byte COLOR, bool FX) {
      Color C = FX ? SHADE(PALETTE(COLOR), LCDobject[IDX].FX_COLOR) : PALETTE(COLOR);
      Rectangle R = OBJECT_RECTANGLE(IDX);
      R.Inflate(-2, -2);
      using (Pen P = new Pen(C, 3f))
        DRAW_TO.DrawRectangle(P, R);
    }

    private static void FILL(int IDX, Rectangle R, byte COLOR, bool FX) {
      Color C = PALETTE(COLOR);
      using (SolidBrush B = new SolidBrush(C))
        DRAW_TO.FillRectangle(B, R);
      if (!FX || LCDobject[IDX].FX_AREA <= 0 || LCDobject[IDX].FX_COLOR == 0)
        return;
      // The named edges run from the shaded colour at the edge to the plain one, over FX_AREA
      // percent of the object.
      Color EDGE = SHADE(C, LCDobject[IDX].FX_COLOR);
      int W = R.Width * LCDobject[IDX].FX_AREA / 100;
      int H = R.Height * LCDobject[IDX].FX_AREA / 100;
      if (LCDobject[IDX].FX_LEFT)
        SHADE_BAND(new Rectangle(R.X, R.Y, W, R.Height), EDGE, C, 0f);
      if (LCDobject[IDX].FX_RIGHT)
        SHADE_BAND(new Rectangle(R.Right - W, R.Y, W, R.Height), EDGE, C, 180f);
      if (LCDobject[IDX].FX_TOP)
        SHADE_BAND(new Rectangle(R.X, R.Y, R.Width, H), EDGE, C, 90f);
      if (LCDobject[IDX].FX_BOTTOM)
        SHADE_BAND(new Rectangle(R.X, R.Bottom - H, R.Width, H), EDGE, C, 270f);
    }

    private static void SHADE_BAND(Rectangle R, Color EDGE, Color INNER, float ANGLE) {
      if (R.Width < 1 || R.Height < 1)
        return;
      using (LinearGradientBrush B = new LinearGradientBrush(R, EDGE, INNER, ANGLE))
        DRAW_TO.FillRectangle(B, R);
    }

    /// <summary>
    /// PERCENT lighter (towards white) when positive, darker (towards black) when negative.
    /// </summary>
    private static Color SHADE(Color C, int PERCENT) {
      int T = PERCENT > 0 ? 255 : 0;
      int P = Math.Abs(PERCENT);
      return Color.FromArgb(C.R + (T - C.R) * P / 100, C.G + (T - C.G) * P / 100, C.B + (T - C.B) * P / 100);
    }

    public static void FILL_CIRCLE(int IDX, byte COLOR, int OFFSET_X, int OFFSET_Y, int DIAMETER) {
      using (SolidBrush B = new SolidBrush(PALETTE(COLOR)))
        DRAW_TO.FillEllipse(B, LCDobject[IDX].OBJ_START_X + OFFSET_X, LCDobject[IDX].OBJ_START_Y + OFFSET_Y, DIAMETER, DIAMETER);
    }

    /// <summary>
    /// CENTER_X centres the text across the object, CENTER_Y above 0 up and down; otherwise it
    /// starts at the offsets.
    /// </summary>
    public static void DRAWtextTOobject(int IDX, string TEXT, byte COLOR, byte FONT, byte CENTER_Y, int OFFSET_X, int OFFSET_Y, bool CENTER_X) {
      Rectangle R = OBJECT_RECTANGLE(IDX);
      R = Rectangle.FromLTRB(R.X + OFFSET_X, R.Y + OFFSET_Y, R.Right - OFFSET_X, R.Bottom - (CENTER_Y > 0 ? OFFSET_Y : 0));
      DRAW_TEXT(TEXT, R, COLOR, FONT, CENTER_X, CENTER_Y > 0);
    }

    private static void DRAW_TEXT(string TEXT, Rectangle R, byte COLOR, byte FONT, bool CENTER_X, bool CENTER_Y) {
      float SIZE = 14f;
      switch (FONT) {
        case 1: SIZE = 11f; break;
        case 2: SIZE = 12f; break;
        case 18: SIZE = 18f; break;
        case 19: SIZE = 26f; break;
      }
      using (Font F = new Font(FontFamily.GenericSansSerif, SIZE, FontStyle.Regular, GraphicsUnit.Pixel))
      using (SolidBrush B = new SolidBrush(PALETTE(COLOR)))
      using (StringFormat S = new StringFormat()) {
        S.Alignment = CENTER_X ? StringAlignment.Center : StringAlignment.Near;
        S.LineAlignment = CENTER_Y ? StringAlignment.Center : StringAlignment.Near;
        DRAW_TO.DrawString(TEXT, F, B, R, S);
      }
    }

    /// <summary>
    /// The fader's bar: the lower half of the object inside the text offsets.
    /// </summary>
    private static Rectangle FADER_BALKEN(int IDX) {
      Rectangle R = OBJECT_RECTANGLE(IDX);
      return Rectangle.FromLTRB(R.X + FADER_TXT_OFFSET_X, R.Y + R.Height / 2, R.Right - FADER_TXT_OFFSET_X, R.Bottom - FADER_TXT_OFFSET_Y);
    }

    /// <summary>
    /// SHOW_VALUE between MIN_VALUE and MAX_VALUE as a bar in the ON colour on the OFF colour,
    /// with the value as text.
    /// </summary>
    public static void DRAW_FADER_BALKEN(int IDX) {
      Rectangle R = FADER_BALKEN(IDX);
      int SPAN = LCDobject[IDX].MAX_VALUE - LCDobject[IDX].MIN_VALUE;
      int W = SPAN == 0 ? 0 : R.Width * Math.Min(Math.Max(LCDobject[IDX].SHOW_VALUE - LCDobject[IDX].MIN_VALUE, 0), SPAN) / SPAN;
      using (SolidBrush B = new SolidBrush(PALETTE(LCDobject[IDX].COLOR_OFF)))
        DRAW_TO.FillRectangle(B, R);
      using (SolidBrush B = new SolidBrush(PALETTE(LCDobject[IDX].COLOR_ON)))
        DRAW_TO.FillRectangle(B, R.X, R.Y, W, R.Height);
      DRAW_TEXT(LCDobject[IDX].SHOW_VALUE.ToString(), R, LCDobject[IDX].COLOR_TXT, LCDobject[IDX].fntDEFAULT, true, true);
    }

    /// <summary>
    /// The click's place along the fader's bar as a value from MIN_VALUE to MAX_VALUE.
    /// </summary>
    public static byte FADER_POStoVALUE(int IDX) {
      Rectangle R = FADER_BALKEN(IDX);
      int POS = Math.Min(Math.Max(LCDobject[IDX].OBJ_CLICKPOS_X - R.X, 0), R.Width);
      return (byte) (LCDobject[IDX].MIN_VALUE + POS * (LCDobject[IDX].MAX_VALUE - LCDobject[IDX].MIN_VALUE) / Math.Max(R.Width, 1));
    }

    /// <summary>
    /// Red, green and blue of the colour pad's picture under the click.
    /// </summary>
    public static void COLORPADtoVALUE(int IDX, ref byte[] RGB) {
      int X = Math.Min(Math.Max(LCDobject[IDX].OBJ_CLICKPOS_X - LCDobject[IDX].OBJ_START_X, 0), bmpCOLORPAD.Width - 1);
      int Y = Math.Min(Math.Max(LCDobject[IDX].OBJ_CLICKPOS_Y - LCDobject[IDX].OBJ_START_Y - COLORPAD_Ystart, 0), bmpCOLORPAD.Height - 1);
      Color C = bmpCOLORPAD.GetPixel(X, Y);
      RGB[0] = C.R;
      RGB[1] = C.G;
      RGB[2] = C.B;
    }
  }
}
