/*
 * Entry point. It hides the console window when started with the run-server switch, then hands the
 * arguments to ArgumentProcessor.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace NationalInstruments.VeriStand.VeriStandServer
{
    internal static class Program
    {
        internal const string RunServerAsyncArgument = "/RUNSERVERASYNC";

        [STAThread]
        private static void Main(string[] args)
        {
            // This comparison is case-sensitive, unlike ArgumentProcessor.
            // StartSeparateServerProcess passes the exact constant, so a spawned host is always
            // hidden.
            if (args != null && args.Length >= 1 && args[0] == RunServerAsyncArgument)
            {
                NativeMethods.ShowWindow(Process.GetCurrentProcess().MainWindowHandle, NativeMethods.SW_HIDE);
            }

            var server = new VeriStandServer();

            var argumentProcessor = new ArgumentProcessor(args, server);
            argumentProcessor.Process();
        }
        private static class NativeMethods
        {
            /// <summary>
            /// This is the Win32 ShowWindow command that hides a window.
            /// </summary>
            internal const int SW_HIDE = 0;

            [DllImport("user32.dll", EntryPoint = "ShowWindow")]
            [return: MarshalAs(UnmanagedType.Bool)]
            internal static extern bool ShowWindow(IntPtr window, int command);
        }
    }
}
