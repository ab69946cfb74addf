using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace BIPortal.Tests
{
    /// <summary>Password reset by e-mail link (MembershipService SendResetPasswordLink, ResetPassword).</summary>
    [Collection("BIPortal site")]
    public class PasswordResetTests
    {
        readonly SiteFixture _site;
        public PasswordResetTests(SiteFixture site) { _site = site; }

        /// <summary>The reset link of the newest mail to the address in the SMTP stand-in's Maildir.</summary>
        string ReadLink(string address)
        {
            // Polls up to 50 times, 100 ms apart, for delivery into the Maildir's "new" folder.
            // After that it throws.
            for (int i = 0; i < 50; i++)
            {
                var dir = Path.Combine(_site.MailPath, "new");
                // Only mails with a To line holding the address count. The address is escaped so
                // that its dots match literally.
                var mail = Directory.Exists(dir) ? Directory.GetFiles(dir).Select(f => File.ReadAllText(f))
                    .LastOrDefault(t => Regex.IsMatch(t, "^To: .*" + Regex.Escape(address), RegexOptions.Multiline)) : null;
                if (mail != null)
                {
                    // The headers end at the first empty line, and the body is everything after
                    // it.
                    string body = mail.Substring(mail.IndexOf("\n\n", StringComparison.Ordinal) + 2);
                    if (Regex.IsMatch(mail, "Content-Transfer-Encoding: *quoted-printable", RegexOptions.IgnoreCase))
                        body = QuotedPrintable(body);
                    else if (Regex.IsMatch(mail, "Content-Transfer-Encoding: *base64", RegexOptions.IgnoreCase))
                        body = Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Replace(body, @"\s", "")));
                    // The first href of the decoded body is taken as the link. The result is empty
                    // when there is none.
                    return Regex.Match(body, "href=\"([^\"]+)\"").Groups[1].Value;
                }
                Thread.Sleep(100);
            }
            throw new InvalidOperationException("no mail to " + address + " in " + _site.MailPath);
        }

        static string QuotedPrintable(string s)
        {
            // Soft line breaks ("=" at a line end) are joined first, so an escape split across
            // lines is read whole.
            s = Regex.Replace(s, "=\r?\n", "");
            // Each upper-case =XX escape becomes one char 0–255. The chars are then turned back
            // into bytes so that multi-byte UTF-8 decodes whole, e.g. "=C3=A9" gives "é".
            var bytes = Regex.Replace(s, "=([0-9A-F]{2})", m => ((char)Convert.ToByte(m.Groups[1].Value, 16)).ToString());
            return Encoding.UTF8.GetString(bytes.Select(c => (byte)c).ToArray());
        }

        string NewUser(out string email)
        {
            string name = SiteFixture.NewUserName("rs");
            // A unique name gives a unique address, so ReadLink finds only this user's mail.
            email = name + "@example.test";
            var r = _site.NewClient().Call("MembershipService", "CreateUser2", ("username", name), ("password", "pass#word1"), ("email", email));
            // CreateUser2 reports success by an empty Message.
            Assert.Equal("", r.Text("Message"));
            return name;
        }

        [Fact]
        public void Reset_link_from_the_mail_sets_a_new_password_once()
        {
            // Links until one whose hash holds a '+' (base64), which must come back whole from the
            // link's query string, decoded as the page reads it.
            var c = _site.NewClient();
            string user, link;
            int tries = 0;
            // Each round uses a new user and a new link. It stops after 40 tries or when the hash
            // holds '+', raw or as %2b.
            do
            {
                user = NewUser(out string email);
                var sent = c.Call("MembershipService", "SendResetPasswordLink", ("username", user));
                Assert.True(sent.Bool("SendResetPasswordLinkResult"), sent.Text("Message"));
                link = ReadLink(email);
            } while (!Regex.IsMatch(link, @"hash=.*(\+|%2b)", RegexOptions.IgnoreCase) && ++tries < 40);
            Assert.StartsWith(_site.BaseUrl + "Default.aspx?hash=", link);
            // UrlDecode turns a raw '+' into a space. The assert below therefore holds only if the
            // link escapes '+' as %2B.
            string hash = WebUtility.UrlDecode(link.Substring(link.IndexOf("hash=", StringComparison.Ordinal) + 5));
            Assert.Contains("+", hash);

            // A hash with one extra leading character is refused without ending the request, since
            // the right hash still works next.
            var wrong = c.Call("MembershipService", "ResetPassword", ("username", user), ("password", "reset#pass4"), ("hash", "x" + hash));
            Assert.False(wrong.Bool("ResetPasswordResult"));
            Assert.Contains("hash is invalid", wrong.Text("Message"));

            var ok = c.Call("MembershipService", "ResetPassword", ("username", user), ("password", "reset#pass4"), ("hash", hash));
            Assert.True(ok.Bool("ResetPasswordResult"), ok.Text("Message"));
            // Signing in with the new password is the check that the reset took effect.
            _site.LoggedIn(user, "reset#pass4");

            // The hash works once: a successful reset removes the pending request.
            var again = c.Call("MembershipService", "ResetPassword", ("username", user), ("password", "other#pass5"), ("hash", hash));
            Assert.False(again.Bool("ResetPasswordResult"));
            Assert.Contains("no pending password reset request", again.Text("Message"));
        }

        [Fact]
        public void Unknown_user_gets_no_link()
        {
            var r = _site.NewClient().Call("MembershipService", "SendResetPasswordLink", ("username", SiteFixture.NewUserName("nobody")));
            Assert.False(r.Bool("SendResetPasswordLinkResult"));
            Assert.Contains("does not exist", r.Text("Message"));
        }
    }
}
