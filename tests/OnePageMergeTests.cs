using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using RalvoVik.View;
using Xunit;

namespace RalvoVik.Tests
{
    /// <summary>The one-page merge of the Add tab: btn_MergePST -> BatchOSTManager.JoinPST -> WriterManager.mergePst.</summary>
    public class OnePageMergeTests
    {
        [Fact]
        public void MergesEverySourceIntoTheOnePstWithReports()
        {
            string dir = Stores.NewDir();
            string a = Stores.Make(Path.Combine(dir, "a.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("a1"), Stores.Mail("a2") }));
            string b = Stores.Make(Path.Combine(dir, "b.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("b1") }), ("Sent Items", "IPF.Note", new[] { Stores.Mail("b2") }));
            string dest = Run(new[] { a, b }, "radioButtonMerge", false);

            var merged = Stores.Read(Path.Combine(dest, "MergedPST.pst"));
            Assert.Equal(new[] { "a1", "a2", "b1" }, merged["Inbox"].OrderBy(s => s));
            Assert.Equal(new[] { "b2" }, merged["Sent Items"]);
            Assert.True(File.Exists(Path.Combine(dest, "Report", "Export Report", "a.pst.csv")));
            Assert.True(File.Exists(Path.Combine(dest, "Report", "Export Report", "b.pst.csv")));
        }

        [Fact]
        public void RemovesDuplicatesAcrossSourcesAndListsThemInDuplicateCsv()
        {
            // Merge: mails compared by the dialog's default mail fields (subject, from, to, body).
            string dir = Stores.NewDir();
            string a = Stores.Make(Path.Combine(dir, "a.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("same"), Stores.Mail("onlyA") }));
            string b = Stores.Make(Path.Combine(dir, "b.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("same"), Stores.Mail("onlyB") }));
            string dest = Run(new[] { a, b }, "radioButtonMerge", true);
            Assert.Equal(new[] { "onlyA", "onlyB", "same" }, Stores.Read(Path.Combine(dest, "MergedPST.pst"))["Inbox"].OrderBy(s => s));
            Assert.Equal(new[] { "FileName,FolderName,Subject,Senders Address", b + ",\\Inbox,same,sender@example.com" }, Csv(dest));

            // Merge Contacts: contacts compared by the default contact fields (objContFiled); mails are merged as well.
            string c = Stores.Make(Path.Combine(dir, "c.pst"), ("Contacts", "IPF.Contact", new[] { Contact("Ann") }), ("Inbox", "IPF.Note", new[] { Stores.Mail("m1") }));
            string d = Stores.Make(Path.Combine(dir, "d.pst"), ("Contacts", "IPF.Contact", new[] { Contact("Ann"), Contact("Bob") }));
            dest = Run(new[] { c, d }, "radioButtonMergecontact", true);
            var merged = Stores.Read(Path.Combine(dest, "MergedPST.pst"));
            Assert.Equal(new[] { "Ann Lee", "Bob Lee" }, merged["Contacts"].OrderBy(s => s));
            Assert.Equal(new[] { "m1" }, merged["Inbox"]);
            Assert.Equal(new[] { "FileName,FolderName,Name", d + ",d.pst\\Top of Personal Folders\\Contacts,Ann Lee" }, Csv(dest));
        }

        private static MapiMessage Contact(string first)
        {
            return Stores.Item("IPM.Contact", first + " Lee", ("FirstName", first), ("LastName", "Lee"), ("Email1Address", first.ToLower() + "@example.com"));
        }

        /// <summary>Duplicate.csv's lines; the program keeps it open.</summary>
        private static string[] Csv(string dest)
        {
            using (var reader = new StreamReader(new FileStream(Path.Combine(dest, "Duplicate.csv"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>Adds the files, picks the mode and a new folder as btn_Browse_Click does after its dialog, optionally ticks Remove Duplicates (OK in its dialog), clicks Merge PST and waits for the end.</summary>
        private static string Run(string[] files, string mode, bool removeDuplicates)
        {
            string dest = Stores.NewDir();
            using (App app = new App())
            {
                app.AddFiles(files);
                app.Tick(mode);
                app.Get<TextBox>("txtSavePst").Text = dest;
                if (removeDuplicates)
                {
                    app.OnDialog<MD5_Properties>(f => f.AcceptButton.PerformClick());
                    app.Tick("chkBox_RemoveDuplicates");
                    Assert.True(app.Get<CheckBox>("chkBox_RemoveDuplicates").Checked);
                }
                app.Click("btn_MergePST");
                Assert.True(app.WaitFor(() => app.Get<Button>("btn_stopMerge").Text == "Close"));
                Assert.Contains("The OST files have been merged successfully.", app.Alerts);
                Assert.Equal(Path.Combine(dest, "MergedPST.pst"), app.Get<LinkLabel>("lnklbl_MergedPSTPathvalue").Text.Replace('\\', '/'));
            }
            return dest;
        }
    }
}
