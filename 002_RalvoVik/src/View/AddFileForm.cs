namespace RalvoVik.View {
    using System.Windows.Forms;

    /// <summary>
    /// Add-file view taken by a MainFormPresenter constructor overload; files are added through
    /// the main window.
    /// </summary>
    public class AddFileForm : Form {
    }
}
