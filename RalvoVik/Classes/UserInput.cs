/*
 * Supplies the path and element name for an XML file of search grid columns, and the attribute
 * names Name, Type and Hidden used with it. The path points into an XML subfolder next to the
 * running assembly. Static constructors fill in every value before first use, and GridColumns
 * declares no members besides an empty constructor.
 */
using System;
using System.IO;
using System.Reflection;

namespace RalvoVik.Classes
{
    internal static class UserInput
    {
        internal static string SearchGridXmlFilePath;
        internal static string SearchXMLTagName;

        static UserInput()
        {
            // Built from the executing assembly's folder, so it does not depend on the working
            // directory.
            UserInput.SearchGridXmlFilePath = (Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)) + "\\XML\\SearchGridCols.xml";
            UserInput.SearchXMLTagName = "SearchCol";
        }

        internal static class SearchGridAttributes
        {
            internal static string Name;


            internal static string Type;


            internal static string Hidden;


            static SearchGridAttributes()
            {
                SearchGridAttributes.Name = "Name";
                SearchGridAttributes.Type = "Type";
                SearchGridAttributes.Hidden = "Hidden";
            }
        }

        internal class GridColumns
        {
            public GridColumns()
            {
            }
        }
    }
}
