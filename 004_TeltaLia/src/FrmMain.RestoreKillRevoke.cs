/*
 * Restores a SQL Server database from a backup file, ends the other sessions connected to a
 * database, and revokes one login's access to it, each started from a button on the main form.
 * Every handler opens its own connection to master with the stored administrator credentials and
 * closes it in a finally block. All three keep m_VELMEFENStatus up to date: a flag is cleared
 * first, then re-set from what SprawdzBaze or SprawdzPrawaUzytkownika returns, so later checks see
 * the server's current state. The restore path takes its file list either from FrmRestoreDB or,
 * when m_bTrybWsadowy is set, from RESTORE FILELISTONLY on the configured archive.
 */
using System;
using System.Windows.Forms;
using System.IO;
using AlleVan;
using System.Data;
using System.Data.SqlClient;
using Chilkat;

namespace TeltaLia
{
	public partial class FrmMain : System.Windows.Forms.Form
	{
		#region --- Restore DB ---

		private void btnRestore_Click(object sender, System.EventArgs e)
		{
			SqlConnection SerwerConnection = null;
			FrmRestoreDB frmRestoreDB = null;
			SqlCommand commandRestore = null;
			VELMEFENStatus velmefenStatus = null;
			string strMessage = "";
			string strMessageTitle = VELMEFENStrings.GetString(445);
			string strArchivePath = "";
			int intArchiveFile = 0;

			try
			{
				// A null connection means the login failed; the handler reports it and returns
				// before any other work, and finally has nothing to close.
				SerwerConnection = ConnectAs(m_strSerwer, m_strSA, m_strSAPWD, "master");
				if (SerwerConnection == null)
				{
					strMessage = VELMEFENStrings.GetString(232) + endl + VELMEFENStrings.GetString(446);
					ScreenMessage(strMessage, strMessageTitle, MessageBoxIcon.Error);
					return;
				}

				if (!m_bTrybWsadowy)
				{
					frmRestoreDB = new FrmRestoreDB();
					frmRestoreDB.DomyslnaNazwaBazy = m_Config.DomyslnaBaza;
					frmRestoreDB.NazwaBazy = m_strNazwaBazy;
					frmRestoreDB.SerwerConnection = SerwerConnection;
					frmRestoreDB.LogMessageEvent += new MessageEvent(OnLogMessageEvent);
					frmRestoreDB.ShortScreenMessageEvent += new MessageEvent(OnShortScreenMessageEvent);
				}
				// When m_bTrybWsadowy is set, short-circuit evaluation skips ShowDialog, so
				// frmRestoreDB stays null and is never touched below.
				if (m_bTrybWsadowy || frmRestoreDB.ShowDialog() == DialogResult.OK)
				{
					// Processes pending window messages, such as the repaint after the dialog
					// closes, before the blocking restore work starts.
					Application.DoEvents();
					DSRestoreArchive dsRestoreArchive = new DSRestoreArchive();
					if (!m_bTrybWsadowy) 
					{
						m_strNazwaBazy = frmRestoreDB.NazwaBazy;
						strArchivePath = frmRestoreDB.NazwaPliku;
						intArchiveFile = frmRestoreDB.FileNumber;
						// Copies the logical and physical file names the dialog collected into the
						// Files table, which later drives the MOVE clauses.
						for(int iIndex = 0; iIndex < frmRestoreDB.FilesCount; iIndex++)
						{
							DSRestoreArchive.FilesRow frowNewFile = dsRestoreArchive.Files.NewFilesRow();
							frowNewFile.LogicalName = frmRestoreDB.GetLogicalName(iIndex);
							frowNewFile.PhysicalName = frmRestoreDB.GetPhysicalName(iIndex);
							dsRestoreArchive.Files.AddFilesRow(frowNewFile);
						}
						dsRestoreArchive.Files.AcceptChanges();
					}
					else 
					{
						strArchivePath = m_strBazaOdtworzeniePlik;
						// Without the dialog, the first backup set in the file is always used.
						intArchiveFile = 1;
						commandRestore = new SqlCommand();
						commandRestore.CommandText = "RESTORE FILELISTONLY " + endl +
							"FROM DISK = @ArchivePath " + endl +
							"WITH FILE = " + intArchiveFile + " ";
						commandRestore.Parameters.AddWithValue("@ArchivePath", strArchivePath);
						commandRestore.Connection = SerwerConnection;
						LogMessage(String.Format(VELMEFENStrings.GetString(447), strArchivePath));
						SqlDataAdapter daFileList = new SqlDataAdapter(commandRestore);
						// Fill maps the FILELISTONLY result onto the Files table by column name,
						// which supplies LogicalName and PhysicalName for each file in the backup.
						daFileList.Fill(dsRestoreArchive, dsRestoreArchive.Files.TableName);
						strMessage = String.Format(VELMEFENStrings.GetString(448));
						LogMessage(strMessage);
						ShortScreenLineMessage(strMessage);

						// With an empty directory setting, the physical paths recorded in the
						// backup are kept as they are.
						if (m_strBazaOdtworzenieKatalog != "")
						{
							DirectoryInfo diRestore = new DirectoryInfo(m_strBazaOdtworzenieKatalog);
							if (!diRestore.Exists)
							{
								LogMessage(String.Format(VELMEFENStrings.GetString(449), m_strBazaOdtworzenieKatalog));
								diRestore.Create();
								LogMessage(VELMEFENStrings.GetString(450));
							}
							for(int iIndex = 0; iIndex < dsRestoreArchive.Files.Count; iIndex++)
							{
								string strFilePath = dsRestoreArchive.Files[iIndex].PhysicalName;
								// Keeps only the file name and prefixes the target directory,
								// adding a backslash when it lacks one: directory "D:\Data" and
								// "C:\Old\db.mdf" give "D:\Data\db.mdf". A name without a
								// backslash gives LastIndexOf -1, so Substring(0) keeps it whole.
								strFilePath = m_strBazaOdtworzenieKatalog +
									(m_strBazaOdtworzenieKatalog[m_strBazaOdtworzenieKatalog.Length - 1] != '\\' ? "\\" : "") + 
									strFilePath.Substring(strFilePath.LastIndexOf('\\') + 1);
								dsRestoreArchive.Files[iIndex].PhysicalName = strFilePath;
							}
						}
						dsRestoreArchive.Files.AcceptChanges();
					}

					// Clears DB_exists before the check so a stale flag cannot survive; it is set
					// again only if SprawdzBaze returns it.
					m_VELMEFENStatus.Del(EnumVELMEFENStatus.DB_exists);
					velmefenStatus = SprawdzBaze(SerwerConnection, m_strNazwaBazy);
					if (velmefenStatus != null) m_VELMEFENStatus.Add(velmefenStatus);
					if (m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.DB_exists))
					{
						if (!m_bTrybWsadowy) 
						{
							strMessage = VELMEFENStrings.GetString(451) + endl;
							strMessage += VELMEFENStrings.GetString(452) + endl;
							strMessage += VELMEFENStrings.GetString(453);
							strMessage = String.Format(strMessage, m_strNazwaBazy);
							// Any answer but Yes returns before the restore; finally still closes
							// the connection and disposes the dialog.
							if (MessageBox.Show(strMessage, strMessageTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
						}
						else
						{
							// Without the dialog, an existing database is overwritten only when
							// m_bNadpiszBaze is set.
							if (!m_bNadpiszBaze)
							{
								strMessage = String.Format(VELMEFENStrings.GetString(454), m_strNazwaBazy);
								LogMessage(strMessage);
								ScreenMessage(strMessage, strMessageTitle, MessageBoxIcon.Error);
								return;
							}
						}
					}
					commandRestore = new SqlCommand();
					commandRestore.CommandText = "RESTORE DATABASE @NazwaBazy " + endl +
						"FROM DISK = @ArchivePath " + endl +
						"WITH " + endl +
						(m_bNadpiszBaze || m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.DB_exists) ? "REPLACE, " + endl : "") +
						"  FILE = " + intArchiveFile + ", " +
						endl;
					commandRestore.Parameters.AddWithValue("@NazwaBazy", m_strNazwaBazy);
					commandRestore.Parameters.AddWithValue("@ArchivePath", strArchivePath);
					for(int iIndex = 0; iIndex < dsRestoreArchive.Files.Count; iIndex++)
					{
						// Parameter names are numbered per file, and the comma goes between
						// clauses only: two files give "MOVE @LogicalName0 TO @PhysicalName0, MOVE
						// @LogicalName1 TO @PhysicalName1 ".
						commandRestore.CommandText += String.Format("MOVE @LogicalName{0} TO @PhysicalName{0}{1} ", 
							iIndex,
							(iIndex != dsRestoreArchive.Files.Count - 1 ? "," : ""));
						commandRestore.Parameters.AddWithValue("@LogicalName" + iIndex, dsRestoreArchive.Files[iIndex].LogicalName);
						commandRestore.Parameters.AddWithValue("@PhysicalName" + iIndex, dsRestoreArchive.Files[iIndex].PhysicalName);
					}
					commandRestore.Connection = SerwerConnection;
					// Timeout is 3600 seconds, one hour, because a restore can run far longer than
					// the default command timeout.
					commandRestore.CommandTimeout = 60 * 60;
					LogMessage(String.Format(VELMEFENStrings.GetString(455), m_strNazwaBazy, strArchivePath, intArchiveFile));
					commandRestore.ExecuteNonQuery();
					// Reached only when ExecuteNonQuery did not throw, so the flag reflects a
					// completed restore.
					m_VELMEFENStatus.Add(EnumVELMEFENStatus.DB_exists);
					if (m_strUzytkownik.Length != 0) 
					{
						velmefenStatus = new VELMEFENStatus();
						// Clears the three user flags together, so the check below rebuilds them
						// for the restored database.
						velmefenStatus.Add(EnumVELMEFENStatus.User_exists | EnumVELMEFENStatus.User_db_owner | EnumVELMEFENStatus.User_default_db);
						m_VELMEFENStatus.Del(velmefenStatus);
						velmefenStatus = SprawdzPrawaUzytkownika(SerwerConnection, m_strUzytkownik, m_strNazwaBazy);
						if (velmefenStatus != null) m_VELMEFENStatus.Add(velmefenStatus);
						if (!m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.Login_exists))
						{
							// Creates the server login only when SprawdzPrawaUzytkownika did not
							// report it.
							velmefenStatus = AddLogin(SerwerConnection, m_strUzytkownik, m_strUzytkownikPWD);
							if (velmefenStatus != null) m_VELMEFENStatus.Add(velmefenStatus);
						}
						if (m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_exists))
						{
							// Removes whatever flags RevokeDBAccess returns; if User_exists is
							// among them, the next check grants access again, so the user is set
							// up anew in the restored database.
							velmefenStatus = RevokeDBAccess(SerwerConnection, m_strUzytkownik, m_strNazwaBazy);
							if (velmefenStatus != null) m_VELMEFENStatus.Del(velmefenStatus);
						}
						if (!m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_exists))
						{
							velmefenStatus = GrantDBAccess(SerwerConnection, m_strUzytkownik, m_strNazwaBazy);
							if (velmefenStatus != null) m_VELMEFENStatus.Add(velmefenStatus);
						}
						if (!m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_db_owner))
						{
							velmefenStatus = AddUserToRoleMemberDBOwner(SerwerConnection, m_strUzytkownik, m_strNazwaBazy);
							if (velmefenStatus != null) m_VELMEFENStatus.Add(velmefenStatus);
						}
						if (!m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_default_db))
						{
							velmefenStatus = SetDefaultDB(SerwerConnection, m_strUzytkownik, m_strNazwaBazy);
							if (velmefenStatus != null) m_VELMEFENStatus.Add(velmefenStatus);
						}
					}
					strMessage = VELMEFENStrings.GetString(456);
					LogMessage(strMessage);
					ScreenMessage(strMessage, strMessageTitle, MessageBoxIcon.Information);

					// With no user configured the configuration handler is run directly; otherwise
					// the current settings are saved.
					if (m_strUzytkownik.Length == 0)
						btnKonfiguracja_Click(null, null);
					else
						ZapiszKonfiguracje();
				}
			}
			catch (System.Exception exp)
			{
				strMessage = VELMEFENStrings.GetString(457);
				LogMessage(strMessage);
				// The log gets the full exception text with its stack trace, while the screen
				// shows only the message.
				LogMessage(VELMEFENStrings.GetString(123) + exp.ToString());
				strMessage = strMessage + endl + VELMEFENStrings.GetString(123) + exp.Message + endl + VELMEFENStrings.GetString(125);
				ScreenMessage(strMessage, strMessageTitle, MessageBoxIcon.Error);
			}
			finally
			{
				// Closes only a connection that is still open; ConnectAs may have returned null.
				if (SerwerConnection != null && SerwerConnection.State != System.Data.ConnectionState.Closed)
					SerwerConnection.Close();
				if (frmRestoreDB != null)
				{
					// Handlers are detached before Dispose so the form holds no references to this
					// form's methods.
					frmRestoreDB.LogMessageEvent -= new MessageEvent(OnLogMessageEvent);
					frmRestoreDB.ShortScreenMessageEvent -= new MessageEvent(OnShortScreenMessageEvent);
					frmRestoreDB.Dispose();
				}
			}
		}

		#endregion

		#region --- Kill processes ---

		private void btnKillProc_Click(object sender, System.EventArgs e)
		{
			SqlConnection SerwerConnection = null;
			SqlCommand commandFindProc = null;
			SqlCommand commandKillProcess = null;
			VELMEFENStatus velmefenStatus = null;
			object objSPID = null;
			string strMessage = "";
			string strMessageTitle = VELMEFENStrings.GetString(458);
			int intSPID = -1;

			try
			{
				SerwerConnection = ConnectAs(m_strSerwer, m_strSA, m_strSAPWD, "master");
				if (SerwerConnection == null)
				{
					strMessage = VELMEFENStrings.GetString(232) + endl + VELMEFENStrings.GetString(459);
					ScreenMessage(strMessage, strMessageTitle, MessageBoxIcon.Error);
					return;
				}
				commandFindProc = new SqlCommand();
				// Picks the lowest session id on the database, leaving out this connection's own
				// @@SPID so the handler does not end its own session.
				commandFindProc.CommandText = "SELECT MIN(spid) " + endl +
					"FROM master..sysprocesses " + endl +
					"WHERE dbid = DB_ID(@NazwaBazy) " + endl +
					"	AND spid <> @@SPID ";
				commandFindProc.Parameters.AddWithValue("@NazwaBazy", m_strNazwaBazy);
				commandFindProc.Connection = SerwerConnection;
				commandKillProcess = new SqlCommand();
				commandKillProcess.Connection = SerwerConnection;
				// Each KILL may wait up to 300 seconds, five minutes.
				commandKillProcess.CommandTimeout = 5 * 60;

				// The database is checked again only when the flag is not already set.
				if (!m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.DB_exists)) 
				{
					m_VELMEFENStatus.Del(EnumVELMEFENStatus.DB_exists);
					velmefenStatus = SprawdzBaze(SerwerConnection, m_strNazwaBazy);
					if (velmefenStatus != null) m_VELMEFENStatus.Add(velmefenStatus);
					if (!m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.DB_exists))
					{
						strMessage =String.Format(VELMEFENStrings.GetString(460), m_strNazwaBazy);
						LogMessage(strMessage);
						strMessage = strMessage + endl + VELMEFENStrings.GetString(125);
						// This message does not stop the handler. For a missing database DB_ID
						// returns NULL, no row matches, MIN gives NULL, and the loop below ends
						// after one query.
						ScreenMessage(strMessage, strMessageTitle, MessageBoxIcon.Information);
					}
				}
				// Re-queries after each kill and takes the next lowest session id, until MIN comes
				// back as DBNull because no other session remains.
				do 
				{
					objSPID = commandFindProc.ExecuteScalar();
					if (objSPID != null && !System.Convert.IsDBNull(objSPID)) 
					{
						intSPID = Convert.ToInt32(objSPID);
						LogMessage(String.Format("Kończe proces {0}.", intSPID));
						// The session id is formatted into the command text as an Int32.
						commandKillProcess.CommandText = String.Format("KILL {0} ", intSPID);
						commandKillProcess.ExecuteNonQuery();
						LogMessage(String.Format("Proces {0} zakończono.", intSPID));
					}
				} while(objSPID != null && !System.Convert.IsDBNull(objSPID));

				strMessage = String.Format(VELMEFENStrings.GetString(461), m_strNazwaBazy);
				LogMessage(strMessage);
				ScreenMessage(strMessage, strMessageTitle, MessageBoxIcon.Information);
			}
			catch (System.Exception exp)
			{
				strMessage = VELMEFENStrings.GetString(462);
				LogMessage(strMessage);
				LogMessage(VELMEFENStrings.GetString(123) + exp.ToString());
				strMessage = strMessage + endl + VELMEFENStrings.GetString(123) + exp.Message + endl + VELMEFENStrings.GetString(125);
				ScreenMessage(strMessage, strMessageTitle, MessageBoxIcon.Error);
			}
			finally
			{
				if (SerwerConnection != null && SerwerConnection.State != System.Data.ConnectionState.Closed)
					SerwerConnection.Close();
			}
		}

		#endregion

		#region --- Revoke user Access ---

		private void btnRevokeAccess_Click(object sender, System.EventArgs e)
		{
			SqlConnection SerwerConnection = null;
			VELMEFENStatus velmefenStatus = null;
			string strMessage = "";
			string strMessageTitle = VELMEFENStrings.GetString(463);

			try
			{
				// A user name is required before any connection is opened.
				if (m_strUzytkownik.Length == 0)
				{
					strMessage = VELMEFENStrings.GetString(464);
					LogMessage(strMessage);
					strMessage = strMessage + endl + VELMEFENStrings.GetString(125);
					ScreenMessage(strMessage, strMessageTitle, MessageBoxIcon.Information);
					return;
				}

				SerwerConnection = ConnectAs(m_strSerwer, m_strSA, m_strSAPWD, "master");
				if (SerwerConnection == null)
				{
					strMessage = VELMEFENStrings.GetString(232) + endl + VELMEFENStrings.GetString(465);
					ScreenMessage(strMessage, strMessageTitle, MessageBoxIcon.Information);
					return;
				}
				// Clears DB_exists through a status object, so SprawdzBaze alone decides whether
				// the flag is set again.
				velmefenStatus = new VELMEFENStatus();
				velmefenStatus.Add(
				EnumVELMEFENStatus.DB_exists);
				m_VELMEFENStatus.Del(velmefenStatus);
				velmefenStatus = SprawdzBaze(SerwerConnection, m_strNazwaBazy);
				if (velmefenStatus != null) m_VELMEFENStatus.Add(velmefenStatus);

				velmefenStatus = SprawdzPrawaUzytkownika(SerwerConnection, m_strUzytkownik, m_strNazwaBazy);
				if (velmefenStatus != null) m_VELMEFENStatus.Add(velmefenStatus);

				// The database check comes before the user check, so a missing database is
				// reported even when the user is missing too.
				if (!m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.DB_exists))
				{
					strMessage = String.Format(VELMEFENStrings.GetString(466), m_strNazwaBazy, m_strUzytkownik);
					LogMessage(strMessage);
					strMessage = strMessage + endl + VELMEFENStrings.GetString(125);
					ScreenMessage(strMessage, strMessageTitle, MessageBoxIcon.Information);
					return;
				}
				if (!m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_exists))
				{
					strMessage = String.Format(VELMEFENStrings.GetString(467), m_strNazwaBazy, m_strUzytkownik);
					LogMessage(strMessage);
					strMessage = strMessage + endl + VELMEFENStrings.GetString(125);
					ScreenMessage(strMessage, strMessageTitle, MessageBoxIcon.Information);
					return;
				}
				velmefenStatus = RevokeDBAccess(SerwerConnection, m_strUzytkownik, m_strNazwaBazy);
				// If the flags RevokeDBAccess returns include User_exists, Del clears it and the
				// first message is shown; otherwise the second one is.
				if (velmefenStatus != null) m_VELMEFENStatus.Del(velmefenStatus);
				if (!m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_exists))
				{
					strMessage = String.Format(VELMEFENStrings.GetString(468), m_strUzytkownik, m_strNazwaBazy);
					MessageBox.Show(strMessage, strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					strMessage = String.Format(VELMEFENStrings.GetString(469), m_strUzytkownik, m_strNazwaBazy);
					MessageBox.Show(strMessage, strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch (VELMEFENGeneralException exp)
			{
				strMessage = VELMEFENStrings.GetString(470) + endl + exp.Message;
				if (exp.InnerException != null)
					strMessage += endl + exp.InnerException.Message;
				ScreenMessage(strMessage, strMessageTitle, MessageBoxIcon.Error);
			}
			catch (System.Exception exp)
			{
				strMessage = VELMEFENStrings.GetString(471);
				LogMessage(strMessage);
				LogMessage(VELMEFENStrings.GetString(123) + exp.ToString());
				strMessage = strMessage + endl + VELMEFENStrings.GetString(123) + exp.Message + endl + VELMEFENStrings.GetString(125);
				ScreenMessage(strMessage, strMessageTitle, MessageBoxIcon.Error);
			}
			finally
			{
				if (SerwerConnection != null && SerwerConnection.State != System.Data.ConnectionState.Closed)
					SerwerConnection.Close();
			}
		}

		#endregion

	}
}
