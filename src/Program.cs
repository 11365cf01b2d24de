using System;
using System.Windows.Forms;

namespace GARDAREL
{
    /// <summary>
    /// ** Application entry point
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();

            // The constructor starts the version check, whose first send comes after a 500 ms
            // pause; Init creates the serial manager before then.
            MainFrame mainFrame = new MainFrame();
            YCE01Utility.MainFrame = mainFrame;
            mainFrame.Init();

            // Modeless: MainFrame sets its DialogResult and closes itself.
            Application.Run(mainFrame);
        }
    }
}
