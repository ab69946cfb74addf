// Stand-in for the CDO for Windows 2000 (CDOSYS) COM interop (ReportingServicesCDOInterop):
// IMessage/MessageClass, IBodyPart, IBodyParts, Configuration/ConfigurationClass and the
// enums the e-mail delivery extension uses. The message is sent through System.Net.Mail,
// to an SMTP server or a pickup folder as the configuration fields say; SMTP failures come
// back as the COMException codes CDO raises.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Net.Mime;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace ReportingServicesCDOInterop
{
    public enum CdoSendUsing
    {
        cdoSendUsingPickup = 1,
        cdoSendUsingPort = 2,
        cdoSendUsingExchange = 3
    }

    public enum CdoProtocolsAuthentication
    {
        cdoAnonymous = 0,
        cdoBasic = 1,
        cdoNTLM = 2
    }

    public interface Configuration
    {
        ADODB.Fields Fields { get; }
    }

    public class ConfigurationClass : Configuration
    {
        private readonly ADODB.Fields m_fields = new ADODB.Fields();
        public ADODB.Fields Fields { get { return m_fields; } }
    }

    public interface IBodyPart
    {
        string Charset { get; set; }
        string ContentMediaType { get; set; }
        string ContentTransferEncoding { get; set; }
        ADODB.Fields Fields { get; }
        ADODB.Stream GetDecodedContentStream();
        ADODB.Stream GetEncodedContentStream();
    }

    public interface IBodyParts
    {
        int Count { get; }
        IBodyPart Add(int index);
    }

    public interface IMessage
    {
        string To { get; set; }
        string CC { get; set; }
        string BCC { get; set; }
        string ReplyTo { get; set; }
        string From { get; set; }
        string Subject { get; set; }
        string TextBody { get; set; }
        string HTMLBody { get; set; }
        bool MimeFormatted { get; set; }
        bool AutoGenerateTextBody { get; set; }
        IBodyPart BodyPart { get; }
        IBodyPart TextBodyPart { get; }
        IBodyPart HTMLBodyPart { get; }
        IBodyParts Attachments { get; }
        ADODB.Fields Fields { get; }
        Configuration Configuration { get; set; }
        void Send();
    }

    internal class MimeBodyPart : IBodyPart
    {
        private readonly ADODB.Fields m_fields = new ADODB.Fields();
        internal string Text = "";
        internal string EncodedText;

        public string Charset { get; set; }
        public string ContentMediaType { get; set; }
        public string ContentTransferEncoding { get; set; }
        public ADODB.Fields Fields { get { return m_fields; } }

        public ADODB.Stream GetDecodedContentStream()
        {
            return new ADODB.Stream(s => Text = s);
        }

        public ADODB.Stream GetEncodedContentStream()
        {
            return new ADODB.Stream(s => EncodedText = s);
        }

        internal byte[] GetBytes()
        {
            if (EncodedText == null)
                return EncodingOf(this, Encoding.UTF8).GetBytes(Text);
            if (string.Equals(ContentTransferEncoding, "base64", StringComparison.OrdinalIgnoreCase))
                return Convert.FromBase64String(Regex.Replace(EncodedText, @"\s", ""));
            return Encoding.ASCII.GetBytes(EncodedText);
        }

        internal static Encoding EncodingOf(IBodyPart part, Encoding fallback)
        {
            if (part == null || string.IsNullOrEmpty(part.Charset))
                return fallback;
            try
            {
                Encoding encoding = Encoding.GetEncoding(part.Charset);
                return encoding.CodePage == 65001 ? new UTF8Encoding(false) : encoding;
            }
            catch (ArgumentException) { return fallback; }
        }
    }

    internal class BodyParts : IBodyParts
    {
        internal readonly List<MimeBodyPart> Parts = new List<MimeBodyPart>();
        public int Count { get { return Parts.Count; } }

        public IBodyPart Add(int index)
        {
            var part = new MimeBodyPart();
            // An index below zero puts the part first, unlike CDO, where the default index of -1
            // appends the part at the end.
            Parts.Insert(Math.Max(0, Math.Min(index, Parts.Count)), part);
            return part;
        }
    }

    public class MessageClass : IMessage
    {
        const uint CDO_E_RECIPIENTS_REJECTED = 0x8004020F;
        const uint CDO_E_SMTP_SEND_FAILED = 0x80040211;
        const uint CDO_E_FAILED_TO_CONNECT = 0x80040213;
        const string ConfigSchema = "http://schemas.microsoft.com/cdo/configuration/";

        private readonly MimeBodyPart m_body = new MimeBodyPart();
        private readonly MimeBodyPart m_text = new MimeBodyPart();
        private readonly MimeBodyPart m_html = new MimeBodyPart();
        private readonly BodyParts m_attachments = new BodyParts();
        private readonly ADODB.Fields m_fields = new ADODB.Fields();

        public string To { get; set; }
        public string CC { get; set; }
        public string BCC { get; set; }
        public string ReplyTo { get; set; }
        public string From { get; set; }
        public string Subject { get; set; }
        /// <summary>
        /// MimeFormatted is stored but never read, because System.Net.Mail always builds a MIME
        /// message; with CDO, false sends a plain message with uuencoded attachments.
        /// </summary>
        public bool MimeFormatted { get; set; }
        public bool AutoGenerateTextBody { get; set; } = true;
        public Configuration Configuration { get; set; }

        public string TextBody { get { return m_text.Text; } set { m_text.Text = value ?? ""; } }
        public string HTMLBody { get { return m_html.Text; } set { m_html.Text = value ?? ""; } }
        public IBodyPart BodyPart { get { return m_body; } }
        public IBodyPart TextBodyPart { get { return m_text; } }
        public IBodyPart HTMLBodyPart { get { return m_html; } }
        public IBodyParts Attachments { get { return m_attachments; } }
        public ADODB.Fields Fields { get { return m_fields; } }

        public void Send()
        {
            if (Configuration == null)
                throw new COMException("The \"SendUsing\" configuration value is invalid.", unchecked((int)CDO_E_SMTP_SEND_FAILED));
            ADODB.Fields config = Configuration.Fields;
            using (MailMessage mail = BuildMailMessage())
            using (SmtpClient client = new SmtpClient())
            {
                // An unset sendusing counts as port delivery. cdoSendUsingExchange takes the same
                // network branch, whereas CDO sends through Exchange for that value.
                if (ToInt(config.GetValue(ConfigSchema + "sendusing"), 2) == (int)CdoSendUsing.cdoSendUsingPickup)
                {
                    client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                    client.PickupDirectoryLocation = Convert.ToString(config.GetValue(ConfigSchema + "smtpserverpickupdirectory"));
                }
                else
                {
                    client.DeliveryMethod = SmtpDeliveryMethod.Network;
                    client.Host = Convert.ToString(config.GetValue(ConfigSchema + "smtpserver"));
                    client.Port = ToInt(config.GetValue(ConfigSchema + "smtpserverport"), 25);
                    client.EnableSsl = Convert.ToBoolean(config.GetValue(ConfigSchema + "smtpusessl") ?? false);
                    // With no smtpconnectiontimeout field, SmtpClient keeps its own default,
                    // unlike CDO, whose default is 30 seconds.
                    int timeout = ToInt(config.GetValue(ConfigSchema + "smtpconnectiontimeout"), -1);
                    if (timeout > 0)
                        client.Timeout = timeout * 1000;
                    // Only NTLM is mapped. cdoBasic sends no credentials because sendusername and
                    // sendpassword are never read, unlike CDO, which logs on with them.
                    if (ToInt(config.GetValue(ConfigSchema + "smtpauthenticate"), 0) == (int)CdoProtocolsAuthentication.cdoNTLM)
                        client.UseDefaultCredentials = true;
                }
                try
                {
                    client.Send(mail);
                }
                catch (SmtpFailedRecipientException e)
                {
                    throw new COMException("The server rejected one or more recipient addresses. " + e.Message, unchecked((int)CDO_E_RECIPIENTS_REJECTED));
                }
                catch (SmtpException e)
                {
                    bool connect = e.InnerException is System.Net.Sockets.SocketException || e.InnerException is System.Net.WebException
                        || e.InnerException is IOException;
                    throw new COMException((connect ? "The transport failed to connect to the server. " : "The message could not be sent to the SMTP server. ") + e.Message,
                        unchecked((int)(connect ? CDO_E_FAILED_TO_CONNECT : CDO_E_SMTP_SEND_FAILED)));
                }
            }
        }

        private MailMessage BuildMailMessage()
        {
            MailMessage mail = new MailMessage();
            mail.From = new MailAddress(From);
            AddAddresses(mail.To, To);
            AddAddresses(mail.CC, CC);
            AddAddresses(mail.Bcc, BCC);
            AddAddresses(mail.ReplyToList, ReplyTo);
            mail.Subject = Subject ?? "";
            mail.SubjectEncoding = Encoding.UTF8;
            switch (ToInt(m_fields.GetValue("urn:schemas:httpmail:importance"), 1))
            {
                case 0: mail.Priority = MailPriority.Low; break;
                case 2: mail.Priority = MailPriority.High; break;
                default: mail.Priority = MailPriority.Normal; break;
            }

            Encoding bodyEncoding = MimeBodyPart.EncodingOf(m_html, MimeBodyPart.EncodingOf(m_body, Encoding.UTF8));
            string html = m_html.Text;
            if (!string.IsNullOrEmpty(html))
            {
                string text = m_text.Text;
                if (string.IsNullOrEmpty(text) && AutoGenerateTextBody)
                    text = System.Net.WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html, @"<(style|script)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase), "<[^>]+>", " ")).Trim();
                // Mono's SmtpClient gives the alternatives of a mail with attachments a part of their own only when the mail
                // has a Body (sent as the first alternative); without one it writes them before the first boundary.
                if (m_attachments.Parts.Exists(p => !Disposition(p).StartsWith("inline", StringComparison.OrdinalIgnoreCase)))
                {
                    mail.Body = text;
                    mail.BodyEncoding = MimeBodyPart.EncodingOf(m_text, bodyEncoding);
                }
                else if (!string.IsNullOrEmpty(text))
                    mail.AlternateViews.Add(AlternateView.CreateAlternateViewFromString(text, MimeBodyPart.EncodingOf(m_text, bodyEncoding), MediaTypeNames.Text.Plain));
                AlternateView htmlView = AlternateView.CreateAlternateViewFromString(html, bodyEncoding, MediaTypeNames.Text.Html);
                foreach (MimeBodyPart part in m_attachments.Parts)
                {
                    if (Disposition(part).StartsWith("inline", StringComparison.OrdinalIgnoreCase))
                    {
                        var resource = new LinkedResource(new MemoryStream(part.GetBytes()), part.ContentMediaType ?? MediaTypeNames.Application.Octet);
                        resource.ContentId = Convert.ToString(part.Fields.GetValue("urn:schemas:mailheader:Content-ID"));
                        htmlView.LinkedResources.Add(resource);
                    }
                }
                mail.AlternateViews.Add(htmlView);
            }
            else
            {
                mail.Body = m_text.Text;
                mail.BodyEncoding = bodyEncoding;
            }

            foreach (MimeBodyPart part in m_attachments.Parts)
            {
                string disposition = Disposition(part);
                if (disposition.StartsWith("inline", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(html))
                    continue;
                Match name = Regex.Match(disposition, "filename=\"([^\"]*)\"");
                var type = new ContentType(part.ContentMediaType ?? MediaTypeNames.Application.Octet);
                // A text part names its character set: its own, else the message's.
                if (type.MediaType.StartsWith("text/", StringComparison.OrdinalIgnoreCase))
                    type.CharSet = MimeBodyPart.EncodingOf(part, MimeBodyPart.EncodingOf(m_body, Encoding.UTF8)).WebName;
                var attachment = new Attachment(new MemoryStream(part.GetBytes()), type);
                if (name.Success)
                {
                    attachment.Name = name.Groups[1].Value;
                    attachment.ContentDisposition.FileName = name.Groups[1].Value;
                }
                attachment.ContentDisposition.Inline = disposition.StartsWith("inline", StringComparison.OrdinalIgnoreCase);
                mail.Attachments.Add(attachment);
            }
            return mail;
        }

        private static string Disposition(MimeBodyPart part)
        {
            return Convert.ToString(part.Fields.GetValue("urn:schemas:mailheader:Content-Disposition")) ?? "";
        }

        private static void AddAddresses(MailAddressCollection collection, string addresses)
        {
            if (string.IsNullOrEmpty(addresses))
                return;
            foreach (string a in addresses.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (a.Trim().Length > 0)
                    collection.Add(new MailAddress(a.Trim()));
            }
        }

        private static int ToInt(object value, int defaultValue)
        {
            if (value == null)
                return defaultValue;
            try { return Convert.ToInt32(value); }
            catch (FormatException) { return defaultValue; }
        }
    }
}
