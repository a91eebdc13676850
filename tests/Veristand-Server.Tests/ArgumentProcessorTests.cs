/*
 * Checks how ArgumentProcessor turns at most one command-line argument into server calls and
 * printed lines. The unlicensed case runs the real VeriStandServer and captures Console output.
 * Every other case uses LicensedServer, a recording fake that puts each WriteLine, start, stop and
 * run call into one ordered list. Its start and stop set IsRunning to RunningAfterwards, so each
 * row picks whether the action seems to work.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace NationalInstruments.VeriStand.VeriStandServer
{
    /// <summary>
    /// Tests the commands that <see cref="ArgumentProcessor"/> delegates to the server.
    /// </summary>
    public class ArgumentProcessorTests
    {
        [Fact]
        public void UnlicensedServerOnlyPrintsTheUnlicensedMessage()
        {
            var output = new StringWriter();
            var console = Console.Out;
            // Console output is captured here, and the finally block puts the old writer back even
            // if Process throws, so later tests still print normally.
            Console.SetOut(output);
            try
            {
                new ArgumentProcessor(new[] { "start" }, new VeriStandServer()).Process();
            }
            finally
            {
                Console.SetOut(console);
            }

            // Exactly one line is expected: no status, help text or server call may follow the
            // licence message.
            Assert.Equal("VeriStand is not licensed" + Environment.NewLine, output.ToString());
        }

        /// <summary>
        /// For example, "stop" with both flags true records stop, but the server still runs, so the
        /// failure message and then the "Server running" status must follow. The "START" and "Stop"
        /// rows expect commands to match regardless of case.
        /// </summary>
        [Theory]
        [InlineData("start", false, true, "start|Server running")]
        [InlineData("start", false, false, "start|Start failed|Server stopped")]
        [InlineData("START", true, true, "Server running")]
        [InlineData("Stop", true, false, "stop|Server stopped")]
        [InlineData("stop", true, true, "stop|Unable to stop. A different program may be running the gateway.|Server running")]
        [InlineData("status", true, true, "Server running")]
        [InlineData("help", false, false, "HELP")]
        [InlineData(null, false, false, "Server stopped|HELP")]
        [InlineData("unknown", true, true, "Server running|HELP")]
        [InlineData("/runserverasync", false, false, "run")]
        public void CommandCallsTheServerAndPrints(string argument, bool running, bool runningAfterwards, string expected)
        {
            var server = new LicensedServer { IsRunning = running, RunningAfterwards = runningAfterwards };
            var arguments = argument == null ? new string[0] : new[] { argument };

            new ArgumentProcessor(arguments, server).Process();

            // HELP stands for the whole help text, which keeps each row short, and the recorded
            // calls must match in order.
            Assert.Equal(expected.Split('|').Select(line => line == "HELP" ? ArgumentProcessor.HelpMessage : line), server.Calls);
        }

        /// <summary>
        /// A licensed server that records what it is told to do and print.
        /// </summary>
        private sealed class LicensedServer : IVeriStandServer
        {
            public bool IsLicensed => true;

            public bool IsRunning { get; set; }

            public bool RunningAfterwards { get; set; }

            public List<string> Calls { get; } = new List<string>();

            public void WriteLine(string output)
            {
                Calls.Add(output);
            }

            public void StartSeparateServerProcess()
            {
                Calls.Add("start");
                IsRunning = RunningAfterwards;
            }

            public void StopServer()
            {
                Calls.Add("stop");
                IsRunning = RunningAfterwards;
            }

            public void RunAsServer()
            {
                Calls.Add("run");
            }
        }
    }
}
