/*
 * Creates a SQL Server database with its event log table, and upgrades an existing database to
 * match an object description loaded from XML. The upgrade button loads the XML into dsObiekty and
 * asks for server settings when the server or admin login is empty. It then connects to master,
 * confirms the database exists and hands off to Aktualizacja. Aktualizacja reads the log table to
 * decide whether anything changed, may take a backup, then runs its read, compare, drop, alter and
 * create steps in a fixed order between "started" and "finished" log events. Create_DB and
 * Aktualizacja share the flags in m_VELMEFENStatus and end with the same sequence of login,
 * access, role and default-database steps for m_strUzytkownik.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Security.Principal;
using AlleVan;

using Chilkat;

namespace TeltaLia
{
	public partial class FrmMain : Form
	{
		//------------------------------------------------------------------------
		// Metoda tworzenia bazy danych, +
		// logowania użytkownika, +
		// modyfikacji praw użytkownika
		//------------------------------------------------------------------------
		protected bool Create_DB(SqlConnection cnSerwer, string strKatalog, string strCollation)
		{
			// Creates the database, checks that master now lists it, sets its options, builds the
			// log table and sets up the configured user. Returns false only when the new name is
			// not found after CREATE. Errors from CREATE, ALTER or the later calls propagate to
			// the caller. strKatalog is joined straight to the name, so it must end with a path
			// separator: "D:\Data\" plus "Firma" gives "D:\Data\Firma.mdf" and
			// "D:\Data\Firma.ldf".
			SqlCommand cmdCreate = null;
			SqlCommand cmdAlter = null;
			SqlCommand cmdExists = null;
			SqlDataReader drExists = null;
			VELMEFENStatus statLocal = null;
			bool bExists = false;
			string strMessage = "";
			string strTitle = VELMEFENStrings.GetString(219);

			cmdCreate = new SqlCommand();
			cmdCreate.Connection = cnSerwer;
			// Allows 300 seconds instead of the default 30, since creating and sizing both 20MB
			// files can take longer.
			cmdCreate.CommandTimeout = 300;
			// Doubling ']' keeps a bracketed name as one identifier ("a]b" becomes "[a]]b]"), and
			// doubling quotes does the same inside the file path literals. strCollation is
			// inserted as given, so it must be a valid collation name. Both files start at 20MB
			// and grow in 5MB steps with no upper limit.
			cmdCreate.CommandText = "CREATE DATABASE [" + m_strNazwaBazy.Replace("]", "]]") + "]" + endl +
									" ON (" + endl +
										"NAME = [" + m_strNazwaBazy.Replace("]", "]]") + "_Data], " + endl +
										"FILENAME = '" + (strKatalog + m_strNazwaBazy).Replace("'", "''") + ".mdf', " + endl +
										"SIZE = 20MB, " + endl +
										"MAXSIZE = UNLIMITED, " + endl +
										"FILEGROWTH = 5MB )" + endl +
									"LOG ON ( " + endl +
										"NAME = [" + m_strNazwaBazy.Replace("]", "]]") + "_Log], " + endl +
										"FILENAME = '" + (strKatalog + m_strNazwaBazy).Replace("'", "''") + ".ldf', " + endl +
										"SIZE = 20MB, " + endl +
										"MAXSIZE = UNLIMITED, " + endl +
										"FILEGROWTH = 5MB ) " + endl +
										"COLLATE " + strCollation + " ";

			cmdAlter = new SqlCommand();
			cmdAlter.Connection = cnSerwer;
			// SIMPLE recovery lets the server reuse log space without log backups, AUTO_SHRINK
			// lets it shrink files, and AUTO_CLOSE OFF keeps the database open after the last
			// connection ends.
			cmdAlter.CommandText = "ALTER DATABASE [" + m_strNazwaBazy.Replace("]", "]]") + "]" + endl +
									"SET " + endl +
									"	RECOVERY SIMPLE, " + endl +
									"	AUTO_SHRINK ON, " + endl +
									"   AUTO_CLOSE OFF ";

			// Column 0 of sysdatabases is the database name, which the loop below compares.
			cmdExists = new SqlCommand("SELECT * FROM master..sysdatabases", cnSerwer);

			LogMessage(string.Format(VELMEFENStrings.GetString(239), m_strNazwaBazy, strKatalog));
			// Runs outside any try, so a failed CREATE leaves the status flags unchanged and goes
			// straight to the caller.
			cmdCreate.ExecuteNonQuery();
			LogMessage(VELMEFENStrings.GetString(179));

			try
			{
				drExists = cmdExists.ExecuteReader();
				while (drExists.Read())
				{
					// Case-insensitive match: a stored "firma" matches m_strNazwaBazy "FIRMA".
					// Only the server value is trimmed.
					if (drExists.GetString(0).Trim().ToUpper() == m_strNazwaBazy.ToUpper())
					{
						bExists = true;
						LogMessage(string.Format(VELMEFENStrings.GetString(180), m_strNazwaBazy));
						break;
					}
				}
			}
			finally
			{
				// The reader must be closed before the ALTER below runs on the same connection,
				// because the connection holds one open reader at a time.
				if (drExists != null && (! drExists.IsClosed))
					drExists.Close();
			}
			// If the database is not found, the method returns before any ALTER and before
			// DB_exists is set.
			if (bExists)
				LogMessage(string.Format(VELMEFENStrings.GetString(240), m_strNazwaBazy));
			else
				return false;

			LogMessage(string.Format(VELMEFENStrings.GetString(241), m_strNazwaBazy));
			cmdAlter.ExecuteNonQuery();
			LogMessage(string.Format(VELMEFENStrings.GetString(242), m_strNazwaBazy));

			strMessage = VELMEFENStrings.GetString(243) + endl 
						+ VELMEFENStrings.GetString(244);
			ScreenMessage(strMessage, strTitle, MessageBoxIcon.Asterisk);

			// DB_exists is set only after the options are applied, so callers see it only for a
			// configured database.
			m_VELMEFENStatus.Add(EnumVELMEFENStatus.DB_exists);

			LogMessage(string.Format(VELMEFENStrings.GetString(245), m_strNazwaBazy));
			// Moves the connection into the new database so the log table and user steps act
			// there. Create_LogTable also switches on its own.
			cnSerwer.ChangeDatabase(m_strNazwaBazy);
			LogMessage(VELMEFENStrings.GetString(246));

			Create_LogTable(cnSerwer);

			// Ustawienie użytkownika jako właściciela bazy i zap. domyślnej bazy danych
			if (m_strUzytkownik.Length != 0)
			{
				// Clears all five user flags first, so flags left over from another database
				// cannot skip a step. Each step below runs only if its flag is still unset after
				// SprawdzPrawaUzytkownika, and each non-null helper result is merged into the
				// status.
				statLocal = new VELMEFENStatus();
				statLocal.Add(EnumVELMEFENStatus.Login_exists |
				              EnumVELMEFENStatus.User_exists |
				              EnumVELMEFENStatus.User_db_owner |
				              EnumVELMEFENStatus.User_default_db |
				              EnumVELMEFENStatus.User_OK);
				m_VELMEFENStatus.Del(statLocal);

				statLocal = SprawdzPrawaUzytkownika(cnSerwer, m_strUzytkownik, m_strNazwaBazy);
				if (statLocal != null)
					m_VELMEFENStatus.Add(statLocal);

				if (! m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.Login_exists))
				{
					statLocal = AddLogin(cnSerwer, m_strUzytkownik, m_strUzytkownikPWD);
					if (statLocal != null)
						m_VELMEFENStatus.Add(statLocal);
				}

				// Revokes access for an existing user marked for dropping and removes the flags
				// returned. If that clears User_exists, the grant step below adds the user again.
				if (m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_exists) &&
					m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_dropuser))
				{
					statLocal = RevokeDBAccess(cnSerwer, m_strUzytkownik, m_strNazwaBazy);
					if (statLocal != null)
						m_VELMEFENStatus.Del(statLocal);
				}

				if (! m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_exists))
				{
					statLocal = GrantDBAccess(cnSerwer, m_strUzytkownik, m_strNazwaBazy);
					if (statLocal != null)
						m_VELMEFENStatus.Add(statLocal);
				}

				if (! m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_db_owner))
				{
					statLocal = AddUserToRoleMemberDBOwner(cnSerwer, m_strUzytkownik, m_strNazwaBazy);
					if (statLocal != null)
						m_VELMEFENStatus.Add(statLocal);
				}

				if (! m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_default_db))
				{
					statLocal = SetDefaultDB(cnSerwer, m_strUzytkownik, m_strNazwaBazy);
					if (statLocal != null)
						m_VELMEFENStatus.Add(statLocal);
				}
			}
			// Returns true even when a user helper returned null; only the existence check can
			// make this method fail softly.
			return true;
		}


		//------------------------------------------------------------------------=
		//Metoda tworzenia tabeli logu 
		//------------------------------------------------------------------------=
		protected void Create_LogTable(SqlConnection cnSerwer)
		{
			// Makes sure the log table in m_strNazwaBazy exists with exactly six columns. A table
			// with any other column count is dropped with all its rows and recreated empty. Every
			// failure is logged with its full text and rethrown wrapped.
			SqlCommand cmdCreateLogTable = null;
			SqlCommand cmdTableExists = null;
			SqlCommand cmdIloscPol = null;
			SqlCommand cmdDropLogTbl = null;
			Boolean bUtworzyctabele = false;
			string strMessage = "";

			cmdTableExists = new SqlCommand();
			cmdTableExists.Connection = cnSerwer;
			// xtype 'U' limits the match to user tables. The table is matched by name only, in any
			// schema.
			cmdTableExists.CommandText = "SELECT COUNT(*) " + endl +
											"FROM sysobjects " + endl +
											"WHERE xtype = N'U' " + endl +
											"	AND [name] = '" + c_strTabelaLogu + "'";
			cmdIloscPol = new SqlCommand();
			cmdIloscPol.Connection = cnSerwer;
			// Counts the columns of the log table. The 6 tested below must equal the number of
			// columns in the CREATE statement. Adding a column to one without changing the other
			// makes every call drop the table and lose its history.
			cmdIloscPol.CommandText = "SELECT COUNT(*) " + endl +
									"FROM syscolumns " + endl +
									"WHERE [id] = (SELECT [id] " + endl +
									"   FROM sysobjects " + endl +
									"   WHERE xtype = N'U'" + endl +
									"	   AND [name] = '" + c_strTabelaLogu + "' ) ";
			
			cmdDropLogTbl = new SqlCommand();
			cmdDropLogTbl.Connection = cnSerwer;
			cmdDropLogTbl.CommandText = "DROP TABLE [dbo].[" + c_strTabelaLogu + "] ";

			cmdCreateLogTable = new SqlCommand();
			cmdCreateLogTable.Connection = cnSerwer;
			// The identity IDZapisu grows with each insert, and Aktualizacja relies on this when
			// it takes MAX(IDZapisu) as the latest event. Czas defaults to the insert time. Wersja
			// is BIGINT and is read back with GetInt64.
			cmdCreateLogTable.CommandText = "CREATE TABLE [dbo].[" + c_strTabelaLogu + "] ( " + endl +
											"IDZapisu BIGINT IDENTITY(1, 1), " + endl +
											"Czas DATETIME NOT NULL DEFAULT GETDATE(), " + endl +
											"Wersja BIGINT NOT NULL, " + endl +
											"TypObiektu NVarChar(5) NOT NULL, " + endl +
											"Obiekt NVarchar(255) NOT NULL, " + endl +
											"Zdarzenie NVarchar(512) NOT NULL " + endl +
											")";
					

			try
			{
				// The checks query sysobjects of the current database, so the switch must come
				// first.
				cnSerwer.ChangeDatabase(m_strNazwaBazy);

				bUtworzyctabele = (Convert.ToInt32(cmdTableExists.ExecuteScalar()) == 0);

				// Logi istniejące mają niepoprawną strukturę 
				if (! bUtworzyctabele)
				{
					// Example: an existing table with 5 columns fails this test, is dropped, and
					// is recreated in the create branch below.
					if (Convert.ToInt32(cmdIloscPol.ExecuteScalar()) != 6)
					{
						LogMessage(VELMEFENStrings.GetString(247));
						cmdDropLogTbl.ExecuteNonQuery();
						LogMessage(VELMEFENStrings.GetString(248));
						bUtworzyctabele = true;
					}
				}

				if (bUtworzyctabele)
				{
					LogMessage(string.Format(VELMEFENStrings.GetString(249), c_strTabelaLogu));
					cmdCreateLogTable.ExecuteNonQuery();
					strMessage = VELMEFENStrings.GetString(250);
					LogMessage(strMessage);
					ShortScreenLineMessage(strMessage);
				}
				else
					LogMessage(VELMEFENStrings.GetString(251));
			}
			catch (Exception cltEx)
			{
				// The message is logged together with the full exception text before the wrapped
				// rethrow.
				strMessage = VELMEFENStrings.GetString(252);
				LogMessage(strMessage);
				LogMessage(VELMEFENStrings.GetString(123) + cltEx.ToString());
				// Any failure is wrapped in VELMEFENGeneralException, so callers handle it along with
				// the other expected errors.
				throw (new VELMEFENGeneralException(strMessage, cltEx));
			}
		}


		//------------------------------------------------------------------------
		// Procedury zdarzeń dla btnUpgrade.Click
		//------------------------------------------------------------------------
		private void btnUpgrade_Click(object sender, System.EventArgs e)
		{
			// Button handler for the full upgrade. Missing XML, an XML read failure, a cancelled
			// dialog, a failed connection or a missing database each stop the run with a message.
			// VELMEFENGeneralException shows its own message and the inner exception's message.
			// Other exceptions are logged with their full text. The finally block closes the
			// connection and disposes the dialog on every path.
			SqlConnection cnSerwer = null;
			FrmKonfiguracjaSerwera frmKonfiguracja = null;

			VELMEFENStatus statLokalny = null;
			string strMessage = "";
			string strTitle = VELMEFENStrings.GetString(253);
			string strWersjaXML = "";
			FileInfo fileInfoXML = null;

			// Funkcja robi pełny update klienta
			try
			{
				LogMessage(VELMEFENStrings.GetString(254));

				// Wczytanie XML z księgą rachunkową lub księgą podatkową
				fileInfoXML = new FileInfo(m_Config.XML);
				// The second XML is tried only when the first is missing. Its name is logged and
				// the file is read at the full path that was found.
				if (fileInfoXML.Exists)
					strWersjaXML = fileInfoXML.Name;
				else
				{
					if (m_Config.DrugiXML != "")
					{
						fileInfoXML = new FileInfo(m_Config.DrugiXML);
						if (fileInfoXML.Exists)
							strWersjaXML = fileInfoXML.Name;
					}
				}
				// An empty name means neither file exists. The message lists every path tried, and
				// the throw goes to the VELMEFENGeneralException handler below.
				if (strWersjaXML == "")
				{
					strMessage = VELMEFENStrings.GetString(255);
					if (m_Config.DrugiXML != "")
						strMessage += " " + string.Format(VELMEFENStrings.GetString(256), 
												m_Config.XML,
												m_Config.DrugiXML);
					else
						strMessage += " " + string.Format(VELMEFENStrings.GetString(257), 
												m_Config.XML);
					LogMessage(strMessage);
					throw (new VELMEFENGeneralException(strMessage, null));
				}
				
				try
				{
					LogMessage(string.Format(VELMEFENStrings.GetString(258), strWersjaXML));
					// Clearing first stops rows from an earlier run mixing with the new file.
					// IgnoreSchema reads the data into the dataset's existing schema and ignores
					// any inline schema. AcceptChanges marks the loaded rows as unchanged.
					dsObiekty.Clear();
					dsObiekty.ReadXml(fileInfoXML.FullName, System.Data.XmlReadMode.IgnoreSchema);
					dsObiekty.AcceptChanges();

					// Wersje[0] is the first version row. An XML file with no such row throws here
					// and is reported as a read failure by the catch below.
					strMessage = string.Format(VELMEFENStrings.GetString(259), dsObiekty.Wersje[0].Wersja);
					LogMessage(strMessage);
					ShortScreenLineMessage(strMessage);
				}
				catch (Exception lrdEx)
				{
					strMessage = string.Format(VELMEFENStrings.GetString(260), strWersjaXML);
					LogMessage(strMessage);
					LogMessage(VELMEFENStrings.GetString(123) + lrdEx.ToString());
					throw (new VELMEFENGeneralException(strMessage, lrdEx));
				}
				// The dialog opens only when the server name or admin login is empty. Cancelling
				// logs, shows a message and returns before any connection is made.
				if (m_strSerwer.Length == 0 || m_strSA.Length == 0)
				{
					frmKonfiguracja = new FrmKonfiguracjaSerwera();
					frmKonfiguracja.Closing += new CancelEventHandler(frmKonfiguracja_Closing);
					frmKonfiguracja.DomyslnaNazwaBazy = m_Config.DomyslnaBaza;
					frmKonfiguracja.Serwer = m_strSerwer;
					frmKonfiguracja.SA = m_strSA;
					frmKonfiguracja.SAPWD = m_strSAPWD;
					frmKonfiguracja.IstniejacyUzytkownik = m_strUzytkownik;
					frmKonfiguracja.IstniejacyHaslo = m_strUzytkownikPWD;
					frmKonfiguracja.NazwaBazy = m_strNazwaBazy;

					if (frmKonfiguracja.ShowDialog(true) != DialogResult.OK)
					{
						strMessage = VELMEFENStrings.GetString(231);
						LogMessage(strMessage);
						strMessage += endl +
										VELMEFENStrings.GetString(261);
						ScreenMessage(strMessage, strTitle, MessageBoxIcon.Asterisk);
						return;
					}
				}
  
				// Connects to master as the admin login. A null connection ends the run with a
				// message.
				cnSerwer = ConnectAs(m_strSerwer, m_strSA, m_strSAPWD, "master");
				m_VELMEFENStatus.Add(EnumVELMEFENStatus.SA_OK | EnumVELMEFENStatus.ServerFound);
				if (cnSerwer == null)
				{
					strMessage = VELMEFENStrings.GetString(232) + endl +
									VELMEFENStrings.GetString(261);
					ScreenMessage(strMessage, strTitle, MessageBoxIcon.Hand);
					return;
				}

				// Clears DB_exists so only the SprawdzBaze result below decides whether the
				// database is present.
				m_VELMEFENStatus.Del(EnumVELMEFENStatus.DB_exists);

				statLokalny = SprawdzBaze(cnSerwer, m_strNazwaBazy);
				if (statLokalny != null)
					m_VELMEFENStatus.Add(statLokalny);
				if (! m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.DB_exists))
				{
					strMessage = string.Format(VELMEFENStrings.GetString(262), m_strNazwaBazy);
					LogMessage(strMessage);

					strMessage += endl + VELMEFENStrings.GetString(125);
					ScreenMessage(strMessage, strTitle, MessageBoxIcon.Asterisk);
					return;
				}
  
				// The bool returned by Aktualizacja is not used here; Aktualizacja shows its own
				// messages for each outcome.
				if (m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.SA_OK) &&
					m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.ServerFound) &&
					m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.DB_exists))
					Aktualizacja(cnSerwer);
			}
			catch (VELMEFENGeneralException glcgeEx)
			{
				// Not logged here: the throws in this file log their message before throwing.
				strMessage = VELMEFENStrings.GetString(263) + endl
								+ VELMEFENStrings.GetString(264) + endl
								+ glcgeEx.Message + endl;
				if (glcgeEx.InnerException != null)
					strMessage += glcgeEx.InnerException.Message + endl;

				strMessage += VELMEFENStrings.GetString(125);

				ScreenMessage(strMessage, strTitle, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				strMessage = VELMEFENStrings.GetString(265) + endl
								+ VELMEFENStrings.GetString(264);
				LogMessage(strMessage);
				LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());

				ScreenMessage(strMessage + endl +
								VELMEFENStrings.GetString(123) + ex.Message + endl +
								VELMEFENStrings.GetString(125), strTitle, MessageBoxIcon.Hand);
			}
			finally
			{
				if (cnSerwer != null && cnSerwer.State != ConnectionState.Closed)
					cnSerwer.Close();
				if (frmKonfiguracja != null)
				{
					// Removing a new delegate instance works because removal matches on target and
					// method, not on the instance.
					frmKonfiguracja.Closing -= new CancelEventHandler(frmKonfiguracja_Closing);
					frmKonfiguracja.Dispose();
				} 
			}
			return;
		}


		//------------------------------------------------------------------------
		// Metoda robi aktualizację aplikacji
		//------------------------------------------------------------------------
		protected bool Aktualizacja(SqlConnection cnSerwer)
		{
			// Compares the log history with the XML version. Returns true without changes when
			// nothing was logged after the last finished install and the versions match. Returns
			// false when the version is refused or the backup fails. Otherwise it runs the full
			// upgrade. Exceptions from the steps propagate to the button handler.
			SqlCommand cmdMaxNrSeqLog = null;
			SqlCommand cmdMaxSeqNrDBInstalacja = null;
			SqlCommand cmdMaxSeqNrDBOdczyt = null;
			long liMaxNrSeqLog = -1;
			long liMaxNrSeqInstalacjaRoz = -1;
			long liMaxNrSeqLogRoz = -1;
			long liMaxSeqNrDBInstalacja = -1;
			long liMaxSeqNrDBOdczyt = -1;
			long liMaxNrSeqOdczytRoz = -1;
			SqlDataReader drMaxNrSeqLog = null;
			VELMEFENStatus statLocal = null;


			string strMessage = "";
			string strTitle = VELMEFENStrings.GetString(253);

			cmdMaxSeqNrDBInstalacja = new SqlCommand();
			cmdMaxSeqNrDBInstalacja.Connection = cnSerwer;
			// Reads the latest log row of any kind. An empty table returns no row, and both values
			// stay -1.
			cmdMaxSeqNrDBInstalacja.CommandText = "SELECT IDZapisu, Wersja " + endl +
											  "FROM [dbo].[" + c_strTabelaLogu + "] " + endl +
											  "WHERE IDZapisu = ( SELECT MAX(IDZapisu) FROM [dbo].[" + c_strTabelaLogu + "] )";

			// czy i kiedy jest ostatnie zdarzenie przeprowadzenia instalacji i jaka wersja jest ostatnio zainstalowania
			cmdMaxNrSeqLog = new SqlCommand();
			cmdMaxNrSeqLog.Connection = cnSerwer;
			// Reads the latest "installation finished" DB event. If there is none, no row comes
			// back and the values stay -1.
			cmdMaxNrSeqLog.CommandText = "SELECT ISNULL(IDZapisu, -1), Wersja " + endl +
										"FROM [dbo].[" + c_strTabelaLogu + "] " + endl +
										"WHERE TypObiektu = N'DB' " + endl +
										"	AND Zdarzenie = '" + c_strInstalacjaZakonczona + "' " + endl +
										"	AND IDZapisu = (SELECT MAX(IDZapisu) " + endl +
										"		FROM [dbo].[" + c_strTabelaLogu + "] " + endl +
										"		WHERE TypObiektu = N'DB' " + endl +
										"			AND Zdarzenie = '" + c_strInstalacjaZakonczona + "' ) ";

			// czy i kiedy jest ostatnie zdarzenie odczytania informacji o bazie danych
			cmdMaxSeqNrDBOdczyt = new SqlCommand();
			cmdMaxSeqNrDBOdczyt.Connection = cnSerwer;
			// Same query for the latest "database read" event.
			cmdMaxSeqNrDBOdczyt.CommandText = "SELECT ISNULL(IDZapisu, -1), Wersja " + endl +
										"FROM [dbo].[" + c_strTabelaLogu + "] " + endl +
										"WHERE TypObiektu = N'DB' " + endl +
										"	AND Zdarzenie = '" + c_strBazaOdczytana + "' " + endl +
										"	AND IDZapisu = (SELECT MAX(IDZapisu) " + endl +
										"		FROM [dbo].[" + c_strTabelaLogu + "] " + endl +
										"		WHERE TypObiektu = N'DB' " + endl +
										"			AND Zdarzenie = '" + c_strBazaOdczytana + "' ) ";

			// The log table must exist before the queries below read it.
			cnSerwer.ChangeDatabase(m_strNazwaBazy);
			Create_LogTable(cnSerwer);

			// A long's ToString has no leading zeros, so this default never equals
			// m_strWersjaInstalowana. The skip check below can pass only after a finished install
			// is found.
			m_strWersjaAktualna = "00000000000000";
			m_strWersjaInstalowana = dsObiekty.Wersje[0].Wersja.ToString();

			// For this database kind, XML versions below this threshold are refused before
			// anything is read or changed.
			if (m_Config.RodzajBazy == ERodzajBazy.GSzefSQL && dsObiekty.Wersje[0].Wersja < 20041116000000)
			{
				strMessage = string.Format(VELMEFENStrings.GetString(555), m_Config.RodzajBazy);
				LogMessage(strMessage);
				
				strMessage += endl + VELMEFENStrings.GetString(273);

				ScreenMessage(strMessage, strTitle, MessageBoxIcon.Hand);
				return false;
			}

			// Reset here and reported at the end: zero gives the plain success message, any other
			// value gives the message with the count.
			m_iTabelNieSkopiowano = 0;

			try
			{
				// LOGI
				drMaxNrSeqLog = cmdMaxSeqNrDBInstalacja.ExecuteReader();
				// Column 1 is Wersja, declared NOT NULL, so GetInt64 succeeds whenever column 0 is
				// not null.
				if (drMaxNrSeqLog.Read())
				{
					if (! drMaxNrSeqLog.IsDBNull(0))
					{
						liMaxSeqNrDBInstalacja = drMaxNrSeqLog.GetInt64(0);
						liMaxNrSeqInstalacjaRoz = drMaxNrSeqLog.GetInt64(1);
					}
				}
				drMaxNrSeqLog.Close();

				drMaxNrSeqLog = cmdMaxNrSeqLog.ExecuteReader();
				if (drMaxNrSeqLog.Read())
				{
					if (! drMaxNrSeqLog.IsDBNull(0))
					{
						liMaxNrSeqLog = drMaxNrSeqLog.GetInt64(0);
						liMaxNrSeqLogRoz = drMaxNrSeqLog.GetInt64(1);
						if (liMaxNrSeqLogRoz != -1)
							m_strWersjaAktualna = liMaxNrSeqLogRoz.ToString();
					}
				}
				drMaxNrSeqLog.Close();

				// INSTALACJA
				drMaxNrSeqLog = cmdMaxSeqNrDBOdczyt.ExecuteReader();
				if (drMaxNrSeqLog.Read())
				{
					if (! drMaxNrSeqLog.IsDBNull(0))
					{
						liMaxSeqNrDBOdczyt = drMaxNrSeqLog.GetInt64(0);
						liMaxNrSeqOdczytRoz = drMaxNrSeqLog.GetInt64(1);
					}
				}

			}
			finally
			{
				// Each reader is closed before the next command runs on the connection; this
				// closes the last one, or any one left open by an exception.
				if (drMaxNrSeqLog != null && (! drMaxNrSeqLog.IsClosed))
					drMaxNrSeqLog.Close();
			}

			if (liMaxNrSeqOdczytRoz != -1)
			{
				strMessage = string.Format(VELMEFENStrings.GetString(266), liMaxNrSeqOdczytRoz);
				LogMessage(strMessage);
				ShortScreenLineMessage(strMessage);
			}

			if (liMaxNrSeqLogRoz != -1)
				strMessage = string.Format(VELMEFENStrings.GetString(267), liMaxNrSeqLogRoz);
			else
				strMessage = VELMEFENStrings.GetString(268);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);

			if (liMaxNrSeqInstalacjaRoz != -1)
				strMessage = string.Format(VELMEFENStrings.GetString(269), liMaxNrSeqInstalacjaRoz);
			else
				strMessage = VELMEFENStrings.GetString(270);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);

			// Skips the upgrade only when the latest row overall is the latest finished-install
			// row and its version equals the XML version. Example: row 40 is a finished install
			// with Wersja 7, MAX(IDZapisu) is 40 and the XML version is 7, so nothing is done. If
			// row 41 exists, the IDs differ and the upgrade runs. An empty log gives -1 and -1,
			// but the versions differ, so the upgrade runs.
			if (liMaxSeqNrDBInstalacja == liMaxNrSeqLog &&
				m_strWersjaAktualna == m_strWersjaInstalowana)
			{
				strMessage = VELMEFENStrings.GetString(271);
				LogMessage(strMessage);

				strMessage += endl + VELMEFENStrings.GetString(272) + endl +
								VELMEFENStrings.GetString(273);
				ScreenMessage(strMessage, strTitle, MessageBoxIcon.Asterisk);
				return true;
			}

			// A backup is made only when the log has at least one row. A file named nobackup.txt
			// in the current working directory skips it. A failed backup stops the run before any
			// change.
			if (liMaxSeqNrDBInstalacja != -1)
			{
				if (! File.Exists("nobackup.txt"))
				{
					if (! Create_Backup(cnSerwer))
					{
						strMessage = VELMEFENStrings.GetString(274);
						LogMessage(strMessage);

						strMessage += endl + VELMEFENStrings.GetString(275);
						ScreenMessage(strMessage, strTitle, MessageBoxIcon.Asterisk);
						return false;
					}
					ShortScreenLineMessage(VELMEFENStrings.GetString(276));
				}
			}

			// Revokes the user's database access before the steps below, and removes the returned
			// flags from the status.
			statLocal = SprawdzPrawaUzytkownika(cnSerwer, m_strUzytkownik, m_strNazwaBazy);
			if (statLocal != null)
				m_VELMEFENStatus.Add(statLocal);

			if (m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_exists))
			{
				statLocal = RevokeDBAccess(cnSerwer, m_strUzytkownik, m_strNazwaBazy);
				if (statLocal != null)
					m_VELMEFENStatus.Del(statLocal);
			}

			strMessage = VELMEFENStrings.GetString(277);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);

			// ReadDB, SearchForDifferences and BuildTablesRelationships run before any drop or
			// alter call, and the order of all steps below must stay as written.
			ReadDB(cnSerwer);
			strMessage = VELMEFENStrings.GetString(278);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);

			strMessage = VELMEFENStrings.GetString(279);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);
			
			SearchForDifferences(cnSerwer);

			strMessage = VELMEFENStrings.GetString(280);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);

			strMessage = VELMEFENStrings.GetString(281);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);

			BuildTablesRelationships();

			strMessage = VELMEFENStrings.GetString(282);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);
			

			strMessage = VELMEFENStrings.GetString(556);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);
			RunRepairProcedures(cnSerwer);

			strMessage = VELMEFENStrings.GetString(557);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);

			strMessage = VELMEFENStrings.GetString(299);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);
			Drop_TableCopies(cnSerwer);

			strMessage = VELMEFENStrings.GetString(300);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);

			strMessage = VELMEFENStrings.GetString(285);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);
			// Logged before the first drop step. A run that fails after this point leaves
			// "started" as a later row than the last "finished", so the next run's skip check
			// fails and the upgrade is repeated.
			DB_AddLogEvent(cnSerwer, "DB", m_strNazwaBazy, c_strInstalacjaUruchomiona);

			LogMessage(VELMEFENStrings.GetString(286));

			strMessage = VELMEFENStrings.GetString(287);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);
			AlterTables_DropFK(cnSerwer);

			strMessage = VELMEFENStrings.GetString(288);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);

			strMessage = VELMEFENStrings.GetString(289);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);
			Drop_Indexes(cnSerwer);

			strMessage = VELMEFENStrings.GetString(290);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);

			strMessage = VELMEFENStrings.GetString(291);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);
			Drop_Objects(cnSerwer);

			strMessage = VELMEFENStrings.GetString(292);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);

			strMessage = VELMEFENStrings.GetString(293);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);
			AlterTables(cnSerwer);

			strMessage = VELMEFENStrings.GetString(294);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);

			strMessage = VELMEFENStrings.GetString(295);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);
			Create_Indexes(cnSerwer);

			strMessage = VELMEFENStrings.GetString(296);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);

			strMessage = VELMEFENStrings.GetString(297);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);
			Create_Objects(cnSerwer);

			strMessage = VELMEFENStrings.GetString(298);
			LogMessage(strMessage);
			ShortScreenLineMessage(strMessage);
			// The finished event becomes the latest log row, which makes the next run's skip check
			// pass if the XML version is unchanged.
			DB_AddLogEvent(cnSerwer, "DB", m_strNazwaBazy, c_strInstalacjaZakonczona);

			LogMessage(VELMEFENStrings.GetString(301));

			// Ustawienie użytkownika jako właściciela bazy i zap. domyślnej bazy danych
			if (m_strUzytkownik.Length != 0)
			{
				// Clears only three user flags; Login_exists and User_OK keep their earlier
				// values. The steps then follow the same sequence as in Create_DB.
				statLocal = new VELMEFENStatus();
				statLocal.Add(EnumVELMEFENStatus.User_exists |
				              EnumVELMEFENStatus.User_db_owner |
				              EnumVELMEFENStatus.User_default_db);
				m_VELMEFENStatus.Del(statLocal);

				statLocal = SprawdzPrawaUzytkownika(cnSerwer, m_strUzytkownik, m_strNazwaBazy);
				if (statLocal != null)
					m_VELMEFENStatus.Add(statLocal);

				if (! m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.Login_exists))
				{
					statLocal = AddLogin(cnSerwer, m_strUzytkownik, m_strUzytkownikPWD);
					if (statLocal != null)
						m_VELMEFENStatus.Add(statLocal);
				}

				if (m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_exists) &&
					m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_dropuser))
				{
					statLocal = RevokeDBAccess(cnSerwer, m_strUzytkownik, m_strNazwaBazy);
					if (statLocal != null)
						m_VELMEFENStatus.Del(statLocal);
				}

				if (! m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_exists))
				{
					statLocal = GrantDBAccess(cnSerwer, m_strUzytkownik, m_strNazwaBazy);
					if (statLocal != null)
						m_VELMEFENStatus.Add(statLocal);
				}

				if (! m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_db_owner))
				{
					statLocal = AddUserToRoleMemberDBOwner(cnSerwer, m_strUzytkownik, m_strNazwaBazy);
					if (statLocal != null)
						m_VELMEFENStatus.Add(statLocal);
				}

				if (! m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_default_db))
				{
					statLocal = SetDefaultDB(cnSerwer, m_strUzytkownik, m_strNazwaBazy);
					if (statLocal != null)
						m_VELMEFENStatus.Add(statLocal);
				}
			}

			if (m_iTabelNieSkopiowano == 0)
				strMessage = VELMEFENStrings.GetString(302);
			else
				strMessage = string.Format(VELMEFENStrings.GetString(303) + endl +
					VELMEFENStrings.GetString(304),
					m_iTabelNieSkopiowano);
			LogMessage(strMessage);

			ScreenMessage(strMessage, strTitle, MessageBoxIcon.Asterisk);
				
			// With no user configured, the configuration handler is called directly with null
			// arguments.
			if (m_strUzytkownik.Length == 0)
				btnKonfiguracja_Click(null, null);

			return true;
		}
	}
}
