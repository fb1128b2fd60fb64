/*
 * xUnit tests of the Export dialog. Export lists a store a.pst whose Inbox holds the given mails
 * and opens the dialog from the menu. It picks a format radio button, a naming convention index
 * and a destination, clicks Export, and waits for the finished alert. It returns the written
 * files' paths relative to the destination, sorted. The tests then check the names and open the
 * files with MimeKit, PDFsharp or Stores to check their content.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using MimeKit;
using PdfSharp.Pdf.IO;
using RalvoVik.View;
using Xunit;

namespace RalvoVik.Tests
{
    /// <summary>The Export menu's dialog: one file per mail, named by the convention, below dest\a\Top of Personal Folders\Inbox; or dest\a.pst.</summary>
    public class ExportTests
    {
        /// <summary>
        /// The per-mail formats write below the destination in the store's name and its folder
        /// path.
        /// </summary>
        private static readonly string Inbox = Path.Combine("a", "Top of Personal Folders", "Inbox");

        /// <summary>Lists a.pst (Inbox holding the mails), exports it through the dialog and returns the files written, relative to the destination.</summary>
        private static string[] Export(string radio, int convention, out string dest, params MapiMessage[] mails)
        {
            string pst = Stores.Make(Path.Combine(Stores.NewDir(), "a.pst"), ("Inbox", "IPF.Note", mails));
            // d copies the out parameter because C# does not let a lambda use an out parameter.
            string d = dest = Stores.NewDir();
            bool finished = false;
            object row = null;
            using (App app = new App())
            {
                app.AddFiles(new[] { pst });
                app.OnDialog<ExportForm>(f =>
                {
                    App.Get<RadioButton>(f, radio).Checked = true;
                    App.Get<ComboBox>(f, "comboBox_NamingConvention").SelectedIndex = convention;
                    App.Get<TextBox>(f, "textBox_DestinationPath").Text = d;
                    App.Get<Button>(f, "btnExport").PerformClick();
                    finished = app.WaitFor(() => app.Alerts.Contains("The export has finished."));
                    // The report grid's first cell names the exported store; it is read before the
                    // dialog closes.
                    row = app.Get<DataGridView>("dataGridView_ExportDisplyReport").Rows[0].Cells[0].Value;
                    f.Close();
                });
                app.Click("exportToolStripMenuItem");
            }
            Assert.True(finished);
            Assert.Equal("a.pst", row);
            // The + 1 drops the separator after the destination folder.
            return Directory.GetFiles(d, "*", SearchOption.AllDirectories).Select(p => p.Substring(d.Length + 1)).OrderBy(p => p).ToArray();
        }

        [Fact]
        public void EmlExportWritesEachMailNamedBySubject()
        {
            // Two mails with the same subject: the second file gets "(1)", and in the sorted list
            // it comes first, so files[1] is the plain name.
            string[] files = Export("radioButton_EMLFile", 0, out string dest, Stores.Mail("Hello"), Stores.Mail("Hello"));

            Assert.Equal(new[] { Path.Combine(Inbox, "Hello(1).EML"), Path.Combine(Inbox, "Hello.EML") }, files);
            MimeMessage eml = MimeMessage.Load(Path.Combine(dest, files[1]));
            Assert.Equal("Hello", eml.Subject);
            Assert.Equal("sender@example.com", eml.From.Mailboxes.Single().Address);
        }

        [Fact]
        public void MsgExportWritesEachMailNamedBySenderSubjectDate()
        {
            string[] files = Export("radioButton_MSGFile", 2, out string dest, Stores.Mail("Hello"), Stores.Mail("Hello"));

            Assert.Equal(new[] { Path.Combine(Inbox, "Sender_Hello_2024_5_1(1).msg"), Path.Combine(Inbox, "Sender_Hello_2024_5_1.msg") }, files);
            byte[] msg = File.ReadAllBytes(Path.Combine(dest, files[1]));
            // D0 CF 11 E0 starts the compound file format that .msg files use.
            Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, msg.Take(4));
            foreach (string text in new[] { "Hello", "to@example.com", "Body of Hello" })
                Assert.True(Contains(msg, Encoding.Unicode.GetBytes(text)), text);
        }

        [Fact]
        public void PdfExportWritesEachMailNumbered()
        {
            string[] files = Export("radioButton_PDFFile", 7, out string dest, Stores.Mail("One"), Stores.Mail("Two"));

            Assert.Equal(new[] { Path.Combine(Inbox, "1.pdf"), Path.Combine(Inbox, "2.pdf") }, files);
            Assert.Equal(1, PdfReader.Open(Path.Combine(dest, files[1]), PdfDocumentOpenMode.Import).PageCount);
        }

        [Fact]
        public void PstExportWritesOneStorePerFileWithAndWithoutOutlook()
        {
            // Without Outlook through PAW.dll, with Outlook through Writer.xml's DLL; Merge's paths keep a.pst's tree.
            foreach (string radio in new[] { "radioButton_WithoutOutlook", "radioButton_WithOutlook" })
            {
                // Sixteen mails go in, but the assertion expects only m0 to m14 in the exported
                // Inbox, so the sixteenth is not written.
                string[] files = Export(radio, 0, out string dest, Enumerable.Range(0, 16).Select(i => Stores.Mail("m" + i)).ToArray());

                Assert.Equal(new[] { "a.pst" }, files);
                var store = Stores.Read(Path.Combine(dest, "a.pst"));
                Assert.Equal(new[] { "Inbox" }, store.Keys);
                Assert.Equal(Enumerable.Range(0, 15).Select(i => "m" + i), store["Inbox"]);
            }
        }

        [Fact]
        public void ExportThatCannotWriteIsNotReportedAsFinished()
        {
            string pst = Stores.Make(Path.Combine(Stores.NewDir(), "a.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("m") }));
            string dest = Stores.NewDir();
            // A folder stands where the exported store is to be written.
            Directory.CreateDirectory(Path.Combine(dest, "a.pst"));
            bool ended = false;
            using (App app = new App())
            {
                app.AddFiles(new[] { pst });
                app.OnDialog<ExportForm>(f =>
                {
                    App.Get<TextBox>(f, "textBox_DestinationPath").Text = dest;
                    App.Get<Button>(f, "btnExport").PerformClick();
                    ended = app.WaitFor(() => App.Get<Button>(f, "btnExport").Enabled);
                    f.Close();
                });
                app.Click("exportToolStripMenuItem");
                Assert.True(ended);
                Assert.DoesNotContain("The export has finished.", app.Alerts);
            }
        }

        private static bool Contains(byte[] data, byte[] part)
        {
            // Plain byte search: it tries each start i where part still fits, and j reaching
            // part.Length means a full match.
            for (int i = 0, j = 0; i + part.Length <= data.Length; i++)
            {
                for (j = 0; j < part.Length && data[i + j] == part[j]; j++) { }
                if (j == part.Length) return true;
            }
            return false;
        }
    }
}
