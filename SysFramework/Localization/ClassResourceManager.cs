using System.Globalization;
using System.Resources;

namespace SYSLocalLibrary
{
    /// <summary>
    /// Looks up strings of a resource set by culture; null without a resource set or when the key is unknown.
    /// </summary>
    public class ClassResourceManager
    {
        private ResourceManager m_objResourceManager;

        public string GetString(string p_strKey, string p_strCultureName)
        {
            if (m_objResourceManager == null)
                return null;
            return m_objResourceManager.GetString(p_strKey, CultureInfo.GetCultureInfo(p_strCultureName));
        }
    }
}
