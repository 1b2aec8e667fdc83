/*
 * Applies a planned schema change, held in the dsObiekty DataSet, to a SQL Server database one
 * table at a time. AlterTables first drops existing tables that are not to be created again. It
 * then sweeps the table list repeatedly, taking only tables whose ZaleznaOd counter is zero and
 * skipping any name that contains c_strPrefixKopii. Each table's work runs in its own transaction,
 * and each commit lowers the counter of tables whose foreign keys point at it. A changed table is
 * copied aside, dropped, rebuilt with its constraints, indexes and keys, and refilled from the
 * copy. CzyMoznaPrzepisac and WprowadzWartosc decide whether the old data can go back and fill
 * NULLs that the new structure rejects.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Xml.Serialization;

using AlleVan;


namespace TeltaLia
{
	public partial class FrmMain : Form
	{
		// Wykonuje modyfikacje tabel na serwerze.
		protected void AlterTables(SqlConnection cnSerwer)
		{
			// Each view wraps one table of dsObiekty and is filtered again for every table below.
			// A RowFilter stays in force until the next assignment, so every loop sets its own
			// filter before it reads the view.
			DataView dvColumns = new DataView(dsObiekty.Kolumny);
			DataView dvDefaultConstr = new DataView(dsObiekty.DefaultConstr);
			DataView dvCheckConstr = new DataView(dsObiekty.CheckConstr);
			DataView dvForeignKeys = new DataView(dsObiekty.KluczeObce);
			DataView dvForeignKeyColumns = new DataView(dsObiekty.KluczeObce_Kolumny);
			DataView dvIndex = new DataView(dsObiekty.Indeksy);
			DataView dvIndexColumns = new DataView(dsObiekty.Indeksy_Kolumny);

			DSObiekty.TabeleRow rwCurrTable;
			// Holds the table reached through a foreign key. In the counter loops it is the table
			// that owns a key pointing at the current table. In the key creation step it is the
			// table the key points to.
			DSObiekty.TabeleRow rwRefTable;
			// Tables still to handle: those to be created or already existing, leaving out any
			// whose upper-cased name contains the upper-cased copy prefix. Each drop or commit
			// below takes one off, and the while loop runs until the count reaches zero.
			int iHowManySaved = 0;

			int iTmp = 0;
			int iTable = 0;
			for (iTmp = 0; iTmp < dsObiekty.Tabele.Count; iTmp++)
				if ((dsObiekty.Tabele[iTmp].CzyUtworzyc || dsObiekty.Tabele[iTmp].CzyIstnieje) && dsObiekty.Tabele[iTmp].Nazwa.Trim().ToUpper().IndexOf( c_strPrefixKopii.ToUpper() ) == -1 )
					iHowManySaved++;

			SqlCommand cmdTmp = new SqlCommand();
			cmdTmp.Connection = cnSerwer;
			// One hour per statement, instead of the 30 second default of SqlCommand, so a long
			// copy or INSERT ... SELECT on a large table is not cut off.
			cmdTmp.CommandTimeout = 3600;

			string strTmp = "";
			string strTypKolumny = "";
			string strDefKolumny = "";
			SqlTransaction sqlTr = null;
			DSObiekty.KolumnyRow rwKol;
			DSObiekty.KolumnyRow rwKol2;
			DSObiekty.DefaultConstrRow rwDefaultC;
			DSObiekty.KluczeObceRow rwKO;
			DSObiekty.CheckConstrRow rwCheckC;
			DSObiekty.IndeksyRow rwIndex;
			DSObiekty.Indeksy_KolumnyRow rwIndexKol;
			DSObiekty.KluczeObce_KolumnyRow rwKOKol;
			DSObiekty.TabeleRow rwNewTableRow;

			// Per-table flags for the data transfer step. They are reset at the start of that step
			// for each table that reaches it.
			bool bTableContainsIdentity = false;
			long lRowCount = 0;
			bool bKopiaZostaje = false;

			// Usuniecie tabel, ktore istnieja, ale nie maja zostac ponownie utworzone.
			for (iTable = 0; iTable < dsObiekty.Tabele.Count; iTable++)
			{
				rwCurrTable = dsObiekty.Tabele[iTable];
				// The first pass handles only tables that exist, are not to be created again, are
				// not yet processed, wait on no other table and are not copies. These are simply
				// dropped.
				if (!rwCurrTable.CzyPrzetworzono && rwCurrTable.ZaleznaOd == 0 && rwCurrTable.Nazwa.Trim().ToUpper().IndexOf(c_strPrefixKopii.ToUpper()) == -1 
					&& rwCurrTable.CzyIstnieje && !rwCurrTable.CzyUtworzyc)
				{
					// Operacje na pojedynczej tabeli, powinny odbywac sie w ramach transakcji, tak aby nastepowalo wycofywanie 
					// dokonanych zmian w przypadku, gdy nie uda sie wykonac dowolnej zawartej w niej operacji.

					try
					{				
					    LogMessage(string.Format(VELMEFENStrings.GetString(340), rwCurrTable.Nazwa));

						// Utworzenie transackji reprezentujacej operacje przetwarzania danej tabeli.
						sqlTr = cnSerwer.BeginTransaction();

						LogMessage(string.Format(VELMEFENStrings.GetString(341), rwCurrTable.Nazwa));

						try 
						{
							LogMessage(string.Format(VELMEFENStrings.GetString(342), rwCurrTable.Nazwa));
							// The drop runs inside the table's own transaction, so a failure rolls
							// back this table's work and leaves every table committed earlier as
							// it is.
							cmdTmp.CommandText = string.Format("DROP TABLE [dbo].[{0}]", rwCurrTable.Nazwa);
							// SqlCommand refuses to run on a connection that has an open
							// transaction unless its Transaction property names that transaction.
							// Every statement sets it again because sqlTr is a new object for each
							// table.
							cmdTmp.Transaction = sqlTr;
							cmdTmp.ExecuteNonQuery();
							LogMessage(string.Format(VELMEFENStrings.GetString(343), rwCurrTable.Nazwa));
						}
						catch( Exception ex )
						{
							// Zapisz informacje o bledzie.
							strTmp = string.Format(VELMEFENStrings.GetString(344), rwCurrTable.Nazwa);
							LogMessage(strTmp);
							LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());

							// The inner failure is wrapped once here. The outer catch rethrows a
							// VELMEFENGeneralException unchanged, so the details are not logged
							// twice.
							throw new VELMEFENGeneralException(strTmp, ex);
						}

						LogMessage(string.Format(VELMEFENStrings.GetString(389), rwCurrTable.Nazwa));

						// Zatwierdz zmiany.
						sqlTr.Commit();
						// Clearing the reference after Commit keeps the catch below from calling
						// Rollback on a transaction that has already completed.
						sqlTr = null;

						LogMessage(string.Format(VELMEFENStrings.GetString(390), rwCurrTable.Nazwa));

						// Oznacz dana tabele jako przetworzona.
						rwCurrTable.CzyPrzetworzono = true;

						// A dropped table was counted in iHowManySaved because it existed, so it
						// is taken off here.
						iHowManySaved--;
					}
					catch( Exception ex )
					{
						// Zapisz przyczyne bledu w dzienniku.
						if( sqlTr != null )
						{
							LogMessage(string.Format(VELMEFENStrings.GetString(391), rwCurrTable.Nazwa));
							sqlTr.Rollback();
							LogMessage(string.Format(VELMEFENStrings.GetString(392), rwCurrTable.Nazwa));
						}

						// The table-level message is logged on every failure. The underlying
						// exception text is logged only when the failure has not already been
						// wrapped and logged by an inner catch.
						strTmp = string.Format(VELMEFENStrings.GetString(393), rwCurrTable.Nazwa);
						LogMessage(strTmp);
						if( ex is VELMEFENGeneralException )
							throw ex;
						else
						{
							LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());
							throw new VELMEFENGeneralException(strTmp, ex);
						}
					}

					// Znajdz tabele nadrzedne do danej (od przetwarzanej tabeli odwolujaca sie do nich kluczem obcych)
					// i oznacz to w generalnej tabeli relacji (aktualizacja do wykonania).
					dvForeignKeys.RowFilter = "RefTabeli_ID = " + rwCurrTable.ID_Tabeli;
					// Selects foreign keys whose RefTabeli_ID is this table. The table owning each
					// key (Tabeli_ID) has its ZaleznaOd lowered by one and its cell for this table
					// cleared. Example: if B holds one key to A and B.ZaleznaOd is 1, handling A
					// brings it to 0, and B becomes eligible in the sweep.
					for (iTmp = 0; iTmp < dvForeignKeys.Count; iTmp++)
					{
						rwKO = (DSObiekty.KluczeObceRow)dvForeignKeys[iTmp].Row;
						// A key without CzyUtworzyc leaves the owning table's counter unchanged.
						if (rwKO.CzyUtworzyc)
						{
							rwRefTable = DSObiektySzukaj.ZnajdzTabele(dsObiekty, rwKO.Tabeli_ID);

							rwRefTable.ZaleznaOd -= 1;
							m_bTableRelations[rwRefTable.IdxInTableRelations, rwCurrTable.IdxInTableRelations ] = false;
						}
					}
				}
			}

			// Wykonanie operacji dla obiektow w bazie, poczynajac od pozbycia sie wszystkich niepotrzebnych powiazan
			while( iHowManySaved > 0 )
			{
				// Counts the commits made in this sweep. If a sweep ends with none while tables
				// remain, the remaining tables only wait on one another, and the check after the
				// for loop stops the run instead of looping forever.
				int iRowsAffected = 0;
				for (iTable = 0; iTable < dsObiekty.Tabele.Count; iTable++)
				{
					rwCurrTable = dsObiekty.Tabele[iTable];
					// A table is taken only when it is not yet done and its counter has reached
					// zero. The for loop runs forward, so a table freed by an earlier commit in
					// the same sweep can still be taken in that sweep if it comes later in the
					// list.
					if (!rwCurrTable.CzyPrzetworzono && rwCurrTable.ZaleznaOd == 0 && rwCurrTable.Nazwa.Trim().ToUpper().IndexOf(c_strPrefixKopii.ToUpper()) == -1)
					{
						// Operacje na pojedynczej tabeli, powinny odbywac sie w ramach transakcji, tak aby nastepowalo wycofywanie 
						// dokonanych zmian w przypadku, gdy nie uda sie wykonac dowolnej zawartej w niej operacji.
					    

						try
						{
						    LogMessage(string.Format(VELMEFENStrings.GetString(340), rwCurrTable.Nazwa));
                            ShortScreenLineMessage(string.Format(VELMEFENStrings.GetString(340), rwCurrTable.Nazwa));
						    

							// Utworzenie transackji reprezentujacej operacje przetwarzania danej tabeli.
							sqlTr = cnSerwer.BeginTransaction();

							LogMessage(string.Format(VELMEFENStrings.GetString(341), rwCurrTable.Nazwa));

							// Ustaw odpowiednie filtry dla widokow serwujacych informacje dotyczace danej tabeli.
							dvDefaultConstr.RowFilter = string.Format("Tabeli_ID = {0}", rwCurrTable.ID_Tabeli);
							dvCheckConstr.RowFilter = string.Format("Tabeli_ID = {0}", rwCurrTable.ID_Tabeli);
							// For the drop step, only indexes that were constraints before
							// (CzyOgraniczenie_Old) are listed, which matches the DROP CONSTRAINT
							// statement used on them. The filter is switched to
							// CzyOgraniczenie_New before the add step.
							dvIndex.RowFilter = string.Format("Tabeli_ID = {0} AND CzyOgraniczenie_Old = true", rwCurrTable.ID_Tabeli);
							dvForeignKeys.RowFilter = string.Format("Tabeli_ID = {0}", rwCurrTable.ID_Tabeli);

							// Jesli tabela ulega zmianie - utworz jej kopie i usun oryginal.
							if( rwCurrTable.CzyIstnieje && rwCurrTable.CzyZmiana )
							{
								try
								{
                                    // The copy is made in the same transaction as the DROP, so
                                    // both commit or roll back together. It must exist before the
                                    // DROP, because the data transfer step later reads the rows
                                    // back from the copy.
                                    Create_TableCopy(cnSerwer, sqlTr, rwCurrTable);
                                    
									LogMessage(string.Format(VELMEFENStrings.GetString(342), rwCurrTable.Nazwa));
									cmdTmp.CommandText = string.Format("DROP TABLE [dbo].[{0}]", rwCurrTable.Nazwa);
									cmdTmp.Transaction = sqlTr;
									cmdTmp.ExecuteNonQuery();
									LogMessage(string.Format(VELMEFENStrings.GetString(343), rwCurrTable.Nazwa));
								}
								catch( Exception ex )
								{
									// Zapisz informacje o bledzie.
									strTmp = string.Format(VELMEFENStrings.GetString(344), rwCurrTable.Nazwa);
									LogMessage(strTmp);
									LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());

									throw new VELMEFENGeneralException(strTmp, ex);
								}
							}

							// Usun zmienione ograniczenia i indeksy istniejacej tabeli.
							if ( rwCurrTable.CzyIstnieje && !rwCurrTable.CzyZmiana )
							{
								// A table kept in place loses only the defaults, checks and
								// indexes that both existed and changed. The add steps below put
								// them back, because their condition includes the object's own
								// CzyZmiana.
								for ( iTmp = 0; iTmp < dvDefaultConstr.Count; iTmp++ )
								{
									rwDefaultC = (DSObiekty.DefaultConstrRow)dvDefaultConstr[iTmp].Row;
									if ( rwDefaultC.CzyIstnieje && rwDefaultC.CzyZmiana )
									{
										try
										{
											LogMessage(string.Format(VELMEFENStrings.GetString(345), rwCurrTable.Nazwa, rwDefaultC.Nazwa_Old));
											// Default constraints are dropped under their old
											// name, Nazwa_Old, and are added again later under
											// Nazwa_New.
											strTmp = string.Format("ALTER TABLE [dbo].[{0}] DROP CONSTRAINT [{1}] " + endl, rwCurrTable.Nazwa, rwDefaultC.Nazwa_Old);
											cmdTmp.CommandText = strTmp;
											cmdTmp.Transaction = sqlTr;
											cmdTmp.ExecuteNonQuery();
											LogMessage(string.Format(VELMEFENStrings.GetString(346), rwCurrTable.Nazwa, rwDefaultC.Nazwa_Old));
										}
										catch (Exception ex)
										{
											// Zapisz informacje o bledzie.
											strTmp = string.Format(VELMEFENStrings.GetString(347), rwCurrTable.Nazwa, rwDefaultC.Nazwa_Old);
											LogMessage(strTmp);
											LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());

											throw new VELMEFENGeneralException(strTmp, ex);
										}
									}
								}

								for (iTmp = 0; iTmp < dvCheckConstr.Count; iTmp++)
								{
									rwCheckC = (DSObiekty.CheckConstrRow)dvCheckConstr[iTmp].Row;
									if (rwCheckC.CzyIstnieje && rwCheckC.CzyZmiana)
									{
										try
										{
											LogMessage(string.Format(VELMEFENStrings.GetString(348), rwCurrTable.Nazwa, rwCheckC.Nazwa));
											strTmp = string.Format("ALTER TABLE [dbo].[{0}] DROP CONSTRAINT [{1}] " + endl, rwCurrTable.Nazwa, rwCheckC.Nazwa);
											cmdTmp.CommandText = strTmp;
											cmdTmp.Transaction = sqlTr;
											cmdTmp.ExecuteNonQuery();
											LogMessage(string.Format(VELMEFENStrings.GetString(349), rwCurrTable.Nazwa, rwCheckC.Nazwa));
										}
										catch (Exception ex)
										{
											// Zapisz informacje o bledzie.
											strTmp = string.Format(VELMEFENStrings.GetString(350), rwCurrTable.Nazwa, rwCheckC.Nazwa);
											LogMessage(strTmp);
											LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());

											throw new VELMEFENGeneralException(strTmp, ex);
										}
									}
								}


								for (iTmp = 0; iTmp < dvIndex.Count; iTmp++)
								{
									rwIndex = (DSObiekty.IndeksyRow)dvIndex[iTmp].Row;
									if ( rwIndex.CzyIstnieje && rwIndex.CzyZmiana )
									{
										try
										{
											LogMessage(string.Format(VELMEFENStrings.GetString(351), rwCurrTable.Nazwa, rwIndex.Nazwa));
											strTmp = string.Format("ALTER TABLE [dbo].[{0}] DROP CONSTRAINT [{1}] " + endl, rwCurrTable.Nazwa, rwIndex.Nazwa);
											cmdTmp.CommandText = strTmp;
											cmdTmp.Transaction = sqlTr;
											cmdTmp.ExecuteNonQuery();
											LogMessage(string.Format(VELMEFENStrings.GetString(352), rwCurrTable.Nazwa, rwIndex.Nazwa));
										}
										catch (Exception ex)
										{
											// Zapisz informacje o bledzie.
											strTmp = string.Format(VELMEFENStrings.GetString(353), rwCurrTable.Nazwa, rwIndex.Nazwa);
											LogMessage(strTmp);
											LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());

											throw new VELMEFENGeneralException(strTmp, ex);
										}
									}
								}
							}

							// Jesli tablica nie istnieje - utworz ja.
							if( rwCurrTable.CzyUtworzyc && rwCurrTable.CzyZmiana )
							{
								// Only columns flagged CzyUtworzyc go into the CREATE TABLE
								// statement. The same view is filtered again without that flag for
								// the data transfer step.
								dvColumns.RowFilter = string.Format("Tabeli_ID = {0} AND CzyUtworzyc = true", rwCurrTable.ID_Tabeli);

								// Utworz nowa tabele
								strTmp = string.Format("CREATE TABLE [dbo].[{0}] ( " + endl, rwCurrTable.Nazwa);

								// Builds one definition per column. Example: column Kod, varchar,
								// Precyzja_New 10, NotNull_New true, not last, gives "[Kod]
								// [varchar] (10) NOT NULL , " followed by endl.
								for( iTmp = 0; iTmp < dvColumns.Count; iTmp++ )
								{
									rwKol = (DSObiekty.KolumnyRow)dvColumns[iTmp].Row;

									strDefKolumny = "[" + rwKol.Nazwa + "] [" + rwKol.Typ_New + "] ";

									// Powstalo na tyle duzo zmian w postaci deklaracji pola, wszystkie bazujace na charakterystyce pola, ze
									// zdecydowalem sie odejsc od postaci zapytania:
									//     [pole] [typ]([rozmiar])
									// Obecnie na podstawie parametrow dotyczacych pola budowany jest odpowiedni fragment zapytania i doklejany do zapytania tworzacego pole
									strTypKolumny = rwKol.Typ_New.Trim().ToUpper();

									// Types not listed here, such as int or datetime, get no size
									// part. The bracketed type name keeps the case of Typ_New,
									// while the comparison uses the upper-cased form.
									switch (strTypKolumny)
									{
										case "BINARY":
											strDefKolumny += string.Format("({0}) ", rwKol.Precyzja_New);
											break;
										case "CHAR":
											strDefKolumny += string.Format("({0}) ", rwKol.Precyzja_New);
											break;
										case "DECIMAL":
											// Precision and scale together. For example, 18 and 2
											// give "(18, 2) ".
											strDefKolumny += string.Format("({0}, {1}) ", rwKol.Precyzja_New, rwKol.Skala_New);
											break;
										case "NCHAR":
											strDefKolumny += string.Format("({0}) ", rwKol.Precyzja_New);
											break;
										case "NUMERIC":
											strDefKolumny += string.Format("({0}, {1}) ", rwKol.Precyzja_New, rwKol.Skala_New);
											break;
										case "VARBINARY":
											// A precision of zero or less writes (MAX). Any
											// positive value is written as the length.
											strDefKolumny += rwKol.Precyzja_New > 0 ?
												string.Format("({0}) ", rwKol.Precyzja_New.ToString().Trim()) :
												"(MAX) ";
											break;
										case "NVARCHAR":
											strDefKolumny += rwKol.Precyzja_New > 0 ?
												string.Format("({0}) ", rwKol.Precyzja_New.ToString().Trim()) :
												"(MAX) ";
											break;
										case "VARCHAR":
											strDefKolumny += rwKol.Precyzja_New > 0 ?
												string.Format("({0}) ", rwKol.Precyzja_New.ToString().Trim()) :
												"(MAX) ";
											break;
										default:
											break;
									}

									// Specyfikacja 'Identity' dla pola
									if (rwKol.CzyIdentity_New)
										strDefKolumny += string.Format("IDENTITY({0}, {1}) ", rwKol.IdentSeed_New, rwKol.IdentIncrement_New);

									// Specyfikacja, czy wartosc pola w rekordzie moze zawierac slowo kluczowe 'null'
									if (rwKol.NotNull_New)
										strDefKolumny += "NOT NULL ";
									else
										strDefKolumny += "NULL ";

									// W przypadku gdy jest ostatnie pole w tabeli, nie dodajemy na koncu przecinka oddzielajacego pola
									if (iTmp != dvColumns.Count - 1)
										strDefKolumny += ", ";

									strTmp += strDefKolumny + endl;
								}
								strTmp += ")";

								try
								{
									LogMessage(string.Format(VELMEFENStrings.GetString(354), rwCurrTable.Nazwa));
									cmdTmp.CommandText = strTmp;
									cmdTmp.Transaction = sqlTr;
									cmdTmp.ExecuteNonQuery();
									LogMessage(string.Format(VELMEFENStrings.GetString(355), rwCurrTable.Nazwa));
								}
								catch (Exception ex)
								{
									// Zapisz informacje o bledzie.
									strTmp = string.Format(VELMEFENStrings.GetString(356), rwCurrTable.Nazwa);
									LogMessage(strTmp);
									LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());

									throw new VELMEFENGeneralException(strTmp, ex);
								}
							}

							// Tworzenie odpowiednich dla tabeli ograniczen
							// ograniczenia 'default'
							for (iTmp = 0; iTmp < dvDefaultConstr.Count; iTmp++)
							{
								rwDefaultC = (DSObiekty.DefaultConstrRow)dvDefaultConstr[iTmp].Row;
								// A default is added when the whole table was rebuilt, because the
								// DROP TABLE removed all of its constraints, or when the default
								// itself changed. An unchanged default on a table altered in place
								// is left alone.
								if (rwDefaultC.CzyUtworzyc && (rwCurrTable.CzyZmiana || rwDefaultC.CzyZmiana))
								{
									strTmp = string.Format("ALTER TABLE [dbo].[{0}] ADD " + endl, rwCurrTable.Nazwa);
									// Polecenie_New is inserted as raw SQL text. For example,
									// DF_T_Kod, ('x') and Kod give "ALTER TABLE [dbo].[T] ADD
									// CONSTRAINT [DF_T_Kod] DEFAULT ('x') FOR [Kod]".
									strTmp += string.Format("CONSTRAINT [{0}] DEFAULT {1} FOR [{2}]",
										rwDefaultC.Nazwa_New,
										rwDefaultC.Polecenie_New,
										rwDefaultC.Kolumna);

									try
									{
										LogMessage(string.Format(VELMEFENStrings.GetString(357), rwCurrTable.Nazwa, rwDefaultC.Nazwa_New));
										cmdTmp.CommandText = strTmp;
										cmdTmp.Transaction = sqlTr;
										cmdTmp.ExecuteNonQuery();
										LogMessage(string.Format(VELMEFENStrings.GetString(358), rwCurrTable.Nazwa, rwDefaultC.Nazwa_New));
									}
									catch (Exception ex)
									{
										// Zapisz informacje o bledzie.
										strTmp = string.Format(VELMEFENStrings.GetString(359), rwCurrTable.Nazwa, rwDefaultC.Nazwa_New);
										LogMessage(strTmp);
										LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());

										throw new VELMEFENGeneralException(strTmp, ex);
									}
								}
							}

							// ograniczenia 'check'
							for (iTmp = 0; iTmp < dvCheckConstr.Count; iTmp++)
							{
								rwCheckC = (DSObiekty.CheckConstrRow)dvCheckConstr[iTmp].Row;
								// Uses the same add rule as for defaults. A check keeps the same
								// Nazwa before and after, and Polecenie_New is the bracketed
								// condition written after CHECK.
								if (rwCheckC.CzyUtworzyc && (rwCurrTable.CzyZmiana || rwCheckC.CzyZmiana))
								{
									strTmp = string.Format("ALTER TABLE [dbo].[{0}] ADD " + endl, rwCurrTable.Nazwa);
									strTmp += string.Format("CONSTRAINT [{0}] CHECK {1} ", rwCheckC.Nazwa, rwCheckC.Polecenie_New);

									try
									{
										LogMessage(string.Format(VELMEFENStrings.GetString(360), rwCurrTable.Nazwa, rwCheckC.Nazwa));
										cmdTmp.CommandText = strTmp;
										cmdTmp.Transaction = sqlTr;
										cmdTmp.ExecuteNonQuery();
										LogMessage(string.Format(VELMEFENStrings.GetString(361), rwCurrTable.Nazwa, rwCheckC.Nazwa));
									}
									catch (Exception ex)
									{
										// Zapisz informacje o bledzie.
										strTmp = string.Format(VELMEFENStrings.GetString(362), rwCurrTable.Nazwa, rwCheckC.Nazwa);
										LogMessage(strTmp);
										LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());

										throw new VELMEFENGeneralException(strTmp, ex);
									}
								}
							}

							// indeksy
							dvIndex.RowFilter = string.Format("Tabeli_ID = {0} AND CzyOgraniczenie_New = true", rwCurrTable.ID_Tabeli);
							for (iTmp = 0; iTmp < dvIndex.Count; iTmp++)
							{
								rwIndex = (DSObiekty.IndeksyRow)dvIndex[iTmp].Row;
								if (rwIndex.CzyUtworzyc && (rwCurrTable.CzyZmiana || rwIndex.CzyZmiana))
								{
									// Only index columns with a new name are written into the
									// constraint.
									dvIndexColumns.RowFilter = string.Format("Indeksu_ID = {0} AND Nazwa_NEW IS NOT NULL", rwIndex.ID_Indeksu);

									strTmp = string.Format("ALTER TABLE [dbo].[{0}] ADD " + endl, rwCurrTable.Nazwa);

									// CzyPrimaryKey_New chooses between PRIMARY KEY and UNIQUE,
									// and CzyClustered_New chooses between CLUSTERED and
									// NONCLUSTERED.
									if (rwIndex.CzyPrimaryKey_New)
										strTmp += string.Format("CONSTRAINT [{0}] PRIMARY KEY ", rwIndex.Nazwa);
									else
										strTmp += string.Format("CONSTRAINT [{0}] UNIQUE ", rwIndex.Nazwa);

									if (rwIndex.CzyClustered_New)
										strTmp += string.Format("CLUSTERED ");
									else
										strTmp += string.Format("NONCLUSTERED ");

									strTmp += string.Format("( " + endl);

									for (int i = 0; i < dvIndexColumns.Count; i++)
									{
										rwIndexKol = (DSObiekty.Indeksy_KolumnyRow)dvIndexColumns[i].Row;
										strTmp += string.Format("[{0}]", rwIndexKol.Nazwa_New);

										if (rwIndexKol.CzyMalejaco_New)
											strTmp += string.Format(" DESC");

										// A column whose Kolumna equals the index's Kolumn_New
										// gets only a line break after it. Every other column gets
										// ", " after it.
										if (rwIndexKol.Kolumna != rwIndex.Kolumn_New)
											strTmp += string.Format(", " + endl);
										else
											strTmp += string.Format(endl);
									}

									strTmp += string.Format(") ");

									// A fill factor of 0 omits the WITH clause, so the server's
									// own setting applies.
									if (rwIndex.IndexFillFactor_New != 0)
										strTmp += string.Format("WITH FILLFACTOR = {0} " + endl, rwIndex.IndexFillFactor_New);

									// The constraint is always placed on FileGroup_New, so that
									// value must name a filegroup that exists in the database.
									strTmp += string.Format("ON [{0}] ", rwIndex.FileGroup_New);

									try
									{
										LogMessage(string.Format(VELMEFENStrings.GetString(363), rwCurrTable.Nazwa, rwIndex.Nazwa));
										cmdTmp.CommandText = strTmp;
										cmdTmp.Transaction = sqlTr;
										cmdTmp.ExecuteNonQuery();
										LogMessage(string.Format(VELMEFENStrings.GetString(364), rwCurrTable.Nazwa, rwIndex.Nazwa));
									}
									catch (Exception ex)
									{
										// Zapisz informacje o bledzie.
										strTmp = string.Format(VELMEFENStrings.GetString(365), rwCurrTable.Nazwa, rwIndex.Nazwa);
										LogMessage(strTmp);
										LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());

										throw new VELMEFENGeneralException(strTmp, ex);
									}
								}
							}

							// klucze obce
							for (iTmp = 0; iTmp < dvForeignKeys.Count; iTmp++)
							{
								rwKO = (DSObiekty.KluczeObceRow)dvForeignKeys[iTmp].Row;
								// Every foreign key of this table flagged CzyUtworzyc is added,
								// whether or not it changed.
								if (rwKO.CzyUtworzyc)
								{
									rwRefTable = DSObiektySzukaj.ZnajdzTabele(dsObiekty, rwKO.RefTabeli_ID);

									// Lists the key's column pairs. Both loops below read this
									// same filtered view in the same order, so the n-th local
									// column lines up with the n-th referenced column.
									dvForeignKeyColumns.RowFilter = string.Format("Klucza_ID = {0}", rwKO.ID_Klucza);

									strTmp = string.Format("ALTER TABLE [dbo].[{0}] ADD " + endl, rwCurrTable.Nazwa);
									strTmp += string.Format("CONSTRAINT [{0}] FOREIGN KEY " + endl, rwKO.Nazwa);
									strTmp += string.Format("( " + endl);

									for (int i = 0; i < dvForeignKeyColumns.Count; i++)
									{
										rwKOKol = (DSObiekty.KluczeObce_KolumnyRow)dvForeignKeyColumns[i].Row;
										strTmp += string.Format("[{0}]", rwKOKol.Nazwa);
										// The column whose Kolumna equals the key's Kolumn gets
										// only a line break after it. Every other column gets ","
										// after it.
										if (rwKOKol.Kolumna != rwKO.Kolumn)
											strTmp += string.Format("," + endl);
										else
											strTmp += string.Format(endl);
									}

									// The referenced table's name comes from its row in dsObiekty,
									// looked up by RefTabeli_ID.
									strTmp += string.Format(") REFERENCES [dbo].[{0}] ( " + endl, rwRefTable.Nazwa);

									for (int i = 0; i < dvForeignKeyColumns.Count; i++)
									{
										rwKOKol = (DSObiekty.KluczeObce_KolumnyRow)dvForeignKeyColumns[i].Row;
										strTmp += string.Format("[{0}]", rwKOKol.RefNazwa);
										if (rwKOKol.Kolumna != rwKO.Kolumn)
											strTmp += string.Format("," + endl);
										else
											strTmp += string.Format(endl);
									}

									strTmp += string.Format(")" + endl);

									try
									{
										LogMessage(string.Format(VELMEFENStrings.GetString(366), rwCurrTable.Nazwa, rwKO.Nazwa));
										cmdTmp.CommandText = strTmp;
										cmdTmp.Transaction = sqlTr;
										cmdTmp.ExecuteNonQuery();
										LogMessage(string.Format(VELMEFENStrings.GetString(367), rwCurrTable.Nazwa, rwKO.Nazwa));
									}
									catch (Exception ex)
									{
										// Zapisz informacje o bledzie.
										strTmp = string.Format(VELMEFENStrings.GetString(368), rwCurrTable.Nazwa, rwKO.Nazwa);
										LogMessage(strTmp);
										LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());

										throw new VELMEFENGeneralException(strTmp, ex);
									}
								}
							}

							// Transfer danych zrodlowych do nowej struktury tabeli (o ile to mozliwe - lub jesli jest to konieczne).
							if (rwCurrTable.CzyIstnieje && rwCurrTable.CzyUtworzyc && rwCurrTable.CzyZmiana)
							{
								string strListaKolumn = "";
								bool bIsFirst = false;
								bTableContainsIdentity = false;
								bKopiaZostaje = false;
								lRowCount = 0;
								bool bCanPerformCopy = false; // Zmienna wskazujaca czy jest podstawa do kopiowania danych

								dvColumns.RowFilter = string.Format("Tabeli_ID = {0}", rwCurrTable.ID_Tabeli);
								// A copy is attempted only if at least one column exists before
								// and after and is not TIMESTAMP. The server generates TIMESTAMP
								// values and refuses explicit inserts into them.
								for( iTmp = 0; iTmp < dvColumns.Count; iTmp++ )
								{
									rwKol = (DSObiekty.KolumnyRow)dvColumns[iTmp].Row;
									if( rwKol.CzyIstnieje && rwKol.CzyUtworzyc && rwKol.Typ_New.Trim().ToUpper() != "TIMESTAMP")
									{
										bCanPerformCopy = true;
										break;
									}
								}

								if (bCanPerformCopy)
								{
									for (iTmp = 0; iTmp < dvColumns.Count; iTmp++)
									{
										rwKol = (DSObiekty.KolumnyRow)dvColumns[iTmp].Row;
										// Covers columns that allowed NULL before and are NOT NULL
										// now. NULL rows in the copy would make the later INSERT
										// fail, so they are filled first.
										if (rwKol.CzyIstnieje && rwKol.CzyUtworzyc && !rwKol.NotNull_Old && rwKol.Typ_New.Trim().ToUpper() != "TIMESTAMP" && rwKol.NotNull_New)
										{
											// Znajdz wartosc domyslna dla pola
											bool bFoundSame = false;
											for (int i = 0; i < dvDefaultConstr.Count; i++)
											{
												rwDefaultC = (DSObiekty.DefaultConstrRow)dvDefaultConstr[i].Row;

												// Finds the column's default by a trimmed,
												// case-insensitive name match among the table's
												// default constraints.
												if (rwDefaultC.Kolumna.Trim().ToUpper() == rwKol.Nazwa.Trim().ToUpper())
												{
													try
													{
														rwNewTableRow = DSObiektySzukaj.ZnajdzTabele(dsObiekty, $"{c_strPrefixKopii}{rwCurrTable.Nazwa}");
														// The NULL count runs only when dsObiekty holds a
														// row for the copy table with CzyIstnieje set.
														if (rwNewTableRow != null && rwNewTableRow.CzyIstnieje)
														{
															LogMessage(string.Format(VELMEFENStrings.GetString(369), c_strPrefixKopii, rwCurrTable.Nazwa, rwKol.Nazwa));
															strTmp = string.Format("SELECT COUNT(*) FROM [{0}{1}] WHERE [{2}] IS NULL", c_strPrefixKopii, rwCurrTable.Nazwa, rwKol.Nazwa);
															cmdTmp.CommandText = strTmp;
															cmdTmp.Transaction = sqlTr;
															lRowCount = Convert.ToInt64(cmdTmp.ExecuteScalar());
															LogMessage(string.Format(VELMEFENStrings.GetString(370), c_strPrefixKopii, rwCurrTable.Nazwa, rwKol.Nazwa, lRowCount));
														}
													}
													catch (Exception ex)
													{
														// Zapisz informacje o bledzie.
														strTmp = string.Format(VELMEFENStrings.GetString(371), c_strPrefixKopii, rwCurrTable.Nazwa, rwKol.Nazwa);
														LogMessage(strTmp);
														LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());

														throw new VELMEFENGeneralException(strTmp, ex);
													}

													if (lRowCount > 0)
													{
														try
														{
															LogMessage(string.Format(VELMEFENStrings.GetString(372), c_strPrefixKopii, rwCurrTable.Nazwa, rwKol.Nazwa));

															// Writes the default expression into the copy. For
															// example, column Kod with ('x') gives "UPDATE
															// [<prefix>T] SET [Kod] = ('x') WHERE [Kod] IS
															// NULL".
															strTmp = string.Format("UPDATE [{0}{1}] SET [{2}] = {3} WHERE [{2}] IS NULL",
																c_strPrefixKopii,
																rwCurrTable.Nazwa,
																rwKol.Nazwa,
																rwDefaultC.Polecenie_New
															);

															cmdTmp.CommandText = strTmp;
															cmdTmp.Transaction = sqlTr;
															cmdTmp.ExecuteNonQuery();

															LogMessage(string.Format(VELMEFENStrings.GetString(373), c_strPrefixKopii, rwCurrTable.Nazwa, rwKol.Nazwa));
														}
														catch (Exception ex)
														{
															// Zapisz informacje o bledzie.
															strTmp = string.Format(VELMEFENStrings.GetString(374), c_strPrefixKopii, rwCurrTable.Nazwa, rwKol.Nazwa);
															LogMessage(strTmp);
															LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());

															throw new VELMEFENGeneralException(strTmp, ex);
														}
													}

													// Stops at the first matching default, and marks
													// that a default was found so the user is not asked.
													bFoundSame = true;
													break;
												}
											}

											if (!bFoundSame)
											{
												strTmp = string.Format(VELMEFENStrings.GetString(375), rwCurrTable.Nazwa, rwKol.Nazwa);
												LogMessage(strTmp);
												// With no default to use, the user supplies the
												// value. This runs inside the same transaction as
												// the rest of the table's work.
												WprowadzWartosc(cnSerwer, sqlTr, rwCurrTable.Nazwa, rwKol);
											}
										}
									}

									try
									{
										rwNewTableRow = DSObiektySzukaj.ZnajdzTabele(dsObiekty, $"{c_strPrefixKopii}{rwCurrTable.Nazwa}");
										if (rwNewTableRow != null && rwNewTableRow.CzyIstnieje)
										{
											LogMessage(string.Format(VELMEFENStrings.GetString(376), rwCurrTable.Nazwa));
											// The total row count of the copy decides whether an
											// INSERT is needed at all.
											strTmp = string.Format("SELECT COUNT(*) FROM [dbo].[{0}{1}] ", c_strPrefixKopii, rwCurrTable.Nazwa);
											cmdTmp.CommandText = strTmp;
											cmdTmp.Transaction = sqlTr;
											lRowCount = Convert.ToInt64(cmdTmp.ExecuteScalar());
											LogMessage(string.Format(VELMEFENStrings.GetString(377), rwCurrTable.Nazwa, lRowCount));
										}
									}
									catch (Exception ex)
									{
										// Zapisz informacje o bledzie.
										strTmp = string.Format(VELMEFENStrings.GetString(378), rwCurrTable.Nazwa);
										LogMessage(strTmp);
										LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());

										throw new VELMEFENGeneralException(strTmp, ex);
									}

									// An empty backup table needs no INSERT. The new table is
									// already in its final form. A column whose new type cannot
									// take the old values leaves the data in the copy, kept for
									// the user, and the table is counted as not copied.
									bKopiaZostaje = lRowCount > 0 && !CzyMoznaPrzepisac(rwCurrTable.Nazwa, dvColumns);
									// When the copy is kept, m_iTabelNieSkopiowano grows by one,
									// and the copy is not dropped below because the drop step
									// checks bKopiaZostaje.
									if (bKopiaZostaje)
										m_iTabelNieSkopiowano++;
									else if (lRowCount > 0)
									{
										// Kopiowanie danych z uwzglednieniem tego, czy wystapil przyrost identyfikatora.
										for (iTmp = 0; iTmp < dvColumns.Count; iTmp++)
										{
											rwKol = (DSObiekty.KolumnyRow)dvColumns[iTmp].Row;
											// Looks up the same-named column in the copy table.
											// Only columns that exist there can be selected from
											// it.
											rwKol2 = DSObiektySzukaj.ZnajdzKolumne(dsObiekty, rwNewTableRow.Nazwa, rwKol.Nazwa);

											// Any identity column that existed before turns
											// IDENTITY_INSERT on, whether or not it ends up in the
											// column list.
											if (rwKol.CzyIdentity_New && rwKol.CzyIstnieje)
												bTableContainsIdentity = true;

											if (rwKol2 != null && rwKol2.CzyIstnieje && rwKol.CzyUtworzyc && rwKol.Typ_New.Trim().ToUpper() != "TIMESTAMP")
											{
												// bIsFirst becomes true after the first name is
												// added, so every later name is preceded by ", ".
												// For example, columns Id, Kod and a TIMESTAMP
												// column give "[Id], [Kod]".
												if (bIsFirst)
													strListaKolumn += ", ";

												strListaKolumn += $@"[{rwKol.Nazwa}]";
												bIsFirst = true;
											}
										}

										// Jesli w tabeli wystepuje pole 'identity', to nie moze ono ulec zmianie dla takiego samego rekordu przy kopiowaniu danych
										try
										{
											if( bTableContainsIdentity )
											{
												LogMessage(string.Format(VELMEFENStrings.GetString(379), rwCurrTable.Nazwa));
												// With IDENTITY_INSERT on, the INSERT can write the
												// old identity values, so every row keeps its id and
												// foreign keys pointing at those ids stay valid.
												cmdTmp.CommandText = "SET IDENTITY_INSERT [dbo].[" + rwCurrTable.Nazwa + "] ON";
												cmdTmp.Transaction = sqlTr;
												cmdTmp.ExecuteNonQuery();
												LogMessage(string.Format(VELMEFENStrings.GetString(380), rwCurrTable.Nazwa));
											}
										}
										catch( Exception ex )
										{
											// Zapisz informacje o bledzie.
											strTmp = string.Format(VELMEFENStrings.GetString(381), rwCurrTable.Nazwa);
											LogMessage(strTmp);
											LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());

											throw new VELMEFENGeneralException(strTmp, ex);
										}

										try
										{
											LogMessage(string.Format(VELMEFENStrings.GetString(382), rwCurrTable.Nazwa));
											// Example: table T with list "[Id], [Kod]" gives
											// "INSERT INTO [T]([Id], [Kod]) SELECT [Id], [Kod]
											// FROM [<prefix>T]". The same list on both sides pairs
											// columns by name.
											cmdTmp.CommandText = string.Format(@"INSERT INTO [{0}]({1}) SELECT {1} FROM [{2}{0}]", rwCurrTable.Nazwa, strListaKolumn, c_strPrefixKopii);
											cmdTmp.Transaction = sqlTr;
											cmdTmp.ExecuteNonQuery();
											LogMessage(string.Format(VELMEFENStrings.GetString(383), rwCurrTable.Nazwa));
										}
										catch( Exception ex )
										{
											// Zapisz informacje o bledzie.
											strTmp = string.Format(VELMEFENStrings.GetString(384), rwCurrTable.Nazwa);
											LogMessage(strTmp);
											LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());

											throw new VELMEFENGeneralException(strTmp, ex);
										}

										try
										{
											if( bTableContainsIdentity )
											{
												LogMessage(string.Format(VELMEFENStrings.GetString(385), rwCurrTable.Nazwa));
												// SQL Server allows IDENTITY_INSERT on for only one
												// table per session at a time, so it must be
												// switched off before the next table can switch it
												// on.
												cmdTmp.CommandText = "SET IDENTITY_INSERT [dbo].[" + rwCurrTable.Nazwa + "] OFF";
												cmdTmp.Transaction = sqlTr;
												cmdTmp.ExecuteNonQuery();
												LogMessage(string.Format(VELMEFENStrings.GetString(386), rwCurrTable.Nazwa));
											}
										}
										catch( Exception ex )
										{
											// Zapisz informacje o bledzie.
											strTmp = string.Format(VELMEFENStrings.GetString(387), rwCurrTable.Nazwa);
											LogMessage(strTmp);
											LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());

											throw new VELMEFENGeneralException(strTmp, ex);
										}
									}
								}
								else
								{
									// No column carries over, so no rows are moved. bKopiaZostaje
									// stays false here, so the copy is dropped in the next step.
									LogMessage(string.Format(VELMEFENStrings.GetString(388), rwCurrTable.Nazwa));
								}
							}

							if (rwCurrTable.CzyIstnieje && rwCurrTable.CzyZmiana && !bKopiaZostaje)
							{
								try
								{
                                    // Drops the copy in the table's transaction. This runs for
                                    // every changed existing table unless the copy is kept because
                                    // its data could not be converted.
                                    Drop_TableCopy(cnSerwer, sqlTr, rwCurrTable);
								}
								catch( Exception ex )
								{
									// Zapisz informacje o bledzie.
									strTmp = string.Format(VELMEFENStrings.GetString(344), rwCurrTable.Nazwa);
									LogMessage(strTmp);
									LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());

									throw new VELMEFENGeneralException(strTmp, ex);
								}
							}   

							// Zmiany zwiazane z kluczami obcymi, zaleznoscia tabel i danymi w tabeli zostaly prawidlowo zmienione ale trzeba pamietac o 
							// pozbyciu sie z generalnej tabeli relacji wpisow dotyczacych tabel, do ktorych odwolywal sie wlasnie modyfikowany obiekt.

							// Znajdz tabele nadrzedne do danej (od przetwarzanej tabeli odwolujaca sie do nich kluczem obcych)
							// i oznacz to w generalnej tabeli relacji (aktualizacja do wykonania).
							dvForeignKeys.RowFilter = "RefTabeli_ID = " + rwCurrTable.ID_Tabeli;
							// Applies the same counter and matrix update as after a plain drop,
							// but here it runs inside the try, before Commit, so a lookup failure
							// also rolls back this table's work.
							for( iTmp = 0; iTmp < dvForeignKeys.Count; iTmp++ )
							{
								rwKO = (DSObiekty.KluczeObceRow)dvForeignKeys[iTmp].Row;
								if (rwKO.CzyUtworzyc)
								{
									rwRefTable = DSObiektySzukaj.ZnajdzTabele(dsObiekty, rwKO.Tabeli_ID);

									rwRefTable.ZaleznaOd -= 1;
									m_bTableRelations[rwRefTable.IdxInTableRelations, rwCurrTable.IdxInTableRelations] = false;
								}
							}

							// Operacje na tabeli (zmiany w strukturze, kopiowanie danych, itp.) zostaly wykonane prawidlowo. 
							LogMessage(string.Format(VELMEFENStrings.GetString(389), rwCurrTable.Nazwa));

							// Zatwierdz zmiany.
							sqlTr.Commit();
							sqlTr = null;

							LogMessage(string.Format(VELMEFENStrings.GetString(390), rwCurrTable.Nazwa));
							ShortScreenLineMessage(string.Format(VELMEFENStrings.GetString(390), rwCurrTable.Nazwa));


							// Oznacz dana tabele jako przetworzona.
							rwCurrTable.CzyPrzetworzono = true;

							// Marks progress for the stall check at the end of the sweep.
							iRowsAffected++;
							iHowManySaved--;
						}
						catch( Exception ex )
						{
							// Zapisz przyczyne bledu w dzienniku.
							if( sqlTr != null )
							{
								LogMessage(string.Format(VELMEFENStrings.GetString(391), rwCurrTable.Nazwa));
								sqlTr.Rollback();
								LogMessage(string.Format(VELMEFENStrings.GetString(392), rwCurrTable.Nazwa));
							}

							strTmp = string.Format(VELMEFENStrings.GetString(393), rwCurrTable.Nazwa);
							LogMessage(strTmp);
							if( ex is VELMEFENGeneralException )
								throw ex;
							else
							{
								LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());
								throw new VELMEFENGeneralException(strTmp, ex);
							}
						}
					}
				}

				// Sprawdz, czy przetworzone zostaly niektore obiekty.
				if( iHowManySaved > 0 && iRowsAffected == 0 )
				{
					// Reports how many tables were left waiting, then lists by name every
					// unprocessed table that is not a copy, before stopping the run with no inner
					// exception.
					strTmp = string.Format(VELMEFENStrings.GetString(394), iHowManySaved);
					LogMessage(strTmp);

					// W zaleznosci od ewentualnej brakujacej zaleznosci przy przetwarzaniu kolejnych bytow
					for (iTmp = 0; iTmp < dsObiekty.Tabele.Count; iTmp++)
					{
						rwCurrTable = dsObiekty.Tabele[iTmp];
						if( !rwCurrTable.CzyPrzetworzono && rwCurrTable.Nazwa.Trim().ToUpper().IndexOf(c_strPrefixKopii.ToUpper()) == -1)
							LogMessage(string.Format(VELMEFENStrings.GetString(395), rwCurrTable.Nazwa));
					}
					throw new VELMEFENGeneralException(strTmp, null);
				}
			}
		}

		/// <summary>
		/// Whether every column whose type changes can take its old values in the new type
		/// (VELMEFENCheckConversions, which logs the reason of a refusal); the columns are those
		/// of the table the view is filtered on.
		/// </summary>
		protected bool CzyMoznaPrzepisac(string strTabela, DataView dvColumns)
		{
			// Stays true when no column changes type, including when the view is empty.
			bool bMozna = true;
			// The handler is assigned on every call, so messages from the conversion check reach
			// OnLogMessageEvent.
			VELMEFENCheckConversions.LogMessageEvent = new MessageEvent(OnLogMessageEvent);
			// The loop does not stop at the first refusal, so every refused column is logged
			// before false is returned.
			for (int i = 0; i < dvColumns.Count; i++)
			{
				DSObiekty.KolumnyRow rwKol = (DSObiekty.KolumnyRow)dvColumns[i].Row;
				// Only columns present before and after whose type changes are checked. A new or
				// dropped column has no old value to convert.
				if (rwKol.CzyIstnieje && rwKol.CzyUtworzyc && rwKol.CzyZmianaTypu &&
					!VELMEFENCheckConversions.CheckTypeConversionPossible(rwKol))
				{
					LogMessage(string.Format(VELMEFENStrings.GetString(315), strTabela, rwKol.Nazwa, rwKol.Typ_Old + " -> " + rwKol.Typ_New));
					bMozna = false;
				}
			}
			return bMozna;
		}

		/// <summary>
		/// A column that becomes NOT NULL, has NULL rows in the table's copy and no default to fill
		/// them from: the user gives the value (FrmWprowadzWartosc, which asks for ('value')), and
		/// it is written into the copy before the data goes back. Cancel leaves the NULLs, so the
		/// copy back fails and the table's changes roll back.
		/// </summary>
		protected void WprowadzWartosc(SqlConnection cnSerwer, SqlTransaction sqlTr, string strTabela, DSObiekty.KolumnyRow rwKol)
		{
			string strWartosc;
			// Counts the NULLs in the copy again inside the caller's transaction. The table and
			// column names pass through QuoteIdentifier before they are put into the brackets.
			SqlCommand cmd = new SqlCommand(string.Format("SELECT COUNT(*) FROM [{0}{1}] WHERE [{2}] IS NULL",
				c_strPrefixKopii, QuoteIdentifier(strTabela), QuoteIdentifier(rwKol.Nazwa)), cnSerwer, sqlTr);
			int iPuste = Convert.ToInt32(cmd.ExecuteScalar());
			// With no NULL rows, the user is not asked.
			if (iPuste == 0)
				return;
			using (FrmWprowadzWartosc frm = new FrmWprowadzWartosc(strTabela, rwKol.Nazwa, rwKol.Typ_New, iPuste))
			{
				// Any result other than OK returns with no update, so the NULLs stay in the copy.
				if (frm.ShowDialog(this) != DialogResult.OK)
					return;
				strWartosc = frm.Wartosc.Trim();
			}
			// Removes one outer pair of parentheses and then one outer pair of quotes, turning
			// doubled quotes into single ones. Example: ('abc''d') becomes 'abc''d', then abc'd. A
			// lone "(" or "'" is left as it is.
			if (strWartosc.Length > 1 && strWartosc.StartsWith("(") && strWartosc.EndsWith(")"))
				strWartosc = strWartosc.Substring(1, strWartosc.Length - 2).Trim();
			if (strWartosc.Length > 1 && strWartosc.StartsWith("'") && strWartosc.EndsWith("'"))
				strWartosc = strWartosc.Substring(1, strWartosc.Length - 2).Replace("''", "'");
			LogMessage(string.Format(VELMEFENStrings.GetString(372), c_strPrefixKopii, strTabela, rwKol.Nazwa));
			cmd.CommandText = string.Format("UPDATE [{0}{1}] SET [{2}] = @Wartosc WHERE [{2}] IS NULL",
				c_strPrefixKopii, QuoteIdentifier(strTabela), QuoteIdentifier(rwKol.Nazwa));
			// The value is sent as a string parameter, and the server converts it to the column's
			// type. A value that cannot be converted makes ExecuteNonQuery throw, and the caller's
			// catch rolls back the table's work.
			cmd.Parameters.AddWithValue("@Wartosc", strWartosc);
			cmd.ExecuteNonQuery();
			LogMessage(string.Format(VELMEFENStrings.GetString(373), c_strPrefixKopii, strTabela, rwKol.Nazwa));
		}
	}
}
