/*
 * Starts a SQL Server process from the SqlServer folder beside the test binaries, on a loopback
 * port from FreePort, with a new temporary data folder. It gives tests helpers to open sa
 * connections, run GO-separated scripts and read results. The constructor returns only once the
 * port accepts TCP connections. Dispose clears the connection pools, ends the process and deletes
 * the folder.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace BackendTests
{
	/// <summary>
	/// The SQL Server stand-in (bin/SqlServer) on a free port with a data folder of its own.
	/// </summary>
	public class SqlServerStandIn : IDisposable
	{
		public const string Password = "Gastro1";
		/// <summary>
		/// Initialized before the constructor body runs, so the folder already exists when its path
		/// is passed as --data; the random name gives each instance its own folder.
		/// </summary>
		private readonly string m_data = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
		private readonly Process m_process;

		public SqlServerStandIn()
		{
			Port = FreePort();
			string dll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SqlServer", "SqlServer.dll");
			m_process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --port {Port} --data \"{m_data}\" --sa-password {Password}")
				{ UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
			// Empty handlers with asynchronous reads keep draining both redirected pipes, so a
			// chatty process cannot block on a full buffer.
			m_process.OutputDataReceived += (s, e) => { };
			m_process.ErrorDataReceived += (s, e) => { };
			m_process.BeginOutputReadLine();
			m_process.BeginErrorReadLine();
			// Polls every 200 ms. The SocketException is rethrown once 60 s have passed or the
			// process has exited, so a failed start ends the fixture early.
			for (DateTime until = DateTime.Now.AddSeconds(60); ; Thread.Sleep(200))
				try { using (new TcpClient("127.0.0.1", Port)) break; }
				catch (SocketException) { if (DateTime.Now > until || m_process.HasExited) throw; }
		}

		public int Port { get; }

		/// <summary>A port on this machine that nothing listens on now.</summary>
		public static int FreePort()
		{
			// Port 0 lets the OS pick an unused port; stopping the listener releases it for the
			// server.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			return port;
		}

		public string Server => "127.0.0.1," + Port;

		public void Dispose()
		{
			// Pooled connections to this server are discarded before it goes away.
			SqlConnection.ClearAllPools();
			if (!m_process.HasExited) m_process.Kill();
			// The process must exit and release its files before the folder can be deleted.
			m_process.WaitForExit();
			Directory.Delete(m_data, true);
		}

		public string Data => m_data;

		/// <summary>Runs the batches of a script (separated by GO lines) in a database.</summary>
		public void Execute(string database, string script)
		{
			// Splits at lines holding only GO, in any case and with surrounding blanks, because GO
			// is a client-side separator. Blank pieces, such as after a trailing GO, are skipped,
			// and all batches share one connection.
			using (SqlConnection connection = Open(database))
				foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
					if (batch.Trim().Length > 0)
						new SqlCommand(batch, connection).ExecuteNonQuery();
		}

		public DataTable Select(string database, string query)
		{
			DataTable table = new DataTable();
			using (SqlConnection connection = Open(database))
				new SqlDataAdapter(query, connection).Fill(table);
			return table;
		}

		public object[] Row(string database, string query)
		{
			DataTable table = Select(database, query);
			// Fails the test unless there is exactly one row.
			Assert.Equal(1, table.Rows.Count);
			return table.Rows[0].ItemArray;
		}

		public SqlConnection Open(string database)
		{
			SqlConnection connection = new SqlConnection($"data source={Server};user id=sa;password={Password};initial catalog={database}");
			connection.Open();
			return connection;
		}
	}
}
