/*
 * Renders one Mail as a PDF. Write builds the text lines: five header lines, a blank separator,
 * then the body split on line breaks. It draws them in 10-point DejaVu Sans, one 14-point row at a
 * time, on A4 pages it adds when the next row would cross the bottom margin. For each row, Fit
 * measures the text with the current page's XGraphics to find how much fills the row, and Write
 * carries the rest to the next row.
 */
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.Writer
{
    /// <summary>
    /// The PDF writer ("PDF" in Writer.xml): the header lines (From, To, CC, Date, Subject) and the
    /// text body, wrapped to the page width, on as many A4 pages as it takes (landscape when the
    /// PDFSettings ask for it).
    /// </summary>
    public class PDFWriter : ItemFileWriter
    {
        /// <summary>
        /// Both values are in points. Portrait gives a 483-point text width (595 - 2*56) and 52
        /// rows per page, since rows start at 56, 70, … and stop when one would end past 786.
        /// Landscape gives 730 points and 34 rows.
        /// </summary>
        private const double MARGIN = 56, LINE = 14;

        static PDFWriter()
        {
            // Sets the DejaVu resolver only when none is set yet, so a resolver installed earlier
            // in the process is kept. The XFont in Write names "DejaVu Sans", which must be
            // resolvable.
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new PrinoVexReportGenerator.DejaVuFontResolver();
        }

        public PDFWriter(CreateWriterParams p_objParams) : base(p_objParams, ".pdf") { }

        protected override void Write(Mail p_objMail, CreateParams p_objParams, string p_strPath)
        {
            // Portrait unless the page details exist and say exactly "Landscape"; null details or
            // any other text give portrait. The sizes are A4 in points, swapped for landscape.
            bool bLandscape = p_objParams.pdfPageDetails != null && p_objParams.pdfPageDetails.Paper_Orientation == "Landscape";
            double dWidth = bLandscape ? 842 : 595, dHeight = bLandscape ? 595 : 842;
            List<string> strLines = new List<string> { "From: " + p_objMail.SenderName + " <" + p_objMail.SenderEmailAddress + ">", "To: " + p_objMail.To,
                "CC: " + p_objMail.CC, "Date: " + p_objMail.SentOn, "Subject: " + p_objMail.Subject, "" };
            // CRLF is folded to LF so no stray '\r' stays in a line. A null body still adds one
            // empty line, so the list never has fewer than seven entries.
            strLines.AddRange((p_objMail.Body ?? "").Replace("\r\n", "\n").Split('\n'));
            XFont objFont = new XFont("DejaVu Sans", 10, XFontStyleEx.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
            using (PdfDocument objDoc = new PdfDocument())
            {
                XGraphics objGfx = null;
                double dY = 0;
                foreach (string strLine in strLines)
                {
                    string strRest = strLine;
                    do
                    {
                        // A page is opened before the first row, and again when this row would end
                        // below the bottom margin. Because strLines is never empty, objGfx is set
                        // when the loop ends, which the Dispose after the loop relies on.
                        if (objGfx == null || dY + LINE > dHeight - MARGIN)
                        {
                            objGfx?.Dispose();
                            PdfPage objPage = objDoc.AddPage();
                            objPage.Width = XUnit.FromPoint(dWidth);
                            objPage.Height = XUnit.FromPoint(dHeight);
                            objGfx = XGraphics.FromPdfPage(objPage);
                            dY = MARGIN;
                        }
                        // Fit returns at least 1 for non-empty text, so every pass shortens
                        // strRest. An empty line gives 0, draws nothing and still moves down a
                        // row, which keeps blank lines in the output.
                        int n = Fit(objGfx, objFont, strRest, dWidth - 2 * MARGIN);
                        objGfx.DrawString(strRest.Substring(0, n), objFont, XBrushes.Black, new XRect(MARGIN, dY, dWidth - 2 * MARGIN, LINE), XStringFormats.TopLeft);
                        strRest = strRest.Substring(n).TrimStart();
                        dY += LINE;
                    } while (strRest.Length > 0);
                }
                objGfx.Dispose();
                objDoc.Save(p_strPath);
            }
        }

        /// <summary>How many characters of the text fit the width: whole words, or a cut word when one word alone is too long.</summary>
        private static int Fit(XGraphics p_objGfx, XFont p_objFont, string p_strText, double p_dWidth)
        {
            // Steps n from word end to word end, stopping at the first prefix wider than the
            // width. For "aa bb cc" where only "aa bb" fits, n goes 0, 2, 5 and returns 5. Write
            // then draws "aa bb" and keeps " cc", which is trimmed to "cc".
            int n = 0;
            while (n < p_strText.Length)
            {
                int iNext = p_strText.IndexOf(' ', n + 1);
                if (iNext < 0)
                    iNext = p_strText.Length;
                if (p_objGfx.MeasureString(p_strText.Substring(0, iNext), p_objFont).Width > p_dWidth)
                    break;
                n = iNext;
            }
            // Used when even the first word is too wide. n starts at 1, so one character is taken
            // even if it alone does not fit.
            if (n == 0 && p_strText.Length > 0)
                for (n = 1; n < p_strText.Length && p_objGfx.MeasureString(p_strText.Substring(0, n + 1), p_objFont).Width <= p_dWidth; n++) { }
            return n;
        }
    }
}
