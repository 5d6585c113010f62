/*
 * Drives a table of touch-screen widgets held in LCD.LCDobject, each addressed by its index: it
 * resets slots, draws them, reacts to press, drag and release, and feeds values read back from the
 * controller into them. Every request to the controller is queued with
 * CUE_SENDING.CUE.ADD_CUE_ELEMENT as a GET or SET on a channel whose top four bits select the kind
 * of controller object. Composite widgets (clock editor, timer editor, down/stop/up strip) are
 * split by LCDobject_SUBobjectSETUP into sub-objects that point back to their master through
 * MASTER_ID, copy its channels and exchange state through SHOW_VALUE. LCDobject_DRAWBASE runs once
 * per widget, shrinks its bounds and then creates the sub-objects inside them. The event and data
 * handlers set REDRAW whenever visible state changes, and LCDobject_DRAW clears it after
 * repainting.
 */
using System;
using System.Drawing;
using System.Text;

namespace LCD_DISPLAY {
  internal static class LCDobjects {
    /// <summary>
    /// Bit masks tested against OBJ_COLOR_BY_DMX, one per colour slot, each read by one GETcolor
    /// helper below. Several can be set at once: 24 = 8 + 16 makes both the text colour and the on
    /// colour follow the received value.
    /// </summary>
    private const byte COLOR_BY_DMX_BASE = 1;
    private const byte COLOR_BY_DMX_BACK_NORMAL = 2;
    private const byte COLOR_BY_DMX_BACK_HIGHLITE = 4;
    private const byte COLOR_BY_DMX_TEXT = 8;
    private const byte COLOR_BY_DMX_ON = 16;
    private const byte COLOR_BY_DMX_OFF = 32;
    /// <summary>
    /// Two-letter labels for the weekday field, indexed directly by its SHOW_VALUE: 1 to 7 are the
    /// days and index 0 is the "--" placeholder. A value above 7 would throw
    /// IndexOutOfRangeException wherever the array is read.
    /// </summary>
    private static string[] Wochentage = new string[8] {
      "--",
      "Mo",
      "Di",
      "Mi",
      "Do",
      "Fr",
      "Sa",
      "So"
    };

    /// <summary>
    /// Returns slot IDX to the empty state. 65535 in SHOW_CHANNEL is the value
    /// LCDobject_TIMER_REQUEST treats as nothing to poll, and MASTER_ID -1 marks a slot that
    /// belongs to no composite; the sibling loops compare MASTER_ID with a master index, so -1
    /// never matches a real master.
    /// </summary>
    public static void LCDobject_INITIALIZE(int IDX) {
      LCD.LCDobject[IDX].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.EMPTY;
      LCD.LCDobject[IDX].SHOW_CHANNEL = 65535;
      LCD.LCDobject[IDX].CONTROL_CHANNEL = 65535;
      LCD.LCDobject[IDX].BASE_INITIALIZED = false;
      LCD.LCDobject[IDX].OBJ_FLAGS = 0;
      LCD.LCDobject[IDX].REDRAW = false;
      LCD.LCDobject[IDX].MASTER_ID = -1;
      LCD.LCDobject[IDX].HAS_SUBOBJECTS = false;
      LCD.LCDobject[IDX].SHOW_VALUE = 0;
    }

    /// <summary>
    /// Polling countdown for one object, called once per tick: OBJ_TIMER drops by LCD.BASIC_TIMING
    /// and, once it reaches zero or below, is reloaded with OBJ_REFRESH_TIME and a GET is queued.
    /// Example: a refresh time of 500 and a tick of 100 give one request every fifth call.
    /// LCDobject_NEWDATA reloads the timer when a reply arrives, which postpones the next poll.
    /// </summary>
    public static void LCDobject_TIMER_REQUEST(int IDX) {
      if (LCD.LCDobject[IDX].OBJECT_TYPE == DMXface_CONTROLLER._LCD_OBJECTtypes.EMPTY || LCD.LCDobject[IDX].SHOW_CHANNEL == ushort.MaxValue)
        return;
      LCD.LCDobject[IDX].OBJ_TIMER -= LCD.BASIC_TIMING;
      if (LCD.LCDobject[IDX].OBJ_TIMER > 0)
        return;
      LCD.LCDobject[IDX].OBJ_TIMER = LCD.OBJ_REFRESH_TIME;
      // Masking with 0xF000 keeps only the top four bits, so 0x1234 becomes 0x1000 for comparison
      // with the ObjectNr values; channel kinds not listed here are never polled.
      switch ((DMXface_CONTROLLER.ObjectNr) (LCD.LCDobject[IDX].SHOW_CHANNEL & 0xF000)) {
        case DMXface_CONTROLLER.ObjectNr.OUTPORT:
          // Output ports are read as the bare OUTPORT number without the low bits of SHOW_CHANNEL,
          // while the other three kinds ask for the exact channel.
          CUE_SENDING.CUE.ADD_CUE_ELEMENT(CUE_SENDING._GET_SET.GET, (ushort) DMXface_CONTROLLER.ObjectNr.OUTPORT, new byte[0], 0, 0);
          break;
        case DMXface_CONTROLLER.ObjectNr.CHARBUFFER:
        case DMXface_CONTROLLER.ObjectNr.INPORT:
        case DMXface_CONTROLLER.ObjectNr.DMXOUT:
          CUE_SENDING.CUE.ADD_CUE_ELEMENT(CUE_SENDING._GET_SET.GET, LCD.LCDobject[IDX].SHOW_CHANNEL, new byte[0], 0, 0);
          break;
      }
    }

    /// <summary>
    /// One-time setup guarded by BASE_INITIALIZED: paints COLOR_BASE over the full configured
    /// rectangle, then moves all four edges inward by LCD_INDENTx and LCD_INDENTy so every later
    /// draw and each sub-object works in the inner area. Example: X bounds 100..500 with an indent
    /// of 4 become 104..496. A second run would shrink the bounds again, which the guard prevents.
    /// </summary>
    public static void LCDobject_DRAWBASE(int IDX) {
      if (LCD.LCDobject[IDX].OBJECT_TYPE == DMXface_CONTROLLER._LCD_OBJECTtypes.EMPTY || LCD.LCDobject[IDX].BASE_INITIALIZED)
        return;
      LCD.FILL_OBJECT_RECTANGLE(IDX, LCD.LCDobject[IDX].COLOR_BASE, false, true);
      LCD.LCDobject[IDX].OBJ_START_X += LCD.LCD_INDENTx;
      LCD.LCDobject[IDX].OBJ_START_Y += LCD.LCD_INDENTy;
      LCD.LCDobject[IDX].OBJ_END_X -= LCD.LCD_INDENTx;
      LCD.LCDobject[IDX].OBJ_END_Y -= LCD.LCD_INDENTy;
      // Must follow the indent step: sub-objects copy the master's already shrunk rectangle and
      // place themselves as percentages of it. They come back with BASE_INITIALIZED set, so this
      // method skips them and never fills or shrinks them.
      LCDobjects.LCDobject_SUBobjectSETUP(IDX);
      if (LCD.LCDobject[IDX].OBJECT_TYPE == DMXface_CONTROLLER._LCD_OBJECTtypes.COLOR_PAD) {
        // The colour picture is painted only here, offset downward by COLORPAD_Ystart inside the
        // inner area; LCDobject_DRAW later repaints just the frame around it.
        LCD.DRAW_TO.DrawImage(LCD.bmpCOLORPAD, LCD.LCDobject[IDX].OBJ_START_X, LCD.LCDobject[IDX].OBJ_START_Y + LCD.COLORPAD_Ystart);
        LCD.DRAWtextTOobject(IDX, LCD.LCDobject[IDX].OBJ_TEXT, LCD.LCDobject[IDX].COLOR_TXT, LCD.LCDobject[IDX].fntDEFAULT, 0, LCD.FADER_TXT_OFFSET_X, LCD.FADER_TXT_OFFSET_Y, false);
      }
      if (LCD.LCDobject[IDX].OBJECT_TYPE == DMXface_CONTROLLER._LCD_OBJECTtypes.SYSTEM_TIME_SET) {
        // The clock editor always uses channel 0xAE00 for reading and writing, whatever
        // SHOW_CHANNEL was configured.
        LCD.LCDobject[IDX].SHOW_CHANNEL = (ushort) DMXface_CONTROLLER.ObjectNr.RTCTIME;
        LCD.DRAW_OBJECT_RECTANGLES(IDX, 0, byte.MaxValue, true);
        LCD.DRAWtextTOobject(IDX, LCD.LCDobject[IDX].OBJ_TEXT, LCD.LCDobject[IDX].COLOR_TXT, 1, 0, LCD.FADER_TXT_OFFSET_X, LCD.FADER_TXT_OFFSET_Y, false);
        // Column header row drawn 60 units below the title. LCDobject_DRAW has no case for this
        // master type, so title and header are painted only here.
        LCD.DRAWtextTOobject(IDX, " Tag    Monat    Jahr    Std    Min      Wo-Tag", LCD.LCDobject[IDX].COLOR_TXT, 1, 0, LCD.FADER_TXT_OFFSET_X, LCD.FADER_TXT_OFFSET_Y + 60, false);
        // Asks for the clock's current contents; a reply passed to LCDobject_NEWDATA for this
        // master is spread over the field sub-objects by TRANSFER_RTC_TO_SUBS.
        CUE_SENDING.CUE.ADD_CUE_ELEMENT(CUE_SENDING._GET_SET.GET, (ushort) DMXface_CONTROLLER.ObjectNr.RTCTIME, new byte[0], 0, 0);
      }
      if (LCD.LCDobject[IDX].OBJECT_TYPE == DMXface_CONTROLLER._LCD_OBJECTtypes.TIMER_ADJUST) {
        LCD.DRAW_OBJECT_RECTANGLES(IDX, 0, byte.MaxValue, true);
        LCD.DRAWtextTOobject(IDX, LCD.LCDobject[IDX].OBJ_TEXT, LCD.LCDobject[IDX].COLOR_TXT, 1, 0, LCD.FADER_TXT_OFFSET_X, LCD.FADER_TXT_OFFSET_Y, false);
        // Reads the trigger-time record from CONTROL_CHANNEL, not SHOW_CHANNEL, tagged with
        // Dtype._TRIG_TIME; the timer save sub-object writes back to the same channel with the
        // same type.
        CUE_SENDING.CUE.ADD_CUE_ELEMENT(CUE_SENDING._GET_SET.GET, LCD.LCDobject[IDX].CONTROL_CHANNEL, new byte[0], 0, (byte) DMXface_CONTROLLER.Dtype._TRIG_TIME);
      }
      // Set last, also for types that match none of the branches above, so the base fill and
      // indent happen at most once until the slot is reset.
      LCD.LCDobject[IDX].BASE_INITIALIZED = true;
    }

    /// <summary>
    /// Repaints one object from its current state. Each case fixes fntDEFAULT, picks a fill colour
    /// and a second colour for DRAW_OBJECT_RECTANGLES from the flags and SHOW_VALUE, and writes
    /// OBJ_TEXT. The masters SYSTEM_TIME_SET, TIMER_ADJUST and DMX_DOWN_STOP_UP match no case and
    /// stay as LCDobject_DRAWBASE painted them; their sub-objects draw themselves.
    /// </summary>
    public static void LCDobject_DRAW(int IDX) {
      switch (LCD.LCDobject[IDX].OBJECT_TYPE) {
        case DMXface_CONTROLLER._LCD_OBJECTtypes.BUTTON_FULL:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.BUTTON_FULL_TEXT:
          LCD.LCDobject[IDX].fntDEFAULT = 17;
          // Background order for full buttons: configured or value-driven colour, replaced by the
          // highlight colour while FLAG_HIGHLITE is set, and replaced again by the on colour when
          // a valid value reads as on, so on wins over highlight.
          byte backNormal1 = LCDobjects.GETcolorBACK_NORMAL(IDX, LCD.LCDobject[IDX].COLOR_BACK_NORMAL);
          if ((LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_HIGHLITE) > 0)
            backNormal1 = LCDobjects.GETcolorBACK_HIGHLITE(IDX, LCD.LCDobject[IDX].COLOR_BACK_HIGHLITE);
          bool isOn1 = false;
          // On means SHOW_VALUE above zero, flipped by INVERT_SHOWVALUE; the on colour also needs
          // FLAG_SHOW_VALID, so an inverted button that has received no data yet does not show as
          // on.
          if (LCD.LCDobject[IDX].SHOW_VALUE > 0)
            isOn1 = true;
          if (LCD.LCDobject[IDX].INVERT_SHOWVALUE)
            isOn1 = !isOn1;
          if ((LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_SHOW_VALID) != 0 && isOn1)
            backNormal1 = LCDobjects.GETcolorON(IDX, LCD.LCDobject[IDX].COLOR_ON);
          LCD.DRAW_OBJECT_RECTANGLES(IDX, backNormal1, LCD.LCDobject[IDX].COLOR_OFF, true);
          // In this argument position the button and label cases hand over MIN_VALUE, while the
          // sub-object cases hand over fntDEFAULT.
          LCD.DRAWtextTOobject(IDX, LCD.LCDobject[IDX].OBJ_TEXT, LCDobjects.GETcolorTEXT(IDX, LCD.LCDobject[IDX].COLOR_TXT), LCD.LCDobject[IDX].MIN_VALUE, 1, 10, 10, true);
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.BUTTON_STANDARD:
          LCD.LCDobject[IDX].fntDEFAULT = 17;
          byte backNormal6 = LCDobjects.GETcolorBACK_NORMAL(IDX, LCD.LCDobject[IDX].COLOR_BACK_NORMAL);
          // Unlike BUTTON_FULL, a standard button keeps its background when on and puts the on
          // colour into the second colour slot, which otherwise holds COLOR_OFF.
          byte colorOff6 = LCDobjects.GETcolorOFF(IDX, LCD.LCDobject[IDX].COLOR_OFF);
          if ((LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_HIGHLITE) > 0)
            backNormal6 = LCDobjects.GETcolorBACK_HIGHLITE(IDX, LCD.LCDobject[IDX].COLOR_BACK_HIGHLITE);
          bool isOn3 = false;
          if ((LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_SHOW_VALID) != 0) {
            if (LCD.LCDobject[IDX].SHOW_VALUE > 0)
              isOn3 = true;
            if (LCD.LCDobject[IDX].INVERT_SHOWVALUE)
              isOn3 = !isOn3;
            if (isOn3)
              colorOff6 = LCDobjects.GETcolorON(IDX, LCD.LCDobject[IDX].COLOR_ON);
          }
          LCD.DRAW_OBJECT_RECTANGLES(IDX, backNormal6, colorOff6, true);
          LCD.DRAWtextTOobject(IDX, LCD.LCDobject[IDX].OBJ_TEXT, LCDobjects.GETcolorTEXT(IDX, LCD.LCDobject[IDX].COLOR_TXT), LCD.LCDobject[IDX].MIN_VALUE, 1, 10, 10, true);
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_DMX_DOWN:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_DMX_UP:
          LCD.LCDobject[IDX].fntDEFAULT = 17;
          byte backNormal4 = LCD.LCDobject[IDX].COLOR_OFF;
          if (LCD.LCDobject[IDX].OBJECT_TYPE == DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_DMX_DOWN) {
            // Strip buttons light by range of the shared SHOW_VALUE, with halves integer-divided.
            // With MAX_VALUE 200: 100 to 199 lights down (the value that button sends), 200 or
            // more lights up, and below 100 the stop button switches to its highlight colour,
            // matching the 0 that stop sends.
            if (LCD.LCDobject[IDX].SHOW_VALUE >= LCD.LCDobject[IDX].MAX_VALUE / 2 && LCD.LCDobject[IDX].SHOW_VALUE < LCD.LCDobject[IDX].MAX_VALUE)
              backNormal4 = LCD.LCDobject[IDX].COLOR_ON;
          } else if (LCD.LCDobject[IDX].SHOW_VALUE >= LCD.LCDobject[IDX].MAX_VALUE)
            backNormal4 = LCD.LCDobject[IDX].COLOR_ON;
          LCD.DRAW_OBJECT_RECTANGLES(IDX, backNormal4, byte.MaxValue, true);
          LCD.DRAWtextTOobject(IDX, LCD.LCDobject[IDX].OBJ_TEXT, LCDobjects.GETcolorTEXT(IDX, LCD.LCDobject[IDX].COLOR_TXT), LCD.LCDobject[IDX].MIN_VALUE, 1, 10, 10, true);
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_DMX_STOP:
          LCD.LCDobject[IDX].fntDEFAULT = 17;
          byte backNormal5 = LCD.LCDobject[IDX].COLOR_BACK_NORMAL;
          if (LCD.LCDobject[IDX].SHOW_VALUE < LCD.LCDobject[IDX].MAX_VALUE / 2)
            backNormal5 = LCD.LCDobject[IDX].COLOR_BACK_HIGHLITE;
          LCD.DRAW_OBJECT_RECTANGLES(IDX, backNormal5, byte.MaxValue, true);
          LCD.DRAWtextTOobject(IDX, LCD.LCDobject[IDX].OBJ_TEXT, LCDobjects.GETcolorTEXT(IDX, LCD.LCDobject[IDX].COLOR_TXT), LCD.LCDobject[IDX].MIN_VALUE, 1, 10, 10, true);
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_TAG:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_MONAT:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_JAHR:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_STUNDE:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_MINUTE:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_WOCHENTAG:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_STUNDE:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MINUTE:
          LCD.LCDobject[IDX].fntDEFAULT = 18;
          // Time fields draw on colour 0 unless highlighted, so the field selected for plus/minus
          // stands out; text uses the fixed font 18 set just above.
          byte backNormal10 = 0;
          if ((LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_HIGHLITE) > 0)
            backNormal10 = LCD.LCDobject[IDX].COLOR_BACK_HIGHLITE;
          LCD.FILL_OBJECT_RECTANGLE(IDX, backNormal10, false, true);
          LCD.DRAWtextTOobject(IDX, LCD.LCDobject[IDX].OBJ_TEXT, LCD.LCDobject[IDX].COLOR_TXT, LCD.LCDobject[IDX].fntDEFAULT, 1, 0, 0, true);
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_SAVE:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_SAVE:
          LCD.LCDobject[IDX].fntDEFAULT = 17;
          // Save buttons show COLOR_OFF until SYSTEM_TIME_SAVE_BUTTON sets SHOW_VALUE to 1 after
          // an edit; LCDobject_TOUCH ignores them in that state as well.
          byte backSave = LCD.LCDobject[IDX].COLOR_OFF;
          if (LCD.LCDobject[IDX].SHOW_VALUE > 0)
            backSave = LCD.LCDobject[IDX].COLOR_BACK_NORMAL;
          LCD.DRAW_OBJECT_RECTANGLES(IDX, backSave, byte.MaxValue, false);
          LCD.DRAWtextTOobject(IDX, LCD.LCDobject[IDX].OBJ_TEXT, LCD.LCDobject[IDX].COLOR_TXT, LCD.LCDobject[IDX].fntDEFAULT, 1, 10, 10, true);
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_SOMMERZEIT:
          LCD.LCDobject[IDX].fntDEFAULT = 17;
          // The auto-time toggle uses colour 0 when off and COLOR_ON when on, while the timer
          // toggles below use COLOR_OFF and COLOR_ON; SHOW_VALUE is always 0 or 1 for both, from
          // LCDobject_TOUCH or the transfer methods.
          byte backNormal11 = 0;
          if (LCD.LCDobject[IDX].SHOW_VALUE > 0)
            backNormal11 = LCD.LCDobject[IDX].COLOR_ON;
          LCD.DRAW_OBJECT_RECTANGLES(IDX, backNormal11, byte.MaxValue, false);
          LCD.DRAWtextTOobject(IDX, LCD.LCDobject[IDX].OBJ_TEXT, LCD.LCDobject[IDX].COLOR_TXT, LCD.LCDobject[IDX].fntDEFAULT, 1, 10, 10, true);
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_PLUS:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_MINUS:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_PLUS:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MINUS:
          LCD.LCDobject[IDX].fntDEFAULT = 17;
          byte backNormal12 = LCD.LCDobject[IDX].COLOR_OFF;
          LCD.DRAW_OBJECT_RECTANGLES(IDX, backNormal12, byte.MaxValue, false);
          LCD.DRAWtextTOobject(IDX, LCD.LCDobject[IDX].OBJ_TEXT, LCD.LCDobject[IDX].COLOR_TXT, LCD.LCDobject[IDX].fntDEFAULT, 1, 10, 10, true);
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_AKTIV:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MO:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_DI:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MI:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_DO:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_FR:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_SA:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_SO:
          LCD.LCDobject[IDX].fntDEFAULT = 17;
          byte backNormal13 = LCD.LCDobject[IDX].COLOR_OFF;
          if (LCD.LCDobject[IDX].SHOW_VALUE > 0)
            backNormal13 = LCD.LCDobject[IDX].COLOR_ON;
          LCD.DRAW_OBJECT_RECTANGLES(IDX, backNormal13, byte.MaxValue, false);
          LCD.DRAWtextTOobject(IDX, LCD.LCDobject[IDX].OBJ_TEXT, LCD.LCDobject[IDX].COLOR_TXT, LCD.LCDobject[IDX].fntDEFAULT, 1, 10, 10, true);
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.BUTTON_LED_LEFT:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.BUTTON_1x2_LED:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.BUTTON_2x1_LED:
          LCD.LCDobject[IDX].fntDEFAULT = 17;
          byte backNormal2 = LCDobjects.GETcolorBACK_NORMAL(IDX, LCD.LCDobject[IDX].COLOR_BACK_NORMAL);
          if ((LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_HIGHLITE) > 0)
            backNormal2 = LCDobjects.GETcolorBACK_HIGHLITE(IDX, LCD.LCDobject[IDX].COLOR_BACK_HIGHLITE);
          LCD.DRAW_OBJECT_RECTANGLES(IDX, backNormal2, LCD.LCDobject[IDX].COLOR_OFF, true);
          byte colorText2 = LCDobjects.GETcolorTEXT(IDX, LCD.LCDobject[IDX].COLOR_TXT);
          LCD.DRAWtextTOobject(IDX, LCD.LCDobject[IDX].OBJ_TEXT, colorText2, LCD.LCDobject[IDX].MIN_VALUE, 1, 10, 10, true);
          // Frame and text are drawn first and the LED circle last so it sits on top; the circle
          // appears only for a valid value that reads as on, and nothing extra is painted for off.
          bool isOn2 = false;
          if ((LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_SHOW_VALID) != 0) {
            if (LCD.LCDobject[IDX].SHOW_VALUE > 0)
              isOn2 = true;
            if (LCD.LCDobject[IDX].INVERT_SHOWVALUE)
              isOn2 = !isOn2;
            if (isOn2)
              LCD.FILL_CIRCLE(IDX, LCDobjects.GETcolorON(IDX, LCD.LCDobject[IDX].COLOR_ON), LCD.LED_INDENT, LCD.LED_INDENT, LCD.LED_DIAMETER);
            break;
          }
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.FADER:
          LCD.LCDobject[IDX].fntDEFAULT = 17;
          byte backNormal3 = LCD.LCDobject[IDX].COLOR_BACK_NORMAL;
          if ((LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_HIGHLITE) > 0)
            backNormal3 = LCD.LCDobject[IDX].COLOR_BACK_HIGHLITE;
          // Faders fill with COLOR_BASE and use the possibly highlighted background as second
          // colour, then draw the label at the fader text offsets and finally the bar, which
          // LCDobject_TOUCH and LCDobject_MOVE also redraw alone while the value changes.
          LCD.DRAW_OBJECT_RECTANGLES(IDX, LCD.LCDobject[IDX].COLOR_BASE, backNormal3, true);
          LCD.DRAWtextTOobject(IDX, LCD.LCDobject[IDX].OBJ_TEXT, LCD.LCDobject[IDX].COLOR_TXT, LCD.LCDobject[IDX].fntDEFAULT, 0, LCD.FADER_TXT_OFFSET_X, LCD.FADER_TXT_OFFSET_Y, false);
          LCD.DRAW_FADER_BALKEN(IDX);
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.COLOR_PAD:
          LCD.LCDobject[IDX].fntDEFAULT = 17;
          byte colorFrame = LCD.LCDobject[IDX].COLOR_BACK_NORMAL;
          if ((LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_HIGHLITE) > 0)
            colorFrame = LCD.LCDobject[IDX].COLOR_BACK_HIGHLITE;
          // Only the frame is redrawn, in the highlight colour while highlighted; the colour
          // picture painted in LCDobject_DRAWBASE stays underneath.
          LCD.DRAW_OBJECT_FRAME(IDX, colorFrame, true);
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.BIG_LABEL:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.MEDIUM_LABEL:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SMALL_LABEL:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUPERBIG_LABEL:
          LCD.LCDobject[IDX].fntDEFAULT = 17;
          // Font per label size: BIG 18, MEDIUM 2, SUPERBIG 19, SMALL keeps 17.
          if (LCD.LCDobject[IDX].OBJECT_TYPE == DMXface_CONTROLLER._LCD_OBJECTtypes.BIG_LABEL)
            LCD.LCDobject[IDX].fntDEFAULT = 18;
          if (LCD.LCDobject[IDX].OBJECT_TYPE == DMXface_CONTROLLER._LCD_OBJECTtypes.MEDIUM_LABEL)
            LCD.LCDobject[IDX].fntDEFAULT = 2;
          if (LCD.LCDobject[IDX].OBJECT_TYPE == DMXface_CONTROLLER._LCD_OBJECTtypes.SUPERBIG_LABEL)
            LCD.LCDobject[IDX].fntDEFAULT = 19;
          byte colorOff7 = LCDobjects.GETcolorOFF(IDX, LCD.LCDobject[IDX].COLOR_OFF);
          byte backNormal7 = LCDobjects.GETcolorBACK_NORMAL(IDX, LCD.LCDobject[IDX].COLOR_BACK_NORMAL);
          LCD.DRAW_OBJECT_RECTANGLES(IDX, colorOff7, backNormal7, true);
          byte colorText7 = LCDobjects.GETcolorTEXT(IDX, LCD.LCDobject[IDX].COLOR_TXT);
          // Text colour precedence: configured or value-driven colour, then COLOR_BACK_HIGHLITE
          // while highlighted, then COLOR_ON for any valid nonzero value. Each goes through
          // GETcolorTEXT, so with the TEXT bit set in OBJ_COLOR_BY_DMX all three become SHOW_VALUE
          // once data is valid.
          if ((LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_HIGHLITE) > 0)
            colorText7 = LCDobjects.GETcolorTEXT(IDX, LCD.LCDobject[IDX].COLOR_BACK_HIGHLITE);
          if ((LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_SHOW_VALID) != 0 && LCD.LCDobject[IDX].SHOW_VALUE != 0)
            colorText7 = LCDobjects.GETcolorTEXT(IDX, LCD.LCDobject[IDX].COLOR_ON);
          LCD.DRAWtextTOobject(IDX, LCD.LCDobject[IDX].OBJ_TEXT, colorText7, LCD.LCDobject[IDX].MIN_VALUE, 0, 10, 10, true);
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.LCD_PAGESELECT:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.LCD_PAGESELECTx2:
          // Page selectors ignore flags and SHOW_VALUE and always draw with their configured
          // colours.
          LCD.LCDobject[IDX].fntDEFAULT = 1;
          LCD.DRAW_OBJECT_RECTANGLES(IDX, LCD.LCDobject[IDX].COLOR_BACK_NORMAL, LCD.LCDobject[IDX].COLOR_BACK_HIGHLITE, true);
          LCD.DRAWtextTOobject(IDX, LCD.LCDobject[IDX].OBJ_TEXT, LCD.LCDobject[IDX].COLOR_TXT, LCD.LCDobject[IDX].MIN_VALUE, 0, 10, 10, true);
          break;
      }
      // Cleared on every call, including objects that match no case; the touch and data handlers
      // set it again when state changes.
      LCD.LCDobject[IDX].REDRAW = false;
    }

    /// <summary>
    /// Handles a press on one object. Masters with sub-objects are skipped so only their
    /// sub-objects react. Editing subs (fields, plus/minus, toggles, save) work on sibling state
    /// through MASTER_ID; every other type is dispatched on the kind bits of CONTROL_CHANNEL and
    /// queues a SET, or a GET for page objects, usually followed by REDRAW.
    /// </summary>
    public static void LCDobject_TOUCH(int IDX) {
      if (LCD.LCDobject[IDX].HAS_SUBOBJECTS)
        return;
      switch (LCD.LCDobject[IDX].OBJECT_TYPE) {
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_TAG:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_MONAT:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_JAHR:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_STUNDE:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_MINUTE:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_WOCHENTAG:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_STUNDE:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MINUTE:
          // Clears the highlight on all siblings first, this one included, then sets it here,
          // leaving this as the single highlighted field that plus and minus will change.
          LCDobjects.RESET_ALL_SUB_HIGHLITES(IDX);
          LCD.LCDobject[IDX].OBJ_FLAGS |= LCD.FLAG_HIGHLITE;
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_PLUS:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_PLUS:
          // MASTER_ID is passed, not IDX: the step applies to whichever sibling field is
          // highlighted, not to the plus or minus button itself.
          LCDobjects.SYSTEM_TIME_ADD_SUB(LCD.LCDobject[IDX].MASTER_ID, true);
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_MINUS:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MINUS:
          LCDobjects.SYSTEM_TIME_ADD_SUB(LCD.LCDobject[IDX].MASTER_ID, false);
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_SAVE:
          // A save press only acts while the button is armed (SHOW_VALUE above zero after an
          // edit); otherwise it is ignored.
          if (LCD.LCDobject[IDX].SHOW_VALUE <= 0)
            break;
          // Starts empty; TRANSFER_SUBS_TO_RTC resizes it to 9 bytes and fills it, all 9 are sent
          // to RTCTIME, and the button is then disarmed and repainted as off.
          byte[] RTCdata = new byte[0];
          LCDobjects.TRANSFER_SUBS_TO_RTC(LCD.LCDobject[IDX].MASTER_ID, ref RTCdata);
          CUE_SENDING.CUE.ADD_CUE_ELEMENT(CUE_SENDING._GET_SET.SET, (ushort) DMXface_CONTROLLER.ObjectNr.RTCTIME, RTCdata, 9, 0);
          LCD.LCDobject[IDX].SHOW_VALUE = 0;
          LCD.LCDobject[IDX].REDRAW = true;
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_SOMMERZEIT:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_AKTIV:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MO:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_DI:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MI:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_DO:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_FR:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_SA:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_SO:
          // Toggles strictly between 0 and 1 and arms the save button, because these flags reach
          // the controller only through a save.
          if (LCD.LCDobject[IDX].SHOW_VALUE > 0)
            LCD.LCDobject[IDX].SHOW_VALUE = 0;
          else
            LCD.LCDobject[IDX].SHOW_VALUE = 1;
          LCD.LCDobject[IDX].REDRAW = true;
          LCDobjects.SYSTEM_TIME_SAVE_BUTTON(LCD.LCDobject[IDX].MASTER_ID);
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_SAVE:
          if (LCD.LCDobject[IDX].SHOW_VALUE <= 0)
            break;
          // Ten bytes are allocated but only the first 8 are sent, and
          // TRANSFER_SUBS_TO_TRIGGERTIME fills bytes 0 to 7. The SET goes to the master's
          // CONTROL_CHANNEL copied into this sub, with the same _TRIG_TIME type used for the read.
          byte[] TRIGGER_DATA = new byte[10];
          LCDobjects.TRANSFER_SUBS_TO_TRIGGERTIME(LCD.LCDobject[IDX].MASTER_ID, ref TRIGGER_DATA);
          CUE_SENDING.CUE.ADD_CUE_ELEMENT(CUE_SENDING._GET_SET.SET, LCD.LCDobject[IDX].CONTROL_CHANNEL, TRIGGER_DATA, 8, (byte) DMXface_CONTROLLER.Dtype._TRIG_TIME);
          LCD.LCDobject[IDX].SHOW_VALUE = 0;
          LCD.LCDobject[IDX].REDRAW = true;
          break;
        default:
          // Masked to the top four bits as in LCDobject_TIMER_REQUEST, but on CONTROL_CHANNEL,
          // since the channel an object writes to can differ from the one it shows.
          switch ((DMXface_CONTROLLER.ObjectNr) (LCD.LCDobject[IDX].CONTROL_CHANNEL & 0xF000)) {
            case DMXface_CONTROLLER.ObjectNr.SCENE:
              // A scene fader sends the level taken from the touch position and marks its value
              // valid at once; any other scene object sends an empty SET as a trigger.
              if (LCD.LCDobject[IDX].OBJECT_TYPE == DMXface_CONTROLLER._LCD_OBJECTtypes.FADER) {
                LCD.LCDobject[IDX].OBJ_FLAGS |= LCD.FLAG_SHOW_VALID;
                LCD.LCDobject[IDX].SHOW_VALUE = LCD.FADER_POStoVALUE(IDX);
                CUE_SENDING.CUE.ADD_CUE_ELEMENT(CUE_SENDING._GET_SET.SET, LCD.LCDobject[IDX].CONTROL_CHANNEL, new byte[] { LCD.LCDobject[IDX].SHOW_VALUE }, 1, 0);
                LCD.LCDobject[IDX].REDRAW = true;
                break;
              }
              CUE_SENDING.CUE.ADD_CUE_ELEMENT(CUE_SENDING._GET_SET.SET, LCD.LCDobject[IDX].CONTROL_CHANNEL, new byte[0], 0, 0);
              LCD.LCDobject[IDX].REDRAW = true;
              break;
            case DMXface_CONTROLLER.ObjectNr.PROGRAM:
              CUE_SENDING.CUE.ADD_CUE_ELEMENT(CUE_SENDING._GET_SET.SET, LCD.LCDobject[IDX].CONTROL_CHANNEL, new byte[0], 0, 0);
              LCD.LCDobject[IDX].REDRAW = true;
              break;
            case DMXface_CONTROLLER.ObjectNr.DMXOUT:
              if (LCD.LCDobject[IDX].OBJECT_TYPE == DMXface_CONTROLLER._LCD_OBJECTtypes.FADER) {
                // The bar is redrawn here directly instead of through REDRAW, and FLAG_SHOW_VALID
                // stays as it was until LCDobject_NEWDATA sets it.
                LCD.LCDobject[IDX].SHOW_VALUE = LCD.FADER_POStoVALUE(IDX);
                CUE_SENDING.CUE.ADD_CUE_ELEMENT(CUE_SENDING._GET_SET.SET, LCD.LCDobject[IDX].CONTROL_CHANNEL, new byte[] { LCD.LCDobject[IDX].SHOW_VALUE }, 1, 0);
                LCD.DRAW_FADER_BALKEN(IDX);
                break;
              }
              if (LCD.LCDobject[IDX].OBJECT_TYPE == DMXface_CONTROLLER._LCD_OBJECTtypes.COLOR_PAD) {
                byte[] RGB = new byte[3];
                // COLORPADtoVALUE fills three bytes from the touch position, sent as one SET of
                // length 3 to CONTROL_CHANNEL.
                LCD.COLORPADtoVALUE(IDX, ref RGB);
                CUE_SENDING.CUE.ADD_CUE_ELEMENT(CUE_SENDING._GET_SET.SET, LCD.LCDobject[IDX].CONTROL_CHANNEL, RGB, 3, 0);
                LCD.LCDobject[IDX].REDRAW = true;
                break;
              }
              if (LCD.LCDobject[IDX].OBJECT_TYPE == DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_DMX_DOWN || LCD.LCDobject[IDX].OBJECT_TYPE == DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_DMX_UP || LCD.LCDobject[IDX].OBJECT_TYPE == DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_DMX_STOP) {
                // Strip values: down sends MAX_VALUE / 2, up sends MAX_VALUE and stop keeps the
                // array's initial 0, so MAX_VALUE 255 gives 127, 255 and 0. The value is copied to
                // the master and all siblings before sending, so the three buttons redraw
                // consistently without waiting for a reply.
                byte[] DMX_VALUE = new byte[1];
                if (LCD.LCDobject[IDX].OBJECT_TYPE == DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_DMX_DOWN)
                  DMX_VALUE[0] = (byte) (LCD.LCDobject[IDX].MAX_VALUE / 2);
                if (LCD.LCDobject[IDX].OBJECT_TYPE == DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_DMX_UP)
                  DMX_VALUE[0] = LCD.LCDobject[IDX].MAX_VALUE;
                LCD.LCDobject[IDX].SHOW_VALUE = DMX_VALUE[0];
                LCDobjects.TRANSFER_SHOWVALUE_TO_ALL_SUBS(IDX);
                LCD.LCDobject[IDX].REDRAW = true;
                CUE_SENDING.CUE.ADD_CUE_ELEMENT(CUE_SENDING._GET_SET.SET, LCD.LCDobject[IDX].CONTROL_CHANNEL, DMX_VALUE, 1, 0);
                break;
              }
              // Any other DMXOUT object toggles: a value of 0 sends MAX_VALUE, any nonzero value
              // sends 0. With MAX_VALUE 200 successive presses give 200, 0, 200; a MAX_VALUE of 0
              // makes every press send 0.
              byte[] ONOFF_VALUE = new byte[1];
              if (LCD.LCDobject[IDX].SHOW_VALUE <= 0)
                ONOFF_VALUE[0] = LCD.LCDobject[IDX].MAX_VALUE;
              else
                ONOFF_VALUE[0] = 0;
              LCD.LCDobject[IDX].SHOW_VALUE = ONOFF_VALUE[0];
              LCD.LCDobject[IDX].OBJ_FLAGS |= LCD.FLAG_SHOW_VALID;
              CUE_SENDING.CUE.ADD_CUE_ELEMENT(CUE_SENDING._GET_SET.SET, LCD.LCDobject[IDX].CONTROL_CHANNEL, ONOFF_VALUE, 1, 0);
              LCD.LCDobject[IDX].REDRAW = true;
              break;
            case DMXface_CONTROLLER.ObjectNr.OUTPORT:
              // XOR with 1 flips only bit 0: 0 becomes 1 and 1 becomes 0, while a received 2 would
              // become 3 and still read as on.
              LCD.LCDobject[IDX].SHOW_VALUE ^= 1;
              LCD.LCDobject[IDX].OBJ_FLAGS |= LCD.FLAG_SHOW_VALID;
              CUE_SENDING.CUE.ADD_CUE_ELEMENT(CUE_SENDING._GET_SET.SET, LCD.LCDobject[IDX].CONTROL_CHANNEL, new byte[] { LCD.LCDobject[IDX].SHOW_VALUE }, 1, 0);
              LCD.LCDobject[IDX].REDRAW = true;
              break;
            case DMXface_CONTROLLER.ObjectNr.INPORT:
              // Input channels get a momentary 1 on press; LCDobject_UNTOUCH sends the matching 0
              // on release.
              CUE_SENDING.CUE.ADD_CUE_ELEMENT(CUE_SENDING._GET_SET.SET, LCD.LCDobject[IDX].CONTROL_CHANNEL, new byte[] { 1 }, 1, 0);
              LCD.LCDobject[IDX].REDRAW = true;
              break;
            case DMXface_CONTROLLER.ObjectNr.LCDPAGE:
              // Page objects ask with a GET instead of writing, and nothing is redrawn here.
              CUE_SENDING.CUE.ADD_CUE_ELEMENT(CUE_SENDING._GET_SET.GET, LCD.LCDobject[IDX].CONTROL_CHANNEL, new byte[0], 0, 0);
              break;
          }
          break;
      }
    }

    /// <summary>
    /// Handles drags, acting only while FLAG_TOUCHED is set; LCDobject_UNTOUCH clears it, so moves
    /// after release are ignored. Each move sends a fresh value, so one drag can queue many SETs.
    /// </summary>
    public static void LCDobject_MOVE(int IDX) {
      switch (LCD.LCDobject[IDX].OBJECT_TYPE) {
        case DMXface_CONTROLLER._LCD_OBJECTtypes.FADER:
          if ((LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_TOUCHED) == 0)
            break;
          LCD.LCDobject[IDX].SHOW_VALUE = LCD.FADER_POStoVALUE(IDX);
          // Fader drags ask for the channel's text in return, unlike the single touch.
          CUE_SENDING.CUE.ADD_CUE_ELEMENT(CUE_SENDING._GET_SET.SET, LCD.LCDobject[IDX].CONTROL_CHANNEL, new byte[] { LCD.LCDobject[IDX].SHOW_VALUE }, 1, (byte) DMXface_CONTROLLER.Dtype._DATA_TEXTRETURN);
          LCD.DRAW_FADER_BALKEN(IDX);
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.COLOR_PAD:
          if ((LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_TOUCHED) == 0)
            break;
          byte[] RGB = new byte[3];
          LCD.COLORPADtoVALUE(IDX, ref RGB);
          // Colour pad drags send the colour on every move but do not set REDRAW, so the frame is
          // not repainted during the drag.
          CUE_SENDING.CUE.ADD_CUE_ELEMENT(CUE_SENDING._GET_SET.SET, LCD.LCDobject[IDX].CONTROL_CHANNEL, RGB, 3, 0);
          break;
      }
    }

    /// <summary>
    /// Handles release. Time fields are skipped so their highlight survives, since it marks the
    /// field plus and minus will change. Other objects react only if they were touched, and lose
    /// both the touched and the highlight flag at once.
    /// </summary>
    public static void LCDobject_UNTOUCH(int IDX) {
      switch (LCD.LCDobject[IDX].OBJECT_TYPE) {
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_TAG:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_MONAT:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_JAHR:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_STUNDE:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_MINUTE:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_WOCHENTAG:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_STUNDE:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MINUTE:
          break;
        default:
          if ((LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_TOUCHED) <= 0)
            break;
          // The two flags are added before complementing, which equals OR only while they are
          // distinct single bits; overlapping values would clear other bits.
          LCD.LCDobject[IDX].OBJ_FLAGS &= (byte) ~(LCD.FLAG_TOUCHED + LCD.FLAG_HIGHLITE);
          switch ((DMXface_CONTROLLER.ObjectNr) (LCD.LCDobject[IDX].CONTROL_CHANNEL & 0xF000)) {
            // Releases the momentary 0x8000 contact by sending 0.
            case DMXface_CONTROLLER.ObjectNr.INPORT:
              CUE_SENDING.CUE.ADD_CUE_ELEMENT(CUE_SENDING._GET_SET.SET, LCD.LCDobject[IDX].CONTROL_CHANNEL, new byte[] { 0 }, 1, 0);
              LCD.LCDobject[IDX].REDRAW = true;
              break;
            case DMXface_CONTROLLER.ObjectNr.LCDPAGE:
              break;
            default:
              LCD.LCDobject[IDX].REDRAW = true;
              break;
          }
          break;
      }
    }

    /// <summary>
    /// Applies a reply from the controller to one object. VALUE01 feeds buttons, VALUE feeds
    /// labels, faders and the strip, and DATA carries text, clock or trigger bytes. Most cases
    /// reload OBJ_TIMER, postponing the next poll in LCDobject_TIMER_REQUEST, and REDRAW is set
    /// only when something visible changed or no valid value was shown yet.
    /// </summary>
    public static void LCDobject_NEWDATA(int IDX, byte VALUE01, byte VALUE, ref byte[] DATA) {
      switch (LCD.LCDobject[IDX].OBJECT_TYPE) {
        case DMXface_CONTROLLER._LCD_OBJECTtypes.BIG_LABEL:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.MEDIUM_LABEL:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SMALL_LABEL:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUPERBIG_LABEL:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.BUTTON_FULL_TEXT:
          // An empty payload leaves labels untouched, including their timer, so they stay due for
          // the next poll.
          if (DATA.Length == 0)
            break;
          LCD.LCDobject[IDX].OBJ_TIMER = LCD.OBJ_REFRESH_TIME;
          // The first OBJ_TEXT_LEN characters are kept as a fixed label and the received bytes,
          // decoded with Encoding.Default, replace the rest. Example: text "Temp 21" with length 5
          // and payload "22" becomes "Temp 22". OBJ_TEXT_LEN must not exceed the current text
          // length, or Substring throws ArgumentOutOfRangeException.
          string newText = LCD.LCDobject[IDX].OBJ_TEXT.Substring(0, LCD.LCDobject[IDX].OBJ_TEXT_LEN) + Encoding.Default.GetString(DATA);
          // Reads as: go on when the text changed or the value was not yet valid, and skip only
          // when the text is unchanged and already valid, so a change in VALUE alone does not
          // update SHOW_VALUE.
          if (!(newText != LCD.LCDobject[IDX].OBJ_TEXT | (LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_SHOW_VALID) == 0))
            break;
          LCD.LCDobject[IDX].OBJ_TEXT = newText;
          LCD.LCDobject[IDX].SHOW_VALUE = VALUE;
          LCD.LCDobject[IDX].OBJ_FLAGS |= LCD.FLAG_SHOW_VALID;
          LCD.LCDobject[IDX].REDRAW = true;
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.BUTTON_STANDARD:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.BUTTON_FULL:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.BUTTON_LED_LEFT:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.BUTTON_1x2_LED:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.BUTTON_2x1_LED:
          LCD.LCDobject[IDX].OBJ_TIMER = LCD.OBJ_REFRESH_TIME;
          // Buttons take VALUE01 and redraw only when it differs from the shown value or nothing
          // valid was shown yet.
          if (LCD.LCDobject[IDX].SHOW_VALUE == VALUE01 & (LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_SHOW_VALID) != 0)
            break;
          LCD.LCDobject[IDX].SHOW_VALUE = VALUE01;
          LCD.LCDobject[IDX].OBJ_FLAGS |= LCD.FLAG_SHOW_VALID;
          LCD.LCDobject[IDX].REDRAW = true;
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.FADER:
          LCD.LCDobject[IDX].OBJ_TIMER = LCD.OBJ_REFRESH_TIME;
          // No empty-payload check here: an empty DATA cuts the text down to its fixed label.
          string newText1 = LCD.LCDobject[IDX].OBJ_TEXT.Substring(0, LCD.LCDobject[IDX].OBJ_TEXT_LEN) + Encoding.Default.GetString(DATA);
          if (!(newText1 != LCD.LCDobject[IDX].OBJ_TEXT | (LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_SHOW_VALID) == 0))
            break;
          LCD.LCDobject[IDX].OBJ_TEXT = newText1;
          LCD.LCDobject[IDX].SHOW_VALUE = VALUE;
          LCD.LCDobject[IDX].OBJ_FLAGS |= LCD.FLAG_SHOW_VALID;
          LCD.LCDobject[IDX].REDRAW = true;
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_DMX_UP:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_DMX_DOWN:
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_DMX_STOP:
          LCD.LCDobject[IDX].OBJ_TIMER = LCD.OBJ_REFRESH_TIME;
          if (LCD.LCDobject[IDX].SHOW_VALUE == VALUE && (LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_SHOW_VALID) != 0)
            break;
          LCD.LCDobject[IDX].SHOW_VALUE = VALUE;
          LCD.LCDobject[IDX].OBJ_FLAGS |= LCD.FLAG_SHOW_VALID;
          LCD.LCDobject[IDX].REDRAW = true;
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SYSTEM_TIME_SET:
          LCDobjects.TRANSFER_RTC_TO_SUBS(IDX, ref DATA);
          // After each clock reply the master's countdown starts at 100 times OBJ_REFRESH_TIME
          // instead of one period.
          LCD.LCDobject[IDX].OBJ_TIMER = LCD.OBJ_REFRESH_TIME * 100;
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.TIMER_ADJUST:
          // Timer replies only update the sub-objects; the master's OBJ_TIMER is not reloaded in
          // this case.
          LCDobjects.TRANSFER_TRIGGERTIME_TO_SUBS(IDX, ref DATA);
          break;
      }
    }

    /// <summary>
    /// Builds the sub-objects of composite widgets. Each one takes a free slot from
    /// LCD.GETfreeLCDobject, starts as a copy of the master (which links it and marks the master as
    /// having subs), then gets its own type, text and rectangle as percentages of the master's
    /// area. When no slot is free the remaining subs are skipped, leaving the widget with those
    /// created so far.
    /// </summary>
    public static void LCDobject_SUBobjectSETUP(int IDX) {
      switch (LCD.LCDobject[IDX].OBJECT_TYPE) {
        case DMXface_CONTROLLER._LCD_OBJECTtypes.TIMER_ADJUST:
          int free1 = LCD.GETfreeLCDobject();
          if (free1 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free1);
          // Timer editor layout: Save and Aktiv in the top row, seven day toggles at 25 % height
          // whose widths 15 + 14 × 5 + 15 add up to 100 %, and hour, minute, minus and plus at 70
          // %. The buttons keep the master's OBJ_TEXT_LEN, while the hour and minute fields set it
          // to 0.
          LCD.LCDobject[free1].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_SAVE;
          LCD.LCDobject[free1].OBJ_TEXT = "Save";
          LCDobjects.SET_OBJ_POSITION_PROZENT(free1, 75, 2, 20, 20);
          int free2 = LCD.GETfreeLCDobject();
          if (free2 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free2);
          LCD.LCDobject[free2].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_AKTIV;
          LCD.LCDobject[free2].OBJ_TEXT = "Aktiv";
          LCDobjects.SET_OBJ_POSITION_PROZENT(free2, 50, 2, 20, 20);
          int free3 = LCD.GETfreeLCDobject();
          if (free3 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free3);
          LCD.LCDobject[free3].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MO;
          LCD.LCDobject[free3].OBJ_TEXT = "MO";
          LCDobjects.SET_OBJ_POSITION_PROZENT(free3, 0, 25, 15, 25);
          int free4 = LCD.GETfreeLCDobject();
          if (free4 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free4);
          LCD.LCDobject[free4].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_DI;
          LCD.LCDobject[free4].OBJ_TEXT = "DI";
          LCDobjects.SET_OBJ_POSITION_PROZENT(free4, 15, 25, 14, 25);
          int free5 = LCD.GETfreeLCDobject();
          if (free5 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free5);
          LCD.LCDobject[free5].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MI;
          LCD.LCDobject[free5].OBJ_TEXT = "MI";
          LCDobjects.SET_OBJ_POSITION_PROZENT(free5, 29, 25, 14, 25);
          int free6 = LCD.GETfreeLCDobject();
          if (free6 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free6);
          LCD.LCDobject[free6].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_DO;
          LCD.LCDobject[free6].OBJ_TEXT = "DO";
          LCDobjects.SET_OBJ_POSITION_PROZENT(free6, 43, 25, 14, 25);
          int free7 = LCD.GETfreeLCDobject();
          if (free7 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free7);
          LCD.LCDobject[free7].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_FR;
          LCD.LCDobject[free7].OBJ_TEXT = "FR";
          LCDobjects.SET_OBJ_POSITION_PROZENT(free7, 57, 25, 14, 25);
          int free8 = LCD.GETfreeLCDobject();
          if (free8 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free8);
          LCD.LCDobject[free8].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_SA;
          LCD.LCDobject[free8].OBJ_TEXT = "SA";
          LCDobjects.SET_OBJ_POSITION_PROZENT(free8, 71, 25, 14, 25);
          int free9 = LCD.GETfreeLCDobject();
          if (free9 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free9);
          LCD.LCDobject[free9].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_SO;
          LCD.LCDobject[free9].OBJ_TEXT = "SO";
          LCDobjects.SET_OBJ_POSITION_PROZENT(free9, 85, 25, 15, 25);
          int free10 = LCD.GETfreeLCDobject();
          if (free10 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free10);
          LCD.LCDobject[free10].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_STUNDE;
          // "--" shows until a reply or an edit arrives; TEXT_PADDED then replaces it with the
          // number, followed by an "h" or "m" suffix.
          LCD.LCDobject[free10].OBJ_TEXT = "--";
          LCD.LCDobject[free10].OBJ_TEXT_LEN = 0;
          LCDobjects.SET_OBJ_POSITION_PROZENT(free10, 5, 70, 17, 20);
          int free11 = LCD.GETfreeLCDobject();
          if (free11 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free11);
          LCD.LCDobject[free11].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MINUTE;
          LCD.LCDobject[free11].OBJ_TEXT = "--";
          LCD.LCDobject[free11].OBJ_TEXT_LEN = 0;
          LCDobjects.SET_OBJ_POSITION_PROZENT(free11, 24, 70, 17, 20);
          int free12 = LCD.GETfreeLCDobject();
          if (free12 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free12);
          LCD.LCDobject[free12].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MINUS;
          LCD.LCDobject[free12].OBJ_TEXT = "-";
          LCDobjects.SET_OBJ_POSITION_PROZENT(free12, 45, 70, 25, 20);
          int free13 = LCD.GETfreeLCDobject();
          if (free13 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free13);
          LCD.LCDobject[free13].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_PLUS;
          LCD.LCDobject[free13].OBJ_TEXT = "+";
          LCDobjects.SET_OBJ_POSITION_PROZENT(free13, 73, 70, 25, 20);
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.SYSTEM_TIME_SET:
          int free14 = LCD.GETfreeLCDobject();
          if (free14 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free14);
          // Clock editor layout: Save top right, six fields in one row at 47 % height, then the
          // auto flag, minus and plus at 70 %. Every sub here sets OBJ_TEXT_LEN, to its text
          // length or to 0 for the fields.
          LCD.LCDobject[free14].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_SAVE;
          LCD.LCDobject[free14].OBJ_TEXT = "Save";
          LCD.LCDobject[free14].OBJ_TEXT_LEN = 4;
          LCDobjects.SET_OBJ_POSITION_PROZENT(free14, 75, 2, 20, 20);
          int free15 = LCD.GETfreeLCDobject();
          if (free15 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free15);
          LCD.LCDobject[free15].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_TAG;
          LCD.LCDobject[free15].OBJ_TEXT = "--";
          LCD.LCDobject[free15].OBJ_TEXT_LEN = 0;
          LCDobjects.SET_OBJ_POSITION_PROZENT(free15, 5, 47, 13, 20);
          int free16 = LCD.GETfreeLCDobject();
          if (free16 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free16);
          LCD.LCDobject[free16].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_MONAT;
          LCD.LCDobject[free16].OBJ_TEXT = "--";
          LCD.LCDobject[free16].OBJ_TEXT_LEN = 0;
          LCDobjects.SET_OBJ_POSITION_PROZENT(free16, 20, 47, 13, 20);
          int free17 = LCD.GETfreeLCDobject();
          if (free17 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free17);
          LCD.LCDobject[free17].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_JAHR;
          LCD.LCDobject[free17].OBJ_TEXT = "--";
          LCD.LCDobject[free17].OBJ_TEXT_LEN = 0;
          LCDobjects.SET_OBJ_POSITION_PROZENT(free17, 35, 47, 13, 20);
          int free18 = LCD.GETfreeLCDobject();
          if (free18 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free18);
          LCD.LCDobject[free18].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_STUNDE;
          LCD.LCDobject[free18].OBJ_TEXT = "--";
          LCD.LCDobject[free18].OBJ_TEXT_LEN = 0;
          LCDobjects.SET_OBJ_POSITION_PROZENT(free18, 47, 47, 13, 20);
          int free19 = LCD.GETfreeLCDobject();
          if (free19 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free19);
          LCD.LCDobject[free19].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_MINUTE;
          LCD.LCDobject[free19].OBJ_TEXT = "--";
          LCD.LCDobject[free19].OBJ_TEXT_LEN = 0;
          LCDobjects.SET_OBJ_POSITION_PROZENT(free19, 59, 47, 13, 20);
          int free20 = LCD.GETfreeLCDobject();
          if (free20 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free20);
          LCD.LCDobject[free20].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_WOCHENTAG;
          LCD.LCDobject[free20].OBJ_TEXT = "--";
          LCD.LCDobject[free20].OBJ_TEXT_LEN = 0;
          LCDobjects.SET_OBJ_POSITION_PROZENT(free20, 80, 47, 13, 20);
          int free21 = LCD.GETfreeLCDobject();
          if (free21 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free21);
          LCD.LCDobject[free21].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_SOMMERZEIT;
          LCD.LCDobject[free21].OBJ_TEXT = "S-Zeit Auto";
          LCD.LCDobject[free21].OBJ_TEXT_LEN = 11;
          LCDobjects.SET_OBJ_POSITION_PROZENT(free21, 3, 70, 25, 20);
          int free22 = LCD.GETfreeLCDobject();
          if (free22 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free22);
          LCD.LCDobject[free22].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_MINUS;
          LCD.LCDobject[free22].OBJ_TEXT = "-";
          LCD.LCDobject[free22].OBJ_TEXT_LEN = 1;
          LCDobjects.SET_OBJ_POSITION_PROZENT(free22, 45, 70, 25, 20);
          int free23 = LCD.GETfreeLCDobject();
          if (free23 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free23);
          LCD.LCDobject[free23].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_PLUS;
          LCD.LCDobject[free23].OBJ_TEXT = "+";
          LCD.LCDobject[free23].OBJ_TEXT_LEN = 1;
          LCDobjects.SET_OBJ_POSITION_PROZENT(free23, 73, 70, 25, 20);
          break;
        case DMXface_CONTROLLER._LCD_OBJECTtypes.DMX_DOWN_STOP_UP:
          int free24 = LCD.GETfreeLCDobject();
          if (free24 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free24);
          // Strip layout over the full height: down at 0 to 25 %, stop at 26 to 74 %, up at 75 to
          // 100 %. Stop keeps the master's text and text length.
          LCD.LCDobject[free24].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_DMX_DOWN;
          LCD.LCDobject[free24].OBJ_TEXT = "Ab";
          LCD.LCDobject[free24].OBJ_TEXT_LEN = 2;
          LCDobjects.SET_OBJ_POSITION_PROZENT(free24, 0, 0, 25, 100);
          int free25 = LCD.GETfreeLCDobject();
          if (free25 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free25);
          LCD.LCDobject[free25].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_DMX_STOP;
          LCDobjects.SET_OBJ_POSITION_PROZENT(free25, 26, 0, 48, 100);
          int free26 = LCD.GETfreeLCDobject();
          if (free26 < 0)
            break;
          LCDobjects.LCDobject_COPY(IDX, free26);
          LCD.LCDobject[free26].OBJECT_TYPE = DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_DMX_UP;
          LCDobjects.SET_OBJ_POSITION_PROZENT(free26, 75, 0, 25, 100);
          LCD.LCDobject[free26].OBJ_TEXT = "Auf";
          LCD.LCDobject[free26].OBJ_TEXT_LEN = 3;
          break;
      }
    }

    /// <summary>
    /// Places a freshly copied sub-object inside the rectangle it inherited: the start moves by POS
    /// percent of the width or height and the end lies SIZE percent beyond the new start, with
    /// integer division truncating. Example: inherited X 100..500 (width 400), POS_X 75 and SIZE_X
    /// 20 give 400..480. Width and height are taken before any edge moves, so both axes use the
    /// inherited size.
    /// </summary>
    private static void SET_OBJ_POSITION_PROZENT(
      int IDX,
      int POS_X,
      int POS_Y,
      int SIZE_X,
      int SIZE_Y) {
      int WIDTH = LCD.LCDobject[IDX].OBJ_END_X - LCD.LCDobject[IDX].OBJ_START_X;
      int HEIGHT = LCD.LCDobject[IDX].OBJ_END_Y - LCD.LCDobject[IDX].OBJ_START_Y;
      LCD.LCDobject[IDX].OBJ_START_X += WIDTH * POS_X / 100;
      LCD.LCDobject[IDX].OBJ_END_X = LCD.LCDobject[IDX].OBJ_START_X + WIDTH * SIZE_X / 100;
      LCD.LCDobject[IDX].OBJ_START_Y += HEIGHT * POS_Y / 100;
      LCD.LCDobject[IDX].OBJ_END_Y = LCD.LCDobject[IDX].OBJ_START_Y + HEIGHT * SIZE_Y / 100;
    }

    /// <summary>
    /// Clears the highlight and requests a redraw on every object sharing IDX's MASTER_ID, the
    /// selected sub included; the caller sets the highlight again afterwards.
    /// </summary>
    private static void RESET_ALL_SUB_HIGHLITES(int IDX) {
      for (int index = 0; index < LCD.LCDobject.Length; ++index) {
        if (LCD.LCDobject[index].MASTER_ID == LCD.LCDobject[IDX].MASTER_ID) {
          LCD.LCDobject[index].OBJ_FLAGS &= (byte) ~LCD.FLAG_HIGHLITE;
          LCD.LCDobject[index].REDRAW = true;
        }
      }
    }

    /// <summary>
    /// Steps the highlighted field of one editor: plus adds 5 to day, year, hour and minute and 1
    /// to month and weekday, minus always subtracts 1, and each field wraps at its range. Only the
    /// first highlighted sibling found is changed, then its text is rebuilt and the save button
    /// armed; with no field highlighted nothing happens.
    /// </summary>
    private static void SYSTEM_TIME_ADD_SUB(int MASTER_IDX, bool ADD) {
      for (int index = 0; index < LCD.LCDobject.Length; ++index) {
        if (LCD.LCDobject[index].MASTER_ID == MASTER_IDX && (LCD.LCDobject[index].OBJ_FLAGS & LCD.FLAG_HIGHLITE) > 0) {
          switch (LCD.LCDobject[index].OBJECT_TYPE) {
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_MONAT:
              if (ADD) {
                ++LCD.LCDobject[index].SHOW_VALUE;
                if (LCD.LCDobject[index].SHOW_VALUE > 12)
                  LCD.LCDobject[index].SHOW_VALUE = 1;
              } else {
                // SHOW_VALUE is a byte, so month 1 minus 1 gives 0 and is caught by the lower
                // test; for fields starting at 0, 0 minus 1 wraps to 255 and is caught by the
                // upper bound instead.
                --LCD.LCDobject[index].SHOW_VALUE;
                if (LCD.LCDobject[index].SHOW_VALUE < 1 || LCD.LCDobject[index].SHOW_VALUE > 12)
                  LCD.LCDobject[index].SHOW_VALUE = 12;
              }
              LCDobjects.TEXT_PADDED(index);
              LCD.LCDobject[index].REDRAW = true;
              LCDobjects.SYSTEM_TIME_SAVE_BUTTON(LCD.LCDobject[index].MASTER_ID);
              return;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_TAG:
              if (ADD) {
                // Plus wraps to the start, not by the overshoot: day 30 + 5 = 35 becomes 1, not 4.
                LCD.LCDobject[index].SHOW_VALUE += 5;
                if (LCD.LCDobject[index].SHOW_VALUE > 31)
                  LCD.LCDobject[index].SHOW_VALUE = 1;
              } else {
                --LCD.LCDobject[index].SHOW_VALUE;
                if (LCD.LCDobject[index].SHOW_VALUE < 1 || LCD.LCDobject[index].SHOW_VALUE > 31)
                  LCD.LCDobject[index].SHOW_VALUE = 31;
              }
              LCDobjects.TEXT_PADDED(index);
              LCD.LCDobject[index].REDRAW = true;
              LCDobjects.SYSTEM_TIME_SAVE_BUTTON(LCD.LCDobject[index].MASTER_ID);
              return;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_JAHR:
              if (ADD) {
                // Year holds two digits: 97 + 5 = 102 wraps to 0, and minus from 0 gives 255,
                // which the upper test turns into 99.
                LCD.LCDobject[index].SHOW_VALUE += 5;
                if (LCD.LCDobject[index].SHOW_VALUE > 99)
                  LCD.LCDobject[index].SHOW_VALUE = 0;
              } else {
                --LCD.LCDobject[index].SHOW_VALUE;
                if (LCD.LCDobject[index].SHOW_VALUE < 0 || LCD.LCDobject[index].SHOW_VALUE > 99)
                  LCD.LCDobject[index].SHOW_VALUE = 99;
              }
              LCDobjects.TEXT_PADDED(index);
              LCD.LCDobject[index].REDRAW = true;
              LCDobjects.SYSTEM_TIME_SAVE_BUTTON(LCD.LCDobject[index].MASTER_ID);
              return;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_MINUTE:
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MINUTE:
              if (ADD) {
                // Minute 57 + 5 = 62 becomes 0; minus from 0 wraps through 255 to 59.
                LCD.LCDobject[index].SHOW_VALUE += 5;
                if (LCD.LCDobject[index].SHOW_VALUE > 59)
                  LCD.LCDobject[index].SHOW_VALUE = 0;
              } else {
                --LCD.LCDobject[index].SHOW_VALUE;
                if (LCD.LCDobject[index].SHOW_VALUE < 0 || LCD.LCDobject[index].SHOW_VALUE > 59)
                  LCD.LCDobject[index].SHOW_VALUE = 59;
              }
              LCDobjects.TEXT_PADDED(index);
              // Timer fields carry a unit suffix after the padded digits, which
              // TRANSFER_TRIGGERTIME_TO_SUBS also adds on read, so the text looks the same after
              // an edit and after a reply.
              if (LCD.LCDobject[index].OBJECT_TYPE == DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MINUTE)
                LCD.LCDobject[index].OBJ_TEXT += "m";
              LCD.LCDobject[index].REDRAW = true;
              LCDobjects.SYSTEM_TIME_SAVE_BUTTON(LCD.LCDobject[index].MASTER_ID);
              return;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_STUNDE:
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_STUNDE:
              if (ADD) {
                LCD.LCDobject[index].SHOW_VALUE += 5;
                if (LCD.LCDobject[index].SHOW_VALUE > 23)
                  LCD.LCDobject[index].SHOW_VALUE = 0;
              } else {
                --LCD.LCDobject[index].SHOW_VALUE;
                if (LCD.LCDobject[index].SHOW_VALUE < 0 || LCD.LCDobject[index].SHOW_VALUE > 23)
                  LCD.LCDobject[index].SHOW_VALUE = 23;
              }
              LCDobjects.TEXT_PADDED(index);
              if (LCD.LCDobject[index].OBJECT_TYPE == DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_STUNDE)
                LCD.LCDobject[index].OBJ_TEXT += "h";
              LCD.LCDobject[index].REDRAW = true;
              LCDobjects.SYSTEM_TIME_SAVE_BUTTON(LCD.LCDobject[index].MASTER_ID);
              return;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_WOCHENTAG:
              if (ADD) {
                ++LCD.LCDobject[index].SHOW_VALUE;
                if (LCD.LCDobject[index].SHOW_VALUE > 7)
                  LCD.LCDobject[index].SHOW_VALUE = 1;
              } else {
                --LCD.LCDobject[index].SHOW_VALUE;
                if (LCD.LCDobject[index].SHOW_VALUE < 1 || LCD.LCDobject[index].SHOW_VALUE > 7)
                  LCD.LCDobject[index].SHOW_VALUE = 7;
              }
              // The weekday shows a label from Wochentage instead of a number; the wrap above
              // keeps the index between 1 and 7.
              LCD.LCDobject[index].OBJ_TEXT = LCDobjects.Wochentage[LCD.LCDobject[index].SHOW_VALUE];
              LCD.LCDobject[index].REDRAW = true;
              LCDobjects.SYSTEM_TIME_SAVE_BUTTON(LCD.LCDobject[index].MASTER_ID);
              return;
          }
        }
      }
    }

    /// <summary>
    /// Arms the first save sub-object of the given master, clock or timer: SHOW_VALUE 1 lets
    /// LCDobject_TOUCH accept a save and makes LCDobject_DRAW colour it with COLOR_BACK_NORMAL.
    /// </summary>
    private static void SYSTEM_TIME_SAVE_BUTTON(int MASTER_IDX) {
      for (int index = 0; index < LCD.LCDobject.Length; ++index) {
        if (LCD.LCDobject[index].MASTER_ID == MASTER_IDX) {
          switch (LCD.LCDobject[index].OBJECT_TYPE) {
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_SAVE:
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_SAVE:
              LCD.LCDobject[index].SHOW_VALUE = 1;
              LCD.LCDobject[index].REDRAW = true;
              return;
            default:
              continue;
          }
        }
      }
    }

    /// <summary>
    /// Fills a sub-object slot from its master: links it through MASTER_ID, marks the master as
    /// having subs, copies channels, colours, limits, text and rectangle, and clears the flags.
    /// BASE_INITIALIZED is set so LCDobject_DRAWBASE never fills or indents the sub. Every caller
    /// overwrites OBJECT_TYPE right after the copy.
    /// </summary>
    private static void LCDobject_COPY(int SOURCE_IDX, int DEST_IDX) {
      LCD.LCDobject[DEST_IDX].MASTER_ID = SOURCE_IDX;
      LCD.LCDobject[SOURCE_IDX].HAS_SUBOBJECTS = true;
      LCD.LCDobject[DEST_IDX].OBJ_FLAGS = 0;
      // Starts at a full refresh period, so a new sub does not poll on the first tick.
      LCD.LCDobject[DEST_IDX].OBJ_TIMER = LCD.OBJ_REFRESH_TIME;
      LCD.LCDobject[DEST_IDX].OBJECT_TYPE = LCD.LCDobject[SOURCE_IDX].OBJECT_TYPE;
      LCD.LCDobject[DEST_IDX].CONTROL_CHANNEL = LCD.LCDobject[SOURCE_IDX].CONTROL_CHANNEL;
      LCD.LCDobject[DEST_IDX].SHOW_CHANNEL = LCD.LCDobject[SOURCE_IDX].SHOW_CHANNEL;
      LCD.LCDobject[DEST_IDX].INVERT_SHOWVALUE = LCD.LCDobject[SOURCE_IDX].INVERT_SHOWVALUE;
      LCD.LCDobject[DEST_IDX].OBJ_COLOR_BY_DMX = LCD.LCDobject[SOURCE_IDX].OBJ_COLOR_BY_DMX;
      LCD.LCDobject[DEST_IDX].MIN_VALUE = LCD.LCDobject[SOURCE_IDX].MIN_VALUE;
      LCD.LCDobject[DEST_IDX].MAX_VALUE = LCD.LCDobject[SOURCE_IDX].MAX_VALUE;
      LCD.LCDobject[DEST_IDX].COLOR_BACK_HIGHLITE = LCD.LCDobject[SOURCE_IDX].COLOR_BACK_HIGHLITE;
      LCD.LCDobject[DEST_IDX].COLOR_BACK_NORMAL = LCD.LCDobject[SOURCE_IDX].COLOR_BACK_NORMAL;
      LCD.LCDobject[DEST_IDX].COLOR_BASE = LCD.LCDobject[SOURCE_IDX].COLOR_BASE;
      LCD.LCDobject[DEST_IDX].COLOR_OFF = LCD.LCDobject[SOURCE_IDX].COLOR_OFF;
      LCD.LCDobject[DEST_IDX].COLOR_ON = LCD.LCDobject[SOURCE_IDX].COLOR_ON;
      LCD.LCDobject[DEST_IDX].COLOR_TXT = LCD.LCDobject[SOURCE_IDX].COLOR_TXT;
      LCD.LCDobject[DEST_IDX].OBJ_COLOR_BY_DMX = LCD.LCDobject[SOURCE_IDX].OBJ_COLOR_BY_DMX;
      LCD.LCDobject[DEST_IDX].OBJ_TEXT = LCD.LCDobject[SOURCE_IDX].OBJ_TEXT;
      LCD.LCDobject[DEST_IDX].OBJ_TEXT_LEN = LCD.LCDobject[SOURCE_IDX].OBJ_TEXT_LEN;
      LCD.LCDobject[DEST_IDX].OBJ_START_X = LCD.LCDobject[SOURCE_IDX].OBJ_START_X;
      LCD.LCDobject[DEST_IDX].OBJ_START_Y = LCD.LCDobject[SOURCE_IDX].OBJ_START_Y;
      LCD.LCDobject[DEST_IDX].OBJ_END_X = LCD.LCDobject[SOURCE_IDX].OBJ_END_X;
      LCD.LCDobject[DEST_IDX].OBJ_END_Y = LCD.LCDobject[SOURCE_IDX].OBJ_END_Y;
      LCD.LCDobject[DEST_IDX].FX_COLOR = LCD.LCDobject[SOURCE_IDX].FX_COLOR;
      LCD.LCDobject[DEST_IDX].FX_AREA = LCD.LCDobject[SOURCE_IDX].FX_AREA;
      LCD.LCDobject[DEST_IDX].FX_BOTTOM = LCD.LCDobject[SOURCE_IDX].FX_BOTTOM;
      LCD.LCDobject[DEST_IDX].FX_TOP = LCD.LCDobject[SOURCE_IDX].FX_TOP;
      LCD.LCDobject[DEST_IDX].FX_RIGHT = LCD.LCDobject[SOURCE_IDX].FX_RIGHT;
      LCD.LCDobject[DEST_IDX].FX_LEFT = LCD.LCDobject[SOURCE_IDX].FX_LEFT;
      LCD.LCDobject[DEST_IDX].BASE_INITIALIZED = true;
    }

    /// <summary>
    /// Spreads one sub's value to its master and to every sibling, itself included, and marks the
    /// siblings for redraw; a negative MASTER_ID means a standalone object and nothing is shared.
    /// </summary>
    private static void TRANSFER_SHOWVALUE_TO_ALL_SUBS(int IDX_SUBOBJ) {
      int masterId = LCD.LCDobject[IDX_SUBOBJ].MASTER_ID;
      if (masterId < 0)
        return;
      LCD.LCDobject[masterId].SHOW_VALUE = LCD.LCDobject[IDX_SUBOBJ].SHOW_VALUE;
      for (int index = 0; index < LCD.LCDobject.Length; ++index) {
        if (LCD.LCDobject[index].MASTER_ID == masterId) {
          LCD.LCDobject[index].SHOW_VALUE = LCD.LCDobject[IDX_SUBOBJ].SHOW_VALUE;
          LCD.LCDobject[index].REDRAW = true;
        }
      }
    }

    /// <summary>
    /// Unpacks a clock record into the editor fields: byte 1 minute, 2 hour, 3 weekday, 4 day, 5
    /// month, 6 year, all but the weekday converted with RTC_HEX_TO_BYTE, and bit 0 of byte 8 as
    /// the auto flag. RTCdata needs at least 9 bytes, and byte 3 must be 0 to 7 because it indexes
    /// Wochentage directly.
    /// </summary>
    public static void TRANSFER_RTC_TO_SUBS(int MASTER_IDX, ref byte[] RTCdata) {
      for (int index = 0; index < LCD.LCDobject.Length; ++index) {
        if (LCD.LCDobject[index].MASTER_ID == MASTER_IDX) {
          switch (LCD.LCDobject[index].OBJECT_TYPE) {
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_TAG:
              LCD.LCDobject[index].SHOW_VALUE = MibeRix.SUPPORT.RTC_HEX_TO_BYTE(RTCdata[4]);
              LCDobjects.TEXT_PADDED(index);
              LCD.LCDobject[index].REDRAW = true;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_MONAT:
              LCD.LCDobject[index].SHOW_VALUE = MibeRix.SUPPORT.RTC_HEX_TO_BYTE(RTCdata[5]);
              LCDobjects.TEXT_PADDED(index);
              LCD.LCDobject[index].REDRAW = true;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_JAHR:
              LCD.LCDobject[index].SHOW_VALUE = MibeRix.SUPPORT.RTC_HEX_TO_BYTE(RTCdata[6]);
              LCDobjects.TEXT_PADDED(index);
              LCD.LCDobject[index].REDRAW = true;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_STUNDE:
              LCD.LCDobject[index].SHOW_VALUE = MibeRix.SUPPORT.RTC_HEX_TO_BYTE(RTCdata[2]);
              LCDobjects.TEXT_PADDED(index);
              LCD.LCDobject[index].REDRAW = true;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_MINUTE:
              LCD.LCDobject[index].SHOW_VALUE = MibeRix.SUPPORT.RTC_HEX_TO_BYTE(RTCdata[1]);
              LCDobjects.TEXT_PADDED(index);
              LCD.LCDobject[index].REDRAW = true;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_WOCHENTAG:
              LCD.LCDobject[index].SHOW_VALUE = RTCdata[3];
              LCD.LCDobject[index].OBJ_TEXT = LCDobjects.Wochentage[LCD.LCDobject[index].SHOW_VALUE];
              LCD.LCDobject[index].REDRAW = true;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_SOMMERZEIT:
              LCD.LCDobject[index].SHOW_VALUE = (byte) (RTCdata[8] & 1);
              LCD.LCDobject[index].REDRAW = true;
              break;
          }
        }
      }
    }

    /// <summary>
    /// Packs the editor fields into the same 9-byte layout that TRANSFER_RTC_TO_SUBS reads,
    /// converting with RTC_BYTE_TO_HEX. Array.Resize keeps existing content and zero-fills new
    /// bytes, and bytes 0 and 7 are cleared explicitly; a field without a sub-object leaves its
    /// byte as it was. The auto flag goes out as the raw 0 or 1 of the toggle.
    /// </summary>
    public static void TRANSFER_SUBS_TO_RTC(int MASTER_IDX, ref byte[] RTCdata) {
      Array.Resize(ref RTCdata, 9);
      RTCdata[0] = 0;
      RTCdata[7] = 0;
      for (int index = 0; index < LCD.LCDobject.Length; ++index) {
        if (LCD.LCDobject[index].MASTER_ID == MASTER_IDX) {
          switch (LCD.LCDobject[index].OBJECT_TYPE) {
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_TAG:
              RTCdata[4] = MibeRix.SUPPORT.RTC_BYTE_TO_HEX(LCD.LCDobject[index].SHOW_VALUE);
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_MONAT:
              RTCdata[5] = MibeRix.SUPPORT.RTC_BYTE_TO_HEX(LCD.LCDobject[index].SHOW_VALUE);
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_JAHR:
              RTCdata[6] = MibeRix.SUPPORT.RTC_BYTE_TO_HEX(LCD.LCDobject[index].SHOW_VALUE);
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_STUNDE:
              RTCdata[2] = MibeRix.SUPPORT.RTC_BYTE_TO_HEX(LCD.LCDobject[index].SHOW_VALUE);
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_MINUTE:
              RTCdata[1] = MibeRix.SUPPORT.RTC_BYTE_TO_HEX(LCD.LCDobject[index].SHOW_VALUE);
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_WOCHENTAG:
              RTCdata[3] = LCD.LCDobject[index].SHOW_VALUE;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_RTC_SOMMERZEIT:
              RTCdata[8] = LCD.LCDobject[index].SHOW_VALUE;
              break;
          }
        }
      }
    }

    /// <summary>
    /// Unpacks a trigger record into the timer editor. Sub-objects are found by matching
    /// CONTROL_CHANNEL with the master's rather than by MASTER_ID; the subs copy that channel, so
    /// they all match. Bit 7 of byte 0 drives the active toggle, bytes 2 and 3 give minute and hour
    /// with bit 7 masked off, and byte 4 holds one bit per day, so TRIGGER_DATA needs at least 5
    /// bytes.
    /// </summary>
    public static void TRANSFER_TRIGGERTIME_TO_SUBS(int MASTER_IDX, ref byte[] TRIGGER_DATA) {
      ushort controlChannel = LCD.LCDobject[MASTER_IDX].CONTROL_CHANNEL;
      for (int index = 0; index < LCD.LCDobject.Length; ++index) {
        if (LCD.LCDobject[index].CONTROL_CHANNEL == controlChannel) {
          switch (LCD.LCDobject[index].OBJECT_TYPE) {
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_AKTIV:
              LCD.LCDobject[index].SHOW_VALUE = 0;
              if ((TRIGGER_DATA[0] & 128) > 0)
                LCD.LCDobject[index].SHOW_VALUE = 1;
              LCD.LCDobject[index].REDRAW = true;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MINUTE:
              LCD.LCDobject[index].SHOW_VALUE = MibeRix.SUPPORT.RTC_HEX_TO_BYTE((byte) (TRIGGER_DATA[2] & 127));
              LCDobjects.TEXT_PADDED(index);
              LCD.LCDobject[index].OBJ_TEXT += "m";
              LCD.LCDobject[index].REDRAW = true;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_STUNDE:
              LCD.LCDobject[index].SHOW_VALUE = MibeRix.SUPPORT.RTC_HEX_TO_BYTE((byte) (TRIGGER_DATA[3] & 127));
              LCDobjects.TEXT_PADDED(index);
              LCD.LCDobject[index].OBJ_TEXT += "h";
              LCD.LCDobject[index].REDRAW = true;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MO:
              LCD.LCDobject[index].SHOW_VALUE = 0;
              // Day bits: Mo 1, Di 2, Mi 4, Do 8, Fr 16, Sa 32, So 64. While bit 7 of byte 4 is
              // clear, every day toggle shows on whatever the low bits hold, so 0 reads as all
              // days and 133 (128 + 4 + 1) as Mo and Mi only.
              if ((TRIGGER_DATA[4] & 128) == 0 || (TRIGGER_DATA[4] & 1) > 0)
                LCD.LCDobject[index].SHOW_VALUE = 1;
              else
                LCD.LCDobject[index].SHOW_VALUE = 0;
              LCD.LCDobject[index].REDRAW = true;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_DI:
              LCD.LCDobject[index].SHOW_VALUE = 0;
              if ((TRIGGER_DATA[4] & 128) == 0 || (TRIGGER_DATA[4] & 2) > 0)
                LCD.LCDobject[index].SHOW_VALUE = 1;
              else
                LCD.LCDobject[index].SHOW_VALUE = 0;
              LCD.LCDobject[index].REDRAW = true;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MI:
              LCD.LCDobject[index].SHOW_VALUE = 0;
              if ((TRIGGER_DATA[4] & 128) == 0 || (TRIGGER_DATA[4] & 4) > 0)
                LCD.LCDobject[index].SHOW_VALUE = 1;
              else
                LCD.LCDobject[index].SHOW_VALUE = 0;
              LCD.LCDobject[index].REDRAW = true;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_DO:
              LCD.LCDobject[index].SHOW_VALUE = 0;
              if ((TRIGGER_DATA[4] & 128) == 0 || (TRIGGER_DATA[4] & 8) > 0)
                LCD.LCDobject[index].SHOW_VALUE = 1;
              else
                LCD.LCDobject[index].SHOW_VALUE = 0;
              LCD.LCDobject[index].REDRAW = true;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_FR:
              LCD.LCDobject[index].SHOW_VALUE = 0;
              if ((TRIGGER_DATA[4] & 128) == 0 || (TRIGGER_DATA[4] & 16) > 0)
                LCD.LCDobject[index].SHOW_VALUE = 1;
              else
                LCD.LCDobject[index].SHOW_VALUE = 0;
              LCD.LCDobject[index].REDRAW = true;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_SA:
              LCD.LCDobject[index].SHOW_VALUE = 0;
              if ((TRIGGER_DATA[4] & 128) == 0 || (TRIGGER_DATA[4] & 32) > 0)
                LCD.LCDobject[index].SHOW_VALUE = 1;
              else
                LCD.LCDobject[index].SHOW_VALUE = 0;
              LCD.LCDobject[index].REDRAW = true;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_SO:
              LCD.LCDobject[index].SHOW_VALUE = 0;
              if ((TRIGGER_DATA[4] & 128) == 0 || (TRIGGER_DATA[4] & 64) > 0)
                LCD.LCDobject[index].SHOW_VALUE = 1;
              else
                LCD.LCDobject[index].SHOW_VALUE = 0;
              LCD.LCDobject[index].REDRAW = true;
              break;
          }
        }
      }
    }

    /// <summary>
    /// Fills bytes 0 to 7 of the record sent by the timer save: byte 1 is fixed at 128, bytes 4 to
    /// 7 start at zero, and minute and hour are converted with RTC_BYTE_TO_HEX plus 128. Bytes 0, 2
    /// and 3 keep their previous content if the matching sub is missing.
    /// </summary>
    public static void TRANSFER_SUBS_TO_TRIGGERTIME(int MASTER_IDX, ref byte[] DATA) {
      DATA[1] = 128;
      DATA[4] = 0;
      DATA[5] = 0;
      DATA[6] = 0;
      DATA[7] = 0;
      for (int index = 0; index < LCD.LCDobject.Length; ++index) {
        if (LCD.LCDobject[index].MASTER_ID == MASTER_IDX) {
          switch (LCD.LCDobject[index].OBJECT_TYPE) {
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_AKTIV:
              if (LCD.LCDobject[index].SHOW_VALUE > 0) {
                DATA[0] = 128;
                break;
              }
              DATA[0] = 0;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MINUTE:
              DATA[2] = (byte) (128 + MibeRix.SUPPORT.RTC_BYTE_TO_HEX(LCD.LCDobject[index].SHOW_VALUE));
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_STUNDE:
              DATA[3] = (byte) (128 + MibeRix.SUPPORT.RTC_BYTE_TO_HEX(LCD.LCDobject[index].SHOW_VALUE));
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MO:
              if (LCD.LCDobject[index].SHOW_VALUE <= 0)
                break;
              // Each selected day ORs in 128 plus its bit, 129 for Mo and 144 for Fr, so Mo and Fr
              // together give 145. With no day selected byte 4 stays 0, which
              // TRANSFER_TRIGGERTIME_TO_SUBS reads back as all days on.
              DATA[4] |= 129;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_DI:
              if (LCD.LCDobject[index].SHOW_VALUE <= 0)
                break;
              DATA[4] |= 130;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_MI:
              if (LCD.LCDobject[index].SHOW_VALUE <= 0)
                break;
              DATA[4] |= 132;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_DO:
              if (LCD.LCDobject[index].SHOW_VALUE <= 0)
                break;
              DATA[4] |= 136;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_FR:
              if (LCD.LCDobject[index].SHOW_VALUE <= 0)
                break;
              DATA[4] |= 144;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_SA:
              if (LCD.LCDobject[index].SHOW_VALUE <= 0)
                break;
              DATA[4] |= 160;
              break;
            case DMXface_CONTROLLER._LCD_OBJECTtypes.SUB_TMR_SO:
              if (LCD.LCDobject[index].SHOW_VALUE <= 0)
                break;
              DATA[4] |= 192;
              break;
          }
        }
      }
    }

    /// <summary>
    /// Writes SHOW_VALUE with at least two digits: 5 becomes "05", while 123 stays "123" because
    /// PadLeft never shortens. Callers append any unit suffix afterwards.
    /// </summary>
    public static void TEXT_PADDED(int IDX) => LCD.LCDobject[IDX].OBJ_TEXT = LCD.LCDobject[IDX].SHOW_VALUE.ToString().PadLeft(2, '0');

    /// <summary>
    /// Each GETcolor helper returns DEFAULT until a valid value has arrived; after that, if its bit
    /// is set in OBJ_COLOR_BY_DMX, it returns SHOW_VALUE as the colour. Example: OBJ_COLOR_BY_DMX 2
    /// with SHOW_VALUE 37 makes the normal background colour 37, while the other slots keep their
    /// configured colours.
    /// </summary>
    private static byte GETcolorBASE(int IDX, byte DEFAULT) {
      if ((LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_SHOW_VALID) == 0)
        return DEFAULT;
      return (LCD.LCDobject[IDX].OBJ_COLOR_BY_DMX & COLOR_BY_DMX_BASE) == 0 ? DEFAULT : LCD.LCDobject[IDX].SHOW_VALUE;
    }

    private static byte GETcolorBACK_NORMAL(int IDX, byte DEFAULT) {
      if ((LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_SHOW_VALID) == 0)
        return DEFAULT;
      return (LCD.LCDobject[IDX].OBJ_COLOR_BY_DMX & COLOR_BY_DMX_BACK_NORMAL) == 0 ? DEFAULT : LCD.LCDobject[IDX].SHOW_VALUE;
    }

    private static byte GETcolorBACK_HIGHLITE(int IDX, byte DEFAULT) {
      if ((LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_SHOW_VALID) == 0)
        return DEFAULT;
      return (LCD.LCDobject[IDX].OBJ_COLOR_BY_DMX & COLOR_BY_DMX_BACK_HIGHLITE) == 0 ? DEFAULT : LCD.LCDobject[IDX].SHOW_VALUE;
    }

    private static byte GETcolorTEXT(int IDX, byte DEFAULT) {
      if ((LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_SHOW_VALID) == 0)
        return DEFAULT;
      return (LCD.LCDobject[IDX].OBJ_COLOR_BY_DMX & COLOR_BY_DMX_TEXT) == 0 ? DEFAULT : LCD.LCDobject[IDX].SHOW_VALUE;
    }

    private static byte GETcolorON(int IDX, byte DEFAULT) {
      if ((LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_SHOW_VALID) == 0)
        return DEFAULT;
      return (LCD.LCDobject[IDX].OBJ_COLOR_BY_DMX & COLOR_BY_DMX_ON) == 0 ? DEFAULT : LCD.LCDobject[IDX].SHOW_VALUE;
    }

    private static byte GETcolorOFF(int IDX, byte DEFAULT) {
      if ((LCD.LCDobject[IDX].OBJ_FLAGS & LCD.FLAG_SHOW_VALID) == 0)
        return DEFAULT;
      return (LCD.LCDobject[IDX].OBJ_COLOR_BY_DMX & COLOR_BY_DMX_OFF) == 0 ? DEFAULT : LCD.LCDobject[IDX].SHOW_VALUE;
    }

    /// <summary>
    /// State of one screen object, shared by all methods here; sub-objects are ordinary entries of
    /// the same table, linked to their master by index.
    /// </summary>
    public struct _LCDobject {
      /// <summary>
      /// Set on a master by LCDobject_COPY; LCDobject_TOUCH ignores presses on objects with this
      /// set.
      /// </summary>
      public bool HAS_SUBOBJECTS;
      /// <summary>
      /// Index of the master slot for a sub-object, -1 otherwise; the sibling loops pick subs by
      /// comparing this value.
      /// </summary>
      public int MASTER_ID;
      public DMXface_CONTROLLER._LCD_OBJECTtypes OBJECT_TYPE;
      public bool REDRAW;
      /// <summary>
      /// True once the base fill and indent are done; copied subs start out true.
      /// </summary>
      public bool BASE_INITIALIZED;
      public byte fntDEFAULT;
      /// <summary>
      /// Bit set of LCD.FLAG_* values; touched, highlighted and show-valid are the ones tested
      /// here.
      /// </summary>
      public byte OBJ_FLAGS;
      public int OBJ_START_X;
      public int OBJ_START_Y;
      public int OBJ_END_X;
      public int OBJ_END_Y;
      public int OBJ_CLICKPOS_X;
      public int OBJ_CLICKPOS_Y;
      /// <summary>
      /// Last known value: a received channel value, a 0 or 1 toggle, an editor field number, or a
      /// colour index when OBJ_COLOR_BY_DMX selects it.
      /// </summary>
      public byte SHOW_VALUE;
      /// <summary>
      /// Countdown in the unit of LCD.BASIC_TIMING; a polled object queues a GET when it reaches
      /// zero.
      /// </summary>
      public int OBJ_TIMER;
      public string OBJ_TEXT;
      /// <summary>
      /// Length of the fixed prefix of OBJ_TEXT kept when new text arrives.
      /// </summary>
      public int OBJ_TEXT_LEN;
      /// <summary>
      /// Channel written on touch; its top four bits select the object kind.
      /// </summary>
      public ushort CONTROL_CHANNEL;
      /// <summary>
      /// Channel polled for display; 65535 turns polling off.
      /// </summary>
      public ushort SHOW_CHANNEL;
      public bool INVERT_SHOWVALUE;
      public byte COLOR_BASE;
      public byte COLOR_BACK_NORMAL;
      public byte COLOR_BACK_HIGHLITE;
      public byte COLOR_TXT;
      public byte COLOR_ON;
      public byte COLOR_OFF;
      /// <summary>
      /// MIN_VALUE goes into the text calls of buttons and labels; MAX_VALUE is the on level and
      /// the base of the strip's half-way value.
      /// </summary>
      public byte MIN_VALUE;
      public byte MAX_VALUE;
      /// <summary>
      /// Mask of the COLOR_BY_DMX_* constants choosing which colours follow SHOW_VALUE.
      /// </summary>
      public byte OBJ_COLOR_BY_DMX;
      /// <summary>
      /// The FX fields are only copied to sub-objects in this code.
      /// </summary>
      public bool FX_BOTTOM;
      public bool FX_TOP;
      public bool FX_RIGHT;
      public bool FX_LEFT;
      public int FX_COLOR;
      public int FX_AREA;
    }
  }
}
