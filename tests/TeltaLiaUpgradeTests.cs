/*
 * Drives TeltaLia's upgrade jobs end to end against the SQL server fixture, then calls its private
 * steps by reflection to pin down the rules those jobs rest on. Each test creates its own uniquely
 * named database with CreateDatabase. It points TeltaLia's static settings at that database
 * through Start, or passes them on a command line through Run. It then places a model or package
 * in the test's current folder and checks both the message boxes shown and what the server holds
 * afterwards. Invoke, Get and Load reach FrmMain's private methods and its model data set, which
 * the tests load before calling ReadDB, SearchForDifferences, Create_Objects or
 * RunRepairProcedures.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AlleVan;
using Xunit;
using static BackendTests.TeltaLiaWindow;

namespace BackendTests
{
	/// <summary>
	/// TeltaLia's upgrade jobs against the stand-in: Aktualizuj bazę (the model XML against the
	/// live database), Aktualizuj progr. (the update package) and the command line, then the rules
	/// the upgrade rests on. The model is tests/TeltaLiaModel1.xml and its second version
	/// tests/TeltaLiaModel2.xml. TeltaLia finds the model, the package, nobackup.txt and the
	/// launcher's marker in its current folder, so each test works in a folder of its own.
	/// </summary>
	public class TeltaLiaUpgradeTests : IClassFixture<SqlServerStandIn>, IDisposable
	{
		/// <summary>
		/// Binding flags for reaching FrmMain's private instance fields and methods, used by Invoke
		/// and by the command-line test.
		/// </summary>
		private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		/// <summary>
		/// Static, so it is shared by every test instance in the run; Interlocked keeps each
		/// increment whole. Name("chart") gives "chart1" on the first call and "chart2" on the
		/// next, so databases and logins on the shared server never collide between tests.
		/// </summary>
		private static int s_names;
		private readonly SqlServerStandIn m_server;
		/// <summary>
		/// Field initializers run before the constructor body, so this holds the folder that was
		/// current before the constructor changes it; Dispose puts it back.
		/// </summary>
		private readonly string m_cwd = Environment.CurrentDirectory;
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets a fresh random folder under
		/// the temp path.
		/// </summary>
		private readonly string m_folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

		public TeltaLiaUpgradeTests(SqlServerStandIn server)
		{
			m_server = server;
			// Files the tests write by bare name (ChartSQL.xml, hotel.zip, nobackup.txt,
			// zmiana.sql) land in this test's folder, which is where TeltaLia looks for them.
			Environment.CurrentDirectory = m_folder;
		}

		public void Dispose()
		{
			Environment.CurrentDirectory = m_cwd;
			// The recursive delete also removes whatever TeltaLia left in the folder, such as the
			// ChartSQL.xml it unpacks and its marker file.
			Directory.Delete(m_folder, true);
		}

		private static string Name(string stem) => stem + Interlocked.Increment(ref s_names);

		/// <summary>
		/// The model files are found relative to the folder of the test assembly: one level up,
		/// then tests.
		/// </summary>
		private static string Model(int version) => Path.Combine(Path.GetDirectoryName(typeof(TeltaLiaUpgradeTests).Assembly.Location), "..", "tests", $"TeltaLiaModel{version}.xml");

		/// <summary>
		/// Joins the texts of the given string ids with newlines, matching how a message box that
		/// combines several texts reads; Text(271, 272, 273) gives three lines.
		/// </summary>
		private static string Text(params int[] ids) => string.Join(Environment.NewLine, ids.Select(VELMEFENStrings.GetString));

		/// <summary>An empty database, as Utwórz bazę leaves it (its files in C:\folder\).</summary>
		private void CreateDatabase(string database)
		{
			// xp_cmdshell first creates the folder C:\database on the server's side, because
			// create database puts the .mdf and .ldf files there. The backup the first upgrade
			// test makes later lands in the same folder.
			m_server.Execute("master", $"exec xp_cmdshell 'mkdir \"C:\\{database}\"'\nGO\ncreate database [{database}] on (name = [{database}_Data], filename = 'C:\\{database}\\{database}.mdf') log on (name = [{database}_Log], filename = 'C:\\{database}\\{database}.ldf')");
			// Drops pooled connections, so the connections opened after this point are new ones.
			SqlConnection.ClearAllPools();
		}

		/// <summary>TeltaLia started for the ChartSQL profile and set to the database and its user.</summary>
		private TeltaLiaWindow Start(string database, string user)
		{
			// The /CHARTSQL switch selects the ChartSQL profile. The assignments that follow
			// overwrite FrmMain's static settings, which every later job of this window reads; the
			// user's password is always Haslo1.
			TeltaLiaWindow window = new TeltaLiaWindow("/CHARTSQL");
			TeltaLia.FrmMain.m_strSerwer = m_server.Server;
			TeltaLia.FrmMain.m_strSA = "sa";
			TeltaLia.FrmMain.m_strSAPWD = SqlServerStandIn.Password;
			TeltaLia.FrmMain.m_strNazwaBazy = database;
			TeltaLia.FrmMain.m_strUzytkownik = user;
			TeltaLia.FrmMain.m_strUzytkownikPWD = "Haslo1";
			return window;
		}

		/// <summary>Runs TeltaLia with a command line until it closes itself; returns the message boxes shown.</summary>
		private static List<string> Run(Func<string, DialogResult> answer, params string[] args)
		{
			// Declared outside the try so that finally can dispose the window even when Answer
			// throws.
			TeltaLia.FrmMain main = null;
			try
			{
				// Answer runs the body, answers each message box with the given function and
				// returns the texts it saw.
				return Dialogs.Answer(() =>
				{
					main = new TeltaLia.FrmMain(args);
					main.Show();
					// Pumps the message loop every 20 ms so the window's queued work and its
					// closing can run. The loop stops as soon as the window hides, or after two
					// minutes.
					for (DateTime until = DateTime.Now.AddMinutes(2); main.Visible && DateTime.Now < until; Thread.Sleep(20))
						Application.DoEvents();
					// If the timeout is reached, the test fails here instead of hanging.
					Assert.False(main.Visible, "TeltaLia did not close after its command line");
				}, answer, null);
			}
			finally
			{
				if (main != null) main.Dispose();
				using (new TeltaLiaWindow()) { }   // the harness puts back the settings and removes TeltaLia's files
			}
		}

		/// <summary>
		/// Takes the text of the default bound to a column of that name in any table of the
		/// database, such as "(1)". The column name therefore needs to be unique in the database
		/// for the result to be the one meant.
		/// </summary>
		private string Default(string database, string column) =>
			(string)m_server.Row(database, $"select m.text from syscolumns c join syscomments m on m.id = c.cdefault where c.name = '{column}'")[0];

		/// <summary>
		/// True only when exactly one object has that name and that xtype code (U table, PK, F, C,
		/// D constraints, V view, P procedure, FN function, TR trigger).
		/// </summary>
		private bool Exists(string database, string name, string xtype) =>
			m_server.Select(database, $"select name from sysobjects where name = '{name}' and xtype = '{xtype}'").Rows.Count == 1;

		[Fact]
		public void AktualizujBazeBuildsTheModelThenBacksUpAndRebuildsTheChangedTableWithItsDataThenFindsItCurrent()
		{
			// kopie is the backup folder C:\database\, the same folder CreateDatabase made for the
			// data files.
			string database = Name("chart"), kopie = @"C:\" + database + @"\";
			CreateDatabase(database);
			File.Copy(Model(1), "ChartSQL.xml");
			using (TeltaLiaWindow window = Start(database, Name("kelner")))
			{
				// On an empty database the first upgrade builds model 1 and shows a single
				// message.
				Assert.Equal(new[] { Text(302) }, window.Click("btnUpgrade"));
				foreach (string[] o in new[] { new[] { "Kategorie", "U" }, new[] { "Towary", "U" }, new[] { "PK_Towary", "PK" }, new[] { "FK_Towary_Kategorie", "F" }, new[] { "CK_Towary_Cena", "C" },
					new[] { "DF_Towary_Cena", "D" }, new[] { "vTowary", "V" }, new[] { "pCennik", "P" }, new[] { "fn_Brutto", "FN" }, new[] { "trvTowary", "TR" } })
					Assert.True(Exists(database, o[0], o[1]), o[0]);
				// Herbata is inserted without Cena, so it takes model 1's default. The row check
				// below expects that stored value, 0, to survive the rebuild even though the
				// default text becomes (1).
				m_server.Execute(database, "insert into Kategorie (ID, Nazwa) values (1, N'Napoje')\nGO\ninsert into Towary (Nazwa, Cena, Kategoria_ID) values (N'Kawa', 10, 1)\nGO\ninsert into Towary (Nazwa, Kategoria_ID) values (N'Herbata', 1)");

				File.Copy(Model(2), "ChartSQL.xml", true);
				// Browse is given the backup folder; the form callback picks the archive-file
				// option and confirms.
				List<string> shown = window.Click("btnUpgrade", Browse(kopie, form =>
				{
					Press(form, "btnPlikArchiwum");
					Press(form, "btnOK");
				}));
				// Only the last message is checked, because the backup step may show its own
				// messages first.
				Assert.Equal(Text(302), shown.Last());
				// Exactly one .bak file is expected, named ChartSQL_ plus 14 digits, in the folder
				// the server maps to C:\database.
				Assert.Matches(@"^ChartSQL_\d{14}\.bak$", Path.GetFileName(Directory.GetFiles(Path.Combine(m_server.Data, "drives", "C", database), "*.bak").Single()));
				// DBNull is mapped to null so that Opis, a column model 2 changes, compares as
				// null for a row written before it.
				Assert.Equal(new object[] { 2, "Herbata", null, 0m, "Napoje" }, m_server.Row(database, "select ID, Nazwa, Opis, Cena, Kategoria from vTowary where ID = 2").Select(v => v is DBNull ? null : v is decimal ? (object)Convert.ToDecimal(v) : v));
				// Nazwa's precision after the upgrade follows model 2.
				Assert.Equal(80, Convert.ToInt32(m_server.Row(database, "select COLUMNPROPERTY(OBJECT_ID('Towary'), 'Nazwa', 'Precision')")[0]));
				Assert.Equal("(1)", Default(database, "Cena"));
				Assert.Equal("(1)", Default(database, "Aktywna"));
				Assert.True(Exists(database, "PlikiExe", "U") && Exists(database, "Start2", "P"));
				Assert.Equal(1, m_server.Select(database, "select name from sysindexes where name = 'IX_Towary_Nazwa'").Rows.Count);
				// Message 331 is logged for Towary, the table model 2 changes, and not for
				// Kategorie, which it leaves alone.
				Assert.Contains(string.Format(VELMEFENStrings.GetString(331), "Towary"), window.LogFile);
				Assert.DoesNotContain(string.Format(VELMEFENStrings.GetString(331), "Kategorie"), window.LogFile);
				// The newest LogInstalacji entry carries model 2's version number.
				Assert.Equal(new object[] { 20261201000000L, "Installation finished" }, m_server.Row(database, "select Wersja, Zdarzenie from LogInstalacji where IDZapisu = (select max(IDZapisu) from LogInstalacji)"));

				// A third run against the same model finds nothing to do and shows this three-line
				// message instead.
				Assert.Equal(new[] { Text(271, 272, 273) }, window.Click("btnUpgrade"));
			}
		}

		/// <summary>The update package hotel.zip in the current folder: info.ver, the model, listaplikow.txt and the files it lists.</summary>
		private static void Package(string version, string date, int model, Dictionary<string, string> files)
		{
			// info.ver holds the version on its first line and the date on its second, each ending
			// in CRLF.
			File.WriteAllText("info.ver", version + "\r\n" + date + "\r\n");
			// The model is written as pakiet.xml and stored in the zip under the name
			// ChartSQL.xml. This way no ChartSQL.xml lies loose in the folder, and the No test can
			// check that none appears.
			File.Copy(Model(model), "pakiet.xml");
			// listaplikow.txt lists the packaged file names, one per line.
			File.WriteAllText("listaplikow.txt", string.Join("\r\n", files.Keys) + "\r\n");
			foreach (KeyValuePair<string, string> file in files)
				File.WriteAllText(file.Key, file.Value);
			Chilkat.Zip zip = new Chilkat.Zip();
			// The unlock flag is set before UnlockComponent and cleared in finally, even if
			// writing the zip fails.
			Chilkat.Zip.UnlockForTests(true);
			try
			{
				zip.UnlockComponent("test");
				zip.NewZip("hotel.zip");
				foreach (string name in new[] { "info.ver", "listaplikow.txt" }.Concat(files.Keys))
					zip.AppendOneFileOrDir(name, false);
				zip.AppendData("ChartSQL.xml", File.ReadAllBytes("pakiet.xml"));
				// WriteZipAndClose reports success as true, so a failed write stops the test here.
				Assert.True(zip.WriteZipAndClose());
			}
			finally { Chilkat.Zip.UnlockForTests(false); }
			// The loose files are deleted so that TeltaLia can only take them from hotel.zip.
			foreach (string name in new[] { "info.ver", "listaplikow.txt", "pakiet.xml" }.Concat(files.Keys))
				File.Delete(name);
		}

		[Fact]
		public void AktualizujProgramUnpacksThePackageAsksForWantOfALicenceUpgradesStoresTheFilesRunsStart2AndLeavesTheMarker()
		{
			string database = Name("hotel");
			CreateDatabase(database);
			Package("2026.12.01", "2026-12-01", 2, new Dictionary<string, string> { { "hotel.exe", "MZ program" }, { "start.ini", "[Start]" } });
			Chilkat.Zip.UnlockForTests(true);
			try
			{
				using (TeltaLiaWindow window = Start(database, Name("recepcja")))
				{
					// Only the two-line question is answered Yes; every other box gets OK.
					List<string> shown = window.Click("btnAktualizujProgram", answer: text => text == Text(2011, 2013) ? DialogResult.Yes : DialogResult.OK);
					// The expected order is the question, then message 302, then message 2034.
					Assert.Equal(new[] { Text(2011, 2013), Text(302), Text(2034) }, shown);
				}
			}
			finally { Chilkat.Zip.UnlockForTests(false); }
			DataTable pliki = m_server.Select(database, "select NazwaPliku, Profil, Wersja, Tresc from PlikiExe order by NazwaPliku");
			// Each stored file is one row: its name, the CHARTSQL profile, the package version and
			// its bytes decoded as UTF-8. Trim drops any padding the Wersja column returns.
			Assert.Equal(new[] { "hotel.exe|CHARTSQL|2026.12.01|MZ program", "start.ini|CHARTSQL|2026.12.01|[Start]" },
				pliki.Rows.Cast<DataRow>().Select(r => $"{r[0]}|{r[1]}|{Convert.ToString(r[2]).Trim()}|{System.Text.Encoding.UTF8.GetString((byte[])r[3])}"));
			// The ChartSQL.xml unpacked into the folder matches model 2.
			Assert.Equal(File.ReadAllText(Model(2)), File.ReadAllText("ChartSQL.xml"));
			Assert.True(File.Exists("nowawersja.velmefen"));
			Assert.Equal(20261201000000L, m_server.Row(database, "select max(Wersja) from LogInstalacji")[0]);
			// No folder whose name begins with 2 may remain in the application folder after the
			// job.
			Assert.Empty(Directory.GetDirectories(Application.StartupPath, "2*"));
		}

		[Fact]
		public void AktualizujProgramAnsweredNoForWantOfALicenceChangesNothing()
		{
			string database = Name("hotel");
			CreateDatabase(database);
			Package("2026.12.01", "2026-12-01", 2, new Dictionary<string, string> { { "hotel.exe", "MZ program" } });
			Chilkat.Zip.UnlockForTests(true);
			try
			{
				using (TeltaLiaWindow window = Start(database, Name("recepcja")))
					Assert.Equal(new[] { Text(2011, 2013) }, window.Click("btnAktualizujProgram", answer: text => DialogResult.No));
			}
			finally { Chilkat.Zip.UnlockForTests(false); }
			Assert.False(Exists(database, "PlikiExe", "U"));
			Assert.False(File.Exists("ChartSQL.xml") || File.Exists("nowawersja.velmefen"));
			Assert.Empty(Directory.GetDirectories(Application.StartupPath, "2*"));
		}

		[Fact]
		public void TheCommandLineCreatesTheDatabaseAndUpgradesItThenClosesAndAnUnknownSwitchIsRefused()
		{
			string database = Name("wsad"), user = Name("szef");
			File.Copy(Model(1), "ChartSQL.xml");
			// Values come in single quotes. "'Haslo" and "1'" are two arguments, as a shell splits
			// them, and they are joined into the password Haslo 1, which the connection below
			// uses. /CR takes the data folder and the collation, and /UP runs the upgrade.
			List<string> shown = Run(text => DialogResult.OK, "/CHARTSQL", "/S", $"'{m_server.Server}'", "/A", "'sa'", $"'{SqlServerStandIn.Password}'",
				"/DB", $"'{database}'", "/U", $"'{user}'", "'Haslo", "1'", "/CR", $@"'C:\{database}'", "'Polish_CI_AS'", "/UP");
			Assert.Equal(new[] { Text(243, 244), Text(234, 235), Text(302) }, shown);
			Assert.True(Exists(database, "vTowary", "V"));
			// The newest install entry carries model 1's version number.
			Assert.Equal(new object[] { 20260101000000L }, m_server.Row(database, "select max(Wersja) from LogInstalacji"));
			// pooling=false makes this a fresh login as the new user; its default database must be
			// the one created.
			using (SqlConnection connection = new SqlConnection($"data source={m_server.Server};user id={user};password=Haslo 1;pooling=false"))
			{
				connection.Open();
				Assert.Equal(database, connection.Database);
			}

			// An unknown switch (/X) is refused with message 103, followed by message 104 naming
			// the switch.
			shown = Run(text => DialogResult.OK, "/CHARTSQL", "/S", $"'{m_server.Server}'", "/X");
			Assert.Equal(new[] { VELMEFENStrings.GetString(103) + Environment.NewLine + string.Format(VELMEFENStrings.GetString(104), "/X") }, shown);
		}

		[Fact]
		public void TheCommandLineRunsAScriptFileOfSeveralLinesAsTheUserInTheDatabase()
		{
			string database = Name("skrypt"), user = Name("kierownik");
			CreateDatabase(database);
			m_server.Execute(database, "create table Produkty (Id int not null primary key, Waga decimal(9,3) null)\nGO\ninsert into Produkty values (1, 1)\ninsert into Produkty values (2, 1)");
			m_server.Execute("master", $"exec sp_addlogin '{user}', 'Haslo1', '{database}'");
			m_server.Execute(database, $"exec sp_grantdbaccess '{user}'\nGO\nexec sp_addrolemember 'db_owner', '{user}'");
			// The UPDATE spans three lines, so the script only works if it is run as one batch
			// rather than line by line.
			File.WriteAllLines("zmiana.sql", new[] { "UPDATE Produkty", "SET Waga = 2.5", "WHERE Id = 1" });
			List<string> shown = Run(text => DialogResult.OK, "/CHARTSQL", "/S", $"'{m_server.Server}'", "/A", "'sa'", $"'{SqlServerStandIn.Password}'",
				"/DB", $"'{database}'", "/U", $"'{user}'", "'Haslo1'", "/R", "'zmiana.sql'");
			Assert.Equal(new[] { VELMEFENStrings.GetString(547) }, shown);
			// Only row 1 changes, to 2.5; row 2 keeps 1.
			Assert.Equal(new[] { 2.5m, 1m }, m_server.Select(database, "select Waga from Produkty order by Id").Rows.Cast<DataRow>().Select(r => (decimal)r[0]));
		}

		private static object Invoke(TeltaLiaWindow window, string method, params object[] args)
		{
			// Unwrapping TargetInvocationException lets Assert.Throws see the method's own
			// exception type and message.
			try { return typeof(TeltaLia.FrmMain).GetMethod(method, Any).Invoke(window.Main, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		/// <summary>The model read into TeltaLia's data set, as its upgrade reads it.</summary>
		private static DSObiekty Load(TeltaLiaWindow window, string xml)
		{
			// This is the window's own data set, not a copy. Rows that ReadDB and
			// SearchForDifferences mark later show up in the returned object.
			DSObiekty model = Get<DSObiekty>(window.Main, "dsObiekty");
			model.Clear();
			model.ReadXml(xml, XmlReadMode.IgnoreSchema);
			// AcceptChanges leaves every row read from the file marked as unchanged.
			model.AcceptChanges();
			return model;
		}

		[Fact]
		public void AChangeIsWhatDiffersFromTheModelAsTheServerReadsItBack()
		{
			string database = Name("zmiany");
			CreateDatabase(database);
			File.Copy(Model(1), "ChartSQL.xml");
			using (TeltaLiaWindow window = Start(database, Name("kelner")))
			{
				window.Click("btnUpgrade");
				// Loads the given model, reads the live database into it, lets
				// SearchForDifferences set CzyZmiana, then collects the flagged names in this
				// order: tables, columns, defaults (by Nazwa_New), checks, then indexes.
				Func<int, string[]> changed = version =>
				{
					DSObiekty model = Load(window, Model(version));
					using (SqlConnection connection = m_server.Open(database))
					{
						Invoke(window, "ReadDB", connection);
						Invoke(window, "SearchForDifferences", connection);
					}
					return model.Tabele.Rows.Cast<DSObiekty.TabeleRow>().Where(r => r.CzyZmiana).Select(r => r.Nazwa)
						.Concat(model.Kolumny.Rows.Cast<DSObiekty.KolumnyRow>().Where(r => r.CzyZmiana).Select(r => r.Nazwa))
						.Concat(model.DefaultConstr.Rows.Cast<DSObiekty.DefaultConstrRow>().Where(r => r.CzyZmiana).Select(r => r.Nazwa_New))
						.Concat(model.CheckConstr.Rows.Cast<DSObiekty.CheckConstrRow>().Where(r => r.CzyZmiana).Select(r => r.Nazwa))
						.Concat(model.Indeksy.Rows.Cast<DSObiekty.IndeksyRow>().Where(r => r.CzyZmiana).Select(r => r.Nazwa)).ToArray();
				};
				// Right after model 1 is built, comparing against model 1 must flag nothing.
				Assert.Empty(changed(1));
				Assert.Equal(new[] { "Towary", "PlikiExe", "Nazwa", "Opis", "NazwaPliku", "Tresc", "Profil", "Wersja", "DF_Towary_Cena", "IX_Towary_Nazwa", "PK_PlikiExe" }, changed(2));
			}
		}

		private static void Add(DSObiekty model, string type, string name, string sql)
		{
			// Each added object is flagged CzyUtworzyc so that Create_Objects takes it up.
			DSObiekty.ObiektyRow row = model.Obiekty.NewObiektyRow();
			row.Typ = type;
			row.Nazwa = name;
			row.Polecenie = sql;
			row.CzyUtworzyc = true;
			model.Obiekty.AddObiektyRow(row);
		}

		[Fact]
		public void ObjectsAreCreatedInPassesUntilWhatTheyDependOnExistsAndOneThatNeverCanStopsTheUpgrade()
		{
			string database = Name("obiekty");
			CreateDatabase(database);
			m_server.Execute(database, "create table T (ID int not null)");
			using (TeltaLiaWindow window = Start(database, ""))
			using (SqlConnection connection = m_server.Open(database))
			{
				DSObiekty model = Load(window, Model(1));
				// Only the objects added below remain. The trigger is added before the view it is
				// defined on, so a first pass cannot create it and a later pass, after the view
				// exists, must.
				model.Obiekty.Clear();
				model.Powiazania.Clear();
				Add(model, "TR", "trV", "CREATE TRIGGER dbo.trV ON dbo.vT INSTEAD OF DELETE AS DELETE FROM dbo.T");
				Add(model, "V", "vT", "CREATE VIEW dbo.vT AS SELECT ID FROM dbo.T");
				Invoke(window, "Create_Objects", connection);
				Assert.True(Exists(database, "trV", "TR") && Exists(database, "vT", "V"));

				model.Obiekty.Clear();
				// vBrak never exists, so no pass can create this trigger, and Create_Objects
				// throws message 405 formatted with the number 1.
				Add(model, "TR", "trX", "CREATE TRIGGER dbo.trX ON dbo.vBrak INSTEAD OF DELETE AS DELETE FROM dbo.T");
				VELMEFENGeneralException refused = Assert.Throws<VELMEFENGeneralException>(() => Invoke(window, "Create_Objects", connection));
				Assert.Equal(string.Format(VELMEFENStrings.GetString(405), 1), refused.Message);
			}
		}

		[Fact]
		public void TheRepairFileRunsTheProceduresItNamesAlsoWhenItBeginsWithAByteOrderMark()
		{
			string database = Name("naprawa");
			CreateDatabase(database);
			m_server.Execute(database, "create table T (ID int not null)");
			// WriteAllText with Encoding.UTF8 puts a byte order mark before NAPRAW_T.
			File.WriteAllText("ChartSQL.rep", "NAPRAW_T\r\n", System.Text.Encoding.UTF8);
			using (TeltaLiaWindow window = Start(database, ""))
			using (SqlConnection connection = m_server.Open(database))
			{
				// The procedure named in ChartSQL.rep is added to the model; one row in T shows
				// that it was created and run once.
				Add(Load(window, Model(1)), "P", "NAPRAW_T", "CREATE PROCEDURE dbo.NAPRAW_T AS INSERT INTO dbo.T VALUES (1)");
				Invoke(window, "RunRepairProcedures", connection);
				Assert.Equal(new object[] { 1 }, m_server.Row(database, "select count(*) from T"));
			}
		}

		/// <summary>Model 1 with one of Towary's columns changed as given (the rest of its Kolumny element after Kolumna_New).</summary>
		private string Changed(string column, string from, string to)
		{
			// Raises model 1's version number so the upgrade treats the file as a newer model.
			string xml = File.ReadAllText(Model(1)).Replace("20260101000000", "20260201000000");
			string old = $"<Nazwa>{column}</Nazwa><CzyUtworzyc>true</CzyUtworzyc>";
			// Finds the Kolumny element of table 2 whose name is the given column; end is the next
			// closing tag, so the closing tag itself is not part of element.
			int at = xml.IndexOf("<Tabeli_ID>2</Tabeli_ID>" + old);
			int end = xml.IndexOf("</Kolumny>", at);
			string element = xml.Substring(at, end - at);
			// If the text to replace is missing, the test fails here rather than writing an
			// unchanged model.
			Assert.Contains(from, element);
			File.WriteAllText("ChartSQL.xml", xml.Substring(0, at) + element.Replace(from, to) + xml.Substring(end));
			return "ChartSQL.xml";
		}

		[Fact]
		public void AColumnMadeNotNullWithoutADefaultTakesTheValueTheUserGivesForItsEmptyRows()
		{
			string database = Name("wartosc");
			CreateDatabase(database);
			File.Copy(Model(1), "ChartSQL.xml");
			// nobackup.txt is present, and unlike the first test no backup form is handled in
			// these upgrades.
			File.WriteAllText("nobackup.txt", "");
			using (TeltaLiaWindow window = Start(database, Name("kelner")))
			{
				window.Click("btnUpgrade");
				// Woda gets no Kategoria_ID, so exactly one row is empty when the column becomes
				// NOT NULL.
				m_server.Execute(database, "insert into Kategorie (ID, Nazwa) values (7, N'Inne')\nGO\ninsert into Towary (Nazwa, Kategoria_ID) values (N'Kawa', 7)\nGO\ninsert into Towary (Nazwa) values (N'Woda')");
				Changed("Kategoria_ID", "<Skala_New>0</Skala_New>", "<Skala_New>0</Skala_New><NotNull_New>true</NotNull_New>");
				string asked = null;
				List<string> shown = window.Click("btnUpgrade", form =>
				{
					asked = Get<Label>(form, "lTekst").Text;
					// The value is given as ('7'); the check below finds Woda's Kategoria_ID is 7.
					Type(form, "tbWartosc", "('7')");
					Press(form, "btnOK");
				});
				Assert.Equal(new[] { Text(302) }, shown);
				Assert.StartsWith("Na kolumnę [Kategoria_ID] tabeli [Towary] typu 'int' ma zostać nałożone ograniczenie 'NOT NULL'. W tabeli tej istnieje jednak 1 wierszy", asked);
				Assert.Equal(new object[] { 7 }, m_server.Row(database, "select Kategoria_ID from Towary where Nazwa = N'Woda'"));
			}
		}

		[Fact]
		public void AColumnOfMaxLengthIsCreatedAndItsTableRebuiltWithItsData()
		{
			string database = Name("max");
			CreateDatabase(database);
			File.WriteAllText("nobackup.txt", "");
			using (TeltaLiaWindow window = Start(database, Name("kelner")))
			{
				// A precision of -1 is how SQL Server reports a max-length column. The first
				// upgrade, on an empty database, creates Nazwa as varchar(max).
				Changed("Nazwa", "<Typ_New>nvarchar</Typ_New><Precyzja_New>50", "<Typ_New>varchar</Typ_New><Precyzja_New>-1");
				Assert.Equal(new[] { Text(302) }, window.Click("btnUpgrade"));
				m_server.Execute(database, "insert into Towary (Nazwa) values ('Kawa')");
				// Switching the type back to nvarchar under a higher version forces Towary to be
				// rebuilt, and Kawa must come through it.
				File.WriteAllText("ChartSQL.xml", File.ReadAllText("ChartSQL.xml").Replace(">varchar<", ">nvarchar<").Replace("20260201", "20260301"));
				Assert.Equal(new[] { Text(302) }, window.Click("btnUpgrade"));
				Assert.Equal(new object[] { "Kawa", -1, "nvarchar" }, m_server.Row(database, "select Nazwa, COLUMNPROPERTY(OBJECT_ID('Towary'), 'Nazwa', 'Precision'), (select type_name(xusertype) from syscolumns where name = 'Nazwa' and id = OBJECT_ID('Towary')) from Towary"));
			}
		}

		[Fact]
		public void ATableWhoseColumnCannotTakeItsOldValuesKeepsThemInItsCopyAndTheUpgradeReportsIt()
		{
			string database = Name("konwersja");
			CreateDatabase(database);
			File.Copy(Model(1), "ChartSQL.xml");
			File.WriteAllText("nobackup.txt", "");
			using (TeltaLiaWindow window = Start(database, Name("kelner")))
			{
				window.Click("btnUpgrade");
				m_server.Execute(database, "insert into Towary (Nazwa, Cena) values (N'Kawa', 10)");
				// Cena is turned from decimal into bit. Message 303 is expected with message 304
				// for one row, Towary is left empty, and COPYOF_Towary keeps the old row.
				Changed("Cena", "<Typ_New>decimal</Typ_New>", "<Typ_New>bit</Typ_New>");
				Assert.Equal(new[] { Text(303) + Environment.NewLine + string.Format(VELMEFENStrings.GetString(304), 1) }, window.Click("btnUpgrade"));
				Assert.Equal(new object[] { 0 }, m_server.Row(database, "select count(*) from Towary"));
				Assert.Equal(new object[] { "Kawa", 10m }, m_server.Row(database, "select Nazwa, Cena from COPYOF_Towary").Select(v => v is decimal ? (object)Convert.ToDecimal(v) : v));
			}
		}

		[Fact]
		public void TheCommandLineTakesEachValueInQuotesJoiningWhatTheShellSplitAtSpaces()
		{
			// An empty archive file in the test folder; archive is its full path, passed to /RB
			// below.
			File.WriteAllText("Chart.bak", "");
			string archive = Path.Combine(m_folder, "Chart.bak");
			using (TeltaLiaWindow window = new TeltaLiaWindow())
			{
				Action<string[]> parse = args =>
				{
					// Sets m_strParams directly and then parses it; CzytajWierszPolecen must
					// return true.
					typeof(TeltaLia.FrmMain).GetField("m_strParams", Any).SetValue(window.Main, args);
					Assert.True((bool)Invoke(window, "CzytajWierszPolecen"));
				};
				// "'tajne" and "haslo'" join into tajne haslo. With no /U, the user takes the
				// database's name, so chart appears twice in the expected values. The 'T' after
				// /RB sets overwrite to true.
				parse(new[] { "/CHARTSQL", "/S", "'127.0.0.1,1433'", "/A", "'sa'", "'tajne", "haslo'", "/DB", "'chart'", "/RB", $"'{archive}'", @"'C:\ChartSQL\'", "'T'" });
				Assert.Equal(new object[] { "127.0.0.1,1433", "sa", "tajne haslo", "chart", "chart", true, archive, @"C:\ChartSQL\", true, false },
					new object[] { TeltaLia.FrmMain.m_strSerwer, TeltaLia.FrmMain.m_strSA, TeltaLia.FrmMain.m_strSAPWD, TeltaLia.FrmMain.m_strNazwaBazy, TeltaLia.FrmMain.m_strUzytkownik,
						TeltaLia.FrmMain.m_bOdtworzBaze, TeltaLia.FrmMain.m_strBazaOdtworzeniePlik, TeltaLia.FrmMain.m_strBazaOdtworzenieKatalog, TeltaLia.FrmMain.m_bNadpiszBaze, TeltaLia.FrmMain.m_bUtworzBaze });
				// "''" gives an empty password. /CR without a collation falls back to
				// Polish_CI_AS. /UA sets the program upgrade, the backup folder and, through ZIP,
				// compression, and leaves the backup file name empty.
				parse(new[] { "/CHARTSQL", "/S", "'127.0.0.1,1433'", "/A", "'sa'", "''", "/CR", @"'C:\Dane", @"Chart\'", "/UA", @"'C:\ChartSQL\Backup\'", "'ZIP'", "/U", "'kelner'", "'Sekret", "Dwa'" });
				Assert.Equal(new object[] { "", true, @"C:\Dane Chart\", "Polish_CI_AS", true, @"C:\ChartSQL\Backup\", true, "" },
					new object[] { TeltaLia.FrmMain.m_strSAPWD, TeltaLia.FrmMain.m_bUtworzBaze, TeltaLia.FrmMain.m_strBazaKatalogPlikow, TeltaLia.FrmMain.m_strCollation, TeltaLia.FrmMain.m_bAktualizujProgram,
						TeltaLia.FrmMain.m_strBazaKopiaArchiwalnaKatalog, TeltaLia.FrmMain.m_bKompresujArchiwum, TeltaLia.FrmMain.m_strBazaKopiaArchiwalnaPlik });
				// Neither password may appear in the log; the logged command line shows *** in
				// place of the password after /A.
				Assert.DoesNotMatch("tajne|Sekret", window.LogFile);
				Assert.Contains("/A 'sa' *** /CR", window.LogFile);
			}
		}
	}
}
