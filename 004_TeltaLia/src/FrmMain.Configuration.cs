/*
 * Checks, sets up and saves the SQL Server connection settings for the main form. When the server
 * dialog closes with OK, frmKonfiguracja_Closing calls the new-user or the existing-user routine.
 * Each routine logs in as the administrator to master through ConnectAs, checks the database with
 * SprawdzBaze and the login's rights, and can change those rights after asking. It then tries to
 * log in as the target login and returns the flags it has gathered. Only an accepted set of flags
 * copies the dialog values into the m_str fields and writes them with ZapiszKonfiguracje. Settings
 * and profile are text files, one value per line, in UTF-16 and DES-encrypted with the GLCDESKeys
 * key and IV; CzytajKonfiguracje checks its first line against m_Config, which CzytajProfil sets.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Text;
using System.IO;

using AlleVan;

namespace TeltaLia
{
	public partial class FrmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Funkcja procesująca zdarzenie Closing okna dialogowego konfigurującego programowego użytkownika dla bazy GMA.
		/// </summary>
		/// <param name="sender">Wskaźnik do obiektu wywołującego zdarzenie.</param>
		/// <param name="cea">Argumenty zdarzenia.</param>
		protected void frmKonfiguracja_Closing(object sender, System.ComponentModel.CancelEventArgs cea)
		{
			// Both helpers return the status object they create, so gs is not null when it is
			// tested on the OK path.
			VELMEFENStatus gs = null;
			// The handler must only be attached to a FrmKonfiguracjaSerwera's Closing event; any
			// other sender makes this cast throw.
			FrmKonfiguracjaSerwera dialog = (FrmKonfiguracjaSerwera)sender;

			// Any result other than OK lets the dialog close without checks and without saving.
			if (dialog.DialogResult == DialogResult.OK) {
				if (dialog.CzyNowyUzytkownik) {
					gs = DodajNowegoUzytkownika(dialog.Serwer, dialog.NazwaBazy, dialog.SA, dialog.SAPWD, dialog.NowyUzytkownik, dialog.NowyHaslo);
				}
				else {
					gs = SprawdzIstniejacegoUzytkownika(dialog.Serwer, dialog.NazwaBazy, dialog.SA, dialog.SAPWD, dialog.IstniejacyUzytkownik, dialog.IstniejacyHaslo);
				}

				// The settings are accepted when the server was reached, the admin login worked,
				// the login exists and a test login as that user worked. A missing database is
				// allowed, but an existing one needs the user, its db_owner role and its
				// default-database setting. For example, DB_exists without User_db_owner cancels
				// the close.
				if (gs.IsSet(EnumVELMEFENStatus.ServerFound) && gs.IsSet(EnumVELMEFENStatus.SA_OK) && gs.IsSet(EnumVELMEFENStatus.Login_exists) && gs.IsSet(EnumVELMEFENStatus.User_OK) &&
					(!gs.IsSet(EnumVELMEFENStatus.DB_exists) || (gs.IsSet(EnumVELMEFENStatus.DB_exists) && gs.IsSet(EnumVELMEFENStatus.User_db_owner) && gs.IsSet(EnumVELMEFENStatus.User_default_db) && gs.IsSet(EnumVELMEFENStatus.User_exists)))) {
				
					// Unknown is cleared before the checked flags are merged into the form-wide
					// status.
					m_VELMEFENStatus.Del(EnumVELMEFENStatus.Unknown);
					m_VELMEFENStatus.Add(gs);
					m_strSerwer = dialog.Serwer;
					m_strSA = dialog.SA;
					m_strSAPWD = dialog.SAPWD;
					m_strNazwaBazy = dialog.NazwaBazy;
					// The saved credential pair follows the same CzyNowyUzytkownik choice that
					// picked the helper, so the stored login is the one just tested.
					if (dialog.CzyNowyUzytkownik) {
						m_strUzytkownik = dialog.NowyUzytkownik;
						m_strUzytkownikPWD = dialog.NowyHaslo;
					}
					else {
						m_strUzytkownik = dialog.IstniejacyUzytkownik;
						m_strUzytkownikPWD = dialog.IstniejacyHaslo;
					}
					// Runs only after all fields are assigned, because it writes them. Its Boolean
					// result is not checked here, so the dialog closes whatever it returns.
					ZapiszKonfiguracje();
				}
				else {
					cea.Cancel = true; // Nie zamykamy okna jeżeli nie wszystko zostało przeprowadzone poprawnie
				}
			}
		}

		/// <summary>
		/// Funkcja sprawdzająca dodająca nowego użytkownika i sprawdzająca istnienie bazy i praw użytkownika.
		/// </summary>
		/// <param name="strSerwer">Serwer.</param>
		/// <param name="strNazwaBazy">Baza.</param>
		/// <param name="strSA">Nazwa użytkownika z uprawnieniami administratora do instancji serwera.</param>
		/// <param name="strSAPWD">Hasło użytkownika administratora do instancji serwera.</param>
		/// <param name="strUser">Nazwa nowego użytkownika.</param>
		/// <param name="strUserPWD">Hasło nowego użytkownika.</param>
		/// <returns>Wektor flag ze statusem przeprowadzonej operacji.</returns>
		protected VELMEFENStatus DodajNowegoUzytkownika(String strSerwer, String strNazwaBazy, String strSA, String strSAPWD, String strUser, String strUserPWD)
		{
			// Declared outside the try so that finally can close whichever connection is open when
			// control leaves, whether the admin one or the later user test.
			SqlConnection cnSerwer = null;
			// Gathers flags step by step. An early return yields only the flags reached so far,
			// for example an empty set when the admin login fails.
			VELMEFENStatus gsRetVal = new VELMEFENStatus();
			VELMEFENStatus gsTemp = null;
			Boolean bDodajLogin = false;
			Boolean bNadajUprawnienia = false;
			DialogResult drRetVal = DialogResult.None;
			String strMessage = "";
			// This caption is used for every message box this method shows.
			String strCaption = VELMEFENStrings.GetString(141);

			try {
				//
				// Rejestracja loginu, sprawdzanie bazy i praw dostępu
				//
				// Łączymy się z serwerem
				//
				cnSerwer = ConnectAs(strSerwer, strSA, strSAPWD, "master");
				// An empty status returned here fails every test in the Closing handler.
				if (cnSerwer == null)	// Nie można połączyć się z serwerem
					return gsRetVal;
				// Reaching this line means the admin credentials opened master, so both flags are
				// set together.
				gsRetVal.Add(EnumVELMEFENStatus.ServerFound | EnumVELMEFENStatus.SA_OK);
				// Sprawdzamy czy istnieje baza danych
				gsTemp = SprawdzBaze(cnSerwer, strNazwaBazy);
				// The context is switched only when DB_exists is set, so when the database is
				// missing the rights check below runs in master.
				if (gsTemp != null)
					gsRetVal.Add(gsTemp);
				// Jeżeli baza istnieje przełączamy kontekst na daną bazę
				if (gsRetVal.IsSet(EnumVELMEFENStatus.DB_exists))
					cnSerwer.ChangeDatabase(strNazwaBazy);
				// Sprawdzamy istnienie loginu i usera w bazie 'strNazwaBazy'
				gsTemp = SprawdzPrawaUzytkownika(cnSerwer, strUser, strNazwaBazy);
				if (gsTemp != null)
					gsRetVal.Add(gsTemp);
				// Jeżeli użytkownik nie istnieje w bazie dojdzie do dodania loginu i utworzenia użytkownika (zakładam,
				// że jeżeli login istnieje to i user też).
				bDodajLogin = !gsRetVal.IsSet(EnumVELMEFENStatus.Login_exists);
				// Uzyskanie pozwolenia na ew. modyfikację uprawnień
				if (gsRetVal.IsSet(EnumVELMEFENStatus.Login_exists) &&
					(gsRetVal.IsSet(EnumVELMEFENStatus.DB_exists) &&
					 (gsRetVal.IsSet(EnumVELMEFENStatus.User_db_datareader) && gsRetVal.IsSet(EnumVELMEFENStatus.User_db_datawriter) ||
					  !gsRetVal.IsSet(EnumVELMEFENStatus.User_db_datareader) || !gsRetVal.IsSet(EnumVELMEFENStatus.User_default_db) || !gsRetVal.IsSet(EnumVELMEFENStatus.User_exists)
						||
						!gsRetVal.IsSet(EnumVELMEFENStatus.User_db_owner)))) {
						// Asked only when the login and the database both exist. The inner test is
						// false in just one case: reader role set, writer role not set, and
						// default database, user and db_owner all present. Any other mix brings up
						// the question.
						strMessage = VELMEFENStrings.GetString(142);
						// drRetVal stays None when no question is shown, so the next block runs
						// only for a new login or after a Yes.
						drRetVal = MessageBox.Show(strMessage, strCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					}
				// Dodajemy konto logowania
				if (bDodajLogin || drRetVal == DialogResult.Yes) {
					if (bDodajLogin) {
						// The later steps test Login_exists, so for a new login they run only if
						// AddLogin's flags include it.
						gsTemp = AddLogin(cnSerwer, strUser, strUserPWD);
						if (gsTemp != null)
							gsRetVal.Add(gsTemp);
					}
					// Automatyczne uaktuwalnienie uprawnień użytkownika - stary DB_READ i DB_WRITE są usuwane
					if (gsRetVal.IsSet(EnumVELMEFENStatus.Login_exists) && gsRetVal.IsSet(EnumVELMEFENStatus.DB_exists))	{
						// With both the reader and writer roles present, the flags RevokeDBAccess
						// returns are removed with Del, not added. If they include User_exists,
						// the grant and role steps below run again in the same pass.
						if (gsRetVal.IsSet(EnumVELMEFENStatus.User_db_datareader) && gsRetVal.IsSet(EnumVELMEFENStatus.User_db_datawriter)) {
							gsTemp = RevokeDBAccess(cnSerwer, strUser, strNazwaBazy);
							if (gsTemp != null)
								gsRetVal.Del(gsTemp);
						}
						// The order is default database, then database user, then role. The role
						// step depends on User_exists, which GrantDBAccess may have just added.
						if (!gsRetVal.IsSet(EnumVELMEFENStatus.User_default_db)) {
							gsTemp = SetDefaultDB(cnSerwer, strUser, strNazwaBazy);
							if (gsTemp != null)
								gsRetVal.Add(gsTemp);
						}
						if (!gsRetVal.IsSet(EnumVELMEFENStatus.User_exists)) {
							gsTemp = GrantDBAccess(cnSerwer, strUser, strNazwaBazy);
							if (gsTemp != null)
								gsRetVal.Add(gsTemp);
						}
						if (gsRetVal.IsSet(EnumVELMEFENStatus.User_exists) && !gsRetVal.IsSet(EnumVELMEFENStatus.User_db_owner)) {
							gsTemp = AddUserToRoleMemberDBOwner(cnSerwer, strUser, strNazwaBazy);
							if (gsTemp != null)
								gsRetVal.Add(gsTemp);
						}

						// Prefixed only for an existing login; the text is completed by the
						// question at 148.
						if (!bDodajLogin)
							strMessage = VELMEFENStrings.GetString(143) + endl;
					}
				}
				if (gsRetVal.IsSet(EnumVELMEFENStatus.Login_exists) && !bDodajLogin) {
					strMessage += VELMEFENStrings.GetString(144);
					// Button2 makes No the default, so the password is changed only on an explicit
					// Yes.
					drRetVal = MessageBox.Show(strMessage, strCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
					bNadajUprawnienia = drRetVal == DialogResult.Yes;
				}
				// Próba ustawienia hasła użytkownikowi
				if (gsRetVal.IsSet(EnumVELMEFENStatus.Login_exists) && !bDodajLogin && bNadajUprawnienia) {
					// ChangePwd's result is only reported and does not change any flag.
					if (ChangePwd(cnSerwer, strUser, strUserPWD))
						ScreenMessage(VELMEFENStrings.GetString(145), strCaption, MessageBoxIcon.Asterisk);
					else
						ScreenMessage(VELMEFENStrings.GetString(146), strCaption, MessageBoxIcon.Error);
				}
				// Zamykanie połączenia z serwerem
				cnSerwer.Close();

				// Informacja o prawidłowo przeprowadzonej rejestracji
				if (bDodajLogin) {
					// The registration message is shown only when a login was created in this
					// call.
					strMessage = VELMEFENStrings.GetString(147);
					LogMessage(strMessage);
					ScreenMessage(strMessage, strCaption, MessageBoxIcon.Asterisk);
				}

				// Testujemy połączenie z kontem użytkownika (docelowo)
				if (gsRetVal.IsSet(EnumVELMEFENStatus.Login_exists)) {
					// Opens a new connection as the target login, to the database if it exists or
					// else to master, to prove that the stored password works. Success adds
					// User_OK, which the Closing handler requires.
					cnSerwer = ConnectAs(strSerwer, strUser, strUserPWD, gsRetVal.IsSet(EnumVELMEFENStatus.DB_exists) ? strNazwaBazy : "master");
					if (cnSerwer == null)	// Nie można połączyć się z serwerem
						return gsRetVal;
					gsRetVal.Add(EnumVELMEFENStatus.User_OK);
					strMessage = VELMEFENStrings.GetString(148);
					LogMessage(strMessage);
					ScreenMessage(strMessage, strCaption, MessageBoxIcon.Asterisk);
				}
			}
			catch (VELMEFENGeneralException ggex) {
				// ConnectAs and SprawdzBaze log their failures and wrap them in this type, so here
				// the message is only shown, with the inner cause added. The flags gathered so far
				// are still returned.
				strMessage = VELMEFENStrings.GetString(149) + endl + ggex.Message;
				if (ggex.InnerException != null)
					strMessage += endl + VELMEFENStrings.GetString(123) + ggex.InnerException.Message;
				ScreenMessage(strMessage, strCaption, MessageBoxIcon.Error);
			}
			catch (Exception ex) {
				// Other failures are logged in full with ToString but shown only by their Message.
				strMessage = VELMEFENStrings.GetString(150);
				LogMessage(strMessage);
				LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());
				ScreenMessage(strMessage + endl + VELMEFENStrings.GetString(123) + ex.Message + endl + VELMEFENStrings.GetString(125), strCaption, MessageBoxIcon.Error);
			}
			finally {
				// Also closes the user test connection after a successful run, since it is not
				// closed anywhere else.
				if (cnSerwer != null && cnSerwer.State != System.Data.ConnectionState.Closed)
					cnSerwer.Close();
			}

			return gsRetVal;
		}
		
		/// <summary>
		/// Follows the same steps as DodajNowegoUzytkownika but never creates a login: a missing
		/// login ends early without User_OK. Rights are changed only after a Yes in the question
		/// below.
		/// </summary>
		protected VELMEFENStatus SprawdzIstniejacegoUzytkownika(String strSerwer, String strNazwaBazy, String strSA, String strSAPWD, String strUser, String strUserPWD)
		{
			SqlConnection cnSerwer = null;
			VELMEFENStatus gsRetVal = new VELMEFENStatus();
			VELMEFENStatus gsTemp = null;
			DialogResult drRetVal = DialogResult.None;
			String strMessage = "";
			String strCaption = VELMEFENStrings.GetString(141);

			try {
				//
				// Rejestracja loginu, sprawdzanie bazy i praw dostępu
				//
				// Łączymy się z serwerem
				//
				cnSerwer = ConnectAs(strSerwer, strSA, strSAPWD, "master");
				if (cnSerwer == null)	// Nie można połączyć się z serwerem
					return gsRetVal;
				gsRetVal.Add(EnumVELMEFENStatus.ServerFound | EnumVELMEFENStatus.SA_OK);
				// Sprawdzamy czy istnieje baza danych
				gsTemp = SprawdzBaze(cnSerwer, strNazwaBazy);
				if (gsTemp != null)
					gsRetVal.Add(gsTemp);
				// Jeżeli baza istnieje przełączamy kontekst na daną bazę
				if (gsRetVal.IsSet(EnumVELMEFENStatus.DB_exists))
					cnSerwer.ChangeDatabase(strNazwaBazy);
				// Sprawdzamy istnienie loginu i usera w bazie 'strNazwaBazy'
				gsTemp = SprawdzPrawaUzytkownika(cnSerwer, strUser, strNazwaBazy);
				if (gsTemp != null)
					gsRetVal.Add(gsTemp);
				// Informacja o nieprawidłowo wprowadzonym użytkowniku
				if (!gsRetVal.IsSet(EnumVELMEFENStatus.Login_exists)) {
					strMessage = VELMEFENStrings.GetString(151);
					ScreenMessage(strMessage, strCaption, MessageBoxIcon.Information);
					// Returning here leaves User_OK unset, so the Closing handler keeps the dialog
					// open; finally still closes the admin connection.
					return gsRetVal;
				}

				// Uzyskanie pozwolenia na ew. modyfikację uprawnień
				if (gsRetVal.IsSet(EnumVELMEFENStatus.Login_exists) &&
					(gsRetVal.IsSet(EnumVELMEFENStatus.DB_exists) &&
					 (gsRetVal.IsSet(EnumVELMEFENStatus.User_db_datareader) && gsRetVal.IsSet(EnumVELMEFENStatus.User_db_datawriter) ||
					  !gsRetVal.IsSet(EnumVELMEFENStatus.User_db_datareader) || !gsRetVal.IsSet(EnumVELMEFENStatus.User_default_db) || !gsRetVal.IsSet(EnumVELMEFENStatus.User_exists)
						||
						!gsRetVal.IsSet(EnumVELMEFENStatus.User_db_owner)))) {
					strMessage = VELMEFENStrings.GetString(152);
					// Uses the same condition as the new-user path, but Button1 makes Yes the
					// default.
					drRetVal = MessageBox.Show(strMessage, strCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					// Wykonanie konfiguracji
					if (drRetVal == DialogResult.Yes) {
						// Automatyczne uaktuwalnienie uprawnień użytkownika - stary DB_READ i DB_WRITE są usuwane
						if (gsRetVal.IsSet(EnumVELMEFENStatus.Login_exists) && gsRetVal.IsSet(EnumVELMEFENStatus.DB_exists))	{
							// Here the default database is set before the revoke step, unlike the
							// new-user path.
							if (!gsRetVal.IsSet(EnumVELMEFENStatus.User_default_db)) {
								gsTemp = SetDefaultDB(cnSerwer, strUser, strNazwaBazy);
								if (gsTemp != null)
									gsRetVal.Add(gsTemp);
							}
							// The revoke here depends on the writer role alone, not on the reader
							// and writer roles together.
							if (gsRetVal.IsSet(EnumVELMEFENStatus.User_db_datawriter)) {
								gsTemp = RevokeDBAccess(cnSerwer, strUser, strNazwaBazy);
								if (gsTemp != null)
									gsRetVal.Del(gsTemp);
							}
							if (!gsRetVal.IsSet(EnumVELMEFENStatus.User_exists)) {
								gsTemp = GrantDBAccess(cnSerwer, strUser, strNazwaBazy);
								if (gsTemp != null)
									gsRetVal.Add(gsTemp);
							}
							if (gsRetVal.IsSet(EnumVELMEFENStatus.User_exists) && !gsRetVal.IsSet(EnumVELMEFENStatus.User_db_owner)) {
								gsTemp = AddUserToRoleMemberDBOwner(cnSerwer, strUser, strNazwaBazy);
								if (gsTemp != null)
									gsRetVal.Add(gsTemp);
							}
							// Inside this block DB_exists is already known, so the test requires
							// default database, db_owner and user. For example, if GrantDBAccess
							// does not return User_exists, the role step is skipped and message
							// 154 is shown.
							if (gsRetVal.IsSet(EnumVELMEFENStatus.User_default_db) &&
								(!gsRetVal.IsSet(EnumVELMEFENStatus.DB_exists) ||
								gsRetVal.IsSet(EnumVELMEFENStatus.DB_exists) && gsRetVal.IsSet(EnumVELMEFENStatus.User_db_owner) && gsRetVal.IsSet(EnumVELMEFENStatus.User_default_db) && gsRetVal.IsSet(EnumVELMEFENStatus.User_exists))) {
								strMessage = string.Format(VELMEFENStrings.GetString(153), strUser);
								LogMessage(strMessage);
								ScreenMessage(strMessage, strCaption, MessageBoxIcon.Asterisk);
							}
							else {
								strMessage = string.Format(VELMEFENStrings.GetString(154), strUser);
								LogMessage(strMessage);
								ScreenMessage(strMessage, strCaption, MessageBoxIcon.Error);
							}
						}
					}

				}
				// Zamykanie połączenia z serwerem
				cnSerwer.Close();

				// Testujemy połączenie z kontem użytkownika (docelowo)
				if (gsRetVal.IsSet(EnumVELMEFENStatus.Login_exists)) {
					// This is the same login test as in the new-user path; only a success here
					// sets User_OK.
					cnSerwer = ConnectAs(strSerwer, strUser, strUserPWD, gsRetVal.IsSet(EnumVELMEFENStatus.DB_exists) ? strNazwaBazy : "master");
					if (cnSerwer == null)	// Nie można połączyć się z serwerem
						return gsRetVal;
					gsRetVal.Add(EnumVELMEFENStatus.User_OK);
					strMessage = VELMEFENStrings.GetString(148);
					LogMessage(strMessage);
					ScreenMessage(strMessage, strCaption, MessageBoxIcon.Asterisk);
				}
			}
			catch (VELMEFENGeneralException ggex) {
				// Same handling as the new-user path, with its own message indexes.
				strMessage = VELMEFENStrings.GetString(155) + endl + ggex.Message;
				if (ggex.InnerException != null)
					strMessage += endl + VELMEFENStrings.GetString(123) + ggex.InnerException.Message;
				ScreenMessage(strMessage, strCaption, MessageBoxIcon.Error);
			}
			catch (Exception ex) {
				strMessage = VELMEFENStrings.GetString(156);
				LogMessage(strMessage);
				LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());
				ScreenMessage(strMessage + endl + VELMEFENStrings.GetString(123) + ex.Message + endl + VELMEFENStrings.GetString(125), strCaption, MessageBoxIcon.Error);
			}
			finally {
				if (cnSerwer != null && cnSerwer.State != System.Data.ConnectionState.Closed)
					cnSerwer.Close();
			}

			return gsRetVal;
		}

		/// <summary>
		/// Procedura czytania konfiguracji.
		/// </summary>
		protected Boolean CzytajKonfiguracje()
		{
			// Declared outside the try so that finally can close the reader, the crypto stream and
			// the file, in that order, on every path.
			FileStream fs = null;
			System.Security.Cryptography.DESCryptoServiceProvider dsp = null;
			System.Security.Cryptography.ICryptoTransform ict = null;
			System.Security.Cryptography.CryptoStream cs = null;
			StreamReader tr = null;
			String strMessage = "";
			ERodzajBazy rb = ERodzajBazy.ChartSQL;
			String strRodzajBazy = "";
			Boolean bRetVal = true;

			try {
				// A missing file is not shown as an error box: it is logged, shown on the status
				// line, and the method returns false.
				if (File.Exists(m_strPlikKonfiguracji)) {
					LogMessage(String.Format(VELMEFENStrings.GetString(157), m_strPlikKonfiguracji));
					fs = new FileStream(m_strPlikKonfiguracji, FileMode.Open, FileAccess.Read);
					dsp = new System.Security.Cryptography.DESCryptoServiceProvider();
					// The key and IV must be the ones ZapiszKonfiguracje encrypts with, or the
					// read fails and lands in the catch.
					ict = dsp.CreateDecryptor(GLCDESKeys.GetKey(), GLCDESKeys.GetIV());
					cs = new System.Security.Cryptography.CryptoStream(fs, ict, System.Security.Cryptography.CryptoStreamMode.Read);
					// UTF-16 matches the encoding the writer uses.
					tr = new StreamReader(cs, new UnicodeEncoding());
					strRodzajBazy = tr.ReadLine();
					// The first line must be an exact, case-sensitive ERodzajBazy name. An unknown
					// name or a null line from an empty file throws and gives false.
					rb = (ERodzajBazy)Enum.Parse(typeof(ERodzajBazy), strRodzajBazy, false);
					// A file saved for another database kind is rejected, and the connection
					// fields are left unchanged.
					if (rb != m_Config.RodzajBazy) {
						strMessage = String.Format(VELMEFENStrings.GetString(158), rb, m_Config.RodzajBazy);
						LogMessage(strMessage);
						ScreenMessage(strMessage, VELMEFENStrings.GetString(159), MessageBoxIcon.Error);
						bRetVal = false;
					}
					else {
						// The reads follow the write order in ZapiszKonfiguracje; a short file
						// leaves the later fields null.
						m_strSerwer = tr.ReadLine();
						m_strSA = tr.ReadLine();
						m_strSAPWD = tr.ReadLine();
						m_strUzytkownik = tr.ReadLine();
						m_strUzytkownikPWD = tr.ReadLine();
						m_strNazwaBazy = tr.ReadLine();

						// An empty or missing database name falls back to the default from
						// m_Config.
						if (m_strNazwaBazy == null || m_strNazwaBazy == "")
							m_strNazwaBazy = m_Config.DomyslnaBaza;

						sbpServer.Text = String.Format("S: {0}", m_strSerwer);
						sbpDatabase.Text = String.Format("DB: {0}", m_strNazwaBazy);
						sbpUser.Text = String.Format("U: {0}", m_strUzytkownik);
						strMessage = String.Format(VELMEFENStrings.GetString(160), m_strPlikKonfiguracji);
						LogMessage(strMessage);
						ShortScreenLineMessage(strMessage);
					}
				}
				else {
					strMessage = String.Format(VELMEFENStrings.GetString(161), m_strPlikKonfiguracji);
					LogMessage(strMessage);
					ShortScreenLineMessage(strMessage);
					bRetVal = false;
				}
			}
			catch (Exception ex) {
				// Any exception, including a failed decryption, is logged and gives false.
				strMessage = String.Format(VELMEFENStrings.GetString(162), m_strPlikKonfiguracji);
				LogMessage(strMessage);
				LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());
				ShortScreenLineMessage(strMessage);
				bRetVal = false;
			}
			finally {
				if (tr != null)
					tr.Close();
				if (cs != null)
					cs.Close();
				if (fs != null)
					fs.Close();
			}

			return bRetVal;
		}

		/// <summary>
		/// Procedura zapisu konfiguracji do pliku konfiguracji.
		/// </summary>
		protected Boolean ZapiszKonfiguracje()
		{
			FileStream fs = null;
			System.Security.Cryptography.DESCryptoServiceProvider dsp = null;
			System.Security.Cryptography.ICryptoTransform ict = null;
			System.Security.Cryptography.CryptoStream cs = null;
			StreamWriter tw = null;
			String strMessage = "";
			Boolean bRetVal = true;

			try {
				LogMessage(String.Format(VELMEFENStrings.GetString(163), m_strPlikKonfiguracji));
				// FileMode.Create replaces any existing file.
				fs = new FileStream(m_strPlikKonfiguracji, FileMode.Create, FileAccess.Write);
				dsp = new System.Security.Cryptography.DESCryptoServiceProvider();
				ict = dsp.CreateEncryptor(GLCDESKeys.GetKey(), GLCDESKeys.GetIV());
				cs = new System.Security.Cryptography.CryptoStream(fs, ict, System.Security.Cryptography.CryptoStreamMode.Write);
				tw = new StreamWriter(cs, new UnicodeEncoding());
				// The enum is written by its name, which CzytajKonfiguracje parses back with
				// Enum.Parse.
				tw.WriteLine(m_Config.RodzajBazy);
				tw.WriteLine(m_strSerwer);
				tw.WriteLine(m_strSA);
				tw.WriteLine(m_strSAPWD);
				tw.WriteLine(m_strUzytkownik);
				tw.WriteLine(m_strUzytkownikPWD);
				tw.WriteLine(m_strNazwaBazy);

				sbpServer.Text = String.Format("S: {0}", m_strSerwer);
				sbpDatabase.Text = String.Format("DB: {0}", m_strNazwaBazy);
				sbpUser.Text = String.Format("U: {0}", m_strUzytkownik);
				strMessage = String.Format(VELMEFENStrings.GetString(164), m_strPlikKonfiguracji);
				LogMessage(strMessage);
				ShortScreenLineMessage(strMessage);
			}
			catch (Exception ex) {
				strMessage = String.Format(VELMEFENStrings.GetString(165), m_strPlikKonfiguracji);
				LogMessage(strMessage);
				LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());
				ShortScreenLineMessage(strMessage);
				bRetVal = false;
			}
			finally {
				// Closing the writer first flushes its text into the CryptoStream, and closing
				// that writes the final padded block before the file closes.
				if (tw != null)
					tw.Close();
				if (cs != null)
					cs.Close();
				if (fs != null)
					fs.Close();
			}

			return bRetVal;
		}

		/// <summary>
		/// Procedura czytania profilu.
		/// </summary>
		protected Boolean CzytajProfil()
		{
			FileStream fs = null;
			System.Security.Cryptography.DESCryptoServiceProvider dsp = null;
			System.Security.Cryptography.ICryptoTransform ict = null;
			System.Security.Cryptography.CryptoStream cs = null;
			StreamReader tr = null;
			String strMessage = "";
			String strRodzajBazy = "";
			ERodzajBazy rb = ERodzajBazy.ChartSQL;
			Boolean bRetVal = true;

			try {
				// The profile file holds only the database kind line.
				if (File.Exists(m_strPlikProfilu)) {
					LogMessage(String.Format(VELMEFENStrings.GetString(166), m_strPlikProfilu));
					fs = new FileStream(m_strPlikProfilu, FileMode.Open, FileAccess.Read);
					dsp = new System.Security.Cryptography.DESCryptoServiceProvider();
					ict = dsp.CreateDecryptor(GLCDESKeys.GetKey(), GLCDESKeys.GetIV());
					cs = new System.Security.Cryptography.CryptoStream(fs, ict, System.Security.Cryptography.CryptoStreamMode.Read);
					tr = new StreamReader(cs, new UnicodeEncoding());
					strRodzajBazy = tr.ReadLine();
					// Unlike CzytajKonfiguracje, this parse ignores case.
					rb = (ERodzajBazy)Enum.Parse(typeof(ERodzajBazy), strRodzajBazy, true);
					// Replaces m_Config, the value that CzytajKonfiguracje compares with and
					// ZapiszKonfiguracje writes.
					m_Config = VELMEFENConfig.GetConfig(rb);
					// The update button is enabled for GSzefSQL and ChartSQL and disabled for any
					// other kind.
					if (rb == ERodzajBazy.GSzefSQL) {
						btnAktualizujProgram.Enabled = true;
					}
					else if (rb == ERodzajBazy.ChartSQL) {
						btnAktualizujProgram.Enabled = true;
					}
					else {
						btnAktualizujProgram.Enabled = false;
					}
					strMessage = String.Format(VELMEFENStrings.GetString(167), m_strPlikProfilu, m_Config.RodzajBazy);
					LogMessage(strMessage);
					ShortScreenLineMessage(strMessage);
				}
				else {
					strMessage = String.Format(VELMEFENStrings.GetString(168), m_strPlikProfilu);
					LogMessage(strMessage);
					ShortScreenLineMessage(strMessage);
					bRetVal = false;
				}
			}
			catch (Exception ex) {
				strMessage = String.Format(VELMEFENStrings.GetString(169), m_strPlikProfilu);
				LogMessage(strMessage);
				LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());
				ShortScreenLineMessage(strMessage);
				bRetVal = false;
			}
			finally {
				if (tr != null)
					tr.Close();
				if (cs != null)
					cs.Close();
				if (fs != null)
					fs.Close();
			}

			return bRetVal;
		}

		/// <summary>
		/// Procedura zapisu profilu.
		/// </summary>
		protected Boolean ZapiszProfil()
		{
			FileStream fs = null;
			System.Security.Cryptography.DESCryptoServiceProvider dsp = null;
			System.Security.Cryptography.ICryptoTransform ict = null;
			System.Security.Cryptography.CryptoStream cs = null;
			StreamWriter tw = null;
			String strMessage = "";
			Boolean bRetVal = true;

			try {
				LogMessage(String.Format(VELMEFENStrings.GetString(170), m_strPlikProfilu));
				fs = new FileStream(m_strPlikProfilu, FileMode.Create, FileAccess.Write);
				dsp = new System.Security.Cryptography.DESCryptoServiceProvider();
				ict = dsp.CreateEncryptor(GLCDESKeys.GetKey(), GLCDESKeys.GetIV());
				cs = new System.Security.Cryptography.CryptoStream(fs, ict, System.Security.Cryptography.CryptoStreamMode.Write);
				tw = new StreamWriter(cs, new UnicodeEncoding());
				// The profile consists of this single line.
				tw.WriteLine(m_Config.RodzajBazy);
				// Closing here finishes the encrypted file before the status panel is updated. The
				// Close calls in finally also cover the exception path, and closing an already
				// closed stream has no effect.
				tw.Close();
				cs.Close();
				fs.Close();

				sbpProfil.Text = String.Format("A: {0}", m_Config.RodzajBazy);
				strMessage = String.Format(VELMEFENStrings.GetString(171), m_strPlikProfilu);
				LogMessage(strMessage);
				ShortScreenLineMessage(strMessage);
			}
			catch (Exception ex) {
				strMessage = String.Format(VELMEFENStrings.GetString(172), m_strPlikProfilu);
				LogMessage(strMessage);
				LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());
				ShortScreenLineMessage(strMessage);
				bRetVal = false;
			}
			finally {
				if (tw != null)
					tw.Close();
				if (cs != null)
					cs.Close();
				if (fs != null)
					fs.Close();
			}

			return bRetVal;
		}


		/// <summary>
		/// Funckja tworzenia połączenia do bazy i zwraca wskaźnik do połączenia.
		/// </summary>
		/// <param name="strServer">Serwer.</param>
		/// <param name="strUser">Nazwa użytkownika.</param>
		/// <param name="strPwd">Hasło użytkownika.</param>
		/// <param name="strDatabase">Baza docelowa.</param>
		/// <returns></returns>
		protected SqlConnection ConnectAs(String strServer, String strUser, String strPwd, String strDatabase)
		{
			SqlConnection cnRetVal = null;
			String strMessage = "";
			String strConnectionString = "";

			// Tworzenie stringu połączenia
			SqlConnectionStringBuilder csbBuilder = new SqlConnectionStringBuilder();
			// Null values are turned into empty strings before they are passed to the builder
			// properties.
			csbBuilder.DataSource = strServer ?? "";
			csbBuilder.UserID = strUser ?? "";
			csbBuilder.Password = strPwd ?? "";
			// strDatabase must not be null. An empty string leaves InitialCatalog unset, so the
			// server's default database is used and the log shows DEFAULT.
			if (strDatabase.Length > 0)
				csbBuilder.InitialCatalog = strDatabase;
			// Bez pooling'u
			csbBuilder.Pooling = false;
			// Pooling is off, so every Open makes a new physical connection and checks the
			// credentials again.
			strConnectionString = csbBuilder.ConnectionString;
			try {
				cnRetVal = new SqlConnection(strConnectionString);
				LogMessage(String.Format(VELMEFENStrings.GetString(173), strServer, strUser, (strDatabase.Length > 0) ? strDatabase : "DEFAULT"));
				cnRetVal.Open();
				LogMessage(String.Format(VELMEFENStrings.GetString(174), strServer));
			}
			catch (SqlException sqlex) {
				cnRetVal = null;
				// Every SqlException ends in a VELMEFENGeneralException that carries the chosen
				// message and the original as its inner exception, so a failure reaches callers as
				// an exception.
				switch (sqlex.Number) {
					case 17: // SQL Server nie istnieje lub brak dostępu - 17
						strMessage = VELMEFENStrings.GetString(175);
						LogMessage(strMessage);
						break;
					case 18456: // Nieprawidłowy login użytkownika - 18456
						strMessage = VELMEFENStrings.GetString(176);
						LogMessage(strMessage);
						break;
					default:
						strMessage = VELMEFENStrings.GetString(177);
						break;
				}
				LogMessage(strMessage);
				LogMessage(VELMEFENStrings.GetString(123) + sqlex.ToString());
				throw new VELMEFENGeneralException(strMessage, sqlex);
			}
			catch (Exception ex) {
				cnRetVal = null;
				// Other failures, such as a bad connection string, give a message that names the
				// server, user and database.
				strMessage = String.Format(VELMEFENStrings.GetString(178), strServer, strUser, (strDatabase.Length > 0) ? strDatabase : "DEFAULT");
				LogMessage(strMessage);
				LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());
				throw new VELMEFENGeneralException(strMessage, ex);
			}

			return cnRetVal;
		}

		/// <summary>
		/// Funkcja przeszukuje listę baz poszukując nazwy bazy i zapamiętuje czy baza istnieje.
		/// </summary>
		/// <param name="cnSerwer">Wskaźnik do połączenia z serwerem.</param>
		/// <param name="strNazwaBazy">Nazwa bazy.</param>
		/// <returns>Czy baza istnieje.</returns>
		protected VELMEFENStatus SprawdzBaze(SqlConnection cnSerwer, String strNazwaBazy)
		{
			SqlCommand cmCommand = null;
			SqlDataReader drReader = null;
			VELMEFENStatus gsRetVal = new VELMEFENStatus();
			String strMessage = "";
			String strCompareName = "";

			// Runs on whatever database the connection currently uses; the three-part name still
			// reads master's list.
			cmCommand = new SqlCommand(@"SELECT * FROM master..sysdatabases", cnSerwer);
			try {
				LogMessage(VELMEFENStrings.GetString(179));
				drReader = cmCommand.ExecuteReader();
				while (drReader.Read()) {
					// Column 0 is trimmed and both names are upper-cased, so "Sales " and "sales"
					// both become SALES and match.
					strCompareName = drReader.GetString(0).Trim().ToUpper();
					// strNazwaBazy must not be null.
					if (strCompareName == strNazwaBazy.ToUpper()) {
						// No match leaves the status empty, which the callers read as a missing
						// database.
						gsRetVal.Add(EnumVELMEFENStatus.DB_exists);
						LogMessage(String.Format(VELMEFENStrings.GetString(180), strNazwaBazy));
						// The loop stops at the first match; finally then closes the reader so the
						// connection is free for ChangeDatabase and later commands.
						break;
					}
				}
			}
			catch (Exception ex) {
				strMessage = VELMEFENStrings.GetString(181);
				LogMessage(strMessage);
				LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());
				// The failure is logged and rethrown wrapped, so the caller's
				// VELMEFENGeneralException handler shows it.
				throw new VELMEFENGeneralException(strMessage, ex);
			}
			finally {
				if (drReader != null && drReader.IsClosed == false)
					drReader.Close();
			}

			return gsRetVal;
		}
	}
}
