// Stand-in for Redemption (Outlook's MAPI through COM, a host this machine lacks). Only the members
// the project calls, written from scratch on top of the Aspose.Email stand-in: every RDO store is a
// stand-in PST (PersonalStorage). An Outlook profile is a subkey of
// HKEY_CURRENT_USER\Software\Microsoft\Office\16.0\Outlook\Profiles (Mono keeps the registry under
// ~/.mono/registry); its default store is the PST named by the key's string value "001f6700".
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Microsoft.Win32;

namespace Redemption
{
    public class RDOSession
    {
        internal const string OutlookKey = @"Software\Microsoft\Office\16.0\Outlook";
        internal const string ProfilesKey = OutlookKey + @"\Profiles";
        private RDOStore m_DefaultStore;

        public RDOProfiles Profiles { get { return new RDOProfiles(); } }

        /// <summary>Logs on to the named profile (or Outlook's "DefaultProfile"); throws when it does not exist.</summary>
        public void Logon(object ProfileName = null, object Password = null, object ShowDialog = null, object NewSession = null, object ParentWindowHandle = null, object NoMailIntegration = null)
        {
            string name = ProfileName as string;
            if (string.IsNullOrEmpty(name))
                using (RegistryKey k = Registry.CurrentUser.OpenSubKey(OutlookKey)) name = k?.GetValue("DefaultProfile") as string;
            using (RegistryKey k = string.IsNullOrEmpty(name) ? null : Registry.CurrentUser.OpenSubKey(ProfilesKey + "\\" + name, true))
            {
                if (k == null) throw new COMException("The Outlook profile \"" + name + "\" does not exist.");
                string path = k.GetValue("001f6700") as string;
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Microsoft", "Outlook", name + ".pst");
                    k.SetValue("001f6700", path);
                }
                m_DefaultStore = new RDOPstStore(path, null, null);
            }
        }

        public RDOStores Stores
        {
            get
            {
                if (m_DefaultStore == null) throw new COMException("Not logged on.");
                return new RDOStores(m_DefaultStore);
            }
        }

        /// <summary>Opens or creates the PST at Path; it also becomes the session's default store.</summary>
        public RDOPstStore LogonPstStore(string Path, int Format = 1, string DisplayName = "", string Password = "", object Encryption = null)
        {
            RDOPstStore store = new RDOPstStore(Path, DisplayName, Password);
            m_DefaultStore = store;
            return store;
        }

        public void Logoff()
        {
            m_DefaultStore?.m_Pst.Dispose();
            m_DefaultStore = null;
        }
    }

    public class RDOProfiles : IEnumerable
    {
        private readonly string[] m_Names;

        internal RDOProfiles()
        {
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(RDOSession.ProfilesKey))
                m_Names = k == null ? new string[0] : k.GetSubKeyNames();
        }

        public int Count { get { return m_Names.Length; } }
        public IEnumerator GetEnumerator() { return m_Names.GetEnumerator(); }
    }

    public class RDOStores
    {
        internal RDOStores(RDOStore defaultStore) { DefaultStore = defaultStore; }
        public RDOStore DefaultStore { get; }
    }

    public class RDOStore
    {
        internal readonly PersonalStorage m_Pst;

        internal RDOStore(PersonalStorage pst, string name)
        {
            m_Pst = pst;
            Name = name;
        }

        public RDOFolder IPMRootFolder { get { return new RDOFolder(m_Pst.RootFolder); } }
        public string Name { get; }
    }

    public class RDOPstStore : RDOStore
    {
        internal RDOPstStore(string path, string displayName, string password)
            : base(Open(path, password), string.IsNullOrEmpty(displayName) ? System.IO.Path.GetFileNameWithoutExtension(path) : displayName)
        {
            PstPath = path;
        }

        public string PstPath { get; }

        private static PersonalStorage Open(string path, string password)
        {
            if (File.Exists(path)) return PersonalStorage.FromFile(path, true);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
            PersonalStorage pst = PersonalStorage.Create(path, FileFormatVersion.Unicode);
            if (!string.IsNullOrEmpty(password)) pst.ChangePassword(password);
            return pst;
        }
    }

    public class RDOFolder
    {
        internal readonly FolderInfo m_Folder;

        internal RDOFolder(FolderInfo folder) { m_Folder = folder; }

        public string Name { get { return m_Folder.DisplayName; } }
        public RDOFolders Folders { get { return new RDOFolders(m_Folder); } }
        public RDOItems Items { get { return new RDOItems(this); } }

        /// <summary>The item class the folder holds: IPF.X gives IPM.X, a journal folder IPM.Activity.</summary>
        public string DefaultMessageClass
        {
            get
            {
                string cls = m_Folder.ContainerClass;
                if (cls.StartsWith("IPF.Journal", StringComparison.OrdinalIgnoreCase)) return "IPM.Activity";
                return cls.StartsWith("IPF.", StringComparison.OrdinalIgnoreCase) ? "IPM." + cls.Substring(4) : "IPM.Note";
            }
        }
    }

    public class RDOFolders : IEnumerable
    {
        private readonly FolderInfo m_Parent;

        internal RDOFolders(FolderInfo parent) { m_Parent = parent; }

        public int Count { get { return m_Parent.GetSubFolders().Count; } }

        public RDOFolder Item(string name)
        {
            FolderInfo f = m_Parent.GetSubFolder(name);
            return f == null ? null : new RDOFolder(f);
        }

        /// <summary>Adds a subfolder (or returns the existing one); Type may give a new folder's container class, e.g. "IPF.Appointment".</summary>
        public RDOFolder Add(string name, object Type = null)
        {
            bool isNew = m_Parent.GetSubFolder(name) == null;
            FolderInfo f = m_Parent.AddSubFolder(name);
            if (isNew && Type is string cls) f.ContainerClass = cls;
            return new RDOFolder(f);
        }

        public IEnumerator GetEnumerator() { return m_Parent.GetSubFolders().Select(f => new RDOFolder(f)).GetEnumerator(); }
    }

    public class RDOItems
    {
        private readonly RDOFolder m_Folder;

        internal RDOItems(RDOFolder folder) { m_Folder = folder; }

        public int Count { get { return m_Folder.m_Folder.ContentCount; } }

        /// <summary>A new, unsaved item of the class (the folder's default class when null).</summary>
        public RDOMail Add(string messageClass)
        {
            return new RDOMail(m_Folder.m_Folder, messageClass ?? m_Folder.DefaultMessageClass);
        }
    }

    public class RDOMail
    {
        private readonly FolderInfo m_Folder;
        private readonly MapiMessage m_Msg = new MapiMessage();
        private string m_EntryId;

        internal RDOMail(FolderInfo folder, string messageClass)
        {
            m_Folder = folder;
            m_Msg.MessageClass = messageClass;
            Fields = new RDOFields(m_Msg);
            Attachments = new RDOAttachments(m_Msg);
        }

        public string MessageClass { get { return m_Msg.MessageClass; } set { m_Msg.MessageClass = value; } }
        public string Subject { get { return m_Msg.Subject; } set { m_Msg.Subject = value; } }
        public string Body { get { return m_Msg.Body; } set { m_Msg.Body = value; } }
        public string HTMLBody { get { return m_Msg.BodyHtml; } set { m_Msg.BodyHtml = value; } }
        public string To { get { return m_Msg.DisplayTo; } set { m_Msg.DisplayTo = value; } }
        public string CC { get { return m_Msg.DisplayCc; } set { m_Msg.DisplayCc = value; } }
        public string BCC { get { return m_Msg.DisplayBcc; } set { m_Msg.DisplayBcc = value; } }
        public string SenderName { get { return m_Msg.SenderName; } set { m_Msg.SenderName = value; } }
        public string SenderEmailAddress { get { return m_Msg.SenderEmailAddress; } set { m_Msg.SenderEmailAddress = value; } }
        public DateTime SentOn { get { return m_Msg.ClientSubmitTime; } set { m_Msg.ClientSubmitTime = value; } }
        public DateTime ReceivedTime { get { return m_Msg.DeliveryTime; } set { m_Msg.DeliveryTime = value; } }

        /// <summary>Named fields, kept as strings in the underlying MapiMessage.Properties.</summary>
        public RDOFields Fields { get; }
        public RDOAttachments Attachments { get; }

        /// <summary>Writes the item to its folder; saving again replaces the stored copy.</summary>
        public void Save()
        {
            if (m_EntryId == null) m_EntryId = m_Folder.AddMessage(m_Msg);
            else m_Folder.ReplaceMessage(m_EntryId, m_Msg);
        }
    }

    public class RDOFields
    {
        private readonly MapiMessage m_Msg;

        internal RDOFields(MapiMessage msg) { m_Msg = msg; }

        /// <summary>The field's string, or null; setting null removes it, other values are stored as invariant strings.</summary>
        public object this[string name]
        {
            get { return m_Msg.Properties.TryGetValue(name, out string v) ? v : null; }
            set
            {
                if (value == null) m_Msg.Properties.Remove(name);
                else m_Msg.Properties[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }

    public class RDOAttachments
    {
        private readonly MapiMessage m_Msg;

        internal RDOAttachments(MapiMessage msg) { m_Msg = msg; }

        public void Add(string filePath) { Add(Path.GetFileName(filePath), File.ReadAllBytes(filePath)); }

        public void Add(string fileName, byte[] data)
        {
            m_Msg.Attachments.Add(new MapiAttachment { LongFileName = fileName, DisplayName = fileName, BinaryData = data });
        }
    }
}
