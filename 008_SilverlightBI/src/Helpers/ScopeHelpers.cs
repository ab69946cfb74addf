/*
 * Defines the byte-backed scopes of a report item, from None at 0 to MySubscriptions at 6, with
 * display text for each scope.
 */
using System;

namespace SilverlightBI.Helpers
{
    /// <summary>
    /// The scope of a report item
    /// </summary>
    public enum ScopeEnum : byte
    {
        /// <summary>
        /// Zero, so a default-initialised ScopeEnum reads as None.
        /// </summary>
        None = 0x00,
        Root = 0x01,
        Public = 0x02,
        Shared = 0x03,
        UsersFolders = 0x04,
        MyReports = 0x05,
        MySubscriptions = 0x06
    }

    /// <summary>
    /// Enum <c>ScopeEnum</c> strings
    /// </summary>
    public static class ScopeEnumStrings
    {
        /// <summary>
        /// These are private, so only code inside ScopeEnumStrings can read them.
        /// </summary>
        private const string None = "None";
        private const string Root = "Root";
        private const string Public = "Public Reports";
        private const string Shared = "Shared Reports";
        private const string UsersFolders = "Users Folders";
        private const string MyReports = "My Reports";
        private const string MySubscriptions = "My Subscriptions";
    }
}
