using System;
using System.Windows.Forms;

namespace LateReader
{
    /// <summary>
    /// Entry point; all startup and the message loop are left to LateReaderApp.RunApplication.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
			LateReaderApp lr = new LateReaderApp();
			lr.RunApplication();
        }
    }
}
