/*
 * Runs a whole export and import program end to end against a server fixture that the class
 * shares. Each test gets a new pair of databases filled from an embedded SQL script, and its own
 * temporary folder with lokal and centrala subfolders. The program's private static Main is called
 * through reflection. Export runs write MAIN.ZIP or SZCZ.ZIP in lokal, and tests then move those
 * archives to centrala or write table files there directly (Unpack) to drive the import. Message
 * boxes are answered by Dialogs.Answer, which returns their texts, so an empty list means the run
 * showed nothing. The current folder and the zip unlock flag are process-wide, so the constructor
 * sets them and Dispose restores them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BackendTests
{
	/// <summary>
	/// The stand-in with, per test, an outlet and a head-office database made from GastroExData.sql.
	/// </summary>
	public sealed class GastroExServer : SqlServerStandIn
	{
		/// <summary>
		/// Shared by every instance in the process. Interlocked keeps each number unique even when
		/// tests run in parallel; the third call, for example, creates lokal3 and centrala3.
		/// </summary>
		private static int s_databases;

		/// <summary>A new outlet database and head-office database, each with its part of GastroExData.sql.</summary>
		public void CreateDatabases(out string outlet, out string hq)
		{
			int n = Interlocked.Increment(ref s_databases);
			outlet = "lokal" + n;
			hq = "centrala" + n;
			Execute("master", $"create database {outlet}\ncreate database {hq}");
			string script;
			using (StreamReader reader = new StreamReader(typeof(GastroExServer).Assembly.GetManifestResourceStream("BackendTests.GastroExData.sql")))
				script = reader.ReadToEnd();
			// Because the pattern has a capturing group, Regex.Split keeps each tag in the result.
			// For example, "-- @a" and "-- @b" sections split into ["", "a", body, "b", body], so
			// odd indexes hold tags and the next entry holds that tag's body. Any text before the
			// first tag is at index 0 and is never run.
			string[] parts = Regex.Split(script, @"^-- @(\w+)\s*$", RegexOptions.Multiline);
			for (int i = 1; i < parts.Length; i += 2)
			{
				// A tag other than hq runs in the outlet database, and a tag other than outlet
				// runs in head office, so any third tag name runs in both.
				if (parts[i] != "hq") Execute(outlet, parts[i + 1]);
				if (parts[i] != "outlet") Execute(hq, parts[i + 1]);
			}
		}

		public List<string> Log(string database)
		{
			// Returns the log table's Opis column in the order the select returns it.
			return Select(database, "select Opis from LogGastroEx").Rows.Cast<DataRow>().Select(r => (string)r[0]).ToList();
		}
	}

	/// <summary>
	/// GASTROEX's jobs run through Form1.Main with the 11 arguments its users give, against the
	/// stand-in: an outlet's export (folder "lokal") and head office's import (folder "centrala").
	/// </summary>
	public class GastroExJobTests : IClassFixture<GastroExServer>, IDisposable
	{
		/// <summary>
		/// The amount added to outlet 3's ids on import: IDPartii 7 is expected in head office as
		/// 30000000007.
		/// </summary>
		private const long Offset3 = 30000000000L;

		/// <summary>
		/// The 34 result sets that a main export is expected to write, one file each. They are
		/// compared after an ordinal sort, so the order of this list does not matter.
		/// </summary>
		private static readonly string[] s_mainSets =
		{
			"Stany", "ZamknieciaMagazynow", "Tran", "TranUsuniete", "Pozycje", "NieRozchodowane", "NaglowkiSpisowZNatury",
			"LinijkiSpisowZNatury", "FakturyDoWZ", "FakturyDoWzLinijki", "FakturyDoWzPowiazania", "ZamknieciaKas",
			"NaglowkiDokumentowSprzedazy", "NaglowkiDokumentowSprzedazyInfo", "NaglowkiDokumentowSprzedazyObroty",
			"NaglowkiDokumentowSprzedazyProwizje", "LinijkiDokumentowSprzedazy", "LinijkiDokumentowSprzedazyModyfikatory",
			"LinijkiDokumentowSprzedazyOpenFood", "UsunieteDokumentySprzedazy", "DokumentyKasowoBankowe", "PowiazanieKasaDostawy",
			"PowiazanieKasaSprzedaz", "UsunieteDokumentyKasowe", "LinijkiUsuniete", "Informacje", "KontrahenciFirmy",
			"FakturyZaliczki", "UsunieteStany", "PlanowanieWykonanieMenu", "PlanowanieWykonanieMenuTransfery",
			"LinijkiDokumentowSprzedazyZestawy", "LinijkiDokumentowSprzedazyZestawyPowiazania", "DokumentyDoPlanowania",
		};

		private readonly GastroExServer m_server;
		private readonly string m_outlet, m_hq;
		private readonly string m_dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
		private readonly string m_oldDir = Environment.CurrentDirectory;

		public GastroExJobTests(GastroExServer server)
		{
			m_server = server;
			// xUnit makes one fixture for the class and a new test instance for every test, so
			// each test gets its own databases on the shared server.
			server.CreateDatabases(out m_outlet, out m_hq);
			Directory.CreateDirectory(Path.Combine(m_dir, "lokal"));
			Directory.CreateDirectory(Path.Combine(m_dir, "centrala"));
			// The zip component is unlocked for every test; tests about the locked case switch it
			// off themselves.
			Chilkat.Zip.UnlockForTests(true);
		}

		public void Dispose()
		{
			Chilkat.Zip.UnlockForTests(false);
			Environment.CurrentDirectory = m_oldDir;
			Directory.Delete(m_dir, true);
		}

		/// <summary>
		/// Runs GASTROEX in the folder as its user would: message boxes are answered and a window
		/// left open on "Z A K O Ń C Z O N O" is closed.
		/// </summary>
		private List<string> Run(string folder, params string[] args)
		{
			// The program reads and writes its files relative to the current folder, so each run
			// is pointed at lokal or centrala.
			Environment.CurrentDirectory = Path.Combine(m_dir, folder);
			// Robi is static and outlives a run, so it is set back to false before each run.
			GASTROEX.Form1.Robi = false;
			// Every 200 ms the timer looks for a main window whose private label1 shows the
			// finished text, and closes it so the run can end without a user.
			System.Windows.Forms.Timer close = new System.Windows.Forms.Timer { Interval = 200 };
			close.Tick += (s, e) =>
			{
				foreach (Form form in Application.OpenForms)
					if (form is GASTROEX.Form1 && ((Label)typeof(GASTROEX.Form1).GetField("label1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text == " Z A K O Ń C Z O N O ")
					{
						form.Close();
						break;
					}
			};
			close.Start();
			try
			{
				// Main is private and static, so it is found by reflection, and the argument array
				// is passed as the single element of the parameter array. Exceptions thrown inside
				// it arrive wrapped in a TargetInvocationException.
				return Dialogs.Answer(() => typeof(GASTROEX.Form1).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args }));
			}
			finally
			{
				close.Stop();
				close.Dispose();
				// The program's static connection is closed after every run, whether the run
				// failed or not, so no connection is left open into the next test.
				GASTROEX.Form1.Polaczenie?.Close();
			}
		}

		private List<string> Export(string main, string details)
		{
			// The eleven arguments in order: server, login, password, database, ZAPIS, FULL,
			// outlet 3, main T/N, details T/N, and the two archive names.
			return Run("lokal", m_server.Server, "sa", GastroExServer.Password, m_outlet, "ZAPIS", "FULL", "3", main, details, "MAIN.ZIP", "SZCZ.ZIP");
		}

		private List<string> Import(string main, string details, string outlet = "3")
		{
			// Same order, with ODCZYT and - in the fifth and sixth places. The outlet number is
			// also the name of the folder under centrala that the files are read from: 3 for main
			// files and 3szcz for detail files.
			return Run("centrala", m_server.Server, "sa", GastroExServer.Password, m_hq, "ODCZYT", "-", outlet, main, details, "MAIN.ZIP", "SZCZ.ZIP");
		}

		private string InFolder(string folder, string file)
		{
			return Path.Combine(m_dir, folder, file);
		}

		/// <summary>The archive's entries, unpacked by the program's own UNZIPFILE into a folder of their own.</summary>
		private string[] Unpacked(string archive)
		{
			// The entries are unpacked into rozpakowane/<archive name without extension>, so
			// MAIN.ZIP goes to rozpakowane/MAIN, which is why tests read MAIN/Stany.XML. The names
			// are sorted by ordinal so they compare independently of the archive's order.
			string into = InFolder("rozpakowane", Path.GetFileNameWithoutExtension(archive));
			Assert.True(GASTROEX.Form1.UNZIPFILE(InFolder("lokal", archive), into));
			return Directory.GetFiles(into).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
		}

		private DataTable ReadXml(string file)
		{
			DataSet set = new DataSet();
			set.ReadXml(file);
			// Only the first table of the file is returned.
			return set.Tables[0];
		}

		/// <summary>A table file as the export writes it, left in head office's outlet folder as if unpacked there.</summary>
		private void Unpack(string folder, string name, DataTable table)
		{
			Directory.CreateDirectory(InFolder("centrala", folder));
			DataSet set = new DataSet();
			// The table is renamed, so the name argument decides both the file name and the table
			// name written inside it.
			table.TableName = name;
			set.Tables.Add(table);
			// The schema is written inline, so the column types survive for the import to read.
			set.WriteXml(InFolder("centrala", Path.Combine(folder, name + ".XML")), XmlWriteMode.WriteSchema);
		}

		private void MoveToHeadOffice(string archive)
		{
			// File.Move throws if the target already exists.
			File.Move(InFolder("lokal", archive), InFolder("centrala", archive));
		}

		[Fact]
		public void MainExportPacksOneFilePerResultSetIntoTheArchiveAndRemovesTheTableFiles()
		{
			Assert.Empty(Export("T", "N"));
			Assert.Equal(s_mainSets.Select(n => n + ".XML").OrderBy(n => n, StringComparer.Ordinal), Unpacked("MAIN.ZIP"));
			Assert.Empty(Directory.GetFiles(InFolder("lokal", "."), "*.XML"));
			Assert.False(File.Exists(InFolder("lokal", "SZCZ.ZIP")));
			DataTable stany = ReadXml(InFolder("rozpakowane", "MAIN/Stany.XML"));
			// The first Stany row from the script. Equal on object arrays uses Equals, so the
			// types must match too: long, int and decimal.
			Assert.Equal(new object[] { 7L, 101, 2.5m }, new[] { "IDPartii", "Plu", "Stan" }.Select(c => stany.Rows[0][c]));
			DataTable informacje = ReadXml(InFolder("rozpakowane", "MAIN/Informacje.XML"));
			// The outlet number comes from the arguments, and CzyFull is expected true for a FULL
			// run.
			Assert.Equal(new object[] { 3, true }, new[] { "LokaluID", "CzyFull" }.Select(c => informacje.Rows[0][c]));
			// Exactly two log rows are expected, one at the start and one at the end of the main
			// export.
			Assert.Equal(new[] { "Uruchomienie exportu danych głównych do centrali z lokalu nr 3", "Koniec exportu danych głównych" }, m_server.Log(m_outlet));
		}

		[Fact]
		public void DetailsExportPacksInformacjeWynikKasaAndOpenFoodIntoTheDetailsArchive()
		{
			Assert.Empty(Export("N", "T"));
			// Only these three files are expected, sorted by ordinal.
			Assert.Equal(new[] { "Informacje.XML", "OpenFood.XML", "WynikKasa.XML" }, Unpacked("SZCZ.ZIP"));
			Assert.False(File.Exists(InFolder("lokal", "MAIN.ZIP")));
			Assert.Empty(Directory.GetFiles(InFolder("lokal", "."), "*.XML"));
			// Rekord 71 is read back as a long, and the details import later shifts it to Offset3
			// + 71.
			Assert.Equal(71L, ReadXml(InFolder("rozpakowane", "SZCZ/WynikKasa.XML")).Rows[0]["Rekord"]);
		}

		[Fact]
		public void EveryExportClosesThePeriodParameter184DaysBackAndWritesDateMem()
		{
			// A lower-case t is not T: this export sends nothing, yet closes the period and writes date.mem.
			Assert.Empty(Export("t", "t"));
			// With t instead of T, no archive is made at all.
			Assert.Empty(Directory.GetFiles(InFolder("lokal", "."), "*.ZIP"));
			Assert.Equal(DateTime.Today.AddDays(-3), m_server.Row(m_outlet, "select Data from ZamknieteOkresy")[0]);
			int day = int.Parse(DateTime.Today.ToString("yyyyMMdd"));
			// date.mem holds two lines: today as yyyyMMdd, then that number times 3, minus 251,
			// times 2, with no line break after the second line.
			Assert.Equal(DateTime.Today.ToString("yyyyMMdd") + "\r\n" + (((day * 3) - 251) * 2), File.ReadAllText(InFolder("lokal", "date.mem")));
		}

		[Fact]
		public void MainImportAppliesTheDeletionsThenImportsEveryListedTableIntoTheOutletsRange()
		{
			Export("T", "N");
			MoveToHeadOffice("MAIN.ZIP");
			Assert.Empty(Import("T", "N"));
			// A successfully imported archive is removed from centrala.
			Assert.False(File.Exists(InFolder("centrala", "MAIN.ZIP")));
			// What has no importer stays; every other file was read (or applied) and removed.
			Assert.Equal(new[] { "ZamknieciaKas.XML", "ZamknieciaMagazynow.XML" },
				Directory.GetFiles(InFolder("centrala", "3")).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
			// Ids are shifted by Offset3 while Plu, quantity and date keep their values, and
			// MagazynuID comes back as a short.
			Assert.Equal(new object[] { Offset3 + 7, 101, 2.5m, new DateTime(2026, 12, 1, 10, 0, 0), (short)1 },
				m_server.Row(m_hq, "select IDPartii, Plu, Stan, Wprowadzono, MagazynuID from Stany"));
			Assert.Equal(new object[] { Offset3 + 11, (short)1, Offset3 + 7, true },
				m_server.Row(m_hq, "select DokumentuID, Pozycja, PartiiID, Zdjety from Pozycje"));
			Assert.Equal(new object[] { Offset3 + 21, 101, 4.5m, "kawa", true },
				m_server.Row(m_hq, "select DokumentuID, TowaruID, CenaBrutto, OpisPozycji, CzyRozchodowany from LinijkiDokumentowSprzedazy"));
			// The correction pass sets every value of its own row: not the previous row's reason, nor a whole number of people.
			Assert.Equal(new object[] { Offset3 + 22, Offset3 + 21, (byte)2, 2.5m },
				m_server.Row(m_hq, "select IDDokumentu, KorektaDoDokumentuID, PrzyczynyRozchoduID, IloscOsobNa1Posilek from NaglowkiDokumentowSprzedazy where TypDokumentu = 'KOR'"));
			// IDKontrahenta comes back padded with spaces to six characters, as a fixed-length
			// column returns it, and NrLokalu holds the outlet number.
			Assert.Equal(new object[] { "K1    ", 3 }, m_server.Row(m_hq, "select IDKontrahenta, NrLokalu from KontrahenciFirmy"));
			// Each imported table holds the outlet's rows only: the deleted head-office rows are gone.
			foreach (string table in new[] { "Tran", "DokumentyKasowoBankowe", "LinijkiDokumentowSprzedazyZestawyPowiazania", "NieRozchodowane",
				"NaglowkiSpisowZNatury", "LinijkiSpisowZNatury", "FakturyDoWZ", "FakturyDoWzLinijki", "FakturyDoWzPowiazania", "NaglowkiDokumentowSprzedazyInfo",
				"NaglowkiDokumentowSprzedazyObroty", "NaglowkiDokumentowSprzedazyProwizje", "LinijkiDokumentowSprzedazyModyfikatory",
				"LinijkiDokumentowSprzedazyOpenFood", "LinijkiDokumentowSprzedazyZestawy", "PowiazanieKasaDostawy", "PowiazanieKasaSprzedaz",
				"FakturyZaliczki", "PlanowanieWykonanieMenu", "PlanowanieWykonanieMenuTransfery", "DokumentyDoPlanowania" })
				Assert.Equal(table + " 1", table + " " + m_server.Row(m_hq, "select count(*) from " + table)[0]);
			// Two headers are expected: the sale and its KOR correction, which refers to it.
			Assert.Equal(2, m_server.Row(m_hq, "select count(*) from NaglowkiDokumentowSprzedazy")[0]);
			// The last log row reports how many tables were read, 26 here.
			Assert.Equal("Odczyt danych głównych - ilosc odczytanych tabel: 26", m_server.Log(m_hq).Last());
		}

		[Fact]
		public void DetailsImportReadsWynikKasaAndOpenFoodFromTheDetailsArchive()
		{
			Export("N", "T");
			MoveToHeadOffice("SZCZ.ZIP");
			Assert.Empty(Import("N", "T"));
			Assert.Equal(new object[] { Offset3 + 71, new DateTime(2026, 12, 1, 12, 0, 0), 4.5m, "S" },
				m_server.Row(m_hq, "select Rekord, DataZapisu, Kwota, Typop from WynikKasa"));
			Assert.Equal(new object[] { Offset3 + 72, 1, 2, "x" }, m_server.Row(m_hq, "select Rekord, Co1, Czym1, Nazwa from OpenFood"));
			Assert.False(File.Exists(InFolder("centrala", "SZCZ.ZIP")));
			// The detail files are unpacked into 3szcz, and all of them are removed after the
			// import.
			Assert.Empty(Directory.GetFiles(InFolder("centrala", "3szcz")));
			Assert.Equal("Odczyt danych szczegółowych - ilosc odczytanych tabel: 2", m_server.Log(m_hq).Last());
		}

		[Fact]
		public void ADetailsArchiveThatCannotBeDeletedStopsTheImportBeforeItsTables()
		{
			Export("N", "T");
			MoveToHeadOffice("SZCZ.ZIP");
			// As a file held open by another program on Windows: it reads, but cannot be deleted.
			// A file system without that flag cannot make this input, so there is nothing to run.
			Process chattr = Process.Start("chattr", "+i " + InFolder("centrala", "SZCZ.ZIP"));
			chattr.WaitForExit();
			if (chattr.ExitCode != 0) return;
			List<string> shown;
			// The flag is removed in finally; otherwise Dispose could not delete the temporary
			// folder.
			try { shown = Import("N", "T"); }
			finally { Process.Start("chattr", "-i " + InFolder("centrala", "SZCZ.ZIP")).WaitForExit(); }
			Assert.StartsWith("Nie można skasować pliku SZCZ.ZIP", Assert.Single(shown));
			// No WynikKasa row may have been imported before the import stopped.
			Assert.Equal(0, m_server.Row(m_hq, "select count(*) from WynikKasa")[0]);
		}

		[Fact]
		public void MacDatSwitchesExportAndImportToTabSeparatedMacFiles()
		{
			// Empty files are enough here; only the presence of MAC.DAT in each working folder is
			// expected to matter.
			File.WriteAllText(InFolder("lokal", "MAC.DAT"), "");
			File.WriteAllText(InFolder("centrala", "MAC.DAT"), "");
			Export("T", "N");
			Assert.Equal(s_mainSets.Select(n => n + ".MAC").OrderBy(n => n, StringComparer.Ordinal), Unpacked("MAIN.ZIP"));
			string[] stany = File.ReadAllText(InFolder("rozpakowane", "MAIN/Stany.MAC")).Split('\t');
			// Each .MAC file is separated by tabs. Four leading fields plus 15 name and type pairs
			// make 34 fields, which is why the values are taken from index 34.
			Assert.Equal(new[] { "1", "Stany", "15", "1", "IDPartii", "System.Int64", "Plu", "System.Int32" }, stany.Take(8));
			// Values after the 15 column names and types: a decimal with a dot, a quoted string, a date as y:M:d:H:m:s:ms.
			Assert.Equal(new[] { "7", "101", "2.500", "", "'szt'", "''", "2026:12:1:10:0:0:0" }, stany.Skip(34).Take(7));
			MoveToHeadOffice("MAIN.ZIP");
			Assert.Empty(Import("T", "N"));
			Assert.Equal(new object[] { Offset3 + 7, 2.5m, new DateTime(2026, 12, 1, 10, 0, 0) }, m_server.Row(m_hq, "select IDPartii, Stan, Wprowadzono from Stany"));
			// No Tran row with id Offset3 + 5 may remain in head office after the main import.
			Assert.Equal(0, m_server.Row(m_hq, "select count(*) from Tran where IDDokumentu = " + (Offset3 + 5))[0]);
		}

		[Fact]
		public void AnImportBeginsFromFilesAlreadyUnpackedAndShiftsASecondBatchOnlyBelowTheOffset()
		{
			// The zip component stays locked. The files are written straight into centrala/3, so
			// the import starts from files already unpacked and needs no archive.
			Chilkat.Zip.UnlockForTests(false);
			Unpack("3", "Informacje", m_server.Select(m_outlet, "select 3 as LokaluID, getdate() as Czas"));
			// Positions 1-3 of one document: no second batch, one of this outlet's, one already in another outlet's range.
			DataTable pozycje = m_server.Select(m_outlet, "select * from Pozycje");
			foreach (long partii2 in new[] { 5L, 40000000005L })
			{
				DataRow row = pozycje.Rows.Add(pozycje.Rows[0].ItemArray);
				// After the copy is added, Rows.Count gives the next position, so the two copies
				// get Pozycja 2 and 3.
				row["Pozycja"] = (short)pozycje.Rows.Count;
				row["Partii2ID"] = partii2;
			}
			Unpack("3", "Pozycje", pozycje);
			Assert.Empty(Import("T", "N"));
			// Partii2ID 0 stays 0, 5 is shifted to 30000000005, and 40000000005, which is already
			// above the offset, is kept unchanged.
			Assert.Equal(new[] { 0L, Offset3 + 5, 40000000005L },
				m_server.Select(m_hq, "select Partii2ID from Pozycje where DokumentuID = " + (Offset3 + 11) + " order by Pozycja").Rows.Cast<DataRow>().Select(r => (long)r[0]));
		}

		[Fact]
		public void PackageOfAnotherOutletIsRefusedSilentlyWhenMessageBoxesAreSwitchedOff()
		{
			// The config file in the working folder switches message boxes off and keeps the
			// import stopping on an error.
			File.WriteAllText(InFolder("centrala", "GastroExConfig.XML"),
				"<Konfiguracja><Ustawienia><CzyMessageBoxy>false</CzyMessageBoxy><CzyWychodziGdyBlad>true</CzyWychodziGdyBlad></Ustawienia></Konfiguracja>");
			// Folder 4 holds a package whose Informacje names outlet 3, while the import is run
			// for outlet 4.
			Unpack("4", "Informacje", m_server.Select(m_outlet, "select 3 as LokaluID, getdate() as Czas"));
			Unpack("4", "Stany", m_server.Select(m_outlet, "select * from Stany"));
			Assert.Empty(Import("T", "N", "4"));
			Assert.Equal(new[] { "Uruchomienie importu danych głównych z lokalu nr 4", "Dane z nieprawidłowym numerem lokalu 3" }, m_server.Log(m_hq));
			// With message boxes off, the refusal is written to the database log and to
			// gastroex4.log in the working folder.
			Assert.Contains("Próbujesz odczytywać dane pochodzące z lokalu nr 3 do lokalu nr 4", File.ReadAllText(InFolder("centrala", "gastroex4.log")));
			// Stany keeps only the row head office already had, and the refused file stays where
			// it was.
			Assert.Equal(new object[] { Offset3 + 9 }, m_server.Row(m_hq, "select IDPartii from Stany"));
			Assert.True(File.Exists(InFolder("centrala", "4/Stany.XML")));
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void AFailingTableStopsTheImportUnlessCzyWychodziGdyBladIsOff(bool stops)
		{
			// Without a config file the import is expected to stop on the first failing table.
			if (!stops)
				File.WriteAllText(InFolder("centrala", "GastroExConfig.XML"),
					"<Konfiguracja><Ustawienia><CzyMessageBoxy>false</CzyMessageBoxy><CzyWychodziGdyBlad>false</CzyWychodziGdyBlad></Ustawienia></Konfiguracja>");
			// Without IStany in head office, importing Stany fails with the server's
			// missing-procedure error.
			m_server.Execute(m_hq, "drop procedure dbo.IStany");
			Unpack("3", "Informacje", m_server.Select(m_outlet, "select 3 as LokaluID, getdate() as Czas"));
			Unpack("3", "Stany", m_server.Select(m_outlet, "select * from Stany"));
			Unpack("3", "Tran", m_server.Select(m_outlet, "select * from Tran"));
			List<string> shown = Import("T", "N");
			// When the import stops, Tran stays empty, so these expectations rely on Stany being
			// taken before Tran.
			object tran = m_server.Row(m_hq, "select count(*) from Tran where IDDokumentu = " + (Offset3 + 11))[0];
			if (stops)
			{
				Assert.Equal(2, shown.Count);
				Assert.Contains("Could not find stored procedure", shown[0]);
				// The second message names the file by the path the program builds itself, with
				// backslashes.
				Assert.Equal("Nie udało się przeczytać .\\3\\Stany.XML", shown[1]);
				Assert.Equal(0, tran);
				// When the import stops, the failed file stays for a later run.
				Assert.True(File.Exists(InFolder("centrala", "3/Stany.XML")));
			}
			else
			{
				Assert.Empty(shown);
				Assert.Equal(1, tran);
				// When the import goes on, the file that failed is removed as well.
				Assert.False(File.Exists(InFolder("centrala", "3/Stany.XML")));
			}
		}

		[Fact]
		public void AnUnreadableTableFileIsSkippedWhenCzyWychodziGdyBladIsOff()
		{
			File.WriteAllText(InFolder("centrala", "GastroExConfig.XML"),
				"<Konfiguracja><Ustawienia><CzyMessageBoxy>false</CzyMessageBoxy><CzyWychodziGdyBlad>false</CzyWychodziGdyBlad></Ustawienia></Konfiguracja>");
			Unpack("3", "Informacje", m_server.Select(m_outlet, "select 3 as LokaluID, getdate() as Czas"));
			Unpack("3", "Tran", m_server.Select(m_outlet, "select * from Tran"));
			// An opening tag alone is not readable XML, so this file fails to load; because
			// stopping on errors is switched off, Tran is still imported.
			File.WriteAllText(InFolder("centrala", "3/Stany.XML"), "<Stany>");
			Assert.Empty(Import("T", "N"));
			Assert.Equal(1, m_server.Row(m_hq, "select count(*) from Tran where IDDokumentu = " + (Offset3 + 11))[0]);
		}

		[Theory]
		[InlineData("ExportMagazyn", "T", "N")]
		[InlineData("ExportSzczegoly", "N", "T")]
		[InlineData("ListaTabelDoImportu", "T", "T")]
		public void AFailingProcedureIsShownAndEndsTheRun(string procedure, string main, string details)
		{
			// The names beginning with Export are the outlet's procedures and are dropped in the
			// outlet database; ListaTabelDoImportu is dropped in head office.
			bool export = procedure.StartsWith("Export");
			m_server.Execute(export ? m_outlet : m_hq, "drop procedure dbo." + procedure);
			List<string> shown = export ? Export(main, details) : Import(main, details);
			Assert.Contains("Could not find stored procedure", Assert.Single(shown));
			// No archive may be left in the folder of the run.
			Assert.Empty(Directory.GetFiles(InFolder(export ? "lokal" : "centrala", "."), "*.ZIP"));
		}

		/// <summary>
		/// The tenth argument, the main archive's name, is empty, which is why the second message
		/// ends with a space and no name.
		/// </summary>
		[Fact]
		public void AnArchiveThatIsNotWrittenIsReportedAsNotMade()
		{
			// Without an archive name the zip component writes nothing and answers false.
			Assert.Equal(new[] { "ZIP WRITE/CLOSE ERROR ", "Bład tworzenia Pliku " },
				Run("lokal", m_server.Server, "sa", GastroExServer.Password, m_outlet, "ZAPIS", "FULL", "3", "T", "N", "", "SZCZ.ZIP"));
		}

		[Fact]
		public void WithoutTheZipUnlockTheExportStopsAtTheUnlockMessageAndLeavesNoFiles()
		{
			Chilkat.Zip.UnlockForTests(false);
			// Two messages are expected: the unlock failure first, then the file-creation failure
			// that names MAIN.ZIP.
			Assert.Equal(new[] { "UNLOCK ZIP ERROR ", "Bład tworzenia Pliku MAIN.ZIP" }, Export("T", "N"));
			// No table files or archives may be left in lokal.
			Assert.Empty(Directory.GetFiles(InFolder("lokal", ".")).Select(Path.GetFileName).Where(n => n.EndsWith(".XML") || n.EndsWith(".ZIP")));
		}

		[Fact]
		public void AWrongPasswordStopsAtTheConnectionWithTheServersRefusal()
		{
			// zle is not the fixture's password, so the login is refused.
			List<string> shown = Run("lokal", m_server.Server, "sa", "zle", m_outlet, "ZAPIS", "FULL", "3", "T", "T", "MAIN.ZIP", "SZCZ.ZIP");
			Assert.Single(shown);
			Assert.Contains("Login failed for user 'sa'", shown[0]);
		}

		[Fact]
		public void TheConversionsTurnNullsAndOverflowsIntoEmptyValuesAndDatesIntoDottedText()
		{
			using (GASTROEX.Form1 form = new GASTROEX.Form1())
			{
				// Dates become text in the form yyyy.MM.dd HH:mm:ss.
				Assert.Equal("2024.03.07 09:05:01", form.KonwCha(new DateTime(2024, 3, 7, 9, 5, 1)));
				Assert.Equal("", form.KonwCha(DBNull.Value));
				// Each conversion turns DBNull, text that is not a number, and values out of range
				// into its type's zero: 70000 is above short's 32767 and 300 is above byte's 255.
				Assert.Equal(new object[] { 0.0, 0L, 0, (short)0, (byte)0, false },
					new object[] { form.KonwDec(DBNull.Value), form.KonwBig("x"), form.KonwInt(DBNull.Value), form.KonwSma(70000), form.KonwTin(300), form.KonwBit(DBNull.Value) });
				// KonwDec returns a double, so 2.5m comes back as 2.5 of type double, and the
				// array comparison checks every element's type as well.
				Assert.Equal(new object[] { 2.5, 30000000007L, (short)-2, (byte)255, true },
					new object[] { form.KonwDec(2.5m), form.KonwBig(30000000007L), form.KonwSma(-2), form.KonwTin(255), form.KonwBit(1) });
			}
		}
	}
}
