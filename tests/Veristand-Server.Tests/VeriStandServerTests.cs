/*
 * Runs VeriStandServer against this machine. IsRunning is checked before and while a loopback
 * listener holds the gateway port, and StopServer is timed when nothing holds its mutex.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using NationalInstruments.VeriStand.ClientAPI;
using Xunit;

namespace NationalInstruments.VeriStand.VeriStandServer
{
    /// <summary>
    /// Tests <see cref="VeriStandServer"/> against this machine.
    /// </summary>
    public class VeriStandServerTests
    {
        [Fact]
        public void IsRunningWhileTheGatewayPortIsHeld()
        {
            var server = new VeriStandServer();
            // This assumes nothing on this machine already listens on the gateway port.
            Assert.False(server.IsRunning);

            var gateway = new TcpListener(IPAddress.Loopback, Factory.GatewayPort);
            gateway.Start();
            try
            {
                Assert.True(server.IsRunning);
            }
            finally
            {
                gateway.Stop();
            }
        }

        [Fact]
        public void StopServerReturnsAtOnceWhenNoServerHoldsTheMutex()
        {
            var watch = Stopwatch.StartNew();

            new VeriStandServer().StopServer();

            // A bound of half the timeout shows that StopServer did not wait out the full timeout.
            Assert.True(watch.ElapsedMilliseconds < VeriStandServer.MillisecondsTimeout / 2);
        }
    }
}
