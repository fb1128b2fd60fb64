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
        /// The lookup key: ReaderManager compares it, ignoring case, with the Name attribute of
        /// each Reader entry in XML\Reader.xml. MessageClass.ReaderName plays no part in this.
        /// </summary>
        public static string OSTReader;
        static ReaderNames()
        {
            ReaderNames.OSTReader = "Microsoft Outlook";
        }
    }

   
}
