// Stand-in for Aspose.Email (a PST library that cannot be had here). Only the members the project
// calls, written from scratch. A "PST" here is a plain file: the marker line "PST-STANDIN 1", then
// the folder tree with its items as XML. Any other file is "not in PST format". The store is kept in
// memory and every change writes the whole file back at once; no file handle is held between calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using Aspose.Email.Mapi;

namespace Aspose.Email
{
    /// <summary>An e-mail address, "Name &lt;a@b.c&gt;" or "a@b.c"; FormatException when malformed.</summary>
    public class MailAddress
    {
        private const string Part = @"[^\s@<>()\[\],;:\\"".]+(\.[^\s@<>()\[\],;:\\"".]+)*";

        public MailAddress(string address)
        {
            if (address == null) throw new ArgumentNullException("address");
            string s = address.Trim();
            int lt = s.LastIndexOf('<');
            if (lt >= 0 && s.EndsWith(">"))
                s = s.Substring(lt + 1, s.Length - lt - 2).Trim();
            if (!Regex.IsMatch(s, "^" + Part + "@" + Part + "$"))
                throw new FormatException("The specified string is not in the form required for an e-mail address.");
            Address = s;
        }

        public string Address { get; }
    }
}

namespace Aspose.Email.Mapi
{
    public class MapiMessage
    {
        public string MessageClass { get; set; } = "IPM.Note";
        public string Subject { get; set; }
        public string Body { get; set; }
        public string BodyHtml { get; set; }
        public string SenderName { get; set; }
        public string SenderEmailAddress { get; set; }
        public string DisplayTo { get; set; }
        public string DisplayCc { get; set; }
        public string DisplayBcc { get; set; }
        public DateTime ClientSubmitTime { get; set; }
        public DateTime DeliveryTime { get; set; }
        public string InternetMessageId { get; set; }
        public string TransportMessageHeaders { get; set; }
        public List<MapiAttachment> Attachments { get; set; } = new List<MapiAttachment>();
        /// <summary>Recipients (used for distribution-list members).</summary>
        public List<MapiRecipient> Recipients { get; set; } = new List<MapiRecipient>();
        /// <summary>Kind-specific fields by name (e.g. "Start", "Location", "FullName").</summary>
        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();

        internal XElement ToXml(string id)
        {
            XElement e = Xml.Write("Item", this);
            e.SetAttributeValue("id", id);
            foreach (MapiAttachment a in Attachments) e.Add(Xml.Write("Attachment", a));
            foreach (MapiRecipient r in Recipients) e.Add(Xml.Write("Recipient", r));
            // The real MapiMessage keys its properties by numeric MAPI property tags. This stub
            // keeps plain name/value strings and saves each as a Property element.
            foreach (KeyValuePair<string, string> p in Properties)
            {
                XElement x = new XElement("Property");
                Xml.Put(x, "n", p.Key);
                Xml.Put(x, "v", p.Value);
                e.Add(x);
            }
            return e;
        }

        internal static MapiMessage FromXml(XElement e)
        {
            MapiMessage m = Xml.Read<MapiMessage>(e);
            m.Attachments = e.Elements("Attachment").Select(Xml.Read<MapiAttachment>).ToList();
            m.Recipients = e.Elements("Recipient").Select(Xml.Read<MapiRecipient>).ToList();
            foreach (XElement x in e.Elements("Property")) m.Properties[Xml.Get(x, "n")] = Xml.Get(x, "v");
            return m;
        }
    }

    public class MapiAttachment
    {
        public string LongFileName { get; set; }
        public string DisplayName { get; set; }
        public byte[] BinaryData { get; set; }
    }

    public class MapiRecipient
    {
        public string DisplayName { get; set; }
        public string EmailAddress { get; set; }
    }

    /// <summary>Exact XML round trip of strings (null kept apart from ""), DateTime (ticks and kind) and bytes.</summary>
    internal static class Xml
    {
        internal static void Put(XElement e, string name, string value)
        {
            e.SetAttributeValue(name, null);
            e.SetAttributeValue(name + ".b64", null);
            if (value == null) return;
            try { XmlConvert.VerifyXmlChars(value); e.SetAttributeValue(name, value); }
            catch (XmlException)
            {
                byte[] b = new byte[value.Length * 2];
                Buffer.BlockCopy(value.ToCharArray(), 0, b, 0, b.Length);
                e.SetAttributeValue(name + ".b64", Convert.ToBase64String(b));
            }
        }

        internal static string Get(XElement e, string name)
        {
            XAttribute a = e.Attribute(name), b = e.Attribute(name + ".b64");
            if (a != null || b == null) return a?.Value;
            byte[] bytes = Convert.FromBase64String(b.Value);
            char[] c = new char[bytes.Length / 2];
            Buffer.BlockCopy(bytes, 0, c, 0, bytes.Length);
            return new string(c);
        }

        internal static XElement Write(string tag, object o)
        {
            XElement e = new XElement(tag);
            foreach (PropertyInfo p in o.GetType().GetProperties())
            {
                object v = p.GetValue(o);
                if (p.PropertyType == typeof(string)) Put(e, p.Name, (string)v);
                else if (v is DateTime)
                {
                    DateTime d = (DateTime)v;
                    e.SetAttributeValue(p.Name, d.Ticks | ((long)d.Kind << 62));
                }
                else if (v is byte[])
                {
                    e.SetAttributeValue(p.Name, Convert.ToBase64String((byte[])v));
                }
            }
            return e;
        }

        internal static T Read<T>(XElement e) where T : new()
        {
            T o = new T();
            foreach (PropertyInfo p in typeof(T).GetProperties())
            {
                string v = e.Attribute(p.Name)?.Value;
                if (p.PropertyType == typeof(string)) p.SetValue(o, Get(e, p.Name));
                else if (v == null) continue;
                else if (p.PropertyType == typeof(DateTime))
                {
                    long l = long.Parse(v);
                    p.SetValue(o, new DateTime(l & 0x3FFFFFFFFFFFFFFF, (DateTimeKind)((ulong)l >> 62)));
                }
                else if (p.PropertyType == typeof(byte[])) p.SetValue(o, Convert.FromBase64String(v));
            }
            return o;
        }
    }
}

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion { Unicode }

    public class PersonalStorageException : Exception
    {
        public PersonalStorageException(string message) : base(message) { }
    }

    public class PersonalStorage : IDisposable
    {
        private const string Marker = "PST-STANDIN 1";
        private readonly string m_Path;
        private readonly bool m_Writable;
        private readonly XDocument m_Doc;

        private PersonalStorage(string path, bool writable, XDocument doc)
        {
            m_Path = path;
            m_Writable = writable;
            m_Doc = doc;
        }

        public static PersonalStorage FromFile(string path) { return FromFile(path, true); }

        public static PersonalStorage FromFile(string path, bool writable)
        {
            FileStream fs;
            try
            {
                fs = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch (IOException e)
            {
                if (e.HResult != unchecked((int)0x80070020))
                {
                    throw;
                }
                // Mono words a sharing violation differently; callers match the usual .NET text.
                throw new IOException("The process cannot access the file '" + path + "' because it is being used by another process.", e.HResult);
            }
            using (StreamReader r = new StreamReader(fs, Encoding.UTF8))
            {
                char[] head = new char[Marker.Length];
                int n = r.ReadBlock(head, 0, head.Length);
                if (new string(head, 0, n) != Marker || r.ReadLine() != "") throw new PersonalStorageException("The file is not in PST format");
                return new PersonalStorage(path, writable, XDocument.Load(r));
            }
        }

        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            XElement root = new XElement("Folder", new XAttribute("id", FolderInfo.NewId()));
            Xml.Put(root, "name", "Top of Personal Folders");
            PersonalStorage pst = new PersonalStorage(path, true, new XDocument(new XElement("Store", root)));
            pst.Save();
            return pst;
        }

        public FolderInfo RootFolder { get { return new FolderInfo(this, m_Doc.Root.Element("Folder")); } }

        public void ChangePassword(string password)
        {
            Xml.Put(m_Doc.Root, "password", string.IsNullOrEmpty(password) ? null : password);
            Save();
        }

        /// <summary>Nothing to release: every change has already been written and no handle is held.</summary>
        public void Dispose() { }

        internal void Save()
        {
            if (!m_Writable) throw new InvalidOperationException("The storage was opened read-only.");
            using (StreamWriter w = new StreamWriter(new FileStream(m_Path, FileMode.Create, FileAccess.Write, FileShare.None), new UTF8Encoding(false)))
            {
                w.WriteLine(Marker);
                m_Doc.Save(w);
            }
        }
    }

    public class FolderInfo
    {
        private readonly PersonalStorage m_Store;
        private readonly XElement m_Element;

        internal FolderInfo(PersonalStorage store, XElement element)
        {
            m_Store = store;
            m_Element = element;
        }

        internal static string NewId() { return Guid.NewGuid().ToString("N").ToUpperInvariant(); }

        public string DisplayName { get { return Xml.Get(m_Element, "name"); } }

        public string ContainerClass
        {
            get { return Xml.Get(m_Element, "class") ?? "IPF.Note"; }
            set { Xml.Put(m_Element, "class", value); m_Store.Save(); }
        }

        public string EntryIdString { get { return m_Element.Attribute("id").Value; } }
        public int ContentCount { get { return m_Element.Elements("Item").Count(); } }

        public List<FolderInfo> GetSubFolders()
        {
            return m_Element.Elements("Folder").Select(e => new FolderInfo(m_Store, e)).ToList();
        }

        public FolderInfo GetSubFolder(string name)
        {
            return GetSubFolders().FirstOrDefault(f => string.Equals(f.DisplayName, name, StringComparison.OrdinalIgnoreCase));
        }

        public FolderInfo AddSubFolder(string name)
        {
            FolderInfo existing = GetSubFolder(name);
            if (existing != null) return existing;
            XElement e = new XElement("Folder", new XAttribute("id", NewId()));
            Xml.Put(e, "name", name);
            m_Element.Add(e);
            m_Store.Save();
            return new FolderInfo(m_Store, e);
        }

        public IEnumerable<MapiMessage> EnumerateMapiMessages()
        {
            return m_Element.Elements("Item").ToList().Select(MapiMessage.FromXml);
        }

        public string AddMessage(MapiMessage message)
        {
            string id = NewId();
            m_Element.Add(message.ToXml(id));
            m_Store.Save();
            return id;
        }
    }
}
