/*
 * Runs the main window, with visual styles on, until it is closed.
 */
using System;
using System.Windows.Forms;

namespace LCDremote
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new frmMAIN());
        }
    }
}
