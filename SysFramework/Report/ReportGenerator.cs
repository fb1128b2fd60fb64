using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PrinoVexReport;

namespace PrinoVexReportGenerator
{
    /// <summary>
    /// Writes a report as CSV or as a PDF table. Rows are kept in the ReportDetails and each
    /// SaveReport writes the whole file again, so saving twice gives the same file.
    /// </summary>
    public class ReportGenerator : IReport
    {
        private const double MARGIN = 36, LINE = 14;

        static ReportGenerator()
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new DejaVuFontResolver();
        }

        public void GenerateReport(ReportDetails p_details, List<string> p_headerRow)
        {
            lock (p_details.m_rows)
            {
                p_details.m_rows.Clear();
                p_details.m_rows.Add(new List<string>(p_headerRow));
            }
        }

        public void AddDetails(ReportDetails p_details, List<string> p_row)
        {
            lock (p_details.m_rows)
                p_details.m_rows.Add(new List<string>(p_row));
        }

        public void SaveReport(ReportDetails p_details)
        {
            List<List<string>> l_rows;
            lock (p_details.m_rows)
                l_rows = new List<List<string>>(p_details.m_rows);
            Directory.CreateDirectory(Path.GetDirectoryName(p_details.m_reportPath));
            if (p_details.m_format == m_ReportFormat.PDF)
                SavePdf(p_details, l_rows);
            else
                SaveCsv(p_details.m_reportPath, l_rows);
        }

        private static void SaveCsv(string p_strPath, List<List<string>> p_rows)
        {
            StringBuilder l_sb = new StringBuilder();
            foreach (List<string> l_row in p_rows)
            {
                for (int i = 0; i < l_row.Count; i++)
                {
                    string l_field = l_row[i] ?? "";
                    if (l_field.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
                        l_field = "\"" + l_field.Replace("\"", "\"\"") + "\"";
                    l_sb.Append(i == 0 ? "" : ",").Append(l_field);
                }
                l_sb.Append("\r\n");
            }
            File.WriteAllText(p_strPath, l_sb.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// A4 landscape pages; the header row is repeated at the top of every page.
        /// </summary>
        private static void SavePdf(ReportDetails p_details, List<List<string>> p_rows)
        {
            XPdfFontOptions l_unicode = new XPdfFontOptions(PdfFontEncoding.Unicode);
            XFont l_font = new XFont("DejaVu Sans", 8, XFontStyleEx.Regular, l_unicode);
            XFont l_bold = new XFont("DejaVu Sans", 8, XFontStyleEx.Bold, l_unicode);
            using (PdfDocument l_doc = new PdfDocument())
            {
                XGraphics l_gfx = null;
                double[] l_widths = null;
                double l_y = 0;
                for (int r = 0; r < p_rows.Count || l_gfx == null; r++)
                {
                    if (l_gfx == null || l_y + LINE > 595 - MARGIN)
                    {
                        if (l_gfx != null)
                            l_gfx.Dispose();
                        PdfPage l_page = l_doc.AddPage();
                        l_page.Width = XUnit.FromPoint(842);
                        l_page.Height = XUnit.FromPoint(595);
                        l_gfx = XGraphics.FromPdfPage(l_page);
                        l_y = MARGIN;
                        if (l_widths == null)
                        {
                            l_widths = ColumnWidths(l_gfx, l_bold, p_rows, 842 - 2 * MARGIN);
                            if (!string.IsNullOrEmpty(p_details.m_Source))
                                l_gfx.DrawString("Source: " + p_details.m_Source + "    Destination: " + p_details.m_Destination,
                                    l_bold, XBrushes.Black, new XRect(MARGIN, l_y, 842 - 2 * MARGIN, LINE), XStringFormats.CenterLeft);
                            l_y += LINE * 1.5;
                        }
                        if (r > 0 && p_rows.Count > 0)
                            l_y = DrawRow(l_gfx, l_bold, p_rows[0], l_widths, l_y, true);
                    }
                    if (r < p_rows.Count)
                        l_y = DrawRow(l_gfx, r == 0 ? l_bold : l_font, p_rows[r], l_widths, l_y, r == 0);
                }
                l_gfx.Dispose();
                l_doc.Save(p_details.m_reportPath);
            }
        }

        /// <summary>
        /// Widths follow the widest text of each column; if they do not fit, the widest column
        /// gives way first, then all are scaled to the page.
        /// </summary>
        private static double[] ColumnWidths(XGraphics p_gfx, XFont p_font, List<List<string>> p_rows, double p_total)
        {
            double[] l_widths = new double[p_rows.Count == 0 ? 0 : p_rows.Max(x => x.Count)];
            foreach (List<string> l_row in p_rows)
                for (int i = 0; i < l_row.Count; i++)
                    l_widths[i] = Math.Max(l_widths[i], p_gfx.MeasureString(l_row[i] ?? "", p_font).Width + 6);
            double l_sum = l_widths.Sum();
            if (l_sum > p_total)
            {
                int l_max = Array.IndexOf(l_widths, l_widths.Max());
                l_widths[l_max] = Math.Max(l_widths[l_max] - (l_sum - p_total), p_total / 4);
                l_sum = l_widths.Sum();
            }
            for (int i = 0; i < l_widths.Length; i++)
                l_widths[i] *= p_total / l_sum;
            return l_widths;
        }

        private static double DrawRow(XGraphics p_gfx, XFont p_font, List<string> p_row, double[] p_widths, double p_y, bool p_header)
        {
            double l_x = MARGIN;
            if (p_header)
                p_gfx.DrawRectangle(XBrushes.LightGray, MARGIN, p_y, p_widths.Sum(), LINE);
            for (int i = 0; i < p_row.Count; i++)
            {
                string l_text = p_row[i] ?? "";
                double l_room = p_widths[i] - 6;
                if (p_gfx.MeasureString(l_text, p_font).Width > l_room)
                {
                    while (l_text.Length > 0 && p_gfx.MeasureString(l_text + "...", p_font).Width > l_room)
                        l_text = l_text.Substring(0, l_text.Length - 1);
                    l_text += "...";
                }
                p_gfx.DrawString(l_text, p_font, XBrushes.Black, new XRect(l_x + 3, p_y, l_room, LINE), XStringFormats.CenterLeft);
                l_x += p_widths[i];
            }
            p_gfx.DrawLine(XPens.Gray, MARGIN, p_y + LINE, l_x, p_y + LINE);
            return p_y + LINE;
        }
    }

    /// <summary>
    /// PDFsharp needs its fonts supplied on Linux: every family maps to DejaVu Sans
    /// (Debian fonts-dejavu-core), bold to DejaVu Sans Bold.
    /// </summary>
    public class DejaVuFontResolver : IFontResolver
    {
        private const string FONT_DIR = "/usr/share/fonts/truetype/dejavu/";

        public FontResolverInfo ResolveTypeface(string p_familyName, bool p_isBold, bool p_isItalic)
        {
            return new FontResolverInfo(p_isBold ? "DejaVuSans-Bold" : "DejaVuSans", false, p_isItalic);
        }

        public byte[] GetFont(string p_faceName)
        {
            return File.ReadAllBytes(FONT_DIR + p_faceName + ".ttf");
        }
    }
}
