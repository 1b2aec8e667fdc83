/*
 * These tests run the GLCStart.exe launcher end to end under mono, against a database that
 * LauncherServer creates once for the class, and check what it leaves behind. Each test gets a new
 * program folder holding the shipped files and an emptied PlikiExe table. Konfig writes konfig.xml
 * before Run starts the launcher, and the user action drives its windows through xdotool while Run
 * waits for the launcher to exit. Product programs are shell scripts that record their arguments,
 * which lets Started check whether and how the launcher ran them. TeltaLia's arguments are read
 * back from Log.txt.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BackendTests
{
	/// <summary>
	/// The stand-in with the launcher's database (PlikiExe and TeltaLia's DodajPlikExe) and the
	/// server's own folders: C:\ChartSQL\, which the launcher makes on its own disk (the server's
	/// when both run on one machine), and C:\Demo\ for the database the demo backup is made of.
	/// </summary>
	public sealed class LauncherServer : SqlServerStandIn
	{
		/// <summary>
		/// The same name goes into konfig.xml as Baza, and the tests query it directly.
		/// </summary>
		public const string Database = "velmefen";

		public LauncherServer()
		{
			// These folders under Data act as the server's C:\ChartSQL\ and C:\Demo\, which the
			// restore and update tests use.
			Directory.CreateDirectory(Path.Combine(Data, "drives", "C", "ChartSQL"));
			Directory.CreateDirectory(Path.Combine(Data, "drives", "C", "Demo"));
			Execute("master", "create database " + Database);
			// DodajPlikExe deletes any row with the same file name and profile before inserting,
			// so a file added twice for one profile keeps one row. The GO line puts create
			// procedure in its own batch, where it must come first.
			Execute(Database, @"create table PlikiExe (NazwaPliku varchar(100) not null, Tresc image null, Profil varchar(20) not null)
GO
create procedure DodajPlikExe @NazwaPliku varchar(100), @Tresc image, @Profil varchar(20) as
begin
	delete from PlikiExe where NazwaPliku = @NazwaPliku and Profil = @Profil
	insert into PlikiExe (NazwaPliku, Tresc, Profil) values (@NazwaPliku, @Tresc, @Profil)
	return 0
end");
		}
	}

	/// <summary>
	/// The launcher's jobs, each run as its user runs it: mono GLCStart.exe in a folder laid out
	/// as shipped, under the runner's display, its windows answered with xdotool.
	/// </summary>
	public class LauncherJobTests : IClassFixture<LauncherServer>, IDisposable
	{
		/// <summary>
		/// These are copied from the folder the tests run in, so each program folder matches the
		/// shipped layout.
		/// </summary>
		private static readonly string[] s_shipped = { "GLCStart.exe", "GLCStart.exe.config", "TeltaLia", "TeltaLia.exe", "TeltaLia.exe.config", "AlleVan.dll", "ChilkatDotNet2.dll" };

		private readonly LauncherServer m_server;
		/// <summary>
		/// The folder named program sits inside a random parent, so Dispose can remove the parent
		/// together with anything written beside the program folder.
		/// </summary>
		private readonly string m_dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "program")).FullName;

		public LauncherJobTests(LauncherServer server)
		{
			m_server = server;
			foreach (string name in s_shipped)
				File.Copy(Path.Combine(Application.StartupPath, name), In(name));
			// The server and database are shared by every test in the class, so rows left by an
			// earlier test are cleared here.
			server.Execute(LauncherServer.Database, "delete from PlikiExe");
		}

		public void Dispose()
		{
			// rm, as the launcher's folder named C:\ChartSQL\ is out of Directory.Delete's reach under MONO_IOMAP
			Process.Start("rm", "-rf \"" + Path.GetDirectoryName(m_dir) + "\"").WaitForExit();
		}

		private string In(string name)
		{
			return Path.Combine(m_dir, name);
		}

		/// <summary>
		/// Writes the one-row konfig.xml that the launcher reads at start. The login is sa with the
		/// server's password, Baza is the class database, and only the server, profile and
		/// auto-update flag vary between tests.
		/// </summary>
		private void Konfig(string server, string profil, bool automatycznie = false)
		{
			VELMEFENStart.DSKonfiguracja konfig = new VELMEFENStart.DSKonfiguracja();
			VELMEFENStart.DSKonfiguracja.KonfiguracjaRow row = konfig.Konfiguracja.NewKonfiguracjaRow();
			row.Serwer = server;
			row.Login = "sa";
			row.Haslo = SqlServerStandIn.Password;
			row.Baza = LauncherServer.Database;
			row.Profil = profil;
			row.AktualizujAutomatycznie = automatycznie;
			konfig.Konfiguracja.AddKonfiguracjaRow(row);
			konfig.WriteXml(In("konfig.xml"));
		}

		/// <summary>
		/// Reads konfig.xml back and returns its first row, the one the launcher's form saves.
		/// </summary>
		private VELMEFENStart.DSKonfiguracja.KonfiguracjaRow Konfig()
		{
			VELMEFENStart.DSKonfiguracja konfig = new VELMEFENStart.DSKonfiguracja();
			konfig.ReadXml(In("konfig.xml"));
			return konfig.Konfiguracja[0];
		}

		/// <summary>The product's program: a script that writes the arguments it gets to &lt;name&gt;.args.</summary>
		private void Program(string name)
		{
			// printf '%s\n' writes each argument on its own line, so ReadAllLines gives back the
			// argument array. The relative .args name puts the file in whatever directory the
			// script is started in.
			File.WriteAllText(In(name), "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"" + name + ".args\"\n");
			// Without the execute bit the launcher could not start the script.
			Process.Start("chmod", "+x \"" + In(name) + "\"").WaitForExit();
		}

		/// <summary>The arguments the program was started with, once it has written them.</summary>
		private string[] Started(string program)
		{
			// Polls every 250 ms for up to 30 s, and the failing assertion ends the test.
			for (DateTime until = DateTime.Now.AddSeconds(30); !File.Exists(In(program + ".args")); Thread.Sleep(250))
				Assert.True(DateTime.Now < until, program + " not started");
			// The file can exist before printf has finished writing it, so the extra wait lets the
			// write complete.
			Thread.Sleep(250);
			return File.ReadAllLines(In(program + ".args"));
		}

		private static string Xdotool(string args)
		{
			ProcessStartInfo info = new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
			using (Process p = Process.Start(info))
			{
				// Standard error is drained in the background so that a full error pipe cannot
				// stall xdotool while standard output is read to the end.
				p.ErrorDataReceived += (s, e) => { };
				p.BeginErrorReadLine();
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return output;
			}
		}

		/// <summary>The top-level window whose title matches, once it is shown.</summary>
		private static string Window(string title)
		{
			for (DateTime until = DateTime.Now.AddSeconds(60); ; Thread.Sleep(250))
			{
				// Takes the first visible top-level window whose name matches the title pattern.
				// Empty output means the window is not shown yet, and the search is retried for up
				// to 60 s.
				string id = Xdotool("search --maxdepth 1 --onlyvisible --name \"" + title + "\"").Split('\n')[0].Trim();
				if (id.Length > 0) return id;
				Assert.True(DateTime.Now < until, "no window " + title);
			}
		}

		/// <summary>A click on the button captioned so (keys reach a form only while it has the focus).</summary>
		private static void Click(string caption)
		{
			// With no --maxdepth the search also matches child windows such as buttons. The
			// pointer moves 5,5 inside the first match and clicks there.
			Xdotool("mousemove --window " + Xdotool("search --onlyvisible --name \"" + caption + "\"").Split('\n')[0] + " 5 5 click 1");
		}

		/// <summary>Keys pressed in the window; the text typed in lower case only (capitals arrive without shift).</summary>
		private static void Keys(string window, string keys, string text = null)
		{
			// The text is typed before the keys are pressed, so a field is filled before Tab or
			// Return moves on.
			if (text != null) Xdotool("type --window " + window + " \"" + text + "\"");
			if (keys != null) Xdotool("key --window " + window + " " + keys);
		}

		/// <summary>
		/// Runs the launcher in the program folder with the arguments (its output kept in
		/// launcher.out); the user does what <paramref name="user"/> says and, with
		/// <paramref name="answer"/>, presses Enter in every window shown but TeltaLia's main window.
		/// </summary>
		private void Run(string[] args, Action user = null, bool answer = false)
		{
			// exec replaces the shell with mono, so this Process is the launcher itself and Kill
			// reaches it. The "sh" after the script becomes $0, and the joined args fill "$@".
			ProcessStartInfo info = new ProcessStartInfo("sh", "-c 'exec mono GLCStart.exe \"$@\" > launcher.out 2>&1' sh " + string.Join(" ", args))
				{ UseShellExecute = false, WorkingDirectory = m_dir };
			// MONO_IOMAP=all lets mono resolve the launcher's Windows-style paths, including
			// backslashes and letter case, on this file system.
			info.EnvironmentVariables["MONO_IOMAP"] = "all";
			using (Process launcher = Process.Start(info))
				try
				{
					// The user's actions run to completion before the wait for exit starts, which
					// is limited to 120 s.
					user?.Invoke();
					for (DateTime until = DateTime.Now.AddSeconds(120); !launcher.WaitForExit(500); )
					{
						Assert.True(DateTime.Now < until, "the launcher is still running");
						// With answer set, every visible top-level window except TeltaLia's is
						// sent Return each time the 500 ms wait runs out.
						if (answer)
							foreach (string id in Xdotool("search --maxdepth 1 --onlyvisible --name .").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
								if (!Xdotool("getwindowname " + id).Contains("TeltaLia v."))
									Keys(id, "Return");
					}
				}
				finally
				{
					// Killing the launcher here means one that is stuck or failed does not outlive
					// the test.
					if (!launcher.HasExited) launcher.Kill();
				}
		}

		private string TeltaLiaStartedWith()
		{
			// Single requires exactly one log line with the marker, and the text after the marker
			// is returned.
			return File.ReadAllLines(In("Log.txt"), Encoding.Default).Single(l => l.Contains("Parametry startowe: "))
				.Split(new[] { "Parametry startowe: " }, StringSplitOptions.None)[1];
		}

		[Theory]
		[InlineData("!KONFIG")]
		[InlineData(null)]
		public void TheKonfiguracjaFormSavesKonfigXml(string arg)
		{
			// With !KONFIG, an existing konfig.xml with the ChartSQL profile and auto-update on is
			// shown for editing. Without an argument there is no file, and the form appears on its
			// own.
			if (arg != null) Konfig("inny", "ChartSQL", true);
			Run(arg == null ? new string[0] : new[] { arg }, () =>
			{
				string form = Window("^Konfiguracja$");
				Keys(form, "Tab", m_server.Server);
				Keys(form, "Tab", "jan");
				Keys(form, "Tab", "haslo1");
				Keys(form, "Tab", "baza2");
				// Down moves the profile from ChartSQL to GSzefSQL, and space toggles auto-update.
				// It therefore ends true when the test starts from no file and false when it
				// starts from the preset true.
				Keys(form, "Down Tab space Return");
			});
			VELMEFENStart.DSKonfiguracja.KonfiguracjaRow row = Konfig();
			Assert.Equal(new object[] { m_server.Server, "jan", "haslo1", "baza2", "GSzefSQL", arg == null }, row.ItemArray);
		}

		[Fact]
		public void AServerThatDoesNotAnswerGivesTheMessageThenTheForm()
		{
			// Nothing listens on FreePort's port, so the connection fails, and the Uwaga! message
			// comes first, then the form.
			Konfig("127.0.0.1," + SqlServerStandIn.FreePort(), "ChartSQL");
			Program("hotel.exe");
			Run(new string[0], () =>
			{
				Keys(Window("^Uwaga!$"), "Return");
				// Only the server field is retyped, so the saved password stays the one from the
				// file, and hotel.exe is never started.
				Keys(Window("^Konfiguracja$"), "Return", m_server.Server);
			});
			Assert.Equal(m_server.Server, Konfig().Serwer);
			Assert.Equal(SqlServerStandIn.Password, Konfig().Haslo);
			Assert.False(File.Exists(In("hotel.exe.args")));
		}

		[Fact]
		public void DodajStoresTheChosenFileInPlikiExeForTheProfile()
		{
			Konfig(m_server.Server, "ChartSQL");
			File.WriteAllText(In("raport.txt"), "nowy raport");
			Run(new[] { "!DODAJ" }, () =>
			{
				Window("^Dodawanie plik");
				Click("^&Dodaj pliki...$");
				Keys(Window("^Wybierz pliki programu$"), "Return", "raport.txt");
				// Polls until the chosen file's row appears, for up to 30 s, so Zamknij is not
				// pressed before the file is stored.
				for (DateTime until = DateTime.Now.AddSeconds(30); m_server.Select(LauncherServer.Database, "select 1 from PlikiExe").Rows.Count == 0; Thread.Sleep(250))
					Assert.True(DateTime.Now < until, "nothing stored");
				Click("^&Zamknij$");
			});
			object[] row = m_server.Row(LauncherServer.Database, "select NazwaPliku, Tresc, Profil from PlikiExe");
			// Tresc holds the file's bytes, and Profil is the configured profile.
			Assert.Equal(new object[] { "raport.txt", Encoding.UTF8.GetBytes("nowy raport"), "ChartSQL" }, row);
		}

		[Fact]
		public void TheDownloadWritesTheProfilesFilesIntoTheProgramFolderAndRefusesANameOutsideIt()
		{
			Konfig(m_server.Server, "ChartSQL");
			Program("hotel.exe");
			File.WriteAllText(In("nowawersja.velmefen"), "");
			// These rows are inserted directly: names with backslash subfolders, one climbing out
			// with ..\, and one for the GSZEFSQL profile. The profile values are upper case, while
			// konfig.xml holds ChartSQL.
			using (var connection = m_server.Open(LauncherServer.Database))
				foreach (var file in new[] { Tuple.Create("Moduly\\Druk\\szablon.frx", "CHARTSQL"), Tuple.Create("Raporty\\r1.dll", "CHARTSQL"), Tuple.Create("nowy.txt", "CHARTSQL"), Tuple.Create("..\\poza.txt", "CHARTSQL"), Tuple.Create("gastro.txt", "GSZEFSQL") })
				{
					var insert = new System.Data.SqlClient.SqlCommand("insert into PlikiExe (NazwaPliku, Tresc, Profil) values (@n, @t, @p)", connection);
					insert.Parameters.Add("@n", SqlDbType.VarChar, 100).Value = file.Item1;
					insert.Parameters.Add("@t", SqlDbType.Image).Value = Encoding.UTF8.GetBytes("treść " + file.Item1);
					insert.Parameters.Add("@p", SqlDbType.VarChar, 20).Value = file.Item2;
					insert.ExecuteNonQuery();
				}
			Run(new string[0], () => Keys(Window("^Uwaga!$"), "Return"));
			// Each backslash in a stored name becomes a subfolder under the program folder.
			Assert.Equal("treść Moduly\\Druk\\szablon.frx", File.ReadAllText(Path.Combine(m_dir, "Moduly", "Druk", "szablon.frx")));
			Assert.Equal("treść Raporty\\r1.dll", File.ReadAllText(Path.Combine(m_dir, "Raporty", "r1.dll")));
			Assert.Equal("treść nowy.txt", File.ReadAllText(In("nowy.txt")));
			// The ..\poza.txt row must not produce a file beside the program folder.
			Assert.False(File.Exists(Path.Combine(m_dir, "..", "poza.txt")));
			Assert.False(File.Exists(In("gastro.txt")));
			Assert.False(File.Exists(In("nowawersja.velmefen")));
			Assert.NotNull(Started("hotel.exe"));
		}

		[Fact]
		public void TheProductsProgramStartsWithTheLaunchersArgumentsOrItsAbsenceIsShown()
		{
			Konfig(m_server.Server, "GSzefSQL");
			// gastrow.exe does not exist yet, so the message about it is answered with Return and
			// nothing is started.
			Run(new[] { "/U" }, null, true);
			Assert.False(File.Exists(In("gastrow.exe.args")));
			Program("gastrow.exe");
			// The launcher's arguments reach the product's program unchanged and in order.
			Run(new[] { "/U", "jan", "/QUIET" });
			Assert.Equal(new[] { "/U", "jan", "/QUIET" }, Started("gastrow.exe"));
		}

		[Fact]
		public void TheDemoInstallRestoresTheDemoBackupThroughTeltaLiaAndRemovesTheMarker()
		{
			// a first installation: no database chart yet (the update's TeltaLia /CR makes one)
			m_server.Execute("master", "if db_id('chart') is not null drop database chart");
			// The database files live in the server's C:\Demo\, and its backup goes to Chart.bak
			// in the program folder, where the launcher looks for it.
			m_server.Execute("master", @"create database demo_wzor on (name = demo_wzor, filename = 'C:\Demo\demo_wzor.mdf') log on (name = demo_wzor_log, filename = 'C:\Demo\demo_wzor.ldf')");
			m_server.Execute("demo_wzor", "create table Demo (Nazwa varchar(20))\nGO\ninsert into Demo values ('demonstracja')");
			using (var connection = m_server.Open("master"))
			{
				var backup = new System.Data.SqlClient.SqlCommand("backup database demo_wzor to disk = @plik", connection);
				backup.Parameters.AddWithValue("@plik", In("Chart.bak"));
				backup.ExecuteNonQuery();
			}
			Konfig(m_server.Server, "ChartSQL");
			Program("hotel.exe");
			File.WriteAllText(In("demo.velmefen"), "");
			Run(new string[0], null, true);
			// TeltaLia gets the password as *** and is asked to restore Chart.bak into chart under
			// C:\ChartSQL\. The row check confirms that the restored data arrived.
			Assert.Equal(string.Format("/CHARTSQL /S '{0}' /A 'sa' *** /DB 'chart' /RB '{1}\\Chart.bak' 'C:\\ChartSQL\\' ", m_server.Server, m_dir),
				TeltaLiaStartedWith());
			Assert.Equal(new object[] { "demonstracja" }, m_server.Row("chart", "select Nazwa from Demo"));
			Assert.False(File.Exists(In("demo.velmefen")));
			Assert.NotNull(Started("hotel.exe"));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void TheUpdateRunsTeltaLiaWithTheZipAndRemovesTheMarkerAndTheZip(bool automatycznie)
		{
			// The update starts either from the baza.velmefen marker or, with auto-update on, from
			// hotel.zip alone. Both ways expect the same /CR and /UA arguments.
			Konfig(m_server.Server, "ChartSQL", automatycznie);
			Program("hotel.exe");
			if (!automatycznie) File.WriteAllText(In("baza.velmefen"), "");
			File.WriteAllText(In("hotel.zip"), "");
			Run(new string[0], null, true);
			Assert.Equal(string.Format("/CHARTSQL /S '{0}' /A 'sa' *** /CR 'C:\\ChartSQL\\' /UA '{1}\\Backup\\' ", m_server.Server, m_dir),
				TeltaLiaStartedWith());
			Assert.False(File.Exists(In("baza.velmefen")));
			Assert.False(File.Exists(In("hotel.zip")));
			Assert.NotNull(Started("hotel.exe"));
		}
	}
}
