using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using AlleVan;
using Xunit;
using static BackendTests.TeltaLiaWindow;

namespace BackendTests
{
	/// <summary>
	/// The rules TeltaLia's jobs rest on: the status flags it reads from the server, the
	/// configuration dialog's checks, its configuration file and the batches of its query window.
	/// </summary>
	public class TeltaLiaRuleTests : IClassFixture<SqlServerStandIn>
	{
		private readonly SqlServerStandIn m_server;

		public TeltaLiaRuleTests(SqlServerStandIn server)
		{
			m_server = server;
		}

		private static object Call(object target, string method, params object[] args)
		{
			try { return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(target, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		/// <summary>
		/// SprawdzPrawaUzytkownika's flags: the login, its default database, the user in the
		/// database and its role; the set the configuration's closing check requires.
		/// </summary>
		[Fact]
		public void TheUserStatusFlagsFollowTheLoginItsDefaultDatabaseAndItsRoleInTheDatabase()
		{
			m_server.Execute("master", "create database flagi\nGO\nexec sp_addlogin 'bezbazy', 'x'\nGO\nexec sp_addlogin 'gosc', 'x', 'flagi'\nGO\nexec sp_addlogin 'wlasciciel', 'x', 'flagi'");
			m_server.Execute("flagi", "exec sp_grantdbaccess 'gosc'\nGO\nexec sp_grantdbaccess 'wlasciciel'\nGO\nexec sp_addrolemember 'db_owner', 'wlasciciel'");
			SqlConnection.ClearAllPools();
			const EnumVELMEFENStatus owner = EnumVELMEFENStatus.Login_exists | EnumVELMEFENStatus.User_default_db | EnumVELMEFENStatus.User_exists | EnumVELMEFENStatus.User_db_owner;
			using (TeltaLiaWindow window = new TeltaLiaWindow(m_server, "flagi"))
			using (SqlConnection connection = m_server.Open("master"))
			{
				Func<string, string, VELMEFENStatus> status = (user, database) => (VELMEFENStatus)Call(window.Main, "SprawdzPrawaUzytkownika", connection, user, database);
				VELMEFENStatus none = status("nikt", "flagi"), noDb = status("bezbazy", "flagi"), guest = status("gosc", "flagi"), full = status("wlasciciel", "flagi"), elsewhere = status("wlasciciel", "brak");
				Assert.True(none.IsSet(EnumVELMEFENStatus.DB_exists));
				Assert.False(none.IsSet(EnumVELMEFENStatus.Login_exists));
				Assert.True(noDb.IsSet(EnumVELMEFENStatus.Login_exists));
				Assert.False(noDb.IsSet(EnumVELMEFENStatus.User_default_db) || noDb.IsSet(EnumVELMEFENStatus.User_exists));
				// no user in the database: the connection is back in master, the default database (master) not kept
				status("bezbazy", "flagi");
				Assert.Equal(new[] { "master", "" }, new[] { connection.Database, TeltaLia.FrmMain.m_strUzytkownikBazaDomyslna });
				Assert.True(guest.IsSet(EnumVELMEFENStatus.Login_exists | EnumVELMEFENStatus.User_default_db | EnumVELMEFENStatus.User_exists | EnumVELMEFENStatus.User_public));
				Assert.False(guest.IsSet(owner));
				Assert.True(full.IsSet(owner | EnumVELMEFENStatus.DB_exists));
				Assert.False(elsewhere.IsSet(EnumVELMEFENStatus.DB_exists) || elsewhere.IsSet(EnumVELMEFENStatus.User_exists));
				Assert.True(elsewhere.IsSet(EnumVELMEFENStatus.Login_exists));
				// a revoke's result, taken away, leaves the login and the default database
				full.Del((VELMEFENStatus)Call(window.Main, "RevokeDBAccess", connection, "wlasciciel", "flagi"));
				Assert.True(full.IsSet(EnumVELMEFENStatus.Login_exists | EnumVELMEFENStatus.User_default_db | EnumVELMEFENStatus.DB_exists));
				Assert.False(full.IsSet(EnumVELMEFENStatus.User_exists) || full.IsSet(EnumVELMEFENStatus.User_db_owner));
				Assert.Equal(0, m_server.Select("flagi", "exec sp_helpuser").Rows.Cast<System.Data.DataRow>().Count(r => (string)r[0] == "wlasciciel"));
			}
		}

		/// <summary>
		/// The configuration dialog stays open while a field is missing or the user cannot be set
		/// up, and saves nothing until it is set up.
		/// </summary>
		[Fact]
		public void KonfiguracjaStaysOpenUntilItsFieldsAreRightAndTheUserIsSetUp()
		{
			m_server.Execute("master", "create database bramka\nGO\nexec sp_addlogin 'odzwierny', 'Dobre1'");
			SqlConnection.ClearAllPools();
			using (TeltaLiaWindow window = new TeltaLiaWindow(m_server, "bramka"))
			{
				string file = Path.Combine(Application.StartupPath, "GSzefSQL.cfg");
				int tries = 0;
				List<bool> stillOpen = new List<bool>();
				Action<Form> step = null;
				// each try is posted after the last, so that the dialog has taken the last OK (closed or not)
				step = form =>
				{
					if (tries > 0) stillOpen.Add(form.DialogResult == DialogResult.None);
					if (form.DialogResult != DialogResult.None) return;
					if (tries == 3) { Press(form, "btnAnuluj"); return; }
					Tick(form, tries == 0 ? "rbUzytkownikNowy" : "rbUzytkownikIstnieje");
					Type(form, "tbNowyNazwa", "odzwierny2");
					Type(form, "tbNowyHaslo", "Jedno1");
					Type(form, "tbNowyHasloPotwierdzenie", "Drugie1");
					Type(form, "tbIstniejacyNazwa", "odzwierny");
					Type(form, "tbIstniejacyHaslo", tries == 1 ? "Zle" : "Dobre1");
					if (tries++ == 2) Assert.False(File.Exists(file));
					Press(form, "btnOK");
					form.BeginInvoke(step, form);
				};
				List<string> shown = window.Click("btnKonfiguracja", step);
				Assert.Equal(new[] { true, true, false }, stillOpen);
				Assert.Equal("Niezgodne hasła", shown[0]);
				Assert.Equal(0, m_server.Select("master", "exec sp_helplogins 'odzwierny2'").Rows.Count);
				Assert.True(File.Exists(file));
				Assert.Equal("odzwierny", TeltaLia.FrmMain.m_strUzytkownik);
			}
		}

		/// <summary>
		/// The settings file holds the profile, server, logins and database DES-encrypted; another
		/// profile refuses it and keeps its own defaults (its own profile reads it: the Konfiguracja job).
		/// </summary>
		[Fact]
		public void TheConfigurationFileIsEncryptedAndReadOnlyByItsOwnProfile()
		{
			string gszef = Path.Combine(Application.StartupPath, "GSzefSQL.cfg"), chart = Path.Combine(Application.StartupPath, "ChartSQL.cfg");
			using (TeltaLiaWindow window = new TeltaLiaWindow(m_server, "delivery", "kelner", "Tajne ĄĘ"))
			{
				Call(window.Main, "ZapiszKonfiguracje");
				byte[] saved = File.ReadAllBytes(gszef);
				Assert.DoesNotContain("kelner", Encoding.Unicode.GetString(saved));
				Assert.DoesNotContain("kelner", Encoding.UTF8.GetString(saved));
				File.WriteAllBytes(chart, saved);
				using (TeltaLiaWindow other = new TeltaLiaWindow("/CHARTSQL"))
				{
					Assert.Equal(new[] { string.Format(VELMEFENStrings.GetString(158), ERodzajBazy.GSzefSQL, ERodzajBazy.ChartSQL) }, other.Started);
					Assert.Equal(VELMEFENConfig.GetConfig(ERodzajBazy.ChartSQL).DomyslnySerwer, TeltaLia.FrmMain.m_strSerwer);
				}
			}
		}

		/// <summary>The query window's batches: the text between lines that are only GO, in any case.</summary>
		[Fact]
		public void TheQueryTextIsSplitIntoBatchesAtLinesThatAreOnlyGo()
		{
			using (TeltaLia.FrmQueryByHand form = new TeltaLia.FrmQueryByHand())
			{
				Func<string, string[]> split = text => (string[])Call(form, "RozbijZapytania", (object)text.Split('\n'));
				string nl = Environment.NewLine;
				Assert.Equal(new[] { "create table t (a int)" + nl, "insert into t values (1)" + nl + "select * from t" + nl }, split("create table t (a int)\n  go \ninsert into t values (1)\nselect * from t"));
				Assert.Equal(new[] { "select 'GO'" + nl + "GOTO koniec" + nl + "-- GO" + nl }, split("select 'GO'\nGOTO koniec\n-- GO"));
				Assert.Equal(new[] { "select 1" + nl }, split("select 1\nGO\n"));
				Assert.Empty(split(""));
			}
		}

		/// <summary>The database lists of the configuration and restore forms: user databases only, none on a new server.</summary>
		[Fact]
		public void TheDatabaseListHoldsTheUserDatabasesAndIsEmptyOnANewServer()
		{
			using (SqlServerStandIn fresh = new SqlServerStandIn())
				Assert.Empty(TeltaLia.FrmMain.CzytajListeBaz(fresh.Server, "sa", SqlServerStandIn.Password));
			m_server.Execute("master", "create database lista");
			string[] names = TeltaLia.FrmMain.CzytajListeBaz(m_server.Server, "sa", SqlServerStandIn.Password);
			Assert.Contains("lista", names);
			Assert.DoesNotContain("master", names);
			Assert.DoesNotContain(null, names);
		}
	}
}
