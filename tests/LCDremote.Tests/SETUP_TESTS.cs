/*
 * Edits all settings through the setup dialog's EDIT copy, saves them with SETUP_SAVE, and checks
 * that a reload from storage gives every property back. It then expects the window to link to a
 * second controller at LCD address 1 and to show that controller's start page and title.
 * Afterwards the title is restored and the second controller stopped; port and LCD address are
 * reset by the next SHOW_PAGE.
 */
using System.Configuration;
using ControllerStandIn;
using DMXface_CONTROLLER;
using LCD_DISPLAY;
using LCDremote.Properties;
using Xunit;

namespace LCDremote.Tests
{
    [Collection("PROGRAM")]
    public class SETUP_TESTS
    {
        readonly PROGRAM P;
        public SETUP_TESTS(PROGRAM FIXTURE) { P = FIXTURE; }

        [Fact]
        public void SETUP_OK_KEEPS_ALL_NINE_AND_SHOWS_THE_NEW_CONTROLLERS_PAGE()
        {
            P.SHOW_PAGE(0);
            CONTROLLER SECOND = PROGRAM.NEW_STANDIN(0);
            try
            {
                using (frmSETUP SETUP = new frmSETUP())
                {
                    SETUP.EDIT.SETUP_PORT = SECOND.PORT.ToString();
                    SETUP.EDIT.SETUP_LCDADR = 1;
                    SETUP.EDIT.SETUP_TITEL_TEXT = "Zweiter";
                    P.FORM.SETUP_SAVE(SETUP.EDIT);
                    // Reload rereads the stored values, so the comparison proves they were saved
                    // and not only held in memory.
                    Settings.Default.Reload();
                    foreach (SettingsProperty S in Settings.Default.Properties)
                    {
                        Assert.Equal(SETUP.EDIT[S.Name], Settings.Default[S.Name]);
                    }
                }
                // The second controller's start page has a COLOR_PAD in slot 0, which the first
                // controller's start page does not.
                Assert.True(P.WAIT(() => SECOND.LCD_ADDRESS == 1 && LCD.LCDobject[0].OBJECT_TYPE == _LCD_OBJECTtypes.COLOR_PAD && LCD.LCDobject[0].BASE_INITIALIZED));
                Assert.Equal("Zweiter", P.FORM.Text);
            }
            finally
            {
                Settings.Default.SETUP_TITEL_TEXT = "LCDremote";
                SECOND.STOP();
            }
        }
    }
}
