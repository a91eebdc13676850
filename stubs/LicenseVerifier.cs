// Stand-in for NationalInstruments.VeriStand.Internal.LicenseVerifier from NI VeriStand's licensing, which no registry serves.
// There is no NI licence here: it always refuses.
namespace NationalInstruments.VeriStand.Internal
{
    /// <summary>
    /// Tells whether VeriStand is licensed.
    /// </summary>
    public static class LicenseVerifier
    {
        /// <summary>
        /// Always false: no key, setting or file makes this stand-in pass.
        /// </summary>
        public static bool HasBasicLicense()
        {
            return false;
        }
    }
}
