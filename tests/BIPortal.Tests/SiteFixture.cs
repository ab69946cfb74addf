using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace BIPortal.Tests
{
    /// <summary>
    /// Starts the site once for every test class in the "BIPortal site" collection by running
    /// 002_BIPortal/start.sh (idempotent: a running site is reused). The site folder, the mail
    /// folder and the port follow the script's settings (BIPORTAL_STATE, BIPORTAL_PORT).
    /// </summary>
    public class SiteFixture
    {
        public const string AdminUser = "admin";
        public static readonly string AdminPassword = Environment.GetEnvironmentVariable("BIPORTAL_ADMIN_PASSWORD") ?? "admin#pass1";

        public string BaseUrl { get; }
        public string StatePath { get; }
        public string SitePath => Path.Combine(StatePath, "site");
        public string MailPath => Path.Combine(StatePath, "mail");
        public string RepoRoot { get; }

        public SiteFixture()
        {
            StatePath = Environment.GetEnvironmentVariable("BIPORTAL_STATE") ?? "/tmp/biportal";
            BaseUrl = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("BIPORTAL_PORT") ?? "8080") + "/";
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (dir != null && !File.Exists(Path.Combine(dir, "002_BIPortal", "start.sh")))
                dir = Path.GetDirectoryName(dir);
            if (dir == null) throw new InvalidOperationException("002_BIPortal/start.sh not found above " + AppDomain.CurrentDomain.BaseDirectory);
            RepoRoot = dir;

            var psi = new ProcessStartInfo("bash", "002_BIPortal/start.sh")
            {
                WorkingDirectory = RepoRoot,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                RedirectStandardInput = true,
            };
            using (var p = Process.Start(psi))
            {
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                if (!p.WaitForExit(600000) || p.ExitCode != 0)
                    throw new InvalidOperationException("start.sh failed: " + output);
            }
        }

        public PortalClient NewClient() => new PortalClient(BaseUrl);

        /// <summary>A client signed in through AuthenticationService.Login.</summary>
        public PortalClient LoggedIn(string user, string password)
        {
            var c = NewClient();
            var r = c.Call("AuthenticationService", "Login", ("username", user), ("password", password), ("customCredential", ""), ("isPersistent", false));
            Assert.True(r.Bool("LoginResult"), "login of " + user + " failed: " + r.Text("Message"));
            return c;
        }

        /// <summary>A unique user name for one test, so tests do not depend on each other.</summary>
        public static string NewUserName(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
    }

    [CollectionDefinition("BIPortal site")]
    public class SiteCollection : ICollectionFixture<SiteFixture> { }
}
