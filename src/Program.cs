using System;
using System.Windows.Forms;

namespace Doc2MyChords
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Runs on the single-threaded apartment that STAThread sets, which the file dialog and
            // Word automation need.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
