using System.Collections.Generic;

namespace PrinoVexReport
{
    public enum m_ReportFormat { CSV, PDF }

    public enum ReportType { MERGEPSTREPORT }

    /// <summary>
    /// One report: its file (m_reportPath, a file path), its format and the rows given so far.
    /// </summary>
    public class ReportDetails
    {
        public m_ReportFormat m_format;
        public string m_reportPath;
        public string m_Source;
        public string m_Destination;
        public ReportType m_ReportType;

        /// <summary>
        /// The header row first, then the rows in the order added; SaveReport writes them all.
        /// </summary>
        internal List<List<string>> m_rows = new List<List<string>>();
    }

    public interface IReport
    {
        /// <summary>Starts the report with its header row.</summary>
        void GenerateReport(ReportDetails p_details, List<string> p_headerRow);

        /// <summary>Adds one row to the report.</summary>
        void AddDetails(ReportDetails p_details, List<string> p_row);

        /// <summary>Writes the report file with every row given so far.</summary>
        void SaveReport(ReportDetails p_details);
    }
}
