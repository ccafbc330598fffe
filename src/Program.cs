using System;
using System.Windows.Forms;

namespace Simple_Animator
{
    /// <summary>
    /// The start of the program
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Opens the main window and runs until it closes
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
