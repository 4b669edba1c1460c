/*
 * Entry point: sets up logging, runs the main window's message loop on an STA thread, and shuts
 * logging down after that window closes.
 */
using System;
using System.Windows.Forms;
using NetTools.Common;

namespace NetTools
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Global.InitialiseLogging();
            Global.LogStartup();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainView());
            Global.LogShutdown();
            Global.ShutdownLogging();
        }
    }
}
