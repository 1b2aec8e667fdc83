/*
 * Turns the installer's command-line tokens into connection settings and action flags, runs the
 * chosen actions against the SQL server, and attaches existing database files on request.
 * CzytajWierszPolecen clears the fields and logs the command line with passwords masked. It then
 * picks a profile through SetDefaults and walks the tokens, using GetString to rejoin quoted
 * values the shell split on spaces, and fills any field left empty from the profile.
 * WykonajWierszPolecen reads those fields and flags, so parsing must come first; it connects as
 * the administrator to master, merges status flags into m_VELMEFENStatus and calls the button
 * handlers in a fixed order. btnAttach_Click uses the same fields and status, attaching files
 * through sp_attach_db and then restoring the user's login and rights.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO;
using System.Security;
using AlleVan;

namespace TeltaLia
{
	public partial class FrmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Joins tokens into one quoted value, starting at iIndex and moving it past every token
		/// consumed. Tokens are glued with single spaces until one ends with an apostrophe or the
		/// array runs out. On success all apostrophes are stripped, inner ones included, and true
		/// is returned. If the array ends first, false is returned and strOutput keeps the joined
		/// text with its apostrophes. Example: "'My", "Server'", "/DB" from index 0 gives "My
		/// Server", iIndex 2, true; a lone apostrophe token gives an empty value.
		/// </summary>
		protected bool GetString(string[] strings, ref int iIndex, ref string strOutput)
		{
			// The first token is read without a bounds check, so callers test iIndex against the
			// array length before calling; the value passed in through strOutput is overwritten
			// even when false is returned.
			strOutput = strings[iIndex++];
			while ( strOutput.LastIndexOf("'") != strOutput.Length - 1 && iIndex < strings.Length )
			{
				strOutput = strOutput + " " + strings[iIndex++];
			}

			// The test is repeated because the loop can also stop by running out of tokens; only a
			// closing apostrophe makes the value valid.
			if ( strOutput.LastIndexOf("'") == strOutput.Length - 1 )
			{
				strOutput = strOutput.Replace("'", "");
				return true;
			}
			else
				return false;
		}


		/// <summary>
		/// Loads the profile's defaults into the connection fields, taking the administrator
		/// account from the class constants rather than from config, and shows profile, server,
		/// database and user on the status bar panels.
		/// </summary>
		protected void SetDefaults(VELMEFENConfig config)
		{
			m_strSA = c_strDomyslnySA;
			m_strSAPWD = c_strDomyslnySAPWD;
			m_strNazwaBazy = config.DomyslnaBaza;
			m_strBazaKatalogPlikow = config.DomyslnaBazaKatalog;
			m_strSerwer = config.DomyslnySerwer;
			m_strUzytkownik = config.DomyslnyUzytkownik;
			m_strUzytkownikPWD = config.DomyslnyUzytkownikPWD;
			// The options file sits beside the executable; a backslash is inserted only when
			// StartupPath does not already end with one, so C:\App gets one added while a root
			// path such as C:\ does not get a second.
			m_strPlikKonfiguracji = Application.StartupPath + (Application.StartupPath[Application.StartupPath.Length - 1] == '\\' ? "" : @"\") + config.PlikKonfiguracji;
			sbpProfil.Text = string.Format("A: {0}", config.RodzajBazy);
			sbpServer.Text = string.Format("S: {0}", m_strSerwer);
			sbpDatabase.Text = string.Format("DB: {0}", m_strNazwaBazy);
			sbpUser.Text = string.Format("U: {0}", m_strUzytkownik);
		}


		/// <summary>
		/// Parses m_strParams into the form's fields and action flags and returns true only when no
		/// parameter error was found and no exception was thrown. A failure is logged and shown on
		/// screen before false is returned.
		/// </summary>
		protected bool CzytajWierszPolecen()
		{
			int				iParam = 0;
			bool			bParameterError = false;
			string			str = "";
			string			strMsgTitle = AlleVan.VELMEFENStrings.GetString(105) /*"GesFinansWin23 instalator"*/;
			string			strMsgHeadLine = AlleVan.VELMEFENStrings.GetString(103) /*"Niepoprawne parametry:"*/;
			bool			bKonfiguracjaPlikuOpcji = false;
			string			strCommandLine = "";
			string			strHaslo = "";
			int				iHasloOd = 0, iHasloDo = 0;
			FileInfo		fi = null;

			try
			{
				// Connection and path fields start empty so the defaults step after parsing can
				// tell which ones the command line supplied.
				m_strSerwer = "";
				m_strNazwaBazy = "";
				m_strSA = "";
				m_strSAPWD = "";
				m_strUzytkownik = "";
				m_strUzytkownikPWD = "";
	
				m_strBazaKatalogPlikow = "";

				m_strBazaKopiaArchiwalnaPlik = "";
				m_strBazaOdtworzenieKatalog = "";
				m_strBazaOdtworzeniePlik = "";
				m_strCollation = "";
				m_strSkryptDoWykonania = "";

				m_bNadpiszArchiwum = false;
				m_bNadpiszBaze = false;

				for ( int i = 0; i < m_strParams.Length; i++ )
				{
					// The password after the account of /A or /U goes to the log as "***" (one for
					// all the tokens the shell split it into); GetString finds where each value ends.
					if ( (m_strParams[i].ToUpper() == "/A" || m_strParams[i].ToUpper() == "/U") && i + 1 < m_strParams.Length )
					{
						// Example: for tokens /A, 'sa', 'my, pass', /S, 'x' at i 0, the account
						// moves iHasloOd to 2 and the password moves iHasloDo to 4, so the log
						// reads "/A 'sa' *** /S 'x'". With no password token, both bounds equal
						// the array length and nothing is masked.
						iHasloOd = i + 1;
						GetString(m_strParams, ref iHasloOd, ref strHaslo);
						iHasloDo = iHasloOd;
						if ( iHasloDo < m_strParams.Length )
							GetString(m_strParams, ref iHasloDo, ref strHaslo);
					}
					// Tokens from iHasloOd up to iHasloDo are left out except the first, which is
					// replaced by the mask; tokens before and after the password pass through
					// unchanged.
					if ( i < iHasloOd || i >= iHasloDo )
						strCommandLine += m_strParams[i] + " ";
					else if ( i == iHasloOd )
						strCommandLine += "*** ";
				}

				// strCommandLine is cleared after logging because it is reused below as a scratch
				// buffer for path and option values.
				LogMessage(AlleVan.VELMEFENStrings.GetString(107)/*"Parametry startowe: " */ + strCommandLine);
				strCommandLine = "";

				// najpierw sprawdzamy czy jest parametr wskazujący rodzaj bazy
				for ( int i = 0; i < m_strParams.Length; i++ )
				{
					switch( m_strParams[i].ToUpper().Trim() )
					{
						case "/CHARTSQL":
							m_Config = VELMEFENConfig.GetConfig(ERodzajBazy.ChartSQL);
							SetDefaults(m_Config);
							bKonfiguracjaPlikuOpcji = true;
							break;

						case "/GSZEFSQL":
							m_Config = VELMEFENConfig.GetConfig(ERodzajBazy.GSzefSQL);
							SetDefaults(m_Config);
							bKonfiguracjaPlikuOpcji = true;
							break;

						case "/CHARTNETSQL":
							m_Config = VELMEFENConfig.GetConfig(ERodzajBazy.ChartnetSQL);
							SetDefaults(m_Config);
							bKonfiguracjaPlikuOpcji = true;
							break;
					}
					
					// Only the first profile switch counts: its configuration is read and the scan
					// stops, so later profile switches are just stepped over by the main parser.
					if ( bKonfiguracjaPlikuOpcji )
					{
						CzytajKonfiguracje();
						break;
					}
				}
	
				// With no profile switch, the GSzefSQL profile is used.
				if ( ! bKonfiguracjaPlikuOpcji )
				{
					// CzytajKonfiguracje is not called on this path; only the built-in defaults of
					// the profile apply.
					m_Config = VELMEFENConfig.GetConfig(ERodzajBazy.GSzefSQL);
					SetDefaults(m_Config);
				}

				// The body reads the token at iParam before the loop test runs, so m_strParams
				// must hold at least one token; with an empty array the index throws and the catch
				// below reports invalid parameters. Each case moves iParam past its switch and the
				// values it consumes, and the loop ends at the first error or when tokens run out.
				do
				{
					switch( m_strParams[iParam].ToUpper() )
					{
						case "/CHARTSQL":
						case "/GSZEFSQL":
						case "/CHARTNETSQL":
							iParam++;
							break;
						case "/QUIET":
							iParam++;
							m_bUkryjMessageBoxy = true;
							break;
						case "/S":
							iParam++;
							// A value must exist, contain no slash anywhere and begin with an
							// apostrophe; otherwise the missing-apostrophe error is reported, so a
							// server value holding a slash is refused.
							if ( iParam <= m_strParams.Length - 1 && m_strParams[iParam].IndexOf("/") == -1 && m_strParams[iParam].IndexOf("'") == 0 )
							{
								if ( ! GetString(m_strParams, ref iParam, ref m_strSerwer) )
								{
									str = string.Format(AlleVan.VELMEFENStrings.GetString(109)/*"Brak parametru dla {0}"*/, "Serwer");
									bParameterError = true;
								}
							}
							else
							{
								str = string.Format(AlleVan.VELMEFENStrings.GetString(108)/*"Brak symbolu: "' for {0}"*/, "Serwer");
								bParameterError = true;
							}
							break;
						case "/A":
							iParam++;
							if ( iParam <= m_strParams.Length - 1 && m_strParams[iParam].IndexOf("/") == -1 && m_strParams[iParam].IndexOf("'") == 0 )
							{
								if ( GetString(m_strParams, ref iParam, ref m_strSA) )
								{
									// Account and password are two quoted values in a row, and the
									// password is required whenever /A is given; the length test
									// comes first so a trailing /A 'sa' fails without reading past
									// the array.
									if ( (iParam > m_strParams.Length - 1) || (m_strParams[iParam].IndexOf("/") != -1) || !(m_strParams[iParam].IndexOf("'") == 0) )
									{
										str = string.Format(AlleVan.VELMEFENStrings.GetString(108)/*"Brak symbolu: "' for {0}"*/, "Hasło administratora");
										bParameterError = true;
									}
									else if ( ! GetString(m_strParams, ref iParam, ref m_strSAPWD) )
									{
										str = string.Format(AlleVan.VELMEFENStrings.GetString(109)/*"Brak parametru dla {0}"*/, "Hasło administratora");
										bParameterError = true;
									}
								}
								else
								{
									str = string.Format(AlleVan.VELMEFENStrings.GetString(109)/*"Brak parametru dla {0}"*/, "Konto administratora");
									bParameterError = true;
								}
							}
							else
							{
								str = string.Format(AlleVan.VELMEFENStrings.GetString(108)/*"Brak symbolu: "' for {0}"*/, "Konto administratora");
								bParameterError = true;
							}
							break;
						case "/U":
							iParam++;
							// The flag is raised before the values are checked, so it stays set
							// even when /U ends in a parameter error; m_bWykonajSkrypt for /R
							// behaves the same way.
							m_bParametryWskazanoUzytkownika = true;
							if ( iParam <= m_strParams.Length - 1 && m_strParams[iParam].IndexOf("/") == -1 && m_strParams[iParam].IndexOf("'") == 0 )
							{
								if ( GetString(m_strParams, ref iParam, ref m_strUzytkownik) )
								{
									if ( (iParam > m_strParams.Length - 1) || (m_strParams[iParam].IndexOf("/") != -1) || !(m_strParams[iParam].IndexOf("'") == 0) )
									{
										str = string.Format(AlleVan.VELMEFENStrings.GetString(108)/*"Brak symbolu: "' for {0}"*/, "Hasło użytkownika");
										bParameterError = true;
									}
									else if ( ! GetString(m_strParams, ref iParam, ref m_strUzytkownikPWD) )
									{
										str = string.Format(AlleVan.VELMEFENStrings.GetString(109)/*"Brak parametru dla {0}"*/, "Hasło użytkownika");
										bParameterError = true;
									}
								}
								else
								{
									str = string.Format(AlleVan.VELMEFENStrings.GetString(109)/*"Brak parametru dla {0}"*/, "Konto użytkownika");
									bParameterError = true;
								}
							}
							else
							{
								str = string.Format(AlleVan.VELMEFENStrings.GetString(108)/*"Brak symbolu: "' for {0}"*/, "Konto użytkownika");
								bParameterError = true;
							}
							break;
						case "/R":
							iParam++;
							m_bWykonajSkrypt = true;
							if ( iParam <= m_strParams.Length - 1 && m_strParams[iParam].IndexOf("/") == -1 && m_strParams[iParam].IndexOf("'") == 0 )
							{
								if ( ! GetString(m_strParams, ref iParam, ref m_strSkryptDoWykonania) )
								{
									str = AlleVan.VELMEFENStrings.GetString(111) /*"Brak parametru dla nazwy pliku skryptu"*/;
									bParameterError = true;
								}
							}
							else
							{
								str = AlleVan.VELMEFENStrings.GetString(110)/*"Brak symbolu: "' for plik skryptu"*/;
								bParameterError = true;
							}
							break;
						case "/DB":
							iParam++;
							// /DB does not reject slashes, and an unquoted or missing value is not
							// an error: a notice is logged and shown, m_strNazwaBazy stays empty
							// and is filled from the profile later, and the unconsumed token is
							// parsed next as a switch.
							if ( iParam < m_strParams.Length && m_strParams[iParam].IndexOf("'") == 0 )
							{
								if ( ! GetString(m_strParams, ref iParam, ref m_strNazwaBazy) )
								{
									str = string.Format(AlleVan.VELMEFENStrings.GetString(109)/*"Brak parametru dla {0}"*/, "Nazwa bazy");
									bParameterError = true;
								}
							}
							else
							{
								str = string.Format(AlleVan.VELMEFENStrings.GetString(108)/*"Brak symbolu: "' for {0}"*/, "Nazwa bazy") + " " + string.Format(AlleVan.VELMEFENStrings.GetString(112) /*"Przyjęto domyślną wartość: "{0}""*/, m_Config.DomyslnaBaza);
								LogMessage(str);
								ShortScreenLineMessage(str);
							}
							break;
						case "/CR":
							iParam++;
							m_bUtworzBaze = true;
							// /CR takes an optional files directory, then an optional collation.
							// When either is unquoted or absent only a notice is given; the
							// defaults it names are applied after parsing, where an empty
							// collation becomes Polish_CI_AS.
							if ( iParam < m_strParams.Length && m_strParams[iParam].IndexOf("'") == 0 )
							{
								if ( GetString(m_strParams, ref iParam, ref m_strBazaKatalogPlikow) )
								{
									if ( iParam < m_strParams.Length && m_strParams[iParam].IndexOf("'") == 0 )
									{
										if ( ! GetString(m_strParams, ref iParam, ref m_strCollation) )
										{
											str = string.Format(AlleVan.VELMEFENStrings.GetString(109)/*"Brak parametru dla {0}"*/, "Porządek sortowania znaków.");
											bParameterError = true;
										}
									}
									else
									{
										str = string.Format(AlleVan.VELMEFENStrings.GetString(108)/*"Brak symbolu: "' for {0}"*/, "Porządek sortowania znaków") + " " + string.Format(AlleVan.VELMEFENStrings.GetString(112) /*"Przyjęto domyślną wartość: "{0}""*/, "Polish_CI_AS");
										LogMessage(str);
										ShortScreenLineMessage(str);
									}
								}
								else
								{
									str = AlleVan.VELMEFENStrings.GetString(113)/*"Podano pusty katalog lokalizacji bazy danych"*/;
									bParameterError = true;
								}
							}
							else
							{
								str = AlleVan.VELMEFENStrings.GetString(114) /*"Brak symbolu: "' dla lokalizacji tworzonej bazy danych"*/ + endl + string.Format(AlleVan.VELMEFENStrings.GetString(112) /*"Przyjęto domyślną wartość: "{0}""*/, m_Config.DomyslnaBazaKatalog);
								LogMessage(str);
								ShortScreenLineMessage(str);
								str = string.Format(AlleVan.VELMEFENStrings.GetString(108)/*"Brak symbolu: "' for {0}"*/, "Porządek sortowania znaków") + " " + string.Format(AlleVan.VELMEFENStrings.GetString(112) /*"Przyjęto domyślną wartość: "{0}""*/, "Polish_CI_AS");
								LogMessage(str);
								ShortScreenLineMessage(str);
							}
							break;
						case "/UP":
							iParam++;
							m_bAktualizujBaze = true;
							// The first quoted value is a backup path: a trailing backslash marks
							// a directory, anything else a file name. An unquoted or absent value
							// sets no path and raises no error, and an empty '' value skips the
							// option tokens.
							if ( iParam < m_strParams.Length && m_strParams[iParam].IndexOf("'") == 0 )
							{
								if ( GetString(m_strParams, ref iParam, ref strCommandLine) )
								{
									if ( strCommandLine != "" )
									{
										if ( strCommandLine[strCommandLine.Length - 1] == '\\' )
											m_strBazaKopiaArchiwalnaKatalog = strCommandLine;
										else
											m_strBazaKopiaArchiwalnaPlik = strCommandLine;

										// Up to three more quoted tokens set options: T or NADPISZ
										// overwrite, ZIP compress, DEL delete, in any order and
										// case; other words are consumed and ignored. The loop
										// stops at the first unquoted token, so the next switch is
										// parsed normally. Example: /UP 'D:\bk\' 'zip' 'T' /V sets
										// the directory, compression and overwrite, then handles
										// /V.
										for ( int iOpcja = 0; iOpcja < 3; iOpcja++ )
										{
											if ( ! bParameterError && iParam < m_strParams.Length && m_strParams[iParam].IndexOf("'") == 0 )
											{
												strCommandLine = "";
												if ( GetString(m_strParams, ref iParam, ref strCommandLine) )
												{
													switch(strCommandLine.Trim().ToUpper())
													{
														case "T":
														case "NADPISZ":
															m_bNadpiszArchiwum = true; break;
														case "ZIP":
															m_bKompresujArchiwum = true; break;
														case "DEL":
															m_bUsunArchiwum = true; break;
													}
												}
												else
												{
													str = AlleVan.VELMEFENStrings.GetString(554) /*"Brak parametru dla nazwy pliku archiwum"*/;
													bParameterError = true;
												}
											}
											else
												break;
										}
									}
								}
								else
								{
									str = AlleVan.VELMEFENStrings.GetString(115) /*"Brak parametru dla plików archiwum bazy danych"*/;
									bParameterError = true;
								}
							}
							break;
						case "/UA":
							iParam++;
							m_bAktualizujProgram = true;
							// /UA and /BK parse like /UP and write the same path fields and option
							// flags, so when several appear the last one given decides those
							// values.
							if ( iParam < m_strParams.Length && m_strParams[iParam].IndexOf("'") == 0 )
							{
								if ( GetString(m_strParams, ref iParam, ref strCommandLine) )
								{
									if ( strCommandLine != "" )
									{
										if ( strCommandLine[strCommandLine.Length - 1] == '\\' )
											m_strBazaKopiaArchiwalnaKatalog = strCommandLine;
										else
											m_strBazaKopiaArchiwalnaPlik = strCommandLine;

										for ( int iOpcja = 0; iOpcja < 3; iOpcja++ )
										{
											if ( ! bParameterError && iParam < m_strParams.Length && m_strParams[iParam].IndexOf("'") == 0 )
											{
												strCommandLine = "";
												if ( GetString(m_strParams, ref iParam, ref strCommandLine) )
												{
													switch(strCommandLine.Trim().ToUpper())
													{
														case "T":
														case "NADPISZ":
															m_bNadpiszArchiwum = true; break;
														case "ZIP":
															m_bKompresujArchiwum = true; break;
														case "DEL":
															m_bUsunArchiwum = true; break;
													}
												}
												else
												{
													str = AlleVan.VELMEFENStrings.GetString(554) /*"Brak parametru dla nazwy pliku archiwum"*/;
													bParameterError = true;
												}
											}
											else
												break;
										}
									}
								}
								else
								{
									str = AlleVan.VELMEFENStrings.GetString(115) /*"Brak parametru dla plików archiwum bazy danych"*/;
									bParameterError = true;
								}
							}
							break;
						case "/BK":
							iParam++;
							m_bArchiwizujBaze = true;
							if ( iParam < m_strParams.Length && m_strParams[iParam].IndexOf("'") == 0 )
							{
								if ( GetString(m_strParams, ref iParam, ref strCommandLine) )
								{
									if ( strCommandLine != "" )
									{
										if ( strCommandLine[strCommandLine.Length - 1] == '\\' )
											m_strBazaKopiaArchiwalnaKatalog = strCommandLine;
										else
											m_strBazaKopiaArchiwalnaPlik = strCommandLine;

										for ( int iOpcja = 0; iOpcja < 3; iOpcja++ )
										{
											if ( ! bParameterError && iParam < m_strParams.Length && m_strParams[iParam].IndexOf("'") == 0 )
											{
												strCommandLine = "";
												if ( GetString(m_strParams, ref iParam, ref strCommandLine) )
												{
													switch(strCommandLine.Trim().ToUpper())
													{
														case "T":
														case "NADPISZ":
															m_bNadpiszArchiwum = true; break;
														case "ZIP":
															m_bKompresujArchiwum = true; break;
														case "DEL":
															m_bUsunArchiwum = true; break;
													}
												}
												else
												{
													str = AlleVan.VELMEFENStrings.GetString(554) /*"Brak parametru dla nazwy pliku archiwum"*/;
													bParameterError = true;
												}
											}
											else
												break;
										}
									}
								}
								else
								{
									str = AlleVan.VELMEFENStrings.GetString(116) /*"Brak parametru dla pliku archiwum bazy danych"*/;
									bParameterError = true;
								}
							}
							break;
						case "/RB":
							iParam++;
							m_bOdtworzBaze = true;
							if ( iParam < m_strParams.Length && m_strParams[iParam].IndexOf("'") == 0)
							{
								if ( GetString(m_strParams, ref iParam, ref m_strBazaOdtworzeniePlik) )
								{
									if ( m_strBazaOdtworzeniePlik != "")
									{
										// The backup file must already exist on disk when the
										// command line is read; FileInfo resolves a relative path
										// against the current directory.
										fi = new FileInfo(m_strBazaOdtworzeniePlik);
										if ( fi.Exists )
										{
											// The target directory and the overwrite answer are
											// optional; an absent directory leaves
											// m_strBazaOdtworzenieKatalog empty, and the defaults
											// step after parsing does not fill it.
											if ( iParam < m_strParams.Length && m_strParams[iParam].IndexOf("'") == 0 )
											{
												if ( GetString(m_strParams, ref iParam, ref m_strBazaOdtworzenieKatalog) )
												{
													if ( iParam < m_strParams.Length && m_strParams[iParam].IndexOf("'") == 0 )
													{
														strCommandLine = "";
														if ( GetString(m_strParams, ref iParam, ref strCommandLine) )
														{
															// Only the exact word T, in any case and with spaces
															// trimmed, turns overwriting on; any other value
															// leaves it off.
															m_bNadpiszBaze = (strCommandLine.Trim().ToUpper() == "T");
														}
														else
														{
															str = string.Format(AlleVan.VELMEFENStrings.GetString(109)/*"Brak parametru dla {0}"*/, "Nadpisz istniejąca bazę");
															bParameterError = true;
														}
													}
												}
												else
												{
													str = AlleVan.VELMEFENStrings.GetString(117) /*"Podano pusty katalog lokalizacji bazy danych"*/;
													bParameterError = true;
												}
											}
										}
										else
										{
											str = AlleVan.VELMEFENStrings.GetString(118) /*"Plik wskazany jako archiwum bazy danych jest nieobecny"*/;
											bParameterError = true;
										}
									}
									else
									{
										str = AlleVan.VELMEFENStrings.GetString(119) /*"Brak plików archiwum bazy danych"*/;
										bParameterError = true;
									}
								}
								else
								{
									str = AlleVan.VELMEFENStrings.GetString(120) /*"Brak parametru dla plików archiwum bazy danych"*/;
									bParameterError = true;
								}
							}
							else
							{
								str = AlleVan.VELMEFENStrings.GetString(121) /*"Brak symbolu: "' dla plików archiwum bazy danych"*/;
								bParameterError = true;
							}
							break;
						case "/V":
							// /V takes no value; it only sets the flag that makes
							// WykonajWierszPolecen write the script version and stop.
							iParam++;
							m_bOdczytajWersjeSkryptu = true;
							break;
						default:
							// Any other token, including a stray value left unconsumed by a case
							// that tolerates it, counts as an unknown parameter and ends parsing.
							str = string.Format(AlleVan.VELMEFENStrings.GetString(104) /*"Nieznany parametr: {0}"*/, m_strParams[iParam]);
							bParameterError = true;
							break;
					}
				}
				while ( iParam < m_strParams.Length && ! bParameterError );
	
				if ( ! bParameterError )
				{
					// Defaults are applied only when parsing succeeded. Each account and its
					// password are defaulted as a pair, keyed on the account alone.
					if ( m_strSerwer == "" )
						m_strSerwer = m_Config.DomyslnySerwer;
					if ( m_strSA == "" )
					{
						m_strSA = c_strDomyslnySA;
						m_strSAPWD = c_strDomyslnySAPWD;
					}
					if ( m_strUzytkownik == "" )
					{
						m_strUzytkownik = m_Config.DomyslnyUzytkownik;
						m_strUzytkownikPWD = m_Config.DomyslnyUzytkownikPWD;
					}
					if ( m_strBazaKatalogPlikow == "" )
						m_strBazaKatalogPlikow = m_Config.DomyslnaBazaKatalog;
					if ( m_strNazwaBazy == "" )
						m_strNazwaBazy = m_Config.DomyslnaBaza;
					if ( m_strCollation == "" )
						m_strCollation = "Polish_CI_AS";
					// m_strBazaKopiaArchiwalnaKatalog is not among the fields cleared at the
					// start, so it keeps any earlier value and this default applies only when that
					// value is empty.
					if ( m_strBazaKopiaArchiwalnaKatalog == "" )
						m_strBazaKopiaArchiwalnaKatalog = "C:\\";
				}
				else
				{
					// Parsing stops at the first error, so str holds that error's text here.
					LogMessage(strMsgHeadLine);
					LogMessage(str);
					ScreenMessage(strMsgHeadLine + endl + str, strMsgTitle, MessageBoxIcon.Error);
				}

				return ! bParameterError;
			}
			catch ( Exception exception )
			{
				// Any exception, such as the index error from an empty token array, becomes the
				// generic invalid-parameters report and a false result.
				str = AlleVan.VELMEFENStrings.GetString(122)/*"Niepoprawne parametry."*/;
				LogMessage(str);
				LogMessage(AlleVan.VELMEFENStrings.GetString(123) /*"Błąd: "*/ + exception.ToString());
				ScreenMessage(str + endl + AlleVan.VELMEFENStrings.GetString(123) + exception.ToString(), strMsgTitle, MessageBoxIcon.Error);
				return false;
			}
			finally
			{
				// Refreshes the status bar on every exit, so after an error it shows whatever
				// values were parsed so far; m_Config is assigned by both profile branches before
				// the main parser runs.
				sbpProfil.Text = string.Format("A: {0}", m_Config.RodzajBazy);
				sbpServer.Text = string.Format("S: {0}", m_strSerwer);
				sbpDatabase.Text = string.Format("DB: {0}", m_strNazwaBazy);
				sbpUser.Text = string.Format("U: {0}", m_strUzytkownik);
			}
	}


		/// <summary>
		/// Runs the actions chosen on the command line against the server, using the fields and
		/// flags set by CzytajWierszPolecen. Errors are reported on screen and not rethrown.
		/// </summary>
		protected void WykonajWierszPolecen()
		{
			SqlConnection conn = null;
			VELMEFENStatus gsTmp = null;
			string		str="";
			string		strMsgTitle = AlleVan.VELMEFENStrings.GetString(105)/*"GesFinansWin23 instalator"*/;
			DSObiekty	dsObiekty = new DSObiekty();
			StreamWriter sw = null;
			long	 lWersja = 0;
			
			try
			{
				// With no action flag set nothing is done and no connection is opened.
				if ( ! (m_bUtworzBaze || m_bAktualizujBaze || m_bArchiwizujBaze || m_bWykonajSkrypt || m_bOdtworzBaze || m_bOdczytajWersjeSkryptu || m_bAktualizujProgram) )
					return;

				// Version mode writes the script version and returns before connecting, so any
				// other actions requested alongside it are skipped.
				if ( m_bOdczytajWersjeSkryptu )
				{
					try
					{
						// The version is the Wersja of the first Wersje row in the profile's XML
						// file, and 0 is written when that file is missing. The version file is
						// overwritten in ASCII, and any failure is swallowed once the writer is
						// closed.
						if ( File.Exists(m_Config.XML) )
						{
							dsObiekty.ReadXml(m_Config.XML);
							lWersja = dsObiekty.Wersje[0].Wersja;
						}
						sw =new StreamWriter(m_Config.PlikWersji, false, System.Text.Encoding.ASCII);
						sw.WriteLine(lWersja);
						sw.Close();
					}
					catch
					{
						if ( sw != null ) sw.Close();
					}
					return;
				}
			
				// All checks run as the administrator account against master; a null connection
				// ends the run with no further message from this method.
				conn = ConnectAs(m_strSerwer, m_strSA, m_strSAPWD, "master");
				if ( conn == null )
					return;

				// Reaching this point means the server answered and the administrator login
				// worked, so both flags are recorded for the checks below.
				m_VELMEFENStatus.Add(EnumVELMEFENStatus.ServerFound | EnumVELMEFENStatus.SA_OK);

				// Flags returned by the helpers are merged into m_VELMEFENStatus, which the action
				// conditions below read; a null result adds nothing.
				gsTmp = SprawdzPrawaUzytkownika(conn, m_strUzytkownik, m_strNazwaBazy);
				if ( gsTmp != null )
					m_VELMEFENStatus.Add(gsTmp);

				// AddLogin runs only while the Login_exists flag is clear in the status.
				if ( ! m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.Login_exists) )
				{
					gsTmp = AddLogin(conn, m_strUzytkownik, m_strUzytkownikPWD);
					if ( gsTmp != null )
						m_VELMEFENStatus.Add(gsTmp);
				}

				// The administrator connection is closed before the action handlers are invoked.
				conn.Close();

				// The order matters. Creation runs first, so the actions below can see
				// DB_exists set by it.
				if ( m_bUtworzBaze && ! m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.DB_exists) )
					btnInstalacja_Click(null, EventArgs.Empty);

				if ( m_bArchiwizujBaze && m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.DB_exists) )
					btnBackup_Click(null, EventArgs.Empty);

				// Restore is the only action here not gated on DB_exists; backup, upgrade, program
				// update and script all require it, and the script also needs a non-empty file
				// name.
				if ( m_bOdtworzBaze )
					btnRestore_Click(null, EventArgs.Empty);
				
				if ( m_bAktualizujBaze && m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.DB_exists) )
					btnUpgrade_Click(null, EventArgs.Empty);

				if ( m_bAktualizujProgram && m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.DB_exists) )
					btnAktualizujProgram_Click(null, EventArgs.Empty);

				if ( m_bWykonajSkrypt && m_strSkryptDoWykonania != "" && m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.DB_exists) )
					WykonajSkrypt(m_strSkryptDoWykonania);
			}
			catch ( VELMEFENGeneralException gle )
			{
				// VELMEFENGeneralException is shown with its inner message but is not logged here;
				// other exceptions are logged with full detail and shown with the message only.
				str = AlleVan.VELMEFENStrings.GetString(124)/*"Niepowodzenie."*/ + endl + gle.Message + endl;
				if ( gle.InnerException != null )
					str = str + AlleVan.VELMEFENStrings.GetString(123)/*"Błąd: "*/ + gle.InnerException.Message + endl;
				str += AlleVan.VELMEFENStrings.GetString(125)/*"Operacja przerwana."*/;
				ScreenMessage(str, strMsgTitle, MessageBoxIcon.Error);
			}
			catch (System.Exception exception)
			{
				str = AlleVan.VELMEFENStrings.GetString(126);
				LogMessage(str);
				LogMessage(AlleVan.VELMEFENStrings.GetString(123) /*"Błąd: "*/ + exception.ToString());
				ScreenMessage(str + endl + AlleVan.VELMEFENStrings.GetString(123)/*"Błąd: "*/ + exception.Message + endl + AlleVan.VELMEFENStrings.GetString(127)/*"Instalacja przerwana"*/, strMsgTitle, MessageBoxIcon.Error);
			}
			finally
			{
				// The connection can still be open if an exception came before the explicit Close.
				if ( conn != null && conn.State != ConnectionState.Closed ) 
                    conn.Close();
			}
		}

		private void btnKoniec_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Attaches existing database files chosen in FrmAttachDB through sp_attach_db and, when a
		/// user account is configured, rebuilds that user's login and rights on the new database.
		/// </summary>
		private void btnAttach_Click(object sender, EventArgs e)
		{
			FrmAttachDB frm=null;
			SqlCommand cmd = null;
			SqlConnection conn = null;
			string strMsg="";
			string strCaption=AlleVan.VELMEFENStrings.GetString(128);
			int resp=-1;
			VELMEFENStatus gs=null;


			try
			{
				// The dialog later receives this administrator connection on master, so it is
				// opened before the dialog is shown.
				conn = ConnectAs(m_strSerwer, m_strSA, m_strSAPWD, "master");
				if ( conn == null )
				{
					strMsg = AlleVan.VELMEFENStrings.GetString(129) + endl + AlleVan.VELMEFENStrings.GetString(130);
					ScreenMessage(strMsg, strCaption, MessageBoxIcon.Error);
					return;
				}

				frm = new FrmAttachDB();
				frm.NazwaBazy = m_strNazwaBazy;
				frm.DomyslnaNazwaBazy = m_Config.DomyslnaBaza;
				frm.Connection = conn;
				// When the dialog is cancelled, the finally block still closes the connection and
				// disposes the dialog.
				if ( frm.ShowDialog() != DialogResult.OK )
					return;

				// Pending window messages are processed so the form repaints after the dialog
				// closes, before the attach runs.
				Application.DoEvents();

				// DB_exists is cleared first so the flag reflects only the name chosen in the
				// dialog; if a database of that name already exists, the attach is refused.
				m_VELMEFENStatus.Del(EnumVELMEFENStatus.DB_exists);
				gs = SprawdzBaze(conn, frm.NazwaBazy);
				if ( gs != null )
					m_VELMEFENStatus.Add(gs);

				if ( m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.DB_exists) )
				{
					strMsg = string.Format(AlleVan.VELMEFENStrings.GetString(131) /*"Nie można załadować wybranej bazy danych."*/ + endl + AlleVan.VELMEFENStrings.GetString(132)/*"Baza "{0}" jest już zainicjowana."*/, frm.NazwaBazy);
					MessageBox.Show(strMsg, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				
				LogMessage(AlleVan.VELMEFENStrings.GetString(133) /*"Podłączanie bazy danych..."*/);
				
				// The chosen name is stored before the attach runs, so it stays in m_strNazwaBazy
				// even if the attach fails.
				m_strNazwaBazy = frm.NazwaBazy;

				cmd = new SqlCommand();
				cmd.Connection = conn;
				cmd.CommandText = "sp_attach_db";
				// The timeout is 3600 seconds, so a slow attach is not cut off at the SqlCommand
				// default of 30 seconds.
				cmd.CommandTimeout = 3600;
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.Parameters.Add("@dbname", System.Data.SqlDbType.NVarChar, 255);
				cmd.Parameters["@dbname"].Value = m_strNazwaBazy;
				cmd.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int);
				cmd.Parameters["@RETURN_VALUE"].Direction = ParameterDirection.ReturnValue;

				// sp_attach_db takes at most 16 file names, @filename1 to @filename16, so any
				// files past the sixteenth are dropped; names start at 1 because i is zero-based.
				for ( int i = 0; i < frm.Count && i < 16; i++)
				{
					cmd.Parameters.Add("@filename" + (i + 1), System.Data.SqlDbType.NVarChar, 260);
					cmd.Parameters["@filename" + (i + 1)].Value = frm[i];
					LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(134), (i + 1), frm[i]));
				}

				cmd.ExecuteNonQuery();
				// The procedure's return code is read from the ReturnValue parameter; 0 means
				// success, and any other value is logged as the failure code.
				resp = Convert.ToInt32(cmd.Parameters["@RETURN_VALUE"].Value);

				if ( resp == 0 )
				{
					m_VELMEFENStatus.Add(EnumVELMEFENStatus.DB_exists);
					// User setup runs only when a user name is set; without one, the configuration
					// dialog is opened afterwards instead.
					if ( m_strUzytkownik.Length > 0 )
					{
						// The user rights flags are cleared before the user's rights are checked
						// again against the newly attached database.
						gs = new VELMEFENStatus();
						// The three flags are collected in one status object so a single Del
						// clears them together.
						gs.Add(EnumVELMEFENStatus.User_exists | EnumVELMEFENStatus.User_db_owner | EnumVELMEFENStatus.User_default_db);
						m_VELMEFENStatus.Del(gs);
						gs = SprawdzPrawaUzytkownika(conn, m_strUzytkownik, m_strNazwaBazy);
						if ( gs != null )
							m_VELMEFENStatus.Add(gs);

						if ( ! m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.Login_exists) )
						{
							gs = AddLogin(conn, m_strUzytkownik, m_strUzytkownikPWD);
							if ( gs != null )
								m_VELMEFENStatus.Add(gs);
						}

						// Access is revoked when the status holds both User_exists and User_db_owner,
						// before it is granted again below.
						if ( m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_exists) && m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_db_owner) ) 
						{
							gs = RevokeDBAccess(conn, m_strUzytkownik, m_strNazwaBazy);
							// Unlike the other steps, the returned flags are deleted from the
							// status rather than added, so whatever they clear is treated as
							// missing by the checks below.
							if ( gs != null ) 
								m_VELMEFENStatus.Del(gs);
						}
						
						if ( ! m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_exists) ) 
						{
							gs = GrantDBAccess(conn, m_strUzytkownik, m_strNazwaBazy);
							if ( gs != null )
								m_VELMEFENStatus.Add(gs);
						}

						if ( ! m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_db_owner) )
						{
							gs = AddUserToRoleMemberDBOwner(conn, m_strUzytkownik, m_strNazwaBazy);
							if ( gs != null )
								m_VELMEFENStatus.Add(gs);
						}

						if ( ! m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_default_db) )
						{
							gs = SetDefaultDB(conn, m_strUzytkownik, m_strNazwaBazy);
							if ( gs != null )
								m_VELMEFENStatus.Add(gs);
						}
					}

					strMsg = AlleVan.VELMEFENStrings.GetString(135) /*"Baza danych została załadowana poprawnie."*/;
					LogMessage(strMsg);
					ScreenMessage(strMsg, strCaption, MessageBoxIcon.Information);

					// Without a user the configuration dialog is opened; with one, the
					// configuration is saved so it holds the new database name.
					if ( m_strUzytkownik.Length == 0 )
						btnKonfiguracja_Click(null, null);
					else	// zapisujemy nową nazwę bazy
						ZapiszKonfiguracje();
				}
				else
				{
					strMsg = AlleVan.VELMEFENStrings.GetString(136) /*"Załączanie bazy danych zakończone niepowodzeniem"*/;
					LogMessage(strMsg);
					LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(137)/*"Kod: {0}"*/, resp));
					ScreenMessage(strMsg, strCaption, MessageBoxIcon.Error);
				}
			}
			catch (System.Exception exception)
			{
				strMsg = AlleVan.VELMEFENStrings.GetString(138) /*"Niepowodzenie. Załączanie bazy danych przerwane."*/;
				LogMessage(strMsg);
				LogMessage(AlleVan.VELMEFENStrings.GetString(123) /*"Błąd: "*/ + exception.ToString());
				ScreenMessage(strMsg + endl + AlleVan.VELMEFENStrings.GetString(123)/*"Błąd: "*/ + exception.Message + endl + AlleVan.VELMEFENStrings.GetString(139)/*"instalacja przerwana"*/, strCaption, MessageBoxIcon.Error);
			}
			finally
			{
				// The completion line is logged only when a connection was open, so a failed
				// connect does not log it.
				if ( conn != null && conn.State != ConnectionState.Closed )
				{
					conn.Close();
					LogMessage(AlleVan.VELMEFENStrings.GetString(140)/*"Czynności zakończone."*/);
				}

				if ( frm != null )
					frm.Dispose();
			}
		}

		/// <summary>
		/// Opens the server configuration dialog preloaded with the current connection values,
		/// passing whether the database exists to ShowDialog; the Closing handler is attached only
		/// while the dialog is shown.
		/// </summary>
		private void btnKonfiguracja_Click(object sender, EventArgs e)
		{
			FrmKonfiguracjaSerwera frm = new FrmKonfiguracjaSerwera();
			frm.Closing += new CancelEventHandler(frmKonfiguracja_Closing);

			frm.Serwer = m_strSerwer;
			frm.SA = m_strSA;
			frm.SAPWD = m_strSAPWD;
			frm.IstniejacyUzytkownik = m_strUzytkownik;
			frm.IstniejacyHaslo = m_strUzytkownikPWD;
			frm.NazwaBazy = m_strNazwaBazy;
			frm.DomyslnaNazwaBazy = m_Config.DomyslnaBaza;

			frm.ShowDialog(m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.DB_exists));
						
			// Removing with a new delegate instance works because delegates compare equal by
			// target and method.
			frm.Closing -= new CancelEventHandler(frmKonfiguracja_Closing);
			frm.Dispose();
		}
	}
}
