using System;
using System.IO;
using System.Reflection;

namespace TORTEZA.ReaderManager
{
    public class ReaderManager
    {
        /// <summary>
        /// Loads p_strDllPath and creates p_strClassName with p_objArgs.
        /// </summary>
        public object GetReader(string p_strDllPath, string p_strClassName, object[] p_objArgs)
        {
            return PlugInLoader.Create(p_strDllPath, p_strClassName, p_objArgs);
        }
    }

    internal static class PlugInLoader
    {
        internal static object Create(string p_strDllPath, string p_strClassName, object[] p_objArgs)
        {
            // The callers build Windows paths; the loader does not map them elsewhere.
            string strPath = p_strDllPath.Replace('\\', Path.DirectorySeparatorChar);
            Type objType = Assembly.LoadFrom(strPath).GetType(p_strClassName, true);
            return Activator.CreateInstance(objType, p_objArgs);
        }
    }
}

namespace TORTEZA.WriterManager
{
    public class WriterManager
    {
        /// <summary>
        /// Loads p_strDllPath and creates p_strClassName with p_objArgs.
        /// </summary>
        public object GetWriter(string p_strDllPath, string p_strClassName, object[] p_objArgs)
        {
            return TORTEZA.ReaderManager.PlugInLoader.Create(p_strDllPath, p_strClassName, p_objArgs);
        }
    }
}
