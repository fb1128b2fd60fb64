/*
 * Wraps a PersonalStorage that the base class fills: it reopens an existing file in append mode or
 * else creates a Unicode PST, finds or adds folders by name under Root, adds each message to its
 * folder, and disposes the store in Release.
 */
using System.IO;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.Writer
{
    /// <summary>
    /// The PST writer plug-in (PAW.dll): writes a PST file through the PST library. Its full name is
    /// the one the "pst" entry of Writer.xml gives, like the Outlook-profile writer's in TORTEZA.dll.
    /// </summary>
    public class PSTWriter : PSTWriterBase<FolderInfo>
    {
        private PersonalStorage m_objStore;

        public PSTWriter(CreateWriterParams p_objParams) : base(p_objParams)
        {
            // An append request with no file on disk falls back to creating one, so both paths
            // leave m_objStore set.
            if (p_objParams.objMode == Mode.APPEND && File.Exists(m_strPath))
                m_objStore = PersonalStorage.FromFile(m_strPath);
            else
                OpenNew(m_strPath);
        }

        protected override FolderInfo Root { get { return m_objStore.RootFolder; } }

        protected override FolderInfo SubFolder(FolderInfo p_objParent, string p_strName, string p_strContainerClass)
        {
            FolderInfo objFolder = p_objParent.GetSubFolder(p_strName);
            // An existing folder is reused and keeps its container class, which is set only on
            // newly added folders.
            if (objFolder == null)
            {
                objFolder = p_objParent.AddSubFolder(p_strName);
                if (p_strContainerClass != null)
                    objFolder.ContainerClass = p_strContainerClass;
            }
            return objFolder;
        }

        protected override void Write(FolderInfo p_objFolder, MapiMessage p_objMsg)
        {
            p_objFolder.AddMessage(p_objMsg);
        }

        protected override void OpenNew(string p_strPath)
        {
            // Disposing first lets this run while a store is open, releasing the previous one.
            m_objStore?.Dispose();
            // Creates any missing parent directories before the file is created.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(p_strPath)));
            m_objStore = PersonalStorage.Create(p_strPath, FileFormatVersion.Unicode);
            if (!string.IsNullOrEmpty(m_objParams.filPassword))
                m_objStore.ChangePassword(m_objParams.filPassword);
        }

        public override void Release()
        {
            m_objStore?.Dispose();
            m_objStore = null;
        }
    }
}
