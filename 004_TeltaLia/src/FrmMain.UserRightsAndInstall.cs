/*
 * Checks and changes SQL Server logins, database users and role membership through system stored
 * procedures, and runs the install button that creates a new database. Most helpers build a
 * SqlCommand on the caller's connection, log through LogMessage, and report the outcome as
 * VELMEFENStatus flags; a nonzero procedure return value is logged, while an exception is wrapped
 * in VELMEFENGeneralException. Several helpers switch the connection's current database with
 * ChangeDatabase, so which database the connection is on depends on the order of calls. The
 * install handler takes settings from dialogs, or from fields in batch mode, checks or creates the
 * target folder on the server with xp_fileexist and xp_cmdshell, and calls Create_DB only when the
 * database is absent and the shared m_VELMEFENStatus holds Login_exists and SA_OK.
 */
using System;
using System.Windows.Forms;
using Chilkat;
using System.Diagnostics;
using System.Security.Permissions;
using System.Security.Principal;
using System.Timers;
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using AlleVan;
using System.ComponentModel;

namespace TeltaLia
{
	public partial class FrmMain : System.Windows.Forms.Form
	{
		#region PROTECTED METHODS

		/// <summary>
		/// Wykonuje kompleksowy test uprawnień użytkownika.
		/// </summary>
		/// <returns>Załącznik z przydzielonymi prawami</returns>
		protected VELMEFENStatus SprawdzPrawaUzytkownika(SqlConnection cnSerwer, string strUser, string strNazwaBazy)
		{
			// Builds the rights status in three steps: database flags from SprawdzBaze, the server
			// login from sp_helplogins, then the database user and its roles from sp_helpuser,
			// which runs only when DB_exists is set. As a side effect it stores the login's
			// default database in m_strUzytkownikBazaDomyslna, which is cleared when no database
			// user was found or sp_helpuser raised error 15198.
			SqlCommand cmdLogin = null;
			SqlCommand cmdUser = null;
			SqlDataReader rdr = null;
			VELMEFENStatus stat = new VELMEFENStatus();
			string strMessage = "";

			cmdLogin = new SqlCommand("sp_helplogins", cnSerwer);
			cmdLogin.CommandType = CommandType.StoredProcedure;
			cmdLogin.Parameters.Add("@LoginNamePattern", SqlDbType.NVarChar, 255);
			cmdLogin.Parameters["@LoginNamePattern"].Value = strUser;

			cmdUser = new SqlCommand("sp_helpuser", cnSerwer);
			cmdUser.CommandType = CommandType.StoredProcedure;
			cmdUser.Parameters.Add("@name_in_db", SqlDbType.NVarChar, 127);
			cmdUser.Parameters["@name_in_db"].Value = strUser;

			try
			{
				// The flags from SprawdzBaze become the starting status, so DB_exists set there
				// decides whether the database-user step below runs; login and user flags are
				// added on top of them.
				stat = this.SprawdzBaze(cnSerwer, strNazwaBazy);

				// The loop takes the first row whose name, trimmed and uppercased, equals strUser
				// uppercased, then stops with break. For example, a row "jan " matches strUser
				// "Jan", but strUser itself is not trimmed, so "Jan " would not match a row "JAN".
				rdr = cmdLogin.ExecuteReader();
				while(rdr.Read())
				{
					if(rdr.GetString(0).Trim().ToUpper() == strUser.ToUpper())
					{
						stat.Add(EnumVELMEFENStatus.Login_exists);
						LogMessage(string.Format(VELMEFENStrings.GetString(182), strUser));
						// The third column is read as the default database. User_default_db is set
						// only when it equals strNazwaBazy, ignoring case and surrounding spaces,
						// but the field keeps the raw value either way.
						if(rdr.IsDBNull(2) == false)
						{
							m_strUzytkownikBazaDomyslna = rdr.GetString(2);
							if(rdr.GetString(2).Trim().ToUpper() == strNazwaBazy.Trim().ToUpper())
							{
								stat.Add(EnumVELMEFENStatus.User_default_db);
								LogMessage(VELMEFENStrings.GetString(183));
							}
						}
						else
						{
							m_strUzytkownikBazaDomyslna = "";
						}
						break;
					}
				}
				// The reader has to be closed before another command can run on the same
				// connection.
				rdr.Close();

				if(stat.IsSet(EnumVELMEFENStatus.DB_exists) == true)
				{
					// sp_helpuser reports users of the current database, so the connection is
					// switched to the target database first.
					cnSerwer.ChangeDatabase(strNazwaBazy);
					rdr = cmdUser.ExecuteReader();
					// One row comes back for each role of the user; column 1 holds the role and
					// column 2 the login name. A NULL login name adds User_exists and
					// User_dropuser, while a login matching strUser adds User_exists plus any role
					// flags.
					while(rdr.Read())
					{
						if(rdr.IsDBNull(2) == true)
						{
							stat.Add(EnumVELMEFENStatus.User_exists);
							stat.Add(EnumVELMEFENStatus.User_dropuser);
						}
						else
						{
							if(rdr.GetString(2).Trim().ToUpper() == strUser.Trim().ToUpper())
							{
								stat.Add(EnumVELMEFENStatus.User_exists);

								// Only the PUBLIC and DB_OWNER roles set flags. Any other role
								// leaves just User_exists. A user listed once per role can set
								// both role flags across several rows.
								switch(rdr.GetString(1).Trim().ToUpper())
								{
									case "PUBLIC":
										stat.Add(EnumVELMEFENStatus.User_public);
										break;
									// A db_owner row also sets User_public, so a db_owner member
									// carries both role flags even when there is no separate
									// public row.
									case "DB_OWNER":
										stat.Add(EnumVELMEFENStatus.User_public);
										stat.Add(EnumVELMEFENStatus.User_db_owner);
										break;
								}
							}
						}
					}

					rdr.Close();
					// This is not in the finally block. If the reader throws an error other than
					// 15198, the connection stays on the target database.
					cnSerwer.ChangeDatabase("master");
				}


				// Without a database user no default database is kept, even if the login had one.
				// For example, a login with default "master" and a missing target database leaves
				// User_exists unset, so the field ends up "".
				if(stat.IsSet(EnumVELMEFENStatus.User_exists) == false)
					m_strUzytkownikBazaDomyslna = "";


			}
			catch(SqlException se)
			{
				// A SqlException numbered 15198 (sp_helpuser: no such user in the database) is
				// swallowed, so the method returns whatever flags were gathered before it, after
				// switching back to master and clearing the default database as for a missing
				// user. Every other SqlException is logged and rethrown wrapped in
				// VELMEFENGeneralException.
				if(se.Number != 15198)
				{
					strMessage = VELMEFENStrings.GetString(184);
					LogMessage(strMessage);
					LogMessage(VELMEFENStrings.GetString(123) + se.ToString());
					throw new VELMEFENGeneralException(strMessage, se);
				}
				cnSerwer.ChangeDatabase("master");
				m_strUzytkownikBazaDomyslna = "";
			}
			catch (Exception exc)
			{
				// Only exceptions that are not SqlException arrive here; the
				// VELMEFENGeneralException thrown in the catch above is not caught again by this
				// sibling catch.
				strMessage = VELMEFENStrings.GetString(185);
				LogMessage(strMessage);
				LogMessage(VELMEFENStrings.GetString(123) + exc.ToString());
				throw new VELMEFENGeneralException(strMessage, exc);
			}
			finally
			{
				// In the normal path both readers are already closed; this closes a reader left
				// open by an exception.
				if((rdr != null) && (rdr.IsClosed == false))
					rdr.Close();
			}

			return stat;
		}


		public VELMEFENStatus SprawdzSingleMode(SqlConnection cnSerwer, string strNazwaBazy)
		{
			// Reads the UserAccess property of the named database. Only SINGLE_USER adds a flag
			// (DB_singleMode); RESTRICTED_USER and MULTI_USER are just logged and shown on screen.
			// Any other value leaves strMessage as "", which is still logged and shown.
			SqlCommand cmd = null;
			SqlDataReader rdr = null;
			VELMEFENStatus stat = new VELMEFENStatus();
			string strMessage = "";

			cmd = new SqlCommand("SELECT DATABASEPROPERTYEX(@dbname, @property)", cnSerwer);
			cmd.Parameters.Add("@dbname", SqlDbType.NVarChar, 255);
			cmd.Parameters.Add("@property", SqlDbType.NVarChar, 255);
			cmd.Parameters["@dbname"].Value = strNazwaBazy;
			cmd.Parameters["@property"].Value = "UserAccess";

			try
			{
				rdr = cmd.ExecuteReader();
                // DATABASEPROPERTYEX returns NULL for an unknown database. GetString would then
                // throw, and that error is reported as a VELMEFENGeneralException.
                if (rdr.Read())
                {
                    switch (rdr.GetString(0).Trim().ToUpper())
                    {
                        case "SINGLE_USER":
                            stat.Add(EnumVELMEFENStatus.DB_singleMode);
                            strMessage = string.Format(VELMEFENStrings.GetString(186), "SINGLE_USER");
                            break;

                        case "RESTRICTED_USER":
                            strMessage = string.Format(VELMEFENStrings.GetString(186), "RESTRICTED_USER");
                            break;

                        case "MULTI_USER":
                            strMessage = string.Format(VELMEFENStrings.GetString(186), "MULTI_USER");
                            break;
                    }
                    this.LogMessage(strMessage);
                    this.ShortScreenLineMessage(strMessage);
                }
			}
			catch (Exception exc)
			{
				// The original exception is logged in full before being wrapped, so callers only
				// need to show the wrapped message.
				strMessage = VELMEFENStrings.GetString(187);
				this.LogMessage(strMessage);
				this.LogMessage(VELMEFENStrings.GetString(123) + exc.ToString());
				throw new VELMEFENGeneralException(strMessage, exc);
			}
			finally
			{
				if((rdr != null) && (rdr.IsClosed == false))
					rdr.Close();
			}

			return stat;
		}


		protected ArrayList DataBaseFiles(SqlConnection cnSerwer, string strNazwaBazy)
		{
			// Lists the physical file paths of a database. sp_helpdb with a name returns a summary
			// result set first and then one row per file, so NextResult skips the summary and
			// column 2 of each file row is collected. There is no catch: any exception reaches the
			// caller unwrapped, and only the reader is closed.
			SqlCommand cmd = null;
			SqlDataReader rdr = null;
			ArrayList alFiles = new ArrayList();

			cmd = new SqlCommand("sp_helpdb", cnSerwer);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.Add("@dbname", SqlDbType.NVarChar, 255);
			cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
			cmd.Parameters["@RETURN_VALUE"].Direction = ParameterDirection.ReturnValue;
			cmd.Parameters["@dbName"].Value = strNazwaBazy;

			
			try
			{
				rdr = cmd.ExecuteReader();
				rdr.NextResult();
				while(rdr.Read() == true)
					alFiles.Add(rdr.GetString(2));
			}
			finally
			{
				if(rdr != null && rdr.IsClosed == false)
					rdr.Close();
			}
			return alFiles;
		}


		protected VELMEFENStatus AddLogin(SqlConnection cnSerwer, string strUser, string strPwd)
		{
			// Creates a server login with sp_addlogin. The procedure's status is read from the
			// ReturnValue parameter after ExecuteNonQuery, with 0 meaning success. Only strUser is
			// passed to the log format, not strPwd.
			SqlCommand cmd = null;
			VELMEFENStatus stat = new VELMEFENStatus();
			int iRetVal = -1;
			string strMessage = "";

			cmd = new SqlCommand("sp_addlogin", cnSerwer);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.Add("@loginame", SqlDbType.NVarChar, 255);
			cmd.Parameters.Add("@passwd", SqlDbType.NVarChar, 255);
			cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
			cmd.Parameters["@RETURN_VALUE"].Direction = ParameterDirection.ReturnValue;
			cmd.Parameters["@loginame"].Value = strUser;
			cmd.Parameters["@passwd"].Value = strPwd;

			try
			{
				LogMessage(string.Format(VELMEFENStrings.GetString(188), strUser));
				cmd.ExecuteNonQuery();
				// A nonzero return value is logged but not thrown. The caller learns of the
				// failure only through the missing Login_exists flag.
				iRetVal = Convert.ToInt32(cmd.Parameters["@RETURN_VALUE"].Value);
				if(iRetVal == 0)
				{
					stat.Add(EnumVELMEFENStatus.Login_exists);
					strMessage = string.Format(VELMEFENStrings.GetString(189), strUser);
					LogMessage(strMessage);
					ShortScreenLineMessage(strMessage);
				}
				else
				{
					strMessage = string.Format(VELMEFENStrings.GetString(190), strUser);
					LogMessage(strMessage);
					LogMessage(string.Format(VELMEFENStrings.GetString(191), iRetVal));
					ShortScreenLineMessage(strMessage);
				}
			}
			catch (Exception exc)
			{
				strMessage = VELMEFENStrings.GetString(192);
				LogMessage(strMessage);
				LogMessage(VELMEFENStrings.GetString(123) + exc.ToString());
				throw new VELMEFENGeneralException(strMessage, exc);
			}

			return stat;
		}

		
		protected VELMEFENStatus SetDefaultDB(SqlConnection cnSerwer, string strUser, string strNazwaBazy)
		{
			// Sets the login's default database with sp_defaultdb. Unlike the grant and revoke
			// helpers, it does not change the connection's current database.
			SqlCommand cmd = null;
			VELMEFENStatus stat = new VELMEFENStatus();
			int iRetVal = -1;
			string strMessage = "";

			cmd = new SqlCommand("sp_defaultdb", cnSerwer);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.Add("@loginame", SqlDbType.NVarChar, 255);
			cmd.Parameters.Add("@defdb", SqlDbType.NVarChar, 255);
			cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
			cmd.Parameters["@RETURN_VALUE"].Direction = ParameterDirection.ReturnValue;
			cmd.Parameters["@loginame"].Value = strUser;
			cmd.Parameters["@defdb"].Value = strNazwaBazy;

			try
			{
				LogMessage(string.Format(VELMEFENStrings.GetString(193), strUser));
				cmd.ExecuteNonQuery();
				// On success the returned status holds only User_default_db, and nothing else.
				iRetVal = Convert.ToInt32(cmd.Parameters["@RETURN_VALUE"].Value);
				if(iRetVal == 0)
				{
					stat.Add(EnumVELMEFENStatus.User_default_db);
					strMessage = string.Format(VELMEFENStrings.GetString(194), strUser);
					LogMessage(strMessage);
					ShortScreenLineMessage(strMessage);
				}
				else
				{
					strMessage = string.Format(VELMEFENStrings.GetString(195), strUser);
					LogMessage(strMessage);
					LogMessage(string.Format(VELMEFENStrings.GetString(196), iRetVal));
					ShortScreenLineMessage(strMessage);
				}
			}
			catch (Exception exc)
			{
				strMessage = VELMEFENStrings.GetString(197);
				LogMessage(strMessage);
				LogMessage(VELMEFENStrings.GetString(123) + exc.ToString());
				throw new VELMEFENGeneralException(strMessage, exc);
			}

			return stat;
		}


		protected VELMEFENStatus GrantDBAccess(SqlConnection cnSerwer, string strUser, string strNazwaBazy)
		{
			// Adds strUser as a user of strNazwaBazy with sp_grantdbaccess, which acts on the
			// current database, so ChangeDatabase runs first. On return 0 the status gets
			// User_exists and User_public, the same flags SprawdzPrawaUzytkownika reports for a
			// public member. The connection is left on strNazwaBazy afterwards, also after an
			// exception.
			SqlCommand cmd = null;
			VELMEFENStatus stat = new VELMEFENStatus();
			int iRetVal = -1;
			string strMessage = "";

			cmd = new SqlCommand("sp_grantdbaccess", cnSerwer);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.Add("@loginame", SqlDbType.NVarChar, 255);
			cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
			cmd.Parameters["@RETURN_VALUE"].Direction = ParameterDirection.ReturnValue;
			cmd.Parameters["@loginame"].Value = strUser;

			try
			{
				cnSerwer.ChangeDatabase(strNazwaBazy);
				LogMessage(string.Format(VELMEFENStrings.GetString(198), strUser, strNazwaBazy));
				cmd.ExecuteNonQuery();
				iRetVal = Convert.ToInt32(cmd.Parameters["@RETURN_VALUE"].Value);
				if(iRetVal == 0)
				{
					stat.Add(EnumVELMEFENStatus.User_exists);
					stat.Add(EnumVELMEFENStatus.User_public);
					strMessage = string.Format(VELMEFENStrings.GetString(199), strUser, strNazwaBazy);
					LogMessage(strMessage);
					ShortScreenLineMessage(strMessage);
				}
				else
				{
					strMessage = string.Format(VELMEFENStrings.GetString(200), strUser, strNazwaBazy);
					LogMessage(strMessage);
					LogMessage(string.Format(VELMEFENStrings.GetString(201), iRetVal));
					ShortScreenLineMessage(strMessage);
				}
			}
			catch (Exception exc)
			{
				strMessage = string.Format(VELMEFENStrings.GetString(202), strUser, strNazwaBazy);
				this.LogMessage(strMessage);
				this.LogMessage(VELMEFENStrings.GetString(123) + exc.ToString());
				throw new VELMEFENGeneralException(strMessage, exc);
			}

			return stat;
		}


		protected VELMEFENStatus RevokeDBAccess(SqlConnection cnSerwer, string strUser, string strNazwaBazy)
		{
			// Removes strUser from strNazwaBazy with sp_revokedbaccess; strUser is passed as the
			// name inside the database. As with the grant, the connection is switched to the
			// target database first and left there.
			SqlCommand cmd = null;
			VELMEFENStatus stat = new VELMEFENStatus();
			int iRetVal = -1;
			string strMessage = "";

			cmd = new SqlCommand("sp_revokedbaccess", cnSerwer);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.Add("@name_in_db", SqlDbType.NVarChar, 255);
			cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
			cmd.Parameters["@RETURN_VALUE"].Direction = ParameterDirection.ReturnValue;
			cmd.Parameters["@name_in_db"].Value = strUser;

			try
			{
				cnSerwer.ChangeDatabase(strNazwaBazy);
				LogMessage(string.Format(VELMEFENStrings.GetString(203), strUser, strNazwaBazy));
				cmd.ExecuteNonQuery();
				iRetVal = Convert.ToInt32(cmd.Parameters["@RETURN_VALUE"].Value);
				if(iRetVal == 0)
				{
					// After a successful revoke these flags mark what was removed, with
					// User_dropuser telling them apart from granted rights. Callers must check
					// User_dropuser before reading the others.
					stat.Add(EnumVELMEFENStatus.User_exists);
					stat.Add(EnumVELMEFENStatus.User_public);
					stat.Add(EnumVELMEFENStatus.User_db_owner);
					stat.Add(EnumVELMEFENStatus.User_dropuser);
					LogMessage(string.Format(VELMEFENStrings.GetString(204), strUser, strNazwaBazy));
					strMessage = string.Format(VELMEFENStrings.GetString(205), strUser, strNazwaBazy);
					LogMessage(strMessage);
					ShortScreenLineMessage(strMessage);
				}
				else
				{
					strMessage = string.Format(VELMEFENStrings.GetString(206), strUser, strNazwaBazy);
					LogMessage(strMessage);
					LogMessage(string.Format(VELMEFENStrings.GetString(207), iRetVal));
					ShortScreenLineMessage(strMessage);
				}
			}
			catch (Exception exc)
			{
				// The wrapped message names only the user, not the database.
				strMessage = string.Format(VELMEFENStrings.GetString(208), strUser);
				this.LogMessage(strMessage);
				this.LogMessage(VELMEFENStrings.GetString(123) + exc.ToString());
				throw new VELMEFENGeneralException(strMessage, exc);
			}

			return stat;
		}


		protected VELMEFENStatus AddUserToRoleMemberDBOwner(SqlConnection cnSerwer, string strUser, string strNazwaBazy)
		{
			// Adds strUser to the fixed db_owner role of strNazwaBazy after switching to that
			// database. Success adds only User_db_owner, whereas SprawdzPrawaUzytkownika reports a
			// db_owner row as User_public plus User_db_owner.
			SqlCommand cmd = null;
			VELMEFENStatus stat = new VELMEFENStatus();
			int iRetVal = -1;
			string strMessage = "";

			cmd = new SqlCommand("sp_addrolemember", cnSerwer);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.Add("@rolename", SqlDbType.NVarChar, 255);
			cmd.Parameters.Add("@membername", SqlDbType.NVarChar, 255);
			cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
			cmd.Parameters["@RETURN_VALUE"].Direction = ParameterDirection.ReturnValue;
			cmd.Parameters["@rolename"].Value = "db_owner";
			cmd.Parameters["@membername"].Value = strUser;

			try
			{
				cnSerwer.ChangeDatabase(strNazwaBazy);
				LogMessage(string.Format(VELMEFENStrings.GetString(209), strUser, strNazwaBazy));
				cmd.ExecuteNonQuery();
				iRetVal = Convert.ToInt32(cmd.Parameters["@RETURN_VALUE"].Value);
				if(iRetVal == 0)
				{
					stat.Add(EnumVELMEFENStatus.User_db_owner);
					strMessage = string.Format(VELMEFENStrings.GetString(210), strUser, strNazwaBazy);
					LogMessage(strMessage);
					ShortScreenLineMessage(strMessage);
				}
				else
				{
					strMessage = string.Format(VELMEFENStrings.GetString(211), strUser, strNazwaBazy);
					LogMessage(strMessage);
					LogMessage(string.Format(VELMEFENStrings.GetString(212), iRetVal));
					ShortScreenLineMessage(strMessage);
				}
			}
			catch (Exception exc)
			{
				strMessage = string.Format(VELMEFENStrings.GetString(213), strUser);
				LogMessage(strMessage);
				LogMessage(VELMEFENStrings.GetString(123) + exc.ToString());
				throw new VELMEFENGeneralException(strMessage, exc);
			}

			return stat;
		}


		protected bool ChangePwd(SqlConnection cnSerwer, string strUser, string strPwd)
		{
			// Sets a login's password with sp_password, passing only the new password and the
			// login name, with no old password.
			SqlCommand cmd = null;
			int iRetVal = -1;
			string strMessage = "";

			cmd = new SqlCommand("sp_password", cnSerwer);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.Add("@new", SqlDbType.NVarChar, 255);
			cmd.Parameters.Add("@loginame", SqlDbType.NVarChar, 255);
			cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
			cmd.Parameters["@RETURN_VALUE"].Direction = ParameterDirection.ReturnValue;
			cmd.Parameters["@loginame"].Value = strUser;
			cmd.Parameters["@new"].Value = strPwd;

			try
			{
				LogMessage(string.Format(VELMEFENStrings.GetString(214), strUser));
				cmd.ExecuteNonQuery();
				iRetVal = Convert.ToInt32(cmd.Parameters["@RETURN_VALUE"].Value);
				if(iRetVal == 0)
				{
					strMessage = string.Format(VELMEFENStrings.GetString(215), strUser);
					LogMessage(strMessage);
					ShortScreenLineMessage(strMessage);
				}
				else
				{
					strMessage = string.Format(VELMEFENStrings.GetString(216), strUser);
					LogMessage(strMessage);
					LogMessage(string.Format(VELMEFENStrings.GetString(217), iRetVal));
					ShortScreenLineMessage(strMessage);
				}
			}
			catch (Exception exc)
			{
				strMessage = string.Format(VELMEFENStrings.GetString(218), strUser);
				LogMessage(strMessage);
				LogMessage(VELMEFENStrings.GetString(123) + exc.ToString());
				throw new VELMEFENGeneralException(strMessage, exc);
			}

			// Returns true only when sp_password returned 0. Exceptions are rethrown as
			// VELMEFENGeneralException and are not turned into false.
			return (iRetVal == 0);
		}


		/// <summary>
		/// The install runs in order: a settings dialog, an SA connection to master, the database
		/// dialog, a folder check or folder creation, checks for existing .mdf and .ldf files, a
		/// check that the database does not exist, and then Create_DB and ZapiszKonfiguracje. A
		/// cancelled settings dialog or a failed connection shows a message and returns. A
		/// cancelled database dialog ends the handler with no message. Batch mode (m_bTrybWsadowy)
		/// skips the dialogs and questions and takes the path and collation from fields.
		/// </summary>
		private void btnInstalacja_Click(object sender, System.EventArgs e)
		{
			bool bMDFPresent = false;
			bool bLDFPresent = false;
			bool bDirOK = false;
			string strKatalogPlikow = "";
			string strCollation = "";
			string strMessage = "";
			string strCaption = VELMEFENStrings.GetString(219);
			FrmKonfiguracjaSerwera frmKonfiguracja = null;
			FrmUtworzBaze frmUtworzBaze = null;
			VELMEFENStatus stat = null;
			SqlConnection cnSerwer = null;

			try
			{

				// kwestionariusz konfiguracji
				if(m_bTrybWsadowy == false)
				{
					// Both flags are checked again before Create_DB; if they are still missing
					// then, the handler ends with no database and no message.
					if( (m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.Login_exists) == false)
						||
						(m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.SA_OK) == false) )
					{
						frmKonfiguracja = new FrmKonfiguracjaSerwera();
						frmKonfiguracja.Closing += new CancelEventHandler(frmKonfiguracja_Closing);
						frmKonfiguracja.NazwaBazy = m_strNazwaBazy;
						frmKonfiguracja.Serwer = m_strSerwer;
						frmKonfiguracja.SA = m_strSA;
						frmKonfiguracja.SAPWD = m_strSAPWD;
						frmKonfiguracja.IstniejacyUzytkownik = m_strUzytkownik;
						frmKonfiguracja.IstniejacyHaslo = m_strUzytkownikPWD;
						frmKonfiguracja.DomyslnaNazwaBazy = m_Config.DomyslnaBaza;
						if(frmKonfiguracja.ShowDialog(true) != DialogResult.OK)
						{
							strCaption = VELMEFENStrings.GetString(231);
							LogMessage(strCaption);
							strCaption = strCaption + endl + VELMEFENStrings.GetString(225);
							ScreenMessage(strCaption, VELMEFENStrings.GetString(219), MessageBoxIcon.Asterisk);
							return;
						}
					}
				}

				// połącznie z serwerem
				cnSerwer = ConnectAs(FrmMain.m_strSerwer, FrmMain.m_strSA, FrmMain.m_strSAPWD, "master");
				if(cnSerwer == null)
				{
					strCaption = VELMEFENStrings.GetString(232) + endl + VELMEFENStrings.GetString(225);
					ScreenMessage(strCaption, VELMEFENStrings.GetString(219), MessageBoxIcon.Hand);
					return;
				}

				// utwórz bazę
				if(m_bTrybWsadowy == false)
				{
					// The dialog is created only in interactive mode, so frmUtworzBaze stays null
					// in batch mode; the short-circuit || below keeps it from being touched then.
					frmUtworzBaze = new FrmUtworzBaze();
					frmUtworzBaze.DomyslnaNazwaBazy = m_Config.DomyslnaBaza;
					frmUtworzBaze.Sciezka = m_Config.DomyslnaBazaKatalog;
					frmUtworzBaze.NazwaBazy = m_Config.DomyslnaBaza;
					frmUtworzBaze.Connection = cnSerwer;
				}

				if((m_bTrybWsadowy == true) || (frmUtworzBaze.ShowDialog() == DialogResult.OK))
				{
					// DoEvents processes pending window messages so the form can repaint after the
					// dialog closes and before the server calls.
					System.Windows.Forms.Application.DoEvents();

					if(m_bTrybWsadowy == true)
					{
						// In batch mode the database name is whatever m_strNazwaBazy already
						// holds; in interactive mode it is taken from the dialog.
						strKatalogPlikow = m_strBazaKatalogPlikow;
						strCollation = m_strCollation;
					}
					else
					{
						strKatalogPlikow = frmUtworzBaze.Sciezka;
						strCollation = frmUtworzBaze.Collation;
						m_strNazwaBazy = frmUtworzBaze.NazwaBazy;
					}

					// A trailing backslash is added so that file names can be appended, e.g.
					// "D:\Dane" becomes "D:\Dane\" and the data file becomes "D:\Dane\Baza.mdf".
					// An empty path throws IndexOutOfRangeException here, which the general catch
					// reports.
					if(strKatalogPlikow[strKatalogPlikow.Length-1] != '\\')
						strKatalogPlikow = strKatalogPlikow + "\\";
					
					// bDirOK gates everything after this point: when the folder is missing and not
					// created, the file checks are skipped and the final condition fails.
					bDirOK = CzyKatalogIstnieje(cnSerwer, strKatalogPlikow);
					if(bDirOK == false)
					{
						if((m_bTrybWsadowy == true) || (MessageBox.Show(VELMEFENStrings.GetString(220), VELMEFENStrings.GetString(219), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
						{
							LogMessage(string.Format(VELMEFENStrings.GetString(221), strKatalogPlikow));
							// bDirOK becomes whether the folder exists after mkdir. When it does
							// not, creation stops with the message of a missing folder.
							bDirOK = UtworzKatalog(cnSerwer, strKatalogPlikow);
							strCaption = VELMEFENStrings.GetString(bDirOK ? 222 : 223);
							LogMessage(strCaption);
							if(bDirOK)
								ShortScreenLineMessage(strCaption);
							else
								ScreenMessage(strCaption + endl + VELMEFENStrings.GetString(225), VELMEFENStrings.GetString(219), MessageBoxIcon.Hand);
						}
						else
						{
							strCaption = VELMEFENStrings.GetString(223);
							LogMessage(strCaption);
							LogMessage(string.Format(VELMEFENStrings.GetString(224), strKatalogPlikow));
							strCaption = strCaption + endl + VELMEFENStrings.GetString(225);
							ScreenMessage(strCaption, VELMEFENStrings.GetString(219), MessageBoxIcon.Hand);
						}
					}
					else
					{
						// Either file being present stops the install, with a message naming both
						// paths.
						bMDFPresent = CzyPlikIstnieje(cnSerwer, strKatalogPlikow + m_strNazwaBazy + ".mdf");
						bLDFPresent = CzyPlikIstnieje(cnSerwer, strKatalogPlikow + m_strNazwaBazy + ".ldf");
						if(bMDFPresent == true || bLDFPresent == true)
						{
							strCaption = VELMEFENStrings.GetString(226);
							LogMessage(strCaption);
							strMessage = strCaption +
								endl +
								VELMEFENStrings.GetString(227) +
								endl +
								string.Format(VELMEFENStrings.GetString(228), strKatalogPlikow + m_strNazwaBazy + ".mdf") +
								endl +
								string.Format(VELMEFENStrings.GetString(229), strKatalogPlikow + m_strNazwaBazy + ".ldf") +
								endl +
								VELMEFENStrings.GetString(225);

							ScreenMessage(strMessage, VELMEFENStrings.GetString(219), MessageBoxIcon.Hand);
						}
					}

					// Reached with a usable folder and neither file present; a folder created just
					// now also reaches this point, since the file flags stay false.
					if(bDirOK == true && bMDFPresent == false && bLDFPresent == false)
					{
						LogMessage(VELMEFENStrings.GetString(230));

						// A database with that name already on the server ends the handler with an
						// informational message before anything is created.
						stat = SprawdzBaze(cnSerwer, m_strNazwaBazy);
						if(stat.IsSet(EnumVELMEFENStatus.DB_exists) == true)
						{
							strCaption = string.Format(VELMEFENStrings.GetString(233), m_strNazwaBazy);
							LogMessage(strCaption);
							ScreenMessage(strCaption, VELMEFENStrings.GetString(219), MessageBoxIcon.Asterisk);
							return;
						}

						if((m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.Login_exists) == true) && (m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.SA_OK) == true))
						{
							// The configuration is saved only after Create_DB returns true.
							if(Create_DB(cnSerwer, strKatalogPlikow, strCollation) == true)
							{
								strCaption = VELMEFENStrings.GetString(234);
								LogMessage(strCaption);
								strCaption = strCaption + endl + VELMEFENStrings.GetString(235);

								ScreenMessage(strCaption, VELMEFENStrings.GetString(219), MessageBoxIcon.Asterisk);
								ZapiszKonfiguracje();
							}
							else
							{
								strCaption = VELMEFENStrings.GetString(236);
								LogMessage(strCaption);
								ScreenMessage(strCaption, VELMEFENStrings.GetString(219), MessageBoxIcon.Hand);
							}
						}
					}
				}
			}
			catch(VELMEFENGeneralException gce)
			{
				// A VELMEFENGeneralException was already logged where it was thrown, so here it is only
				// shown, together with its inner message.
				strCaption = VELMEFENStrings.GetString(237) + endl + gce.Message + endl;
				if(gce.InnerException != null)
					strCaption = strCaption + gce.InnerException.Message + endl;

				strCaption = strCaption + VELMEFENStrings.GetString(225);
				ScreenMessage(strCaption, VELMEFENStrings.GetString(219), MessageBoxIcon.Hand);
			}
			catch (Exception exc)
			{
				// Any other exception is logged here and shown with its message.
				strCaption = VELMEFENStrings.GetString(238);
				LogMessage(strCaption);
				LogMessage(VELMEFENStrings.GetString(123) + exc.ToString());
				strMessage = strCaption + 
					endl +
					VELMEFENStrings.GetString(123) +
					exc.Message +
					endl +
					VELMEFENStrings.GetString(225);
				ScreenMessage(strMessage, VELMEFENStrings.GetString(219), MessageBoxIcon.Hand);
			}
			finally
			{
				// The finally block runs on every exit, including the early returns. It closes the
				// connection, removes the Closing handler added above and disposes both dialogs.
				if((cnSerwer != null) && (cnSerwer.State != ConnectionState.Closed))
					cnSerwer.Close();

				if(frmKonfiguracja != null)
				{
					frmKonfiguracja.Closing -= new CancelEventHandler(frmKonfiguracja_Closing);
					frmKonfiguracja.Dispose();
				}

				if(frmUtworzBaze != null)
					frmUtworzBaze.Dispose();
			}

		}


		protected bool CzyKatalogIstnieje(SqlConnection cnSerwer, string strKatalog)
		{
			// Checks a path with xp_fileexist, which runs on the SQL Server machine, so the path
			// is the one the server sees. Only the first row is read, with its second column read
			// as a byte and 1 meaning true. A null path is sent as "". A null connection or any
			// error gives false, and errors go only to Debug output.
			SqlCommand cmd = null;
			SqlDataReader rdr = null;
			bool exists = false;

			try
			{
				if(cnSerwer != null)
				{
					cmd = new SqlCommand("EXECUTE master.dbo.xp_fileexist @sciezka");
					cmd.Parameters.Add("@sciezka", SqlDbType.NVarChar, 4000);
					cmd.Parameters["@sciezka"].Value = (strKatalog == null) ? "" : strKatalog;
					cmd.Connection = cnSerwer;
					rdr = cmd.ExecuteReader();
					while(rdr.Read())
					{
						exists = (rdr.GetByte(1) == 1);
						break;
					}
				}
			}
			catch(Exception exc)
			{
				Debug.WriteLine(exc.ToString());
				exists = false;
			}
			finally
			{
				if(rdr != null)
					rdr.Close();
			}

			return exists;
		}


		protected bool CzyPlikIstnieje(SqlConnection cnSerwer, string strPlik)
		{
			 // Uses the same procedure as the folder check but reads the first column where the
			 // folder check reads the second. A null connection or any error likewise gives false.
			 SqlCommand cmd = null;
			 SqlDataReader rdr = null;
			 bool exists = false;

			try
			{
				if(cnSerwer != null)
				{
					cmd = new SqlCommand("EXECUTE master.dbo.xp_fileexist @sciezka");
					cmd.Parameters.Add("@sciezka", SqlDbType.NVarChar, 4000);
					cmd.Parameters["@sciezka"].Value = (strPlik == null) ? "" : strPlik;
					cmd.Connection = cnSerwer;
					rdr = cmd.ExecuteReader();
					while(rdr.Read())
					{
						exists = (rdr.GetByte(0) == 1);
						break;
					}
				}
			}
			catch(Exception exc)
			{
				Debug.WriteLine(exc.ToString());
				exists = false;
			}
			finally
			{
				if(rdr != null)
					rdr.Close();
			}

			return exists;
		}


		protected bool UtworzKatalog(SqlConnection cnSerwer, string strKatalog)
		{
			// Creates the folder by running mkdir through xp_cmdshell on the server. Double quotes
			// are removed from the path before it is wrapped in quotes so it stays one argument:
			// D:\a"b becomes mkdir "D:\ab". A null connection or any exception gives false.
			SqlCommand cmd = null;
			bool success = false;

			try
			{
				if(cnSerwer != null)
				{
					cmd = new SqlCommand("EXECUTE master.dbo.xp_cmdshell @polecenie");
					cmd.Parameters.Add("@polecenie", SqlDbType.NVarChar, 4000);
					cmd.Parameters["@polecenie"].Value = string.Format("mkdir \"{0}\"", (strKatalog == null) ? "" : strKatalog.Replace("\"", ""));
					cmd.Connection = cnSerwer;
					cmd.ExecuteNonQuery();
					// A failed mkdir does not throw (its exit code and message come back only in
					// the output rows), so success is whether the folder now exists.
					success = CzyKatalogIstnieje(cnSerwer, strKatalog);
				}
			}
			catch(Exception exc)
			{
				Debug.WriteLine(exc.ToString());
				success = false;
			}

			return success;
		}

		#endregion
	}
}
