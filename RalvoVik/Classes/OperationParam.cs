/*
 * Lists the output formats an export can be set to, as ExportAs values.
 */
using System.Runtime.CompilerServices;


namespace RalvoVik.Classes
{
    public static class OperationParam
    {
        public enum ExportAs
        {
            PST_WithOutlook,
            PST_WithoutOutlook,
            EML,
            MSG,
            PDF
        }
    }
}
