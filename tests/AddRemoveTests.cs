/*
 * xUnit tests that drive the main window through App and check the listed paths, the buttons'
 * enabled states and the alert texts in app.Alerts. Pst makes a real store with one Inbox mail in
 * a fresh folder, creating subfolders on the way. Files reach the list through app.AddFiles, the
 * Search Drive dialog, button clicks or Alt-key messages. Paths then reads the grid's path column.
 * A dialog is driven by a callback registered with app.OnDialog before the click that opens it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RalvoVik.View;
using Xunit;

namespace RalvoVik.Tests
{
    /// <summary>Add File, Add Folder, a .csv list, Search Drive, Remove and Remove All from the main window.</summary>
    public class AddRemoveTests
    {
        /// <summary>
        /// Alert texts are compared exactly, so this keeps the program's wording as it is shown.
        /// </summary>
        private const string AlreadyListed = "Files are already exist in the list. Duplicate files will be skipped.";

        private static string Pst(string dir, string name, string subject = "hello")
        {
            // Names use '\\' for nesting and are turned into the platform's separator, so
            // "sub\\deeper\\b.pst" works on every OS.
            string path = Path.Combine(dir, name.Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return Stores.Make(path, ("Inbox", "IPF.Note", new[] { Stores.Mail(subject) }));
        }

        private static List<string> Paths(App app)
        {
            // Column 1 holds the full path; column 0 and the size in column 2 are checked on their
            // own.
            return app.Get<DataGridView>("dataGridView_Display").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).ToList();
        }

        [Fact]
        public void AddFileListsPstsAndRefusesNonPstAndListedFiles()
        {
            string dir = Stores.NewDir();
            string a = Pst(dir, "a.pst"), b = Pst(dir, "b.pst", new string('x', 5000));
            string txt = Path.Combine(dir, "notes.txt"), bad = Path.Combine(dir, "bad.pst");
            File.WriteAllText(txt, "text");
            File.WriteAllText(bad, "not a store");
            using (App app = new App())
            {
                app.AddFiles(new[] { a, b });
                Assert.Equal(new[] { a, b }, Paths(app));
                DataGridViewRow row = app.Get<DataGridView>("dataGridView_Display").Rows[1];
                Assert.NotNull(row.Cells[0].Value);
                Assert.Equal(new FileInfo(b).Length / 1024, row.Cells[2].Value);
                Assert.True(new FileInfo(b).Length >= 1024);

                app.Alerts.Clear();
                // The order is asserted. notes.txt is refused by its extension and bad.pst by its
                // content. a and b, already listed, bring one shared alert rather than one each.
                app.AddFiles(new[] { txt, bad, a, b });
                Assert.Equal(new[] { a, b }, Paths(app));
                Assert.Equal(new[] { "notes.txt is not a PST file.", "PST file are corrupted.Please select valid PST file.", AlreadyListed }, app.Alerts);
                // Refused files leave the earlier list and the Merge button as they were.
                Assert.True(app.Get<Button>("btn_MergePST").Enabled);
            }
        }

        [Fact]
        public void NextWithNoFilesKeepsAddingOpen()
        {
            using (App app = new App())
            {
                // Next with an empty list only alerts; the Add File and Add Folder menu items stay
                // enabled.
                app.Click("btnNext");
                Assert.Contains("Please select at least 1 PST file to proceed.", app.Alerts);
                Assert.True(app.Get<ToolStripMenuItem>("ToolStripMenuItem_AddFile").Enabled);
                Assert.True(app.Get<ToolStripMenuItem>("ToolStripMenuItem_AddFolder").Enabled);
            }
        }

        [Fact]
        public void AddFolderAddsEveryPstBelowItAndWarnsOnceWhenListed()
        {
            string dir = Stores.NewDir();
            string a = Pst(dir, "a.pst"), b = Pst(dir, "sub\\deeper\\b.pst");
            File.WriteAllText(Path.Combine(dir, "sub", "notes.txt"), "text");
            // A file that is not a store is refused on its own; the files after it are still added.
            File.WriteAllText(Path.Combine(dir, "sub", "bad.pst"), "not a store");
            // Add Folder's corrupted-file alert has no final period, unlike Add File's; both are
            // compared exactly.
            const string Corrupted = "PST file are corrupted.Please select valid PST file";
            using (App app = new App())
            {
                app.Alerts.Clear();
                app.AddFiles(new[] { dir }); // what ToolStripMenuItem_AddFolder_Click does after its dialog
                // Sorting by length puts a.pst before sub\deeper\b.pst, so the test does not
                // depend on the order folders are walked.
                Assert.Equal(new[] { a, b }, Paths(app).OrderBy(p => p.Length));
                Assert.Equal(new[] { Corrupted }, app.Alerts);

                app.Alerts.Clear();
                // Adding the same folder again refuses bad.pst again. It then gives one
                // AlreadyListed alert for both listed stores, and the grid stays at two rows.
                app.AddFiles(new[] { dir });
                Assert.Equal(2, app.Get<DataGridView>("dataGridView_Display").RowCount);
                Assert.Equal(new[] { Corrupted, AlreadyListed }, app.Alerts);
            }
        }

        [Fact]
        public void CsvListAddsFullPathsLikeAddFileAndSkipsListedOnes()
        {
            string dir = Stores.NewDir();
            string a = Pst(dir, "a.pst"), b = Pst(dir, "b.pst");
            string csv = Path.Combine(dir, "list.csv");
            File.WriteAllLines(csv, new[] { a, Path.Combine(dir, "missing.pst"), b });
            using (App app = new App())
            {
                app.AddFiles(new[] { a });
                app.AddFiles(new[] { csv });
                Assert.Equal(new[] { a, b }, Paths(app));
                Assert.Equal(new FileInfo(b).Length / 1024, app.Get<DataGridView>("dataGridView_Display").Rows[1].Cells[2].Value);
            }
        }

        /// <summary>Runs Search Drive as a user does: the button opens the dialog, which searches, ticks and adds.</summary>
        private static List<string> Search(App app, string folder, bool subFolders, Action<SearchFilesForm> tick)
        {
            List<string> found = null;
            // The callback runs while the dialog is open and does all the work in it. The finally
            // block closes the dialog if it is still open, so the Click at the end can return.
            app.OnDialog<SearchFilesForm>(f =>
            {
                try
                {
                    f.cbbfordrive.Text = folder;
                    App.Get<CheckBox>(f, "chkboxSearchInsubfdr").Checked = subFolders;
                    App.Get<Button>(f, "btnSearchFiles").PerformClick();
                    // Waits until the button text is back to "Search File(s)", i.e. the search has
                    // ended.
                    app.WaitFor(() => App.Get<Button>(f, "btnSearchFiles").Text == "Search File(s)", 20000);
                    // Reads the dialog's result table rather than the grid rows, sorted so the
                    // comparison does not depend on search order.
                    found = f.dataGridviewForSearchFiles.m_dtCacheSource.Rows.Cast<DataRow>().Select(r => (string)r["File Path"]).OrderBy(p => p).ToList();
                    tick(f);
                    f.Addfilebtn.PerformClick();
                }
                finally
                {
                    if (f.Visible) f.Close();
                }
            });
            app.Click("btnSearchFileInDrive");
            return found;
        }

        [Fact]
        public void SearchDriveFindsPstsInSubfoldersIncludingHiddenOnesAndAddsTheTicked()
        {
            string dir = Stores.NewDir();
            string a = Pst(dir, "a.pst"), b = Pst(dir, "sub\\b.pst"), c = Pst(dir, ".hidden\\c.pst");
            File.WriteAllText(Path.Combine(dir, "sub", "notes.txt"), "text");
            using (App app = new App())
            {
                // Without subfolders only a.pst is found; a click on its box ticks that one row.
                List<string> found = Search(app, dir, false, f =>
                    typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(f.dataGridviewForSearchFiles, new object[] { new DataGridViewCellEventArgs(0, 0) }));
                Assert.Equal(new[] { a }, found);
                Assert.Equal(new[] { a }, Paths(app));
                Assert.True(app.Get<Button>("btn_MergePST").Enabled);

                // With subfolders the hidden one is searched too; answering No to a new search keeps
                // the results and the dialog ready; the header box ticks every row.
                app.Alerts.Clear();
                string afterNo = null;
                found = Search(app, dir, true, f =>
                {
                    // Answering No to the "remove the previous search result" prompt must leave
                    // the dialog usable. afterNo records the button text and the Add button's
                    // state right after that answer.
                    app.Answer = DialogResult.No;
                    App.Get<Button>(f, "btnSearchFiles").PerformClick();
                    app.Answer = DialogResult.Yes;
                    afterNo = App.Get<Button>(f, "btnSearchFiles").Text + "|" + f.Addfilebtn.Enabled;
                    // Ticking the header box ticks every result row, so all three are added.
                    // a.pst, already listed, gives the AlreadyListed alert.
                    App.Get<CheckBox>(f, "m_CheckboxHeader").Checked = true;
                });
                Assert.Equal("Search File(s)|True", afterNo);
                Assert.Equal(new[] { a, b, c }.OrderBy(p => p), found);
                Assert.Equal(new[] { a, b, c }.OrderBy(p => p), Paths(app).OrderBy(p => p));
                Assert.Equal(new[] { "This action will remove the previous search result. Would you like to continue?", AlreadyListed }, app.Alerts);
            }
        }

        [Fact]
        public void RemoveAndRemoveAllThroughButtonsAndAltKeys()
        {
            string dir = Stores.NewDir();
            string a = Pst(dir, "a.pst"), b = Pst(dir, "b.pst"), c = Pst(dir, "c.pst");
            using (App app = new App())
            {
                DataGridView grid = app.Get<DataGridView>("dataGridView_Display");
                app.AddFiles(new[] { a, b, c });
                grid.ClearSelection();
                // Row 1 is b.pst, so removing the selection leaves a and c.
                grid.Rows[1].Selected = true;
                app.Click("button_Remove");
                Assert.Equal(new[] { a, c }, Paths(app));

                grid.ClearSelection();
                grid.Rows[0].Selected = true;
                // Alt+M removes the selected row, a.pst. Alt+L then clears the list, after which
                // Remove, Remove All and Merge are all disabled.
                Key(app, Keys.Alt | Keys.M);
                Assert.Equal(new[] { c }, Paths(app));

                app.AddFiles(new[] { a });
                Key(app, Keys.Alt | Keys.L);
                Assert.Empty(Paths(app));
                Assert.False(app.Get<Button>("button_Remove").Enabled || app.Get<Button>("button_RemoveAll").Enabled || app.Get<Button>("btn_MergePST").Enabled);
            }
        }

        /// <summary>Alt+key as the keyboard delivers it: WM_SYSKEYDOWN reaches ProcessCmdKey, then WM_SYSCHAR the buttons' mnemonics.</summary>
        private static void Key(App app, Keys keys)
        {
            // 0x104 is WM_SYSKEYDOWN and 0x106 is WM_SYSCHAR. The char is the lower-case letter of
            // the key, e.g. 'm' for Keys.M, as a mnemonic receives it.
            typeof(MainForm).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(app.Form, new object[] { Message.Create(app.Form.Handle, 0x104, IntPtr.Zero, IntPtr.Zero), keys });
            Message sysChar = Message.Create(app.Form.Handle, 0x106, (IntPtr)char.ToLower((char)(keys & Keys.KeyCode)), IntPtr.Zero);
            app.Form.PreProcessMessage(ref sysChar);
            // Lets the form finish handling the messages before the test reads the grid.
            app.Pump();
        }
    }
}
