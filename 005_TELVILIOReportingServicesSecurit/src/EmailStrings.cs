/*
 * Supplies display text for an e-mail subscription's labels, choices, setting descriptions and
 * error messages, all as static members. Each property passes a fixed phrase to Keys.GetString,
 * which hands it back unchanged, so the value a caller sees is that literal phrase. The nested
 * Keys class holds identifier constants, a shared culture slot and a resource manager. The
 * messages region builds parameterised text by joining a fixed phrase with the argument. Private
 * constructors on both classes mean only the static members are ever reached.
 */
using System;
using System.Globalization;

namespace TELVILIO.ReportingServices.Security
{
    class EmailStrings
    {
        #region parameter keys

        /// <summary>
        /// Reads and writes the same static field as Keys.Culture, so setting the culture through
        /// either class is seen by both.
        /// </summary>
        public static CultureInfo Culture
        {
            get { return Keys.Culture; }
            set { Keys.Culture = value; }
        }

        /// <summary>
        /// The result is the phrase itself, for example "To Addresses", because the single-argument
        /// GetString performs no lookup.
        /// </summary>
        public static string ToAddresses
        {
            get { return Keys.GetString("To Addresses"); }
        }
        public static string CCAddresses
        {
            get { return Keys.GetString("CC Addresses"); }
        }

        public static string BccAddresses
        {
            get { return Keys.GetString("Bcc Addresses"); }
        }

        public static string ReplyToAddresses
        {
            get { return Keys.GetString("Reply ToA ddresses"); }
        }

        public static string SubjectLabel
        {
            get { return Keys.GetString("Subject Label"); }
        }

        public static string IncludeReportLabel
        {
            get { return Keys.GetString("Include Report Label"); }
        }

        public static string IncludeLinkLabel
        {
            get { return Keys.GetString("Include Link Label"); }
        }

        public static string CommentLabel
        {
            get { return Keys.GetString("Comment Label"); }
        }

        /// <summary>
        /// Like every property in this region, it returns the phrase text exactly as written in the
        /// call, spacing and spelling included.
        /// </summary>
        public static string UseSemiColon
        {
            get { return Keys.GetString("Use Semi Colon"); }
        }

        public static string RenderFormatLabel
        {
            get { return Keys.GetString("Render Format Label"); }
        }

        public static string PriorityLabel
        {
            get { return Keys.GetString("Priority Label"); }
        }

        public static string NormalSelection
        {
            get { return Keys.GetString("Normal Selection"); }
        }

        public static string HighSelection
        {
            get { return Keys.GetString("High Selection"); }
        }

        public static string LowSelection
        {
            get { return Keys.GetString("Low Selection"); }
        }

        public static string NoEmailAddress
        {
            get { return Keys.GetString("No Email Address"); }
        }

        public static string SubjectRequired
        {
            get { return Keys.GetString("Subject Required"); }
        }

        /// <summary>
        /// The phrase passed here differs from the Keys.OnlyOneAddress constant, so the constant
        /// cannot be used to get this text.
        /// </summary>
        public static string OnlyOneAddress 
        { 
            get { return Keys.GetString("Only One Address is allowed"); }
        }

        public static string EmptyReport
        {
            get { return Keys.GetString("Empty Report"); }
        }

        /// <summary>
        /// The returned text carries no recipient; any address list must be appended to it
        /// separately.
        /// </summary>
        public static string MailSent
        {
            get { return Keys.GetString("Mail Sent To"); }
        }

        public static string DefaultSubject
        {
            get { return Keys.GetString("Default Subject"); }
        }

        public static string ErrorImageAlt
        {
            get { return Keys.GetString("Error Image Alternative"); }
        }

        public static string ReportServerEmail
        {
            get { return Keys.GetString("Report Server Email"); }
        }

        public static string InvalidEmailAddress
        {
            get { return Keys.GetString("Invalid Email Address"); }
        }

        public static string NoRenderFormat
        {
            get { return Keys.GetString("No Render Format"); }
        }

        public static string NoValidEmailAddresses
        {
            get { return Keys.GetString("No Valid Email Addresses"); }
        }

        public static string InvalidEmailAddressesFound
        {
            get { return Keys.GetString("Invalid Email Addresses Found"); }
        }

        /// <summary>
        /// The misspelling in the name and in the returned phrase is used as is, so matching on
        /// this text must use the same spelling.
        /// </summary>
        public static string InsufficientPrivlidges
        {
            get { return Keys.GetString("Insufficient Privlidges"); }
        }

        public static string InvalidHostNames
        {
            get { return Keys.GetString("Invalid Host Names"); }
        }

        public static string OnlyOneReplyToAddressAllowed
        {
            get { return Keys.GetString("Only One Reply-To-Address Allowed"); }
        }
        
        public static string LinkText
        {
            get { return Keys.GetString("Link Text"); }
        }
        public static string MailNoResent
        {
            get { return Keys.GetString("Mail has not be sent."); }
        }

        /// <summary>
        /// Display text for boolean choices; it has the same text as Boolean.ToString output but
        /// comes through GetString.
        /// </summary>
        public static string True
        {
            get { return Keys.GetString("True"); }
        }

        public static string False
        {
            get { return Keys.GetString("False"); }
        }

        public static string Normal
        {
            get { return Keys.GetString("Normal"); }
        }

        public static string High
        {
            get { return Keys.GetString("High"); }
        }

        public static string Low
        {
            get { return Keys.GetString("Low"); }
        }

        /// <summary>
        /// This group of properties gives descriptive text for each subscription setting, as
        /// distinct from the shorter labels above.
        /// </summary>
        public static string ToSetting
        {
            get { return Keys.GetString("To Setting"); }
        }

        public static string CCSetting
        {
            get { return Keys.GetString("CC Setting"); }
        }

        public static string BCCSetting
        {
            get { return Keys.GetString("BCC Setting"); }
        }

        public static string ReplyToSetting
        {
            get { return Keys.GetString("Reply-To Setting"); }
        }

        public static string IncludeReportSetting
        {
            get { return Keys.GetString("Include Report Setting"); }
        }

        public static string RenderFormatSetting
        {
            get { return Keys.GetString("Render Format Setting"); }
        }

        public static string PrioritySetting
        {
            get { return Keys.GetString("Priority Setting"); }
        }

        public static string SubjectSetting
        {
            get { return Keys.GetString("Subject Setting"); }
        }

        public static string CommentSetting
        {
            get { return Keys.GetString("Comment Setting"); }
        }

        public static string IncludeLinkSetting
        {
            get { return Keys.GetString("Include Link Setting"); }
        }

        #endregion

        /// <summary>
        /// Private so the class is never instantiated; all access goes through static members.
        /// </summary>
        EmailStrings() {}

        #region keys class

        /// <summary>
        /// Holds string constants whose values equal their own names, for example ReplyToAddresses
        /// = "ReplyToAddresses". It also has keys such as FailureSending and UnknownSetting that
        /// match the message methods below rather than any property.
        /// </summary>
        public class Keys
        {
            public const string SubscriptionDescription = "SubscriptionDescription";
            public const string ToAddresses = "ToAddresses"; 
            public const string CCAddresses = "CCAddresses"; 
            public const string BccAddresses = "BccAddresses"; 
            public const string ReplyToAddresses = "ReplyToAddresses"; 
            public const string SubjectLabel = "SubjectLabel"; 
            public const string IncludeReportLabel = "IncludeReportLabel"; 
            public const string IncludeLinkLabel = "IncludeLinkLabel"; 
            public const string CommentLabel = "CommentLabel"; 
            public const string UseSemiColon = "UseSemiColon"; 
            public const string RenderFormatLabel = "RenderFormatLabel"; 
            public const string PriorityLabel = "PriorityLabel"; 
            public const string NormalSelection = "NormalSelection"; 
            public const string HighSelection = "HighSelection"; 
            public const string LowSelection = "LowSelection"; 
            public const string NoEmailAddress = "NoEmailAddress"; 
            public const string SubjectRequired = "SubjectRequired"; 
            public const string OnlyOneAddress = "OnlyOneAddress"; 
            public const string EmptyReport = "EmptyReport"; 
            public const string MailSent = "MailSent"; 
            public const string FailureSending = "FailureSending"; 
            public const string DefaultSubject = "DefaultSubject"; 
            public const string ErrorImageAlt = "ErrorImageAlt"; 
            public const string ReportServerEmail = "ReportServerEmail"; 
            public const string InvalidEmailAddress = "InvalidEmailAddress"; 
            public const string UnknownSetting = "UnknownSetting"; 
            public const string DuplicateSetting = "DuplicateSetting"; 
            public const string NoRenderFormat = "NoRenderFormat"; 
            public const string RequiredSettingNotFound = "RequiredSettingNotFound"; 
            public const string InvalidValue = "InvalidValue"; 
            public const string RequiresAValue = "RequiresAValue"; 
            public const string NoValidEmailAddresses = "NoValidEmailAddresses"; 
            public const string InvalidEmailAddressesFound = "InvalidEmailAddressesFound"; 
            public const string InsufficientPrivlidges = "InsufficientPrivlidges"; 
            public const string InvalidHostNames = "InvalidHostNames"; 
            public const string OnlyOneReplyToAddressAllowed = "OnlyOneReplyToAddressAllowed"; 
            public const string LinkText = "LinkText"; 
            public const string SettingCantBeSet = "SettingCantBeSet"; 
            public const string MailNoResent = "MailNoResent"; 
            public const string True = "True"; 
            public const string False = "False"; 
            public const string Normal = "Normal"; 
            public const string High = "High"; 
            public const string Low = "Low"; 
            public const string ToSetting = "ToSetting"; 
            public const string CCSetting = "CCSetting"; 
            public const string BCCSetting = "BCCSetting"; 
            public const string ReplyToSetting = "ReplyToSetting"; 
            public const string IncludeReportSetting = "IncludeReportSetting"; 
            public const string RenderFormatSetting = "RenderFormatSetting"; 
            public const string PrioritySetting = "PrioritySetting"; 
            public const string SubjectSetting = "SubjectSetting"; 
            public const string CommentSetting = "CommentSetting"; 
            public const string IncludeLinkSetting = "IncludeLinkSetting"; 
            
            /// <summary>
            /// Backed by the static _culture field, which starts as null until a value is assigned
            /// here or through EmailStrings.Culture.
            /// </summary>
            public static CultureInfo Culture
            {
                get { return _culture; }
                set { _culture = value; }
            }
        
            Keys() {}


            /// <summary>
            /// Returns the key unchanged. "Subject Label" yields "Subject Label", and null yields
            /// null.
            /// </summary>
            public static string GetString(string key)
            {
                return key;
            }

            /// <summary>
            /// Treats the key as a composite format string and formats it with the thread's current
            /// culture. For example, GetString("Sent to {0}", "x") gives "Sent to x". Braces that
            /// are not valid placeholders raise FormatException.
            /// </summary>
            public static string GetString(string key, object arg0)
            {
                return String.Format(CultureInfo.CurrentCulture, key, arg0);
            }

            /// <summary>
            /// Same as the one-argument form, but it fills placeholders {0} and {1} in that order.
            /// </summary>
            public static string GetString(string key, object arg0, object arg1)
            {
                return String.Format(CultureInfo.CurrentCulture, key, arg0, arg1);
            }

            /// <summary>
            /// Created once when Keys is first used. Its base name is the namespace-qualified name
            /// of EmailStrings, resolved in the assembly that defines that type.
            /// </summary>
            static System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager(typeof(EmailStrings).FullName, typeof(EmailStrings).Module.Assembly);
            static CultureInfo _culture = null;
        }

        #endregion


        #region messages

        /// <summary>
        /// Builds the message by plain concatenation. A null address list leaves the text ending in
        /// "for " because concatenation treats null as empty.
        /// </summary>
        public static string SubscriptionDescription( string addresses )
        {
            return "Subscription Description for " + addresses ;
        }

        /// <summary>
        /// The error text is appended as given, so SMTP or exception messages show up verbatim
        /// after the fixed prefix.
        /// </summary>
        public static string FailureSending( string errorMessage )
        {
            return "Failure During Sending for "  + errorMessage ;
        }

        public static string UnknownSetting( string name )
        {
            return "Unknown Setting for " + name ;
        }

        public static string DuplicateSetting( string name )
        {
            return "Duplicate Setting for " + name ;
        }

        public static string RequiredSettingNotFound( string setting )
        {
            return "Required Setting Not Found for " +  setting ;
        }

        /// <summary>
        /// Puts the value first and the setting name second. InvalidValue("abc", "Priority") gives
        /// "Invalid Value for abc with Setting for Priority".
        /// </summary>
        public static string InvalidValue(string value, string setting )
        {
            return "Invalid Value for " +value + " with Setting for "  + setting;
        }

        public static string RequiresAValue( string setting )
        {
            return "Requires A Value for " + setting;
        }

        public static string SettingCantBeSet(string setting )
        {
            // As with the other message builders, no culture formatting is applied; the setting
            // name is appended exactly as passed.
            return "Setting Cant Be Set for "  + setting;
        }
        #endregion
    }
}
