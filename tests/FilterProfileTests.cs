/*
 * Drives the main window through the merge wizard's filter page and its profile choices. Source
 * stores are built with Stores, and the merged result is read back with Stores.Read. Each test
 * opens an App and scans with Scan; the filter tests then reach the filter page through
 * ToFilterPage before touching any filter control. Start clicks the run button and waits for the
 * stop button to read Close. Modal dialogs are answered by registering OnDialog before the click
 * that opens them, and the profile tests write a registry key under ProfilesKey that their finally
 * blocks remove.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Aspose.Email.Mapi;
using Xunit;

namespace RalvoVik.Tests
{
    /// <summary>The filter page and the Outlook profiles, driven from the main window.</summary>
    public class FilterProfileTests
    {
        /// <summary>
        /// Reaches the batch manager through two private fields: first the window's presenter, then
        /// the presenter's manager. Scan reads the manager's source path list to know when scanning
        /// is done.
        /// </summary>
        private static Model.BatchOSTManager Manager(App app) { return App.Get<Model.BatchOSTManager>(app.Component("m_objMainFormPresenter"), "m_objBatchOSTManager"); }

        /// <summary>Adds the files, Next (Merge), and waits for the scan.</summary>
        private static void Scan(App app, params string[] files)
        {
            app.AddFiles(files);
            app.Click("btnNext");
            // The scan runs in the background, so this polls until the window's processing flag
            // clears and the manager holds one source path per file. WaitFor's default limit of 60
            // seconds applies, and a timeout fails the assertion.
            Assert.True(app.WaitFor(() => !app.Get<bool>("m_folderprocess") && Manager(app).m_SourceFilePaths.Count == files.Length));
        }

        /// <summary>Scan, then a new PST in dest (as btnDestNewPSTPath_Click sets it after its dialog), then Next to the filter page.</summary>
        private static void ToFilterPage(App app, string dest, params string[] files)
        {
            Scan(app, files);
            // The values btnDestNewPSTPath_Click would set are copied field by field. An empty
            // m_destinationDirPath is the new PST case; the existing PST test in MergeJoinTests
            // sets it to the file's directory instead.
            app.Get<TextBox>("txtdestMergeNew").Text = dest;
            app.Set("m_DestinationPath", dest);
            app.Set("m_destinationDirPath", "");
            // Leaves the merge page for the filter page, where every tick that follows in the
            // callers takes effect.
            app.Click("btnselectNext");
        }

        /// <summary>Adds a date range through the DateRange dialog.</summary>
        private static void AddRange(App app, DateTime start, DateTime end)
        {
            // OnDialog must be registered before the click because the DateRange dialog is modal.
            // Click blocks inside it, and only the timer started here, ticking in the dialog's
            // message loop, fills the dialog in and closes it.
            app.OnDialog<View.DateRange>(d =>
            {
                // The first DateTimePicker in the dialog's Controls is taken as the start and the
                // second as the end; a dialog with fewer than two pickers throws here.
                DateTimePicker[] pickers = d.Controls.OfType<DateTimePicker>().ToArray();
                pickers[0].Value = start;
                pickers[1].Value = end;
                // Pressing the accept button ends the modal loop, so app.Click("btnAddDateRange")
                // returns with a new row in the range grid.
                d.AcceptButton.PerformClick();
            });
            app.Click("btnAddDateRange");
        }

        private static void Start(App app)
        {
            // Waits up to 120000 ms, twice WaitFor's default; the run counts as over once
            // btnstop's text turns to Close.
            app.Click("btnNextafterFilter");
            Assert.True(app.WaitFor(() => app.Get<Button>("btnstop").Text == "Close", 120000));
        }

        [Fact]
        public void FilterPageLeavesOutWhatItsOptionsExclude()
        {
            // Separate directories keep sources and output apart, so Stores.Read on dest sees only
            // the merged store.
            string dir = Stores.NewDir(), dest = Stores.NewDir();
            // a.pst is built so that each filter below removes something different: an old mail, a
            // spam sender, a calendar, Deleted Items, Junk E-mail and an empty folder. From this
            // file only "in range" should survive.
            string a = Stores.Make(Path.Combine(dir, "a.pst"),
                ("Inbox", "IPF.Note", new[] { Stores.Mail("in range"), Stores.Mail("too old", sent: new DateTime(2020, 1, 1)), Stores.Mail("from spam", "spam@bad.example") }),
                ("Calendar", "IPF.Appointment", new[] { Stores.Item("IPM.Appointment", "meeting") }),
                ("Deleted Items", "IPF.Note", new[] { Stores.Mail("deleted") }),
                ("Junk E-mail", "IPF.Note", new[] { Stores.Mail("junk") }),
                ("Empty", "IPF.Note", new MapiMessage[0]));
            string b = Stores.Make(Path.Combine(dir, "b.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("second") }));
            using (App app = new App())
            {
                ToFilterPage(app, dest, a, b);
                // Unticking the calendar type drops the Calendar folder together with its
                // "meeting".
                app.Tick("ckbCalFilter", false);
                AddRange(app, new DateTime(2024, 1, 1), DateTime.Today);
                // A second range that would admit "too old" is added and then removed again, so
                // only the first range filters the run.
                AddRange(app, new DateTime(2019, 1, 1), new DateTime(2020, 12, 31));
                DataGridView ranges = app.Get<DataGridView>("sysDataGridView1");
                // ClearSelection runs first so that only row 1, the second range, is selected when
                // Remove is clicked. The row count of 1 proves exactly one range went.
                ranges.ClearSelection();
                ranges.Rows[1].Selected = true;
                app.Click("btnRemoveDateRange");
                Assert.Equal(1, ranges.RowCount);
                // Skipping a sender needs both the tick and the address text; the text matches the
                // "from spam" mail's sender.
                app.Tick("sysSkipSenderEmails");
                app.Get<TextBox>("systxtbSkipSenderEmails").Text = "spam@bad.example";
                app.Tick("sysChbExcludeDeleted");
                // Ticks the option named sysChbExcludeChunksFolder; the output check below shows
                // Junk E-mail gone along with the other excluded folders.
                app.Tick("sysChbExcludeChunksFolder");
                app.Tick("sysChbExcludeEmptyFolder");
                Start(app);
                // The merged store lands as MergedPSTFile.pst in a BrivaVo folder under the chosen
                // destination.
                var output = Stores.Read(Path.Combine(dest, "BrivaVo", "MergedPSTFile.pst"));
                // Inbox is the only folder left: Calendar, Deleted Items, Junk E-mail and Empty
                // are all filtered out, and b.pst's Inbox merges into a.pst's.
                Assert.Equal(new[] { "Inbox" }, output.Keys.ToArray());
                // Sorting makes the check independent of merge order; "second" comes from b.pst,
                // which no filter touches.
                Assert.Equal(new[] { "in range", "second" }, output["Inbox"].OrderBy(s => s).ToArray());
                // A CSV report per source file is written under Report\Export Report beside the
                // merged store.
                Assert.True(File.Exists(Path.Combine(dest, "BrivaVo", "Report", "Export Report", "a.pst.csv")));
            }
        }

        /// <summary>
        /// Builds one folder tuple for Stores.Make whose items all share the given message class.
        /// Each item carries a FullName property equal to its subject.
        /// </summary>
        private static (string, string, MapiMessage[]) Kind(string folder, string containerClass, string messageClass, params string[] subjects)
        {
            return (folder, containerClass, subjects.Select(x => Stores.Item(messageClass, x, ("FullName", x))).ToArray());
        }

        [Fact]
        public void SkipsDuplicatesOfEveryKindByTheChosenCriteria()
        {
            string dir = Stores.NewDir(), dest = Stores.NewDir();
            MapiMessage other = Stores.Mail("reply");
            other.Body = "another body";
            // Each entry packs the folder name, container class and message class separated by
            // '|'; these are split below into Kind's arguments.
            string[] kinds = { "Calendar|IPF.Appointment|IPM.Appointment", "Contacts|IPF.Contact|IPM.Contact", "Tasks|IPF.Task|IPM.Task", "Journal|IPF.Journal|IPM.Activity", "Notes|IPF.StickyNote|IPM.StickyNote" };
            // a.pst gets one "x" item in each of the five kinds plus two Inbox mails. b.pst gets
            // "x" and "y" in each kind plus three Inbox mails, where "other" shares the "reply"
            // subject but not its body.
            var a = kinds.Select(k => k.Split('|')).Select(k => Kind(k[0], k[1], k[2], "x")).Concat(new[] { ("Inbox", "IPF.Note", new[] { Stores.Mail("dup"), Stores.Mail("reply") }) });
            var b = kinds.Select(k => k.Split('|')).Select(k => Kind(k[0], k[1], k[2], "x", "y")).Concat(new[] { ("Inbox", "IPF.Note", new[] { Stores.Mail("dup"), other, Stores.Mail("b only") }) });
            using (App app = new App())
            {
                ToFilterPage(app, dest, Stores.Make(Path.Combine(dir, "a.pst"), a.ToArray()), Stores.Make(Path.Combine(dir, "b.pst"), b.ToArray()));
                app.Tick("sysChbSkipDuplicateItems");
                // Mails compare without their body: the two "reply" mails become duplicates.
                app.OnDialog<View.RemoveDuplicateOptionForm>(f =>
                {
                    // Finds the "Mails" group by its caption and its "Body" box by its text; First
                    // throws if either caption is missing.
                    f.Controls.OfType<GroupBox>().First(g => g.Text == "Mails").Controls.OfType<CheckBox>().First(c => c.Text == "Body").Checked = false;
                    f.AcceptButton.PerformClick();
                });
                // The criteria dialog is modal, which is why its handler was registered above
                // before this click.
                app.Click("sysbtnSpecifyCriteria");
                // Ticking chkBox_ReportFormat changes the report file to PDF, as the b.pst.pdf
                // check below confirms.
                app.Tick("chkBox_ReportFormat");
                Start(app);

                var output = Stores.Read(Path.Combine(dest, "BrivaVo", "MergedPSTFile.pst"));
                // Every kind keeps exactly one "x" and one "y", because b.pst's "x" duplicates
                // a.pst's and is skipped.
                foreach (string k in kinds)
                    Assert.Equal(new[] { "x", "y" }, output[k.Split('|')[0]].OrderBy(x => x));
                // Inbox keeps a single "dup" and a single "reply", both from a.pst, plus "b only".
                Assert.Equal(new[] { "b only", "dup", "reply" }, output["Inbox"].OrderBy(x => x));
                // Row 1 holds the second source file's report line.
                DataGridViewRow row = app.Get<DataGridView>("dataGridView_ExportDisplyReport").Rows[1];
                Assert.Equal("b.pst", row.Cells["Column_PST_file_name"].Value);
                // Worked count for b.pst: five "x" items, plus "dup", plus "reply" matched without
                // its body, gives 5 + 1 + 1 = 7 duplicates skipped.
                Assert.Equal(7, Convert.ToInt32(row.Cells["Column_duplicate_items"].Value));
                Assert.True(File.Exists(Path.Combine(dest, "BrivaVo", "Report", "Export Report", "b.pst.pdf")));
            }
        }

        [Fact]
        public void StartRefusesMissingTypesSendersAndSplitSize()
        {
            // This test only checks refusals, so the source stores and the destination share one
            // directory.
            string dir = Stores.NewDir();
            using (App app = new App())
            {
                ToFilterPage(app, dir, Stores.Make(Path.Combine(dir, "a.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("m") })),
                    Stores.Make(Path.Combine(dir, "b.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("n") })));
                // Clears old alerts, tries to start, and requires the given alert. The tab must
                // stay on the filter page, which proves the run did not begin.
                void Refused(string alert)
                {
                    app.Alerts.Clear();
                    app.Click("btnNextafterFilter");
                    Assert.Contains(alert, app.Alerts);
                    Assert.Same(app.Get<TabPage>("tbFilter"), app.Get<TabControl>("tabMergeOST").SelectedTab);
                }
                // Having all six item type boxes unticked is the first refused case.
                foreach (string box in new[] { "chbMailFilter", "ckbCalFilter", "chbContactsFilter", "chbTaskFilter", "chbJournalFilter", "chbNotesFilter" })
                    app.Tick(box, false);
                Refused("Please select at least one Item type.");
                // Each later case first removes the previous refusal's cause, so only one check
                // fails at a time.
                app.Tick("chbMailFilter");
                app.Tick("sysSkipSenderEmails");
                // The expected text keeps its leading space, since Assert.Contains on the alert
                // list compares whole strings.
                Refused(" Please enter the sender's email address.");
                TextBox senders = app.Get<TextBox>("systxtbSkipSenderEmails");
                // One valid address and one invalid one: the whole entry is refused.
                senders.Text = "ok@example.com, not an address";
                Refused("Invalid email format. Please enter a valid email address.");
                // After the refusal the sender box is emptied, and no address is kept in
                // m_SkipEmailList, not even the valid one.
                Assert.Equal("", senders.Text);
                Assert.Empty(app.Get<System.Collections.Generic.List<string>>("m_SkipEmailList"));
                app.Tick("sysSkipSenderEmails", false);
                // Sender skipping is unticked first so that its empty box is not the refusal met;
                // splitting then needs a size.
                app.Tick("sysSplitPSTChkb");
                app.Get<NumericUpDown>("numericUpDown1").Controls.OfType<TextBox>().Single().Text = "";   // the user empties the box
                Refused("Please select split pst size to continue.");
            }
        }

        [Fact]
        public void SplitsTheMergedPstPastTheChosenSizeOnlyWhileTicked()
        {
            string dir = Stores.NewDir();
            // Every directory made here is collected for the deleting loop after the using block.
            // A failed assertion skips that loop.
            List<string> dirs = new List<string> { dir };
            MapiMessage Big(string subject)
            {
                MapiMessage m = Stores.Mail(subject);
                // Each Big mail carries a 20 << 20 = 20,971,520 byte attachment, so a.pst's two
                // mails hold 41,943,040 bytes of attachment data.
                m.Attachments.Add(new MapiAttachment { LongFileName = "big.bin", DisplayName = "big.bin", BinaryData = new byte[20 << 20] });
                return m;
            }
            string[] files = { Stores.Make(Path.Combine(dir, "a.pst"), ("Inbox", "IPF.Note", new[] { Big("big1"), Big("big2") })),
                Stores.Make(Path.Combine(dir, "b.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("b1") })) };
            using (App app = new App())
            {
                // A wizard merge, split at 50 MB (the least the controls allow) or not; Home after it.
                string Wizard(bool split)
                {
                    // Each wizard run gets its own destination, so one run's files never show up
                    // in a later run's listing.
                    string dest = Stores.NewDir();
                    dirs.Add(dest);
                    ToFilterPage(app, dest, files);
                    // The split box is set explicitly either way, which lets a run without split
                    // follow one with it.
                    app.Tick("sysSplitPSTChkb", split);
                    // The unit box must read MB, so the value 50 below means 50 MB.
                    Assert.Equal("MB", app.Get<ComboBox>("cmbSelectMbGb").SelectedItem);
                    app.Get<NumericUpDown>("numericUpDown1").Value = 50;
                    Start(app);
                    // Home returns the window to its first page so the next Wizard call can add
                    // files again.
                    app.Click("btn_Home");
                    return Path.Combine(dest, "BrivaVo");
                }
                string parts = Wizard(true);
                // The first part holds only big1; the second, checked next, holds big2 and b1.
                Assert.Equal(new[] { "big1" }, Stores.AllSubjects(Path.Combine(parts, "MergedPSTFile.pst")));
                Assert.Equal(new[] { "big2", "b1" }, Stores.AllSubjects(Path.Combine(parts, "MergedPSTFile_1.pst")));
                // After the split run, the writer's destination path names the last part written.
                // GetFullPath normalizes both sides before comparing.
                Assert.Equal(Path.GetFullPath(Path.Combine(parts, "MergedPSTFile_1.pst")), Path.GetFullPath(Manager(app).m_objWriterManager.m_strDestPstPath));

                // After a split run, one unticked: one PST.
                Assert.Equal(new[] { "MergedPSTFile.pst" }, Directory.GetFiles(Wizard(false), "*.pst").Select(Path.GetFileName));

                // After a split run, the one-page merge without its split: one PST.
                Wizard(true);
                // The one-page merge writes to its own directory through txtSavePst and
                // btn_MergePST, outside the wizard.
                string onePage = Stores.NewDir();
                dirs.Add(onePage);
                app.AddFiles(files);
                app.Get<TextBox>("txtSavePst").Text = onePage;
                app.Click("btn_MergePST");
                // That merge signals its end on btn_stopMerge rather than btnstop.
                Assert.True(app.WaitFor(() => app.Get<Button>("btn_stopMerge").Text == "Close", 120000));
                // Only MergedPST.pst appears, so the split ticked in the preceding wizard run does
                // not carry into the one-page merge.
                Assert.Equal(new[] { "MergedPST.pst" }, Directory.GetFiles(onePage, "*.pst").Select(Path.GetFileName));
                Assert.Equal(new[] { "b1", "big1", "big2" }, Stores.AllSubjects(Path.Combine(onePage, "MergedPST.pst")).OrderBy(s => s));
            }
            // Deletes every directory recorded in dirs, output directories and sources alike,
            // recursively.
            foreach (string d in dirs)
                Directory.Delete(d, true);
        }

        /// <summary>An Outlook profile as the Redemption stand-in finds it (Mono keeps registry key names in lower case).</summary>
        private static string Profile(string store)
        {
            // An eight-character slice of a new Guid keeps each profile name distinct across runs.
            string name = "w3prof" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // CreateSubKey creates any missing intermediate keys, or opens the key if it exists.
            // The value stores the given store path.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ProfilesKey + "\\" + name))
                key.SetValue("001f6700", store);
            return name;
        }

        /// <summary>
        /// Both Profile and the tests' finally blocks join this path with the profile name.
        /// </summary>
        private const string ProfilesKey = @"Software\Microsoft\Office\16.0\Outlook\Profiles";

        [Fact]
        public void NextListsTheOutlookProfilesAndTheOutlookOptionsCheckTheirNeeds()
        {
            // The store file is never created; this test only lists the profile and checks
            // refusals.
            string dir = Stores.NewDir(), name = Profile(Path.Combine(dir, "store.pst"));
            try
            {
                using (App app = new App())
                {
                    Scan(app, Stores.Make(Path.Combine(dir, "a.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("m") })),
                        Stores.Make(Path.Combine(dir, "b.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("n") })));
                    // Scanning alone fills the profile combo box, and the new profile's name must
                    // be among its items.
                    Assert.Contains(name, app.Get<ComboBox>("combOutlookProfile").Items.Cast<string>());

                    // Adding the result to Outlook needs Outlook, which IsOutlookInstalled does not find here.
                    app.Tick("chkboxAddPSTMsOutlook");
                    Assert.Contains("Outlook is not install Please install Outlook.", app.Alerts);
                    // Besides the alert, the refused tick is taken back.
                    Assert.False(app.Get<CheckBox>("chkboxAddPSTMsOutlook").Checked);

                    // Choosing the profile as merge target with no profile selected must be
                    // refused, and the window must stay on the merge page.
                    app.Tick("rdobtnMergeOF");
                    app.Click("btnselectNext");
                    Assert.Contains("Please select outlook profile.", app.Alerts);
                    Assert.Same(app.Get<TabPage>("tpMerge"), app.Get<TabControl>("tabMergeOST").SelectedTab);
                }
            }
            finally { Registry.CurrentUser.DeleteSubKeyTree(ProfilesKey + "\\" + name); }
        }

        [Fact]
        public void MergesIntoTheOutlookProfilesStore()
        {
            // The profile's store already holds one mail, so the merge must add to it rather than
            // replace it.
            string dir = Stores.NewDir(), store = Stores.Make(Path.Combine(dir, "store.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("already there") }));
            string name = Profile(store);
            try
            {
                using (App app = new App())
                {
                    Scan(app, Stores.Make(Path.Combine(dir, "a.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("a1") }), ("Calendar", "IPF.Appointment", new[] { Stores.Item("IPM.Appointment", "meet") })),
                        Stores.Make(Path.Combine(dir, "b.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("b1") })));
                    app.Tick("rdobtnMergeOF");
                    // The combo box items are the profile names, as the previous test reads them
                    // with Cast<string>, so the name selects directly.
                    app.Get<ComboBox>("combOutlookProfile").SelectedItem = name;
                    // Moves to the filter page; Start then runs the merge with the filters left as
                    // they are.
                    app.Click("btnselectNext");
                    Start(app);

                    var output = Stores.Read(store);
                    // The order is checked unsorted: the existing mail first, then a.pst's, then
                    // b.pst's.
                    Assert.Equal(new[] { "already there", "a1", "b1" }, output["Inbox"]);
                    Assert.Equal(new[] { "meet" }, output["Calendar"]);
                    // Reports go to a desktop folder named after the profile, and the result link
                    // shows that folder.
                    string reports = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\OutlookProfile\\" + name;
                    Assert.Equal(reports, app.Get<LinkLabel>("exportDestLinklbl").Text);
                    Assert.True(File.Exists(Path.Combine(reports, "Report", "Export Report", "a.pst.csv")));
                }
            }
            finally { Registry.CurrentUser.DeleteSubKeyTree(ProfilesKey + "\\" + name); }
        }
    }
}
