/*
 * Checks the export form's choices before an export. PathValidation turns the checked radio
 * buttons into an ExportAs value, copies the chosen naming convention and destination into the
 * form's fields, and returns true only when a destination path was entered. Errors are logged
 * through log4net under the class and method name, and the method then returns false.
 */
namespace RalvoVik.Presenter {
    using System;
    using log4net;
    using SysFramework.Tools;
    using RalvoVik.Classes;
    using RalvoVik.Model;
    using RalvoVik.View;
    
    public class ExportFormPresenter {
        
        public static ILog m_objLogFile = LogManager.GetLogger("ExportFormPresenter");
        
        private string CLASS_NAME;
        
        private ExportForm m_objExportForm;
        
        private MainForm m_objMainForm;
        
        private BatchOSTManager m_objBatchOSTManager;
        
        private ReaderManager m_objReaderManager;
        
        public ExportFormPresenter(ExportForm p_objExportForm, MainForm p_objMainForm) {
            this.CLASS_NAME = "ExportFormPresenter";
            this.m_objExportForm = null;
            this.m_objMainForm = null;
            this.m_objBatchOSTManager = null;
            // Only the reader manager is created here; the batch manager stays null in this code.
            this.m_objReaderManager = new ReaderManager();
            this.m_objExportForm = p_objExportForm;
            this.m_objMainForm = p_objMainForm;
        }
        
        public bool PathValidation(string p_DestPath, bool p_DemoVersion) {
            string lStrFunctionName = "PathValidation";
            bool returnflag = false;
            try {
                // PST splits on the Outlook radio button; when none of PST, EML or MSG is checked,
                // PDF is the fallback.
                if (this.m_objExportForm.radioButton_PSTFile.Checked) {
                    if (this.m_objExportForm.radioButton_WithOutlook.Checked) this.m_objExportForm.m_objExportAs = OperationParam.ExportAs.PST_WithOutlook; else this.m_objExportForm.m_objExportAs = OperationParam.ExportAs.PST_WithoutOutlook;
                }
                else if (this.m_objExportForm.radioButton_EMLFile.Checked) {
                    this.m_objExportForm.m_objExportAs = OperationParam.ExportAs.EML;
                }
                else if (this.m_objExportForm.radioButton_MSGFile.Checked) {
                    this.m_objExportForm.m_objExportAs = OperationParam.ExportAs.MSG;
                }
                else {
                    this.m_objExportForm.m_objExportAs = OperationParam.ExportAs.PDF;
                }
                // With no selection, SelectedItem is null and ToString throws; the catch logs it
                // and the method returns false.
                this.m_objExportForm.m_strNamingConvention = this.m_objExportForm.comboBox_NamingConvention.SelectedItem.ToString();
                // The export format and naming convention are already written to the form, even
                // when this check fails and false is returned.
                if (string.IsNullOrEmpty(this.m_objExportForm.textBox_DestinationPath.Text)) {
                    SysUtil.ShowAlert(MessageClass.strAppName, "", "Please select destination path to export.", SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.Warning);
                }
                else {
                    this.m_objExportForm.m_strDestFoldPath = this.m_objExportForm.textBox_DestinationPath.Text;
                    returnflag = true;
                }
            }
            catch (Exception ex) {
                // The logger entry is tagged like "ExportFormPresenter ->PathValidation" along
                // with the exception.
                m_objLogFile.Error((CLASS_NAME + (" ->" + lStrFunctionName)), ex);
            }
            return returnflag;
        }
    }
}
