/*
 * Tests EmailDeliveryExtension directly, with no server. Each test builds a fresh extension that
 * is given a fake server-information object first and then configured with an SMTP server, a
 * sender, one embedded format (MHTML) and one permitted host. Settings turns name/value pairs into
 * Setting arrays, and Error picks the first non-empty error reported for a name. ValidateUserData
 * is checked for accepted, refused, missing and duplicate values, and ExtensionSettings is checked
 * for the offered render formats.
 */
using System.Linq;
using Microsoft.ReportingServices.Interfaces;
using Xunit;

namespace TELVILIO.ReportingServices.Security.Tests
{
    /// <summary>The rules ValidateUserData applies to a subscription's settings, after SetConfiguration.</summary>
    public class ValidationTests
    {
        /// <summary>
        /// Offers MHTML and CSV as the server's rendering extensions and no server settings; the
        /// render-format test expects exactly these two as valid values.
        /// </summary>
        class ServerInformation : IDeliveryReportServerInformation
        {
            public Extension[] RenderingExtension
            {
                get { return new[] { new Extension("MHTML", "MHTML (web archive)", true), new Extension("CSV", "CSV", true) }; }
            }

            public Setting[] ServerSettings { get { return new Setting[0]; } }
        }

        static EmailDeliveryExtension Extension()
        {
            var extension = new EmailDeliveryExtension();
            extension.ReportServerInformation = new ServerInformation();
            extension.SetConfiguration(
                "<RSEmailDPConfiguration><SMTPServer>127.0.0.1</SMTPServer><From>reports@example.com</From>" +
                "<EmbeddedRenderFormats><RenderingExtension>MHTML</RenderingExtension></EmbeddedRenderFormats>" +
                "<PermittedHosts><HostName>example.com</HostName></PermittedHosts></RSEmailDPConfiguration>");
            return extension;
        }

        /// <summary>
        /// Reads the arguments as name/value pairs; integer division drops an odd trailing name, so
        /// five strings give two settings.
        /// </summary>
        static Setting[] Settings(params string[] nameValues)
        {
            return Enumerable.Range(0, nameValues.Length / 2)
                .Select(i => new Setting { Name = nameValues[2 * i], Value = nameValues[2 * i + 1] }).ToArray();
        }

        static string Error(Setting[] result, string name)
        {
            // Returns null when no setting with that name carries an error. When a name appears
            // twice, it still finds whichever copy was flagged.
            return result.Where(s => s.Name == name).Select(s => s.Error).FirstOrDefault(e => !string.IsNullOrEmpty(e));
        }

        [Fact]
        public void ValidSubscriptionHasNoErrorsAndKeepsUserNames()
        {
            // The padded TO value, the lower-case format, the lower-case priority and the empty
            // IncludeLink must all be accepted.
            Setting[] result = Extension().ValidateUserData(Settings("TO", " alice ", "CC", "a@example.com;b@mail.example.com",
                "IncludeReport", "True", "RenderFormat", "csv", "Priority", "low", "Subject", "@ReportName", "IncludeLink", ""));
            Assert.All(result, s => Assert.True(string.IsNullOrEmpty(s.Error), s.Name + ": " + s.Error));
            // The stored TO value is trimmed of its surrounding spaces.
            Assert.Equal("alice", result.Single(s => s.Name == "TO").Value);
        }

        /// <summary>
        /// Each case puts one refused value into an otherwise valid subscription. The expected text
        /// is matched case-insensitively; for several settings it is the refused value itself,
        /// echoed in the message.
        /// </summary>
        [Theory]
        [InlineData("TO", "someone@elsewhere.net", "Invalid Host Names")]
        [InlineData("TO", "a@b@example.com", "Invalid Email Address")]
        [InlineData("TO", " ; ", "No Email Address")]
        [InlineData("ReplyTo", "a@example.com;b@example.com", "Only One Reply-To")]
        [InlineData("RenderFormat", "PDF", "PDF")]
        [InlineData("Priority", "URGENT", "URGENT")]
        [InlineData("IncludeReport", "maybe", "maybe")]
        [InlineData("IncludeLink", "yes", "yes")]
        public void RefusedValueIsReportedOnItsSetting(string name, string value, string expected)
        {
            var settings = Settings("TO", "alice@example.com", "IncludeReport", "True", "RenderFormat", "MHTML", "Subject", "s").ToList();
            // Removing and then adding means the setting appears exactly once, with the refused
            // value; for ReplyTo, which the baseline lacks, nothing is removed.
            settings.RemoveAll(s => s.Name == name);
            settings.Add(new Setting { Name = name, Value = value });

            string error = Error(Extension().ValidateUserData(settings.ToArray()), name);
            Assert.NotNull(error);
            Assert.Contains(expected, error, System.StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void MissingAndDuplicateSettingsAreReported()
        {
            // TO and RenderFormat are missing and Subject is given twice, so each of the three
            // names must carry an error.
            Setting[] result = Extension().ValidateUserData(Settings("IncludeReport", "True", "Subject", "a", "Subject", "b"));
            Assert.NotNull(Error(result, "TO"));
            Assert.NotNull(Error(result, "RenderFormat"));
            // Checks any Subject entry rather than through Error, since it does not matter which
            // duplicate is flagged.
            Assert.Contains(result, s => s.Name == "Subject" && !string.IsNullOrEmpty(s.Error));
        }

        [Fact]
        public void ConfiguredRenderFormatsAreOfferedWithMhtmlAsDefault()
        {
            // The default is the configured embedded format, MHTML; the valid values come from the
            // server's rendering extensions and are sorted because their order is not asserted.
            Setting format = Extension().ExtensionSettings.Single(s => s.Name == "RenderFormat");
            Assert.Equal("MHTML", format.Value);
            Assert.Equal(new[] { "CSV", "MHTML" }, format.ValidValues.Select(v => v.Value).OrderBy(v => v));
        }
    }
}
