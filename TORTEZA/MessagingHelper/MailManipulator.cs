/*
 * Builds a MimeKit MIME message from a Mail item and writes it to disk as an EML file. Sender,
 * recipients, subject, sent date and message id become headers, and each recipient string is
 * parsed by AddAddresses. The bodies and attachments go through a BodyBuilder, which produces the
 * MIME body. The output folder is created before the message is written.
 */
using System;
using System.IO;
using Logger;
using MimeKit;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.MessagingHelper
{
    public class MailManipulator
    {
        private static readonly ExceptionLogger m_objLogFile = new ExceptionLogger("MailManipulator");

        /// <summary>
        /// Writes the mail as an EML file at p_strEmlPath (the folder is created if missing).
        /// p_strEmlPath2 is the same path; the callers pass it twice.
        /// </summary>
        public void convertEmailItemToEml(ref Mail p_objMail, string p_strEmlPath, string p_strEmlPath2)
        {
            MimeMessage objMessage = new MimeMessage();
            // A From mailbox is added only when the name or the address is non-empty; if both are
            // empty, From stays empty.
            if (!string.IsNullOrEmpty(p_objMail.SenderName) || !string.IsNullOrEmpty(p_objMail.SenderEmailAddress))
                objMessage.From.Add(new MailboxAddress(p_objMail.SenderName ?? "", p_objMail.SenderEmailAddress ?? ""));
            AddAddresses(objMessage.To, p_objMail.To);
            AddAddresses(objMessage.Cc, p_objMail.CC);
            AddAddresses(objMessage.Bcc, p_objMail.BCC);
            objMessage.Subject = p_objMail.Subject ?? "";
            // A SentOn of DateTime.MinValue counts as no date, so Date is not set from it.
            if (p_objMail.SentOn != DateTime.MinValue)
                objMessage.Date = new DateTimeOffset(p_objMail.SentOn);
            if (!string.IsNullOrEmpty(p_objMail.InternetMessageID))
            {
                try
                {
                    // Surrounding spaces and angle brackets are stripped, so " <abc@host> "
                    // becomes "abc@host". If the setter throws ArgumentException, it is logged and
                    // the message is still written without this id.
                    objMessage.MessageId = p_objMail.InternetMessageID.Trim().Trim('<', '>');
                }
                catch (ArgumentException objException)
                {
                    m_objLogFile.LogError("MailManipulator", "convertEmailItemToEml", objException);
                }
            }

            BodyBuilder objBuilder = new BodyBuilder();
            objBuilder.TextBody = p_objMail.Body;
            // An empty HTML body becomes null, so no HTML part is built. If the plain body is also
            // null, the empty TextBody below guarantees at least an empty plain-text part.
            objBuilder.HtmlBody = string.IsNullOrEmpty(p_objMail.HTMLBody) ? null : p_objMail.HTMLBody;
            if (objBuilder.TextBody == null && objBuilder.HtmlBody == null)
                objBuilder.TextBody = "";
            if (p_objMail.Attachments != null)
            {
                foreach (Attachment objAttachment in p_objMail.Attachments)
                {
                    // The name falls back from FileName to DisplayName to the literal
                    // "attachment".
                    string strName = objAttachment.FileName ?? objAttachment.DisplayName ?? "attachment";
                    // Null Data gives a zero-length attachment instead of skipping it.
                    objBuilder.Attachments.Add(strName, objAttachment.Data ?? new byte[0]);
                }
            }
            objMessage.Body = objBuilder.ToMessageBody();

            // Backslashes become the platform separator, so "out\a.eml" is written as "out/a.eml"
            // on Unix.
            string strPath = p_strEmlPath.Replace('\\', Path.DirectorySeparatorChar);
            string strFolder = Path.GetDirectoryName(strPath);
            // GetDirectoryName is empty for a bare file name, so there is no folder to create.
            if (!string.IsNullOrEmpty(strFolder))
                Directory.CreateDirectory(strFolder);
            objMessage.WriteTo(strPath);
        }

        /// <summary>
        /// Adds ';' or ',' separated addresses; a part that is no address is kept as a name.
        /// </summary>
        private void AddAddresses(InternetAddressList p_objList, string p_strAddresses)
        {
            if (string.IsNullOrWhiteSpace(p_strAddresses))
                return;
            InternetAddressList objParsed;
            if (InternetAddressList.TryParse(p_strAddresses.Replace(';', ','), out objParsed))
            {
                p_objList.AddRange(objParsed);
                return;
            }
            // This runs only when the whole list fails to parse. Each part is then tried alone,
            // and a part that is not an address is kept as a mailbox whose name is the text and
            // whose address is empty.
            foreach (string strPart in p_strAddresses.Split(';', ','))
            {
                MailboxAddress objMailbox;
                string strAddress = strPart.Trim();
                // Empty parts, such as those from ";;" or a trailing separator, are skipped.
                if (strAddress.Length == 0)
                    continue;
                if (MailboxAddress.TryParse(strAddress, out objMailbox))
                    p_objList.Add(objMailbox);
                else
                    p_objList.Add(new MailboxAddress(strAddress, ""));
            }
        }
    }
}
