/*
 * Bundles the settings one export run needs: output format, naming convention text with its index,
 * and destination folder. These are set once through the constructor and then read from the public
 * fields.
 */
using RalvoVik.Classes;


namespace RalvoVik.Classes
{
    public class ThreadParams
    {
        public OperationParam.ExportAs m_ExportAs;

        public string m_strNamingConvention;

        public string m_strDestFoldPath;

        public int m_ConventionIndx;

        public ThreadParams(string p_NamingConvention, string p_DestFolder, OperationParam.ExportAs p_ExportAs, int p_ConventionIndx)
        {
            this.m_ConventionIndx = p_ConventionIndx;
            this.m_ExportAs = p_ExportAs;
            this.m_strNamingConvention = p_NamingConvention;
            this.m_strDestFoldPath = p_DestFolder;
        }
    }
}
