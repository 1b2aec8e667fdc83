/*
 * Makes copies of user tables on the server and drops them again, keeping the in-memory dsObiekty
 * description in step with what it creates. Create_TableCopy rebuilds a table from its old column
 * definitions under the name c_strPrefixKopii plus the table name, fills it with INSERT...SELECT,
 * and registers the copy and its columns in dsObiekty with CzyIstnieje set. Drop_TableCopy and
 * Drop_TableCopies find copies through those dataset rows and flags, not by asking the server.
 * Read_FK marks a table's foreign keys as existing, and DB_AddLogEvent writes one event row to the
 * server log table. Identifiers pass through QuoteIdentifier before going inside brackets.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data.OleDb;

using AlleVan;

using Chilkat;

namespace TeltaLia
{
	/// <summary>
	/// Summary description for FrmMain.
	/// </summary>
	public partial class FrmMain : System.Windows.Forms.Form
	{
		#region Procedury archiwizacji starych tabel

        #region Read_FK
        /// <summary>
        /// Pobiera informację o kluczach obcych dla podanej tabeli i zapisuje je jako
        /// wyspecyfikowane na liście wyspecyfikowanych w DataSet
        /// </summary>
        protected void Read_FK(SqlConnection cnSerwer, DSObiekty.TabeleRow drTabela)
        {
            SqlDataReader drKlucz = null;
            DSObiekty.KluczeObceRow drKluczeObce = null;
            string strNazwa = "";
            SqlCommand cmdRead = new SqlCommand();
            cmdRead.Connection = cnSerwer;

            // Pobieranie kluczy obcych tabeli
            cmdRead.CommandText = "SELECT OBJECT_NAME(constid) cname " + endl +
                "FROM sysforeignkeys sysfk " + endl +
                "WHERE sysfk.fkeyid = @objid " + endl +
                "ORDER BY OBJECT_NAME(constid) ";
            // The lookup key is the table's sysobjects_ID_Old, not its name. sysforeignkeys holds
            // one row per column of a constraint, so a multi-column key returns its name once per
            // column; each repeat goes through the same search-then-add step below.
            cmdRead.Parameters.Add("@objid", SqlDbType.Int);
            cmdRead.Parameters["@objid"].Value = drTabela.sysobjects_ID_Old;
            try
            {
                LogMessage(String.Format(VELMEFENStrings.GetString(327), drTabela.Nazwa));
                drKlucz = cmdRead.ExecuteReader();
                while (drKlucz.Read())
                {
                    strNazwa = drKlucz.GetString(0);
                    drKluczeObce = DSObiektySzukaj.ZnajdzKluczObcy(dsObiekty, drTabela.ID_Tabeli, strNazwa);
                    if (drKluczeObce == null)
                    // dodaj definicję klucza obcego do listy wyspecyfikowanych kluczy obcych
                    {
                        drKluczeObce = dsObiekty.KluczeObce.NewKluczeObceRow();
                        drKluczeObce.Nazwa = strNazwa;
                        drKluczeObce.Tabeli_ID = drTabela.ID_Tabeli;
                        dsObiekty.KluczeObce.AddKluczeObceRow(drKluczeObce);
                    }
                    // The flag is set whether the row was found or just added. The method never
                    // clears flags, so keys the server no longer returns keep whatever value they
                    // already had.
                    drKluczeObce.CzyIstnieje = true;
                    LogMessage(String.Format(VELMEFENStrings.GetString(328), drTabela.Nazwa, drKluczeObce.Nazwa));
                }
                LogMessage(String.Format(VELMEFENStrings.GetString(329), drTabela.Nazwa));
            }
            finally
            {
                // An open reader keeps the connection busy for other commands, so it is closed
                // here even when a read or a log call throws, leaving cnSerwer usable for the
                // caller.
                if (drKlucz != null && !drKlucz.IsClosed)
                    drKlucz.Close();
            }
        }
        #endregion

        #region DB_AddLogEvent
        /// <summary>
        /// Dodaje wpis do tabeli Log na serwerze
        /// </summary>
        protected void DB_AddLogEvent(SqlConnection cnSerwer, string strTypObiektu, string strObiekt, string strZdarzenie)
        {
            // Passing null leaves the command without a transaction. When cnSerwer has a pending
            // local transaction, call the other overload instead, because SqlClient rejects a
            // command on such a connection unless it carries that transaction.
            DB_AddLogEvent(cnSerwer, null, strTypObiektu, strObiekt, strZdarzenie);
        }
        /// <summary>
        /// Dodaje wpis do tabeli Log na serwerze w ramach istniejącej transakcji
        /// </summary>
        protected void DB_AddLogEvent(SqlConnection cnSerwer, SqlTransaction trTransakcja, string strTypObiektu, string strObiekt, string strZdarzenie)
        {
            string strErrMessage = "";
            SqlCommand cmdLog = new SqlCommand();
            cmdLog.Connection = cnSerwer;
            if (trTransakcja != null)
                cmdLog.Transaction = trTransakcja;
            // The event time comes from the server's GETDATE(), not from the client clock.
            cmdLog.CommandText = "INSERT INTO " + c_strTabelaLogu + "(Wersja, Czas, TypObiektu, Obiekt, Zdarzenie) " +
                "VALUES(@Wersja, GETDATE(), @TypObiektu, @Obiekt, @Zdarzenie)";
            cmdLog.Parameters.Add("@Wersja", SqlDbType.BigInt);
            cmdLog.Parameters.Add("@TypObiektu", SqlDbType.NVarChar, 5);
            cmdLog.Parameters.Add("@Obiekt", SqlDbType.NVarChar, 255);
            cmdLog.Parameters.Add("@Zdarzenie", SqlDbType.NVarChar, 512);
            // The version is taken from the first row of Wersje, so that table must hold at least
            // one row or the indexer throws before the insert runs.
            cmdLog.Parameters["@Wersja"].Value = dsObiekty.Wersje[0].Wersja;
            cmdLog.Parameters["@TypObiektu"].Value = strTypObiektu;
            cmdLog.Parameters["@Obiekt"].Value = strObiekt;
            cmdLog.Parameters["@Zdarzenie"].Value = strZdarzenie;

            try
            {
                cmdLog.ExecuteNonQuery();
            }
            catch (Exception error)
            {
                strErrMessage = String.Format(VELMEFENStrings.GetString(330));
                LogMessage(strErrMessage);
                LogMessage(VELMEFENStrings.GetString(123) + error.ToString());
                // A failed log write is not ignored. It stops the caller, wrapped in
                // VELMEFENGeneralException.
                throw new VELMEFENGeneralException(strErrMessage, error);
            }
        }
        #endregion

        #region Create_TableCopy
        /// <summary>
        /// Tworzy kopię archiwalną tabeli użytkownika
        /// </summary>
        protected void Create_TableCopy(SqlConnection cnSerwer, SqlTransaction transaction, DSObiekty.TabeleRow drTabela)
        {
            DataView viKolumny = null;
            DSObiekty.TabeleRow drNewTable = null;
            DSObiekty.KolumnyRow drKolumny = null;
            DSObiekty.KolumnyRow drNewColumn = null;
            SqlCommand cmdExec = null;
            string strQuery = "";
            string strInsert = "";
            string strError = "";

            // The command is enlisted in the caller's transaction, so the CREATE TABLE and the row
            // copy succeed or roll back together with the caller's other work.
            cmdExec = new SqlCommand();
            cmdExec.Connection = cnSerwer;
            cmdExec.Transaction = transaction;
            viKolumny = new DataView(dsObiekty.Kolumny);

            // Only tables marked as existing are copied. A name that contains the prefix anywhere,
            // in any letter case, counts as a copy and is skipped, so copies are never copied
            // again.
            if (drTabela.CzyIstnieje && drTabela.Nazwa.Trim().ToUpper().IndexOf(c_strPrefixKopii.ToUpper()) == -1)
            {
                // utwórz nową tabelę
                strQuery = String.Format("CREATE TABLE [dbo].[{0}{1}] (" + endl,
                    QuoteIdentifier(c_strPrefixKopii), QuoteIdentifier(drTabela.Nazwa));

                // pobierz i dodaj do tabeli wszystkie kolumny poprzedniej wersji 
                viKolumny.RowFilter = String.Format("Tabeli_ID = {0}", drTabela.ID_Tabeli);
                // Sorting by Kolumna_Old fixes the column order. Both insert loops below reuse
                // this same view and order.
                viKolumny.Sort = "Kolumna_Old";
                
                for (int i = 0; i < viKolumny.Count; i++)
                {
                    drKolumny = (DSObiekty.KolumnyRow)viKolumny[i].Row;
                    if (drKolumny.CzyIstnieje)
                    {
                        // The type name is bracketed and escaped like the column name.
                        strQuery += "[" + QuoteIdentifier(drKolumny.Nazwa) + "] [" + QuoteIdentifier(drKolumny.Typ_Old) + "] ";
                        // Only these types get a length or a precision and scale from the old
                        // definition. Any other type is written by name alone. For example,
                        // DECIMAL with precision 10 and scale 2 gives "(10, 2)", and a variable
                        // length of -1 (a MAX column) gives "(MAX)".
                        switch (drKolumny.Typ_Old.Trim().ToUpper())
                        {
                            case "BINARY":
                                strQuery += string.Format("({0}) ", drKolumny.Precyzja_Old);
                                break;
                            case "CHAR":
                                strQuery += string.Format("({0}) ", drKolumny.Precyzja_Old);
                                break;
                            case "DECIMAL":
                                strQuery += string.Format("({0}, {1}) ", drKolumny.Precyzja_Old, drKolumny.Skala_Old);
                                break;
                            case "NCHAR":
                                strQuery += string.Format("({0}) ", drKolumny.Precyzja_Old);
                                break;
                            case "NUMERIC":
                                strQuery += string.Format("({0}, {1}) ", drKolumny.Precyzja_Old, drKolumny.Skala_Old);
                                break;
                            case "VARBINARY":
                                strQuery += drKolumny.Precyzja_Old > 0 ?
                                    string.Format("({0}) ", drKolumny.Precyzja_Old) : "(MAX) ";
                                break;
                            case "NVARCHAR":
                                strQuery += drKolumny.Precyzja_Old > 0 ?
                                    string.Format("({0}) ", drKolumny.Precyzja_Old) : "(MAX) ";
                                break;
                            case "VARCHAR":
                                strQuery += drKolumny.Precyzja_Old > 0 ?
                                    string.Format("({0}) ", drKolumny.Precyzja_Old) : "(MAX) ";
                                break;
                        }
                        if (!drKolumny.IsCollation_OldNull())
                            strQuery += string.Format("COLLATE {0} ", drKolumny.Collation_Old);
                        // Every column of the copy is nullable whatever the old definition said.
                        // Only name, type, size, collation and NULL are written, so no keys,
                        // defaults or identity settings are copied.
                        strQuery += "NULL ";

                        // The comma is decided by position in the view, not by how many columns
                        // were actually written.
                        if (i != viKolumny.Count - 1)
                            strQuery += ", ";
                        strQuery += endl;
                    }
                }
                strQuery += ")";
                LogMessage(string.Format(VELMEFENStrings.GetString(331), drTabela.Nazwa));
                cmdExec.CommandText = strQuery;
                cmdExec.ExecuteNonQuery();
                LogMessage(string.Format(VELMEFENStrings.GetString(332), drTabela.Nazwa));

                // dodaj definicję nowo utworzonej tabeli
               drNewTable = DSObiektySzukaj.ZnajdzTabele(dsObiekty, c_strPrefixKopii + drTabela.Nazwa);
                // The copy is looked up by its full prefixed name. A row left in dsObiekty from an
                // earlier run is reused rather than duplicated.
                if (drNewTable == null)
                {
                    drNewTable = dsObiekty.Tabele.NewTabeleRow();
                    drNewTable.Nazwa = c_strPrefixKopii + drTabela.Nazwa;
                    dsObiekty.Tabele.AddTabeleRow(drNewTable);
                }
				// Setting the flag here is what lets Drop_TableCopy and Drop_TableCopies find and
				// drop this copy later.
				drNewTable.CzyIstnieje = true;

                // kopiuj zawartość tabeli
                bool bIsFirst = false;
                // Despite its name, bIsFirst is true once at least one column has been written,
                // and then a comma goes before each later column.
                strInsert = string.Format("INSERT INTO [dbo].[{0}](", QuoteIdentifier(drNewTable.Nazwa));
                for (int i = 0; i < viKolumny.Count; i++)
                {
                    drKolumny = (DSObiekty.KolumnyRow)viKolumny[i].Row;
                    // TIMESTAMP columns are left out of the copy because SQL Server does not
                    // accept explicit values for them. The copy still has its own TIMESTAMP
                    // column, which the server fills.
                    if (drKolumny.CzyIstnieje && drKolumny.Typ_Old.Trim().ToUpper() != "TIMESTAMP")
                    {
                        if (bIsFirst)
                            strInsert += ", ";
                        strInsert += string.Format("[{0}]", QuoteIdentifier(drKolumny.Nazwa));
                        bIsFirst = true;

                        // dodaj definicję **nowej** kolumny do nowo utworzonej tabeli
                        drNewColumn = DSObiektySzukaj.ZnajdzKolumne(dsObiekty, drNewTable.Nazwa, drKolumny.Nazwa);
                        // Only columns that take part in the copy get a column row under the new
                        // table, so a TIMESTAMP column is not registered here.
                        if (drNewColumn == null)
                        {
                            drNewColumn = dsObiekty.Kolumny.NewKolumnyRow();
                            // The new column is linked to the copy through drNewTable.ID_Tabeli,
                            // not to the source table.
                            drNewColumn.Tabeli_ID = drNewTable.ID_Tabeli;
                            drNewColumn.Nazwa = drKolumny.Nazwa;
                            dsObiekty.Kolumny.AddKolumnyRow(drNewColumn);
                        }
                        drNewColumn.CzyIstnieje = true;
                    }
                }
                strInsert += ") " + endl;
                strInsert += "SELECT ";
                bIsFirst = false;
                // The SELECT list must use the same filter and order as the INSERT list so values
                // line up by position. For example, columns A int, B timestamp and C varchar give
                // INSERT INTO [dbo].[prefixT]([A], [C]) SELECT [A], [C] FROM [dbo].[T].
                for (int i = 0; i < viKolumny.Count; i++)
                {
                    drKolumny = (DSObiekty.KolumnyRow)viKolumny[i].Row;
                    if (drKolumny.CzyIstnieje && drKolumny.Typ_Old.Trim().ToUpper() != "TIMESTAMP")
                    {
                        if (bIsFirst)
                            strInsert += ", ";
                        strInsert += string.Format("[{0}]", QuoteIdentifier(drKolumny.Nazwa));
                        bIsFirst = true;
                    }
                }
                strInsert += string.Format(" FROM [dbo].[{0}]", QuoteIdentifier(drTabela.Nazwa));
                try
                {
                    LogMessage(string.Format(VELMEFENStrings.GetString(333), drTabela.Nazwa));
                    cmdExec.CommandText = strInsert;
                    // 3600 seconds is one hour and applies only to the row copy. The CREATE TABLE
                    // above ran with the command's default timeout.
                    cmdExec.CommandTimeout = 3600;
                    cmdExec.ExecuteNonQuery();
                }
                catch (Exception error)
                {
                    // A failed copy is logged with the full exception and then rethrown wrapped,
                    // so the caller's transaction can be rolled back.
                    strError = string.Format(VELMEFENStrings.GetString(334), drTabela.Nazwa);
                    LogMessage(strError);
                    LogMessage(VELMEFENStrings.GetString(123) + error.ToString());
                    throw new VELMEFENGeneralException(strError, error);
                }
                LogMessage(string.Format(VELMEFENStrings.GetString(335), drTabela.Nazwa));
            }
        }
        #endregion

        #region Drop_TableCopies
        /// <summary>
        /// Usuwa tabele archiwalne z bazy danych
        /// </summary>
        protected void Drop_TableCopies(SqlConnection cnSerwer)
        {
            DSObiekty.TabeleRow drTemp = null;
            SqlCommand cmdDrop = null;

            cmdDrop = new SqlCommand();
            cmdDrop.Connection = cnSerwer;
            // 5 * 60 gives 300 seconds for each DROP TABLE.
            cmdDrop.CommandTimeout = 5 * 60;
            LogMessage(VELMEFENStrings.GetString(337));
            // No transaction is used here. A DROP that throws ends the loop, and tables already
            // dropped stay dropped.
            for (int i = 0; i < dsObiekty.Tabele.Count; i++)
            {
                drTemp = dsObiekty.Tabele[i];
                // Any table flagged as existing whose name contains the prefix anywhere, matched
                // case-insensitively, is dropped, not only copies made in this run.
                if (drTemp.CzyIstnieje && drTemp.Nazwa.Trim().ToUpper().IndexOf(c_strPrefixKopii.ToUpper()) != -1)
                {
                    cmdDrop.CommandText = String.Format("DROP TABLE [{0}]", QuoteIdentifier(drTemp.Nazwa));
                    cmdDrop.ExecuteNonQuery();
                    LogMessage(string.Format(VELMEFENStrings.GetString(338), drTemp.Nazwa));
                }
            }
            LogMessage(VELMEFENStrings.GetString(339));
        }
        #endregion

        #region Drop_TableCopy
        /// <summary>
        /// Usuwa kopię archiwalną podanej tabeli z bazy danych
        /// </summary>
        protected void Drop_TableCopy(SqlConnection cnSerwer, SqlTransaction transaction, DSObiekty.TabeleRow drTabela)
        {
            DSObiekty.TabeleRow drTemp = null;
            SqlCommand cmdDrop = null;

            cmdDrop = new SqlCommand();
            cmdDrop.Connection = cnSerwer;
            cmdDrop.Transaction = transaction;
            cmdDrop.CommandTimeout = 5 * 60;
            // The copy is found only by the exact name prefix plus table name in dsObiekty. If
            // that row is missing or not flagged as existing, nothing is dropped and no error is
            // raised.
            drTemp = DSObiektySzukaj.ZnajdzTabele(dsObiekty, c_strPrefixKopii + drTabela.Nazwa);
            if (drTemp != null && drTemp.CzyIstnieje && drTemp.Nazwa.Trim().ToUpper().IndexOf(c_strPrefixKopii.ToUpper()) != -1)
            {
                cmdDrop.CommandText = String.Format("DROP TABLE [{0}]", QuoteIdentifier(drTemp.Nazwa));
                cmdDrop.ExecuteNonQuery();
                LogMessage(string.Format(VELMEFENStrings.GetString(338), drTemp.Nazwa));
            }
        }
        #endregion

        #region QuoteIdentifier
        /// <summary>
        /// Zabezpiecza nazwę obiektu do użycia w nawiasach kwadratowych
        /// </summary>
        private static string QuoteIdentifier(string strNazwa)
        {
            // A null name gives an empty string, so the caller builds empty brackets instead of
            // failing here.
            if (strNazwa == null)
                return "";
            // Doubling each closing bracket keeps the name inside one bracketed identifier. For
            // example, a]b becomes a]]b, which [a]]b] reads back as a]b.
            return strNazwa.Replace("]", "]]");
        }
        #endregion

        #endregion
    }
}
