using System;
using System.Windows.Forms;

namespace ArtificialLife
{
    static class Program
    {
        /// <summary>
        /// Entry point; runs the main window until it is closed.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new FormMain());
        }
    }
}
