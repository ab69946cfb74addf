/*
 * Runs the example host under mono once per job and checks what it prints to standard output. Each
 * run passes the extension name, connection string, credentials, user, query and parameter values
 * as command-line arguments. The SQL cases compare the tab-separated rows that end the output. The
 * SSAS and OLE DB cases look for the exception text each run prints.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace DataExtension.Tests
{
    // Each job through the README's host example, which does the report server's part; the SQL
    // jobs need the SQL Server stand-in on 127.0.0.1 with the example data (see README).
    public class JobTests
    {
        /// <summary>
        /// The port comes from SQLSTANDIN_PORT when it is set, otherwise 1433; SqlClient reads
        /// "host,port" in Data Source as a TCP port.
        /// </summary>
        static readonly string Sql = "Data Source=127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSTANDIN_PORT") ?? "1433") +
            ";Initial Catalog=Sales;User ID=example;Password=example";
        const string Orders = "SELECT Region, Product, Amount FROM [SqlRoles].[Orders] WHERE Region IN (@Region) ORDER BY Product";

        static string Run(params string[] args)
        {
            // The relative path climbs five directories from the test output folder to the
            // example's bin folder, so the test assembly has to run from that build depth.
            string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "../../../../../004_TELVILIOReportingServicesDataExt/example/site/bin/ReportServerExample.exe"));
            // Each argument is wrapped in double quotes, so a value with spaces, semicolons or the
            // apostrophe in O'Hare reaches the host as one argument.
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var process = Process.Start(info))
            {
                // Standard output is read to its end before WaitForExit, so the child cannot block
                // on a full output pipe while the test waits for it.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // Carriage returns are stripped so the expected text can use \n alone, whatever
                // line endings the host writes.
                return output.Replace("\r", "");
            }
        }

        [Fact]
        public void SqlRowsComeUnderEachUsersApplicationRole()
        {
            // alice is a plain user name, while bob is given in the query-string form with
            // UserName, Roles and IsApproved. Each user's application role decides the rows: alice
            // gets Bikes and Helmets, and bob with Marketing gets Flyers and Posters for the same
            // query.
            string alice = Run("TELVILIOSQL", Sql, "reports:reports", "alice", Orders, "@Region=North,South,O'Hare");
            Assert.EndsWith("region\tproduct\tamount\nNorth\tBikes\t1200.00\nSouth\tBikes\t800.50\nO'Hare\tHelmets\t150.00\n", alice);
            string bob = Run("TELVILIOSQL", Sql, "reports:reports", "?UserName=bob&Roles=Marketing&IsApproved=1", Orders, "@Region=North,South");
            Assert.EndsWith("region\tproduct\tamount\nNorth\tFlyers\t300.00\nSouth\tPosters\t75.25\n", bob);
        }

        [Fact]
        public void AMissingApplicationRoleIsMadeAndThenSet()
        {
            using (var connection = new SqlConnection(Sql))
            {
                connection.Open();
                // Removing the Marketing principal first means bob's run has to create the
                // application role before it can set it; the same rows as in the first test show
                // that it did.
                new SqlCommand("DELETE FROM sys.database_principals WHERE name = 'Marketing'", connection).ExecuteNonQuery();
            }
            string bob = Run("TELVILIOSQL", Sql, "reports:reports", "?UserName=bob&Roles=Marketing&IsApproved=1", Orders, "@Region=North,South");
            Assert.EndsWith("region\tproduct\tamount\nNorth\tFlyers\t300.00\nSouth\tPosters\t75.25\n", bob);
        }

        [Fact]
        public void ASingleValueGoesAsAParameter()
        {
            // With a single value, @Min stays an ordinary parameter; Amount > 900 gives West
            // 990.00 then North 1200.00 in amount order.
            string alice = Run("TELVILIOSQL", Sql, "reports:reports", "alice",
                "SELECT Region, Product, Amount FROM [SqlRoles].[Orders] WHERE Amount > @Min ORDER BY Amount", "@Min=900");
            Assert.EndsWith("region\tproduct\tamount\nWest\tBikes\t990.00\nNorth\tBikes\t1200.00\n", alice);
        }

        [Fact]
        public void CollationPropertiesComeFromTheDatabaseCollation()
        {
            string output = Run("TELVILIOSQL", Sql, "reports:reports", "alice", Orders, "@Region=North");
            // Contains is used because the collation line comes before the rows rather than at the
            // end of the output.
            Assert.Contains("collation: en-US case False, accent True, kana False, width False\n", output);
        }

        [Fact]
        public void SsasConnectionStopsWhereAdomdClientNeedsWindows()
        {
            // The data source points at port 1, and the expected text is the missing
            // GetConsoleWindow entry point rather than a connection error.
            string output = Run("TELVILIOSSAS", "Data Source=http://127.0.0.1:1/xmla;Catalog=Sales", "", "?UserName=bob&Roles=Marketing&IsApproved=1", "SELECT 1 ON 0 FROM [Sales]");
            Assert.Contains("EntryPointNotFoundException: GetConsoleWindow", output);
        }

        [Fact]
        public void OleDbConnectionStopsWhereMonoHasNoOleDb()
        {
            // Under mono, System.Data.OleDb throws NotImplementedException, and the assertion
            // checks for that message.
            string output = Run("TELVILIOOLEDB", "Provider=SQLOLEDB;Data Source=127.0.0.1;Initial Catalog=Sales", "reports:reports", "alice", "SELECT 1");
            Assert.Contains("NotImplementedException: OleDb is not implemented.", output);
        }
    }
}
