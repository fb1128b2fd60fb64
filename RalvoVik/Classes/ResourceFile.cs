/*
 * Returns the en-US application name string from a resource manager field that has to be assigned
 * before APP_NAME is read.
 */
using SYSLocalLibrary;

namespace RalvoVik.Classes
{
    public static class ResourceFile
    {
        internal static ClassResourceManager ResourceStrManager;
        public static string APP_NAME
        {
            get
            {
                return ResourceStrManager.GetString("APP_NAME", "en-US");
            }
        }
    }
}
