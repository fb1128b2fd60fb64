using System;
using System.Collections.Generic;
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
            string[] grid = null;
            string dest = Run(new[] { a, b }, "radioButtonMerge", false, app => grid = Grid(app));

            Assert.Equal(new[] { "a.pst|2|0|Completed", "b.pst|2|0|Completed" }, grid);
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
            string a = Stores.Make(Path.Combine(dir, "a.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("same"), Stores.Mail("same"), Stores.Mail("onlyA") }));
            string b = Stores.Make(Path.Combine(dir, "b.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("same"), Stores.Mail("onlyB") }));
            string[] grid = null;
            string wizard = Stores.NewDir();
            string dest = Run(new[] { a, b }, "radioButtonMerge", true, app =>
            {
                grid = Grid(app);
                // A wizard merge in the same window keeps every copy.
                MergeJoinTests.Start(MergeJoinTests.Scan(false, new[] { a, b }, app), wizard);
            });
            Assert.Equal(new[] { "a.pst|2|1|Completed", "b.pst|1|1|Completed" }, grid);
            Assert.Equal(new[] { "onlyA", "onlyB", "same" }, Stores.Read(Path.Combine(dest, "MergedPST.pst"))["Inbox"].OrderBy(s => s));
            Assert.Equal(new[] { "FileName,FolderName,Subject,Senders Address", a + ",\\Inbox,same,sender@example.com", b + ",\\Inbox,same,sender@example.com" }, Csv(dest));
            Assert.Equal(new[] { "onlyA", "onlyB", "same", "same", "same" }, Stores.Read(Path.Combine(wizard, "BrivaVo", "MergedPSTFile.pst"))["Inbox"].OrderBy(s => s));

            // Merge Contacts: contacts compared by the default contact fields (objContFiled); mails are merged as well.
            string c = Stores.Make(Path.Combine(dir, "c.pst"), ("Contacts", "IPF.Contact", new[] { Contact("Ann") }), ("Inbox", "IPF.Note", new[] { Stores.Mail("m1") }));
            string d = Stores.Make(Path.Combine(dir, "d.pst"), ("Contacts", "IPF.Contact", new[] { Contact("Ann"), Contact("Bob") }));
            dest = Run(new[] { c, d }, "radioButtonMergecontact", true);
            var merged = Stores.Read(Path.Combine(dest, "MergedPST.pst"));
            Assert.Equal(new[] { "Ann Lee", "Bob Lee" }, merged["Contacts"].OrderBy(s => s));
            Assert.Equal(new[] { "m1" }, merged["Inbox"]);
            Assert.Equal(new[] { "FileName,FolderName,Name", d + ",d.pst\\Top of Personal Folders\\Contacts,Ann Lee" }, Csv(dest));
        }

        [Fact]
        public void JoinKeepsEachSourcesTreeWithTheDemoLimitPerFile()
        {
            string dir = Stores.NewDir();
            string a = Stores.Make(Path.Combine(dir, "a.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("a1") }), ("Sent Items", "IPF.Note", new[] { Stores.Mail("a2") }),
                ("Archive", "IPF.Note", new[] { Stores.Mail("a3") }));
            string b = Stores.Make(Path.Combine(dir, "b.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("b1") }), ("Inbox\\Projects", "IPF.Note", new[] { Stores.Mail("b2") }));
            // A store whose name has no extension, listed in a .csv.
            string c = Stores.Make(Path.Combine(dir, "c"), ("Inbox", "IPF.Note", new[] { Stores.Mail("c1") }));
            string list = Path.Combine(dir, "list.csv");
            File.WriteAllLines(list, new[] { c });
            string[] tree = null;
            string dest = Run(new[] { a, b, list }, "radioButtonJoin", false, app => tree = Tree(app.Get<TreeView>("tveFolderList").Nodes).ToArray());

            // The demo joins the first two folders that hold items, of each file.
            var joined = Stores.Read(Path.Combine(dest, "MergedPST.pst"));
            Assert.Equal(new[] { "a1", "a2", "b1", "b2", "c1" }, joined.Values.SelectMany(s => s).OrderBy(s => s));
            Assert.Equal(new[] { "b2" }, joined["b.pst\\Top of Personal Folders\\Inbox\\Projects"]);
            // The Select Folders tree shows the destination with each source below it.
            Assert.Subset(new HashSet<string>(tree), new HashSet<string> { "MergedPST.pst", "MergedPST.pst\\a", "MergedPST.pst\\b", "MergedPST.pst\\a\\Top of Personal Folders" });
            // c's own node holds its top folder too, besides the node of its mailbox, which has the same name.
            Assert.Equal(2, tree.Count(p => p == "MergedPST.pst\\c\\Top of Personal Folders"));
        }

        private static IEnumerable<string> Tree(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n.FullPath }.Concat(Tree(n.Nodes)));
        }

        /// <summary>The Quick Merge grid: PST File|Mails|Duplicates|Status.</summary>
        private static string[] Grid(App app)
        {
            return app.Get<DataGridView>("dataGridView_DisplayExport").Rows.Cast<DataGridViewRow>()
                .Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray();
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

        /// <summary>Adds the files, picks the mode and a new folder as btn_Browse_Click does after its dialog, optionally ticks Remove Duplicates (OK in its dialog), clicks Merge PST and waits for the end; then the rest of the test in that window.</summary>
        private static string Run(string[] files, string mode, bool removeDuplicates, Action<App> then = null)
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
                Assert.Contains(mode == "radioButtonJoin" ? "The OST files have been joined successfully." : "The OST files have been merged successfully.", app.Alerts);
                Assert.Equal(Path.Combine(dest, "MergedPST.pst"), app.Get<LinkLabel>("lnklbl_MergedPSTPathvalue").Text.Replace('\\', '/'));
                if (then != null) then(app);
            }
            return dest;
        }
    }
}
