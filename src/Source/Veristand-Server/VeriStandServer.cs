/*
 * Carries out the server commands using a named mutex and a named auto-reset event. Whichever
 * process hosts the gateway holds the mutex, and the event asks that host to stop. Running state
 * comes from a connection probe to the local gateway, not from the mutex. Start launches a hidden
 * copy of this executable and waits for the gateway to become reachable. Stop signals the event
 * and waits for the mutex to be freed.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using ClientAPIFactory = NationalInstruments.VeriStand.ClientAPI.Factory;

namespace NationalInstruments.VeriStand.VeriStandServer
{
    /// <summary>
    /// Implements the server commands, delegated by <see cref="ArgumentProcessor"/>.
    /// </summary>
    internal class VeriStandServer : IVeriStandServer
    {
        internal const int MillisecondsTimeout = 30000; //30 sec

        /// <summary>
        /// Each read makes a new connection attempt to the gateway on this machine.
        /// </summary>
        public bool IsRunning => ClientAPIFactory.CanConnectToVeriStandGateway("localhost");

        public bool IsLicensed
        {
            get
            {
                try
                {
                   return Internal.LicenseVerifier.HasBasicLicense();
                }
                catch (DllNotFoundException)
                {
                    // A missing native license library counts as unlicensed. Any other exception
                    // still propagates.
                    return false;
                }
            }
        }

        public void WriteLine(string output)
        {
            Console.WriteLine(output);
        }

        public void StartSeparateServerProcess()
        {
            string executablePath = "\"" + Process.GetCurrentProcess().MainModule.FileName + "\"";
            // The empty quoted string is the window title for start, so the quoted executable path
            // is not taken as the title. /C closes cmd once the new process is launched.
            string arguments = "/C start /MIN \"\" " + executablePath + " " + Program.RunServerAsyncArgument;
            // SpinUntil gives up after 30 seconds without raising an error. Callers check
            // IsRunning again afterwards.
            Process.Start("cmd.exe", arguments);

            //The second process is not visible but sets a hidden main window.
            //Until this window is present, a folder dialog may hang and cause timeouts when clicking browse.
            SpinWait.SpinUntil(() => IsRunning, MillisecondsTimeout);
        }

        public void RunAsServer()
        {
            //SetCompatibleTextRenderingDefault must be called before Application.Run.
            //https://developercommunity.visualstudio.com/content/problem/316776/win32ngwindow-gets-disposed-while-calling-virtual.html

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The stop signal is opened before Application.Run and disposed only after the context
            // exits.
            using (EventWaitHandle stopSignal = GetStopSignal())
            {
                Application.Run(new VeriStandServerApplicationContext(stopSignal, CreateMutex));
            }
        }

        public void StopServer()
        {
            using (var mutex = CreateMutex())
            {
                // Getting the mutex with zero timeout succeeds only when no host holds it. In that
                // case nothing is running, so it is released without sending a signal.
                var notReleased = mutex.WaitOne(TimeSpan.Zero);
                if (notReleased)
                {
                    mutex.ReleaseMutex();
                    return;
                }

                using (var stopSignal = GetStopSignal())
                {
                    // The event is auto-reset, so one Set wakes one waiting host.
                    stopSignal.Set();
                }
                
                // Waits up to 30 seconds for the host to stop its gateway and release the mutex.
                // The mutex is let go at once because only the handoff mattered.
                if (mutex.WaitOne(MillisecondsTimeout))
                {
                    mutex.ReleaseMutex();
                }
            }
        }

        private static Mutex CreateMutex()
        {
            // Every process builds the same name, so they all share one system-wide mutex.
            return new Mutex(false, nameof(VeriStandServerApplicationContext) + ".Singleton");
        }
        private static EventWaitHandle GetStopSignal()
        {
            // The fixed name links this process to the host. The event starts unsignaled.
            return new EventWaitHandle(false, EventResetMode.AutoReset, "B389E25F-49E2-4AF9-8815-2937435C02F0");
        }
    }
}
