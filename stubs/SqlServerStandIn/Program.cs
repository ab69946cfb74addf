// Stand-in for SQL Server: listens for TDS on 127.0.0.1 and hands every stored-procedure call
// and batch on to PostgreSQL (one PostgreSQL database per login database).
//
// Usage: mono SqlServerStandIn.exe [port]
//   port             TCP port on 127.0.0.1 (default 1433, or SQLSTANDIN_PORT)
//   SQLSTANDIN_PG    Npgsql connection string without the database
//                    (default: Host=/var/run/postgresql;Username=<user running the program>)
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
	static class Program
	{
		public static string PostgresConnection;
		static readonly object LogLock = new object();

		static int Main(string[] args)
		{
			int port = 1433;
			string portText = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SQLSTANDIN_PORT");
			if (!string.IsNullOrEmpty(portText) && !int.TryParse(portText, out port))
			{
				Console.Error.WriteLine("usage: SqlServerStandIn.exe [port]");
				return 2;
			}
			PostgresConnection = Environment.GetEnvironmentVariable("SQLSTANDIN_PG");
			if (string.IsNullOrEmpty(PostgresConnection))
				PostgresConnection = "Host=/var/run/postgresql;Username=" + Environment.UserName;

			var listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Log("listening on 127.0.0.1:" + port + ", PostgreSQL: " + PostgresConnection);
			while (true)
			{
				var client = listener.AcceptTcpClient();
				var thread = new Thread(() => new Session(client).Run()) { IsBackground = true };
				thread.Start();
			}
		}

		public static void Log(string text)
		{
			lock (LogLock) Console.WriteLine(DateTime.UtcNow.ToString("HH:mm:ss.fff") + " " + text);
		}
	}
}
