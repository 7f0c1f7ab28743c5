using System;
using System.Windows.Forms;

namespace google_earth_test1
{
    /// <summary>
    /// Main stays STAThread because the form hosts the Google Earth ActiveX plugin.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);                 
            Application.Run(new Form1());
        }
    }
}
