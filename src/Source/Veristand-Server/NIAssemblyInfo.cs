using System.Diagnostics.CodeAnalysis;

namespace NationalInstruments.Internal
{
    /// <summary>
    /// Provides the version numbers for the containing file.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors", Justification = "This class does not have documented public methods")]
    internal class NIAssemblyInfo
    {
        /// <summary>
        /// Specifies the product version for this assembly.
        /// </summary>
        public const string Version = "8.0.0.0";
        
        /// <summary>
        /// A human-readable (X.Y.Z(beta/rc/alpha) local file version number.
        /// </summary>
        public const string ReadableFileVersion = "8.5.0f918";

        /// <summary>
        /// A human-readable (X.Y.Z.W) general file version number.
        /// </summary>
        public const string FileVersion = "8.5.0.50070";

        /// <summary>
        /// Specifies for which year this assembly was built.
        /// </summary>
        public const int FileBuildYear = 2021;
    }
}
