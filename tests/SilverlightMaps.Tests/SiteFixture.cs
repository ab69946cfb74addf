/*
 * Makes the portal available once per test collection by running its start script from the nearest
 * folder that contains it, and fails construction if the script can't be found, fails or runs too
 * long. Tests in the "BIPortal site" collection share this single instance and build their URLs
 * from BaseUrl.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace SilverlightMaps.Tests
{
    /// <summary>
    /// Starts the portal once for the tests by running 002_BIPortal/start.sh (idempotent: a running
    /// site is reused), as BIPortal.Tests does; the port follows its setting BIPORTAL_PORT.
    /// </summary>
    public class SiteFixture
    {
        public string BaseUrl { get; }

        public SiteFixture()
        {
            // The port defaults to 8080 when BIPORTAL_PORT is unset.
            BaseUrl = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("BIPORTAL_PORT") ?? "8080") + "/";
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries until a folder holds the script, and stops at the
            // file-system root.
            while (dir != null && !File.Exists(Path.Combine(dir, "002_BIPortal", "start.sh")))
                dir = Path.GetDirectoryName(dir);
            if (dir == null) throw new InvalidOperationException("002_BIPortal/start.sh not found above " + AppDomain.CurrentDomain.BaseDirectory);
            var psi = new ProcessStartInfo("bash", "002_BIPortal/start.sh")
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                RedirectStandardInput = true,
            };
            using (var p = Process.Start(psi))
            {
                // Closing stdin keeps the script from waiting on input.
                p.StandardInput.Close();
                // Stdout is read to its end before stderr, and both feed the failure message.
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                // Waits up to ten minutes, and a timeout or a nonzero exit code both fail.
                if (!p.WaitForExit(600000) || p.ExitCode != 0)
                    throw new InvalidOperationException("start.sh failed: " + output);
            }
        }
    }

    /// <summary>
    /// Links the collection name used by the test classes to this fixture.
    /// </summary>
    [CollectionDefinition("BIPortal site")]
    public class SiteCollection : ICollectionFixture<SiteFixture> { }
}
