/*
 * Loads the current state of a SQL Server database into the shared dsObiekty DataSet next to the
 * pattern rows, compares the two, works out foreign-key dependencies between tables and runs
 * repair procedures. ReadDB reads views, functions, procedures and triggers, then dbo user tables,
 * and for each table present in the database fills its columns, indexes, default and check
 * constraints and foreign keys into the _Old fields, adding rows for anything the pattern lacks.
 * SearchForDifferences then sets the CzyZmiana flags by comparing _New with _Old and CzyIstnieje
 * with CzyUtworzyc, so it depends on the _Old values that the reading methods store.
 * BuildTablesRelationships numbers the tables to be created and records in m_bTableRelations which
 * of them reference which. RunRepairProcedures drops, recreates and executes procedures listed in
 * the configured file, throwing VELMEFENGeneralException at the first failure.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml.XPath;
using System.Data;
using System.Data.SqlClient;

using AlleVan;

namespace TeltaLia
{
	public partial class FrmMain : System.Windows.Forms.Form
	{

		#region SearchForDifferences

		/// <summary>
		/// Wyszukiwanie różnic co do porównania stanu bieżącego bazy danych z wzorcem.
		/// </summary>
		protected void SearchForDifferences(SqlConnection cnSerwer)
		{
			AlleVan.DSObiekty.DefaultConstrRow drDC = null;
			AlleVan.DSObiekty.CheckConstrRow drCC = null;
			AlleVan.DSObiekty.IndeksyRow drIdx = null;
			AlleVan.DSObiekty.Indeksy_KolumnyRow drIC = null;
			AlleVan.DSObiekty.TabeleRow drTab = null;
			AlleVan.DSObiekty.KolumnyRow drCol = null;
			DataView dvIndeksy_Kolumny = null;

			// Ustawiamy selected rows bazy wzorcowej.
			for(int i=0; i < dsObiekty.DefaultConstr.Count; i++)
			{
				drDC = dsObiekty.DefaultConstr[i];
				// A default constraint counts as changed when its existence differs from whether
				// it should exist, or its name or text differs. For example, a row with
				// CzyIstnieje true and CzyUtworzyc false is changed because it has to go. The
				// strings are compared exactly, with no trimming or case folding.
				drDC.CzyZmiana = drDC.CzyIstnieje != drDC.CzyUtworzyc ||
					drDC.Nazwa_New != drDC.Nazwa_Old || drDC.Polecenie_New != drDC.Polecenie_Old;
			}

			for(int i=0; i < dsObiekty.CheckConstr.Count; i++)
			{
				drCC = dsObiekty.CheckConstr[i];
				// Check constraints compare only existence and text. The name plays no part.
				// Polecenie_Old is the text that Read_CheckConstr joins together from its
				// syscomments chunks.
				drCC.CzyZmiana = drCC.CzyIstnieje != drCC.CzyUtworzyc ||
					drCC.Polecenie_New != drCC.Polecenie_Old;
			}
			// A single view over Indeksy_Kolumny is reused for every index. Only its RowFilter
			// changes per index.
			dvIndeksy_Kolumny = new DataView(dsObiekty.Indeksy_Kolumny);
			for(int i=0; i < dsObiekty.Indeksy.Count; i++)
			{
				drIdx = dsObiekty.Indeksy[i];
				// Index-level comparison covers existence, constraint/unique/primary-key/clustered
				// flags, key column count, fill factor and statistics recompute. The file group is
				// not compared.
				drIdx.CzyZmiana = (drIdx.CzyIstnieje != drIdx.CzyUtworzyc ||
					drIdx.CzyOgraniczenie_New != drIdx.CzyOgraniczenie_Old ||
					drIdx.CzyUnique_New != drIdx.CzyUnique_Old ||
					drIdx.CzyPrimaryKey_New != drIdx.CzyPrimaryKey_Old ||
					drIdx.Kolumn_New != drIdx.Kolumn_Old || 
					drIdx.CzyClustered_New != drIdx.CzyClustered_Old ||
					drIdx.IndexFillFactor_New != drIdx.IndexFillFactor_Old ||
					drIdx.CzyStatisticsNoRecompute_New != drIdx.CzyStatisticsNoRecompute_Old);
				// The per-column check runs only when every index-level property matches, because
				// a change already found is enough.
				if(!drIdx.CzyZmiana)
				{
					// The filter selects this index's key columns. For example, ID_Indeksu 7 gives
					// the filter "Indeksu_ID = 7".
					dvIndeksy_Kolumny.RowFilter = "Indeksu_ID = " + drIdx.ID_Indeksu;
					for(int j=0; j < dvIndeksy_Kolumny.Count; j++)
					{
						drIC = (AlleVan.DSObiekty.Indeksy_KolumnyRow)dvIndeksy_Kolumny[j].Row;
						// && binds tighter than ||, so the sort-direction test sits outside the
						// !CzyZmiana guard. A column differs when exactly one of its names is
						// null, its names differ after trimming and upper-casing (" id" equals
						// "ID"), or its descending flag differs. The guard is always true here
						// because the loop stops once the flag is set.
						drIdx.CzyZmiana = (!drIdx.CzyZmiana &&
							(drIC.IsNazwa_NewNull() != drIC.IsNazwa_OldNull() ||
							drIC.Nazwa_New.Trim().ToUpper() != drIC.Nazwa_Old.Trim().ToUpper()) ||
							drIC.CzyMalejaco_New != drIC.CzyMalejaco_Old);
						// Stops at the first differing key column. The index stays marked as
						// changed.
						if(drIdx.CzyZmiana) break;
					}
				}
			}

			for(int i=0; i < dsObiekty.Tabele.Count; i++)
			{
				drTab = dsObiekty.Tabele[i];
				// This first pass considers only existence. The column loop below can also set the
				// flag to true, but never back to false.
				drTab.CzyZmiana = drTab.CzyIstnieje != drTab.CzyUtworzyc;
			}

			for(int i=0; i < dsObiekty.Kolumny.Count; i++)
			{
				drCol = dsObiekty.Kolumny[i];
				
				// The detailed sub-flags are computed only for columns that both exist and should
				// exist. For other columns they keep whatever values they already hold, and the
				// existence mismatch alone makes the column changed.
				if(drCol.CzyIstnieje && drCol.CzyUtworzyc)
				{
					// Typ_Old is stored in lower case by Read_TableColumns, so both sides are
					// trimmed and upper-cased. "INT " and "int" therefore match. Precision and
					// scale must match exactly.
					drCol.CzyZmianaTypu = drCol.Typ_New.Trim().ToUpper() != drCol.Typ_Old.Trim().ToUpper() ||
						drCol.Precyzja_New != drCol.Precyzja_Old ||
						drCol.Skala_New != drCol.Skala_Old;
					drCol.CzyZmianaNotNull = drCol.NotNull_New != drCol.NotNull_Old;
					// Collation differences are never treated as a change here, and this flag is
					// not part of CzyZmiana below.
					drCol.CzyZmianaCollation = false;
					// Changed when the computed state differs, or when both columns are computed
					// and their expressions differ after trimming and upper-casing.
					drCol.CzyZmianaComputed = drCol.CzyComputed_New != drCol.CzyComputed_Old ||
						(drCol.CzyComputed_New && drCol.CzyComputed_Old && 
						drCol.Expression_New.Trim().ToUpper() != drCol.Expression_Old.Trim().ToUpper());
					// Identity changes cover the identity state, the increment and NOT FOR
					// REPLICATION. The seed is not compared, so IDENTITY(1,1) and IDENTITY(100,1)
					// count as equal.
					drCol.CzyZmianaIdentity = drCol.CzyIdentity_New != drCol.CzyIdentity_Old ||
						(drCol.CzyIdentity_New && drCol.CzyIdentity_Old &&
						(drCol.IdentIncrement_New != drCol.IdentIncrement_Old ||
						drCol.CzyIdentNotForRepl_New != drCol.CzyIdentNotForRepl_Old));
				}
				// Uwagę kolejność! 
				drCol.CzyZmiana = drCol.CzyUtworzyc != drCol.CzyIstnieje ||
					drCol.CzyZmianaComputed || drCol.CzyZmianaIdentity ||
					drCol.CzyZmianaNotNull || drCol.CzyZmianaTypu;
				// A changed column marks its owning table as changed, found by Tabeli_ID. This is
				// how a table with unchanged existence still ends up flagged.
				if(drCol.CzyZmiana)
				{
					drTab = DSObiektySzukaj.ZnajdzTabele(dsObiekty, drCol.Tabeli_ID);
					// If no table row matches, the column keeps its flag and no table is marked.
					if(drTab == null) continue;
					drTab.CzyZmiana = true;
				}
			}
		}
		#endregion

		#region BuildTablesRelationships
		/// <summary>
		/// Wyliczanie wzajemnych zależności pomiędzy tabelami.
		/// </summary>
		protected void BuildTablesRelationships()
		{
			AlleVan.DSObiekty.TabeleRow drTable = null;
			AlleVan.DSObiekty.TabeleRow drTableRef = null;
			AlleVan.DSObiekty.KluczeObceRow drFK = null;

			// idxtran counts the tables to be created. Its final value is both dimensions of the
			// relation matrix.
			int idxtran;

			// Numerujemy wszystkie tabele do których mogą tworzyć się FK.
			idxtran = 0;
			// Only tables with CzyUtworzyc receive consecutive indices in DataSet order. For
			// example, tables A (create), B (not) and C (create) get A=0 and C=1, and the matrix
			// is 2x2. B's IdxInTableRelations is not assigned here.
			for(int i=0; i < dsObiekty.Tabele.Count; i++)
			{
				drTable = dsObiekty.Tabele[i];
				if(drTable.CzyUtworzyc)
				{
					drTable.IdxInTableRelations = idxtran;
					idxtran++;
				}
			}

			// Ustawamy dodatkowo ile maksymalnie jest tabel.
			m_bTableRelations = new bool[idxtran,idxtran];

			// Wyliczamy zależności pomiędzy tabelami.
			for(int i=0; i<dsObiekty.KluczeObce.Count; i++)
			{
				// m_bTableRelations[i,j] becomes true when the table with index i has a foreign
				// key to the table with index j.
				drFK = dsObiekty.KluczeObce[i];
				// Only foreign keys marked for creation take part in the dependency graph.
				if(!drFK.CzyUtworzyc) continue;
				drTable = DSObiektySzukaj.ZnajdzTabele(dsObiekty, drFK.Tabeli_ID);
				drTableRef = DSObiektySzukaj.ZnajdzTabele(dsObiekty, drFK.RefTabeli_ID);

				// A key whose table or referenced table cannot be found is ignored.
				if(drTable == null || drTableRef == null) continue;

				// Nie liczymy FK wzorców "rekurencji" - gdy FK wskazuje ten sam wiersz co miejsce jej powstania.
				if(drTable == drTableRef) continue;

				// ZaleznaOd counts foreign keys, not distinct referenced tables: two keys from A
				// to C add 2, while the matrix cell is set once. The method never resets
				// ZaleznaOd.
				drTable.ZaleznaOd++;
				m_bTableRelations[drTable.IdxInTableRelations,drTableRef.IdxInTableRelations] = true;
			}
		}
		#endregion

		#region RunRepairProcedures
		/// <summary>
		/// Runs only if the configured repair file exists. Every line must start with NAPRAW and
		/// name a procedure known to dsObiekty. For each one, an existing copy is dropped, the
		/// procedure is created from its stored text and then executed. Any failure is logged and
		/// raised as VELMEFENGeneralException, so later lines are not processed. An empty file does
		/// nothing and raises nothing.
		/// </summary>
		protected void RunRepairProcedures(SqlConnection cnSerwer)
		{
			string[] strLines = null;
			int i = 0;
			StreamReader srFile = null;
			bool bError = false;
			string temp = null;
			AlleVan.DSObiekty.ObiektyRow drObject = null;
			SqlCommand objDropSQLCommand = null;
			SqlCommand objCreateSQLCommand = null;
			SqlCommand objRunSQLCommand = null;
			string strMessage = "";

			// Czy istnieje plik z procedurami naprawczymi.
			if(File.Exists(m_Config.PlikNaprawy))
			{
				objDropSQLCommand = new SqlCommand();
				objDropSQLCommand.Connection = cnSerwer;
				objCreateSQLCommand = new SqlCommand();
				objCreateSQLCommand.Connection = cnSerwer;
				objRunSQLCommand = new SqlCommand();
				objRunSQLCommand.Connection = cnSerwer;
				// All three commands share the caller's connection. The run command is a
				// stored-procedure call, so its CommandText is just the procedure name.
				objRunSQLCommand.CommandType = CommandType.StoredProcedure;

				try
				{
					srFile = new StreamReader(m_Config.PlikNaprawy);
			
					// The first pass only counts lines so the array can be sized.
					do
					{
						temp = srFile.ReadLine();
						if(temp != null) i++;
					}
					while(temp != null);
					// A file with no lines sets bError, and both following blocks are skipped
					// without an exception.
					if(i == 0) bError = true;
					if(!bError)
					{
						strLines = new string[i];
						// The second pass opens the file again: seeking the base stream would leave
						// the reader's own state, and a byte-order mark would be read as text.
						srFile.Close();
						srFile = new StreamReader(m_Config.PlikNaprawy);
						i = 0;
						do
						{
							temp = srFile.ReadLine();
							// Lines are trimmed and upper-cased. " naprawA1 " becomes "NAPRAWA1",
							// so both the prefix test and the procedure lookup receive the
							// upper-case form.
							if(temp != null) strLines[i++] = temp.Trim().ToUpper();
						}
						while(temp != null);
						srFile.Close();
					}
					if(!bError)
					{
						for(i=0; i < strLines.Length; i++)
						{
							// IndexOf(...) == 0 means the line starts with the prefix. A blank
							// line fails this test too and therefore aborts the run through the
							// else branch.
							if(strLines[i] != null && strLines[i] != "" && strLines[i].IndexOf("NAPRAW") == 0)
							{
								// The lookup uses the whole line as the procedure name.
								drObject = DSObiektySzukaj.ZnajdzProcedure(dsObiekty, strLines[i]);
								if(drObject != null)
								{
									// CzyIstnieje comes from Read_Objects, so a drop is attempted
									// only for procedures found in the database by the last read.
									if(drObject.CzyIstnieje)
									{
										try
										{
											LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(558), drObject.Nazwa));
											// The name is inserted into the statement text as it
											// is stored.
											objDropSQLCommand.CommandText = string.Format("DROP PROCEDURE {0}", drObject.Nazwa);
											objDropSQLCommand.ExecuteNonQuery();
											LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(559), drObject.Nazwa));
										}
										catch(Exception e)
										{
											bError = true;
											strMessage = string.Format(AlleVan.VELMEFENStrings.GetString(560), drObject.Nazwa);
											LogMessage(strMessage);
											LogMessage(AlleVan.VELMEFENStrings.GetString(123) + e.ToString());
											throw new VELMEFENGeneralException(strMessage, e);
										}
									}
									try
									{
										LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(561), drObject.Nazwa));
										// Polecenie holds the full creation script of the
										// procedure.
										objCreateSQLCommand.CommandText = drObject.Polecenie;
										objCreateSQLCommand.ExecuteNonQuery();
										LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(562), drObject.Nazwa));
									}
									catch(Exception e)
									{
										bError = true;
										strMessage = string.Format(AlleVan.VELMEFENStrings.GetString(563), drObject.Nazwa);
										LogMessage(strMessage);
										LogMessage(AlleVan.VELMEFENStrings.GetString(123) + e.ToString());
										throw new VELMEFENGeneralException(strMessage, e);
									}
									try
									{
										LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(564), drObject.Nazwa));
										// The procedure is executed with no parameters.
										objRunSQLCommand.CommandText = drObject.Nazwa;
										objRunSQLCommand.ExecuteNonQuery();
										LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(565), drObject.Nazwa));
									}
									catch(Exception e)
									{
										bError = true;
										strMessage = string.Format(AlleVan.VELMEFENStrings.GetString(566), drObject.Nazwa);
										LogMessage(strMessage);
										LogMessage(AlleVan.VELMEFENStrings.GetString(123) + e.ToString());
										throw new VELMEFENGeneralException(strMessage, e);
									}
								}
								else
								{
									// A line with the prefix but no matching procedure stops the
									// run, with no inner exception.
									bError = true;
									strMessage = string.Format(AlleVan.VELMEFENStrings.GetString(567), strLines[i]);
									LogMessage(strMessage);
									throw new VELMEFENGeneralException(strMessage, null);
								}
							}
							else
							{
								// Any line without the prefix, including an empty one, stops the
								// run.
								bError = true;
								strMessage = AlleVan.VELMEFENStrings.GetString(568);
								LogMessage(strMessage);
								throw new VELMEFENGeneralException(strMessage, null);
							}
						}
					}
				}
				finally
				{
					// Closes the reader if an exception escapes while the file is still open.
					if(srFile != null) srFile.Close();
				}
			}
		}
		#endregion

		#region ReadDB
		/// <summary>
		/// Wczytanie stanu bieżącego bazy danych.
		/// </summary>
		protected void ReadDB(SqlConnection cnSerwer)
		{
			// Objects are read before tables. Both change the current database of cnSerwer to
			// m_strNazwaBazy.
			Read_Objects(cnSerwer);
			Read_Tables(cnSerwer);
		}

		/// <summary>
		/// Wczytanie obiektów bazy danych z informacją gdzie dany obiekt znajduje się
		/// (w ramach pliku wynikowego).
		/// </summary>
		protected void Read_Objects(SqlConnection cnSerwer)
		{
			SqlDataReader drReader = null;
			AlleVan.DSObiekty.ObiektyRow drObiekt = null;
			string strName = "";
			string strType = "";
			int RowCount = 0;
			string strMessage = "";

			SqlCommand objSQLCommand = new SqlCommand();
			objSQLCommand.Connection = cnSerwer;
			// Selects non-system views, scalar, inline and table-valued functions, procedures and
			// triggers, sorted by type and then name.
			objSQLCommand.CommandText = 
				"SELECT sysobj.[name], sysobj.[id], sysobj.xtype "
				+ "FROM sysobjects sysobj "
				+ " WHERE OBJECTPROPERTY(sysobj.[id], 'IsMSShipped') = 0 "
				+ "	AND ("
				+ "	xtype = N'V' OR "
				+ "		xtype IN (N'FN', N'IF', N'TF') OR "
				+ "		xtype = N'P' OR "
				+ "		xtype = N'TR' "
				+ "	) "
				+ "ORDER BY sysobj.xtype, sysobj.[name] ";
			try
			{
				strMessage = AlleVan.VELMEFENStrings.GetString(305);
				LogMessage(strMessage);
				ShortScreenLineMessage(strMessage);
				
				// sysobjects is per database, so the connection is switched to the target database
				// before the query runs.
				cnSerwer.ChangeDatabase(m_strNazwaBazy);
				drReader = objSQLCommand.ExecuteReader();
				while(drReader.Read())
				{
					strName = drReader.GetString(0);
					// xtype is a fixed-width char(2), so "P " is trimmed to "P" before the lookup
					// by type and name.
					strType = drReader.GetString(2).Trim().ToUpper();
					drObiekt = DSObiektySzukaj.ZnajdzObiekt(dsObiekty, strType, strName);
					if(drObiekt == null){
						// Objects present only in the database get a new row with an empty
						// Polecenie.
						drObiekt = dsObiekty.Obiekty.NewObiektyRow();
						drObiekt.Nazwa = strName;
						drObiekt.Typ = strType;
						drObiekt.Polecenie = "";
						dsObiekty.Obiekty.AddObiektyRow(drObiekt);
					}
					// Both matched and newly added rows are marked as existing. RowCount counts
					// all rows read.
					drObiekt.CzyIstnieje = true;
					RowCount++;
					LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(306), drObiekt.Typ, strName));
				}		
					
				strMessage = string.Format(AlleVan.VELMEFENStrings.GetString(307), RowCount);
				LogMessage(strMessage);
				ShortScreenLineMessage(strMessage);
			}
			finally
			{
				// Closes the reader even when reading fails, leaving the connection free for later
				// commands.
				if(drReader != null && !drReader.IsClosed) drReader.Close();
			}

		}

		/// <summary>
		/// Wczytanie tabel bazy danych.
		/// </summary>
		protected void Read_Tables(SqlConnection cnSerwer)
		{
			SqlDataReader drReader = null;
			AlleVan.DSObiekty.TabeleRow drTabela = null;
			string strName = "";
			int RowCount = 0;
			string strMessage = "";

			// Czytamy tabelę oraz informacje potrzebne do innych tabel o obiektach w bazie danych.
			SqlCommand objSQLCommand = new SqlCommand();
			objSQLCommand.Connection = cnSerwer;
			// Returns dbo-owned, non-system user tables. Joining sysindexes with indid < 2 (heap
			// or clustered index) gives one row per table, together with the file group holding
			// its data.
			objSQLCommand.CommandText = 
				"SELECT OBJECT_NAME(sysind.[id]) AS Nazwa, sysind.[id], sysfil.groupname "
				+ "FROM sysobjects sysobj "
				+ "	JOIN sysindexes sysind ON (sysobj.[id] = sysind.[id]) "
				+ "	JOIN sysfilegroups sysfil ON (sysind.[groupid] = sysfil.[groupid]) "
				+ "WHERE xtype = N'U' "
				+ "	AND OBJECTPROPERTY(sysobj.[id], 'IsMSShipped') = 0 "
				+ "	AND sysind.indid < 2 "
				+ "   AND uid = USER_ID('dbo') ";
			try
			{
				strMessage = AlleVan.VELMEFENStrings.GetString(308);
				LogMessage(strMessage);
				ShortScreenLineMessage(strMessage);
				cnSerwer.ChangeDatabase(m_strNazwaBazy);
				drReader = objSQLCommand.ExecuteReader();
				while(drReader.Read())
				{
					strName = drReader.GetString(0);
					// The log table is skipped by a trimmed, case-insensitive name match.
					if(strName.Trim().ToUpper() == c_strTabelaLogu.Trim().ToUpper()) continue;
					// Reserved tables are logged and left out of the comparison.
					if(VELMEFENTabeleZastrzezone.CzyZastrzezona(strName.Trim().ToUpper()))
					{
						LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(309), strName));
						continue;
					}
					drTabela = DSObiektySzukaj.ZnajdzTabele(dsObiekty, strName);
					if(drTabela == null){
						// Tables that exist only in the database get a new row.
						drTabela = dsObiekty.Tabele.NewTabeleRow();
						drTabela.Nazwa = strName;
						dsObiekty.Tabele.AddTabeleRow(drTabela);
					}
					drTabela.CzyIstnieje = true;
					RowCount++;
					// The sysobjects id is stored here because every detail reader below passes it
					// as @objid.
					drTabela.sysobjects_ID_Old = drReader.GetInt32(1);
					drTabela.FileGroup_Old = drReader.GetString(2);
					LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(310), strName));
				}		

				strMessage = string.Format(AlleVan.VELMEFENStrings.GetString(311), RowCount);
				LogMessage(strMessage);
				ShortScreenLineMessage(strMessage);
			}
			finally
			{
				if(drReader != null && !drReader.IsClosed) drReader.Close();
			}

			// Odczytujemy szczegółowe informacje o wszystkich znalezionych tabelach.
			for(int i=0; i < dsObiekty.Tabele.Count; i++)
			{
				// The loop runs over all table rows, pattern rows included, after the reader above
				// is closed. The detail commands use the same connection.
				drTabela = dsObiekty.Tabele[i];
				// Odczytujemy szczegóły tabel tylko i wyłącznie dla tabel które już instnieieją
				// bo w przeciwnym wypadku mogą nastąpić "błędy" w identyfikacji różnic
				// między dwoma bazami, wzorcową a bieżącą.
				//
				if(drTabela.CzyIstnieje)
				{
					strMessage = string.Format(AlleVan.VELMEFENStrings.GetString(312), drTabela.Nazwa);
					LogMessage(strMessage);
					ShortScreenLineMessage(strMessage);
					// Columns, indexes, default constraints, check constraints and foreign keys
					// are read in this order for each existing table.
					Read_TableColumns(cnSerwer, drTabela);
					Read_Indexes(cnSerwer, drTabela);
					Read_DefaultConstr(cnSerwer, drTabela);
					Read_CheckConstr(cnSerwer, drTabela);
					Read_FK(cnSerwer, drTabela);
					strMessage = string.Format(AlleVan.VELMEFENStrings.GetString(313), drTabela.Nazwa);
					LogMessage(strMessage);
					ShortScreenLineMessage(strMessage);
				}
			}
		}

		/// <summary>
		/// Wczytanie kolumn z danej tabeli.
		/// </summary>
		protected void Read_TableColumns(SqlConnection cnSerwer, 
			AlleVan.DSObiekty.TabeleRow drTabela)
		{
			SqlDataReader drReader = null;
			AlleVan.DSObiekty.KolumnyRow drKolumna = null;
			string strName = "";
			int iIdentCurrent = 0;
			AlleVan.DSObiekty.KolumnyRow KolumnaToUpdateSeed = null;

			// Czytamy szczegóły wszystkich kolumn z wybranej tabeli.
			// Pod uwagę bierzemy ident_seed podawany aktualnie jako pierwszy element,
			// uwzględnimy to w dalszym przetwarzaniu danych.
			SqlCommand objIdentCurrentSQLCommand = new SqlCommand();
			objIdentCurrentSQLCommand.Connection = cnSerwer;
			// IDENT_CURRENT takes the table name, not its id, and returns the last identity value
			// issued for that table.
			objIdentCurrentSQLCommand.CommandText = "SELECT IDENT_CURRENT(@table)";
			objIdentCurrentSQLCommand.Parameters.Add("@table", SqlDbType.NVarChar, 776);
			objIdentCurrentSQLCommand.Parameters["@table"].Value = drTabela.Nazwa;

			SqlCommand objSQLCommand = new SqlCommand();
			objSQLCommand.Connection = cnSerwer;
			// Returns one row per column in column order. Computed expression text comes from
			// syscomments, matched on colid. Identity seed and increment come per table.
			objSQLCommand.CommandText = 
				"SELECT syscol.[name] AS nazwa, "
				+ "	syscol.colorder, "
				+ "	type_name(syscol.xusertype) AS xtyp, "
				+ "	COLUMNPROPERTY(@objid, syscol.[name], 'Precision'), "
				+ "	COLUMNPROPERTY(@objid, syscol.[name], 'Scale'), "
				+ "	COLUMNPROPERTY(@objid, syscol.[name], 'IsComputed'), "
				+ "	syscom.[text] AS expr, "
				+ "	COLUMNPROPERTY(@objid, syscol.[name], 'AllowsNull'), "
				+ "	syscol.collation, "
				+ "	COLUMNPROPERTY(@objid, syscol.[name], 'IsIdentity'), "
				+ "	ident_seed(OBJECT_NAME(syscol.[id])) AS seed, "
				+ "	ident_incr(OBJECT_NAME(syscol.[id])) AS increment, "
				+ "	COLUMNPROPERTY(@objid, syscol.[name], 'IsIdNotForRepl') AS IsIDNotForRepl "
				+ "FROM syscolumns syscol "
				+ "	LEFT OUTER JOIN syscomments sysdef ON (sysdef.[id] = syscol.cdefault) "
				+ "	LEFT OUTER JOIN syscomments syscom ON (syscom.[id] = syscol.[id] and syscom.[number] = syscol.colid) "
				+ "WHERE syscol.[id] = @objid "
				+ "ORDER BY syscol.colorder "
				;
			objSQLCommand.Parameters.Add("@objid", SqlDbType.Int);
			// Relies on sysobjects_ID_Old, which Read_Tables sets before it calls this method.
			objSQLCommand.Parameters["@objid"].Value = drTabela.sysobjects_ID_Old;
			try
			{
				LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(314), drTabela.Nazwa));
				drReader = objSQLCommand.ExecuteReader();
				while(drReader.Read())
				{
					strName = drReader.GetString(0);
					// Columns are matched by table id and name. Columns found only in the database
					// get a new row.
					drKolumna = DSObiektySzukaj.ZnajdzKolumne(dsObiekty,
						drTabela.ID_Tabeli, strName);
					if(drKolumna == null){
						drKolumna = dsObiekty.Kolumny.NewKolumnyRow();
						drKolumna.Nazwa = strName;
						drKolumna.Tabeli_ID = drTabela.ID_Tabeli;
						dsObiekty.Kolumny.AddKolumnyRow(drKolumna);
					}
					drKolumna.CzyIstnieje = true;
					drKolumna.Kolumna_Old = drReader.GetInt16(1);
					// The type is stored in lower case. SearchForDifferences upper-cases both
					// sides before comparing.
					drKolumna.Typ_Old = drReader.GetString(2).Trim().ToLower();
					// Precision and scale stay unset when the property returns NULL.
					if(!drReader.IsDBNull(3)) drKolumna.Precyzja_Old = drReader.GetInt32(3);
					if(!drReader.IsDBNull(4)) drKolumna.Skala_Old = drReader.GetInt32(4);
					drKolumna.CzyComputed_Old = drReader.GetInt32(5) == 1;
					if(drKolumna.CzyComputed_Old) drKolumna.Expression_Old = drReader.GetString(6);
					// AllowsNull = 0 means NOT NULL. For example, a column that allows nulls
					// yields NotNull_Old false.
					drKolumna.NotNull_Old = drReader.GetInt32(7) == 0;
					if(!drReader.IsDBNull(8)) drKolumna.Collation_Old = drReader.GetString(8);
					drKolumna.CzyIdentity_Old = drReader.GetInt32(9) == 1;
					if(drKolumna.CzyIdentity_Old)
					{
						// The last identity column read is remembered for the IDENT_CURRENT query
						// after the reader closes.
						KolumnaToUpdateSeed = drKolumna;
						// ident_seed and ident_incr return decimal values, which are cast to int
						// here.
						drKolumna.IdentSeed_Old = (int) drReader.GetDecimal(10);
						drKolumna.IdentIncrement_Old = (int) drReader.GetDecimal(11);
						drKolumna.CzyIdentNotForRepl_Old = drReader.GetInt32(12) == 1;
					}
					LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(315), drTabela.Nazwa,
						drKolumna.Kolumna_Old, drKolumna.Nazwa));
				}
				// The reader must be closed before ExecuteScalar runs on the same connection.
				if(drReader != null && !drReader.IsClosed) drReader.Close();

				// Uaktualniamy @IDENT_CURRENT po zamknięciu czytania pierwszego reader-a
				// tj. ten osobny @IDENT_CURRENT, a może być inny w przypadku wielu kolumn typu
				// @IDENTITY.
				if(KolumnaToUpdateSeed != null)
				{
					iIdentCurrent = Convert.ToInt32(objIdentCurrentSQLCommand.ExecuteScalar());
					// The current identity value overwrites IdentSeed_New, not IdentSeed_Old. For
					// example, a table whose last issued value is 250 gets IdentSeed_New = 250.
					// Seeds are not compared in SearchForDifferences, so this does not affect
					// change detection.
					KolumnaToUpdateSeed.IdentSeed_New = iIdentCurrent;
				}

				LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(316), drTabela.Nazwa));
			}
			finally
			{
				if(drReader != null && !drReader.IsClosed) drReader.Close();
			}
		}

		/// <summary>
		/// Wczytanie indexów z danej tabeli.
		/// </summary>
		protected void Read_Indexes(SqlConnection cnSerwer, 
			AlleVan.DSObiekty.TabeleRow drTabela)
		{
			SqlDataReader drReader = null;
			AlleVan.DSObiekty.IndeksyRow drIndeks = null;
			AlleVan.DSObiekty.Indeksy_KolumnyRow drIndeksKolumna = null;
			string strName = "";
			string strCol = "";

			// Czytamy informacje o wszystkich indexach z wybranej tabeli.
			SqlCommand objSQLCommand = new SqlCommand();
			objSQLCommand.Connection = cnSerwer;
			// Returns one row per index key column, sorted by index name and key position, and
			// leaves out indexes with status bit 64. Primary key comes from status bit 2048.
			// Constraint means a PK or UQ object with the same name exists.
			objSQLCommand.CommandText = 
				"SELECT sysind.[name], "
				+ "	CASE (sysind.status & 2048) WHEN 2048 THEN 1 ELSE 0 END AS IsPrimaryKey, "
				+ "	ISNULL(INDEXPROPERTY(@objid, sysind.[name], 'IsUnique'), 0) AS IsUnique, "
				+ "	CASE (SELECT COUNT(*) FROM sysobjects WHERE [name] = sysind.[name] AND xtype IN (N'PK', N'UQ')) "
				+ "		WHEN 1 THEN 1 ELSE 0 END AS IsConstraint, "
				+ "	ISNULL(INDEXPROPERTY(@objid, sysind.[name], 'IsClustered'), 0) AS IsClustered, "
				+ "	sysfil.groupname AS GroupName, "
				+ "	INDEXPROPERTY(@objid, sysind.[name], 'IndexFillFactor') AS IndexFillFactor, "
				+ "	CASE (sysind.status & 16777216) WHEN 16777216 THEN 1 ELSE 0 END AS StatsNoRecompute, "
				+ "	keyno, "
				+ "	INDEX_COL(OBJECT_NAME(sysind.[id]), sysind.indid, keyno) AS Col, "
				+ "	INDEXKEY_PROPERTY(sysind.[id], sysind.indid, keyno, 'IsDescending') AS IsDesc "
				+ "FROM sysindexes sysind "
				+ "	JOIN sysindexkeys syskeys ON (sysind.indid = syskeys.indid AND sysind.[id] = syskeys.[id]) "
				+ "	JOIN sysfilegroups sysfil ON (sysind.groupid = sysfil.[groupid]) "
				+ "WHERE sysind.status & 64 = 0 "
				+ "	AND sysind.[id] = @objid "
				+ "ORDER BY [name], keyno "
				;
			objSQLCommand.Parameters.Add("@objid", SqlDbType.Int);
			objSQLCommand.Parameters["@objid"].Value = drTabela.sysobjects_ID_Old;
			try
			{
				LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(317), drTabela.Nazwa));
				drReader = objSQLCommand.ExecuteReader();
				while(drReader.Read())
				{
					strName = drReader.GetString(0);
					drIndeks = DSObiektySzukaj.ZnajdzIndeks(dsObiekty, drTabela.ID_Tabeli, strName);
					if(drIndeks == null){
						drIndeks = dsObiekty.Indeksy.NewIndeksyRow();
						drIndeks.Nazwa = strName;
						drIndeks.Tabeli_ID = drTabela.ID_Tabeli;
						dsObiekty.Indeksy.AddIndeksyRow(drIndeks);
					}
					// Jeżeli pobrana jest 1 kolumna indeksu wtedy
					// uaktualniamy specyficzne dla tabeli dane.
					if(drReader.GetInt16(8) == 1)
					{
						drIndeks.CzyIstnieje = true;
						drIndeks.CzyPrimaryKey_Old = drReader.GetInt32(1) == 1;
						drIndeks.CzyUnique_Old = drReader.GetInt32(2) == 1;
						drIndeks.CzyOgraniczenie_Old = drReader.GetInt32(3) == 1;
						drIndeks.CzyClustered_Old = drReader.GetInt32(4) == 1;
						drIndeks.FileGroup_Old = drReader.GetString(5);
						drIndeks.IndexFillFactor_Old = drReader.GetInt32(6);
						drIndeks.CzyStatisticsNoRecompute_Old = drReader.GetInt32(7) == 1;
						drIndeks.Kolumn_Old = 0;
						LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(318), drTabela.Nazwa,
							drIndeks.Nazwa));
					}

					strCol = drReader.GetString(9);
					drIndeksKolumna = DSObiektySzukaj.ZnajdzKolumneIndeksu(dsObiekty, 
						drIndeks.ID_Indeksu, drReader.GetInt16(8));
					if(drIndeksKolumna == null){
						drIndeksKolumna = dsObiekty.Indeksy_Kolumny.NewIndeksy_KolumnyRow();
						drIndeksKolumna.Indeksu_ID = drIndeks.ID_Indeksu;
						drIndeksKolumna.Kolumna = drReader.GetInt16(8);
						dsObiekty.Indeksy_Kolumny.AddIndeksy_KolumnyRow(drIndeksKolumna);
					}
					// Counts key columns from zero. An index on three columns ends with Kolumn_Old
					// = 3, which SearchForDifferences compares with Kolumn_New.
					drIndeks.Kolumn_Old++;
					drIndeksKolumna.Nazwa_Old = strCol;
					// IsDescending = 1 marks a descending key column.
					drIndeksKolumna.CzyMalejaco_Old = drReader.GetInt32(10) == 1;
					LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(319), drTabela.Nazwa,
						drIndeks.Nazwa, drIndeksKolumna.Kolumna, drIndeksKolumna.Nazwa_Old));
				}
				LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(320), drTabela.Nazwa));
			}
			finally
			{
				if(drReader != null && !drReader.IsClosed) drReader.Close();
			}
		}

		/// <summary>
		/// Wczytanie ograniczeń check constraint z danej tabeli.
		/// </summary>
		protected void Read_CheckConstr(SqlConnection cnSerwer, 
			AlleVan.DSObiekty.TabeleRow drTabela)
		{
			SqlDataReader drReader = null;
			AlleVan.DSObiekty.CheckConstrRow drCheckConstr = null;
			string strName = "";

			// Czytamy wszystkie Check Constraints z wybranej tabeli.
			SqlCommand objSQLCommand = new SqlCommand();
			objSQLCommand.Connection = cnSerwer;
			// Check-constraint text can span several syscomments rows. Ordering by object and then
			// colid puts each constraint's chunks together and in sequence.
			objSQLCommand.CommandText = 
				"SELECT sysobj.[name], syscom.colid, syscom.[text] "
				+ "FROM sysobjects sysobj "
				+ "	JOIN syscomments syscom ON (syscom.[id] = sysobj.[id]) "
				+ "WHERE sysobj.xtype = 'C' "
				+ "	AND sysobj.parent_obj = @objid "
				+ "ORDER BY sysobj.[id], syscom.colid";
			objSQLCommand.Parameters.Add("@objid", SqlDbType.Int);
			objSQLCommand.Parameters["@objid"].Value = drTabela.sysobjects_ID_Old;
			try
			{
				LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(321), drTabela.Nazwa));
				drReader = objSQLCommand.ExecuteReader();
				while(drReader.Read())
				{
					strName = drReader.GetString(0);
					// Constraints are matched by table id and name.
					drCheckConstr = DSObiektySzukaj.ZnajdzCheckConstr(dsObiekty,
						drTabela.ID_Tabeli, strName);
					if(drCheckConstr == null){
						drCheckConstr = dsObiekty.CheckConstr.NewCheckConstrRow();
						drCheckConstr.Nazwa = strName;
						drCheckConstr.Tabeli_ID = drTabela.ID_Tabeli;
						// Both texts start empty for database-only constraints, so the appends
						// begin from "" and the comparison sees an empty pattern text.
						drCheckConstr.Polecenie_Old = "";
						drCheckConstr.Polecenie_New = "";
						dsObiekty.CheckConstr.AddCheckConstrRow(drCheckConstr);
					}
					drCheckConstr.CzyIstnieje = true;
					// Each chunk is appended. A constraint stored in two rows therefore arrives as
					// one string. For a matched row, Polecenie_Old is not cleared here before
					// appending.
					drCheckConstr.Polecenie_Old += drReader.GetString(2);
					LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(322), drTabela.Nazwa,
						drReader.GetInt16(1), drCheckConstr.Nazwa));
				}
				LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(323), drTabela.Nazwa));
			}
			finally
			{
				if(drReader != null && !drReader.IsClosed) drReader.Close();
			}
		}


		/// <summary>
		/// Wczytanie ograniczeń default constraint z danej tabeli.
		/// </summary>
		protected void Read_DefaultConstr(SqlConnection cnSerwer, 
			AlleVan.DSObiekty.TabeleRow drTabela)
		{
			SqlDataReader drReader = null;
			AlleVan.DSObiekty.DefaultConstrRow drDefaultConstr = null;
			string strName = "";

			// Czytamy wszystkie Default Constraints z wybranej tabeli.
			SqlCommand objSQLCommand = new SqlCommand();
			objSQLCommand.Connection = cnSerwer;
			// Returns the default text for every column that has a default, split over syscomments
			// rows and ordered by constraint name and chunk number.
			objSQLCommand.CommandText = 
				"SELECT syscol.[name], sysobj.[name], syscom.colid, syscom.[text] "
				+ "FROM syscolumns syscol "
				+ "	JOIN syscomments syscom ON (syscol.cdefault = syscom.[id]) "
				+ "	JOIN sysobjects sysobj ON (syscol.cdefault = sysobj.[id]) "
				+ "WHERE syscol.[id] = @objid "
				+ "ORDER BY sysobj.[name], syscom.colid ";
			objSQLCommand.Parameters.Add("@objid", SqlDbType.Int);
			objSQLCommand.Parameters["@objid"].Value = drTabela.sysobjects_ID_Old;
			try
			{
				LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(324), drTabela.Nazwa));
				drReader = objSQLCommand.ExecuteReader();
				while(drReader.Read())
				{
					strName = drReader.GetString(0);
					// Defaults are matched by column name, not constraint name. A renamed default
					// then shows up as a Nazwa_Old/Nazwa_New difference in SearchForDifferences.
					drDefaultConstr = DSObiektySzukaj.ZnajdzDefaultConstrDlaKolumny(dsObiekty,
						drTabela.ID_Tabeli, strName);
					if(drDefaultConstr == null){
						drDefaultConstr = dsObiekty.DefaultConstr.NewDefaultConstrRow();
						drDefaultConstr.Tabeli_ID = drTabela.ID_Tabeli;
						drDefaultConstr.Kolumna = strName;
						// New rows start with an empty text so the chunks below can be appended.
						// Their Nazwa_New and Polecenie_New are not set here.
						drDefaultConstr.Polecenie_Old = "";
						dsObiekty.DefaultConstr.AddDefaultConstrRow(drDefaultConstr);
					}
					drDefaultConstr.CzyIstnieje = true;
					drDefaultConstr.Nazwa_Old = drReader.GetString(1);
					// Chunks are appended in colid order, as for check constraints.
					drDefaultConstr.Polecenie_Old += drReader.GetString(3);
					LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(325), drTabela.Nazwa,
						drReader.GetInt16(2), drDefaultConstr.Nazwa_Old));
				}
				LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(326), drTabela.Nazwa));
			}
			finally
			{
				if(drReader != null && !drReader.IsClosed) drReader.Close();
			}
		}
		#endregion
	}
}
