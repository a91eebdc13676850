namespace NationalInstruments.VeriStand.VeriStandServer
{
    /// <summary>
    /// ArgumentProcessor re-reads IsRunning after StartSeparateServerProcess and StopServer to
    /// judge success. Implementations must report live state and return only once a change is
    /// observable or timed out.
    /// </summary>
    internal interface IVeriStandServer
    {
        /// <summary>
        /// Gets a value indicating whether we are permitted to start the gateway.
        /// </summary>
        bool IsLicensed { get; }

        /// <summary>
        /// Gets a value indicating whether the gateway is running.
        /// </summary>
        bool IsRunning { get; }

        /// <summary>
        /// Writes a line to the console.
        /// </summary>
        void WriteLine(string output);

        /// <summary>
        /// Starts a separate server process which calls RunAsServer hiddenly.
        /// </summary>
        void StartSeparateServerProcess();

        /// <summary>
        /// Stops the server.
        /// </summary>
        void StopServer();

        /// <summary>
        /// Runs as a server.
        /// </summary>
        void RunAsServer();
    }
}
