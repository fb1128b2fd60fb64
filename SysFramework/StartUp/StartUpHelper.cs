using System.IO;

namespace SysStartUpHelper
{
    public static class StartUpHelper
    {
        /// <summary>
        /// True only if the activation file exists and the licence server accepts its data.
        /// </summary>
        public static bool IsActivated(string p_strPCFFilePath)
        {
            if (string.IsNullOrEmpty(p_strPCFFilePath) || !File.Exists(p_strPCFFilePath))
                return false;
            return LicenceServer.LicenceServerStandIn.Validate(File.ReadAllText(p_strPCFFilePath));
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
