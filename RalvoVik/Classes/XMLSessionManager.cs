using TORTEZA.Reader.Reader2;
using System;

namespace RalvoVik.Classes
{
    /// <summary>
    /// Attribute names read from the reader and writer config entries. They must match the XML
    /// exactly, including case.
    /// </summary>
    internal static class RdrWriXMlAttributes
    {
        internal static string Name;
        internal static string Extensions;
        internal static string Dll;
        internal static string ClassName;
        internal static string Version;
        static RdrWriXMlAttributes()
        {
            RdrWriXMlAttributes.Name = "Name";
            RdrWriXMlAttributes.Extensions = "Extensions";
            RdrWriXMlAttributes.Dll = "Dll";
            RdrWriXMlAttributes.ClassName = "ClassName";
            RdrWriXMlAttributes.Version = "Version";
        }
    }
    public static class ReaderNames
    {
        /// <summary>
        /// Display text for the reader. It is distinct from the key held in
        /// MessageClass.ReaderName.
        /// </summary>
        public static string OSTReader;
        static ReaderNames()
        {
            ReaderNames.OSTReader = "Microsoft Outlook";
        }
    }

   
}
