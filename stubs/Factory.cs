// Stand-in for NationalInstruments.VeriStand.ClientAPI.Factory from NI VeriStand's ClientAPI, which no registry serves.
using System.Net.Sockets;

namespace NationalInstruments.VeriStand.ClientAPI
{
    /// <summary>
    /// Reaches the VeriStand gateway.
    /// </summary>
    public static class Factory
    {
        /// <summary>
        /// The TCP port on which the gateway listens.
        /// </summary>
        public const int GatewayPort = 2035;

        /// <summary>
        /// Tries a TCP connection to the gateway's port on the host and tells whether it was accepted.
        /// </summary>
        public static bool CanConnectToVeriStandGateway(string host)
        {
            try
            {
                using (new TcpClient(host, GatewayPort))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
