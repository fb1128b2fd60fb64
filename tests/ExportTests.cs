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
    /// <summary>The Export menu's dialog: one file per mail, named by the convention, below dest\a\Top of Personal Folders\Inbox.</summary>
    public class ExportTests
    {
        private static readonly string Inbox = Path.Combine("a", "Top of Personal Folders", "Inbox");

        /// <summary>Lists a.pst (Inbox holding the mails), exports it through the dialog and returns the files written, relative to the destination.</summary>
        private static string[] Export(string radio, int convention, out string dest, params MapiMessage[] mails)
        {
            // The plug-ins are looked up beside the program's assembly, which the test runner shadow-copies alone.
            string bin = AppDomain.CurrentDomain.BaseDirectory, exe = Path.GetDirectoryName(typeof(MainForm).Assembly.Location);
            Directory.CreateDirectory(Path.Combine(exe, "XML"));
            foreach (string file in new[] { Path.Combine("XML", "Reader.xml"), Path.Combine("XML", "Writer.xml"), "TORTEZA.dll" })
                File.Copy(Path.Combine(bin, file), Path.Combine(exe, file), true);
            string pst = Stores.Make(Path.Combine(Stores.NewDir(), "a.pst"), ("Inbox", "IPF.Note", mails));
            string d = dest = Stores.NewDir();
            bool finished = false;
            using (App app = new App())
            {
                app.Form.AddFiles(new[] { pst });
                app.OnDialog<ExportForm>(f =>
                {
                    App.Get<RadioButton>(f, radio).Checked = true;
                    App.Get<ComboBox>(f, "comboBox_NamingConvention").SelectedIndex = convention;
                    App.Get<TextBox>(f, "textBox_DestinationPath").Text = d;
                    App.Get<Button>(f, "btnExport").PerformClick();
                    finished = app.WaitFor(() => app.Alerts.Contains("The export has finished."));
                    f.Close();
                });
                app.Click("exportToolStripMenuItem");
            }
            Assert.True(finished);
            return Directory.GetFiles(d, "*", SearchOption.AllDirectories).Select(p => p.Substring(d.Length + 1)).OrderBy(p => p).ToArray();
        }

        [Fact]
        public void EmlExportWritesEachMailNamedBySubject()
        {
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
            Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, msg.Take(4));
            foreach (string text in new[] { "Hello", "to@example.com", "Body of Hello" })
                Assert.True(Contains(msg, Encoding.Unicode.GetBytes(text)), text);
        }

        [Fact]
        public void PdfExportWritesEachMailNumberedAndPagesALongBody()
        {
            MapiMessage longMail = Stores.Mail("Long");
            longMail.Body = string.Join("\r\n", Enumerable.Range(1, 60).Select(i => "Line " + i + " " + string.Concat(Enumerable.Repeat("word ", 60))));
            string[] files = Export("radioButton_PDFFile", 7, out string dest, longMail, Stores.Mail("Short"));

            Assert.Equal(new[] { Path.Combine(Inbox, "1.pdf"), Path.Combine(Inbox, "2.pdf") }, files);
            Assert.True(PdfReader.Open(Path.Combine(dest, files[0]), PdfDocumentOpenMode.Import).PageCount > 2);
            Assert.Equal(1, PdfReader.Open(Path.Combine(dest, files[1]), PdfDocumentOpenMode.Import).PageCount);
        }

        private static bool Contains(byte[] data, byte[] part)
        {
            for (int i = 0, j = 0; i + part.Length <= data.Length; i++)
            {
                for (j = 0; j < part.Length && data[i + j] == part[j]; j++) { }
                if (j == part.Length) return true;
            }
            return false;
        }
    }
}
