/*
 * Loads a mail-store reader from a plug-in DLL whose factory class and file name come from an
 * encrypted XML configuration, scans one source file with it, and re-raises the reader's callbacks
 * as its own events. GetReader drives the sequence: it looks up the configuration entry named
 * ReaderNames.OSTReader, asks the library ReaderManager to create the reader, subscribes the
 * forwarding handlers, then calls ScanfFile, which runs the scan and raises eveScanComplete on
 * success. Shared fields carry state between these steps: GetReader sets m_SrcPath and m_IsRdrObj
 * and ScanfFile reads them, while m_objReader is the reader StopReaderProcess halts. Every method
 * except StopReaderProcess and the constructors catches and logs its own exceptions.
 */
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.ReaderManager;
using TORTEZA.SysMessagingItems;
using TORTEZA.WriterManager;
using log4net;
using RalvoVik.Classes;
using RalvoVik.View;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace RalvoVik.Model
{
    public class ReaderManager
    {
        #region Private Variables
        /// <summary>
        /// Prefix for every log message; both constructors set it to the same text.
        /// </summary>
        string CLASS_NAME;
        /// <summary>
        /// Static, so every instance writes through the one log4net logger named "ReaderManager".
        /// </summary>
        public static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("ReaderManager");
        /// <summary>
        /// Reader from the most recent GetReader call. It becomes null when the library returns
        /// null, but keeps the previous reader if loading throws before the assignment.
        /// </summary>
        public IReader2 m_objReader = null;
        ExportForm m_objExportForm = null;
        MainForm m_objMainForm = null;
        /// <summary>
        /// True once GetReader has created a reader for the current path. It is reset at the start
        /// of each GetReader call and checked by ScanfFile before scanning.
        /// </summary>
        public bool m_IsRdrObj = false;
        public string m_strSrcPath = null;
        BatchOSTManager m_objBatchOSTMgr = null;
        /// <summary>
        /// Scan settings built by the last ScanfFile call and handed to Scan.
        /// </summary>
        public ScanParams m_objGetScanParams = null;
        public IReader2 m_objIReader2 = null;
        public int m_recordCount = 0;
        /// <summary>
        /// Source path of the latest GetReader call; ScanfFile takes no arguments and opens and
        /// scans this path.
        /// </summary>
        public string m_SrcPath = null;
        /// <summary>
        /// Maps each source path to the reader created for it; GetReader assigns through the
        /// indexer, so a repeated path overwrites its entry instead of throwing.
        /// </summary>
        public Dictionary<string, IReader2> ReaderList = new Dictionary<string, IReader2>();
        /// <summary>
        /// Counts scans that returned true and were not marked stopped by the batch manager.
        /// </summary>
        public int ScanCount = 0;
        #endregion

        #region Delegates
        /// <summary>
        /// Each event below re-raises one reader callback with its payload unchanged; the typed
        /// item events carry the specific item class the reader supplied.
        /// </summary>
        public delegate void MailboxFound(object p_obj);
        public event MailboxFound eveMailBoxFound;

        public delegate void FolderFound(object p_obj);
        public event FolderFound eveFolderFound;

        public delegate void MailFound(object p_obj);
        public event MailFound eveMailFound;

        public delegate void CalFound(AppointmentItem p_objAppointment);
        public event CalFound eveCalFound;

        public delegate void ContFound(ContactItem p_objContact);
        public event ContFound eveContFound;

        public delegate void DistListFound(DistListItem p_objDistList);
        public event DistListFound eveDistListFound;

        public delegate void JrnlFound(JournalItem p_objJournal);
        public event JrnlFound eveJrnlFound;

        public delegate void NotesFound(NoteItem p_objNote);
        public event NotesFound eveNotesFound;

        public delegate void TskFound(TaskItem p_objTask);
        public event TskFound eveTskFound;

        /// <summary>
        /// Carries the reader's percentage value exactly as received, with no scaling or clamping
        /// here.
        /// </summary>
        public delegate void UpdatePercent(int p_iPercentatge);
        public event UpdatePercent eveUpdatePercent;

        public delegate void FolderItemsCompletion(TORTEZA.MailExaminerCommon.ClsFolderCompletion p_ClsFolderCompletion);
        public event FolderItemsCompletion eveFolderItemsCompletion;

        /// <summary>
        /// Raised only from ScanfFile, after a scan that returned true and was not stopped.
        /// </summary>
        public delegate void ScanComplete();
        public event ScanComplete eveScanComplete;
        #endregion

        #region Constructors
        /// <summary>
        /// ScanfFile reads the batch manager's m_ProcessStopped flag after each scan that returns
        /// true.
        /// </summary>
        public ReaderManager(BatchOSTManager p_BatchOSTMgr, MainForm p_MainForm)
        {
            CLASS_NAME = "ReaderManager";
            m_objBatchOSTMgr = p_BatchOSTMgr;
            m_objMainForm = p_MainForm;
        }

        /// <summary>
        /// Leaves the batch manager and main form fields null.
        /// </summary>
        public ReaderManager()
        {
            CLASS_NAME = "ReaderManager";
        }
        #endregion

        #region Public Methods/Events
        /// <summary>
        /// Returns true only when a reader exists to stop. Only m_objReader is stopped, not earlier
        /// readers held in ReaderList, and exceptions from StopProcess reach the caller.
        /// </summary>
        public bool StopReaderProcess()
        {
            bool IsRdrObj = false;
            if(m_objReader!=null)
            {

                m_objReader.StopProcess();
                IsRdrObj=true;
            }
            return IsRdrObj;
        }

        /// <summary>
        /// Returns whether a reader was loaded for this file.
        /// </summary>
        public bool GetReader(string p_SrcPath,string p_DestPath)
        {
            string m_strMethodName = "GetReader";
            string dllPath = null;
            string strFactoryClassName = null;
            string strDLLName = "";
            // Stored before loading because ScanfFile reads the path from this field.
            m_SrcPath = p_SrcPath;
            // Reset so a failed load cannot leave the flag true from a previous file; ScanfFile
            // relies on it to decide whether to scan.
            m_IsRdrObj = false;
            try
            {
                //Get Factory Class Name and dll from Config file
                GetClassNameFromReaderXMLFile(out strFactoryClassName, out strDLLName);

                // Get Reader object
                TORTEZA.ReaderManager.ReaderManager objRdrMgr = new TORTEZA.ReaderManager.ReaderManager();

                // The DLL is expected beside the running assembly: directory D and configured name
                // N give D\N.
                dllPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + strDLLName;

                CreateParam objRdrParam = new CreateParam();
                objRdrParam.m_strSourcePath = p_SrcPath;
                // The destination given to the reader is the shared MessageClass.TempPath.
                objRdrParam.m_strDestinationPath = RalvoVik.Classes.MessageClass.TempPath;
                // Constructor arguments passed to the factory: the create parameters and a fixed
                // identifier string, passed through unchanged.
                object[] RdrParams = new object[2] { objRdrParam, "{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}" };
                // If this cast or the load throws, the outer catch logs it and the method returns
                // false.
                m_objReader = (IReader2)objRdrMgr.GetReader(dllPath, strFactoryClassName, RdrParams);
                // Published before the null check, so MessageClass.TempReaderobject also becomes
                // null when no reader is returned.
                RalvoVik.Classes.MessageClass.TempReaderobject = m_objReader;
                if (m_objReader != null)
                {
                    // Handlers are attached before ScanfFile so that callbacks raised during the
                    // scan are forwarded to this class's subscribers.
                    RegisterReaderEvents(m_objReader);
                    m_IsRdrObj = true;
                    // The scan is called inside GetReader, so this method returns only after Scan
                    // does. The scan result does not affect the return value, which is true once a
                    // reader exists.
                    ScanfFile();
                    try
                    {
                        // A path loaded again keeps the new reader, the one m_objReader points at.
                        ReaderList[p_SrcPath] = m_objReader;
                    }
                    catch(Exception ex)
                    {

                    }
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + m_strMethodName, objException);
            }
            return m_IsRdrObj;
        }

        internal  void ScanfFile()
        {
            string m_strMethodName = "GetReader";
            bool blnScanResult = false;
            try
            {
                
                // A fresh ScanParams is built on each call, so settings never carry over from one
                // file to the next.
                m_objGetScanParams = new ScanParams();
                m_objGetScanParams.m_objScanType = ScanType.SCAN_TYPE_INCREMENTAL;

                //Initialize GetParams
                m_objGetScanParams.m_objGetParams = new GetParams();
                //This first filter is discarded: m_objGetParams is replaced by objGetParam below
                FilterOption objFilterOption = new FilterOption();
                objFilterOption.bIsEmailFilter = true;
                objFilterOption.bIsCalFilter = true;
                objFilterOption.bIsHTML = true;
                objFilterOption.bIsTaskFilter = true;
                m_objGetScanParams.m_objGetParams.ObjectFilter = objFilterOption;
                GetParams objGetParam=new GetParams();
                objGetParam.EnumMode = Mode.Complete;
                objGetParam.IsCalculateMD5 = false;
                objGetParam.PreviewAll = false;
                objGetParam.ObjectFilter = new FilterOption();
                CheckItemType objCheckItemType = new CheckItemType();
                objCheckItemType.bCkhCalendar = true; objCheckItemType.bCkhContact = true; objCheckItemType.bCkhDistList = true;
                objCheckItemType.bCkhJournal = true; objCheckItemType.bCkhMail = true; objCheckItemType.bCkhTask = true; objCheckItemType.bCkhNote = true;

                objGetParam.ObjectFilter.ObjChkItemType = objCheckItemType;
                // This replaces the GetParams built above, so the email, calendar, HTML and task
                // filter flags set on that first FilterOption never reach the reader. Only the
                // item-type checks in objCheckItemType take effect.
                m_objGetScanParams.m_objGetParams = objGetParam;
                m_objGetScanParams.m_bMaintainFolderHiearchy = true;
                m_objGetScanParams.m_bSkipSystemFolders = true;
                // The same CheckItemType instance serves as the scan object list and as the
                // filter's item-type check, so all seven item kinds are requested through both.
                m_objGetScanParams.m_ObjScanObjectList = objCheckItemType;
                // Because m_objGetParams now refers to objGetParam, this replaces the Complete
                // mode set earlier and the scan enumerates in Preview mode.
                m_objGetScanParams.m_objGetParams.EnumMode = Mode.Preview;
                try
                {
                // Tries an exclusive read/write open and closes it at once. Any failure, such as a
                // locked or missing file, is swallowed and the code continues to the scan.
                System.IO.FileStream fileStream = System.IO.File.Open(m_SrcPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                fileStream.Close();
                }
                catch (Exception e) { }
                // m_IsRdrObj is set by GetReader only after this file's reader is created.
                if (m_IsRdrObj)
                {
                    // After this, m_objIReader2 and m_objReader refer to the same reader.
                    m_objIReader2 = m_objReader;
                   blnScanResult = m_objIReader2.Scan(m_objGetScanParams);
                }
               
                    // Short-circuit evaluation means the stop flag is read only when Scan returned
                    // true; a false result skips both the count and the event.
                    if (blnScanResult && !m_objBatchOSTMgr.m_ProcessStopped)
                    {
                        ScanCount++;
                        if (eveScanComplete != null)
                            eveScanComplete();
                    }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + m_strMethodName, objException);
            }
        }

        #endregion

        #region Private and Protected Methods
        /// <summary>
        /// Register Reader events
        /// </summary>
        /// <param name="p_objReader"></param>
        private void RegisterReaderEvents(IReader2 p_objReader)
        {
            string m_strMethodName = "RegisterReaderEvents";
            try
            {
                // Each handler is removed before it is added, so calling this again on the same
                // reader does not attach a second copy of any handler; removing a handler that was
                // never attached does nothing.
                p_objReader.eGetMailbox -= new TORTEZA.Reader.MailboxFound(p_objReader_eGetMailbox);
                p_objReader.eGetFolder -= new TORTEZA.Reader.FolderFound(p_objReader_eGetFolder);
                p_objReader.eGetMail -= new TORTEZA.Reader.MailFound(p_objReader_eGetMail);
                p_objReader.eventCalendarFound -= new CalendarFound(p_objReader_eventCalendarFound);
                p_objReader.eventContactFound -= new ContactFound(p_objReader_eventContactFound);
                p_objReader.eventDistListFound -= new DistributionListFound(p_objReader_eventDistListFound);
                p_objReader.eventJournalFound -= new JournalFound(p_objReader_eventJournalFound);
                p_objReader.eventNoteFound -= new NoteFound(p_objReader_eventNoteFound);
                p_objReader.eventTaskFound -= new TaskFound(p_objReader_eventTaskFound);
                p_objReader.eGetPercentage -= new TORTEZA.Reader.UpdatePercentage(p_objReader_eGetPercentage);
                p_objReader.eFolderItemsCompletion -= new TORTEZA.Reader.FolderItemsCompletion(p_objReader_eFolderItemsCompletion);
                p_objReader.eGetMailbox += new TORTEZA.Reader.MailboxFound(p_objReader_eGetMailbox);
                p_objReader.eGetFolder += new TORTEZA.Reader.FolderFound(p_objReader_eGetFolder);
                p_objReader.eGetMail += new TORTEZA.Reader.MailFound(p_objReader_eGetMail);
                p_objReader.eventCalendarFound += new CalendarFound(p_objReader_eventCalendarFound);
                p_objReader.eventContactFound += new ContactFound(p_objReader_eventContactFound);
                p_objReader.eventDistListFound += new DistributionListFound(p_objReader_eventDistListFound);
                p_objReader.eventJournalFound += new JournalFound(p_objReader_eventJournalFound);
                p_objReader.eventNoteFound += new NoteFound(p_objReader_eventNoteFound);
                p_objReader.eventTaskFound += new TaskFound(p_objReader_eventTaskFound);
                p_objReader.eGetPercentage += new TORTEZA.Reader.UpdatePercentage(p_objReader_eGetPercentage);
                p_objReader.eFolderItemsCompletion += new TORTEZA.Reader.FolderItemsCompletion(p_objReader_eFolderItemsCompletion);
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + m_strMethodName, objException);
            }
        }

        /// <summary>
        /// eGetMailbox event handler of Reader object
        /// </summary>
        /// <param name="p_obj"></param>
        private void p_objReader_eGetMailbox(object p_obj)
        {
            string m_strMethodName = "p_objReader_eGetMailbox";

            // Same pattern in every handler below: forward only when someone has subscribed, and
            // log any exception a subscriber throws so it never propagates back into the reader.
            try
            {
                if (eveMailBoxFound != null)
                {
                    eveMailBoxFound(p_obj);
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + m_strMethodName, objException);
            }
        }

        /// <summary>
        /// eGetFolder event handler of Reader object
        /// </summary>
        /// <param name="p_obj"></param>
        private void p_objReader_eGetFolder(object p_obj)
        {
            string m_strMethodName = "p_objReader_eGetFolder";
            try
            {
                if (eveFolderFound != null)
                {
                    // Folder notifications are passed to eveFolderFound subscribers with the
                    // reader's object unchanged.
                    eveFolderFound(p_obj);
                    GetParams objGetParams = new GetParams();
                    objGetParams.EnumMode = TORTEZA.MailExaminerCommon.Mode.Preview;
                    objGetParams.IsCalculateMD5 = false;
                    objGetParams.ObjectFilter = null;
                    objGetParams.PreviewAll = false;
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + m_strMethodName, objException);
            }
        }

        private void p_objReader_eFolderItemsCompletion(TORTEZA.MailExaminerCommon.ClsFolderCompletion p_ClsFolderCompletion)
        {
            string m_strMethodName = "p_objReader_eFolderItemsCompletion";
            try
            {
                // Passes the reader's folder completion object through without inspecting it.
                if (eveFolderItemsCompletion != null) eveFolderItemsCompletion(p_ClsFolderCompletion);
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + m_strMethodName, objException);
            }
        }

        /// <summary>
        /// eGetMail event handler of Reader object
        /// </summary>
        /// <param name="p_obj"></param>
        private void p_objReader_eGetMail(object p_obj)
        {
            string m_strMethodName = "p_objReader_eGetMail";
            try
            {
                
                // Mail objects arrive as plain object and are forwarded without a type check.
                if (eveMailFound != null)
                {
                    eveMailFound(p_obj);
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + m_strMethodName, objException);
            }
        }

        /// <summary>
        /// eGetPercentage event handler of Reader object
        /// </summary>
        /// <param name="p_iPercentatge"></param>
        private void p_objReader_eGetPercentage(int p_iPercentatge)
        {
            string m_strMethodName = "p_objReader_eGetPercentage";
            try
            {
                if (eveUpdatePercent != null)
                {
                    // The value goes to subscribers as the reader sent it.
                    eveUpdatePercent(p_iPercentatge);
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + m_strMethodName, objException);
            }
        }

        /// <summary>
        /// eventTaskFound event handler of Reader object
        /// </summary>
        /// <param name="p_objTask"></param>
        private void p_objReader_eventTaskFound(TaskItem p_objTask)
        {
            string m_strMethodName = "p_objReader_eventTaskFound";
            try
            {
                if (eveTskFound != null)
                {
                    // Task items are forwarded as TaskItem, matching the eveTskFound delegate.
                    eveTskFound(p_objTask);
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + m_strMethodName, objException);
            }
        }

        /// <summary>
        /// eventNoteFound event handler of Reader object
        /// </summary>
        /// <param name="p_objNote"></param>
        private void p_objReader_eventNoteFound(NoteItem p_objNote)
        {
            string m_strMethodName = "p_objReader_eventNoteFound";
            try
            {
                if (eveNotesFound != null)
                {
                    // Note items are forwarded as NoteItem, matching the eveNotesFound delegate.
                    eveNotesFound(p_objNote);
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + m_strMethodName, objException);
            }
        }

        /// <summary>
        /// eventJournalFound event handler of Reader object
        /// </summary>
        /// <param name="p_objJournal"></param>
        private void p_objReader_eventJournalFound(JournalItem p_objJournal)
        {
            string m_strMethodName = "p_objReader_eventJournalFound";
            try
            {
                if (eveJrnlFound != null)
                {
                    // Journal items are forwarded as JournalItem, matching the eveJrnlFound
                    // delegate.
                    eveJrnlFound(p_objJournal);
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + m_strMethodName, objException);
            }
        }

        /// <summary>
        /// eventDistListFound event handler of Reader object
        /// </summary>
        /// <param name="p_objDistList"></param>
        private void p_objReader_eventDistListFound(DistListItem p_objDistList)
        {
            string m_strMethodName = "p_objReader_eventDistListFound";
            try
            {
                if (eveDistListFound != null)
                {
                    // Distribution lists are forwarded as DistListItem, matching the
                    // eveDistListFound delegate.
                    eveDistListFound(p_objDistList);
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + m_strMethodName, objException);
            }
        }

        /// <summary>
        /// eventContactFound event handler of Reader object
        /// </summary>
        /// <param name="p_objContact"></param>
        private void p_objReader_eventContactFound(ContactItem p_objContact)
        {
            string m_strMethodName = "p_objReader_eventContactFound";
            try
            {
                if (eveContFound != null)
                {
                    // Contacts are forwarded as ContactItem, matching the eveContFound delegate.
                    eveContFound(p_objContact);
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + m_strMethodName, objException);
            }
        }

        /// <summary>
        /// eventCalendarFound event handler of Reader object
        /// </summary>
        /// <param name="p_objAppointment"></param>
        private void p_objReader_eventCalendarFound(AppointmentItem p_objAppointment)
        {
            string m_strMethodName = "p_objReader_eventCalendarFound";
            try
            {
                if (eveCalFound != null)
                {
                    // Appointments are forwarded as AppointmentItem, matching the eveCalFound
                    // delegate.
                    eveCalFound(p_objAppointment);
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + m_strMethodName, objException);
            }
        }

        /// <summary>
        /// Get dll and class name of specified reader
        /// </summary>
        /// <param name="p_FactoryClassName"></param>
        /// <param name="p_DllName"></param>
        private void GetClassNameFromReaderXMLFile(out string p_FactoryClassName, out string p_DllName)
        {
            string m_strMethodName = "GetClassNameFromReaderXMLFile";
            // Both outputs start empty; they stay empty when the file is missing, decrypts to
            // nothing, or holds no matching entry, and GetReader then uses those empty values as
            // they are.
            p_FactoryClassName = "";
            p_DllName = "";
            FileProtection m_objFileProtection = null;
            XmlDocument m_objReaderXmlDocument = null;
            string m_strCnfgFilePath = "";
            try
            {
                // The configuration file sits in an XML subfolder beside the running assembly,
                // under the name held in MessageClass.ReaderXmlFilePath.
                m_strCnfgFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\XML\\" + RalvoVik.Classes.MessageClass.ReaderXmlFilePath;

                if (File.Exists(m_strCnfgFilePath))
                {
                    m_objFileProtection = new FileProtection();
                    // The file is stored encrypted; FileProtection returns the text that is then
                    // parsed as XML.
                    string xmlContent = m_objFileProtection.DecryptXMLFile(m_strCnfgFilePath);
                    if (!string.IsNullOrEmpty(xmlContent))
                    {
                        m_objReaderXmlDocument = new XmlDocument();
                        m_objReaderXmlDocument.LoadXml(xmlContent);
                        // Every element with the configured tag name is a candidate reader entry.
                        XmlNodeList m_xlCnfgInforList = m_objReaderXmlDocument.GetElementsByTagName(RalvoVik.Classes.MessageClass.ReaderXMLTagName);
                        foreach (XmlNode xn in m_xlCnfgInforList)
                        {
                            // Entries lacking the name, DLL or class-name attribute are skipped,
                            // so the later lookups never dereference a null attribute.
                            if (xn != null && xn.Name.ToLower() == RalvoVik.Classes.MessageClass.ReaderXMLTagName.ToLower() && xn.Attributes[RdrWriXMlAttributes.Name] != null
                            && xn.Attributes[RdrWriXMlAttributes.Dll] != null
                            && xn.Attributes[RdrWriXMlAttributes.ClassName] != null)
                            {
                                // Names are compared after lower-casing, so "OSTReader" and
                                // "ostreader" both match; the break makes the first matching entry
                                // win and later duplicates are ignored.
                                if (xn.Attributes[RdrWriXMlAttributes.Name].Value.ToLower() == ReaderNames.OSTReader.ToLower())
                                {
                                    p_FactoryClassName = xn.Attributes[RdrWriXMlAttributes.ClassName].Value;
                                    p_DllName = xn.Attributes[RdrWriXMlAttributes.Dll].Value;
                                    break;
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception objException)
            {
                // A malformed document or a decryption error is logged here, and the outputs keep
                // the empty strings assigned at the start.
                m_objLogFile.Error(CLASS_NAME + " ->" + m_strMethodName, objException);
            }
        }
        #endregion 
    }
}
