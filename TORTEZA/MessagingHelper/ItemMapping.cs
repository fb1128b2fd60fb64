using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Aspose.Email.Mapi;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;

namespace TORTEZA.MessagingHelper
{
    /// <summary>
    /// The one mapping between the item classes and a MapiMessage, used by the PST reader and the
    /// PST writers. Common fields go to the MapiMessage properties (s_Typed); every other public
    /// string, DateTime, int or enum field goes to MapiMessage.Properties under its own field name
    /// (DateTime as round-trip "o" text, enum by name). Attachments keep their data; the members
    /// of a distribution list are its Recipients.
    /// </summary>
    public static class ItemMapping
    {
        private class Kind
        {
            public Type Type;
            public string MessageClass, ContainerClass;
            public ItemType ItemType;
            public FolderType FolderType;

            public Kind(Type p_Type, string p_strMessageClass, string p_strContainerClass, ItemType p_ItemType, FolderType p_FolderType)
            {
                Type = p_Type; MessageClass = p_strMessageClass; ContainerClass = p_strContainerClass; ItemType = p_ItemType; FolderType = p_FolderType;
            }
        }

        private static readonly Kind[] s_Kinds =
        {
            new Kind(typeof(Mail), "IPM.Note", "IPF.Note", ItemType.MailMessage, FolderType.Mail),
            new Kind(typeof(AppointmentItem), "IPM.Appointment", "IPF.Appointment", ItemType.Calendar, FolderType.Appointment),
            new Kind(typeof(ContactItem), "IPM.Contact", "IPF.Contact", ItemType.Contact, FolderType.Contact),
            new Kind(typeof(DistListItem), "IPM.DistList", "IPF.Contact", ItemType.ContactGroup, FolderType.Contact),
            new Kind(typeof(JournalItem), "IPM.Activity", "IPF.Journal", ItemType.Journal, FolderType.Journal),
            new Kind(typeof(NoteItem), "IPM.StickyNote", "IPF.StickyNote", ItemType.Note, FolderType.Notes),
            new Kind(typeof(TaskItem), "IPM.Task", "IPF.Task", ItemType.Task, FolderType.Tasks)
        };

        private static readonly Dictionary<string, string> s_Typed = new Dictionary<string, string>
        {
            { "Subject", "Subject" }, { "Body", "Body" }, { "HTMLBody", "BodyHtml" }, { "SenderName", "SenderName" },
            { "SenderEmailAddress", "SenderEmailAddress" }, { "To", "DisplayTo" }, { "CC", "DisplayCc" }, { "BCC", "DisplayBcc" },
            { "SentOn", "ClientSubmitTime" }, { "ReceivedDateTime", "DeliveryTime" }, { "ReceivedTime", "DeliveryTime" },
            { "InternetMessageID", "InternetMessageId" }, { "TransportMessageHeader", "TransportMessageHeaders" }
        };

        /// <summary>Where the reader is: not stored with the item.</summary>
        private static readonly string[] s_Local = { "FolderPath", "FoldePath", "m_strFolderPath", "m_strEMLFilePath" };

        public const string MembersField = "Members";

        public static ItemType TypeOf(GenericMessageItem p_objItem) { return KindOf(p_objItem).ItemType; }

        public static string ContainerClassOf(GenericMessageItem p_objItem) { return KindOf(p_objItem).ContainerClass; }

        /// <summary>What a writer reports of an item written under the folder (or the item's own folder path).</summary>
        public static ItemInfo InfoOf(Folder p_objFolder, GenericMessageItem p_objItem)
        {
            return new ItemInfo { Type = TypeOf(p_objItem), Subject = p_objItem.Subject, EmlPath = (p_objItem as Mail)?.m_strEMLFilePath,
                FolderPath = p_objFolder != null ? p_objFolder.m_folderPath : FolderPathOf(p_objItem) };
        }

        /// <summary>The container class of a folder type, null for Any and the others.</summary>
        public static string ContainerClassOf(FolderType p_Type)
        {
            return s_Kinds.Where(k => k.FolderType == p_Type).Select(k => k.ContainerClass).FirstOrDefault();
        }

        public static FolderType FolderTypeOf(string p_strContainerClass)
        {
            return s_Kinds.Where(k => Is(p_strContainerClass, k.ContainerClass)).Select(k => k.FolderType).DefaultIfEmpty(FolderType.Any).First();
        }

        /// <summary>The item's FolderPath (FoldePath on a contact).</summary>
        public static string FolderPathOf(GenericMessageItem p_objItem)
        {
            return (string)PathField(p_objItem)?.GetValue(p_objItem);
        }

        public static void SetFolderPath(GenericMessageItem p_objItem, string p_strPath)
        {
            PathField(p_objItem)?.SetValue(p_objItem, p_strPath);
        }

        public static MapiMessage ToMapi(GenericMessageItem p_objItem)
        {
            MapiMessage objMsg = new MapiMessage { MessageClass = KindOf(p_objItem).MessageClass };
            foreach (FieldInfo objField in Fields(p_objItem.GetType()))
            {
                object objValue = objField.GetValue(p_objItem);
                if (s_Typed.TryGetValue(objField.Name, out string strProp))
                    typeof(MapiMessage).GetProperty(strProp).SetValue(objMsg, objValue);
                else if (objValue is DateTime)
                    objMsg.Properties[objField.Name] = ((DateTime)objValue).ToString("o", CultureInfo.InvariantCulture);
                else if (objValue != null)
                    objMsg.Properties[objField.Name] = Convert.ToString(objValue, CultureInfo.InvariantCulture);
            }
            foreach (Attachment objAtt in p_objItem.Attachments ?? new List<Attachment>())
                objMsg.Attachments.Add(new MapiAttachment { LongFileName = objAtt.FileName, DisplayName = objAtt.DisplayName, BinaryData = objAtt.Data });
            DistListItem objDL = p_objItem as DistListItem;
            if (objDL != null && objDL.Members != null)
                objMsg.Recipients.AddRange(objDL.Members.Select(m => new MapiRecipient { DisplayName = m.Name, EmailAddress = m.EmailID }));
            return objMsg;
        }

        /// <summary>
        /// The item of the message's class. A common field that the message leaves empty is taken
        /// from Properties by its field name, as are the members ("Name\tAddress" lines) when there
        /// are no Recipients: that is how a writer without those properties keeps them.
        /// </summary>
        public static GenericMessageItem FromMapi(MapiMessage p_objMsg)
        {
            Type objType = s_Kinds.Where(k => Is(p_objMsg.MessageClass, k.MessageClass)).Select(k => k.Type).DefaultIfEmpty(typeof(Mail)).First();
            GenericMessageItem objItem = (GenericMessageItem)Activator.CreateInstance(objType);
            foreach (FieldInfo objField in Fields(objType))
            {
                object objValue = s_Typed.TryGetValue(objField.Name, out string strProp) ? typeof(MapiMessage).GetProperty(strProp).GetValue(p_objMsg) : null;
                if ((objValue == null || objValue.Equals(default(DateTime))) && p_objMsg.Properties.TryGetValue(objField.Name, out string strText) && strText != null)
                    objValue = FromText(strText, objField.FieldType);
                if (objValue != null)
                    objField.SetValue(objItem, objValue);
            }
            objItem.Attachments = p_objMsg.Attachments.Select(a => new Attachment { FileName = a.LongFileName, DisplayName = a.DisplayName, Data = a.BinaryData }).ToList();
            DistListItem objDL = objItem as DistListItem;
            if (objDL != null)
            {
                objDL.Members = p_objMsg.Recipients.Select(r => new DistListEntry { Name = r.DisplayName, EmailID = r.EmailAddress }).ToList();
                if (objDL.Members.Count == 0 && p_objMsg.Properties.TryGetValue(MembersField, out string strMembers) && !string.IsNullOrEmpty(strMembers))
                    objDL.Members = strMembers.Split('\n').Select(l => l.Split('\t')).Select(p => new DistListEntry { Name = p[0], EmailID = p.Length > 1 ? p[1] : "" }).ToList();
            }
            return objItem;
        }

        /// <summary>The members as Properties keeps them for a writer that has no recipients.</summary>
        public static string JoinMembers(List<MapiRecipient> p_objRecipients)
        {
            return p_objRecipients.Count == 0 ? null : string.Join("\n", p_objRecipients.Select(r => r.DisplayName + "\t" + r.EmailAddress));
        }

        private static Kind KindOf(GenericMessageItem p_objItem)
        {
            return s_Kinds.First(k => k.Type == p_objItem.GetType());
        }

        private static bool Is(string p_strClass, string p_strKind)
        {
            return p_strClass != null && (p_strClass.Equals(p_strKind, StringComparison.OrdinalIgnoreCase) || p_strClass.StartsWith(p_strKind + ".", StringComparison.OrdinalIgnoreCase));
        }

        private static FieldInfo PathField(GenericMessageItem p_objItem)
        {
            return p_objItem.GetType().GetField("FolderPath") ?? p_objItem.GetType().GetField("FoldePath");
        }

        private static IEnumerable<FieldInfo> Fields(Type p_Type)
        {
            return p_Type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !s_Local.Contains(f.Name)
                && (f.FieldType == typeof(string) || f.FieldType == typeof(DateTime) || f.FieldType == typeof(int) || f.FieldType.IsEnum));
        }

        private static object FromText(string p_strText, Type p_Type)
        {
            if (p_Type == typeof(string)) return p_strText;
            if (p_Type == typeof(DateTime)) return DateTime.Parse(p_strText, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (p_Type.IsEnum) return Enum.Parse(p_Type, p_strText);
            return Convert.ChangeType(p_strText, p_Type, CultureInfo.InvariantCulture);
        }
    }
}
