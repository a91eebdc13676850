/*
 * Turns the first command-line argument into one server command: stop, start, status, help, or the
 * hidden run-as-server switch. Nothing runs unless the server reports a license. Stop, start,
 * status and any unknown or missing argument end by printing the current state. Help and the
 * run-as-server switch do not print it.
 */
using System.Linq;

namespace NationalInstruments.VeriStand.VeriStandServer
{
    /// <summary>
    /// Processes the arguments for the program and delegates calls to the server appropriately.
    /// </summary>
    internal class ArgumentProcessor
    {
        private string Argument { get; }

        private IVeriStandServer Server { get; }

        public ArgumentProcessor(string[] arguments, IVeriStandServer server)
        {
            // Only the first argument is read. A null or empty array leaves Argument null, which
            // reaches the default case. Upper-casing lets "stop" and "Stop" both match.
            Argument = arguments?.FirstOrDefault()?.ToUpperInvariant();
            Server = server;
        }

        public void Process()
        {
            // This check comes before the switch, so an unlicensed install does not even print
            // help.
            if (!Server.IsLicensed)
            {
                Server.WriteLine(UnlicensedMessage);
                return;
            }

            switch (Argument)
            {
                case "STOP":
                    if (Server.IsRunning)
                    {
                        Server.StopServer();
                        // IsRunning is checked again after StopServer, which may wait up to its
                        // timeout. A gateway that is still reachable is reported as a failed stop.
                        if (Server.IsRunning)
                        {
                            Server.WriteLine(StopFailedMessage);
                        }
                    }

                    Server.WriteLine(Status);
                    break;

                case "START":
                    if (!Server.IsRunning)
                    {
                        Server.StartSeparateServerProcess();
                        // StartSeparateServerProcess waits up to its timeout for the gateway. If
                        // it is still unreachable after that, the start is reported as failed.
                        if (!Server.IsRunning)
                        {
                            Server.WriteLine(StartFailedMessage);
                        }
                    }

                    Server.WriteLine(Status);
                    break;

                // The constant is already upper case, so it matches the upper-cased argument.
                case Program.RunServerAsyncArgument:
                    Server.RunAsServer();
                    break;

                case "STATUS":
                    Server.WriteLine(Status);
                    break;

                case "HELP":
                    Server.WriteLine(HelpMessage);
                    break;

                default:
                    Server.WriteLine(Status);
                    Server.WriteLine(HelpMessage);
                    break;
            }
        }

        /// <summary>
        /// This is worked out on every read, so each printed status comes from a new connection
        /// check.
        /// </summary>
        private string Status => Server.IsRunning ? RunningMessage : StoppedMessage;

        internal static string RunningMessage { get; } = "Server running";

        internal static string StoppedMessage { get; } = "Server stopped";

        internal static string StartFailedMessage { get; } = "Start failed";

        internal static string StopFailedMessage { get; } = "Unable to stop. A different program may be running the gateway.";

        internal static string UnlicensedMessage { get; } = "VeriStand is not licensed";

        /// <summary>
        /// Trim removes the leading line break and the trailing one.
        /// </summary>
        internal static string HelpMessage { get; } = "\r\nUSAGE:\r\n    veristand-server.exe [help | start | stop | status]\r\n\r\n    Options:\r\n        help       Displays this help message.\r\n        start      Starts the server if not already running.\r\n        stop       Stops the server if running.\r\n        status     Displays the status of the server.\r\n".Trim();
    }
}
