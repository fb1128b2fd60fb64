/*
 * Starts the application, checks it opens as the demo on the Add tab, then adds one single-mail
 * store and checks that the file grid lists its path and enables Remove All.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace RalvoVik.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartsAsDemoOnAddTabAndAddsAPst()
        {
            string pst = Stores.Make(Path.Combine(Stores.NewDir(), "a.pst"), ("Inbox", "IPF.Note", new[] { Stores.Mail("hello") }));
            using (App app = new App())
            {
                Assert.True(app.Get<bool>("m_IsDemoVersion"));
                Assert.Same(app.Get<TabPage>("tpAdd"), app.Get<TabControl>("tabMergeOST").SelectedTab);

                app.AddFiles(new[] { pst });

                DataGridView grid = app.Get<DataGridView>("dataGridView_Display");
                Assert.Equal(1, grid.RowCount);
                // The grid holds the full path in its second cell, not its first.
                Assert.Equal(pst, grid.Rows[0].Cells[1].Value);
                Assert.True(app.Get<Button>("button_RemoveAll").Enabled);
            }
        }
    }
}
