/*
 * Drives TeltaLia's main-window jobs end to end against one SQL Server process shared through the
 * class fixture. Each test makes databases, logins and folders with unique names and opens a
 * TeltaLiaWindow pointed at the server. It then clicks a button, fills the forms that open through
 * callbacks and checks the message boxes and the server's state. Helpers read that state back
 * through sa queries: roles, a login's default database, database files and existence. Host maps
 * the server's Windows paths to files under its data folder so tests can check the files it wrote.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static BackendTests.TeltaLiaWindow;

namespace BackendTests
{
	/// <summary>
	/// TeltaLia's server and archive jobs run from its main window against the stand-in, as a
	/// user runs them: the button clicked, its forms filled in, its questions answered.
	/// </summary>
	public class TeltaLiaJobTests : IClassFixture<SqlServerStandIn>
	{
		/// <summary>
		/// Static because xUnit makes a new class instance for each test, while names must stay
		/// unique in the one shared server.
		/// </summary>
		private static int s_names;
		private readonly SqlServerStandIn m_server;

		public TeltaLiaJobTests(SqlServerStandIn server)
		{
			m_server = server;
		}

		/// <summary>A name no other test uses (databases, logins, folders).</summary>
		private static string Name(string stem) => stem + Interlocked.Increment(ref s_names);

		/// <summary>A database made as TeltaLia makes it, with a table and a row, its files in C:\folder\.</summary>
		private void CreateDatabase(string database, string folder)
		{
			// Two batches split at GO: xp_cmdshell makes the folder on the server's side, then
			// create database places its files there. For example, database konf1 with folder
			// konf1 gets C:\konf1\konf1.mdf and C:\konf1\konf1.ldf.
			m_server.Execute("master", $"exec xp_cmdshell 'mkdir \"C:\\{folder}\"'\nGO\ncreate database [{database}] on (name = [{database}_Data], filename = 'C:\\{folder}\\{database}.mdf') log on (name = [{database}_Log], filename = 'C:\\{folder}\\{database}.ldf')");
			// The known row gives restore and attach tests a value to read back.
			m_server.Execute(database, "create table Towary (Id int not null primary key, Nazwa nvarchar(50) not null)\nGO\ninsert into Towary values (1, N'Żurek')");
			// Drops idle pooled sa sessions left in the new database before TeltaLia works on it.
			SqlConnection.ClearAllPools();
		}

		/// <summary>The user's roles in a database (sp_helpuser), "" for none.</summary>
		private string[] Roles(string database, string user)
		{
			// Column 1 of sp_helpuser is the role name, sorted for comparison. A user with no role
			// but access is listed as public. For a name that is not a user in the database
			// sp_helpuser raises an error, which becomes an empty array.
			try { return m_server.Select(database, $"exec sp_helpuser '{user}'").Rows.Cast<DataRow>().Select(r => Convert.ToString(r[1])).OrderBy(r => r).ToArray(); }
			catch (SqlException) { return new string[0]; }
		}

		/// <summary>The database the login lands in when it logs in (its default database).</summary>
		private string LandsIn(string user, string password)
		{
			// No catalog is named, so after Open, Database holds the login's default database.
			// Pooling is off so the session ends on dispose.
			using (SqlConnection connection = new SqlConnection($"data source={m_server.Server};user id={user};password={password};pooling=false"))
			{
				connection.Open();
				return connection.Database;
			}
		}

		/// <summary>The database's files as sp_helpdb lists them.</summary>
		private IEnumerable<string> Files(string database)
		{
			// With a database name, sp_helpdb returns two result sets; the second lists the files.
			// Their filename values are trimmed of padding.
			DataSet help = new DataSet();
			using (SqlConnection connection = m_server.Open("master"))
				new SqlDataAdapter($"exec sp_helpdb '{database}'", connection).Fill(help);
			return help.Tables[1].Rows.Cast<DataRow>().Select(r => ((string)r["filename"]).Trim());
		}

		private bool Exists(string database) => m_server.Select("master", $"select name from master..sysdatabases where name = '{database}'").Rows.Count == 1;

		/// <summary>
		/// Drops the drive prefix and turns backslashes into slashes under
		/// Data/drives/&lt;letter&gt;; for example C:\Dane3\x.mdf becomes
		/// Data/drives/C/Dane3/x.mdf.
		/// </summary>
		private string Host(string windowsPath) => Path.Combine(m_server.Data, "drives", windowsPath.Substring(0, 1), windowsPath.Substring(3).Replace('\\', '/'));

		[Fact]
		public void KonfiguracjaCreatesANewUserWhoOwnsTheDatabaseAndTheNextStartReadsTheSettings()
		{
			string database = Name("konf"), user = Name("kasjer");
			CreateDatabase(database, database);
			// The window starts on another database name, so only the form's chkNazwaBazy and
			// cbNazwaBazy choice can give the user this database.
			using (TeltaLiaWindow window = new TeltaLiaWindow(m_server, "delivery"))
			{
				List<string> shown = window.Click("btnKonfiguracja", form =>
				{
					Tick(form, "rbUzytkownikNowy");
					Type(form, "tbNowyNazwa", user);
					Type(form, "tbNowyHaslo", "Tajne1");
					Type(form, "tbNowyHasloPotwierdzenie", "Tajne1");
					Tick(form, "chkNazwaBazy");
					Type(form, "cbNazwaBazy", database);
					Press(form, "btnOK");
				});
				Assert.Equal(new[] { AlleVan.VELMEFENStrings.GetString(147), AlleVan.VELMEFENStrings.GetString(148) }, shown);
				// The new login must own the database and have it as its default.
				Assert.Equal(new[] { "db_owner" }, Roles(database, user));
				Assert.Equal(database, LandsIn(user, "Tajne1"));
				// The static settings are blanked after closing, so the next window can only get
				// them back by reading what TeltaLia saved.
				window.Main.Close();
				TeltaLia.FrmMain.m_strSerwer = TeltaLia.FrmMain.m_strUzytkownik = TeltaLia.FrmMain.m_strNazwaBazy = "";
				using (new TeltaLiaWindow())
				{
					Assert.Equal(m_server.Server, TeltaLia.FrmMain.m_strSerwer);
					Assert.Equal(SqlServerStandIn.Password, TeltaLia.FrmMain.m_strSAPWD);
					Assert.Equal(user, TeltaLia.FrmMain.m_strUzytkownik);
					Assert.Equal("Tajne1", TeltaLia.FrmMain.m_strUzytkownikPWD);
					Assert.Equal(database, TeltaLia.FrmMain.m_strNazwaBazy);
				}
			}
		}

		[Fact]
		public void UtworzBazeCreatesTheFolderTheDatabaseWithItsFilesAndOptionsTheLogTableAndTheUser()
		{
			// taken is a plain file on the host, so no folder of that name can be made; folder is
			// the valid target.
			string database = Name("nowa"), user = Name("kelner"), folder = @"C:\" + Name("Dane") + @"\", taken = @"C:\" + Name("Plik");
			// The host folder for drive C must exist before the file can be written into it.
			Directory.CreateDirectory(Host(@"C:\"));
			File.WriteAllText(Host(taken), "");
			using (TeltaLiaWindow window = new TeltaLiaWindow(m_server, database))
			{
				// One callback serves both forms: the server configuration form gets a new user.
				// Any other form gets btnKatalog (its browser is answered by Browse), a database
				// name and a collation.
				Action<Form> forms = form =>
				{
					if (form is TeltaLia.FrmKonfiguracjaSerwera)
					{
						Tick(form, "rbUzytkownikNowy");
						Type(form, "tbNowyNazwa", user);
						Type(form, "tbNowyHaslo", "Tajne1");
						Type(form, "tbNowyHasloPotwierdzenie", "Tajne1");
						Press(form, "btnOK");
					}
					else
					{
						Press(form, "btnKatalog");
						Tick(form, "chbNazwaBazy");
						Type(form, "tbNazwaBazy", database);
						// The collation is picked, then unticked; the later check expects
						// Polish_CI_AS, the server's own collation, so an unticked box must leave
						// the choice unused.
						Tick(form, "chbCollation");
						Get<ComboBox>(form, "cbCollation").SelectedIndex = 1;
						Tick(form, "chbCollation", false);
						Press(form, "btnOk");
					}
				};
				// a folder that mkdir cannot make (a file has its name) stops before the database
				Assert.Contains(AlleVan.VELMEFENStrings.GetString(223) + Environment.NewLine + AlleVan.VELMEFENStrings.GetString(225), window.Click("btnInstalacja", Browse(taken + @"\", forms)));
				Assert.False(Exists(database));
				// The second run, with a folder that can be made, must go through to the end.
				List<string> shown = window.Click("btnInstalacja", Browse(folder, forms));
				Assert.Contains(AlleVan.VELMEFENStrings.GetString(234) + Environment.NewLine + AlleVan.VELMEFENStrings.GetString(235), shown);
				// The files are looked up on the host, inside the new folder and named after the
				// database.
				Assert.True(File.Exists(Host(folder + database + ".mdf")));
				Assert.True(File.Exists(Host(folder + database + ".ldf")));
				DataTable files = m_server.Select("master", $"exec sp_helpdb '{database}'");
				// databasepropertyex returns sql_variant values, hence the conversion for
				// auto-shrink.
				Assert.Equal("SIMPLE", m_server.Row("master", $"select databasepropertyex('{database}', 'Recovery')")[0]);
				Assert.Equal("Polish_CI_AS", m_server.Row("master", $"select databasepropertyex('{database}', 'Collation')")[0]);
				Assert.Equal(1, Convert.ToInt32(m_server.Row("master", $"select databasepropertyex('{database}', 'IsAutoShrink')")[0]));
				// The install log table is expected with six columns.
				Assert.Equal(6, m_server.Select(database, "select * from LogInstalacji").Columns.Count);
				Assert.Equal(new[] { "db_owner" }, Roles(database, user));
				Assert.Equal(database, LandsIn(user, "Tajne1"));
			}
		}

		[Fact]
		public void TestPolaczeniaShowsTheServerTheDatabaseItsFilesAndTheUser()
		{
			string database = Name("test"), user = Name("szef");
			CreateDatabase(database, database);
			// The third argument makes the database the login's default; the user is then given
			// access and db_owner.
			m_server.Execute("master", $"exec sp_addlogin '{user}', 'Tajne1', '{database}'");
			m_server.Execute(database, $"exec sp_grantdbaccess '{user}'\nGO\nexec sp_addrolemember 'db_owner', '{user}'");
			using (TeltaLiaWindow window = new TeltaLiaWindow(m_server, database, user, "Tajne1"))
			{
				TeltaLia.FrmStatusAplikacji status = null;
				// The status form is kept and closed inside the callback, so its properties can be
				// read after the click returns.
				window.Click("btnTest", form =>
				{
					status = (TeltaLia.FrmStatusAplikacji)form;
					Press(form, "btnZamknij");
				});
				Assert.StartsWith("MS SQL SERVER 2000 ", status.SerwerWersja);
				Assert.Equal("Polish_CI_AS", status.SerwerCollation);
				// Database names are shown in single quotes.
				Assert.Equal("'" + database + "'", status.BazaNazwa);
				Assert.Equal("ONLINE", status.Status);
				// Logical names follow CreateDatabase's _Data and _Log suffixes, in that order.
				Assert.Equal(new[] { database + "_Data", database + "_Log" }, status.PlikiBazy.Rows.Cast<TeltaLia.DSDBFiles.DBFilesRow>().Select(f => f.name));
				Assert.Equal(@"C:\" + database + @"\" + database + ".mdf", status.PlikiBazy[0].filename);
				Assert.Equal("'" + database + "'", status.UzytkownikBazaDomyslna);
				Assert.True(status.UzytkownikIstnieje);
				Assert.True(status.UzytkownikUprawnienia);
				// The version shown must be the TeltaLia assembly's.
				Assert.Equal(typeof(TeltaLia.FrmMain).Assembly.GetName().Version.ToString(), status.AplikacjaWersja);
			}
		}

		[Fact]
		public void KonfiguracjaSetsUpAnExistingUserWithoutReportingAFailure()
		{
			string database = Name("istn"), user = Name("barman");
			CreateDatabase(database, database);
			// The login exists but has no user in the database, and its default database is left
			// unset; Konfiguracja must add both.
			m_server.Execute("master", $"exec sp_addlogin '{user}', 'Tajne1'");
			using (TeltaLiaWindow window = new TeltaLiaWindow(m_server, database, user, "Tajne1"))
			{
				List<string> shown = window.Click("btnKonfiguracja", form => Press(form, "btnOK"));
				// Strings 152, 153 with the user name, then 148 from the successful setup.
				Assert.Equal(new[] { AlleVan.VELMEFENStrings.GetString(152), string.Format(AlleVan.VELMEFENStrings.GetString(153), user), AlleVan.VELMEFENStrings.GetString(148) }, shown);
				Assert.Equal(new[] { "db_owner" }, Roles(database, user));
				Assert.Equal(database, LandsIn(user, "Tajne1"));
			}
		}

		[Fact]
		public void ArchiwizacjaBacksUpToANameMadeFromThePatternInTheFolderChosen()
		{
			string database = Name("arch"), folder = @"C:\" + Name("Kopie") + @"\";
			CreateDatabase(database, database);
			// The target folder is made on the server's side first.
			m_server.Execute("master", $"exec xp_cmdshell 'mkdir \"{folder}\"'");
			using (TeltaLiaWindow window = new TeltaLiaWindow(m_server, database))
			{
				List<string> shown = window.Click("btnBackup", Browse(folder, form =>
				{
					Press(form, "btnPlikArchiwum");
					Type(form, "tbOpisArchiwum", "Przed inwentaryzacją");
					Press(form, "btnOK");
				}));
				Assert.Equal(new[] { AlleVan.VELMEFENStrings.GetString(432) }, shown);
				// Single fails unless exactly one file was written into the folder.
				string file = Directory.GetFiles(Host(folder)).Single();
				Assert.Matches(@"^GastroSQL_\d{14}\.bak$", Path.GetFileName(file));
				// restore headeronly lists the sets in the file: exactly one, from this database,
				// with the typed description.
				DataTable sets = m_server.Select("master", $"restore headeronly from disk = '{folder}{Path.GetFileName(file)}'");
				Assert.Equal(database, sets.Rows.Cast<DataRow>().Single()["DatabaseName"]);
				Assert.Equal("Przed inwentaryzacją", sets.Rows[0]["BackupDescription"]);
			}
		}

		[Fact]
		public void OdtworzArchiwumRestoresTheChosenSetUnderTheChosenNameAndFilesAndSetsUpTheUser()
		{
			string database = Name("zrodlo"), target = Name("odtw"), user = Name("kucharz"), file = @"C:\" + database + @"\kopia.bak";
			CreateDatabase(database, database);
			// Two sets go into one file: pierwsza with the original row, then druga after the
			// update. Picking row 0 must bring back the original value.
			m_server.Execute("master", $"backup database [{database}] to disk = '{file}' with name = 'pierwsza'");
			m_server.Execute(database, "update Towary set Nazwa = N'Barszcz'");
			m_server.Execute("master", $"backup database [{database}] to disk = '{file}' with name = 'druga'\nGO\nexec xp_cmdshell 'mkdir \"C:\\{target}\"'");
			SqlConnection.ClearAllPools();
			// The window points at another database name, so the form's name box decides where the
			// restore goes.
			using (TeltaLiaWindow window = new TeltaLiaWindow(m_server, "delivery", user, "Tajne1"))
			{
				List<string> shown = window.Click("btnRestore", Browse(file, form =>
				{
					Press(form, "btnPlikArchiwum");
					DataGrid sets = Get<DataGrid>(form, "dgArchiwa"), files = Get<DataGrid>(form, "dgPliki");
					// Both sets must be listed, and choosing set 0 must list its two files.
					Assert.Equal(2, Get<DataView>(form, "dvArchiwa").Count);
					sets.CurrentRowIndex = 0;
					Assert.Equal(2, Get<DataView>(form, "dvPliki").Count);
					Tick(form, "chkNazwaBazy");
					Type(form, "cbNazwaBazy", target);
					// The physical-name column is found through the grid's table style. The cells
					// are edited there so the restore moves the files into the new folder.
					int physical = Get<DataGridTableStyle>(form, "dgtsPliki").GridColumnStyles.IndexOf(Get<DataGridColumnStyle>(form, "dgtbcPhysicalName"));
					files[0, physical] = @"C:\" + target + @"\dane.mdf";
					files[1, physical] = @"C:\" + target + @"\log.ldf";
					Press(form, "btnOk");
				}));
				Assert.Equal(new[] { AlleVan.VELMEFENStrings.GetString(456) }, shown);
				Assert.Equal("Żurek", m_server.Row(target, "select Nazwa from Towary")[0]);
				Assert.Equal(new[] { @"C:\" + target + @"\dane.mdf", @"C:\" + target + @"\log.ldf" },
					Files(target));
				Assert.Equal(new[] { "db_owner" }, Roles(target, user));
				Assert.Equal(target, LandsIn(user, "Tajne1"));
			}
		}

		[Fact]
		public void OdtworzArchiwumOverAnotherDatabaseReplacesItOnceTheUserAgrees()
		{
			string source = Name("inna"), target = Name("cel"), file = $@"C:\{source}\kopia.bak";
			CreateDatabase(source, source);
			// target exists with a changed row, so reading Żurek afterwards shows it was replaced.
			CreateDatabase(target, target);
			m_server.Execute(target, "update Towary set Nazwa = N'Pierogi'");
			m_server.Execute("master", $"backup database [{source}] to disk = '{file}'");
			SqlConnection.ClearAllPools();
			using (TeltaLiaWindow window = new TeltaLiaWindow(m_server, target, Name("kelnerka"), "Tajne1"))
			{
				List<string> shown = window.Click("btnRestore", Browse(file, form =>
				{
					Press(form, "btnPlikArchiwum");
					DataGrid files = Get<DataGrid>(form, "dgPliki");
					int physical = Get<DataGridTableStyle>(form, "dgtsPliki").GridColumnStyles.IndexOf(Get<DataGridColumnStyle>(form, "dgtbcPhysicalName"));
					files[0, physical] = $@"C:\{target}\{target}.mdf";
					files[1, physical] = $@"C:\{target}\{target}.ldf";
					Press(form, "btnOk");
				}));
				// The overwrite question is strings 451, 452 and 453 joined by newlines with the
				// target name. The default Yes lets the restore go on, and 456 reports success.
				Assert.Equal(new[] { string.Format(AlleVan.VELMEFENStrings.GetString(451) + Environment.NewLine + AlleVan.VELMEFENStrings.GetString(452) + Environment.NewLine + AlleVan.VELMEFENStrings.GetString(453), target), AlleVan.VELMEFENStrings.GetString(456) }, shown);
				Assert.Equal("Żurek", m_server.Row(target, "select Nazwa from Towary")[0]);
			}
		}

		[Fact]
		public void PrzylaczBazeAttachesTheFilesChosenUnderTheNameGivenAndSetsUpTheUser()
		{
			string database = Name("odl"), target = Name("przyl"), user = Name("szatniarz");
			CreateDatabase(database, database);
			// Detaching leaves both files on disk for the attach job to pick up.
			m_server.Execute("master", $"exec sp_detach_db '{database}'");
			using (TeltaLiaWindow window = new TeltaLiaWindow(m_server, "delivery", user, "Tajne1"))
			{
				// Each btnDodaj press opens the server browser once, and added picks the next
				// path, so the three presses add an empty path, the .mdf and the .ldf in that
				// order.
				string[] files = { "", $@"C:\{database}\{database}.mdf", $@"C:\{database}\{database}.ldf" };
				int added = 0;
				List<string> shown = window.Click("btnAttach", form =>
				{
					if (form is TeltaLia.FrmPrzegladajSerwer)
					{
						Type(form, "tbPlik", files[added++]);
						Press(form, "btnOK");
						return;
					}
					Press(form, "btnDodaj");
					Press(form, "btnDodaj");
					Press(form, "btnDodaj");
					Tick(form, "chkNazwaBazy");
					Type(form, "tbNazwaBazy", target);
					Press(form, "btnOK");
				});
				Assert.Equal(new[] { AlleVan.VELMEFENStrings.GetString(135) }, shown);
				Assert.Equal("Żurek", m_server.Row(target, "select Nazwa from Towary")[0]);
				Assert.Equal(new[] { "db_owner" }, Roles(target, user));
			}
		}

		[Fact]
		public void OdlaczBazeDetachesAfterConfirmationAndLeavesTheFiles()
		{
			string database = Name("odlacz");
			CreateDatabase(database, database);
			using (TeltaLiaWindow window = new TeltaLiaWindow(m_server, database))
			{
				// The database must leave sysdatabases while its .mdf stays on disk.
				Assert.Equal(new[] { string.Format(AlleVan.VELMEFENStrings.GetString(425), database) }, window.Click("btnDetach", form => Press(form, "btnOK")));
				Assert.False(Exists(database));
				Assert.True(File.Exists(Host($@"C:\{database}\{database}.mdf")));
			}
		}

		[Fact]
		public void UsunBazeDropsTheDatabaseOnlyAfterConfirmation()
		{
			string database = Name("usun");
			CreateDatabase(database, database);
			using (TeltaLiaWindow window = new TeltaLiaWindow(m_server, database))
			{
				// Cancelling shows no message and keeps the database; only OK drops it and reports
				// 417 with its name.
				Assert.Empty(window.Click("btnUsunBaze", form => Press(form, "btnAnuluj")));
				Assert.True(Exists(database));
				Assert.Equal(new[] { string.Format(AlleVan.VELMEFENStrings.GetString(417), database) }, window.Click("btnUsunBaze", form => Press(form, "btnOK")));
				Assert.False(Exists(database));
			}
		}

		[Fact]
		public void OdbierzDostepRemovesTheUserFromTheDatabase()
		{
			string database = Name("odbierz"), user = Name("praktykant");
			CreateDatabase(database, database);
			m_server.Execute("master", $"exec sp_addlogin '{user}', 'Tajne1'");
			// Access without a role: sp_helpuser would list public. Once the user is removed it
			// raises an error, and Roles returns an empty array.
			m_server.Execute(database, $"exec sp_grantdbaccess '{user}'");
			using (TeltaLiaWindow window = new TeltaLiaWindow(m_server, database, user, "Tajne1"))
			{
				Assert.Equal(new[] { string.Format(AlleVan.VELMEFENStrings.GetString(468), user, database) }, window.Click("btnRevokeAccess"));
				Assert.Empty(Roles(database, user));
			}
		}

		[Fact]
		public void ZakonczProcesyEndsTheOtherSessionsOnTheDatabase()
		{
			string database = Name("proc");
			CreateDatabase(database, database);
			// Pooling is off so each connection is its own server session, and a killed one fails
			// on its next command.
			using (SqlConnection other = new SqlConnection($"data source={m_server.Server};user id=sa;password={SqlServerStandIn.Password};initial catalog={database};pooling=false"))
			using (SqlConnection elsewhere = new SqlConnection($"data source={m_server.Server};user id=sa;password={SqlServerStandIn.Password};initial catalog=master;pooling=false"))
			using (TeltaLiaWindow window = new TeltaLiaWindow(m_server, database))
			{
				other.Open();
				elsewhere.Open();
				Assert.Equal(new[] { string.Format(AlleVan.VELMEFENStrings.GetString(461), database) }, window.Click("btnKillProc"));
				// The session in the database must have been ended, while the one in master still
				// answers.
				Assert.ThrowsAny<Exception>(() => new SqlCommand("select count(*) from Towary", other).ExecuteScalar());
				Assert.Equal(1, new SqlCommand("select 1", elsewhere).ExecuteScalar());
			}
		}

		[Fact]
		public void ObetnijLogTruncatesAndShrinksTheLogAfterTheQuestion()
		{
			string database = Name("log");
			CreateDatabase(database, database);
			using (TeltaLiaWindow window = new TeltaLiaWindow(m_server, database))
			{
				// The question 526 is answered Yes by default and 531 follows. The log file must
				// then hold 530 with the database name.
				Assert.Equal(new[] { AlleVan.VELMEFENStrings.GetString(526), AlleVan.VELMEFENStrings.GetString(531) }, window.Click("btnTruncateLog"));
				Assert.Contains(string.Format(AlleVan.VELMEFENStrings.GetString(530), database), window.LogFile);
			}
		}

		[Fact]
		public void ArchiwizacjaToAFileThatExistsAppendsOrOverwritesAsAnswered()
		{
			string database = Name("nadpisz"), file = $@"C:\{database}\kopia.bak";
			CreateDatabase(database, database);
			// The file already holds one backup set.
			m_server.Execute("master", $"backup database [{database}] to disk = '{file}'");
			using (TeltaLiaWindow window = new TeltaLiaWindow(m_server, database))
			{
				Action<Form> chosen = form =>
				{
					Type(form, "tbPlikArchiwum", file);
					Press(form, "btnOK");
				};
				string question = AlleVan.VELMEFENStrings.GetString(439);
				// Answering No to question 439 appends, giving two sets. The default Yes on the
				// second run overwrites, leaving one.
				Assert.Contains(question, window.Click("btnBackup", chosen, text => text == question ? DialogResult.No : DialogResult.Yes));
				Assert.Equal(2, m_server.Select("master", $"restore headeronly from disk = '{file}'").Rows.Count);
				Assert.Contains(question, window.Click("btnBackup", chosen));
				Assert.Equal(1, m_server.Select("master", $"restore headeronly from disk = '{file}'").Rows.Count);
			}
		}

		[Fact]
		public void ArchiwizacjaCompressesOnlyWithTheZipComponentUnlocked()
		{
			// The backup path lies under the server's data folder on the host; zip is the same
			// path ending in .zip.
			string database = Name("zip"), file = Path.Combine(m_server.Data, database + ".bak"), zip = Path.ChangeExtension(file, "zip");
			CreateDatabase(database, database);
			using (TeltaLiaWindow window = new TeltaLiaWindow(m_server, database))
			{
				Action<Form> compressed = form =>
				{
					Type(form, "tbPlikArchiwum", file);
					Tick(form, "chkKompresuj");
					Tick(form, "chkUsunPlik");
					Press(form, "btnOK");
				};
				// While the zip component is locked the job reports 1911 with the zip path, keeps
				// the .bak and writes no zip.
				Assert.Contains(string.Format(AlleVan.VELMEFENStrings.GetString(1911), zip), window.Click("btnBackup", compressed));
				Assert.True(File.Exists(file));
				Assert.False(File.Exists(zip));
				File.Delete(file);
				// Reset in finally so other tests see the component locked again.
				Chilkat.Zip.UnlockForTests(true);
				try { Assert.Equal(new[] { AlleVan.VELMEFENStrings.GetString(432) }, window.Click("btnBackup", compressed)); }
				finally { Chilkat.Zip.UnlockForTests(false); }
				// With chkUsunPlik ticked the .bak is removed once zipped.
				Assert.False(File.Exists(file));
				// Read as ASCII to check the zip local-file header signature and that the entry
				// name is stored in it.
				string zipped = System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(zip));
				Assert.StartsWith("PK\x03\x04", zipped);
				Assert.Contains(Path.GetFileName(file), zipped);
			}
		}

		[Fact]
		public void DowolneZapytaniaRunsTheBatchesShowsResultsInTabsKeepsHistoryAndExportsXml()
		{
			string database = Name("zapyt"), xml = Path.Combine(m_server.Data, database + ".xml");
			CreateDatabase(database, database);
			using (TeltaLiaWindow window = new TeltaLiaWindow(m_server, database))
			{
				DataSet first = null, second = null;
				string recalled = null;
				List<string> shown = window.Click("btnQueryByHand", form =>
				{
					// Any form other than the query form is answered with its button captioned
					// Save, ampersands ignored.
					if (!(form is TeltaLia.FrmQueryByHand))
					{
						Press(Find<Button>(form, b => b.Text.Replace("&", "") == "Save"));
						return;
					}
					// Two batches split at GO: the insert, then a count that must return 2 with
					// CreateDatabase's row.
					Type(form, "tbQuery", "insert into Towary values (2, N'Bigos')\r\nGO\r\nselect count(*) as Ile from Towary");
					Press(form, "btnExecute");
					first = (DataSet)Get<DataGrid>(form, "dataGrid1").DataSource;
					// btnNewResult opens another result tab, so the second grid is found inside
					// the selected tab.
					Press(form, "btnNewResult");
					Type(form, "tbQuery", "select Nazwa from Towary order by Id");
					Press(form, "btnExecute");
					second = (DataSet)Find<DataGrid>(Get<TabControl>(form, "tcZakladki").SelectedTab, g => true).DataSource;
					// btnPrev recalls a query from the history; the check expects the first
					// query's count batch followed by a newline.
					Press(form, "btnPrev");
					recalled = Get<TextBox>(form, "tbQuery").Text;
					// Setting FileName first makes btnZapisz export to the known path.
					Get<SaveFileDialog>(form, "saveFileDialog").FileName = xml;
					Press(form, "btnZapisz");
					form.Close();
				});
				// String 1717 is shown once for each run.
				Assert.Equal(new[] { AlleVan.VELMEFENStrings.GetString(1717), AlleVan.VELMEFENStrings.GetString(1717) }, shown);
				Assert.Equal(2, first.Tables[0].Rows[0]["Ile"]);
				Assert.Equal(new[] { "Żurek", "Bigos" }, second.Tables[0].Rows.Cast<DataRow>().Select(r => r[0]));
				Assert.Equal("select count(*) as Ile from Towary" + Environment.NewLine, recalled);
				DataSet exported = new DataSet();
				exported.ReadXml(xml);
				// The export holds the second result, ordered by Id, so row 1 is the inserted
				// Bigos.
				Assert.Equal("Bigos", exported.Tables[0].Rows[1]["Nazwa"]);
			}
		}

		[Fact]
		public void ProfilIsSavedAndReadOnTheNextStartAfterKoniec()
		{
			using (TeltaLiaWindow window = new TeltaLiaWindow())
			{
				window.Click("btnProfil", form =>
				{
					// Choosing ChartSQL must enable btnAktualizujProgram.
					Get<ListBox>(form, "lbProfile").SelectedItem = "ChartSQL";
					Press(form, "btnOk");
				});
				Assert.True(Get<Button>(window.Main, "btnAktualizujProgram").Enabled);
				// btnKoniec must hide the window and save the profile. The next window must read
				// it into m_Config and show it in the status bar.
				window.Click("btnKoniec");
				Assert.False(window.Main.Visible);
				using (TeltaLiaWindow next = new TeltaLiaWindow())
				{
					Assert.Equal(AlleVan.ERodzajBazy.ChartSQL, Get<AlleVan.VELMEFENConfig>(next.Main, "m_Config").RodzajBazy);
					Assert.Equal("A: ChartSQL", Get<StatusBarPanel>(next.Main, "sbpProfil").Text);
				}
			}
		}

		[Fact]
		public void WybierzJezykRedrawsTheCaptionsAndKeepsTheChoice()
		{
			using (TeltaLiaWindow window = new TeltaLiaWindow())
			{
				window.Click("btnJezyk", form =>
				{
					ListBox languages = Get<ListBox>(form, "lbJezyki");
					// The English entry is found by either caption prefix, whichever language the
					// list is shown in.
					languages.SelectedItem = languages.Items.Cast<string>().Single(l => l.StartsWith("English") || l.StartsWith("Angielski"));
					Press(form, "btnOk");
				});
				Assert.Equal("Configuration", Get<Button>(window.Main, "btnKonfiguracja").Text);
				// The choice is kept as the language file's name in VELMEFENLang.cfg beside the
				// program.
				Assert.Equal("VELMEFENStrEn.lng", File.ReadAllText(Path.Combine(Application.StartupPath, "VELMEFENLang.cfg")).Trim());
			}
		}
	}
}
