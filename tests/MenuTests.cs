/*
 * Checks two menu actions of the main window. The display name dialog's entry becomes the file
 * name the writer uses for a one-page merge, and re-activation asks first and deletes the
 * activation file only on a Yes answer.
 */
using System.IO;
using System.Windows.Forms;
using RalvoVik.Model;
using RalvoVik.Presenter;
using Xunit;

namespace RalvoVik.Tests
{
    /// <summary>The main window's menu: display name and re-activation.</summary>
    public class MenuTests
    {
        [Fact]
        public void DisplayNameBecomesTheOnePageMergePstName()
        {
            string dir = Stores.NewDir();
            using (App app = new App())
            {
                // The Name dialog is modal, so its handler is registered before
                // toolstrip_displayname is clicked.
                app.OnDialog<View.Name>(d =>
                {
                    App.Get<TextBox>(d, "txtName").Text = "Q3/Archive";
                    ((Button)d.AcceptButton).PerformClick();
                });
                app.Click("toolstrip_displayname");

                // Only the output folder is set before mergePst is called on the writer directly,
                // so no files are merged.
                app.Set("m_strfoldrPath", dir);
                WriterManager writer = App.Get<BatchOSTManager>(app.Component("m_objMainFormPresenter"), "m_objBatchOSTManager").m_objWriterManager;
                writer.mergePst();
                // The '/' in "Q3/Archive" comes out as '_' in the file name.
                Assert.Equal("Q3_Archive.pst", writer.m_strDestPstName);
                Assert.Equal(dir + "\\Q3_Archive.pst", writer.m_strDestPstPath);
            }
        }

        [Fact]
        public void ReActivationAsksThenDeletesTheActivationFile()
        {
            // The activation file is written beside the program's assembly.
            string pcf = Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "CustomerDetails.pcf");
            File.WriteAllText(pcf, "activation data");
            try
            {
                using (App app = new App())
                {
                    app.Alerts.Clear();
                    // Answering No to the confirmation must leave the file in place.
                    app.Answer = DialogResult.No;
                    app.Click("reActivationToolStripMenuItem");
                    Assert.Equal(new[] { "Do you want to activate the product using new activation key?" }, app.Alerts);
                    Assert.True(File.Exists(pcf));

                    app.Answer = DialogResult.Yes;
                    app.Click("reActivationToolStripMenuItem");
                    Assert.False(File.Exists(pcf));
                }
            }
            finally
            {
                // File.Delete does not throw when the file is already gone, so this cleanup works
                // whether or not the Yes branch deleted it.
                File.Delete(pcf);
            }
        }
    }
}
