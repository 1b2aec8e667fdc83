/*
 * Drops, creates and rebuilds database objects, and drops, detaches or backs up the whole
 * database, all over a SqlConnection on SQL Server. The schema helpers walk rows of the shared
 * dsObiekty dataset (foreign keys, indexes, programmable objects and their links). Each builds one
 * T-SQL statement per row, runs it through a single reused SqlCommand, and reports progress
 * through LogMessage and ShortScreenLineMessage. The button handlers ask for confirmation, connect
 * to master as the configured login and update the m_VELMEFENStatus flags. The backup path can
 * hand the written file to UtworzArchiwum for zipping. Most helpers wrap a failed statement in
 * VELMEFENGeneralException, which the handlers turn into an error box.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.IO;
using System.Text;
using AlleVan;

namespace TeltaLia
{
	public partial class FrmMain : System.Windows.Forms.Form
	{
		#region --- metody prywatne i funkcje użytkowe

		/// <summary>
		/// Drops every existing foreign key whose table can be found. The first failure stops the
		/// run and is rethrown as VELMEFENGeneralException, so keys after it are left in place.
		/// </summary>
		protected void AlterTables_DropFK(SqlConnection cnSerwer)
		{
			AlleVan.DSObiekty.KluczeObceRow row = null;
			AlleVan.DSObiekty.TabeleRow rowTabela = null;
			SqlCommand command = null;
			string ssql = "";
			string strErr = "";

			// One command object serves every key; only CommandText changes per iteration, and
			// each DROP may run up to 300 seconds.
			command = new SqlCommand();			
			command.Connection = cnSerwer;
			command.CommandTimeout = 300;

			for (int ii=0; ii<dsObiekty.KluczeObce.Count; ii++)
			{
				// Keys not flagged as existing in the database have nothing to drop and are passed
				// over.
				if (!dsObiekty.KluczeObce[ii].CzyIstnieje)
					continue;

				row = dsObiekty.KluczeObce[ii];
				
				// A key whose table row cannot be found in the dataset is skipped silently rather
				// than treated as a failure.
				rowTabela = AlleVan.DSObiektySzukaj.ZnajdzTabele(dsObiekty, row.Tabeli_ID);
				if (rowTabela == null)
					continue;

				// Example: table Orders with key FK_Orders_Cust gives "ALTER TABLE [dbo].[Orders]
				// DROP CONSTRAINT [FK_Orders_Cust] ".
				ssql = String.Format("ALTER TABLE [dbo].[{0}] DROP CONSTRAINT [{1}] ", rowTabela.Nazwa, row.Nazwa);

				try
				{
					LogMessage(String.Format(AlleVan.VELMEFENStrings.GetString(396), row.Nazwa));
					command.CommandText = ssql;
					command.ExecuteNonQuery();
					LogMessage(String.Format(AlleVan.VELMEFENStrings.GetString(397), row.Nazwa));

					ShortScreenLineMessage(String.Format(AlleVan.VELMEFENStrings.GetString(397), row.Nazwa));
				}
				catch(System.Exception Err)
				{
					strErr = String.Format( AlleVan.VELMEFENStrings.GetString(398), row.Nazwa);
					LogMessage(strErr);
					LogMessage(AlleVan.VELMEFENStrings.GetString(123) + Err.ToString());
					throw new AlleVan.VELMEFENGeneralException(strErr, Err);
				}
			}
		}

		/// <summary>
		/// Builds one CREATE INDEX per index row marked for creation, taking its key columns from
		/// Indeksy_Kolumny. The first statement that fails stops the run and is rethrown as
		/// VELMEFENGeneralException.
		/// </summary>
		protected void Create_Indexes(SqlConnection cnSerwer)
		{
			AlleVan.DSObiekty.IndeksyRow row = null;
			AlleVan.DSObiekty.TabeleRow rowTabela = null;
			AlleVan.DSObiekty.Indeksy_KolumnyRow rowKolumna = null;
			DataView dv = null;
			SqlCommand command = null;
			string ssql = "";
			string strErr = "";

			// The view is built once and only re-filtered per index; sorting on Kolumna fixes the
			// order of columns inside each index key.
			dv = new DataView(dsObiekty.Indeksy_Kolumny);
			dv.Sort = "Kolumna";

			command = new SqlCommand();			
			command.Connection = cnSerwer;
			command.CommandTimeout = 3600;

			for (int ii=0; ii<dsObiekty.Indeksy.Count; ii++)
			{
				row = dsObiekty.Indeksy[ii];

				rowTabela = AlleVan.DSObiektySzukaj.ZnajdzTabele(dsObiekty, row.Tabeli_ID);
				if (rowTabela == null)
					continue;

				// Because && binds tighter than ||, an index is skipped when it is not marked for
				// creation, when it backs a constraint (those come with the constraint itself), or
				// when neither it nor its table is marked as changed.
				if (!row.CzyUtworzyc || row.CzyOgraniczenie_New ||
					!rowTabela.CzyZmiana && !row.CzyZmiana)
					continue;

				// Only columns that have a new name take part, e.g. index 7 gives the filter
				// "Indeksu_ID = 7 AND Nazwa_New IS NOT NULL". With no matching rows the column
				// list stays empty, the server rejects the statement and the catch below stops the
				// run.
				dv.RowFilter = String.Format( "Indeksu_ID = {0} AND Nazwa_New IS NOT NULL", row.ID_Indeksu);

				ssql = String.Format("CREATE ", row.Nazwa);
				if (row.CzyUnique_New)
					ssql += String.Format("UNIQUE ");

				ssql += String.Format("INDEX [{0}] ON [dbo].[{1}](", 
								row.Nazwa, rowTabela.Nazwa);

				// Example: columns A and B, with B descending, on a unique index IX of table T
				// give "CREATE UNIQUE INDEX [IX] ON [dbo].[T]([A], [B] DESC) ". The comma is added
				// only between columns.
				for (int jj=0; jj<dv.Count; jj++)
				{
					rowKolumna = (AlleVan.DSObiekty.Indeksy_KolumnyRow)dv[jj].Row;
					ssql += String.Format("[{0}]", rowKolumna.Nazwa_New);
					if (rowKolumna.CzyMalejaco_New)
						ssql += String.Format(" DESC" );
					if (jj < dv.Count-1)
						ssql += String.Format(", " );
				}

				ssql += String.Format(") " );

				// A fill factor of 0 adds no WITH clause, so the server default applies; 80
				// appends "WITH FILLFACTOR = 80 ".
				if (row.IndexFillFactor_New != 0)
					ssql += String.Format("WITH FILLFACTOR = {0} " ,row.IndexFillFactor_New );

				try
				{
					LogMessage(String.Format(AlleVan.VELMEFENStrings.GetString(399), row.Nazwa));
					command.CommandText = ssql;
					command.ExecuteNonQuery();
					LogMessage(String.Format(AlleVan.VELMEFENStrings.GetString(400), row.Nazwa));

					ShortScreenLineMessage(String.Format(AlleVan.VELMEFENStrings.GetString(400), row.Nazwa));
				}
				catch(System.Exception Err)
				{
					strErr = String.Format(AlleVan.VELMEFENStrings.GetString(401), row.Nazwa);
					LogMessage(strErr);
					LogMessage(AlleVan.VELMEFENStrings.GetString(123) + Err.ToString());
					throw new AlleVan.VELMEFENGeneralException(strErr, Err);
				}
			}
		}

		/// <summary>
		/// Runs the stored Polecenie text of every object marked for creation, in repeated passes.
		/// A failed object is only logged and is retried in the next pass. The method throws only
		/// when a whole pass creates nothing while objects remain.
		/// </summary>
		protected void Create_Objects(SqlConnection cnSerwer)
		{
			DataView dv = null;
			AlleVan.DSObiekty.ObiektyRow row = null;
			AlleVan.DSObiekty.PowiazaniaRow pk = null;
			AlleVan.DSObiekty.ObiektyRow rowZalezny = null;
			SqlCommand command = null;
			string ssql = "";
			int ireturn = 0;
			int ireturn_sum = 0;
			string strErr = "";

			command = new SqlCommand();			
			command.Connection = cnSerwer;

			dv = new DataView(dsObiekty.Powiazania);
			// Links where an object depends on itself are settled first: each is marked used and
			// that object's ZalezyOd count is lowered by one.
			dv.RowFilter = "Nazwa = ZalezyOd AND Typ = ZalezyOdTyp";

			for (int ii=0; ii<dv.Count; ii++)
			{
				pk = (AlleVan.DSObiekty.PowiazaniaRow)dv[ii].Row;
				pk.CzyUzyto = true;

				rowZalezny = AlleVan.DSObiektySzukaj.ZnajdzObiekt(dsObiekty, pk.Typ, pk.Nazwa);
				if (rowZalezny != null)
				     rowZalezny.ZalezyOd--;
			}

			dv = null;

			// ireturn_sum counts objects still to create and drops by one per success; the while
			// loop below runs until it reaches 0.
			for (int ii=0; ii<dsObiekty.Obiekty.Count; ii++)
			{
				row = dsObiekty.Obiekty[ii];
				if (row.CzyUtworzyc)
				     ireturn_sum++;
			}

			while( ireturn_sum > 0)
			{
				ireturn = 0;

				for (int ii=0; ii<dsObiekty.Obiekty.Count; ii++)
				{
					row = dsObiekty.Obiekty[ii];

					// Objects already created in an earlier pass are passed over, so each
					// statement succeeds at most once.
					if (!row.CzyUtworzyc || row.CzyZapisano)
						continue;

					try
					{
						// The loop does not look at ZalezyOd before running a statement; creation
						// order comes from retrying failures in later passes.
						ssql = row.Polecenie + endl;
						command.CommandText = ssql;
						LogMessage(String.Format(AlleVan.VELMEFENStrings.GetString(402), row.Typ, row.Nazwa));
						command.ExecuteNonQuery();
						row.CzyZapisano = true;
						ireturn_sum--;
						ireturn++;

						LogMessage(String.Format(AlleVan.VELMEFENStrings.GetString(403), row.Typ, row.Nazwa));

						ShortScreenLineMessage(String.Format(AlleVan.VELMEFENStrings.GetString(403),row.Typ, row.Nazwa));

						// poprawa flag bieżących powiązań
						do
						{
							// After a success, each link pointing at the new object is fetched in
							// turn, marked used, and its dependent object's ZalezyOd lowered. The
							// do-while ends only when the lookup returns null.
							pk = AlleVan.DSObiektySzukaj.ZnajdzPowiazanieDo(dsObiekty, row.Typ, row.Nazwa);
							if (pk != null)
							{
								pk.CzyUzyto = true;

								rowZalezny = AlleVan.DSObiektySzukaj.ZnajdzObiekt(dsObiekty, pk.Typ, pk.Nazwa);
								if (rowZalezny != null)
								     rowZalezny.ZalezyOd--;
							}
						}while(pk != null);
					}
					catch(System.Exception Err)
					{
						// The object keeps CzyZapisano false, so a statement that failed, e.g. a
						// view whose function did not exist yet, runs again next pass.
						strErr = String.Format(AlleVan.VELMEFENStrings.GetString(404),row.Typ,  row.Nazwa);
						LogMessage(strErr);
						LogMessage(AlleVan.VELMEFENStrings.GetString(123) + Err.ToString());
					}
				} // end for

				// jeżeli pozostały jeszcze jakieś obiekty nie utworzone ale 
				// bezpowrotnie zmienione to wyszla jakas blad skryptu
				if (ireturn_sum > 0 && ireturn == 0 )
				{
					// Example: 3 objects pending and a pass that creates none throws with the
					// count 3, which stops an endless loop over objects that cannot be built.
					strErr = String.Format(AlleVan.VELMEFENStrings.GetString(405), ireturn_sum);
					LogMessage(strErr);
					throw new AlleVan.VELMEFENGeneralException(strErr, null);
				}
			} // end while
		}

		/// <summary>
		/// Drops each index that exists, does not back a constraint and belongs to an existing,
		/// non-copy table, when the index or its table is marked as changed.
		/// </summary>
		protected void Drop_Indexes(SqlConnection cnSerwer)
		{
			AlleVan.DSObiekty.IndeksyRow row = null;
			AlleVan.DSObiekty.TabeleRow rowTabela = null;
			SqlCommand command = null;
			string ssql = "";
			string strErr = "";

			command = new SqlCommand();			
			command.Connection = cnSerwer;
			command.CommandTimeout = 3600;

			for (int ii=0; ii<dsObiekty.Indeksy.Count; ii++)
			{
				row = dsObiekty.Indeksy[ii];

				rowTabela = AlleVan.DSObiektySzukaj.ZnajdzTabele(dsObiekty, row.Tabeli_ID);
				if (rowTabela == null)
					continue;

				// The copy check is case-insensitive and matches c_strPrefixKopii anywhere in the
				// trimmed table name, not only at its start.
				if (rowTabela.CzyIstnieje && rowTabela.Nazwa.Trim().ToUpper().IndexOf(c_strPrefixKopii.ToUpper()) == -1 &&
					row.CzyIstnieje && !row.CzyOgraniczenie_Old &&
					(rowTabela.CzyZmiana || row.CzyZmiana ))
				{
					// Uses the table.index form, e.g. "DROP INDEX [Orders].[IX_Date] ".
					ssql = String.Format("DROP INDEX [{0}].[{1}] ", rowTabela.Nazwa, row.Nazwa);

					try
					{
						LogMessage(String.Format(AlleVan.VELMEFENStrings.GetString(406), row.Nazwa));
						command.CommandText = ssql;
						command.ExecuteNonQuery();
						LogMessage(String.Format(AlleVan.VELMEFENStrings.GetString(407), row.Nazwa));
	
						ShortScreenLineMessage(String.Format(AlleVan.VELMEFENStrings.GetString(407), row.Nazwa));
					}
					catch(SqlException Err)
					{
						// Only SqlException is caught and wrapped here; any other exception type
						// reaches the caller unchanged.
						strErr = String.Format(AlleVan.VELMEFENStrings.GetString(408), row.Nazwa);
						LogMessage(strErr);
						LogMessage(AlleVan.VELMEFENStrings.GetString(123) + Err.ToString());
						throw new AlleVan.VELMEFENGeneralException( strErr, Err);
					}
				}


			}

		}

		/// <summary>
		/// Each DROP stops at its first SqlException, which is rethrown as VELMEFENGeneralException.
		/// Other exception types pass through unchanged.
		/// </summary>
		protected void Drop_Objects(SqlConnection cnSerwer)
		{
			AlleVan.DSObiekty.ObiektyRow row = null;
			SqlCommand command = null;
			string ssql = "";
			string strErr = "";

			command = new SqlCommand();			
			command.Connection = cnSerwer;
			command.CommandTimeout = 3600;

			for (int ii=0; ii<dsObiekty.Obiekty.Count; ii++)
			{
				row = dsObiekty.Obiekty[ii];
				// Only objects flagged as present in the database get a DROP statement.
				if (!row.CzyIstnieje)
					continue;

				// tworzenie poleceń
				switch(row.Typ.Trim().ToUpper())
				{
					case "P":
						ssql = String.Format("DROP PROCEDURE [{0}]", row.Nazwa);
						break;
					case "FN":
					case "TF":
					case "IF":
						ssql = String.Format("DROP FUNCTION [{0}]", row.Nazwa);
						break;
					case "V":
						ssql = String.Format("DROP VIEW [{0}]", row.Nazwa);
						break;
					case "TR":
						ssql = String.Format("DROP TRIGGER [{0}]", row.Nazwa);
						break;
				}

				try
				{
					LogMessage(String.Format(AlleVan.VELMEFENStrings.GetString(409), row.Typ, row.Nazwa));
					command.CommandText = ssql;
					command.ExecuteNonQuery();
					LogMessage(String.Format( AlleVan.VELMEFENStrings.GetString(410), row.Typ, row.Nazwa));

					ShortScreenLineMessage(String.Format(AlleVan.VELMEFENStrings.GetString(410), row.Typ, row.Nazwa));
				}
				catch(SqlException Err)
				{
					strErr = String.Format(AlleVan.VELMEFENStrings.GetString(411), row.Typ, row.Nazwa);
					LogMessage(strErr);
					LogMessage(AlleVan.VELMEFENStrings.GetString(123) + Err.ToString());
					throw new AlleVan.VELMEFENGeneralException( strErr, Err);
				}
			}

		}


		#endregion

		/// <summary>
		/// Drops the database named in m_strNazwaBazy after the user confirms. The connection goes
		/// to master because a database cannot be dropped while in use by the dropping session.
		/// </summary>
		private void btnUsunBaze_Click(object sender, System.EventArgs e)
		{
			SqlConnection cnSerwer = null;
			SqlCommand command = null;
			FrmPotwierdzOperacje frmPotwierdz = null;
			string strErr = "";
			string strNag = AlleVan.VELMEFENStrings.GetString(412);

			command = new SqlCommand();			
			command.CommandTimeout = 3600;
			// Closing brackets in the name are doubled so it stays one quoted identifier, e.g. a]b
			// becomes [a]]b]. A null name becomes [].
			command.CommandText = "DROP DATABASE [" + (m_strNazwaBazy ?? "").Replace("]", "]]") + "] ";

			try
			{
				frmPotwierdz = new FrmPotwierdzOperacje();
				frmPotwierdz.Naglowek = AlleVan.VELMEFENStrings.GetString(412);
				frmPotwierdz.TekstPotwierdzenia = AlleVan.VELMEFENStrings.GetString(413);

				// Any result other than OK returns before connecting; finally still disposes the
				// dialog.
				if (frmPotwierdz.ShowDialog() != DialogResult.OK)
					return;

				// DoEvents lets the form repaint after the dialog closes and before the
				// long-running statement blocks the UI thread.
				System.Windows.Forms.Application.DoEvents();

				cnSerwer = ConnectAs( m_strSerwer, m_strSA, m_strSAPWD, "master");

				if (cnSerwer == null)
				{
					strErr = AlleVan.VELMEFENStrings.GetString(232) + endl + AlleVan.VELMEFENStrings.GetString(414);
					ScreenMessage(strErr, strNag, MessageBoxIcon.Error);
					return;
				}

				LogMessage( String.Format( AlleVan.VELMEFENStrings.GetString(415) , m_strNazwaBazy));
				command.Connection = cnSerwer;
				command.ExecuteNonQuery();

				// Both DB_exists and DB_singleMode are cleared in one call, and only after the
				// DROP has succeeded.
				m_VELMEFENStatus.Del( EnumVELMEFENStatus.DB_exists | EnumVELMEFENStatus.DB_singleMode);

				LogMessage(String.Format(AlleVan.VELMEFENStrings.GetString(416), m_strNazwaBazy));
				ScreenMessage( String.Format(AlleVan.VELMEFENStrings.GetString(417), m_strNazwaBazy), 
								strNag, MessageBoxIcon.Information);
			}
			catch (VELMEFENGeneralException Err)
			{
				// A VELMEFENGeneralException is only shown, not logged here, with its inner
				// exception message on a second line.
				strErr = AlleVan.VELMEFENStrings.GetString(418) + endl + 
					Err.Message;
				if (Err.InnerException != null)
					strErr += endl + Err.InnerException.Message;
				ScreenMessage( strErr, strNag, MessageBoxIcon.Error);
			}
			catch (System.Exception Err)
			{
				// Other exceptions are logged in full through ToString, stack trace included, but
				// the box shows only Message.
				strErr = AlleVan.VELMEFENStrings.GetString(419);
				LogMessage(strErr);
				LogMessage(AlleVan.VELMEFENStrings.GetString(123) + Err.ToString());
				ScreenMessage( strErr + endl +
					AlleVan.VELMEFENStrings.GetString(123) + Err.Message + endl +
					AlleVan.VELMEFENStrings.GetString(125),
					strNag, MessageBoxIcon.Error);
			}
			finally
			{
				if (frmPotwierdz != null)
					frmPotwierdz.Dispose();

				if(cnSerwer != null && cnSerwer.State != ConnectionState.Closed)
					cnSerwer.Close();
			}
		
		}

		private void btnDetach_Click(object sender, System.EventArgs e)
		{
			FrmPotwierdzOperacje frmPotwierdz = null;
			SqlCommand command = null;
			SqlConnection cnSerwer = null;
			string strErr = "";
			string strNag = AlleVan.VELMEFENStrings.GetString(420);
			int ireturn = -1;

			command = new SqlCommand();			
			command.CommandText = "sp_detach_db";
			command.CommandTimeout = 3600;
			command.CommandType = CommandType.StoredProcedure;
			command.Parameters.Add("@dbname", SqlDbType.NVarChar, 255);
			command.Parameters["@dbname"].Value = m_strNazwaBazy;
			command.Parameters.Add("@skipchecks", SqlDbType.NVarChar, 10);
			command.Parameters["@skipchecks"].Value = "true";
			// The ReturnValue parameter receives the procedure's return code, which can be read
			// only after ExecuteNonQuery completes.
			command.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
			command.Parameters["@RETURN_VALUE"].Direction = ParameterDirection.ReturnValue;

			try
			{
				frmPotwierdz = new FrmPotwierdzOperacje();
				frmPotwierdz.Naglowek = strNag;
				frmPotwierdz.TekstPotwierdzenia = AlleVan.VELMEFENStrings.GetString(421);

				if (frmPotwierdz.ShowDialog() != DialogResult.OK)
					return;

				System.Windows.Forms.Application.DoEvents();

				cnSerwer = ConnectAs( m_strSerwer, m_strSA, m_strSAPWD, "master");

				if (cnSerwer == null)
				{
					strErr = AlleVan.VELMEFENStrings.GetString(232) + endl + AlleVan.VELMEFENStrings.GetString(422);
					ScreenMessage(strErr, strNag, MessageBoxIcon.Error);
					return;
				}

				LogMessage( String.Format(AlleVan.VELMEFENStrings.GetString(423), m_strNazwaBazy));
				command.Connection = cnSerwer;
				command.ExecuteNonQuery();

				ireturn = Convert.ToInt32(command.Parameters["@RETURN_VALUE"].Value);

				// Only return code 0 clears the status flags; any other code is logged and shown
				// as an error, leaving the flags untouched.
				if (ireturn == 0)
				{
					m_VELMEFENStatus.Del( EnumVELMEFENStatus.DB_exists | EnumVELMEFENStatus.DB_singleMode);

					LogMessage( String.Format( AlleVan.VELMEFENStrings.GetString(424) , m_strNazwaBazy));

					strErr = String.Format( AlleVan.VELMEFENStrings.GetString(425) , m_strNazwaBazy);
					ScreenMessage( strErr, strNag,	MessageBoxIcon.Information);
				}
				else
				{
					strErr = AlleVan.VELMEFENStrings.GetString(426);
					LogMessage(strErr);
					LogMessage( String.Format( AlleVan.VELMEFENStrings.GetString(427), ireturn));

					ScreenMessage( strErr, strNag, MessageBoxIcon.Error);
				}
			}
			catch (VELMEFENGeneralException Err)
			{
				strErr = AlleVan.VELMEFENStrings.GetString(428) + endl + 
					Err.Message;
				if (Err.InnerException != null)
					strErr += endl + Err.InnerException.Message;
				ScreenMessage( strErr, strNag, MessageBoxIcon.Error);
			}
			catch (System.Exception Err)
			{
				strErr = AlleVan.VELMEFENStrings.GetString(429);
				LogMessage(strErr);
				LogMessage(AlleVan.VELMEFENStrings.GetString(123) + Err.ToString());
				ScreenMessage( strErr + endl +
					AlleVan.VELMEFENStrings.GetString(123) + Err.Message + endl +
					AlleVan.VELMEFENStrings.GetString(125),
					strNag, MessageBoxIcon.Error);
			}
			finally
			{
				if(cnSerwer != null && cnSerwer.State != ConnectionState.Closed)
					cnSerwer.Close();

				if (frmPotwierdz != null)
					frmPotwierdz.Dispose();

			}
		}

		private void btnBackup_Click(object sender, System.EventArgs e)
		{
			SqlConnection cnSerwer = null;
			string strErr = "";
			string strNag = AlleVan.VELMEFENStrings.GetString(430);
			VELMEFENStatus sTest = null;

			try
			{
				// Backup connects to master, so it does not hold a session inside the database
				// being backed up.
				cnSerwer = ConnectAs( m_strSerwer, m_strSA, m_strSAPWD, "master");

				if (cnSerwer == null)
				{
					strErr = AlleVan.VELMEFENStrings.GetString(232) + endl + AlleVan.VELMEFENStrings.GetString(431);
					ScreenMessage(strErr, strNag, MessageBoxIcon.Error);
					return;
				}

				// When the status does not yet say the database exists, the server is asked
				// through SprawdzBaze and the result merged. If the flag is still unset, a plain
				// message box ends the handler.
				if (!m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.DB_exists))
				{
					sTest = SprawdzBaze(cnSerwer, m_strNazwaBazy);
					if (sTest != null)
						m_VELMEFENStatus.Add(sTest);

					if (!m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.DB_exists))
					{
						MessageBox.Show("Baza " + m_strNazwaBazy + " nie istnieje");
						return;
					}
				}


				// A false result (dialog cancelled, overwrite refused or declined) shows nothing
				// more. m_bTrybWsadowy picks a short status line instead of a message box.
				if (this.Create_Backup(cnSerwer))
				{
					strErr  = AlleVan.VELMEFENStrings.GetString(432);
					if (m_bTrybWsadowy)
						this.ShortScreenMessage(strErr);
					else
						ScreenMessage(strErr, strNag, MessageBoxIcon.Information);
				}
			}
			catch (VELMEFENGeneralException Err)
			{
				strErr = AlleVan.VELMEFENStrings.GetString(433) + endl + Err.Message + endl +
					((Err.InnerException != null) ? Err.InnerException.Message + endl: "") +
					AlleVan.VELMEFENStrings.GetString(125);
				ScreenMessage( strErr, strNag, MessageBoxIcon.Error);
			}
			catch (System.Exception Err)
			{
				strErr = AlleVan.VELMEFENStrings.GetString(434);
				LogMessage(strErr);
				LogMessage(AlleVan.VELMEFENStrings.GetString(123) + Err.ToString());
				ScreenMessage( strErr + endl +
					AlleVan.VELMEFENStrings.GetString(123) + Err.Message + endl +
					AlleVan.VELMEFENStrings.GetString(125),
					strNag, MessageBoxIcon.Error);
			}
			finally
			{
				if(cnSerwer != null && cnSerwer.State != ConnectionState.Closed)
					cnSerwer.Close();
			}
		}

		/// <summary>
		/// Chooses a target file, resolves an existing-file clash and runs BACKUP DATABASE,
		/// optionally zipping the result. It returns true once BACKUP ran and false on any cancel
		/// or refusal. Every exception comes out as VELMEFENGeneralException.
		/// </summary>
		protected bool Create_Backup(SqlConnection cnSerwer)
		{
			SqlCommand command = null;
			FrmBackupDB frmBackup = null;
			string strErr = "";
			string strNag	= AlleVan.VELMEFENStrings.GetString(430);
			string strOpis = "";
			string strPlik = "";
			DateTime tNow = DateTime.Now;
			bool bNadpiszArchiwum = false;
			bool bKompresujArchiwum = false;
			bool bUsunArchiwum = false;
			DialogResult dr = DialogResult.Cancel;

			try
			{
				if (!m_bTrybWsadowy)
				{
					frmBackup = new FrmBackupDB();
					frmBackup.Connection = cnSerwer;
					frmBackup.NazwaPliku = m_strBazaKopiaArchiwalnaPlik;
				}

				// In m_bTrybWsadowy mode frmBackup stays null; the short-circuit || keeps
				// ShowDialog from being called on it.
				if( m_bTrybWsadowy || frmBackup.ShowDialog() == DialogResult.OK)
				{
					System.Windows.Forms.Application.DoEvents();

					try
					{
						if (m_bTrybWsadowy)
						{
							// An empty configured file name means directory plus generated name.
							// Example: "D:\Kopie" gets a backslash and then the formatted pattern,
							// while "D:\Kopie\" is used as it is. The pattern receives year,
							// month, day, hour, minute and second as {0} to {5}.
							if (m_strBazaKopiaArchiwalnaPlik == "")
							{
								// The C:\ default is written back to the field, so later calls see
								// it too; this also keeps the last-character lookup below from
								// hitting an empty string.
								if (m_strBazaKopiaArchiwalnaKatalog == "")
									m_strBazaKopiaArchiwalnaKatalog = @"C:\";

								strPlik = m_strBazaKopiaArchiwalnaKatalog +
									(m_strBazaKopiaArchiwalnaKatalog[m_strBazaKopiaArchiwalnaKatalog.Length - 1] != '\\' ?
									"\\" : "") +
									String.Format(m_Config.BazaKopiaArchiwalnaWzorzec, tNow.Year, tNow.Month, tNow.Day, tNow.Hour, tNow.Minute, tNow.Second);
							}
							else
								strPlik = m_strBazaKopiaArchiwalnaPlik;

							bKompresujArchiwum = m_bKompresujArchiwum;
							bUsunArchiwum = m_bUsunArchiwum;
						}
						else
						{
							strPlik = frmBackup.NazwaPliku;
							bKompresujArchiwum = frmBackup.KompresujArchiwum;
							bUsunArchiwum = frmBackup.UsunArchiwum;

							// A dialog name ending in a backslash is treated as a folder and gets
							// a generated name appended. An empty name makes this index lookup
							// throw, which the outer catch wraps.
							if (strPlik[strPlik.Length - 1] == '\\')
							{
								strPlik += String.Format(m_Config.BazaKopiaArchiwalnaWzorzec, 
														tNow.Year, tNow.Month, tNow.Day, tNow.Hour, tNow.Minute, tNow.Second);
							}
						}

						// sprawdzanie czy plik o danej nazwie istnieje
						if (CzyPlikIstnieje(cnSerwer, strPlik))
						{
							// When the target file already exists, batch mode refuses while a
							// database or program update is pending and otherwise follows
							// m_bNadpiszArchiwum. Interactively, Yes overwrites, No appends a new
							// backup set to the file, and Cancel returns false.
							strOpis = AlleVan.VELMEFENStrings.GetString(435);
							LogMessage(strOpis);

							if (m_bTrybWsadowy)
							{
								if (m_bAktualizujBaze || m_bAktualizujProgram)
								{
									strOpis += endl + AlleVan.VELMEFENStrings.GetString(436) + endl + AlleVan.VELMEFENStrings.GetString(125);
									ScreenMessage(strOpis, strNag, MessageBoxIcon.Error);
									return false;
								}
								else
								{
									bNadpiszArchiwum = m_bNadpiszArchiwum;

									if (m_bNadpiszArchiwum)
									    strOpis = AlleVan.VELMEFENStrings.GetString(437);
									else
									    strOpis = AlleVan.VELMEFENStrings.GetString(438);

									LogMessage(strOpis);
								}
							}
							else
							{
								dr = MessageBox.Show( AlleVan.VELMEFENStrings.GetString(439), AlleVan.VELMEFENStrings.GetString(430), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

								if (dr == DialogResult.Yes)
								{
									bNadpiszArchiwum = true;
									strOpis = AlleVan.VELMEFENStrings.GetString(437);
									LogMessage(strOpis);
								}
								else if (dr == DialogResult.No)
								{
									bNadpiszArchiwum = false;
									strOpis = AlleVan.VELMEFENStrings.GetString(438);
									LogMessage(strOpis);
								}
								else
								{
									strOpis = AlleVan.VELMEFENStrings.GetString(440);
									LogMessage(strOpis);
									ScreenMessage(strOpis, strNag, MessageBoxIcon.Information);
									return false;
								}
							}
						}
						else
							bNadpiszArchiwum = m_bNadpiszArchiwum;
					}
					catch (System.Exception Err)
					{
						// Rethrown to the outer catch, which logs and wraps it like any other
						// failure.
						throw Err;
					}

					// Single quotes are stripped from the user's description because it is placed
					// inside a quoted literal. The file path instead has its quotes doubled.
					if (m_bTrybWsadowy)
						strOpis = AlleVan.VELMEFENStrings.GetString(441);
					else
						strOpis = frmBackup.OpisArchiwum.Replace( "'", "");

					command = new SqlCommand();
        
					// Example: database Firma, file D:\K\a.bak with overwrite gives "BACKUP
					// DATABASE [Firma] TO DISK = 'D:\K\a.bak' WITH DESCRIPTION = '…', INIT, NAME =
					// 'TeltaLia DB Archive <date> <time>'". Without INIT the set is appended. NAME
					// reads the clock again rather than tNow.
					command.CommandText = 
						"BACKUP DATABASE [" + (m_strNazwaBazy ?? "").Replace("]", "]]") + "] " + endl +
						"TO DISK = '" + strPlik.Replace("'", "''") + "' " + endl +
						"WITH " + endl +
						"  DESCRIPTION = '" + strOpis + "', " + endl +
						((bNadpiszArchiwum) ? "  INIT, " + endl: "") +
						"  NAME = 'TeltaLia DB Archive " 
						+ System.DateTime.Now.ToLongDateString() 
						+ " " + System.DateTime.Now.ToLongTimeString() + "' ";
						  
					command.Connection = cnSerwer;
					command.CommandTimeout = 3600;

					LogMessage(String.Format(AlleVan.VELMEFENStrings.GetString(442), m_strNazwaBazy, strPlik));
					command.ExecuteNonQuery();

					// archiwizacja plików
					if (bKompresujArchiwum)
					    UtworzArchiwum(strPlik, bUsunArchiwum);
			
					// Reached even when zipping failed; UtworzArchiwum shows its own error, and
					// its result does not change this method's return value.
					LogMessage(AlleVan.VELMEFENStrings.GetString(443));
					return true;
				}

				return false;
			}
			catch(System.Exception Err)
			{
				strErr = AlleVan.VELMEFENStrings.GetString(444);
				LogMessage(strErr);
				LogMessage(AlleVan.VELMEFENStrings.GetString(123) + Err.ToString());
				throw new AlleVan.VELMEFENGeneralException( strErr, Err);
			}
			finally
			{
				// Runs on every path; in batch mode frmBackup is null and nothing is disposed.
				if (frmBackup != null)
					frmBackup.Dispose();
			}
		}

		/// <summary>
		/// Zips the backup file beside itself, stamps the entry with the file's creation time, and
		/// deletes the original when asked. Returns true only if every zip step succeeded.
		/// </summary>
		protected bool UtworzArchiwum(string strPlik, bool bUsunArchiwum)
		{
			bool bError = false;
			Chilkat.Zip zipArchive = null;
			Chilkat.ZipEntry zipEntry = null;
			string strMsg = "";
			string	strArchive = "";
			string strNag	= AlleVan.VELMEFENStrings.GetString(430);

			strMsg = AlleVan.VELMEFENStrings.GetString(1908);
			LogMessage(strMsg);
			ShortScreenLineMessage(strMsg);

			// The text after the last dot is replaced with "zip", so "a.bak" becomes "a.zip". A
			// file name with no dot gets ".zip" added, even when a folder name has a dot.
			if (strPlik.LastIndexOf(".") <= strPlik.LastIndexOf("\\"))
				strArchive = strPlik + ".zip";
			else
				strArchive = strPlik.Substring(0, strPlik.LastIndexOf(".") + 1) + "zip";

			LogMessage( String.Format(AlleVan.VELMEFENStrings.GetString(1909) , strArchive));
			zipArchive = new Chilkat.Zip();
			zipArchive.FileName = strArchive;
			// Each step runs only while bError is false, so the first step that returns false
			// skips all later steps, including deletion of the original file.
			bError = ! zipArchive.UnlockComponent("CHILKAT_ZIP_UNLOCK_CODE");
			if (!bError)
				bError = !zipArchive.AppendOneFileOrDir( strPlik, false);
			if (!bError)
			{
				// The archive holds only the file just appended, so entry 0 is that file. A
				// missing entry counts as a failure.
				zipEntry = zipArchive.GetEntryByIndex(0);
				if (zipEntry != null)
					zipEntry.FileDateTime = File.GetCreationTime(strPlik);
				else
					bError = true;
			}
			if (!bError)
				bError = !zipArchive.WriteZipAndClose();

			if (!bError)
			{	
				strMsg = String.Format(AlleVan.VELMEFENStrings.GetString(1910) , strArchive);
				LogMessage(strMsg);
				ShortScreenLineMessage(strMsg);
			}
			else
			{
				strMsg = String.Format(AlleVan.VELMEFENStrings.GetString(1911) , strArchive);
				LogMessage(strMsg);
				ScreenMessage( strMsg, strNag, MessageBoxIcon.Error);
			}

			// The original file is deleted only after the zip was written successfully. A
			// File.Delete exception is not caught here and reaches the caller.
			if (!bError && bUsunArchiwum)
			{
				strMsg = String.Format(AlleVan.VELMEFENStrings.GetString(1912) , strPlik);
				LogMessage(strMsg);
				ShortScreenLineMessage(strMsg);
				File.Delete(strPlik);
				strMsg = String.Format(AlleVan.VELMEFENStrings.GetString(1913) , strPlik);
				LogMessage(strMsg);
				ShortScreenLineMessage(strMsg);
			}
			return !bError;
		}
	}
}
