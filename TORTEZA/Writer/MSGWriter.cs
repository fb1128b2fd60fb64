/*
 * Writes a Mail as an Outlook .msg file through MsgKit, at the path that ItemFileWriter chose.
 * Sender and representing get the same address and name. Recipients are parsed by AddRecipients,
 * and bodies, dates, message id and attachments are copied before the file is saved and the Email
 * is disposed.
 */
using System;
using System.IO;
using MimeKit;
using MsgKit;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.Writer
{
    /// <summary>The MSG writer ("MSG" in Writer.xml): one Outlook .msg per mail through MsgKit.</summary>
    public class MSGWriter : ItemFileWriter
    {
        public MSGWriter(CreateWriterParams p_objParams) : base(p_objParams, ".msg") { }

        protected override void Write(Mail p_objMail, CreateParams p_objParams, string p_strPath)
        {
            string strFrom = p_objMail.SenderEmailAddress ?? "", strName = p_objMail.SenderName ?? strFrom;
            using (Email objEmail = new Email(new Sender(strFrom, strName), new Representing(strFrom, strName), p_objMail.Subject ?? ""))
            {
                AddRecipients(p_objMail.To, (a, n) => objEmail.Recipients.AddTo(a, n));
                AddRecipients(p_objMail.CC, (a, n) => objEmail.Recipients.AddCc(a, n));
                AddRecipients(p_objMail.BCC, (a, n) => objEmail.Recipients.AddBcc(a, n));
                objEmail.BodyText = p_objMail.Body;
                if (!string.IsNullOrEmpty(p_objMail.HTMLBody))
                    objEmail.BodyHtml = p_objMail.HTMLBody;
                // MinValue dates are treated as unset and left off the .msg.
                if (p_objMail.SentOn != DateTime.MinValue)
                    objEmail.SentOn = p_objMail.SentOn;
                if (p_objMail.ReceivedDateTime != DateTime.MinValue)
                    objEmail.ReceivedOn = p_objMail.ReceivedDateTime;
                objEmail.InternetMessageId = p_objMail.InternetMessageID;
                // Each attachment gets a stream over its bytes, or over an empty array for null
                // Data. Its name falls back as in MailManipulator.
                foreach (var objAttachment in p_objMail.Attachments)
                    objEmail.Attachments.Add(new MemoryStream(objAttachment.Data ?? new byte[0]), objAttachment.FileName ?? objAttachment.DisplayName ?? "attachment");
                objEmail.Save(p_strPath);
            }
        }

        /// <summary>';' or ',' separated addresses; a list that is no address list is left out.</summary>
        private static void AddRecipients(string p_strList, Action<string, string> p_objAdd)
        {
            InternetAddressList objList;
            if (!string.IsNullOrWhiteSpace(p_strList) && InternetAddressList.TryParse(p_strList.Replace(';', ','), out objList))
                foreach (MailboxAddress objAddress in objList.Mailboxes)
                    p_objAdd(objAddress.Address, string.IsNullOrEmpty(objAddress.Name) ? objAddress.Address : objAddress.Name);
        }
    }
}
