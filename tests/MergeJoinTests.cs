/*
 * Runs the wizard end to end for merge and join. Scan adds source stores, picks the mode and waits
 * for the folder tree. Start sets a destination, passes the filter page untouched and waits for
 * the run to end, after which each test reads the output with Stores.Read and the report grid
 * through Rows. Sources builds two fixed stores whose counts the assertions rely on, and Scan
 * accepts an existing window, which the stop test uses to run again after Home.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Aspose.Email.Mapi;
using RalvoVik.Model;
using RalvoVik.Presenter;
using RalvoVik.View;
using Xunit;

namespace RalvoVik.Tests
{
    /// <summary>The wizard's scan, then merge or join into a new or an existing PST.</summary>
    public class MergeJoinTests
    {
        /// <summary>
        /// In joined output each source keeps its own file name and top folder in the path; TopA
        /// prefixes a.pst's folders.
        /// </summary>
        private const string TopA = "a.pst\\Top of Personal Folders\\";

        /// <summary>a.pst: 16 mails in Inbox (the demo keeps 15), one in Inbox\Sub, an empty folder; b.pst: Inbox and Projects.</summary>
        private static string[] Sources(string dir)
        {
            // Worked merge count: 15 Inbox mails kept from a.pst, plus "asub", "b1" and "bp",
            // gives the total of 18 that several tests check.
            return new[]
            {
                Stores.Make(Path.Combine(dir, "a.pst"), ("Inbox", "IPF.Note", Enumerable.Range(0, 16).Select(i => Stores.Mail("a" + i)).ToArray()),
                    ("Inbox\\Sub", "IPF.Note", new[] { Stores.Mail("asub") }), ("Empty", "IPF.Note", new MapiMessage[0])),
                Stores.Make(Path.Combine(dir, "b.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("b1") }), ("Projects", "IPF.Note", new[] { Stores.Mail("bp") }))
            };
        }

        private static BatchOSTManager Manager(App app) { return App.Get<BatchOSTManager>(app.Component("m_objMainFormPresenter"), "m_objBatchOSTManager"); }

        /// <summary>Adds the files (to the given window or a new one), picks Merge or Join, Next, and waits for the scan to fill the tree.</summary>
        internal static App Scan(bool join, string[] files, App app = null)
        {
            // A null app opens a new window; the caller disposes whichever window is returned.
            app = app ?? new App();
            app.AddFiles(files);
            if (join) app.Tick("radioButtonJoin");
            app.Click("btnNext");
            Assert.True(app.WaitFor(() => !app.Get<bool>("m_folderprocess") && Manager(app).m_SourceFilePaths.Count == files.Length));
            return app;
        }

        /// <summary>The destination folder as btnDestNewPSTPath_Click sets it after its dialog (null: keep), then Next, Start.</summary>
        internal static void Start(App app, string dest, bool wait = true)
        {
            // A null dest keeps a destination already set, as MergesIntoExistingPst needs.
            if (dest != null)
            {
                app.Get<TextBox>("txtdestMergeNew").Text = dest;
                app.Set("m_DestinationPath", dest);
                app.Set("m_destinationDirPath", "");
            }
            app.Click("btnselectNext");
            // The filter tab being shown proves btnselectNext accepted the destination before the
            // run starts.
            Assert.Same(app.Get<TabPage>("tbFilter"), app.Get<TabControl>("tabMergeOST").SelectedTab);
            app.Click("btnNextafterFilter");
            // With wait false this returns once the run is started, so the caller can act during
            // it.
            if (wait) Assert.True(app.WaitFor(() => app.Get<Button>("btnstop").Text == "Close"));
        }

        private static string[] Rows(App app)
        {
            // Each row's cell values are joined with '|', so a row reads like
            // "a.pst|16|0|Completed" and tests compare or split whole strings.
            return app.Get<DataGridView>("dataGridView_ExportDisplyReport").Rows.Cast<DataGridViewRow>()
                .Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray();
        }

        private static TreeNode Node(App app, string path)
        {
            // Local recursive function that yields each node before its children, flattening the
            // whole tree.
            IEnumerable<TreeNode> all(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(all(n.Nodes)));
            // Tree paths start at a "Root" node; Single throws unless exactly one node has the
            // path.
            return all(app.Get<TreeView>("tveFolderList").Nodes).Single(n => n.FullPath == "Root\\" + path);
        }

        [Fact]
        public void MergesIntoNewPstThenHomeResets()
        {
            string dir = Stores.NewDir();
            using (App app = Scan(false, Sources(dir)))
            {
                Start(app, dir);

                var merged = Stores.Read(Path.Combine(dir, "BrivaVo", "MergedPSTFile.pst"));
                // The empty folder is kept, b.pst's Inbox joins a.pst's, and Projects is added as
                // a new folder.
                Assert.Equal(new[] { "Empty", "Inbox", "Inbox\\Sub", "Projects" }, merged.Keys.OrderBy(k => k));
                // The order is a0 to a14 from a.pst, then b1.
                Assert.Equal(Enumerable.Range(0, 15).Select(i => "a" + i).Concat(new[] { "b1" }), merged["Inbox"]);
                Assert.Equal(new[] { "asub" }, merged["Inbox\\Sub"]);
                Assert.Equal(new[] { "a.pst|16|0|Completed", "b.pst|2|0|Completed" }, Rows(app));
                Assert.Equal(100, app.Get<ProgressBar>("progressBarMeregJoin").Value);
                Assert.True(File.Exists(Path.Combine(dir, "BrivaVo", "Report", "Export Report", "b.pst.csv")));
                // The link shows the chosen directory, not its BrivaVo subfolder.
                Assert.Equal(dir, app.Get<LinkLabel>("exportDestLinklbl").Text);
                Assert.Contains("The PST files have been merged successfully.", app.Alerts);

                // Home goes back to the add page and empties both the file grid and the report
                // grid.
                app.Click("btn_Home");
                Assert.Same(app.Get<TabPage>("tpAdd"), app.Get<TabControl>("tabMergeOST").SelectedTab);
                Assert.Equal(0, app.Get<DataGridView>("dataGridView_Display").RowCount);
                Assert.Empty(Rows(app));
            }
        }

        [Fact]
        public void JoinsIntoNewPstKeepingEachTree()
        {
            string dir = Stores.NewDir();
            using (App app = Scan(true, Sources(dir)))
            {
                Start(app, dir);

                var joined = Stores.Read(Path.Combine(dir, "BrivaVo", "JoinedPSTFile.pst"));
                // In a join, a.pst's Inbox keeps its 15 mails under its own prefix instead of
                // meeting b.pst's.
                Assert.Equal(15, joined[TopA + "Inbox"].Count);
                Assert.Equal(new[] { "asub" }, joined[TopA + "Inbox\\Sub"]);
                Assert.True(joined.ContainsKey(TopA + "Empty"));
                Assert.Equal(new[] { "b1" }, joined["b.pst\\Top of Personal Folders\\Inbox"]);
                Assert.Equal(new[] { "bp" }, joined["b.pst\\Top of Personal Folders\\Projects"]);
                Assert.Contains("The PST files have been joined successfully.", app.Alerts);
            }
        }

        [Fact]
        public void FailedRunIsNotReportedAsMerged()
        {
            string dir = Stores.NewDir();
            // A file stands where the output folder is to be made.
            File.WriteAllText(Path.Combine(dir, "BrivaVo"), "");
            using (App app = Scan(false, Sources(dir)))
            {
                // Start still waits for Close, so a failed run must end the same way.
                Start(app, dir);
                Assert.DoesNotContain("The PST files have been merged successfully.", app.Alerts);
                // Some alert names the blocked path, and no success alert appears.
                Assert.Contains(app.Alerts, a => a.Contains("BrivaVo"));
            }
        }

        [Fact]
        public void BackAnsweredNoKeepsTheScan()
        {
            string dir = Stores.NewDir();
            using (App app = Scan(false, Sources(dir)))
            {
                // No applies only to the Back confirmation and is restored at once, so later boxes
                // during Start are answered Yes.
                app.Answer = DialogResult.No;
                app.Click("btnBack");
                app.Answer = DialogResult.Yes;
                Assert.Contains("This will clear all scanned data. Do you want to go back to Home?", app.Alerts);
                Assert.Same(app.Get<TabPage>("tpMerge"), app.Get<TabControl>("tabMergeOST").SelectedTab);
                Start(app, dir);
                // The scan survived: 15 + "asub" + "b1" + "bp" = 18 mails merged.
                Assert.Equal(18, Stores.AllSubjects(Path.Combine(dir, "BrivaVo", "MergedPSTFile.pst")).Count);
            }
        }

        [Fact]
        public void MergesIntoExistingPst()
        {
            string dir = Stores.NewDir();
            string existing = Stores.Make(Path.Combine(Stores.NewDir(), "old.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("old") }));
            using (App app = Scan(false, Sources(dir)))
            {
                app.Tick("rdobtnMergeExistingPst");
                // What btnchnageExistingFile_Click sets after its file dialog.
                app.Get<TextBox>("txbDestExistingpst").Text = existing;
                app.Set("m_DestinationPath", existing);
                app.Set("existingPstDestinationFilePath", existing);
                // The existing file's directory is also where the reports are written, as the last
                // check shows.
                app.Set("m_destinationDirPath", Path.GetDirectoryName(existing));
                Start(app, null);

                var merged = Stores.Read(existing);
                // The existing "old" mail stays first, and the new mails follow in source order.
                Assert.Equal(new[] { "old" }.Concat(Enumerable.Range(0, 15).Select(i => "a" + i)).Concat(new[] { "b1" }), merged["Inbox"]);
                Assert.Equal(new[] { "bp" }, merged["Projects"]);
                Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(existing), "Report", "Export Report", "a.pst.csv")));
            }
        }

        [Fact]
        public void MergesOnlySelectedFoldersAndRefusesNone()
        {
            string dir = Stores.NewDir();
            using (App app = Scan(false, Sources(dir)))
            {
                app.Tick("rdoMergeSelectedFolders");
                // Unticking both file nodes leaves no folder chosen.
                Node(app, "a.pst").Checked = false;
                Node(app, "b.pst").Checked = false;
                app.Click("btnselectNext");
                Assert.Contains("There is no Folder(s) selected. Please select Folder(s) for Merge.", app.Alerts);
                Assert.Same(app.Get<TabPage>("tpMerge"), app.Get<TabControl>("tabMergeOST").SelectedTab);

                // Ticking a.pst's Inbox alone also brings its Sub folder, and nothing from b.pst.
                Node(app, TopA + "Inbox").Checked = true;
                Start(app, dir);

                var merged = Stores.Read(Path.Combine(dir, "BrivaVo", "MergedPSTFile.pst"));
                Assert.Equal(new[] { "Inbox", "Inbox\\Sub" }, merged.Keys.OrderBy(k => k));
                Assert.Equal(15, merged["Inbox"].Count);
                Assert.DoesNotContain("b1", merged["Inbox"]);
            }
        }

        [Fact]
        public void MergesIntoSingleFolder()
        {
            string dir = Stores.NewDir();
            using (App app = Scan(false, Sources(dir)))
            {
                app.Tick("chkboxMergeSingleFolder");
                Start(app, dir);

                var merged = Stores.Read(Path.Combine(dir, "BrivaVo", "MergedPSTFile.pst"));
                Assert.Equal(new[] { "All Mails" }, merged.Keys);
                // All 18 mails from every folder of both files go into one "All Mails" folder.
                Assert.Equal(18, merged["All Mails"].Count);
                // Assert.Subset checks that these four subjects, one from each source folder, are
                // among the merged ones.
                Assert.Subset(new HashSet<string>(merged["All Mails"]), new HashSet<string> { "a0", "asub", "b1", "bp" });
            }
        }

        [Fact]
        public void UntickedSingleFolderKeepsTheTree()
        {
            string dir = Stores.NewDir();
            using (App app = Scan(false, Sources(dir)))
            {
                app.Tick("chkboxMergeSingleFolder");
                // Ticking and then unticking must leave the folder tree as it was.
                app.Tick("chkboxMergeSingleFolder", false);
                Start(app, dir);

                var merged = Stores.Read(Path.Combine(dir, "BrivaVo", "MergedPSTFile.pst"));
                Assert.DoesNotContain("All Mails", merged.Keys);
                Assert.Contains("Inbox", merged.Keys);
            }
        }

        [Fact]
        public void SetsPasswordOnNewPst()
        {
            string dir = Stores.NewDir();
            using (App app = Scan(true, Sources(dir)))
            {
                app.OnDialog<AddPasswordForm>(f =>
                {
                    // Both password boxes get the same value through a chained assignment.
                    App.Get<TextBox>(f, "txtPassword").Text = App.Get<TextBox>(f, "txtConfirm").Text = "s3cret";
                    f.AcceptButton.PerformClick();
                });
                // The handler is registered before this tick, which the test expects to open the
                // modal password dialog.
                app.Tick("chkboxSetPasswordPST");
                Start(app, dir);

                string pst = Path.Combine(dir, "BrivaVo", "JoinedPSTFile.pst");
                // The stand-in keeps the password on the store file's root element, after its marker line.
                string text = File.ReadAllText(pst);
                // If the text had no newline, IndexOf returns -1 and Substring(0) parses the whole
                // text.
                Assert.Equal("s3cret", (string)XDocument.Parse(text.Substring(text.IndexOf('\n') + 1)).Root.Attribute("password"));
                // The password does not stop the join from carrying all 18 mails.
                Assert.Equal(18, Stores.AllSubjects(pst).Count);
            }
        }

        [Fact]
        public void StopEndsTheRunAndANewRunFollows()
        {
            string dir = Stores.NewDir();
            // Forty one-mail folders per file keep the run going long enough to be stopped
            // partway.
            var folders = Enumerable.Range(0, 40).Select(i => ("F" + i, "IPF.Note", new[] { Stores.Mail("m" + i) })).ToArray();
            string[] src = { Stores.Make(Path.Combine(dir, "a.pst"), folders), Stores.Make(Path.Combine(dir, "b.pst"), folders) };
            using (App app = Scan(false, src))
            {
                Start(app, dir, false);
                // A report row whose second column is no longer "0" shows the run is under way.
                Assert.True(app.WaitFor(() => Rows(app).Any(r => r.Split('|')[1] != "0")));
                app.Click("btnstop");
                Assert.True(app.WaitFor(() => app.Get<Button>("btnstop").Text == "Close"));

                // Each file walks all 82 scanned paths; the run ends at the stop, within the first file.
                Assert.InRange(Manager(app).m_FolderCompleted, 1, 81);
                // Only the first file's row exists, and it ends in Stopped.
                Assert.EndsWith("|Stopped", Assert.Single(Rows(app)));
                Assert.DoesNotContain("The PST files have been merged successfully.", app.Alerts);

                app.Click("btn_Home");
                // Scan reuses this window after Home, with the same sources.
                Start(Scan(false, src, app), dir);
                // 40 folders × 2 files × 1 mail = 80; the new output lands in BrivaVo(1) while
                // BrivaVo holds the stopped run's output.
                Assert.Equal(80, Stores.AllSubjects(Path.Combine(dir, "BrivaVo(1)", "MergedPSTFile.pst")).Count);
            }
        }
    }
}
