/*
 * Tests the forgot-password flow from end to end. One Clients registers a user, and a second one
 * that is not signed in asks the membership service to mail a reset link. ReadLink polls the
 * site's Maildir for that mail and takes the link out of it. The hash in the link is then sent
 * back with a new password, and signing in with that password has to succeed.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using BIPortal.Tests;
using SilverlightBI.MembershipService;
using Xunit;

namespace SilverlightBI.Tests
{
    /// <summary>
    /// The login panel's "Forgot password?" (MembershipService.SendResetPasswordLink) and the change
    /// password window that the mailed link opens (ResetPassword with the link's hash), through the proxy.
    /// </summary>
    [Collection("BIPortal site")]
    public class PasswordResetTests
    {
        readonly SiteFixture _site;
        public PasswordResetTests(SiteFixture site) { _site = site; }

        /// <summary>The reset link of the newest mail to the address in the SMTP stand-in's Maildir.</summary>
        string ReadLink(string address)
        {
            // Gives the mail about ten seconds to appear: 100 tries with a 100 ms sleep between
            // them.
            for (int i = 0; i < 100; i++)
            {
                var dir = Path.Combine(_site.MailPath, "new");
                // Takes the last file in the Maildir's new folder that has a To header line
                // containing the address.
                var mail = Directory.Exists(dir) ? Directory.GetFiles(dir).Select(File.ReadAllText)
                    .LastOrDefault(t => Regex.IsMatch(t, "^To: .*" + Regex.Escape(address), RegexOptions.Multiline)) : null;
                if (mail != null)
                {
                    // The body begins after the first empty line, which ends the headers.
                    string body = mail.Substring(mail.IndexOf("\n\n", StringComparison.Ordinal) + 2);
                    // Quoted-printable: soft line breaks ("=" at a line end) are removed, each =XX
                    // becomes one byte (for example, =3D becomes "="), and the bytes are then
                    // decoded as UTF-8.
                    if (Regex.IsMatch(mail, "Content-Transfer-Encoding: *quoted-printable", RegexOptions.IgnoreCase))
                        body = Encoding.UTF8.GetString(Regex.Replace(Regex.Replace(body, "=\r?\n", ""), "=([0-9A-F]{2})", m => ((char)Convert.ToByte(m.Groups[1].Value, 16)).ToString()).Select(c => (byte)c).ToArray());
                    else if (Regex.IsMatch(mail, "Content-Transfer-Encoding: *base64", RegexOptions.IgnoreCase))
                        body = Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Replace(body, @"\s", "")));
                    // Takes the first href value in the body, or an empty string if there is none.
                    return Regex.Match(body, "href=\"([^\"]+)\"").Groups[1].Value;
                }
                Thread.Sleep(100);
            }
            throw new InvalidOperationException("no mail to " + address + " in " + _site.MailPath);
        }

        [Fact]
        public void Reset_link_request_mails_the_link_that_sets_a_new_password()
        {
            var registering = new Clients(_site);
            string user = registering.Register("slr", "client#pass1");

            // A second client that is not signed in, as at the login panel before anyone has
            // signed in.
            var clients = new Clients(_site);
            var membership = clients.Membership();
            var sent = Clients.Await<SendResetPasswordLinkCompletedEventArgs>(h => membership.SendResetPasswordLinkCompleted += h, () => membership.SendResetPasswordLinkAsync(user));
            Assert.True(sent.Result, sent.Message);

            string link = ReadLink(user + "@example.test");
            Assert.StartsWith(_site.BaseUrl + "Default.aspx?hash=", link);
            // The hash runs from after "hash=" to the end of the link and is unescaped because the
            // link carries it URL-encoded.
            string hash = Uri.UnescapeDataString(link.Substring(link.IndexOf("hash=", StringComparison.Ordinal) + 5));

            membership = clients.Membership();
            var reset = Clients.Await<ResetPasswordCompletedEventArgs>(h => membership.ResetPasswordCompleted += h, () => membership.ResetPasswordAsync(user, "reset#pass4", hash));
            Assert.True(reset.Result, reset.Message);
            // LogIn asserts success, which shows that the new password took effect.
            clients.LogIn(user, "reset#pass4");
        }
    }
}
