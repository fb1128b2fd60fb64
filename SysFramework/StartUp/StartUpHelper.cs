using System.IO;

namespace SysStartUpHelper
{
    /// <summary>
    /// Stand-in for the maker's licence server, which validates activation data and is not
    /// available here. It ALWAYS refuses: no activation passes, the program runs as the demo version.
    /// </summary>
    internal static class LicenceServerStandIn
    {
        internal static bool Validate(string p_strActivationData)
        {
            return false;
        }
    }

    public static class StartUpHelper
    {
        /// <summary>
        /// True only if the activation file exists and the licence server accepts its data.
        /// </summary>
        public static bool IsActivated(string p_strPCFFilePath)
        {
            if (string.IsNullOrEmpty(p_strPCFFilePath) || !File.Exists(p_strPCFFilePath))
                return false;
            return LicenceServerStandIn.Validate(File.ReadAllText(p_strPCFFilePath));
        }
    }

    public static class ValidateParameters
    {
        /// <summary>
        /// Deletes the activation file; true if it existed and was deleted.
        /// </summary>
        public static bool DeletePCFFile(string p_strPath)
        {
            if (string.IsNullOrEmpty(p_strPath) || !File.Exists(p_strPath))
                return false;
            File.Delete(p_strPath);
            return !File.Exists(p_strPath);
        }
    }
}
