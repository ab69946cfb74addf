/*
 * Sends Reporting Services subscription notifications as email through CDO. SetConfiguration reads
 * SMTP, sender, embedded-format and permitted-host values from an XML string into instance fields,
 * and ExtensionSettings and ValidateUserData describe and check the subscription settings. At send
 * time Deliver validates the notification's settings and resolves Membership aliases to addresses.
 * CreateMessage then builds the message, and ConstructMessageBody impersonates the first TO user,
 * may render a business-rule report through the report execution web service to decide whether to
 * cancel, and either embeds the report as MHTML or attaches it. The CDO configuration is built
 * once from the parsed fields and cached. Errors go to the event log, or to a text file when that
 * fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;

using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.Profile;
using System.Web.Security;

using System.Xml;
using Microsoft.ReportingServices.Interfaces;
using Microsoft.Win32;
using ReportingServicesCDOInterop;

using ADODB;
using TELVILIO.ReportingServices.Security.ReportExecutionService;

using Stream = System.IO.Stream;
using IMessage = ReportingServicesCDOInterop.IMessage;
using Extension = Microsoft.ReportingServices.Interfaces.Extension;


namespace TELVILIO.ReportingServices.Security
{
	#region Email Delivery Extension

	/// <summary>
	/// Instances hold the parsed configuration, the cached CDO configuration, renderer lists, the
	/// settings definitions and per-delivery state such as the resolved user name and the cancel
	/// flag, so successive calls on one instance share these fields.
	/// </summary>
	public class EmailDeliveryExtension : IDeliveryExtension
	{
		/// <summary>
		/// The first constant is the root element name SetConfiguration requires; the others are
		/// element names it looks up anywhere in the configuration document.
		/// </summary>
		internal const string _ConfigurationTopElement = "RSEmailDPConfiguration";
		const string _ServerElement = "SMTPServer";
        const string _ServerPort = "SMTPServerPort";
        const string _SmtpAccountName = "SMTPAccountName";
        const string _SmtpConnectionTimeout = "SMTPConnectionTimeout";
        const string _SmtpServerPickupDirectory = "SMTPServerPickupDirectory";
        const string _SmtpUseSsl = "SMTPUseSSL";
        const string _SendUsing = "SendUsing";
        const string _SmtpAuthenticate = "SMTPAuthenticate";
		const string _FromElement = "From";
		const string _EmbeddedRenderFormats = "EmbeddedRenderFormats";
		const string _PrivilegedUserRenderFormats = "PrivilegedUserRenderFormats";
		const string _ExcludedRenderFormats = "ExcludedRenderFormats";
		const string _SendEmailToUserAlias = "SendEmailToUserAlias";
		const string _DefaultHostName = "DefaultHostName";
		const string _PermittedHosts = "PermittedHosts";
		const string _HostName = "HostName";
        const string _Render = "RenderingExtension";

        /// <summary>
        /// CDO field names for the MIME Content-Disposition and Content-ID headers, written for
        /// each attachment in AddStreamToBodyPart.
        /// </summary>
        const string _ContentDispositionSchema = "urn:schemas:mailheader:Content-Disposition";
        const string _ContentIDSchema = "urn:schemas:mailheader:Content-ID";
        const int _SMTPServerPortDefault = 25;
        /// <summary>
        /// A timeout of -1 means not configured: MessageConfiguration writes the connection timeout
        /// field only when the parsed value differs from it. The send-using and authentication
        /// defaults select sending over the SMTP port anonymously.
        /// </summary>
        const int _SMTPConnectionTimeoutDefault = -1;
        const int _SendUsingDefault = (int)CdoSendUsing.cdoSendUsingPort;
        const int _SMTPAuthenticateDefault = (int)CdoProtocolsAuthentication.cdoAnonymous;

        /// <summary>
        /// CDO HRESULTs compared with COMException.ErrorCode in Deliver; rejected recipients set an
        /// invalid-address status, and the other four mark the notification for retry. The
        /// unchecked casts there turn these uint values into the negative int codes the exception
        /// reports.
        /// </summary>
        const uint CDO_E_RECIPIENTS_REJECTED = 0x8004020F;
        const uint CDO_E_NNTP_POST_FAILED = 0x80040210;
        const uint CDO_E_SMTP_SEND_FAILED = 0x80040211;
        const uint CDO_E_CONNECTION_DROPPED = 0x80040212;
        const uint CDO_E_FAILED_TO_CONNECT = 0x80040213;

		string m_server = "";
        int m_smtpServerPort = _SMTPServerPortDefault;
        int m_smtpConnectionTimeout = _SMTPConnectionTimeoutDefault;
        string m_smtpAccountName = null;
        string m_smtpServerPickupDirectory;
        bool m_smtpUseSsl = false;
        CdoSendUsing m_sendUsing = (CdoSendUsing)_SendUsingDefault;
        bool m_mustSendToUserAlias = false;
        string m_defalutHostName = null;
        CdoProtocolsAuthentication m_smtpAuthenticate = (CdoProtocolsAuthentication)_SMTPAuthenticateDefault;
		string m_from = "";
		/// <summary>
		/// Format tables keyed by renderer name with case-insensitive lookup, so "MHTML" and
		/// "mhtml" reach the same entry. SetConfiguration fills only the embedded table; the other
		/// two are read by InitRendererLists.
		/// </summary>
		Hashtable m_embedRenders = CreateCaseInsensitiveHashtable();
		Hashtable m_priviledgedRenderFormats = CreateCaseInsensitiveHashtable();
		Hashtable m_excludedRenderFormats = CreateCaseInsensitiveHashtable();
		/// <summary>
		/// Host names that a recipient's domain must equal or be a subdomain of; an empty list
		/// turns the host check off in IsValidAddress.
		/// </summary>
		ArrayList m_permiteedHost = new ArrayList();
		bool m_isPrivilegedUser = true;
		string m_userName;
		IDeliveryReportServerInformation m_reportServerInfo;
		Hashtable m_unprivilagedRenderers;
		Hashtable m_allRenderers;
		Setting[] m_settings;
		Configuration m_iConfig = null;
		/// <summary>
		/// Static lock guarding the lazy build of m_settings in ExtensionSettings.
		/// </summary>
		static object lockObject = new object();
        /// <summary>
        /// Set by ConstructMessageBody while a message is built and read by Deliver right after
        /// CreateMessage returns; when true the message is not sent. As an instance field it keeps
        /// its last value on paths that do not assign it.
        /// </summary>
        bool cancelReport = false;

        //Adds event log entries in this event source
        internal static string SourceApp = "TELVILIO Email Delivery Extension";

        #region IDeliveryExtension Members

        public string LocalizedName
        {
            get
            {
                return EmailStrings.ReportServerEmail;
            }
            
        }

        /// <summary>
        /// Bytes read per base64 chunk in AddStreamToBodyPart: 57 bytes encode to exactly 76
        /// characters (57 / 3 × 4) with no padding, so every full line ends on a whole base64
        /// group.
        /// </summary>
        const int _Base64ReadSize = 57;

        /// <summary>
        /// Parse the configuration string so we know what settings we are manageing. 
        /// </summary>
        /// <param name="configuration"></param>
        public void SetConfiguration(string configuration)
        {
            CultureInfo priorCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Parsing and integer conversion run under the invariant culture so configuration
                // values read the same whatever the server locale.
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                XmlDocument xmlConfig = new XmlDocument();
                // With no resolver, loading does not fetch external entities or DTDs referenced by
                // the configuration string.
                xmlConfig.XmlResolver = null;
                xmlConfig.LoadXml(configuration);

                // Nothing changes unless the root element has the expected name. Any exception
                // while loading or reading is swallowed by the empty catch below, so values read
                // before the failure stay and later ones are not read.
                if (xmlConfig.DocumentElement.Name == _ConfigurationTopElement)
                {
                    // Each lookup uses "//name", so the element may sit at any depth and the first
                    // match wins; a missing element leaves that field at its previous value.
                    XmlNode subConfigNode = xmlConfig.SelectSingleNode("//" + _ServerElement);
                    if (subConfigNode != null)
                    {
                        m_server = subConfigNode.InnerText;
                    }

                    subConfigNode = xmlConfig.SelectSingleNode("//" + _FromElement);
                    if (subConfigNode != null)
                    {
                        m_from = subConfigNode.InnerText;
                    }

                    subConfigNode = xmlConfig.SelectSingleNode("//" + _ServerPort);
                    if (subConfigNode != null)
                    {
                        // Unparseable numbers fall back to the default, e.g. "587" gives 587 while
                        // "abc" gives 25.
                        m_smtpServerPort = ConvertStringToInt(subConfigNode.InnerText, _SMTPServerPortDefault);
                    }

                    subConfigNode = xmlConfig.SelectSingleNode("//" + _SmtpAccountName);
                    if (subConfigNode != null)
                    {
                        m_smtpAccountName = subConfigNode.InnerText;
                    }

                    subConfigNode = xmlConfig.SelectSingleNode("//" + _SmtpConnectionTimeout);
                    if (subConfigNode != null)
                    {
                        m_smtpConnectionTimeout = ConvertStringToInt(subConfigNode.InnerText, _SMTPConnectionTimeoutDefault);
                    }

                    subConfigNode = xmlConfig.SelectSingleNode("//" + _SmtpServerPickupDirectory);
                    if (subConfigNode != null)
                    {
                        m_smtpServerPickupDirectory = subConfigNode.InnerText;
                    }

                    subConfigNode = xmlConfig.SelectSingleNode("//" + _SmtpUseSsl);
                    if (subConfigNode != null)
                    {
                        m_smtpUseSsl = ConvertStringToBool(subConfigNode.InnerText, false);
                    }

                    subConfigNode = xmlConfig.SelectSingleNode("//" + _SendUsing);
                    if (subConfigNode != null)
                    {
                        // The parsed integer is cast straight to the CDO enum, so any number is
                        // accepted, including ones outside the enum's named values.
                        m_sendUsing = (CdoSendUsing)ConvertStringToInt(subConfigNode.InnerText, _SendUsingDefault);
                    }
                    subConfigNode = xmlConfig.SelectSingleNode("//" + _SmtpAuthenticate);
                    if (subConfigNode != null)
                    {
                        m_smtpAuthenticate = (CdoProtocolsAuthentication)ConvertStringToInt(subConfigNode.InnerText, _SMTPAuthenticateDefault);
                    }

                    subConfigNode = xmlConfig.SelectSingleNode("//" + _EmbeddedRenderFormats);
                    if (subConfigNode != null)
                    {
                        // The table is replaced, not merged, when the element is present, and only
                        // children named RenderingExtension count. Two names equal ignoring case
                        // make Hashtable.Add throw, which the outer catch swallows, ending the
                        // parse there.
                        m_embedRenders.Clear();
                        foreach (XmlNode r in subConfigNode)
                        {
                            if (r.Name == _Render)
                            {
                                m_embedRenders.Add(r.InnerText, r.InnerText);
                            }
                        }
                    }

                    subConfigNode = xmlConfig.SelectSingleNode("//" + _DefaultHostName);
                    if (subConfigNode != null)
                    {
                        m_defalutHostName = subConfigNode.InnerText;
                        // An empty element is stored as null so GetAddresses treats it as no
                        // default host and leaves bare aliases untouched.
                        if (m_defalutHostName == string.Empty)
                            m_defalutHostName = null;
                    }

                    subConfigNode = xmlConfig.SelectSingleNode("//" + _PermittedHosts);
                    if (subConfigNode != null)
                    {
                        // Like the embedded formats, the host list is replaced wholesale and
                        // filled only from HostName children.
                        m_permiteedHost.Clear();
                        foreach (XmlNode r in subConfigNode)
                        {
                            if (r.Name == _HostName)
                            {
                                m_permiteedHost.Add(r.InnerText);
                            }
                        }
                    }

                    // Reset on every parse with the expected root; ExtensionSettings copies this
                    // flag into the read-only SendEmailToUserAlias setting when it first builds
                    // its list.
                    m_mustSendToUserAlias = false;
                }

              
            }
            catch
            {
            }
        }

        #endregion

		#region Public Methods

        /// <summary>
		/// Handles the SMTP delivery of a notification, at this level the notification
		/// is an email and the data it should be delivered to is the encapsulated data 
		/// inside the notification.
		/// </summary>
		/// <param name="notification"></param>
		public bool Deliver(Notification notification)
		{
			// mustRetry is returned only after the catch block runs, because every path through
			// the try returns directly; by then it has been set to false.
			bool mustRetry = true;
			bool rethrow = false;
			string invalidUserAlias = "";
			try
			{
				// The owner passes through the UserName setter, which keeps the part after the
				// first '/', until the first TO entry replaces it below.
				UserName = notification.Owner;
				Setting[] invalidSettings;
				// Validation resolves aliases (keepUserAlias false) and edits the Setting objects
				// in place. The first setting carrying an error becomes the status, and delivery
				// stops without retry; the finally block saves the notification once more.
				if(!IsValidSettingsData(notification.UserData, out invalidSettings, false, out invalidUserAlias ))
				{
					foreach (Setting setting in invalidSettings)
					{
						if(setting.Error != null && setting.Error != string.Empty)
						{
							notification.Status = setting.Error;
							notification.Save();
							notification.Retry = false;
							return false;
						}
					}
				}
				UserName = invalidUserAlias;

				// Create the message to send
				IMessage message = CreateMessage(notification, UserName);

				// cancelReport is decided inside CreateMessage by ConstructMessageBody. A
				// cancelled report counts as delivered: true is returned and the status set by
				// CreateMessage stays.
				if(cancelReport)
				{
					LogEntry("Report: '" + notification.Report.Name + "' has not been sent due to business rules. User Name: " + invalidUserAlias, EventLogEntryType.Information);
				}
				else
				{
					// An empty TO throws here and is handled by the catch below like any send
					// failure, with Retry left false.
					if(string.IsNullOrEmpty(message.To))
						throw new Exception("Invalid 'TO' Email Address");

					// The cached CDO configuration is attached just before sending; its SMTP
					// fields were fixed the first time MessageConfiguration ran.
					message.Configuration = MessageConfiguration;

					// send the email
					message.Send();
				}
				return true;
			}
			catch(Exception e)
			{
                // Do not handle high memory.
                if (e is System.OutOfMemoryException)
                    throw;

                // Every other failure is logged with all inner exception messages; the
                // notification is then marked not to retry unless one of the transient CDO codes
                // below applies.
                LogEntry("Deliver Error: " + GetAllExceptions(e), EventLogEntryType.Error);
				bool notifyOfFailure = false;
				mustRetry = false;
				rethrow = false;
				notification.Retry = false;
				// Only COM errors raised by CDO are classified; any other exception keeps Retry
				// false.
				COMException ce = e as COMException;
				if(ce != null && ce.ErrorCode == unchecked((int)CDO_E_RECIPIENTS_REJECTED))
				{
					notification.Status = EmailStrings.InvalidEmailAddress;
				}

				if (ce != null)
				{
					// Send, post and connection failures set Retry so the server can redeliver
					// later, while Deliver itself still returns false through mustRetry.
					switch (ce.ErrorCode)
					{
						case unchecked((int)CDO_E_NNTP_POST_FAILED):
						case unchecked((int)CDO_E_SMTP_SEND_FAILED):
						case unchecked((int)CDO_E_CONNECTION_DROPPED):
						case unchecked((int)CDO_E_FAILED_TO_CONNECT):
							//retry the message later in case the server is busy
							notification.Retry = true;
							break;
					}
				}
				// notifyOfFailure stays false, so this branch runs on every failure and the error
				// text with stack trace replaces any status set above, including the
				// invalid-address one.
				if (!notifyOfFailure)
				{
					notification.Status = "Mail cannot be sent. Error:  " + GetAllExceptions(e) +
						(e.StackTrace != null ? "\n" + e.StackTrace : "");
				}
			}
			finally
			{
				// Runs on every exit, including the early return after failed validation, so the
				// status reaches the store in each case.
				notification.Save();
			}
			return mustRetry;
		}

        // Retuen list of all inner exceptions error message.
        private static string GetAllExceptions(Exception ex)
        {
            // Recurses down the InnerException chain, joining messages with "; ", e.g. an outer
            // "A" wrapping "B" gives "A; B".
            if (ex.InnerException == null)
                return ex.Message;
            else
                return ex.Message + "; " + GetAllExceptions(ex.InnerException);
        }

        /// <summary>
        /// This defines the settings that this extension supports.
        /// </summary>
        public Setting[] ExtensionSettings
        {
            get
            {
                // The lock is static while m_settings is per instance, so first calls on any
                // instances are serialised; each instance builds its array once and then returns
                // the same array.
                lock (lockObject)
                {
                    if (m_settings == null)
                    {
                        // Eleven settings; TO, IncludeReport and Subject are the required ones
                        // whose presence IsValidSettingsData checks.
                        m_settings = new Setting[11];
                        m_settings[0] = new Setting();
                        m_settings[1] = new Setting();
                        m_settings[2] = new Setting();
                        m_settings[3] = new Setting();
                        m_settings[4] = new Setting();
                        m_settings[5] = new Setting();
                        m_settings[6] = new Setting();
                        m_settings[7] = new Setting();
                        m_settings[8] = new Setting();
                        m_settings[9] = new Setting();
                        m_settings[10] = new Setting();

                        m_settings[0].Name = "TO";
                        m_settings[0].DisplayName = EmailStrings.ToSetting;
                        m_settings[0].ReadOnly = false;
                        m_settings[0].Required = true;

                        m_settings[1].Name = "CC";
                        m_settings[1].DisplayName = EmailStrings.CCSetting;
                        m_settings[1].ReadOnly = false;
                        m_settings[1].Required = false;

                        m_settings[2].Name = "BCC";
                        m_settings[2].DisplayName = EmailStrings.BCCSetting;
                        m_settings[2].ReadOnly = false;
                        m_settings[2].Required = false;

                        m_settings[3].Name = "ReplyTo";
                        m_settings[3].DisplayName = EmailStrings.ReplyToSetting;
                        m_settings[3].ReadOnly = false;
                        m_settings[3].Required = false;

                        m_settings[4].Name = "IncludeReport";
                        m_settings[4].DisplayName = EmailStrings.IncludeReportSetting;
                        m_settings[4].ReadOnly = false;
                        m_settings[4].Value = true.ToString(CultureInfo.InvariantCulture);
                        m_settings[4].AddValidValue(EmailStrings.True, true.ToString(CultureInfo.InvariantCulture));
                        m_settings[4].AddValidValue(EmailStrings.False, false.ToString(CultureInfo.InvariantCulture));
                        m_settings[4].Required = true;

                        m_settings[5].Name = "RenderFormat";
                        m_settings[5].DisplayName = EmailStrings.RenderFormatSetting;
                        m_settings[5].ReadOnly = false;
                        bool mhtmlFormatFound = false;
                        string displayName;
                        // Valid render values come from RenderFormats, which needs
                        // ReportServerInformation set beforehand; each entry maps an extension
                        // name to its localized display name.
                        foreach (string renderName in RenderFormats.Keys)
                        {
                            displayName = (string)RenderFormats[renderName];
                            m_settings[5].AddValidValue(displayName, renderName);
                            if (renderName == "MHTML")
                                mhtmlFormatFound = true;
                        }
                        // Defaults to MHTML when the server offers it, otherwise to the first
                        // listed format; with no formats the setting gets no default value.
                        if (mhtmlFormatFound)
                        {
                            // try to default to MHTML
                            m_settings[5].Value = "MHTML";
                        }
                        else if (m_settings[5].ValidValues.Length > 0)
                        {
                            m_settings[5].Value = m_settings[5].ValidValues[0].Value;
                        }

                        m_settings[6].Name = "Priority";
                        m_settings[6].DisplayName = EmailStrings.PrioritySetting;
                        m_settings[6].AddValidValue(EmailStrings.High, "HIGH");
                        m_settings[6].AddValidValue(EmailStrings.Normal, "NORMAL");
                        m_settings[6].AddValidValue(EmailStrings.Low, "LOW");
                        m_settings[6].ReadOnly = false;
                        m_settings[6].Value = "NORMAL";

                        m_settings[7].Name = "Subject";
                        m_settings[7].DisplayName = EmailStrings.SubjectSetting;
                        m_settings[7].Value = EmailStrings.DefaultSubject;
                        m_settings[7].ReadOnly = false;
                        m_settings[7].Required = true;

                        m_settings[8].Name = "Comment";
                        m_settings[8].DisplayName = EmailStrings.CommentSetting;
                        m_settings[8].ReadOnly = false;
                        m_settings[8].Required = false;

                        m_settings[9].Name = "IncludeLink";
                        m_settings[9].DisplayName = EmailStrings.IncludeLinkSetting;
                        m_settings[9].ReadOnly = false;
                        m_settings[9].Required = false;
                        m_settings[9].AddValidValue(EmailStrings.True, true.ToString(CultureInfo.InvariantCulture));
                        m_settings[9].AddValidValue(EmailStrings.False, false.ToString(CultureInfo.InvariantCulture));
                        m_settings[9].Value = true.ToString(CultureInfo.InvariantCulture);

                        // Read-only flag that reflects m_mustSendToUserAlias when the list is
                        // first built; later configuration changes do not update it.
                        m_settings[10].Name = _SendEmailToUserAlias;
                        m_settings[10].Value = m_mustSendToUserAlias.ToString(CultureInfo.InvariantCulture);
                        m_settings[10].ReadOnly = true;

                    }
                }
                return m_settings;
            }
        }

        /// <summary>
		/// This is used by the server to set the per user state with this 
		/// extension
		/// </summary>
		public bool IsPrivilegedUser
		{
			set
			{
			}
		}

		/// <summary>
		/// This is used by the server to provide a reference to the server 
		/// that this extension can use
		/// </summary>
		public IDeliveryReportServerInformation ReportServerInformation
		{
			set
			{
				// Stored for RenderFormats, InitRendererLists and OwnerAddress, which read
				// m_reportServerInfo without a null check, so the server must set this before they
				// run.
				m_reportServerInfo = value;
			}
		}
        
		// Called when a subscription is defined
		public Setting[] ValidateUserData(Setting[] settings)
		{
			// Aliases are kept as typed (keepUserAlias true). The returned array holds every
			// non-null input setting with its error, if any, plus entries for missing required
			// settings.
			string invalidUserAlias;
			Setting[] invalidSettings;
			IsValidSettingsData(settings, out invalidSettings, true, out invalidUserAlias);
			return invalidSettings;
		}

        #endregion

		#region Private Properties

        
		string UserName 
		{
			get
			{
				// Falls back to the process account name only while nothing has been assigned.
				if (m_userName == null)
				{
					m_userName = Environment.UserName;
				}
				return m_userName;
			}
			set
			{
				// Keeps the segment after the first '/', e.g. "CORP/alice" gives "alice" and
				// "a/b/c" gives "b"; a value without '/' is kept whole, and an empty value stays
				// empty.
				string[] parts = value.Split("/".ToCharArray());
				if (parts.Length > 1)
					m_userName = parts[1];
				else
					m_userName = parts[0];
			}
		}

		string OwnerAddress
		{
			get
			{
				// Reads the server-provided SubscriptionOwnerAddress setting, found by name
				// ignoring case.
				return ServerSetting("SubscriptionOwnerAddress").Value;
			}
		}


		Hashtable RenderFormats 
		{
			get
			{
				// We must lock across all of this so we don't get the 
				//  name from one branch while the settings are double-initializing.
				lock(this)
				{
					// Both tables are rebuilt together from m_reportServerInfo the first time
					// either is missing.
					if (m_unprivilagedRenderers == null || m_allRenderers == null)
					{
						InitRendererLists();
					}
				}

				// Privileged users get every non-excluded renderer; others get the table without
				// privileged formats.
				if (m_isPrivilegedUser)
				{
					return m_allRenderers;
				}
				return m_unprivilagedRenderers;
			}
		}

		Configuration MessageConfiguration
		{
			get
			{
				lock(this)
				{
					if (m_iConfig == null)
					{
						// Built once and cached; the CDO fields take the values SetConfiguration
						// had parsed by then, and a later SetConfiguration call does not rebuild
						// it.
						m_iConfig = new ConfigurationClass();
						m_iConfig.Fields["http://schemas.microsoft.com/cdo/configuration/sendusing"].Value = m_sendUsing;
						m_iConfig.Fields["http://schemas.microsoft.com/cdo/configuration/smtpserver"].Value = m_server;
                        m_iConfig.Fields["http://schemas.microsoft.com/cdo/configuration/smtpserverport"].Value = m_smtpServerPort;
						m_iConfig.Fields["http://schemas.microsoft.com/cdo/configuration/smtpusessl"].Value = m_smtpUseSsl;
						m_iConfig.Fields["http://schemas.microsoft.com/cdo/configuration/smtpauthenticate"].Value = m_smtpAuthenticate;
                        if (m_smtpAccountName != null)
                            m_iConfig.Fields["http://schemas.microsoft.com/cdo/configuration/smtpaccountname"].Value = m_smtpAccountName;
                        // Optional fields are written only when configured: a null account name or
                        // pickup directory, or a timeout still at -1, leaves that field unset.
                        if (m_smtpConnectionTimeout != _SMTPConnectionTimeoutDefault)
						    m_iConfig.Fields["http://schemas.microsoft.com/cdo/configuration/smtpconnectiontimeout"].Value = m_smtpConnectionTimeout;
                        if (m_smtpServerPickupDirectory != null)
						    m_iConfig.Fields["http://schemas.microsoft.com/cdo/configuration/smtpserverpickupdirectory"].Value = m_smtpServerPickupDirectory; 
						// Update commits the field values to the configuration object before
						// messages use it.
						m_iConfig.Fields.Update();
					}
					return m_iConfig;
				}
			}
		}

		#endregion

		#region Private Methods


        Setting ServerSetting(string name)
        {
            // Searches the settings the report server supplies through ReportServerInformation.
            return GetSetting(name, m_reportServerInfo.ServerSettings);
        }

		/// <summary>
		/// Linear search returning the first setting whose name matches ignoring case; null entries
		/// are skipped, and null is returned for a null name or array or when nothing matches.
		/// </summary>
		Setting GetSetting(string name, Setting[] settings)
		{
			if (name == null || settings == null)
				return null;

			for (int i = 0; i < settings.Length; i++)
			{
				Setting setting = settings[i];
				if (setting != null && setting.Name != null &&
					0 == string.Compare(name, setting.Name, StringComparison.OrdinalIgnoreCase))
				{
					return setting;
				}
			}
			return null;
		}

		void InitRendererLists()
		{
			// Both tables are recreated, so a rebuild discards earlier contents.
			m_allRenderers = CreateCaseInsensitiveHashtable();
			m_unprivilagedRenderers = CreateCaseInsensitiveHashtable();
			foreach (Extension extension in m_reportServerInfo.RenderingExtension)
			{
				// Excluded formats appear in neither table; a renderer name seen twice keeps its
				// first localized name.
				if (m_excludedRenderFormats[extension.Name] == null)
				{
					if (m_allRenderers[extension.Name] == null)
					{
						m_allRenderers.Add(extension.Name, extension.LocalizedName);
					}

					// Privileged formats go only into the full table, which RenderFormats hands to
					// privileged users.
					if (m_priviledgedRenderFormats[extension.Name] == null &&
						m_unprivilagedRenderers[extension.Name] == null)
					{
						m_unprivilagedRenderers.Add(extension.Name, extension.LocalizedName);
					}
				}
			}
		}

		static Hashtable CreateCaseInsensitiveHashtable()
		{
			// Keys compare with ordinal case-insensitive rules, so m_embedRenders["mhtml"] finds
			// an entry added as "MHTML".
			return new Hashtable(StringComparer.OrdinalIgnoreCase);
		}

        int ConvertStringToInt(string text, int defaultValue)
        {
            int result;
            // Accepts an optional sign and surrounding whitespace per NumberStyles.Integer, parsed
            // under the invariant culture.
            if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                result = defaultValue;
            }
            return result;
        }

        bool ConvertStringToBool(string text, bool defaultValue)
        {
            // Null becomes empty, which bool.TryParse rejects, so it yields the default; "true" or
            // "FALSE" parse ignoring case while "1" falls back to the default.
            text = (text ?? string.Empty);
            bool result;
            if (!bool.TryParse(text, out result))
            {
                result = defaultValue;
            }
            return result;
        }

        /// <summary>
        /// Check that the settings in the array are correct.  
        /// </summary>
        /// <param name="inputSetting"></param>
        /// <param name="outputSettings"></param>
        /// <param name="keepUserAlias"> Keep user aliases instead of resolving them to email addresses.</param>
        /// <returns></returns>
        bool IsValidSettingsData(Setting[] inputSetting, out Setting[] outputSettings, bool keepUserAlias, out string userName)
        {
            // userName stays empty unless a TO setting is seen; settingNames records names already
            // met so duplicates and missing required settings can be found.
            userName = "";
            bool successful = true;
            Hashtable settingNames = new Hashtable();
            ArrayList outputSets = new ArrayList();
            bool isMHTMLRenderRequired = false;
            // Each non-null setting is trimmed in place, checked by name and copied to the output
            // whether or not it has an error; null entries are dropped.
            for (int i = 0; i < inputSetting.Length; i++)
            {
                Setting setting = inputSetting[i];
                if (setting != null)
                {

                    //Clean up the XML tags in this name
                    if (setting.Field != null)
                        setting.Field = setting.Field.Trim();

                    if (setting.Name != null)
                        setting.Name = setting.Name.Trim();

                    // A null value becomes the empty string so the checks below can call string
                    // methods on it.
                    if (setting.Value != null)
                        setting.Value = setting.Value.Trim();
                    else
                        setting.Value = "";

                    //'xml-cleaned' names should now match case
                    if ((setting.Field == null) || (setting.Field == ""))
                    {
                        // Only settings without a Field are checked by value, and names match
                        // case-sensitively, so "to" is not treated as TO here. Fielded settings
                        // still go through the duplicate check below.
                        switch (setting.Name)
                        {
                            case "TO":
                                // Captured before ValidateAddresses rewrites the value, so this is
                                // the first raw entry, e.g. "alice;bob" gives "alice".
                                userName = setting.Value.Split(new char[] { ';' })[0];
                                // TO needs an address and may hold several; CC and BCC may be
                                // empty or hold several; ReplyTo may be empty but holds at most
                                // one.
                                ValidateAddresses(setting, true, true, keepUserAlias);
                                break;

                            case "CC":
                            case "BCC":
                                ValidateAddresses(setting, false, true, keepUserAlias);
                                break;

                            case "ReplyTo":
                                ValidateAddresses(setting, false, false, keepUserAlias);
                                break;

                            case "IncludeReport":
                                // A true IncludeReport means a rendered report is needed, so a
                                // RenderFormat setting must also be present; that is checked after
                                // the loop.
                                if (CheckForInvalidMessageTypeValues(setting))
                                {
                                    isMHTMLRenderRequired = true;
                                }
                                break;

                            case "RenderFormat":
                                // The format must be in the renderer table visible to the current
                                // user, compared ignoring case.
                                if (RenderFormats[setting.Value] == null)
                                {
                                    setting.Error = EmailStrings.InvalidValue(setting.Value, EmailStrings.RenderFormatSetting);
                                }
                                break;

                            case "Priority":
                                CheckForInvalidPriorityValues(setting);
                                break;

                            case "Subject":
                                if (setting.Value == string.Empty)
                                    setting.Error = EmailStrings.RequiresAValue(setting.Name);
                                break;

                            case "IncludeLink":
                                if (setting.Value == string.Empty)
                                {
                                    // No default value - Compatibility with settings defined by older versions of the extension.
                                    break;
                                }
                                try
                                {
                                    bool.Parse(setting.Value);
                                }
                                catch (FormatException)
                                {
                                    setting.Error = EmailStrings.InvalidValue(setting.Value, EmailStrings.IncludeLinkSetting);
                                }
                                break;
                        }
                    }

                    // This lookup is case-sensitive. A repeat keeps its own error if it has one,
                    // otherwise it gets the duplicate error. Every non-null setting needs a
                    // non-null Name, because a Hashtable rejects null keys.
                    if (settingNames[setting.Name] != null)
                    {
                        if (setting.Error == null || setting.Error == string.Empty)
                            setting.Error = EmailStrings.DuplicateSetting(setting.Name);
                    }
                    else
                    {
                        settingNames.Add(setting.Name, setting.Name);
                    }

                    if (setting.Error != null && setting.Error != string.Empty)
                        successful = false;

                    outputSets.Add(setting);
                }
            }

            // The missing-format error is added as a new setting rather than attached to
            // IncludeReport.
            if (isMHTMLRenderRequired && settingNames["RenderFormat"] == null)
            {
                outputSets.Add(new Setting { Name = "RenderFormat", Error = EmailStrings.NoRenderFormat });
                successful = false;
            }

            // Each required setting absent from the input yields a new setting carrying only its
            // name and error.
            foreach (Setting s in ExtensionSettings)
            {
                if (s.Required && (settingNames[s.Name] == null))
                {
                    outputSets.Add(new Setting { Name = s.Name, Error = EmailStrings.RequiredSettingNotFound(s.Name) });
                    successful = false;
                }
            }

            // Output keeps the input order of non-null settings, followed by any added error
            // entries.
            outputSettings = (Setting[])outputSets.ToArray(typeof(Setting));
            return successful;
        }



		// This method provide additional validation for email addresses.		
		// It includes:
		//    1) Valid syntax
		//    2) Permitted host(s)
		//    3) Privileginess - validation against logged-in user alias.
		//
        void ValidateAddresses(Setting s, bool oneAddressRequired, bool allowMoreThenOneAddress, bool keepUserAlias)
        {
            // An empty value is an error only for TO; an empty CC, BCC or ReplyTo is accepted with
            // no further checks.
            if (s.Value == string.Empty)
            {
                if (oneAddressRequired)
                    s.Error = EmailStrings.NoEmailAddress;
                return;
            }
                
            string[] addresses = s.Value.Split(new char[]{';'}, StringSplitOptions.RemoveEmptyEntries);
			// Check permission for each email address in the list
			List<string> outputAddreses = new List<string>();
			for (int i = 0; i < addresses.Length; i++)
			{
				// should trim any extra whitespace and then add the value
				string currentEmail = addresses[i].Trim();
				if (string.IsNullOrEmpty(currentEmail))
					continue;

                // Addresses with valid syntax are kept, and with keepUserAlias every entry is kept
                // as typed. Otherwise the entry is treated as a Membership user name and replaced
                // by that user's address, or dropped and logged when there is no user or usable
                // address.
                if (IsValidEmail(currentEmail) || keepUserAlias)
                {
                    outputAddreses.Add(currentEmail);
                }

                else
                {
                    // Get Email address from Membership System
                    MembershipUser user = Membership.GetUser(currentEmail);
                    if ((user != null) && (!string.IsNullOrEmpty(user.Email)) && (IsValidEmail(user.Email)))
                    {
                        if (oneAddressRequired)
                        {
                            // TO - We want to make sure there is only one address.						
                            outputAddreses.Clear();
                            outputAddreses.Add(user.Email);
                        }
                        else
                        {
                            // CC and BCC can have more then one address so we will check for duplicates.
                            if (outputAddreses.Find(x => string.Equals(x, user.Email, StringComparison.OrdinalIgnoreCase)) == null)
                            {
                                outputAddreses.Add(user.Email);
                            }
                            else
                            {
                                LogEntry("Email Address is not added: " + (user.Email == null ? "<Not Set>" : user.Email), EventLogEntryType.Error);
                            }
                        }
                    }
                    else
                    {
                        LogEntry("Invalid Email Address:  " + (user == null
                            ? "Membership User is not set"
                            : user.Email == null ? "<Not Set>" : user.Email), EventLogEntryType.Error);
                    }
                }
            }
            // For TO only the first surviving address is stored back, while the checks below still
            // run over all of them; other settings store the survivors joined with ';'.
            addresses = outputAddreses.ToArray();
            
            // Reset the Value (we may have cleared out some emails);
            if (oneAddressRequired)
            {
                s.Value = (addresses != null && addresses.Length > 0) ? addresses[0] : string.Empty;
            }
            else
            {
                s.Value = string.Join(";", addresses);
            }

			// If this is a required setting (TO) we want to make sure that there is a value present
			if (s.Value == string.Empty)
			{
				// If every entry was dropped, TO gets the no-address error, and the other settings
				// end with an empty value and no error.
				if (oneAddressRequired)
					s.Error = EmailStrings.NoEmailAddress;
				return;
			}

			// Three buckets collect addresses by failure reason so each kind produces one combined
			// message.
			ArrayList validAddresses = new ArrayList(addresses);
			ArrayList invalidAddresses = new ArrayList(validAddresses.Count);
			ArrayList invalidHost = new ArrayList(validAddresses.Count);
			ArrayList insuficiantPermission = new ArrayList(validAddresses.Count);

			// We allow for no 'CC' or 'BCC' settings but must have at least one 'To'
			if (oneAddressRequired && addresses.Length == 0)
			{
				s.Error = EmailStrings.NoValidEmailAddresses;
				return;
			}

			// TO and ReplyTo can only have one address 
			// CC and/or BCC can have more then one
			if (!allowMoreThenOneAddress && addresses.Length > 1)
			{
				// Only ReplyTo is called with allowMoreThenOneAddress false, so a ReplyTo with two
				// surviving addresses fails here.
				s.Error = EmailStrings.OnlyOneReplyToAddressAllowed;
				return;
			}

			// Check each address to see if it passed additional validation 
			// against the user's permission level.
			foreach (string address in validAddresses)
			{
				// IsValidAddress classifies each address; None puts it in no bucket.
				switch (IsValidAddress(address))
				{
					case InvalidAddressReason.InvalidAddress:
						invalidAddresses.Add(address);
						break;
					case InvalidAddressReason.HostName:
						invalidHost.Add(address);
						break;
					case InvalidAddressReason.Permission:
						insuficiantPermission.Add(address);
						break;
					default:
						break;
				}
			}

			// Messages for bad hosts, bad syntax and missing permission are appended in that
			// order; when none applies the error becomes null, clearing any earlier error on this
			// setting.
			s.Error = string.Empty;
			
			string errMessage = CreateErrorMessage(invalidHost, EmailStrings.InvalidHostNames);
			if (errMessage != null)
				s.Error += errMessage;

			errMessage = CreateErrorMessage(invalidAddresses, EmailStrings.InvalidEmailAddressesFound);
			if (errMessage != null)
				s.Error += errMessage; 

			errMessage = CreateErrorMessage(insuficiantPermission, EmailStrings.InsufficientPrivlidges);
			if (errMessage != null)
				s.Error += errMessage; 

			if (s.Error == string.Empty)
				s.Error = null;
		}

		// This creates the error message that holds the addresses 
		// that are causing the error.
		private string CreateErrorMessage(ArrayList addresses, string errorFormat)
		{
			// Returns null for no addresses so callers append nothing.
			if(addresses == null || addresses.Count == 0)
				return null;

			string result = string.Empty;
			foreach (string s in addresses)
			{
				result += s + ", ";
			}
			result = result.TrimEnd(", ".ToCharArray());
			return string.Format(CultureInfo.CurrentCulture, errorFormat, result);
		}

		// We can restrict the domains this extension sends to. If there are restricted domains
		// and the email address is not allowed print an error message and go to the next address 
		InvalidAddressReason IsValidAddress(string address)
		{
			// More than one '@' is invalid; an entry with no '@', such as a kept alias, yields one
			// part and skips the host check.
			string[] hostNames = address.Split(new char[]{'@'});
			
			//We should only have something like 'name@domain'
			if(hostNames.Length > 2 || hostNames.Length < 1)
			{
				return InvalidAddressReason.InvalidAddress;
			}

			// Is the hostname valid? If we don't have a server to validate ignore it...
			if(m_permiteedHost.Count > 0)
			{
				// With permitted hosts configured, the domain after '@' must equal or be a
				// subdomain of one of them, otherwise HostName is returned.
				if (hostNames.Length == 2)
				{
					bool permitted = false;
					foreach (string host in m_permiteedHost)
					{
						if (IsPermittedHost(hostNames[1], host))
						{
							permitted = true;
							break;
						}
					}
					if (!permitted)
						return InvalidAddressReason.HostName;
				}
			}

			// Make sure people who aren't 'privleged users' and 
			// are restricted to their own email address only do not insert new addresses
			if(!m_isPrivilegedUser && m_mustSendToUserAlias && string.Compare(address, OwnerAddress, StringComparison.OrdinalIgnoreCase) != 0 )
			{
				// Permission fails only when the user is not privileged, sending is restricted to
				// the user alias, and the address differs from the owner's address ignoring case.
				return InvalidAddressReason.Permission;
			}

			return InvalidAddressReason.None;
		}

		// A host matches a permitted host name when it is that name or one of its subdomains.
		private static bool IsPermittedHost(string hostName, string permittedHost)
		{
			// An empty host or permitted name never matches.
			if (string.IsNullOrEmpty(hostName) || string.IsNullOrEmpty(permittedHost))
				return false;

			if (string.Equals(hostName, permittedHost, StringComparison.OrdinalIgnoreCase))
				return true;

			// A leading dot is added when missing, so "example.com" matches "mail.example.com"
			// through the suffix ".example.com" but not "badexample.com"; a configured
			// ".example.com" behaves the same way.
			string suffix = permittedHost.StartsWith(".", StringComparison.Ordinal) ? permittedHost : "." + permittedHost;
			return hostName.EndsWith(suffix, StringComparison.OrdinalIgnoreCase);
		}

		bool CheckForInvalidMessageTypeValues(Setting s)
		{
			try
			{
				// Returns the parsed flag; the empty string stored for a null value fails parsing,
				// gets the invalid-value error and returns false.
				return bool.Parse(s.Value);
			}
			catch(FormatException)
			{
				s.Error = EmailStrings.InvalidValue(s.Value, EmailStrings.IncludeReportSetting);
				return false;
			}
		}

		void CheckForInvalidPriorityValues(Setting s)
		{
			// Upper-casing with the invariant culture lets "high" or "Low" pass; the stored value
			// is left as typed.
			switch (s.Value.ToUpper(CultureInfo.InvariantCulture))
			{
				// This means no error occured
				case "HIGH":
				case "LOW":
				case "NORMAL":
				break;
				default:
					s.Error = EmailStrings.InvalidValue(s.Value, EmailStrings.PrioritySetting);
					break;
			}
		}


		/// <summary>
		/// This creates the body part, the subject portion and the TO, CC, etc... fields. 
		/// </summary>
		/// <param name="notification"></param>
		/// <param name="userName"></param>
		/// <returns></returns>
        IMessage CreateMessage(Notification notification, string userName)
        {
            // Built in order: addresses and importance, subject, body, then sender.
            // ConstructMessageBody may set cancelReport instead of filling the body, and Deliver
            // checks that flag before sending.
            IMessage message = new MessageClass();

            // Grab the settings from the notification
            SubscriptionData data = new SubscriptionData();
            // The notification's settings are loaded into a SubscriptionData for typed access
            // below.
            data.FromSettings(notification.UserData);

            // To, From, CC, BCC are optional
            message.To = GetAddresses(data.To);
            message.CC = GetAddresses(data.CC);
            message.BCC = GetAddresses(data.BCC);
            message.ReplyTo = GetAddresses(data.ReplyTo);
            // The priority string goes into the importance header field, and Fields.Update commits
            // it before the other properties are set.
            message.Fields["urn:schemas:httpmail:importance"].Value = data.Priority;
            message.Fields.Update();

            // Tokens are replaced with the user name passed in from Deliver, not the notification
            // owner.
            message.Subject = ReplaceTokens(notification, data.Subject, userName);
		
            ConstructMessageBody(message, notification, data, userName);
		
            message.From = m_from;
		
            // The status says sent before Send runs; Deliver's catch overwrites it with the error
            // text if sending fails.
            notification.Status = EmailStrings.MailSent + " " + data.To;
            return message;
        }

		/// <summary>
		/// This parses out the tokens that are supported in the subject line for the email.
		/// </summary>
		/// <param name="notification"></param>
		/// <param name="format"></param>
		/// <param name="userName"></param>
		/// <returns></returns>
		string ReplaceTokens(Notification notification, string format, string userName)
		{
			// use a string builder for efficiency 
			StringBuilder subject = new StringBuilder(format);
			// Each token is replaced wherever it occurs, e.g. "@ReportName for @UserName" with
			// report Sales and user alice gives "Sales for alice". The execution time uses
			// DateTime.ToString with the current thread culture.
			subject.Replace("@ReportName", notification.Report.Name);
			subject.Replace("@ExecutionTime", notification.Report.Date.ToString());
			// Both spellings are listed because StringBuilder.Replace is case-sensitive; @Owner
			// also receives the user name.
			subject.Replace("@UserName", userName).Replace("@Username", userName);
			subject.Replace("@Owner", userName);
			return subject.ToString();
		}

		/// <summary>
		/// This takes a string line in format 'username;username2', appends the default 
		/// host name to the entries that have none and separates them with a ';'. 
		/// </summary>
		/// <param name="addressList"></param>
		/// <returns></returns>
		string GetAddresses(string addressList)
		{
			// Without a default host only leading and trailing ';' are trimmed and null stays
			// null; entries are not otherwise changed.
			if (m_defalutHostName == null)
			{
				return (addressList == null) ? null : addressList.Trim(";".ToCharArray());
			}

			// Parse the add list into 'sliceable substrings'
			StringBuilder output = new StringBuilder();
			
			if (addressList == null || addressList == string.Empty)
			{
				return output.ToString();
			}
			
			string[] lstAddresses = addressList.Split(new char[]{';'}, StringSplitOptions.RemoveEmptyEntries);

			foreach (string lstAddress in lstAddresses)
			{
				string address = lstAddress.Trim();
				if (address.Length == 0)
					continue;

				// If the string contains a disfunctional host name put our host name here
				if ((address.IndexOf("@", StringComparison.Ordinal) < 0))
                    output.Append(address + "@" + m_defalutHostName);
				else
					output.Append(address);

                output.Append(';');
			}

			// Every entry appends a trailing ';', so with any entry the builder holds at least two
			// characters and the last one is that separator.
			if (output.Length > 1)
			{
				//Remove last ';'
				output.Remove(output.Length - 1, 1);
			}

            return output.ToString();
		}

		/// <summary>
		/// This places the picture, report and comment body content in the email message.
		/// </summary>
		/// <param name="message"></param>
		/// <param name="notification"></param>
		/// <param name="data"></param>
		/// <param name="userName"></param>
		/// <returns></returns>
		void ConstructMessageBody(
            IMessage message, 
            Notification notification, 
            SubscriptionData data, 
            string userName)
		{
		    // Non-embedded formats render with full URLs, no toolbar and section 0.
		    string format = data.Format;
            string deviceInfo =
                @"<DeviceInfo>
					<UseFullUrls>True</UseFullUrls>
					<Toolbar>False</Toolbar>
					<Section>0</Section>
                    <ActiveXControls>False</ActiveXControls>
				</DeviceInfo>";

		    bool useMHTML = false;
		
		    // Only html4.0 or mhtml listed among the embedded formats switch to an MHTML fragment
		    // render, which EmbedReport later places in the message body.
		    if(IsSpecialEmbededRenderer(format))
		    {
			    format = "MHTML";
			    deviceInfo = @"<DeviceInfo>
                            <MHTMLFragment>True</MHTMLFragment>
                            <StyleStream>True</StyleStream>
                            <JavaScript>False</JavaScript>
				        </DeviceInfo>";
			
			    useMHTML = true;
		    }

	        // The TO user's Membership record gates rendering: without one the method logs and
	        // throws a SecurityException, which the catch below logs again and rethrows to
	        // Deliver.
	        MembershipUser asp = Membership.GetUser(userName);
		    // The current principal and HttpContext user are saved so the finally block can put
		    // them back after impersonation.
		    IPrincipal priorPrinciple = Thread.CurrentPrincipal;
		    IPrincipal priorContext = HttpContext.Current != null ? HttpContext.Current.User : null;

            try
            {
			    try
			    {
				    if (asp != null)
				    {
					    string[] roles = null;
					    // Roles stay null when the role provider is disabled, and the
					    // GenericPrincipal then has no roles.
					    if (Roles.Enabled)
					    {
						    roles = Roles.GetRolesForUser(userName);
						    string.Join(",", roles);
					    }
					
					    // assign current identify & roles
					    GenericIdentity id = new GenericIdentity(userName);
					    Thread.CurrentPrincipal = new GenericPrincipal(id, roles);
					    HttpContext ctx = HttpContext.Current;
					    if (ctx != null)
						    ctx.User = Thread.CurrentPrincipal;
					    else
					    {
						    const string AppVirtualDir = "/";
						    const string AppVirtualDirMapPath = "";
						    const string VirtualFileFormat = "default";
						    // With no current HttpContext, one is created from a
						    // SimpleWorkerRequest whose query string carries the user name, roles,
						    // email (the user name when email is null) and approval flag as 1 or
						    // 0.
						    SimpleWorkerRequest request = new SimpleWorkerRequest(AppVirtualDir, 
                                AppVirtualDirMapPath, 
                                VirtualFileFormat,
							    "UserName=" + userName + "&Roles=" + (roles == null ? "" : string.Join(",", roles)) +
                                "&Email=" + (asp.Email == null ? userName : asp.Email) + 
                                "&IsApproved=" + (asp.IsApproved ? "1" : "0"), 
                            null);

						    HttpContext.Current = new HttpContext(request);
						    HttpContext.Current.User = Thread.CurrentPrincipal;
					    }
					    // The same four values go into logical call context slots, which the
					    // finally block frees.
					    CallContext.LogicalSetData("UserName", userName);
					    CallContext.LogicalSetData("Roles", (roles == null ? "" : string.Join(",", roles)));
					    CallContext.LogicalSetData("Email", (asp.Email == null ? userName : asp.Email));
					    CallContext.LogicalSetData("IsApproved", (asp.IsApproved ? "1" : "0"));
				    }
				    else
				    {
					    LogEntry("Email Delivery Extension: Invalid ASP.NET User" 
                            + (string.IsNullOrEmpty(userName)?".": ": " + userName), EventLogEntryType.Error);

                        throw new System.Security.SecurityException("Email Delivery Extension: Invalid Membership User" 
                            + (string.IsNullOrEmpty(userName) ? "." : ": " + userName));
				    }

                    try
                    {
                        // Business-rule subscriptions render a separate report as tab-separated
                        // CSV and cancel unless a data row holds a non-zero number or a true flag;
                        // other subscriptions proceed.
                        if (data.IsBusinessRuleDriven)
                        {
                            // A forms authentication cookie for the user is passed to the
                            // execution web service so the rule report runs as that user.
                            HttpCookie cookie = FormsAuthentication.GetAuthCookie(userName, true);
                            string csv = RenderSSRSReport(data, "CSV", new Cookie(cookie.Name, cookie.Value, cookie.Path));
                            // A response containing "<HTML", checked case-insensitively, is
                            // treated as a failed rule and cancels the report.
                            if (csv.ToUpper().Contains("<HTML"))
                            {
                                cancelReport = true;
                                LogEntry("Invalid Business Rule Response. User Name: " + userName + "\n" + csv, EventLogEntryType.SuccessAudit);
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(csv))
                                {
                                    // Lines are split on CRLF with empty ones dropped, and
                                    // cancelling is the starting assumption; an empty response
                                    // leaves the flag as it was.
                                    var lines = csv.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                                    cancelReport = true;
                                    if (lines.Length > 0 && lines[0] != "")
                                    {
                                        // The first line is the CSV header and is skipped; each
                                        // later line is split on tab, the delimiter requested in
                                        // RenderSSRSReport.
                                        for (int i = 1; i < lines.Length; i++)
                                        {
                                            if (!string.IsNullOrEmpty(lines[i]) && lines[i] != "")
                                            {
                                                var fields = lines[i].Split(new char[] { '\t' });
                                                for (int j = 0; j < fields.Length; j++)
                                                {
                                                    double decResult;
                                                    // Numbers parse with the current culture. Example:
                                                    // rows "0" then "2.5" skip the zero and let 2.5
                                                    // clear the flag. Text that is neither a number nor
                                                    // true, such as "No" or "False", never clears it.
                                                    if (double.TryParse(fields[j], out decResult))
                                                    {
                                                        if (decResult == 0)
                                                            continue;
                                                        cancelReport = false;
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        bool boolResult;
                                                        if (bool.TryParse(fields[j], out boolResult))
                                                        {
                                                            if (boolResult)
                                                            {
                                                                cancelReport = false;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }

                                                // The first row that clears the flag ends the scan,
                                                // so a header-only response keeps the report
                                                // cancelled.
                                                if (!cancelReport)
                                                {
                                                    //We have found data that indicates the report should not be cancelled.
                                                    break;
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            cancelReport = false;
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure in rule processing, including web service errors, cancels
                        // the report instead of sending it.
                        LogEntry("Business Rule Processing Error: " + GetAllExceptions(e), EventLogEntryType.Error);
                        cancelReport = true;
                    }

                    if (cancelReport)
                        return;
				
				    // Without the report, the body is only the comment and link section.
				    if(!data.IncludeReport)
				    {
					    message.HTMLBody = GetAdditionalBodyContent(notification, data, false, userName);
					    return;
				    }

                    // Show Report in E-Mail Body
                    Microsoft.ReportingServices.Interfaces.RenderedOutputFile[] reportData = notification.Report.Render(format, deviceInfo);
				    // A null, empty or zero-length render sends the empty-report text with a
				    // forced link, in UTF-8.
				    if(reportData == null || reportData.Length == 0 || reportData[0].Data.Length == 0)
				    {
					    message.BodyPart.Charset = System.Text.Encoding.UTF8.HeaderName;
					    message.HTMLBody = GetAdditionalBodyContent(notification, data, true, userName);
					    return;
				    }
				
				    // MHTML fragments go inline in the body; other formats become an attachment
				    // below, with the HTML comment and link as the body.
				    if(useMHTML)
				    {
					    EmbedReport(message, reportData, notification, data, userName);
					    return;
				    }

                    // The attachment is added before the body media type and HTML body are set.
                    AttachReport(message, reportData);

                    message.BodyPart.ContentMediaType = "multipart/mixed";
                    message.BodyPart.Charset = System.Text.Encoding.UTF8.HeaderName;
				    message.HTMLBody = GetAdditionalBodyContent(notification, data, false, userName);
			    }
			    catch(Exception e)
			    {
				    LogEntry("Construct Message Body Error: " + GetAllExceptions(e), EventLogEntryType.Error);
				    throw e;
			    }
			}
			finally
			{
				// Runs on every exit, including cancel and the early returns: the principal and
				// the current context's user are restored and the call context slots freed. A
				// context created above stays current, with its user set back to the saved value.
				Thread.CurrentPrincipal = priorPrinciple;
				if (HttpContext.Current != null)
					HttpContext.Current.User = priorContext;
				CallContext.FreeNamedDataSlot("UserName");
                CallContext.FreeNamedDataSlot("Roles");
                CallContext.FreeNamedDataSlot("Email");
                CallContext.FreeNamedDataSlot("IsApproved");
            }


        }

        /// <summary>
        /// This method calls the Report Server execution service to render the business rule report.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="renderFormat"></param>
        /// <param name="authTicket"></param>
        /// <returns></returns>
        private string RenderSSRSReport(SubscriptionData data, string renderFormat, Cookie authTicket)
        {
            // Null subscription data is rejected before any web call.
            if (data == null)
            {
                throw new Exception("Invalid Subscription Data");
            }

            // Web Report Server instance may be changed!
            string ssrsInstanceEndpoint = System.Configuration.ConfigurationManager.AppSettings["SsrsInstanceName"];
            // The endpoint comes from the SsrsInstanceName app setting; when it is missing, a
            // warning is logged and the local ReportServer is used.
            if (string.IsNullOrEmpty(ssrsInstanceEndpoint))
            {
                LogEntry("Invalid Report Server Instance Endpoint configuration", EventLogEntryType.Warning);
                ssrsInstanceEndpoint = "http://localhost/ReportServer";
            }
            ssrsInstanceEndpoint = ssrsInstanceEndpoint.TrimEnd(new char[] { '/' }) + "/ReportExecution2005.asmx";

            // Create a new Report Execution Web service client
            TELVILIO.ReportingServices.Security.ReportExecutionService.ReportExecutionService rs = new TELVILIO.ReportingServices.Security.ReportExecutionService.ReportExecutionService();

            //Set the URL property for the Web service client to the Report Server URL.
            //The URL is for a Report Server instance that operates in native mode.
            rs.Url = ssrsInstanceEndpoint;

            // Authentication of Report Server
            Uri url = new Uri(rs.Url);
            // The auth cookie is registered for the service URL so each call carries it.
            rs.CookieContainer = new CookieContainer();
            rs.CookieContainer.Add(url, authTicket);

            // Statement-driven rules need a data source reference, a query and a column name;
            // report-driven rules need a report path; any other type throws, and the caller then
            // cancels the report.
            if (data.IsBusinessRuleStatementDriven)
            {
                if (string.IsNullOrEmpty(data.BusinessRuleDataSource) || string.IsNullOrEmpty(data.BusinessRuleStatement) || string.IsNullOrEmpty(data.BusinessRuleColumn))
                {
                    throw new Exception("Invalid Statement-Driven Settings for business rule processing");
                }

                // The generated definition has one shared data source reference, one dataset
                // running the statement and one field bound to the column, shown in a single
                // textbox; each inserted value goes through EncodeXML, and level selects the
                // schema version.
                int level = 9;

                string report_2005_2008;
                if (level > 9)
                {
                    //Standard Reporting Services 2008 RDL Format
                    report_2005_2008 = string.Format(@"<?xml version=""1.0"" encoding=""utf-8""?><Report xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner"" xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition""><DataSources><DataSource Name=""mainDataSource""><DataSourceReference>{0}</DataSourceReference></DataSource></DataSources><DataSets><DataSet Name=""DataSet1""><Query><DataSourceName>mainDataSource</DataSourceName><CommandText>{1}</CommandText></Query><Fields><Field Name=""Field1""><DataField>{2}</DataField><rd:TypeName>System.String</rd:TypeName></Field></Fields></DataSet></DataSets><Body><ReportItems><Textbox Name=""BusinessRuleValue""><Paragraphs><Paragraph><TextRuns><TextRun><Value>=Fields!Field1.Value</Value></TextRun></TextRuns></Paragraph></Paragraphs></Textbox></ReportItems><Height>2in</Height></Body><Width>6.5in</Width><Page></Page></Report>"
                        , EncodeXML(data.BusinessRuleDataSource), EncodeXML(data.BusinessRuleStatement), EncodeXML(data.BusinessRuleColumn));
                }
                else
                {
                    //Standard Reporting Services 2005 RDL Format
                    report_2005_2008 = string.Format(@"<?xml version=""1.0"" encoding=""utf-8""?><Report xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition"" xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner""><DataSources><DataSource Name=""mainDataSource""><DataSourceReference>{0}</DataSourceReference></DataSource></DataSources><DataSets><DataSet Name=""DataSet1""><Query><DataSourceName>mainDataSource</DataSourceName><CommandText>{1}</CommandText></Query><Fields><Field Name=""Field1""><DataField>{2}</DataField><rd:TypeName>System.String</rd:TypeName></Field></Fields></DataSet></DataSets><Width>6.5in</Width><Body><ReportItems><Textbox Name=""BusinessRuleValue""><Value>=Fields!Field1.Value</Value></Textbox></ReportItems><Height>2in</Height></Body><TopMargin>1in</TopMargin></Report>"
                        , EncodeXML(data.BusinessRuleDataSource), EncodeXML(data.BusinessRuleStatement), EncodeXML(data.BusinessRuleColumn));
                }

                Warning[] warnings;
                // LoadReportDefinition opens an execution for the ad hoc definition on this proxy,
                // which the Render call below then uses.
                rs.LoadReportDefinition(Encoding.UTF8.GetBytes(report_2005_2008), out warnings);
            }
            else if (data.IsBusinessRuleReportDriven)
            {
                string reportPath = data.BusinessRuleReport;
                if (string.IsNullOrEmpty(reportPath))
                {
                    throw new Exception("Invalid Report Path for business rule processing");
                }
                // LoadReport opens an execution for an existing report at the given path, with no
                // history snapshot.
                rs.LoadReport(reportPath, null);
            }
            else
            {
                throw new Exception("Invalid Business Rule Type: " + (string.IsNullOrEmpty(data.BusinessRuleType) ? "Unknown" : data.BusinessRuleType));
            }

            string extension, encoding, mimeType;
            Warning[] renderWarnings;
            string[] streamIDs;
            // The tab delimiter in the device info yields the tab-separated lines
            // ConstructMessageBody splits; the returned bytes are decoded as UTF-8.
            byte[] result = rs.Render(renderFormat, "<DeviceInfo><FieldDelimiter>\t</FieldDelimiter></DeviceInfo>", out extension, out encoding, out mimeType, out renderWarnings, out streamIDs);
            var csv = System.Text.Encoding.UTF8.GetString(result, 0, result.Length);

            return csv;
        }

        internal static string EncodeXML(string s)
        {
            // Null or empty is returned unchanged. The ampersand is replaced first so the entities
            // produced later are not escaped again, e.g. "a<b & 'c'" becomes "a&lt;b &amp;
            // &apos;c&apos;".
            if (string.IsNullOrEmpty(s))
                return s;
            else
                return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("'", "&apos;").Replace("\"", "&quot;");
        }

        /// <summary>
        /// Fallback log file used by LogEntry when writing to the event log fails.
        /// </summary>
        const string LogFileName = "c:\\TELVILIOEmailExtLog.txt";

        internal static void LogEntry(string message, System.Diagnostics.EventLogEntryType type)
        {
            try
            {
                // Writes under the SourceApp event source; if that fails, the message and the
                // failure's message are appended to the text file, and any error there is
                // swallowed so logging does not throw.
                EventLog.WriteEntry(EmailDeliveryExtension.SourceApp, message, type);
            }
            catch (Exception ex)
            {
                try
                {
                    var fileEntry = System.IO.File.AppendText(LogFileName);
                    fileEntry.Write(message + "\n" + ex.Message);
                    fileEntry.Close();
                }
                catch
                {
                    ;
                }
            }
        }

        /// <summary>
        /// Builds a principal from the user name and its roles and sets it on the thread, and on
        /// the current HttpContext when hosted in ASP.NET with one present.
        /// </summary>
        private static void SetCurrentUserName(string userName)
        {
            // assign current identify & roles
            var user = Membership.GetUser(userName);
            string[] roles = Roles.GetRolesForUser(userName);
            var id = new GenericIdentity(userName);
            Thread.CurrentPrincipal = new GenericPrincipal(id, roles);
            if (HostingEnvironment.IsHosted)
            {
                HttpContext ctx = HttpContext.Current;
                if (ctx != null)
                    ctx.User = Thread.CurrentPrincipal;
            }
        }


        /// <summary>
        /// Prefers the HttpContext user when hosted with a current context, then the thread
        /// principal, otherwise the empty string.
        /// </summary>
        private static string GetCurrentUserName()
        {
            if (HostingEnvironment.IsHosted)
            {
                HttpContext ctx = HttpContext.Current;
                if (ctx != null)
                {
                    return ctx.User.Identity.Name;
                }
            }

            IPrincipal principal = Thread.CurrentPrincipal;
            if (principal != null && principal.Identity != null)
            {
                return principal.Identity.Name;
            }

            return string.Empty;
        }

        /// <summary>
		/// Determines whether the render format is an embedded HTML format that is 
		/// sent as an MHTML fragment in the email body.
		/// </summary>
		/// <param name="renderFormat"></param>
		/// <returns></returns>
		bool IsSpecialEmbededRenderer(string renderFormat)
		{
		    bool result = false;
			// A format counts only if it is listed among the configured embedded formats and is
			// html4.0 or mhtml, e.g. a configured "HTML4.0" matches and a configured "PDF" does
			// not.
			if(IsEmbededRender(renderFormat))
			{
				if (0 == string.Compare(renderFormat, "html4.0", StringComparison.OrdinalIgnoreCase) ||
					0 == string.Compare(renderFormat, "mhtml", StringComparison.OrdinalIgnoreCase))
				{
					result = true;
				}
			}

			return result;
		}


		bool IsEmbededRender(string renderFormat)
		{
			return !(m_embedRenders[renderFormat] == null);
		}

		/// <summary>
		/// This is the section following the main report HTML. This is used to place the
		/// comments and link back to the report.
		/// </summary>
		/// <param name="notification"></param>
		/// <param name="data"></param>
		/// <param name="blankReport"></param>
		/// <param name="userName"></param>
		/// <returns></returns>
		string GetAdditionalBodyContent(Notification notification, SubscriptionData data, bool blankReport, string userName)
		{
			StringBuilder builder = new StringBuilder();
			// Non-blank reports get the comment section, where null appends nothing; blank reports
			// get the empty-report text with tokens replaced instead.
			if(!blankReport)
			{
				builder.Append(GetCommentSection(notification, data, false, userName));
			}
			if (blankReport)
			{
				builder.Append("<td><span>");
				builder.Append(ReplaceTokens(notification, EmailStrings.EmptyReport, userName));
				builder.Append("</span></td></tr></table><table><tr>");
			}

			//Must have a link with the blank report string (insures we do not lose link details when a blank report is generated.)
			if(blankReport)
				data.AddLink = true;
			 
			// For a blank report AddLink is forced on in the shared SubscriptionData just above,
			// so the link section is produced in that case.
			builder.Append(GetLinkSection(notification, data, false));

			return builder.ToString();
		}

		/// <summary>
		/// Structures the additional report content to appear as comments in the email body.
		/// </summary>
		/// <param name="notification"></param>
		/// <param name="data"></param>
		/// <param name="addSeperator"></param>
		/// <param name="userName"></param>
		/// <returns></returns>
		string GetCommentSection(Notification notification, SubscriptionData data, bool addSeperator, string userName)
		{
			// Null or empty comments yield null, which callers skip.
			if(data.Comment == null || data.Comment == string.Empty)
				return null;

			StringBuilder builder = new StringBuilder();
		    
			builder.Append("<table><tr><td><span>");
		    builder.Append(ReplaceTokens(notification, data.Comment, userName));
			
		    // Replace the lines for HTML scrubbing.
		    builder.Replace("\r\n", "<br/>");
		    // CRLF is replaced before LF so a Windows line break becomes one <br/> instead of a
		    // stray CR followed by a break.
		    builder.Replace("\n", "<br/>");

		    builder.Append("</span></td></tr></table>");
		
			if(addSeperator)
				builder.Append("<hr />");

			return builder.ToString();
		}

        /// <summary>
        /// Create a URL that contians the subscription to the report (and security).
        /// Make sure the first section is removed and replaced with the external report 
        /// web server. This is done because SSRS doesn't know the the part the user
        /// sees within the network. 
        /// </summary>
		/// <param name="notification"></param>
		/// <param name="data"></param>
		/// <param name="addSeperator"></param>
		/// <returns></returns>
        string GetLinkSection(Notification notification, SubscriptionData data, bool addSeperator)
		{
		    // No link is produced unless the subscription asked for one or a blank report forced
		    // it.
		    if (!data.AddLink)
		        return null;

		    var result = new StringBuilder();

		    result.Append("<table><tr><td><span>");
		    result.Append("<br/>");
		    result.Append("</span></td><tr><td><a href=\"");

            // Fix link to report to include external machine name
            string externalMachingName = System.Configuration.ConfigurationManager.AppSettings["SsrsExternalName"];
            if (string.IsNullOrEmpty(externalMachingName))
            {
                // Change localhost link to internal Computer name (for intranet mail delivery)
                result.Append(notification.Report.URL.Replace("http://127.0.0.1", string.Format(@"http://{0}/ReportServer/Pages/ReportViewer.aspx", Environment.MachineName)));
            }
            else
            {
                // Change localhost link to fixed external machine name (for internet mail access)
                result.Append(notification.Report.URL.Replace(notification.Report.URL.Split('?')[0], externalMachingName));
            }

            result.Append("\">");
		    result.Append("Click here to open the report.");
		    result.Append("</a></td></tr></table>");

		    if(addSeperator)
				result.Append("<hr />");

			return result.ToString();
		}

        /// <summary>
        /// Determine how to embed the report as MHTML. This is part of 
        /// the real work within this program. 
        /// </summary>
        /// <param name="message"></param>
        /// <param name="reportData"></param>
        /// <param name="notification"></param>
        /// <param name="data"></param>
        /// <param name="userName"></param>
        void EmbedReport(
			IMessage message, 
			RenderedOutputFile[] reportData,
			Notification notification,
			SubscriptionData data,
			string userName)
		{
			// Shared read buffers for both the stylesheet and the main report streams.
			byte[] bytes = new byte[3072];
			char[] chars = new char[3072];

            // The main report is the first file.
            RenderedOutputFile file = reportData[0];
            // The main report is read from the start of its stream.
            file.Data.Seek(0, SeekOrigin.Begin);
            
            // Tell the message this is MHTML and send it the CharSet (UTF8 or ASCII)
			message.MimeFormatted = true;
            // Charsets come from the rendered file's encoding so the body parts match the text
            // decoded below.
            message.BodyPart.Charset = file.Encoding.BodyName;
			message.TextBody = "";
			message.TextBodyPart.Charset = file.Encoding.BodyName;
			message.HTMLBody = "";
		
			IBodyPart bodyPart = message.HTMLBodyPart;

			// Text written to the decoded content stream becomes the HTML body part, built in
			// order: <html>, optional <style>, <body>, comment, link, report, closing tags.
			ADODB.Stream mhtmlStream = bodyPart.GetDecodedContentStream();
			mhtmlStream.WriteText("<html>");

			// Write the stylesheet HTML element and contents into the body part.
			int bytesRead = 0;
			int styleIndex = 0;
			// The stylesheet is the extra stream named after the report plus "_style", compared
			// ignoring case; only the first match is used, and its index is remembered so it is
			// not attached later. styleIndex 0 means none, and the attachment loop starts at 1.
			if (reportData.Length >= 2)
			{
				string cssName = notification.Report.Name + "_style";
                
                // Find the stylesheet
				for (int i = 1; i < reportData.Length; i++)
				{
					RenderedOutputFile styleFile = reportData[i];
					if(string.Compare(styleFile.FileName, cssName, StringComparison.OrdinalIgnoreCase)==0)
					{
						styleIndex = i;
						mhtmlStream.WriteText("<style type=\"text/css\">");

						styleFile.Data.Seek(0, SeekOrigin.Begin);
						
						// A Decoder keeps state between calls, so a multi-byte character split
						// across two 3072-byte reads is still decoded correctly.
						Decoder decoder = styleFile.Encoding.GetDecoder();

						while ((bytesRead = styleFile.Data.Read(bytes, 0, 3072)) > 0)
						{
							int charCount = decoder.GetChars(bytes, 0, bytesRead, chars, 0);
							string cssChunk = new string(chars, 0, charCount);
							mhtmlStream.WriteText(cssChunk);
						}
						
						mhtmlStream.WriteText("</style>");
						break;
					}
				}
			}
			
			mhtmlStream.WriteText("<body>");
			
			// The comments
			string section = GetCommentSection(notification, data, true, userName);
			if(section != null)
				mhtmlStream.WriteText(section);

			// The link
			section = GetLinkSection(notification, data, true);
			if(section  != null)
				mhtmlStream.WriteText(section);
			
			// Only the first chunk is checked for the UTF-8 byte order mark EF BB BF; when
			// present, decoding starts three bytes in and the byte count drops by three.
			bool skipPreamble = true;
			Decoder d = file.Encoding.GetDecoder();
			while ((bytesRead = file.Data.Read(bytes, 0, 3072)) > 0)
			{
			    int pre = 0;
				if (skipPreamble)
				{
					if(bytes[0] == 0xef && bytes[1] == 0xbb && bytes[2] == 0xbf)
                    {
                        pre = 3;
						bytesRead -= 3;
                    }
					skipPreamble = false;
				}
				int charCount = d.GetChars(bytes, pre, bytesRead, chars, 0);
				string reportChunk = new string(chars, 0, charCount);
				mhtmlStream.WriteText(reportChunk);
			}
            // Close the HTML elements
            mhtmlStream.WriteText("</body></html>");
            mhtmlStream.Flush();
            mhtmlStream.Close();

			// CDO then produces the plain-text body from the HTML.
			message.AutoGenerateTextBody = true;
			
			// Attach all resources except for the main report and the stylesheet.
			int minId = 1;

            for (int i = minId; i < reportData.Length; i++)
			{
				// Every extra stream except the stylesheet is attached inline, with its file name
				// as Content-ID.
				if (i != styleIndex)
				{
					RenderedOutputFile report = reportData[i];
					Stream embededStream = report.Data;
					AddStreamToBodyPart(message, embededStream, report.FileName, report.Type, "inline");
				}
			}
		}

		/// <summary>
		/// This adds support for adding both the main body content and the attachments (notice
		/// the ContentDisposition flag is the primary indicator for the difference).
		/// </summary>
		/// <param name="message"></param>
		/// <param name="stream"></param>
		/// <param name="fileName"></param>
		/// <param name="contentMediaType"></param>
		/// <param name="contentDisposition"></param>
		void AddStreamToBodyPart(
			IMessage message, 
			Stream stream, 
			string fileName, 
			string contentMediaType, 
			string contentDisposition) //inline or attachment
		{
			// The new part is added at the position given by the current attachment count.
			IBodyPart bodyPart = message.Attachments.Add(message.Attachments.Count);
			
			bodyPart.ContentMediaType = contentMediaType;
			bodyPart.ContentTransferEncoding = "base64";
		    bodyPart.Fields[_ContentIDSchema].Value = fileName;
		    // Any existing Content-Disposition is deleted and committed before the new value,
		    // inline or attachment with the file name, is set and committed.
		    bodyPart.Fields.Delete(_ContentDispositionSchema);
		    bodyPart.Fields.Update();
		    bodyPart.Fields[_ContentDispositionSchema].Value = contentDisposition + "; filename=\"" + fileName + "\"";
		    bodyPart.Fields.Update();

			// The base64 text produced below is written as ASCII into the encoded content stream,
			// matching the base64 transfer encoding set above.
			ADODB.Stream outStream = bodyPart.GetEncodedContentStream();
			outStream.Charset = Encoding.ASCII.HeaderName;


			stream.Seek(0, SeekOrigin.Begin);
			byte[] origBytes = new byte[_Base64ReadSize];
			int bytesRead;

			// Each 57-byte read becomes one 76-character line ending in CRLF; a final shorter
			// read, e.g. 10 bytes, gives a 16-character padded line.
			while ((bytesRead = stream.Read(origBytes, 0, _Base64ReadSize)) > 0)
			{
				outStream.WriteText(Convert.ToBase64String(origBytes, 0, bytesRead));
				outStream.WriteText("\r\n");
			}

			outStream.Flush();
			outStream.Close();
		}

		/// <summary>
		/// Attaches the report to the email message.
		/// </summary>
		/// <param name="message">Message to be sent.</param>
		/// <param name="reportData">Rendered report. The first element is the main body. Other items are additional report pages, etc....</param>
		void AttachReport(IMessage message, RenderedOutputFile[] reportData)
		{
			RenderedOutputFile file = reportData[0];

			// When the render has no extension, the registry MIME database entry for the content
			// type is consulted and failures to open it are ignored. If none is found,
			// multipart/related maps to mhtml and anything else to no extension.
			string ext = file.Extension;
		    if (ext == null || ext == "")
			{
			    RegistryKey mimeInfo = null;
                try
                {
                    mimeInfo = Registry.ClassesRoot.OpenSubKey(@"MIME\Database\Content Type\" + file.Type, false);
                }
                catch
                {
                    ;
                }
                if (mimeInfo != null)
                {
                    ext = (string)mimeInfo.GetValue("Extension");
                }
                if (ext == null)
                {
                    switch (file.Type)
                    {
                        case "multipart/related":
                            ext = ".mhtml";
                            break;
                        default:
                            ext = "";
                            break;
                    }
                }
            }
			
			string reportName = file.FileName;
			// A trailing ".rdl" (case-sensitive) is removed from the file name, and any extension
			// is then added after a dot.
			if (reportName.EndsWith(".rdl"))
			{
				reportName = reportName.Substring(0, reportName.Length - 4);
			}
			if (ext != null && ext != "")
			{
				reportName = reportName + "." + ext;
			}
			// multipart/related output is attached as text/html; other types keep their own media
			// type.
			string mediaType = (string.Compare(file.Type, "multipart/related", StringComparison.Ordinal) == 0) ? "text/html" : file.Type;
			
			AddStreamToBodyPart(message, file.Data, reportName, mediaType, "attachment");
		}

		/// <summary>
		/// This implies a valid email address. 
		/// </summary>
		/// <param name="strIn"></param>
		/// <returns></returns>
		bool IsValidEmail(string strIn) 
		{
			// Validate email addresses with unicode characters (for IDN)
              if (string.IsNullOrEmpty(strIn))
                  return false;

			// Use IdnMapping class to convert Unicode domain names.        
			strIn = Regex.Replace(strIn, @"(@)(.+)$", this.DomainMapper);

			// The domain was first passed through DomainMapper, which converts internationalized
			// names to their ASCII form before the pattern is applied.
			if (string.IsNullOrEmpty(strIn))
				return false;

			// Return true if strIn is in valid e-mail format.
			const string IsEmail = 
		    @"^(?("")(""[^""]+?""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,17}))$";

			// The pattern must match the whole string, compared ignoring case.
			return Regex.IsMatch(strIn, IsEmail, RegexOptions.IgnoreCase);
		}

		/// Provides the match evaluator method for the regex email validity match.
		private string DomainMapper(Match match) 
		{
			// IdnMapping class with default property values.
			IdnMapping idn = new IdnMapping();

			// Group 2 is everything after the first '@'; IdnMapping.GetAscii converts it to ASCII,
			// and an ArgumentException makes the evaluator return null.
			string domainName = match.Groups[2].Value;
			try 
			{
				domainName = idn.GetAscii(domainName);
			}
			catch (ArgumentException) 
			{
				return null;
			}

			// Group 1 is the '@' itself, so the replacement is '@' followed by the converted
			// domain.
			return match.Groups[1].Value + domainName;
		}

        #endregion
    }

#endregion
}
