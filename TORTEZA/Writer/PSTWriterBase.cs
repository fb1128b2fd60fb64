/*
 * Writes converted messages into a PST-style store whose folder tree and storage are supplied by a
 * subclass: the root, subfolder lookup or creation, the message write, opening a follow-on file
 * and release. Both AddFolder and AddItem turn a backslash-separated folder path into a folder by
 * walking down from Root, and only the last folder is given a container class. AddItem converts
 * the item to a MapiMessage and estimates its size. When a size limit is set and the current file
 * already holds items that this estimate would push past the limit, it moves to a numbered next
 * file before writing. Every item ends in exactly one of OnExportSuccess or OnExportFailure.
 */
using System;
using System.IO;
using System.Linq;
using Aspose.Email.Mapi;
using Logger;
using TORTEZA.MessagingHelper;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.Writer
{
    /// <summary>
    /// What the PST writers share: folder paths below the store's root (created as needed; a new
    /// last folder gets the container class of its items), the item events and the size split.
    /// </summary>
    public abstract class PSTWriterBase<TFolder> : IWriter where TFolder : class
    {
        private static readonly ExceptionLogger m_objLogFile = new ExceptionLogger("PSTWriterBase");
        protected readonly CreateWriterParams m_objParams;
        /// <summary>The file being written; null when it is no file of this writer (an Outlook profile's store).</summary>
        protected string m_strPath;
        private readonly string m_strFirstPath;
        /// <summary>
        /// Number of the last extra file opened; 0 while still in the first file.
        /// </summary>
        private int m_iPart;
        /// <summary>
        /// Items written to the current file; reset for each new part, so every file takes at least
        /// one item, even one larger than the limit.
        /// </summary>
        private int m_iItemsInFile;

        public bool DiskFullContinue { get; set; }

        public event ExportDriveFull OnExportDriveFull;
        public event ExportFailure OnExportFailure;
        public event ExportSuccess OnExportSuccess;
        public event ExportFileNameChanged onExportFileNameChanged;

        protected PSTWriterBase(CreateWriterParams p_objParams)
        {
            m_objParams = p_objParams;
            // m_strFirstPath keeps the base name that every numbered part is derived from.
            m_strPath = m_strFirstPath = p_objParams.p_strPath?.Replace('\\', Path.DirectorySeparatorChar);
        }

        protected abstract TFolder Root { get; }

        /// <summary>The named subfolder, added with the container class (when not null) if missing.</summary>
        protected abstract TFolder SubFolder(TFolder p_objParent, string p_strName, string p_strContainerClass);

        protected abstract void Write(TFolder p_objFolder, MapiMessage p_objMsg);

        /// <summary>Goes on in a new file of the store (size split).</summary>
        protected abstract void OpenNew(string p_strPath);

        public abstract void Release();

        public void AddFolder(Folder p_objFolder)
        {
            GetFolder(p_objFolder.m_folderPath, ItemMapping.ContainerClassOf(p_objFolder.m_FolderType));
        }

        public void AddItem(Folder p_objFolder, CreateParams p_objParams)
        {
            GenericMessageItem objItem = p_objParams.objGenericMsgItem;
            ItemInfo objInfo = ItemMapping.InfoOf(p_objFolder, objItem);
            try
            {
                MapiMessage objMsg = ItemMapping.ToMapi(objItem);
                // Rough size: 1024 plus both body lengths, each property's key and value lengths,
                // and each attachment's bytes times 4/3. For example, a 2000-character body, one
                // property with a 5-character key and 10-byte value, and a 300-byte attachment
                // give 1024+2000+15+400=3439.
                long lSize = 1024 + (objMsg.Body?.Length ?? 0) + (objMsg.BodyHtml?.Length ?? 0)
                    + objMsg.Properties.Sum(p => p.Key.Length + (p.Value?.Length ?? 0)) + objMsg.Attachments.Sum(a => (a.BinaryData?.Length ?? 0) * 4L / 3);
                // No split happens when there is no limit, when this writer owns no file, or when
                // the current file is still empty; the check uses the file's real length on disk.
                if (m_objParams.SizeLimit > 0 && m_strPath != null && m_iItemsInFile > 0 && new FileInfo(m_strPath).Length + lSize > m_objParams.SizeLimit)
                {
                    // For example, mail.pst continues as mail_1.pst and then mail_2.pst, in the
                    // same directory.
                    m_strPath = Path.Combine(Path.GetDirectoryName(m_strFirstPath), Path.GetFileNameWithoutExtension(m_strFirstPath) + "_" + (++m_iPart) + Path.GetExtension(m_strFirstPath));
                    OpenNew(m_strPath);
                    m_iItemsInFile = 0;
                    onExportFileNameChanged?.Invoke(new ExportFileInfo { ChangedFileName = m_strPath });
                }
                Write(GetFolder(objInfo.FolderPath, ItemMapping.ContainerClassOf(objItem)), objMsg);
                m_iItemsInFile++;
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(GetType().Name, "AddItem", objException);
                OnExportFailure?.Invoke(objInfo);
                // A failure in conversion, splitting or writing ends here; the item is not
                // counted, and no success event is raised.
                return;
            }
            OnExportSuccess?.Invoke(objInfo);
        }

        private TFolder GetFolder(string p_strPath, string p_strContainerClass)
        {
            // A null or empty path yields Root itself, and empty segments from doubled backslashes
            // are dropped; intermediate folders get a null container class.
            string[] strNames = (p_strPath ?? "").Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            TFolder objFolder = Root;
            for (int i = 0; i < strNames.Length; i++)
                objFolder = SubFolder(objFolder, strNames[i], i == strNames.Length - 1 ? p_strContainerClass : null);
            return objFolder;
        }
    }
}
