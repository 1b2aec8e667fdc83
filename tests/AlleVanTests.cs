/*
 * Calls a library's classes directly from tests. The constructor creates a new temporary folder
 * for each test and makes it the current folder, so relative file names such as scripts.ini and
 * the .lng files are written and read there. Dispose removes that folder afterwards. Most tests
 * load one shared model file through Model() and find its parts with the DSObiektySzukaj
 * functions. The window test reads private grids through reflection and takes their rows from the
 * binding's currency managers. Static event handlers, the thread culture and the zip unlock flag
 * are process state, so each test that changes them sets them back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlleVan;
using CNNET;
using Xunit;

namespace BackendTests
{
	/// <summary>
	/// AlleVan as a library for other programs: the model viewer, the model look-ups, scripts.ini,
	/// the type-change check, the product settings, the text table, the licence reader and Szyfry.
	/// </summary>
	public class AlleVanTests : IDisposable
	{
		/// <summary>
		/// xUnit creates a new class instance for every test, so each test gets its own randomly
		/// named folder and no two tests share a file.
		/// </summary>
		private readonly string m_dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
		/// <summary>
		/// Saved so that Dispose can restore it. Relative names resolve against the temporary
		/// folder only while that folder is the current one.
		/// </summary>
		private readonly string m_oldDir = Environment.CurrentDirectory;

		public AlleVanTests()
		{
			Environment.CurrentDirectory = m_dir;
		}

		public void Dispose()
		{
			// The old folder is made current again before the delete, because Windows cannot
			// remove a folder that is still a process's current folder.
			Environment.CurrentDirectory = m_oldDir;
			Directory.Delete(m_dir, true);
		}

		/// <summary>tests/AlleVanModel.xml: tables Towary (1) and Kontrahenci (2); fn_Cena (IF), vTowary (V, uses fn_Cena), pCennik (P) and trTowary (TR), both using vTowary.</summary>
		private static DSObiekty Model()
		{
			DSObiekty model = new DSObiekty();
			// IgnoreSchema reads only into the tables and columns that the typed DSObiekty already
			// defines, and drops data that does not fit them. The path goes up one level from the
			// test assembly's folder and then into tests.
			model.ReadXml(Path.Combine(Path.GetDirectoryName(typeof(AlleVanTests).Assembly.Location), "..", "tests", "AlleVanModel.xml"), XmlReadMode.IgnoreSchema);
			return model;
		}

		// ---------------------------------------------------------------- FrmPodgladObiektow

		private static T Control<T>(FrmPodgladObiektow okno, string name)
		{
			// Reads a private instance field by name. A wrong name makes GetField return null, so
			// the call throws a NullReferenceException; a wrong T throws an InvalidCastException.
			return (T)typeof(FrmPodgladObiektow).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(okno);
		}

		/// <summary>What one of the window's grids shows in the given column, row by row.</summary>
		private static string[] Shown(FrmPodgladObiektow okno, string grid, string column = "Nazwa")
		{
			// The rows come from the grid's CurrencyManager for its exact DataSource and
			// DataMember pair. So a detail grid reports only the child rows of its master grid's
			// current row, not the whole underlying table.
			DataGrid dg = Control<DataGrid>(okno, grid);
			CurrencyManager cm = (CurrencyManager)dg.BindingContext[dg.DataSource, dg.DataMember];
			return cm.List.Cast<DataRowView>().Select(r => r[column].ToString()).ToArray();
		}

		[Fact]
		public void ThePreviewShowsTheModelsTablesWithTheirPartsAndEachObjectWithWhatItDependsOn()
		{
			FrmPodgladObiektow okno = new FrmPodgladObiektow();
			try
			{
				// The expectations up to the tab change describe the first table, Towary, because
				// every master grid starts on row 0 and each detail grid follows that row.
				okno.Show(Model());
				Assert.True(okno.Visible);

				Assert.Equal(new[] { "Towary", "Kontrahenci" }, Shown(okno, "dgTabele"));
				Assert.Equal(new[] { "ID", "Nazwa", "Cena", "Kontrahent_ID" }, Shown(okno, "dgKolumny"));
				Assert.Equal(new[] { "FK_Towary_Kontrahenci" }, Shown(okno, "dgKluczeObce"));
				Assert.Equal(new[] { "CK_Towary_Cena" }, Shown(okno, "dgCheckConstr"));
				Assert.Equal(new[] { "PK_Towary" }, Shown(okno, "dgIndeksy"));
				Assert.Equal(new[] { "DF_Towary_Cena" }, Shown(okno, "dgDefaultConstr", "Nazwa_New"));

				Assert.Equal(new[] { "fn_Cena" }, Shown(okno, "dgFunkcje"));
				// fn_Cena depends on nothing in the model, so its dependency grid is expected to
				// be empty.
				Assert.Empty(Shown(okno, "dgFunkcjePowiazania"));
				Assert.Equal(new[] { "vTowary" }, Shown(okno, "dgWidoki"));
				Assert.Equal(new[] { "fn_Cena" }, Shown(okno, "dgWidokiPowiazane", "ZalezyOd"));
				Assert.Equal(new[] { "pCennik" }, Shown(okno, "dgProcedury"));
				Assert.Equal(new[] { "vTowary" }, Shown(okno, "dgProceduryPowiazane", "ZalezyOd"));
				Assert.Equal(new[] { "trTowary" }, Shown(okno, "dgTriggery"));
				Assert.Equal(new[] { "vTowary" }, Shown(okno, "dgTriggeryPowiazania", "ZalezyOd"));

				// Opening the Tabele tab and choosing the second table shows that table's parts.
				Control<TabControl>(okno, "tcZakladki").SelectedTab = Control<TabPage>(okno, "tpTabele");
				// DoEvents lets the window process the messages from the tab change before the
				// current row is moved.
				Application.DoEvents();
				// Row index 1 is Kontrahenci, the second table, whose ID_Tabeli is 2.
				Control<DataGrid>(okno, "dgTabele").CurrentRowIndex = 1;
				Assert.Equal(new[] { "ID", "Nazwa" }, Shown(okno, "dgKolumny"));
				Assert.Equal(new[] { "PK_Kontrahenci" }, Shown(okno, "dgIndeksy"));
				// The one foreign key belongs to Towary. Kontrahenci, the table it refers to, is
				// expected to list none of its own.
				Assert.Empty(Shown(okno, "dgKluczeObce"));
			}
			finally
			{
				// Close and Dispose run in finally, so a failed assertion does not leave the form
				// open for later tests on the same thread.
				okno.Close();
				okno.Dispose();
			}
		}

		// ---------------------------------------------------------------- DSObiektySzukaj

		[Fact]
		public void LookUpsFindTheModelsPartsByNameInAnyCaseAndPadding()
		{
			DSObiekty model = Model();

			// Names are expected to match after trimming and ignoring case: " towary " finds
			// Towary, whose ID_Tabeli is 1.
			Assert.Equal(1, DSObiektySzukaj.ZnajdzTabele(model, " towary ").ID_Tabeli);
			Assert.Equal("Cena", DSObiektySzukaj.ZnajdzKolumne(model, "TOWARY", "cena").Nazwa);
			// A column is looked up only within the named table. Kontrahenci has no Cena, so the
			// result is null.
			Assert.Null(DSObiektySzukaj.ZnajdzKolumne(model, "Kontrahenci", "Cena"));
			// This look-up takes the table's ID (2 for Kontrahenci) instead of its name.
			Assert.Equal("PK_Kontrahenci", DSObiektySzukaj.ZnajdzIndeks(model, 2, "pk_kontrahenci").Nazwa);
			Assert.Equal("DF_Towary_Cena", DSObiektySzukaj.ZnajdzDefaultConstrDlaKolumny(model, "Towary", "CENA").Nazwa_New);
			// The foreign key's column Kontrahent_ID is expected to report RefNazwa ID, the column
			// it refers to in Kontrahenci.
			Assert.Equal("ID", DSObiektySzukaj.ZnajdzKolumneKluczaObcego(model, 1, "fk_towary_kontrahenci", "KONTRAHENT_ID").RefNazwa);
			// FN, IF and TF are one kind: the model's inline function fn_Cena is found as FN.
			Assert.Equal("fn_Cena", DSObiektySzukaj.ZnajdzObiekt(model, "FN", "FN_CENA").Nazwa);
			// Kind P does not match the function fn_Cena, even though the name is given exactly.
			Assert.Null(DSObiektySzukaj.ZnajdzObiekt(model, "P", "fn_Cena"));
		}

		[Fact]
		public void DependenciesOnAnObjectComeOnceEachUntilAllAreUsed()
		{
			// TeltaLia's creation loop marks each dependency used and asks again until none is left.
			DSObiekty model = Model();
			List<string> found = new List<string>();
			DSObiekty.PowiazaniaRow pk;
			// The found.Count < 10 limit ends the loop if the same row keeps coming back, so the
			// test fails on the comparison below instead of hanging. The kind "v" and the name
			// "VTOWARY" are given in a different case from the model, and both are still expected
			// to match.
			while ((pk = DSObiektySzukaj.ZnajdzPowiazanieDo(model, "v", "VTOWARY")) != null && found.Count < 10)
			{
				found.Add(pk.Nazwa);
				// Setting CzyUzyto is what makes the next call return a different dependency;
				// without it the first row would come back every time.
				pk.CzyUzyto = true;
			}
			Assert.Equal(new[] { "trTowary", "pCennik" }, found);
		}

		// ---------------------------------------------------------------- VELMEFENScriptsINI

		[Fact]
		public void ScriptsIniKeepsTheScriptsEncryptedAndGivesThemBack()
		{
			DSSkrypty zapis = new DSSkrypty();
			// The first script holds Polish letters, a CRLF line break and a GO line, so the round
			// trip also checks the text encoding and the line breaks.
			string[][] skrypty = { new[] { "Ceny", "UPDATE Towary SET Nazwa = N'Zażółć' WHERE Cena > 0\r\nGO\r\n" }, new[] { "Widok", "DROP VIEW dbo.vTowary" } };
			foreach (string[] s in skrypty)
			{
				DSSkrypty.SkryptyRow row = zapis.Skrypty.NewSkryptyRow();
				row.Nazwa = s[0];
				row.Tresc = s[1];
				zapis.Skrypty.AddSkryptyRow(row);
			}
			string err = "";
			// err is passed by ref, and the assertion shows it as the failure message if writing
			// fails.
			Assert.True(VELMEFENScriptsINI.ZapiszScriptsINI(zapis, ref err), err);

			// The table name Skrypty must not appear in the bytes read either as UTF-16 or as
			// UTF-8, which shows the file is not the data set's plain XML.
			byte[] plik = File.ReadAllBytes("scripts.ini");
			Assert.DoesNotContain("Skrypty", Encoding.Unicode.GetString(plik));
			Assert.DoesNotContain("Skrypty", Encoding.UTF8.GetString(plik));

			DSSkrypty odczyt = new DSSkrypty();
			// A row added before reading must be gone afterwards, which shows that reading
			// replaces the table's rows instead of appending to them.
			DSSkrypty.SkryptyRow stary = odczyt.Skrypty.NewSkryptyRow();
			stary.Nazwa = "stary";
			odczyt.Skrypty.AddSkryptyRow(stary);
			Assert.True(VELMEFENScriptsINI.CzytajScriptsINI(odczyt, ref err), err);
			// The rows are expected back in the order they were written, with both columns
			// unchanged.
			Assert.Equal(skrypty, odczyt.Skrypty.Cast<DSSkrypty.SkryptyRow>().Select(r => new[] { r.Nazwa, r.Tresc }).ToArray());
		}

		[Fact]
		public void ScriptsIniThatIsMissingOrNotEncryptedIsNotRead()
		{
			string err = "";
			// The new temporary folder has no scripts.ini, so the read fails and err stays empty.
			Assert.False(VELMEFENScriptsINI.CzytajScriptsINI(new DSSkrypty(), ref err));
			Assert.Equal("", err);

			// A plain XML file that is not encrypted is refused, and this time err gets a text.
			File.WriteAllText("scripts.ini", "<DSSkrypty><Skrypty><Nazwa>a</Nazwa></Skrypty></DSSkrypty>");
			Assert.False(VELMEFENScriptsINI.CzytajScriptsINI(new DSSkrypty(), ref err));
			Assert.NotEqual("", err);
		}

		// ---------------------------------------------------------------- VELMEFENCheckConversions

		[Fact]
		public void AColumnsTypeChangeIsCheckedFromItsModelRow()
		{
			DSObiekty model = Model();
			DSObiekty.KolumnyRow nazwa = DSObiektySzukaj.ZnajdzKolumne(model, "Towary", "Nazwa");
			List<string> log = new List<string>();
			MessageEvent zapisz = (s, e) => log.Add(e.Message);
			// LogMessageEvent is static, so the handler is removed in finally; otherwise later
			// tests would keep adding messages to this list.
			VELMEFENCheckConversions.LogMessageEvent += zapisz;
			try
			{
				// The server has varchar(60); the model's varchar(50) would cut it.
				nazwa.Typ_Old = "varchar";
				// Typ_Old and Precyzja_Old describe the server's column, and the row's current
				// type is the target. Going from varchar(60) to the model's varchar(50) shortens
				// the column, so the change is refused with exactly one message.
				nazwa.Precyzja_Old = 60;
				Assert.False(VELMEFENCheckConversions.CheckTypeConversionPossible(nazwa));
				Assert.Equal(new[] { "Nie można niejawnie skrocic zakresu typu z varchar(60) do varchar(50)." }, log);

				// From 40 characters to the model's 50 the column only grows, so the same row is
				// now allowed.
				nazwa.Precyzja_Old = 40;
				Assert.True(VELMEFENCheckConversions.CheckTypeConversionPossible(nazwa));

				// Two rows: the first row's new type against the second row's new type.
				DSObiekty.KolumnyRow kontrahent = DSObiektySzukaj.ZnajdzKolumne(model, "Kontrahenci", "Nazwa");
				// The same pair is checked in both directions. A check that ignored which row is
				// the source would get one of these two results wrong.
				Assert.True(VELMEFENCheckConversions.CheckTypeConversionPossible(nazwa, kontrahent));
				Assert.False(VELMEFENCheckConversions.CheckTypeConversionPossible(kontrahent, nazwa));
			}
			finally
			{
				VELMEFENCheckConversions.LogMessageEvent -= zapisz;
			}
		}

		/// <summary>
		/// Decimal targets need enough digits before the point. int needs 10, so decimal(12,2)
		/// leaves 10 and passes while decimal(11,2) leaves 9 and fails. smallint needs 5, so
		/// numeric(7,2) passes and numeric(6,2) fails. bigint needs 19, so decimal(18,0) fails.
		/// Between decimals both the scale and the integer digits must not drop: (10,2) to (12,4)
		/// keeps 8 and passes, (10,2) to (10,4) leaves 6 and fails, and (10,2) to (11,1) lowers the
		/// scale. " Int " against "BIGINT " shows that type names are trimmed and compared in any
		/// case.
		/// </summary>
		[Theory]
		[InlineData(" Int ", 0, 0, "BIGINT ", 0, 0, true)]
		[InlineData("bigint", 0, 0, "int", 0, 0, false)]
		[InlineData("int", 0, 0, "decimal", 12, 2, true)]
		[InlineData("int", 0, 0, "decimal", 11, 2, false)]
		[InlineData("smallint", 0, 0, "numeric", 7, 2, true)]
		[InlineData("smallint", 0, 0, "numeric", 6, 2, false)]
		[InlineData("tinyint", 0, 0, "decimal", 3, 0, true)]
		[InlineData("tinyint", 0, 0, "decimal", 4, 2, false)]
		[InlineData("bigint", 0, 0, "decimal", 38, 0, true)]
		[InlineData("bigint", 0, 0, "decimal", 18, 0, false)]
		[InlineData("bit", 0, 0, "decimal", 1, 0, true)]
		[InlineData("decimal", 10, 2, "numeric", 12, 4, true)]
		[InlineData("decimal", 10, 2, "decimal", 10, 4, false)]
		[InlineData("numeric", 10, 2, "decimal", 11, 1, false)]
		[InlineData("money", 19, 4, "decimal", 38, 4, true)]
		[InlineData("money", 19, 4, "decimal", 38, 2, false)]
		[InlineData("smallmoney", 10, 4, "decimal", 10, 4, true)]
		[InlineData("smallmoney", 10, 4, "decimal", 9, 4, false)]
		[InlineData("real", 24, 0, "float", 53, 0, true)]
		[InlineData("float", 53, 0, "real", 24, 0, false)]
		[InlineData("smalldatetime", 0, 0, "datetime", 0, 0, true)]
		[InlineData("datetime", 0, 0, "smalldatetime", 0, 0, false)]
		[InlineData("char", 10, 0, "nvarchar", 10, 0, true)]
		[InlineData("nvarchar", 50, 0, "varchar", 40, 0, false)]
		[InlineData("varchar", 8000, 0, "text", 0, 0, true)]
		[InlineData("text", 0, 0, "varchar", 8000, 0, false)]
		[InlineData("binary", 10, 0, "varbinary", 20, 0, true)]
		[InlineData("varbinary", 20, 0, "binary", 10, 0, false)]
		[InlineData("image", 16, 0, "varbinary", 8000, 0, false)]
		[InlineData("uniqueidentifier", 16, 0, "char", 36, 0, false)]
		public void TypeChangesThatKeepTheDataAreAllowedAndOthersRefusedWithOneReason(string typOld, int precOld, int skalaOld, string typNew, int precNew, int skalaNew, bool allowed)
		{
			int reasons = 0;
			MessageEvent zapisz = (s, e) => reasons++;
			VELMEFENCheckConversions.LogMessageEvent += zapisz;
			try
			{
				// Each refused change is expected to report exactly one reason, and each allowed
				// change none; the handler counts them.
				Assert.Equal(allowed, VELMEFENCheckConversions.CheckTypeConversionPossible(typOld, precOld, skalaOld, typNew, precNew, skalaNew));
				Assert.Equal(allowed ? 0 : 1, reasons);
			}
			finally
			{
				VELMEFENCheckConversions.LogMessageEvent -= zapisz;
			}
		}

		// ---------------------------------------------------------------- VELMEFENConfig

		[Fact]
		public void EachProductKindGetsItsOwnSettings()
		{
			// Every kind listed is expected to get a config that reports that kind and whose file
			// name is the enum value's name followed by .cfg.
			foreach (ERodzajBazy rodzaj in new[] { ERodzajBazy.GSzefSQL, ERodzajBazy.ChartSQL, ERodzajBazy.ChartnetSQL, ERodzajBazy.KantorSQL, ERodzajBazy.DrararaSQL, ERodzajBazy.SupportSQL })
			{
				VELMEFENConfig config = VELMEFENConfig.GetConfig(rodzaj);
				Assert.Equal(rodzaj, config.RodzajBazy);
				Assert.Equal(rodzaj + ".cfg", config.PlikKonfiguracji);
			}
		}

		// ---------------------------------------------------------------- VELMEFENStrings

		[Fact]
		public void TextsAreReadFromAUtf16LanguageFileByTheirIds()
		{
			// The first line is a language name and gives no text. The line x=... has no numeric
			// id and is passed over without ending the read, since 90003 after it is still found.
			// Only the first = separates id from text, so 90002 keeps the text a=b.
			File.WriteAllText("Test.lng", "Polski\r\n90001=Zażółć {0}\r\n90002=a=b\r\nx=zły klucz\r\n90003=dalej\r\n", Encoding.Unicode);
			// Czytaj is given a full path but is expected to return just the name of the file it
			// read.
			Assert.Equal("Test.lng", VELMEFENStrings.Czytaj(Path.Combine(m_dir, "Test.lng")));
			Assert.Equal("Zażółć {0}", VELMEFENStrings.GetString(90001));
			Assert.Equal("a=b", VELMEFENStrings.GetString(90002));
			Assert.Equal("dalej", VELMEFENStrings.GetString(90003));
			// An id that is not in the file gives an empty string, not null or an exception.
			Assert.Equal("", VELMEFENStrings.GetString(90004));

			// Another language read later replaces the texts it has.
			File.WriteAllText("Test2.lng", "English\r\n90001=Other {0}\r\n", Encoding.Unicode);
			VELMEFENStrings.Czytaj(Path.Combine(m_dir, "Test2.lng"));
			Assert.Equal("Other {0}", VELMEFENStrings.GetString(90001));
		}

		[Fact]
		public void AMissingLanguageFileFallsBackToTheBaseFileInTheCurrentFolder()
		{
			// PlikPodstawowy is written into the current folder, which is the temporary folder.
			// Asking for a file that does not exist is then expected to read this base file and
			// return its name.
			File.WriteAllText(VELMEFENStrings.PlikPodstawowy, "Polski\r\n90010=z pliku podstawowego\r\n", Encoding.Unicode);
			Assert.Equal(VELMEFENStrings.PlikPodstawowy, VELMEFENStrings.Czytaj(Path.Combine(m_dir, "Brak.lng")));
			Assert.Equal("z pliku podstawowego", VELMEFENStrings.GetString(90010));
		}

		// ---------------------------------------------------------------- CzytnikLicencji

		[Theory]
		[InlineData("")]
		[InlineData("to nie jest licencja")]
		[InlineData("1\r\n2\r\n3\r\n4\r\n5\r\n6\r\n7\r\n8\r\n9\r\n10\r\n11\r\nto nie jest licencja\r\n13\r\n")]
		public void BytesThatAreNoLicenceGiveNoLicenceNumberAndNoUpgradeDate(string tresc)
		{
			// Three inputs are used: empty bytes, one line of text, and 13 lines whose twelfth
			// line is not a licence. All three must leave the licence number at 0 and both dates
			// at the same initial value.
			CzytnikLicencji czytnik = new CzytnikLicencji();
			czytnik.CzytajLicencje(Encoding.ASCII.GetBytes(tresc));
			Assert.Equal(0, czytnik.m_dNumerLicencji);
			Assert.Equal(new DateTime(2001, 1, 1), czytnik.m_dtUpgrade);
			Assert.Equal(new DateTime(2001, 1, 1), czytnik.m_dtWazna);
		}

		// ---------------------------------------------------------------- Szyfry

		[Theory]
		[InlineData("pl-PL")]
		[InlineData("de-DE")]
		public void MacBytesGiveBackTheTablesWithTheirTypesValuesAndNulls(string culture)
		{
			// The data covers a string with quotes and Polish letters, an int, a long above
			// Int32.MaxValue, a decimal with a fraction, a date with milliseconds and a bool. The
			// second row is all nulls except an empty string, the third row holds negative values,
			// and Puste has a column but no rows.
			DataSet ds = new DataSet();
			DataTable towary = ds.Tables.Add("Towary");
			towary.Columns.Add("Nazwa", typeof(string));
			towary.Columns.Add("Ilosc", typeof(int));
			towary.Columns.Add("Kod", typeof(long));
			towary.Columns.Add("Cena", typeof(decimal));
			towary.Columns.Add("Data", typeof(DateTime));
			towary.Columns.Add("Aktywny", typeof(bool));
			towary.Rows.Add("Zażółć 'gęślą'", 5, 30000000042L, 1234.56m, new DateTime(2024, 2, 29, 13, 45, 7, 123), true);
			towary.Rows.Add("", DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);
			towary.Rows.Add("jaźń", -1, -2L, -0.5m, new DateTime(2001, 1, 1), false);
			ds.Tables.Add("Puste").Columns.Add("ID", typeof(int));

			// Written and read where the decimal separator is a comma, as at the outlets (de-DE: and the group separator a dot).
			CultureInfo kultura = Thread.CurrentThread.CurrentCulture;
			// Both cultures use a comma as the decimal separator, so a format that followed the
			// thread culture would show up here.
			Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
			try
			{
				byte[] mac = null;
				// KonwDataSetByte2 fills mac and is expected to return its length.
				Assert.Equal(Szyfry.KonwDataSetByte2(ref ds, ref mac), mac.Length);
				// The decimal appears with a dot between tabs, so the written text does not follow
				// the thread culture.
				Assert.Contains("\t1234.56\t", Encoding.UTF8.GetString(mac));

				DataSet odczyt = null;
				Assert.True(Szyfry.KonwByteDataSet(ref mac, ref odczyt));
				// Reading back must restore the table order, every column's name and type, every
				// value including DBNull, and an empty table.
				Assert.Equal(new[] { "Towary", "Puste" }, odczyt.Tables.Cast<DataTable>().Select(t => t.TableName));
				Assert.Equal(towary.Columns.Cast<DataColumn>().Select(c => c.ColumnName + " " + c.DataType),
					odczyt.Tables[0].Columns.Cast<DataColumn>().Select(c => c.ColumnName + " " + c.DataType));
				Assert.Equal(towary.Rows.Cast<DataRow>().Select(r => r.ItemArray), odczyt.Tables[0].Rows.Cast<DataRow>().Select(r => r.ItemArray));
				Assert.Equal(0, odczyt.Tables[1].Rows.Count);
			}
			finally
			{
				// The thread culture is restored in finally, because later tests may run on the
				// same thread.
				Thread.CurrentThread.CurrentCulture = kultura;
			}
		}

		[Fact]
		public void ZipAndUnzipWorkOnlyBehindTheUnlockCheck()
		{
			Szyfry szyfry = new Szyfry();
			byte[] dane = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("Towary\t12.50\tZażółć\t", 40)));
			byte[] w = (byte[])dane.Clone();
			// While the zip component is locked, ZIP returns false and leaves the bytes unchanged.
			Assert.False(szyfry.ZIP(ref w));
			Assert.Equal(dane, w);

			// UnlockForTests sets static state of the zip component, so it is switched off again
			// in finally.
			Chilkat.Zip.UnlockForTests(true);
			try
			{
				Assert.True(szyfry.ZIP(ref w));
				// Forty copies of the same text compress well, so the zipped result must be
				// shorter than the input.
				Assert.True(w.Length < dane.Length);
				Assert.True(szyfry.UNZIP(ref w));
				Assert.Equal(dane, w);
			}
			finally
			{
				Chilkat.Zip.UnlockForTests(false);
			}
		}

		[Fact]
		public void TextAndBytesEncryptedWithAKeyAreDecryptedWithTheSameKey()
		{
			Szyfry szyfry = new Szyfry();
			// Splitting on the colon gives the two default keys that the parameterless constructor
			// uses.
			string[] klucze = szyfry.KluczeOrg().Split(':');
			string tekst = "Zażółć gęślą jaźń";
			byte[] jawne = Encoding.UTF8.GetBytes(tekst);

			// "*" for both keys stands for the instance's own keys. The next two lines show this
			// by decrypting with those same keys, passed either to the constructor or directly to
			// odszyfruj.
			byte[] tajne = szyfry.szyfruj(tekst, "*", "*");
			Assert.NotEqual(jawne, tajne);
			Assert.Equal(tekst, new Szyfry(klucze[0], klucze[1]).odszyfruj(tajne, "*", "*"));
			Assert.Equal(tekst, new Szyfry().odszyfruj(tajne, klucze[0], klucze[1]));

			// The byte overloads must return the same UTF-8 bytes when both sides are given the
			// keys explicitly.
			Assert.Equal(jawne, new Szyfry().odszyfrujb(szyfry.szyfruj(jawne, klucze[0], klucze[1]), klucze[0], klucze[1]));
		}
	}
}
