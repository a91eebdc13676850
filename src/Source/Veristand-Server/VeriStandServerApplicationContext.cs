using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;

namespace NationalInstruments.VeriStand.VeriStandServer
{
    /// <summary>
    /// Provides the application context for the assembly and manages the lifetime of the gateway.
    /// </summary>
    internal sealed class VeriStandServerApplicationContext:ApplicationContext
    {
        private static class NativeMethods
        {
            [DllImport("NationalInstruments.VeriStand.Gateway.dll", EntryPoint = "StartVeriStandGateway", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
            internal static extern int StartVeriStandGateway(out IntPtr serverCommandRef);

            [DllImport("NationalInstruments.VeriStand.Gateway.dll", EntryPoint = "StopVeriStandGateway", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
            internal static extern int StopVeriStandGateway(ref IntPtr serverCommandRef);
        }

        private readonly EventWaitHandle _stopSignal;
        private readonly Func<Mutex> _createMutex;
        
        public VeriStandServerApplicationContext(EventWaitHandle stopSignal, Func<Mutex> createMutex)
        {
            _stopSignal = stopSignal;
            _createMutex = createMutex;
            // SystemIdle priority defers the start until Application.Run's message loop runs on
            // this STA thread.
            Dispatcher.CurrentDispatcher.InvokeAsync(StartServerAndWait, DispatcherPriority.SystemIdle);
        }

        private void StartServerAndWait()
        {
            //This function must be called from the Main STA thread, otherwise 
            //they will have a shutdown violation because the gateway UI cannot
            //free the UI hooks it has on the Main STA thread.
            var serverCommandRef = IntPtr.Zero;

            //Depending on when we finish processing the command line stop/start arguments
            //we may have multiple instances of the VeriStand server process running that
            //try to start the gateway. If that happens simultaneously, all but one of the
            //processes will fail to start because the gateway is still running.
            //To prevent this, we use a system-wide lock to see if we are the first process
            //that was called to run as a server, and only have that one do so.
            
            using (var singletonLock = _createMutex())
            {
                // A zero timeout never blocks. A process that loses the race skips straight to
                // exiting.
                var singletonInstance = singletonLock.WaitOne(TimeSpan.Zero);
                if (singletonInstance)
                {
                    StartGatewaySafely(out serverCommandRef);
                    // Blocks until StopServer signals. A failed start also sets the signal, so
                    // this returns at once.
                    _stopSignal.WaitOne();
                    StopGatewaySafely(ref serverCommandRef);
                    // StopServer waits on this release to learn that the gateway is down.
                    singletonLock.ReleaseMutex();
                }
            }

            // Ends Application.Run on every path, including when another instance holds the lock.
            Application.Exit();
        }

        private void StartGatewaySafely(out IntPtr serverCommandRef)
        {
            // Keeps the handle at zero if the call throws before assigning it.
            serverCommandRef = IntPtr.Zero;
            try
            {
                // Clears a signal left set by a stop request that found no waiter. Otherwise the
                // new gateway would be stopped at once.
                _stopSignal.Reset();
                // A nonzero result counts as failure. Setting the signal lets the caller release
                // the lock and exit.
                if (NativeMethods.StartVeriStandGateway(out serverCommandRef) != 0)
                {
                    _stopSignal.Set();
                }
                
            }
            catch (Exception)
            {
                _stopSignal.Set();
            }
        }

        private void StopGatewaySafely(ref IntPtr serverCommandRef)
        {
            try
            {
                // The result and any exception are ignored, so the lock is still released and the
                // process still exits.
                NativeMethods.StopVeriStandGateway(ref serverCommandRef);
            }
            catch (Exception)
            {
                
            }
        }
    }
}
