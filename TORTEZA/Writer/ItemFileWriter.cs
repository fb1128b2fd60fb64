using System;
using System.IO;
using Logger;
using TORTEZA.MessagingHelper;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.Writer
{
    /// <summary>
    /// What the per-item writers (EML, MSG, PDF) share: Write gets each mail with the path
    /// DestinationFolderPath\DestinationFileNameWithoutExtension, with "(n)" added while that name
    /// is taken; the folder is made as needed.
    /// </summary>
    public abstract class ItemFileWriter : IWriter
    {
        private static readonly ExceptionLogger m_objLogFile = new ExceptionLogger("ItemFileWriter");
        private readonly string m_strExtension;

        protected ItemFileWriter(CreateWriterParams p_objParams, string p_strExtension)
        {
            m_strExtension = p_strExtension;
        }

        public bool DiskFullContinue { get; set; }

        public event ExportDriveFull OnExportDriveFull;
        public event ExportFailure OnExportFailure;
        public event ExportSuccess OnExportSuccess;
        public event ExportFileNameChanged onExportFileNameChanged;

        /// <summary>Nothing to do: folders are made with their first item.</summary>
        public void AddFolder(Folder p_objFolder) { }

        public void AddItem(Folder p_objFolder, CreateParams p_objParams)
        {
            GenericMessageItem objItem = p_objParams.objGenericMsgItem;
            ItemInfo objInfo = ItemMapping.InfoOf(p_objFolder, objItem);
            try
            {
                string strFolder = p_objParams.DestinationFolderPath.Replace('\\', Path.DirectorySeparatorChar);
                Directory.CreateDirectory(strFolder);
                string strPath = Path.Combine(strFolder, p_objParams.DestinationFileNameWithoutExtension + m_strExtension);
                for (int i = 1; File.Exists(strPath); i++)
                    strPath = Path.Combine(strFolder, p_objParams.DestinationFileNameWithoutExtension + "(" + i + ")" + m_strExtension);
                Write((Mail)objItem, p_objParams, strPath);
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(GetType().Name, "AddItem", objException);
                OnExportFailure?.Invoke(objInfo);
                return;
            }
            OnExportSuccess?.Invoke(objInfo);
        }

        protected abstract void Write(Mail p_objMail, CreateParams p_objParams, string p_strPath);

        public void Release() { }
    }

    /// <summary>The EML writer ("EML" in Writer.xml). The EML export copies the reader's EML itself and gives this writer no item, so it writes nothing.</summary>
    public class EMLWriter : ItemFileWriter
    {
        public EMLWriter(CreateWriterParams p_objParams) : base(p_objParams, ".eml") { }

        protected override void Write(Mail p_objMail, CreateParams p_objParams, string p_strPath)
        {
        }
    }
}
