/*
 * Service starts an external process on a free loopback port and blocks until that port accepts a
 * TCP connection. Smtp and ReportServer are factories that supply the command line. SqlServer
 * instead runs a start script to completion and returns a connection string. Get reads text from
 * the running process over HTTP, and Dispose kills it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace TELVILIO.ReportingServices.Security.Tests
{
    /// <summary>A process serving on a free loopback port, ended with the test.</summary>
    sealed class Service : IDisposable
    {
        readonly Process m_process;
        public readonly int Port;

        /// <summary>
        /// The command line is a function of the port, so the port can be chosen first and then
        /// inserted into the arguments.
        /// </summary>
        Service(string file, Func<int, string> arguments)
        {
            Port = FreePort();
            m_process = Process.Start(new ProcessStartInfo(file, arguments(Port)) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Polls up to 150 times, 200 ms apart (about 30 seconds plus connect time); the first
            // accepted connection returns from the constructor.
            for (int i = 0; i < 150; i++)
            {
                try { using (new TcpClient("127.0.0.1", Port)) return; }
                catch (SocketException) { Thread.Sleep(200); }
            }
            throw new InvalidOperationException(file + " did not listen on " + Port);
        }

        /// <summary>Debian's aiosmtpd storing each mail in a Maildir.</summary>
        public static Service Smtp(string maildir)
        {
            // The mailbox handler writes into an existing Maildir, so its tmp, new and cur
            // subfolders are created first.
            foreach (string d in new[] { "tmp", "new", "cur" })
                Directory.CreateDirectory(Path.Combine(maildir, d));
            // The SMTP server listens on loopback at the chosen port and stores each message in
            // the given Maildir.
            return new Service("/usr/bin/python3", p => "-m aiosmtpd -n -l 127.0.0.1:" + p + " -c aiosmtpd.handlers.Mailbox " + maildir);
        }

        /// <summary>The report-server stand-in with its sample catalogue, every data source on the given database.</summary>
        public static Service ReportServer(string connectionString)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // The paths and the connection string are quoted because they can contain spaces
            // ("Data Source", "Initial Catalog"), which would otherwise split them into several
            // arguments.
            return new Service("mono", p => "\"" + Path.Combine(dir, "ReportServerStandIn.exe") + "\" " + p + " \"" + Path.Combine(dir, "catalog") + "\" \"" + connectionString + "\"");
        }

        /// <summary>Starts the SQL Server stand-in (PostgreSQL behind a TDS listener) with a database loaded from scripts.</summary>
        public static string SqlServer(string database, string script)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the build output until a folder holds the start script. TrimEnd is
            // needed because GetDirectoryName on "/a/b/" returns "/a/b" and would never climb. If
            // no folder matches, GetDirectoryName reaches null and Path.Combine throws.
            while (!File.Exists(Path.Combine(root, "stubs", "SqlServerStandIn", "start.sh")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            var start = new ProcessStartInfo("bash", "stubs/SqlServerStandIn/start.sh " + database + " \"" + script + "\"") { UseShellExecute = false, WorkingDirectory = root };
            using (Process p = Process.Start(start))
            {
                // The script is awaited synchronously, and a non-zero exit code stops the test at
                // once.
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new InvalidOperationException("the SQL Server stand-in did not start");
            }
            // The port comes from SQLSTANDIN_PORT and falls back to 1433 when that variable is
            // unset.
            return "Data Source=127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSTANDIN_PORT") ?? "1433") + ";Initial Catalog=" + database + ";User ID=sa;Password=any";
        }

        public string Get(string path)
        {
            // DownloadString throws a WebException when the server answers with an error status.
            using (var client = new WebClient())
                return client.DownloadString("http://127.0.0.1:" + Port + path);
        }

        static int FreePort()
        {
            // Port 0 lets the OS pick a free port; the listener is stopped at once so the child
            // process can bind to it.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Dispose()
        {
            // Kill throws InvalidOperationException when the process has already exited; catching
            // it lets Dispose still release the Process object.
            try { m_process.Kill(); } catch (InvalidOperationException) { }
            m_process.Dispose();
        }
    }
}
