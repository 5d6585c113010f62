/*
 * A modal dialog whose property grid edits its own Settings instance, filled from Settings.Default
 * when the dialog is built; the buttons only close it with a result, so nothing is saved here.
 */
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using LCDremote.Properties;

namespace LCDremote
{
    /// <summary>
    /// The SETUP_ settings on a copy in a PropertyGrid: OK hands the copy to the main window,
    /// Cancel drops it.
    /// </summary>
    internal class frmSETUP : Form
    {
        internal Settings EDIT = new Settings();

        public frmSETUP()
        {
            // Each value is copied by name, so the grid opens on the values in use.
            foreach (SettingsProperty P in Settings.Default.Properties)
            {
                EDIT[P.Name] = Settings.Default[P.Name];
            }
            Text = "Setup";
            ClientSize = new Size(380, 320);
            PropertyGrid grdSETUP = new PropertyGrid();
            grdSETUP.Dock = DockStyle.Fill;
            grdSETUP.SelectedObject = EDIT;
            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            Button btnCANCEL = new Button();
            btnCANCEL.Text = "Cancel";
            btnCANCEL.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel pnlBUTTONS = new FlowLayoutPanel();
            pnlBUTTONS.Dock = DockStyle.Bottom;
            pnlBUTTONS.Height = 34;
            pnlBUTTONS.FlowDirection = FlowDirection.RightToLeft;
            // Cancel, added first, sits at the right edge.
            pnlBUTTONS.Controls.Add(btnCANCEL);
            pnlBUTTONS.Controls.Add(btnOK);
            Controls.Add(grdSETUP);
            Controls.Add(pnlBUTTONS);
            // Enter picks OK and Escape picks Cancel; either button's DialogResult closes the
            // dialog with that result.
            AcceptButton = btnOK;
            CancelButton = btnCANCEL;
        }
    }
}
