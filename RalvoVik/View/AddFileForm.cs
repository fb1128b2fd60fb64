using System.Windows.Forms;

namespace RalvoVik.View
{
    /// <summary>
    /// Add-file view taken by a MainFormPresenter constructor overload; files are added through
    /// the main window.
    /// </summary>
    public class AddFileForm : Form
    {
    }
}
