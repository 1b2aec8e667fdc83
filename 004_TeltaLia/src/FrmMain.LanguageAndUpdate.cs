/*
 * Switches the form's UI language, runs one SQL script file, changes the database profile and
 * applies an update package to a SQL Server database. The strings file name is kept as a single
 * line in the file at m_strPlikJezyka; CzytajNapisy reads it, loads the strings and relabels the
 * controls. The update handler connects as the SA login to master and checks the database. It then
 * unpacks the configured zip into a temporary folder, reads the control file, finds a license,
 * copies the XML descriptor and runs Aktualizacja. After that it repairs user rights, reloads
 * PlikiExe, calls Start2 and creates the marker file. The checks share their results through the
 * flags in m_VELMEFENStatus.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.Data.SqlTypes;

namespace TeltaLia
{
	public partial class FrmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Replaces the whole content of the language file with one line, the strings file name, so
		/// the file never holds more than the latest choice.
		/// </summary>
		protected void ZapiszPlikNapisow(string strPlikNapisow)
		{
			StreamWriter sw=null;
			sw = new StreamWriter(m_strPlikJezyka);
			sw.WriteLine(strPlikNapisow);
			sw.Close();
		}

		/// <summary>
		/// Reads the remembered strings file name from the first line of the language file, but
		/// only when that file is set and exists. It builds a full path under the startup folder
		/// and passes it to VELMEFENStrings.Czytaj, which loads the table that GetString uses. An
		/// empty name falls back to PlikPodstawowy.
		/// </summary>
		private void CzytajNapisy()
		{
			StreamReader sr=null;
			string strPlikJezyka="";
			string strRetVal="";

			if (m_strPlikJezyka!=""&&File.Exists(m_strPlikJezyka))
			{
				sr = new StreamReader(m_strPlikJezyka);
				strPlikJezyka = sr.ReadLine();
				sr.Close();
			}

			// The conditional adds a backslash only when StartupPath does not already end in one,
			// so the file name is never glued straight onto the folder name.
			strRetVal=AlleVan.VELMEFENStrings.Czytaj(Application.StartupPath+(Application.StartupPath[Application.StartupPath.Length-1]=='\\'?"":@"\")+(strPlikJezyka!=""?strPlikJezyka:AlleVan.VELMEFENStrings.PlikPodstawowy));
			// Czytaj returns a file name; when it differs from the one read, for example after the
			// fallback on first run, it is saved so the next start reads it directly.
			if (strRetVal!=strPlikJezyka) ZapiszPlikNapisow(strRetVal);

			UstawNapisy();
		}

		/// <summary>
		/// Gives each tab page, label and button its caption by a fixed index (1 to 38) into the
		/// loaded string table. A new control needs its own index that the strings file defines;
		/// reusing an index gives two controls the same text.
		/// </summary>
		private void UstawNapisy()
		{
			this.tpSerwer.Text = AlleVan.VELMEFENStrings.GetString(1);
			this.lProfil.Text = AlleVan.VELMEFENStrings.GetString(2);
			this.btnProfil.Text = AlleVan.VELMEFENStrings.GetString(3);
			this.lKillProc.Text = AlleVan.VELMEFENStrings.GetString(4);
			this.lRevokeAccess.Text = AlleVan.VELMEFENStrings.GetString(5);
			this.btnKillProc.Text = AlleVan.VELMEFENStrings.GetString(6);
			this.btnRevokeAccess.Text = AlleVan.VELMEFENStrings.GetString(7);
			this.lKoniec.Text = AlleVan.VELMEFENStrings.GetString(8);
			this.lTest.Text = AlleVan.VELMEFENStrings.GetString(9);
			this.lKonfiguracja.Text = AlleVan.VELMEFENStrings.GetString(10);
			this.btnKoniec.Text = AlleVan.VELMEFENStrings.GetString(11);
			this.btnTest.Text = AlleVan.VELMEFENStrings.GetString(12);
			this.btnKonfiguracja.Text = AlleVan.VELMEFENStrings.GetString(13);
			this.tpInstalacja.Text = AlleVan.VELMEFENStrings.GetString(14);
			this.lUsunBaze.Text = AlleVan.VELMEFENStrings.GetString(15);
			this.lUpgrade.Text = AlleVan.VELMEFENStrings.GetString(16);
			this.lInstalacja.Text = AlleVan.VELMEFENStrings.GetString(17);
			this.btnUsunBaze.Text = AlleVan.VELMEFENStrings.GetString(18);
			this.btnUpgrade.Text = AlleVan.VELMEFENStrings.GetString(19);
			this.btnInstalacja.Text = AlleVan.VELMEFENStrings.GetString(20);
			this.tpArchiwizacja.Text = AlleVan.VELMEFENStrings.GetString(21);
			this.lTruncateLog.Text = AlleVan.VELMEFENStrings.GetString(22);
			this.btnTruncateLog.Text = AlleVan.VELMEFENStrings.GetString(23);
			this.lAttach.Text = AlleVan.VELMEFENStrings.GetString(24);
			this.lDetach.Text = AlleVan.VELMEFENStrings.GetString(25);
			this.lRestore.Text = AlleVan.VELMEFENStrings.GetString(26);
			this.lBackup.Text = AlleVan.VELMEFENStrings.GetString(27);
			this.btnAttach.Text = AlleVan.VELMEFENStrings.GetString(28);
			this.btnDetach.Text = AlleVan.VELMEFENStrings.GetString(29);
			this.btnRestore.Text = AlleVan.VELMEFENStrings.GetString(30);
			this.btnBackup.Text = AlleVan.VELMEFENStrings.GetString(31);
			this.tpInne.Text = AlleVan.VELMEFENStrings.GetString(32);
			this.lQueryByHand.Text = AlleVan.VELMEFENStrings.GetString(33);
			this.btnQueryByHand.Text = AlleVan.VELMEFENStrings.GetString(34);
			this.btnJezyk.Text = AlleVan.VELMEFENStrings.GetString(35);
			this.lJezyk.Text = AlleVan.VELMEFENStrings.GetString(36);
			this.btnAktualizujProgram.Text = AlleVan.VELMEFENStrings.GetString(37);
			this.lAktualizujProgram.Text = AlleVan.VELMEFENStrings.GetString(38);
		}

		/// <summary>
		/// Runs a whole script file against the server as one command inside one transaction, and
		/// commits only if ExecuteNonQuery returns normally. Any exception is logged in full, shown
		/// to the user and, if the transaction was started, followed by a rollback. The finally
		/// block closes the reader and the connection whichever path was taken.
		/// </summary>
		protected void WykonajSkrypt(string strPlik)
		{
			SqlConnection cnSerwer=null;
			SqlTransaction transaction=null;
			SqlCommand cmdCmd=null;
			string strZapytanie="";
			string strBuf="";
			string strMessage="";
			string strCaption=AlleVan.VELMEFENStrings.GetString(534);
			StreamReader srPlik=null;

			try
			{
				strMessage =  string.Format(AlleVan.VELMEFENStrings.GetString(536),strPlik);
				LogMessage(strMessage);
				ShortScreenLineMessage(strMessage);

				strMessage =  string.Format(AlleVan.VELMEFENStrings.GetString(537),strPlik);
				LogMessage(strMessage);

				srPlik = new StreamReader(strPlik);
				// Reads until ReadLine returns null at end of file; every line gets endl appended,
				// so a three-line file gives three lines each ending in endl.
				do
				{
					strBuf = srPlik.ReadLine();
					if (strBuf!=null) strZapytanie+=strBuf+endl;
				}while(strBuf!=null);

				strMessage =  string.Format(AlleVan.VELMEFENStrings.GetString(538),strPlik);
				LogMessage(strMessage);
				ShortScreenLineMessage(strMessage);

				// The script text is sent as a single command, so it must be valid as one batch;
				// SqlCommand does not interpret batch separators such as GO.
				LogMessage(AlleVan.VELMEFENStrings.GetString(539)+strZapytanie);
				// Uses the configured user and database when m_bParametryWskazanoUzytkownika is
				// set; otherwise it uses the SA login with an empty database name.
				if (m_bParametryWskazanoUzytkownika)
					cnSerwer = ConnectAs(m_strSerwer, m_strUzytkownik, m_strUzytkownikPWD, m_strNazwaBazy);
				else
					cnSerwer = ConnectAs(m_strSerwer, m_strSA, m_strSAPWD, "");

				// A null connection means the login failed; the method shows an error and returns,
				// and the finally block still runs.
				if (cnSerwer==null)
				{
					strMessage =  AlleVan.VELMEFENStrings.GetString(232)+endl+AlleVan.VELMEFENStrings.GetString(540);
					ScreenMessage(strMessage, strCaption, MessageBoxIcon.Error);
					return;
				}

				strMessage =  string.Format(AlleVan.VELMEFENStrings.GetString(541),m_strNazwaBazy);
				LogMessage(strMessage);

				// The transaction starts only after the connection is confirmed; until then
				// transaction stays null, which the catch uses to decide on the rollback note and
				// the rollback.
				transaction=cnSerwer.BeginTransaction();

				strMessage =  string.Format(AlleVan.VELMEFENStrings.GetString(542),m_strNazwaBazy);
				LogMessage(strMessage);

				strMessage =  string.Format(AlleVan.VELMEFENStrings.GetString(543),m_strNazwaBazy);
				LogMessage(strMessage);

				cmdCmd = new SqlCommand(strZapytanie,cnSerwer,transaction);
				// 3600 seconds, one hour, lets long scripts finish instead of hitting the default
				// command timeout.
				cmdCmd.CommandTimeout=3600;
				cmdCmd.ExecuteNonQuery();

				strMessage =  string.Format(AlleVan.VELMEFENStrings.GetString(544),m_strNazwaBazy);
				LogMessage(strMessage);

				strMessage =  string.Format(AlleVan.VELMEFENStrings.GetString(545),m_strNazwaBazy);
				LogMessage(strMessage);
				transaction.Commit();

				strMessage =  string.Format(AlleVan.VELMEFENStrings.GetString(546),m_strNazwaBazy);
				LogMessage(strMessage);

				strMessage =  AlleVan.VELMEFENStrings.GetString(547);
				LogMessage(strMessage);
				ScreenMessage(strMessage, strCaption, MessageBoxIcon.Information);
			}
			catch (Exception exc)
			{
				strMessage = AlleVan.VELMEFENStrings.GetString(548);
				LogMessage(strMessage);
				LogMessage(AlleVan.VELMEFENStrings.GetString(123)+exc.ToString());
				strMessage = strMessage+endl+AlleVan.VELMEFENStrings.GetString(123)+exc.Message+endl+AlleVan.VELMEFENStrings.GetString(535);
				if (transaction!=null) strMessage+=endl+AlleVan.VELMEFENStrings.GetString(549);
				ScreenMessage(strMessage, strCaption, MessageBoxIcon.Error);

				if (transaction!=null)
				{
					// The rollback has its own try so that a second failure, for example on a
					// broken connection, is only logged and does not escape the outer catch.
					try
					{
						strMessage = string.Format(AlleVan.VELMEFENStrings.GetString(550),m_strNazwaBazy);
						LogMessage(strMessage);
						transaction.Rollback();
						strMessage = string.Format(AlleVan.VELMEFENStrings.GetString(551),m_strNazwaBazy);
						LogMessage(strMessage);
					}
					catch (Exception excRoll)
					{
						strMessage = AlleVan.VELMEFENStrings.GetString(552);
						LogMessage(strMessage);
						LogMessage(AlleVan.VELMEFENStrings.GetString(123)+excRoll.ToString());
					}
				}
			}
			finally
			{
				if (srPlik!=null) srPlik.Close();
				if (cnSerwer!=null&&cnSerwer.State!=System.Data.ConnectionState.Closed) cnSerwer.Close();
			}
		}

		/// <summary>
		/// Shows the profile dialog preset with the current database kind. On OK it replaces
		/// m_Config with the configuration for the chosen kind and applies its defaults, then saves
		/// the profile and rereads the configuration. Cancel changes nothing. The finally block
		/// disposes the dialog on every path, but exceptions still propagate because there is no
		/// catch.
		/// </summary>
		private void btnProfil_Click(object sender, System.EventArgs e)
		{
			AlleVan.FrmProfil frmPrf=null;
			string strMessage="";

			try
			{
				frmPrf = new AlleVan.FrmProfil();
				frmPrf.RodzajBazy = m_Config.RodzajBazy;
				if (frmPrf.ShowDialog()==DialogResult.OK)
				{
					strMessage =  string.Format(AlleVan.VELMEFENStrings.GetString(553),frmPrf.RodzajBazy);
					LogMessage(strMessage);
					ShortScreenLineMessage(strMessage);
					m_Config = AlleVan.VELMEFENConfig.GetConfig(frmPrf.RodzajBazy);
					SetDefaults(m_Config);
					// Program update is offered only for the ChartSQL profile; every other kind
					// disables the button.
					switch (m_Config.RodzajBazy)
					{
						case AlleVan.ERodzajBazy.ChartSQL:
							btnAktualizujProgram.Enabled=true;
							break;
						default:
							btnAktualizujProgram.Enabled=false;
							break;
					}
					// The profile is saved before CzytajKonfiguracje is called, so the reread runs
					// after the new choice is stored.
					ZapiszProfil();
					CzytajKonfiguracje();
				}				
			}
			finally
			{
				if (frmPrf!=null)
				{
					frmPrf.Dispose();
					frmPrf=null;
				}
			}
		}

		/// <summary>
		/// On OK writes the chosen strings file name first, then calls CzytajNapisy, which reads
		/// that name back, loads it and relabels every control.
		/// </summary>
		private void btnJezyk_Click(object sender, System.EventArgs e)
		{
			AlleVan.FrmZmienJezyk frmJezyk = new AlleVan.FrmZmienJezyk();
			string strPlikJezyka="";

			if (frmJezyk.ShowDialog()==DialogResult.OK)
			{
				strPlikJezyka = frmJezyk.WybranyJezyk;
				ZapiszPlikNapisow(strPlikJezyka);
				CzytajNapisy();
			}
			frmJezyk.Dispose();
		}

		/// <summary>
		/// Applies an update package. Each failed check shows or logs a message and returns early,
		/// and the finally block cleans up after every exit. Most steps write to the log and the
		/// status line, so the log traces how far a run got.
		/// </summary>
		private void btnAktualizujProgram_Click(object sender, System.EventArgs e)
		{
			SqlConnection cnSerwer=null;
			FrmKonfiguracjaSerwera frmConnect=null;
			AlleVan.VELMEFENStatus mydbVELMEFENStatus=null;
			string strInfo="";
			string strCaption = AlleVan.VELMEFENStrings.GetString(253);
			string strPlikXML="";
			DateTime dtWersjaDataAktualizacji = new DateTime(2000,1,1);
			string strKatalogTMP="";
			string strWersja="";
			Chilkat.Zip zip=null;
			CNNET.CzytnikLicencji czytnik=null;
			SqlCommand cmdPlikiExe=null;
			SqlCommand cmdDelete=null;
			bool bPlikiExe=false;
			bool bAktualizacja=false;
			string[] plikiDoAktualizacji=null;

			try
			{
				// The connection dialog appears only when the server or SA login is missing. Its
				// Closing handler is attached here and removed in the finally block.
				if (m_strSerwer.Length==0||m_strSA.Length==0)
				{
					frmConnect = new FrmKonfiguracjaSerwera();
					frmConnect.Closing +=new CancelEventHandler(this.frmKonfiguracja_Closing);
					frmConnect.DomyslnaNazwaBazy = m_Config.DomyslnaBaza;
					frmConnect.Serwer = m_strSerwer;
					frmConnect.SA = m_strSA;
					frmConnect.SAPWD = m_strSAPWD;
					frmConnect.IstniejacyUzytkownik = m_strUzytkownik;
					frmConnect.IstniejacyHaslo = m_strUzytkownikPWD;
					frmConnect.NazwaBazy = m_strNazwaBazy;

					if (frmConnect.ShowDialog(true)!=DialogResult.OK)
					{
						strInfo = AlleVan.VELMEFENStrings.GetString(231);
						LogMessage(strInfo);
						strInfo+=endl+AlleVan.VELMEFENStrings.GetString(261);
						ScreenMessage(strInfo, strCaption, MessageBoxIcon.Information);
						return;
					}
				}

				// Always connects as the SA login to master, whatever
				// m_bParametryWskazanoUzytkownika says; later steps switch database with
				// ChangeDatabase.
				cnSerwer = ConnectAs(m_strSerwer, m_strSA, m_strSAPWD, "master");
				m_VELMEFENStatus.Add(AlleVan.EnumVELMEFENStatus.ServerFound|AlleVan.EnumVELMEFENStatus.SA_OK);
				if (cnSerwer==null)
				{
					strInfo =  AlleVan.VELMEFENStrings.GetString(232)+endl+AlleVan.VELMEFENStrings.GetString(261);
					ScreenMessage(strInfo, strCaption, MessageBoxIcon.Error);
					return;
				}

				// DB_exists is cleared before SprawdzBaze so that a flag left from an earlier
				// check cannot survive; the flags SprawdzBaze returns are then merged in.
				m_VELMEFENStatus.Del(AlleVan.EnumVELMEFENStatus.DB_exists);
				mydbVELMEFENStatus = SprawdzBaze(cnSerwer, m_strNazwaBazy);
				if (mydbVELMEFENStatus!=null) m_VELMEFENStatus.Add(mydbVELMEFENStatus);

				if (!m_VELMEFENStatus.IsSet(AlleVan.EnumVELMEFENStatus.DB_exists))
				{
					strInfo =  string.Format(AlleVan.VELMEFENStrings.GetString(262), m_strNazwaBazy);
					LogMessage(strInfo);
					strInfo+=endl+AlleVan.VELMEFENStrings.GetString(125);
					ScreenMessage(strInfo, strCaption, MessageBoxIcon.Information);
					return;
				}

				// Sprawdzam, czy plik aktualizacji istnieje
				if (!File.Exists(m_Config.PlikZip))
				{
					strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2000),m_Config.PlikZip);
					LogMessage(strInfo);
					strInfo+=endl+AlleVan.VELMEFENStrings.GetString(125);
					ScreenMessage(strInfo, strCaption, MessageBoxIcon.Information);
					return;
				}

				// Konfiguruję katalog tymczasowy
				strKatalogTMP = Application.StartupPath
					+(Application.StartupPath.EndsWith(@"\")?"":@"\")
					+string.Format("{0}{1}{2}{3}{4}",DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,DateTime.Now.Hour,DateTime.Now.Minute,DateTime.Now.Second)+@"\";

				strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2001),strKatalogTMP);
				LogMessage(strInfo);
				ShortScreenLineMessage(strInfo);

				if (!Directory.Exists(strKatalogTMP)) Directory.CreateDirectory(strKatalogTMP);

				// Rozpakowuję plik aktualizacji do katalogu tymczasowego
				strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2002),strKatalogTMP);
				LogMessage(strInfo);
				ShortScreenLineMessage(strInfo);

				// Unpacks every entry into the temporary folder; later steps find the control
				// file, XML descriptor and file list as strKatalogTMP plus their configured names.
				zip = new Chilkat.Zip();
				zip.UnlockComponent("CHILKAT_UNLOCK_CODE");
				zip.OpenZip(m_Config.PlikZip);
				zip.Extract(strKatalogTMP);
				zip.CloseZip();

				// Sprawdzam, czy plik kontrolny istnieje
				strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2003),strKatalogTMP+m_Config.PlikKontrolny);
				LogMessage(strInfo);
				ShortScreenLineMessage(strInfo);

				// The control file supplies the version string passed to Start2 and the date that
				// any license must cover.
				if (OdczytajWersjeAktualizacji(strKatalogTMP+m_Config.PlikKontrolny,ref strWersja,ref dtWersjaDataAktualizacji))
				{
					strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2004),strKatalogTMP+m_Config.PlikKontrolny);
					LogMessage(strInfo);
					ShortScreenLineMessage(strInfo);
				}
				else
				{
					strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2005),strKatalogTMP+m_Config.PlikKontrolny);
					LogMessage(strInfo);
					strInfo+=endl+AlleVan.VELMEFENStrings.GetString(125);
					ScreenMessage(strInfo, strCaption, MessageBoxIcon.Error);
					return;
				}

				// Sprawdzam licencję w SQL Serverze
				if (m_VELMEFENStatus.IsSet(AlleVan.EnumVELMEFENStatus.DB_exists)) cnSerwer.ChangeDatabase(m_strNazwaBazy);
				strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2010));
				LogMessage(strInfo);
				ShortScreenLineMessage(strInfo);

				// A license stored in the database is tried first, then license files on disk. If
				// neither is found, the user chooses between stopping (No) and continuing without
				// a license (Yes).
				czytnik = OdczytajLicencje(cnSerwer, m_Config, dtWersjaDataAktualizacji);
				if (czytnik==null)
				{
					czytnik=OdczytajLicencjeZDysku(m_Config, dtWersjaDataAktualizacji);
				}

				if (czytnik==null)
				{
					strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2011));
					LogMessage(strInfo);
					strInfo+=endl+string.Format(AlleVan.VELMEFENStrings.GetString(2013));
					if (MessageBox.Show(strInfo,strCaption,MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.No)
					{
						strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2014));
						LogMessage(strInfo);
						return;
					}
					else
					{
						strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2015));
						LogMessage(strInfo);
						ShortScreenLineMessage(strInfo);
					}
				}
				else
				{
					// The license number is cast to int only for display in the message.
					strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2012),(int)czytnik.m_dNumerLicencji);
					LogMessage(strInfo);
					ShortScreenLineMessage(strInfo);
				}

				// Kopiuję plik XML tymczasowego katalogu do bieżącego
				LogMessage(AlleVan.VELMEFENStrings.GetString(254));
				// Without the XML descriptor in the package, the run is only logged and ends here.
				if (!File.Exists(strKatalogTMP+m_Config.XML))
				{
					strInfo = AlleVan.VELMEFENStrings.GetString(255);
					strInfo+=" "+string.Format(AlleVan.VELMEFENStrings.GetString(257),m_Config.XML);
					LogMessage(strInfo);
					return;
				}

				strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2016),strKatalogTMP+m_Config.XML,m_Config.XML);
				LogMessage(strInfo);
				ShortScreenLineMessage(strInfo);
				// Overwrites the descriptor at the path m_Config.XML names, so the reload below
				// reads the packaged copy.
				File.Copy(strKatalogTMP+m_Config.XML,m_Config.XML,true);

				strPlikXML = m_Config.XML;

				strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2017));
				LogMessage(strInfo);
				ShortScreenLineMessage(strInfo);

				LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(258),strPlikXML));
				// The dataset is cleared first so rows from the old descriptor do not mix in.
				// AcceptChanges marks the loaded rows as unchanged, and Wersje[0] needs at least
				// one version row, or the generic catch reports the failure.
				dsObiekty.Clear();
				dsObiekty.ReadXml(strPlikXML,XmlReadMode.IgnoreSchema);
				dsObiekty.AcceptChanges();
				strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(259),dsObiekty.Wersje[0].Wersja);
				LogMessage(strInfo);
				ShortScreenLineMessage(strInfo);

				// Nie będę sprawdzał wersji. Jeżeli serwer VELMEFENPoBaza istnieje i baza także to wykonuję aktualizację.
				if (m_VELMEFENStatus.IsSet(AlleVan.EnumVELMEFENStatus.ServerFound)&&m_VELMEFENStatus.IsSet(AlleVan.EnumVELMEFENStatus.SA_OK)&&m_VELMEFENStatus.IsSet(AlleVan.EnumVELMEFENStatus.DB_exists))
					bAktualizacja = Aktualizacja(cnSerwer);

				if (bAktualizacja)
				{
					// Rights are repaired only when a user login is configured. The three user
					// flags are cleared and checked again, and the missing pieces are added in
					// order: login, database access (revoked and granted again when User_dropuser
					// is set), db_owner role, default database. Each step merges the flags it
					// reports.
					if (m_strUzytkownik.Length!=0)
					{
						mydbVELMEFENStatus=new AlleVan.VELMEFENStatus();
						mydbVELMEFENStatus.Add(AlleVan.EnumVELMEFENStatus.User_exists|AlleVan.EnumVELMEFENStatus.User_db_owner|AlleVan.EnumVELMEFENStatus.User_default_db);
						m_VELMEFENStatus.Del(mydbVELMEFENStatus);

						mydbVELMEFENStatus = SprawdzPrawaUzytkownika(cnSerwer, m_strUzytkownik, m_strNazwaBazy);
						if (mydbVELMEFENStatus!=null) m_VELMEFENStatus.Add(mydbVELMEFENStatus);

						// Użytkownik nie istnieje
						if (!m_VELMEFENStatus.IsSet(AlleVan.EnumVELMEFENStatus.Login_exists))
						{
							mydbVELMEFENStatus = AddLogin(cnSerwer, m_strUzytkownik, m_strUzytkownikPWD);
							if (mydbVELMEFENStatus!=null) m_VELMEFENStatus.Add(mydbVELMEFENStatus);
						}

						if (m_VELMEFENStatus.IsSet(AlleVan.EnumVELMEFENStatus.User_exists)&&m_VELMEFENStatus.IsSet(AlleVan.EnumVELMEFENStatus.User_dropuser))
						{
							mydbVELMEFENStatus = RevokeDBAccess(cnSerwer, m_strUzytkownik, m_strNazwaBazy);
							if (mydbVELMEFENStatus!=null) m_VELMEFENStatus.Del(mydbVELMEFENStatus);
						}

						// Nadaję dostęp do bazy użytkownikowi
						if (!m_VELMEFENStatus.IsSet(AlleVan.EnumVELMEFENStatus.User_exists))
						{
							mydbVELMEFENStatus = GrantDBAccess(cnSerwer, m_strUzytkownik, m_strNazwaBazy);
							if (mydbVELMEFENStatus!=null) m_VELMEFENStatus.Add(mydbVELMEFENStatus);
						}

						// Użytkownik jest właścicielem bazy
						if (!m_VELMEFENStatus.IsSet(AlleVan.EnumVELMEFENStatus.User_db_owner))
						{
							mydbVELMEFENStatus = AddUserToRoleMemberDBOwner(cnSerwer, m_strUzytkownik, m_strNazwaBazy);
							if (mydbVELMEFENStatus!=null) m_VELMEFENStatus.Add(mydbVELMEFENStatus);
						}

						// Ustawiam domyślną bazę użytkownika
						if (!m_VELMEFENStatus.IsSet(AlleVan.EnumVELMEFENStatus.User_default_db))
						{
							mydbVELMEFENStatus = SetDefaultDB(cnSerwer, m_strUzytkownik, m_strNazwaBazy);
							if (mydbVELMEFENStatus!=null) m_VELMEFENStatus.Add(mydbVELMEFENStatus);
						}
					}
					
					// Wykonuję aktualizację plików exe w bazie danych
					if (m_VELMEFENStatus.IsSet(AlleVan.EnumVELMEFENStatus.DB_exists)&&m_VELMEFENStatus.IsSet(AlleVan.EnumVELMEFENStatus.User_db_owner)&&File.Exists(strKatalogTMP+m_Config.PlikListaPlikow))
					{
						cnSerwer.ChangeDatabase(m_strNazwaBazy);

						strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2020),"PlikiExe");
						LogMessage(strInfo);

						// Checks for a user table (xType 'U') named PlikiExe in any letter case
						// through SysObjects.
						cmdPlikiExe = new SqlCommand("SELECT COUNT(*) FROM SysObjects WHERE UPPER(Name) = 'PLIKIEXE' AND xType = 'U'");
						cmdPlikiExe.Connection = cnSerwer;
						bPlikiExe = Convert.ToInt32(cmdPlikiExe.ExecuteScalar())>0;
						if (!bPlikiExe)
						{
							strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2022),"PlikiExe");
							LogMessage(strInfo);
							strInfo+=endl+AlleVan.VELMEFENStrings.GetString(125);
							ScreenMessage(strInfo, strCaption, MessageBoxIcon.Error);
							return;
						}

						strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2021),"PlikiExe");
						LogMessage(strInfo);
						plikiDoAktualizacji = CzytajListePlikow(strKatalogTMP+m_Config.PlikListaPlikow);

						// Rows are deleted only when the list has entries, so an empty or
						// unreadable list leaves the table as it was. After the delete, blank
						// names and files missing from the temporary folder are skipped, so they
						// end up with no row.
						if (plikiDoAktualizacji!=null&&plikiDoAktualizacji.Length>0)
						{
							cmdDelete = new SqlCommand("DELETE FROM PlikiExe");
							cmdDelete.Connection = cnSerwer;
							cmdDelete.CommandTimeout=600;
							cmdDelete.ExecuteNonQuery();

							strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2023),"PlikiExe");
							LogMessage(strInfo);
							ShortScreenLineMessage(strInfo);

							for (int inx=0;inx<plikiDoAktualizacji.Length;inx++)
								if (plikiDoAktualizacji[inx]!=""&&File.Exists(strKatalogTMP+plikiDoAktualizacji[inx]))
									ZapiszPlik(cnSerwer, strKatalogTMP, plikiDoAktualizacji[inx], m_Config);

							strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2023),"PlikiExe");
							LogMessage(strInfo);
							ShortScreenLineMessage(strInfo);
						}
					
						// Wykonuję procedurę Start2
						strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2030));
						LogMessage(strInfo);
						ShortScreenLineMessage(strInfo);
						// Start2 and the marker file run inside the PlikiExe branch even when the
						// file list was empty.
						WywolajProcedureStart(cnSerwer, strWersja, m_Config);

						strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2031));
						LogMessage(strInfo);
						ShortScreenLineMessage(strInfo);

						strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2032));
						LogMessage(strInfo);
						ShortScreenLineMessage(strInfo);
						ZapiszPlikStartowy(m_Config);

						strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2033));
						LogMessage(strInfo);
						ShortScreenLineMessage(strInfo);

						strInfo = string.Format(AlleVan.VELMEFENStrings.GetString(2034));
						LogMessage(strInfo);
						ScreenMessage(strInfo, strCaption, MessageBoxIcon.Information);
					}
				}	
			}
			catch (AlleVan.VELMEFENGeneralException excGeneral)
			{
				strInfo = AlleVan.VELMEFENStrings.GetString(263)+endl+AlleVan.VELMEFENStrings.GetString(264)+endl+excGeneral.Message+endl;
				if (excGeneral.InnerException!=null) strInfo+=excGeneral.InnerException.Message+endl;
				strInfo+=AlleVan.VELMEFENStrings.GetString(125);
				ScreenMessage(strInfo, strCaption, MessageBoxIcon.Error);
			}
			catch (Exception exc)
			{
				strInfo = AlleVan.VELMEFENStrings.GetString(265)+endl+AlleVan.VELMEFENStrings.GetString(264);
				LogMessage(strInfo);
				LogMessage(AlleVan.VELMEFENStrings.GetString(123)+exc.ToString());
				ScreenMessage(strInfo+endl+AlleVan.VELMEFENStrings.GetString(123)+exc.Message+endl+AlleVan.VELMEFENStrings.GetString(125), strCaption, MessageBoxIcon.Error);
			}
			finally
			{
				// Cleanup runs on every exit: the connection is closed, the dialog handler removed
				// and the dialog disposed. The temporary folder is deleted with its contents, and
				// a failed delete is only shown in a message box.
				if (cnSerwer!=null&&cnSerwer.State!=ConnectionState.Closed) cnSerwer.Close();

				if (frmConnect!=null)
				{
					frmConnect.Closing -= new CancelEventHandler(this.frmKonfiguracja_Closing);
					frmConnect.Dispose();
				}

				if (Directory.Exists(strKatalogTMP))
				{
					try
					{
						Directory.Delete(strKatalogTMP, true);
					}
					catch (Exception exc)
					{
						MessageBox.Show(exc.Message);
					}
				}
			}
		}

		/// <summary>
		/// Loads a whole file into a byte array in one Read call; returns null when the file does
		/// not exist.
		/// </summary>
		private byte[] OdczytPlikuDoPamieci(string strNazwaPliku)
		{
			byte[] bPlik=null;

			if (File.Exists(strNazwaPliku))
			{
				using(FileStream f=File.OpenRead(strNazwaPliku))
				{
					bPlik = new byte[f.Length];
					f.Read(bPlik,0,(int)f.Length);
				}
			}

			return bPlik;
		}

		/// <summary>
		/// Looks for a Licencja table in the connection's current database and reads column 0 of
		/// each row as text. The text becomes bytes through Encoding.Default before it is parsed.
		/// For GSzefSQL and ChartSQL the first license that fits the profile and date is returned.
		/// For example, number 41234567 / 10000000 = 4.12 cuts to 4, which ChartSQL accepts if
		/// m_dtUpgrade is not before the control date. Other profile kinds take the first row.
		/// </summary>
		protected CNNET.CzytnikLicencji OdczytajLicencje(SqlConnection cnSerwer, AlleVan.VELMEFENConfig config, DateTime dtDataAktualizacji)
		{
			SqlCommand cmdLicencja=null;
			SqlCommand cmdSelect=null;
			bool bLicencja=false;
			SqlDataReader reader=null;
			byte[] bDane=null;
			CNNET.CzytnikLicencji czytnik=null;

			cmdLicencja = new SqlCommand("SELECT COUNT(*) FROM SysObjects WHERE UPPER(Name) = 'LICENCJA' AND xType = 'U'");
			cmdLicencja.Connection = cnSerwer;
			bLicencja = Convert.ToInt32(cmdLicencja.ExecuteScalar())>0;
			if (bLicencja)
			{
				cmdSelect = new SqlCommand("SELECT * FROM Licencja");
				cmdSelect.Connection = cnSerwer;
				reader = cmdSelect.ExecuteReader();
				while (reader.Read())
				{
					string strDane = reader.GetString(0);
					bDane = System.Text.Encoding.Default.GetBytes(strDane);
					czytnik = new CNNET.CzytnikLicencji();
					// An empty column leaves the reader unparsed, and it still goes through the
					// profile check below.
					if (bDane.Length>0) czytnik.CzytajLicencje(bDane);
					switch (config.RodzajBazy)
					{
						case AlleVan.ERodzajBazy.GSzefSQL:
							if ((int)(czytnik.m_dNumerLicencji/10000000)!=1 || czytnik.m_dtUpgrade<dtDataAktualizacji) czytnik=null;
							break;
						case AlleVan.ERodzajBazy.ChartSQL:
							if ((int)(czytnik.m_dNumerLicencji/10000000)!=4 || czytnik.m_dtUpgrade<dtDataAktualizacji) czytnik=null;
							break;
					}
					if (czytnik!=null) break;
				}
				reader.Close();
			}
			return czytnik;
		}

		/// <summary>
		/// Maps the profile to a file pattern whose first digit matches the license number prefix
		/// checked in OdczytajLicencje. Other kinds get no pattern, and null is returned without
		/// searching.
		/// </summary>
		protected CNNET.CzytnikLicencji OdczytajLicencjeZDysku(AlleVan.VELMEFENConfig config, DateTime dtDataAktualizacji)
		{
			string strWzorzec="";
			CNNET.CzytnikLicencji czytnik=null;

			switch (config.RodzajBazy)
			{
				case AlleVan.ERodzajBazy.ChartSQL:
					strWzorzec = "4*.lic";
					break;
				case AlleVan.ERodzajBazy.GSzefSQL:
					strWzorzec = "1*.lic";
					break;
			}
			if (strWzorzec!="") czytnik = OdczytajLicencjeZDysku(Application.StartupPath, strWzorzec, dtDataAktualizacji);
			return czytnik;
		}

		/// <summary>
		/// Searches depth-first. Files in the folder come first, in GetFiles order, and the first
		/// whose upgrade date is not earlier than the control date wins. Otherwise each subfolder
		/// is searched in turn. Null means no match in the whole tree, and an unreadable folder
		/// throws to the caller.
		/// </summary>
		protected CNNET.CzytnikLicencji OdczytajLicencjeZDysku(string strKatalog, string strWzorzec, DateTime dtDataAktualizacji)
		{
			CNNET.CzytnikLicencji czytnik=null;
			string[] pliki=Directory.GetFiles(strKatalog, strWzorzec);
			for (int inx=0;inx<pliki.Length;inx++)
			{
				czytnik = new CNNET.CzytnikLicencji();
				czytnik.CzytajLicencje(pliki[inx]);
				if (czytnik.m_dtUpgrade<dtDataAktualizacji)
					czytnik=null;
				else
					break;
			}

			if (czytnik==null)
			{
				string[] katalogi=Directory.GetDirectories(strKatalog);
				for (int inx=0;inx<katalogi.Length;inx++)
				{
					czytnik = OdczytajLicencjeZDysku(katalogi[inx],strWzorzec,dtDataAktualizacji);
					if (czytnik!=null) break;
				}
			}

			return czytnik;
		}

		protected bool OdczytajWersjeAktualizacji(string strPlik, ref string strWersja, ref DateTime dtDataAktualizacji)
		{
			if (!File.Exists(strPlik)) return false;

			StreamReader srPlik = new StreamReader(strPlik);
			strWersja = srPlik.ReadLine();
			dtDataAktualizacji = Convert.ToDateTime(srPlik.ReadLine());
			srPlik.Close();	
			return true;
		}

		/// <summary>
		/// Calls stored procedure Start2 with a one-hour timeout. The MAC address is sent as NULL,
		/// the version as Char(10) and the profile name upper-cased, so ChartSQL is sent as
		/// CHARTSQL.
		/// </summary>
		protected void WywolajProcedureStart(SqlConnection cnSerwer, string strWersja, AlleVan.VELMEFENConfig config)
		{
			SqlCommand cmdStart=null;

			cmdStart = new SqlCommand();
			cmdStart.Connection = cnSerwer;
			cmdStart.CommandText = "Start2";
			cmdStart.CommandType = CommandType.StoredProcedure;
			cmdStart.CommandTimeout = 3600;
			cmdStart.Parameters.Add("@MACAddress",SqlDbType.VarChar, 50);
			cmdStart.Parameters.Add("@Wersja",SqlDbType.Char, 10);
			cmdStart.Parameters.Add("@Profil",SqlDbType.VarChar,20);
			cmdStart.Parameters["@MACAddress"].Value = System.DBNull.Value;
			cmdStart.Parameters["@Wersja"].Value = strWersja;
			cmdStart.Parameters["@Profil"].Value = config.RodzajBazy.ToString().ToUpper();
			cmdStart.ExecuteNonQuery();
		}

		/// <summary>
		/// Creates the file at PlikPobraniaPlikow, or empties it if it exists, and closes the
		/// handle at once so the empty file is not left locked.
		/// </summary>
		protected void ZapiszPlikStartowy(AlleVan.VELMEFENConfig config)
		{
			File.Create(config.PlikPobraniaPlikow).Close();
		}
	}
}
