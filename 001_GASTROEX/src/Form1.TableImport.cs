/*
 * Imports one exported table into the SQL Server database behind Polaczenie by calling one insert
 * stored procedure for each row. The file is read as XML or through WciagajMAC. The upper-cased
 * table name selects a block that builds a SqlCommand in the shared Komenda field, declares its
 * parameters once and refills them for each row. Numeric record keys are moved into an outlet
 * range with Przesuniecie and NumerLokalu, so every table from one outlet must use the same pair.
 * Sales headers and menu planning first delete dependent rows from a start date, so their files
 * must be imported before the tables those deletes clear.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.IO;

namespace GASTROEX
{
    public partial class Form1:Form
    {
        /// <summary>
        /// Loads one exported table file into a DataSet and sends each row to the matching stored
        /// procedure. Returns true when the file is absent or the table name is not in the list
        /// below, and after a full pass. Returns false only when bWychodziGdyBlad is set and a read
        /// or SQL step fails. Otherwise errors are logged and the row (or the unread file) is skipped.
        /// </summary>
        private bool WypelnijTabele(string sTabela, string sNazwaPlikuTabeli) //Wczytanie tabeli do pamięci i wgranie do SQL-a
        {
            // Trim and ToUpper let the caller pass the name in any case and with surrounding
            // spaces: " KontrahenciFirmy " still selects the KONTRAHENCIFIRMY block below. A null
            // sTabela throws NullReferenceException here, outside any try block, so the exception
            // goes straight to the caller.
            sTabela = sTabela.Trim().ToUpper();
            // dstTabela is filled once per call, and every block below reads only its first table,
            // Tables[0], row by row. The closing log line reports the row count of that same
            // table.
            System.Data.DataSet dstTabela = new System.Data.DataSet();

            //wczytaj do pamięci
            if (File.Exists(sNazwaPlikuTabeli) && (sTabela == "KONTRAHENCIFIRMY" || sTabela == "LINIJKIDOKUMENTOWSPRZEDAZY" || sTabela == "LINIJKIDOKUMENTOWSPRZEDAZYMODYFIKATORY" || sTabela == "LINIJKIDOKUMENTOWSPRZEDAZYOPENFOOD" || sTabela == "NAGLOWKIDOKUMENTOWSPRZEDAZYINFO" || sTabela == "NAGLOWKIDOKUMENTOWSPRZEDAZYOBROTY" || sTabela == "NAGLOWKIDOKUMENTOWSPRZEDAZYPROWIZJE" || sTabela == "NIEROZCHODOWANE" || sTabela == "NAGLOWKISPISOWZNATURY" || sTabela == "LINIJKISPISOWZNATURY" || sTabela == "FAKTURYDOWZ" || sTabela == "FAKTURYDOWZPOWIAZANIA" || sTabela == "FAKTURYDOWZLINIJKI" || sTabela == "DOKUMENTYKASOWOBANKOWE" || sTabela == "POWIAZANIEKASADOSTAWY" || sTabela == "POWIAZANIEKASASPRZEDAZ" || sTabela == "WYNIKKASA" || sTabela == "OPENFOOD" || sTabela == "NAGLOWKIDOKUMENTOWSPRZEDAZY" || sTabela == "STANY" || sTabela == "POZYCJE" || sTabela == "TRAN" || sTabela == "FAKTURYZALICZKI" || sTabela=="PLANOWANIEWYKONANIEMENU" || sTabela=="PLANOWANIEWYKONANIEMENUTRANSFERY" || sTabela == "LINIJKIDOKUMENTOWSPRZEDAZYZESTAWY" || sTabela == "LINIJKIDOKUMENTOWSPRZEDAZYZESTAWYPOWIAZANIA" || sTabela == "DOKUMENTYDOPLANOWANIA"))
            {
                // Control gets here only when the file exists and the name is in the list. Any
                // other name, or a missing file, returns true at once, without touching the
                // database or the import counter. A name added to the list without a matching
                // block further down would be read and counted but would send nothing to the
                // database.
                try
                {
                    dstTabela = new System.Data.DataSet();
                    // bXML selects the loader. XML goes straight into the DataSet through ReadXml.
                    // Any other format goes through WciagajMAC, which receives the DataSet by ref
                    // and so may replace the instance created just above. An exception from either
                    // path lands in the catch below, so a corrupt or half-written file does not
                    // stop the import unless bWychodziGdyBlad is set.
                    if (bXML)
                        dstTabela.ReadXml(sNazwaPlikuTabeli);
                    else
                    WciagajMAC(ref dstTabela, sNazwaPlikuTabeli);
                }
                catch (Exception ex)
                {
                    // The file name and the full exception text are logged and, when bMessage is
                    // set, shown to the user. Unless bWychodziGdyBlad is set, the unread table is
                    // skipped and the import goes on.
                    string el = "Odczyt danych z pliku \n" + sNazwaPlikuTabeli + " \nnie powiódł się z następującej przyczyny \nProcedura zwróciła błąd \n " + ex.ToString();
                    Zlog(el, true);
                    ZlogSQL(el);
                    if (bMessage)
                    {
                        // MessageBox.Show is modal. With bMessage set, the import waits here until
                        // someone closes the box, so an unattended run with bMessage on would stay
                        // at this point.
                        MessageBox.Show(el, "Błąd odczytu ", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                    if (bWychodziGdyBlad)
                        return false;
                    // Returning true gives the caller the same answer as a full import. The only
                    // trace of the skipped table is the log entries, and iIloscZaimportowanyTabel
                    // is not incremented because the method leaves before its last lines.
                    return true;
                }
            }
            else 
                return true;


            // Every block from here on follows one pattern: a new SqlCommand for one stored
            // procedure goes into Komenda, is bound to Polaczenie, gets typed parameters once and
            // then runs once per row with the values overwritten. Polaczenie is never opened in
            // this method, so it must already be open. On a closed connection every
            // ExecuteNonQuery throws, and each row goes through the catch in turn.
            if (sTabela == "KONTRAHENCIFIRMY")
            {
                // Komenda is a field, not a local. After the method returns it still holds
                // whichever command the matched block built last, and the second pass over sales
                // headers depends on that reuse within a single block.
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[IKontrahenciFirmy]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;
                // Contractor keys are six-character codes. Unlike the numeric document keys in the
                // other blocks, they are sent without a shift; the outlet reaches the procedure
                // through @NrLokalu at the end of this list instead.
                Komenda.Parameters.Add(new SqlParameter("@IDKontrahenta", System.Data.SqlDbType.Char, 6));
                Komenda.Parameters.Add(new SqlParameter("@Nazwa1", System.Data.SqlDbType.VarChar, 70));
                Komenda.Parameters.Add(new SqlParameter("@Nazwa2", System.Data.SqlDbType.VarChar, 70));
                Komenda.Parameters.Add(new SqlParameter("@Ulica", System.Data.SqlDbType.VarChar, 70));
                Komenda.Parameters.Add(new SqlParameter("@NumerDomu", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@NumerMieszkania", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@KodPocztowy", System.Data.SqlDbType.VarChar, 50));
                // For fixed-size types such as SmallInt, TinyInt, Int and Bit, the size argument
                // sets no limit. Only the Char and VarChar sizes bound the length of the text
                // sent.
                Komenda.Parameters.Add(new SqlParameter("@PanstwaID", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@Kontakt", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@NumerIdentyfikacyjny", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@CzyPlatnikPodatkuVAT", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@CzyRolnikRyczaltowy", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@NumerDokumentu", System.Data.SqlDbType.VarChar, 50));
                // Dates travel as character text up to 16 characters wide, under a parameter name
                // that starts with c. The matching row column has no such prefix
                // (DataWydaniaDokumentu for this one), so renaming either side means changing the
                // assignment in the loop as well.
                Komenda.Parameters.Add(new SqlParameter("@cDataWydaniaDokumentu", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@PowiazanyKapitalowo", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@KontoKsiegowe", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@Telefon", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@Fax", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@Miejscowosc", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@Poczta", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@REGON", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@PoziomuCenowegoID", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@Skrot", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@cDataWprowadzenia", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@PracownikaID", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@GrupyKontrahentowID", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@FormatPlikow", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@JezykaID", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@cDataModyfikacji", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@PriorytetuPlatnosciID", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@AdresEMail", System.Data.SqlDbType.VarChar, 100));
                // Flags appear in two forms here. CzyPlatnikPodatkuVAT and similar ones above are
                // TinyInt filled through KonwTin, while these are Bit filled through KonwBit. Each
                // assignment uses the converter named after the parameter's declared type: Cha,
                // Sma, Tin, Int, Big, Dec or Bit.
                Komenda.Parameters.Add(new SqlParameter("@CzyNipJednoznaczny", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@Dostawca", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@Odbiorca", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@EuroNIP", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@IndeksZewnetrzny", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@KontoBankowe", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@OrganWydajacyDowod", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@NrLokalu", System.Data.SqlDbType.Int, 4));

                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // The loop walks Tables[0] by index and overwrites every declared parameter
                    // before each call, so no value from the previous row carries over. A column
                    // missing from the file makes the row indexer throw ArgumentException. That
                    // happens outside the try, so it ends the method with an exception instead of
                    // a logged error.
                    Komenda.Parameters["@IDKontrahenta"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["IDKontrahenta"]);
                    Komenda.Parameters["@Nazwa1"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Nazwa1"]);
                    Komenda.Parameters["@Nazwa2"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Nazwa2"]);
                    Komenda.Parameters["@Ulica"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Ulica"]);
                    Komenda.Parameters["@NumerDomu"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["NumerDomu"]);
                    Komenda.Parameters["@NumerMieszkania"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["NumerMieszkania"]);
                    Komenda.Parameters["@KodPocztowy"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["KodPocztowy"]);
                    Komenda.Parameters["@PanstwaID"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["PanstwaID"]);
                    Komenda.Parameters["@Kontakt"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Kontakt"]);
                    Komenda.Parameters["@NumerIdentyfikacyjny"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["NumerIdentyfikacyjny"]);
                    Komenda.Parameters["@CzyPlatnikPodatkuVAT"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["CzyPlatnikPodatkuVAT"]);
                    Komenda.Parameters["@CzyRolnikRyczaltowy"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["CzyRolnikRyczaltowy"]);
                    Komenda.Parameters["@NumerDokumentu"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["NumerDokumentu"]);
                    Komenda.Parameters["@cDataWydaniaDokumentu"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataWydaniaDokumentu"]);
                    Komenda.Parameters["@PowiazanyKapitalowo"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["PowiazanyKapitalowo"]);
                    Komenda.Parameters["@KontoKsiegowe"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["KontoKsiegowe"]);
                    Komenda.Parameters["@Telefon"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Telefon"]);
                    Komenda.Parameters["@Fax"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Fax"]);
                    Komenda.Parameters["@Miejscowosc"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Miejscowosc"]);
                    Komenda.Parameters["@Poczta"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Poczta"]);
                    Komenda.Parameters["@REGON"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["REGON"]);
                    Komenda.Parameters["@PoziomuCenowegoID"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["PoziomuCenowegoID"]);
                    Komenda.Parameters["@Skrot"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Skrot"]);
                    Komenda.Parameters["@cDataWprowadzenia"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataWprowadzenia"]);
                    Komenda.Parameters["@PracownikaID"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["PracownikaID"]);
                    Komenda.Parameters["@GrupyKontrahentowID"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["GrupyKontrahentowID"]);
                    Komenda.Parameters["@FormatPlikow"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["FormatPlikow"]);
                    Komenda.Parameters["@JezykaID"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["JezykaID"]);
                    Komenda.Parameters["@cDataModyfikacji"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataModyfikacji"]);
                    Komenda.Parameters["@PriorytetuPlatnosciID"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["PriorytetuPlatnosciID"]);
                    Komenda.Parameters["@AdresEMail"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["AdresEMail"]);
                    Komenda.Parameters["@CzyNipJednoznaczny"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyNipJednoznaczny"]);
                    Komenda.Parameters["@Dostawca"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["Dostawca"]);
                    Komenda.Parameters["@Odbiorca"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["Odbiorca"]);
                    Komenda.Parameters["@EuroNIP"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["EuroNIP"]);
                    Komenda.Parameters["@IndeksZewnetrzny"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["IndeksZewnetrzny"]);
                    Komenda.Parameters["@KontoBankowe"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["KontoBankowe"]);
                    Komenda.Parameters["@OrganWydajacyDowod"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["OrganWydajacyDowod"]);
                    // The outlet number comes from Form1.NumerLokalu rather than from the file.
                    // Every contractor row is therefore stored under the current value of that
                    // static field, whichever outlet produced the file.
                    Komenda.Parameters["@NrLokalu"].Value = Form1.NumerLokalu;
                    try
                    {
                        // Each row is its own call, and no transaction is set on Komenda. Rows
                        // sent before a failing row are not undone by this method, whether it then
                        // continues or returns false.
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        // The contractor code and tax number are appended so the failing row can
                        // be found in the source file. Both are read back from the parameters, so
                        // they show the converted values.
                        string el = "Procedura zwróciła błąd \n" + ex.ToString() +
                            "\n Parametry: @IDKontrahenta " + Komenda.Parameters["@IDKontrahenta"].Value.ToString() +
                            "@NIP " + Komenda.Parameters["@NumerIdentyfikacyjny"].Value.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        // With bWychodziGdyBlad off, the loop moves on to the next row, and one
                        // bad row costs only itself. With it on, the earlier rows stay written and
                        // the rest of the file is not sent.
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Sale lines: one ILinijkiDokumentowSprzedazy call per line, keyed by the shifted
            // document number together with Pozycja. The header rows for the same documents arrive
            // through the NAGLOWKIDOKUMENTOWSPRZEDAZY block.
            if (sTabela == "LINIJKIDOKUMENTOWSPRZEDAZY")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[ILinijkiDokumentowSprzedazy]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;

                Komenda.Parameters.Add(new SqlParameter("@DokumentuID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@Pozycja", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@TowaruID", System.Data.SqlDbType.Int, 4));
                // This SqlParameter overload sets direction, nullability, precision, scale, source
                // column, row version and value. Precision 19 with scale 2 allows up to 17 digits
                // before the decimal point and 2 after it, the shape used for most money amounts
                // in this file.
                Komenda.Parameters.Add(new SqlParameter("@CenaBrutto", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Jm", System.Data.SqlDbType.Char, 3));
                Komenda.Parameters.Add(new SqlParameter("@CzyRozchodowany", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@StawkiVatID", System.Data.SqlDbType.TinyInt, 1));
                // RabatProcentowy and the quantities use scale 3, and Koszt below uses scale 6.
                // Each amount keeps the scale of its own procedure parameter, so a parameter line
                // copied between blocks has to keep the right scale, not just the name.
                Komenda.Parameters.Add(new SqlParameter("@RabatProcentowy", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@CenaNominalna", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@NumerKasyDoRozchodu", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@Koszt", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 6, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@CzySprzedazZCena2", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@CzyModyfikowanaPozycja", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@CzyOpenFood", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@Posilek", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@KartyKlientaID", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@Kwota1", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Kwota2", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@FormaPlatnosci1", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@FormaPlatnosci2", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@Obslugujacy", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@StanowiskoPracy", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@Zawartosc", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@CzyBrakCeny", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@WartoscPozycjiBrutto", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@CzyPozycjaKorygowana", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@Ilosc", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Kontrahent", System.Data.SqlDbType.Char, 6));
                Komenda.Parameters.Add(new SqlParameter("@SymbolDokumentu", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@CzyZafiskalizowany", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@Opis", System.Data.SqlDbType.VarChar, 100));


                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // Record IDs are made unique across outlets by adding Przesuniecie *
                    // NumerLokalu. For example, with Przesuniecie = 10000000000 and NumerLokalu = 3, a
                    // local DokumentuID of 42 becomes 30000000042. Every table that refers to the same
                    // document must apply the same shift, or the links break.
                    Komenda.Parameters["@DokumentuID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuID"]) + Przesuniecie * NumerLokalu;
                    // Pozycja, the line number within the document, is not shifted. It only has to
                    // be unique inside one shifted DokumentuID.
                    Komenda.Parameters["@Pozycja"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["Pozycja"]);
                    Komenda.Parameters["@TowaruID"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["TowaruID"]);
                    Komenda.Parameters["@CenaBrutto"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["CenaBrutto"]);
                    Komenda.Parameters["@Jm"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Jm"]);
                    // CzyRozchodowany is set to 1 for every line, whatever the file holds; the
                    // file's own column for it is never read.
                    Komenda.Parameters["@CzyRozchodowany"].Value = 1;
                    Komenda.Parameters["@StawkiVatID"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["StawkiVatID"]);
                    Komenda.Parameters["@RabatProcentowy"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["RabatProcentowy"]);
                    Komenda.Parameters["@CenaNominalna"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["CenaNominalna"]);
                    Komenda.Parameters["@NumerKasyDoRozchodu"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["NumerKasyDoRozchodu"]);
                    Komenda.Parameters["@Koszt"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Koszt"]);
                    Komenda.Parameters["@CzySprzedazZCena2"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzySprzedazZCena2"]);
                    Komenda.Parameters["@CzyModyfikowanaPozycja"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyModyfikowanaPozycja"]);
                    Komenda.Parameters["@CzyOpenFood"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyOpenFood"]);
                    Komenda.Parameters["@Posilek"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["Posilek"]);
                    Komenda.Parameters["@KartyKlientaID"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["KartyKlientaID"]);
                    Komenda.Parameters["@Kwota1"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Kwota1"]);
                    Komenda.Parameters["@Kwota2"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Kwota2"]);
                    Komenda.Parameters["@FormaPlatnosci1"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["FormaPlatnosci1"]);
                    Komenda.Parameters["@FormaPlatnosci2"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["FormaPlatnosci2"]);
                    Komenda.Parameters["@Obslugujacy"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["Obslugujacy"]);
                    Komenda.Parameters["@StanowiskoPracy"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["StanowiskoPracy"]);
                    Komenda.Parameters["@Zawartosc"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Zawartosc"]);
                    Komenda.Parameters["@CzyBrakCeny"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyBrakCeny"]);
                    Komenda.Parameters["@WartoscPozycjiBrutto"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["WartoscPozycjiBrutto"]);
                    Komenda.Parameters["@CzyPozycjaKorygowana"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["CzyPozycjaKorygowana"]);
                    Komenda.Parameters["@Ilosc"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Ilosc"]);
                    Komenda.Parameters["@Kontrahent"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Kontrahent"]);
                    Komenda.Parameters["@SymbolDokumentu"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["SymbolDokumentu"]);
                    Komenda.Parameters["@CzyZafiskalizowany"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyZafiskalizowany"]);
                    // The procedure parameter is @Opis, but the source column is OpisPozycji. This
                    // is one of several places where the parameter name and the column name
                    // differ.
                    Komenda.Parameters["@Opis"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["OpisPozycji"]);
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        // The shifted document ID and the product ID go into the log so a failing
                        // line can be matched to its header in the database and in the source
                        // file.
                        string el = "Procedura zwróciła błąd \n" + ex.ToString() +
                       "\n Parametry: @DokumentuID " + Komenda.Parameters["@DokumentuID"].Value.ToString() +
                       "@TowaruID " + Komenda.Parameters["@TowaruID"].Value.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Modifiers of sale lines. Each row points at a line through the shifted DokumentuID
            // and PozycjiID and records the quantity Ile and the items CoWyjeto and CoWlozono as
            // plain integers.
            if (sTabela == "LINIJKIDOKUMENTOWSPRZEDAZYMODYFIKATORY")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[ILinijkiDokumentowSprzedazyModyfikatory]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;

                Komenda.Parameters.Add(new SqlParameter("@DokumentuID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@PozycjiID", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@CoWyjeto", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@CoWlozono", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@Ile", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@CzyKorygowana", System.Data.SqlDbType.TinyInt, 1));


                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // The sale lines were stored with this same shifted value, so the modifiers
                    // attach to them only when both files were imported with the same Przesuniecie
                    // and NumerLokalu.
                    Komenda.Parameters["@DokumentuID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuID"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@PozycjiID"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["PozycjiID"]);
                    Komenda.Parameters["@CoWyjeto"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["CoWyjeto"]);
                    Komenda.Parameters["@CoWlozono"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["CoWlozono"]);
                    Komenda.Parameters["@Ile"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Ile"]);
                    Komenda.Parameters["@CzyKorygowana"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["CzyKorygowana"]);
                   
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura zwróciła błąd \n" + ex.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Set rows (Zestawy) for sale lines. The NAGLOWKIDOKUMENTOWSPRZEDAZY block deletes
            // rows of this table for the outlet from the first header's date onward. If this file
            // is imported before the headers of the same export, rows it stores for documents
            // already in the database may be deleted again.
            if (sTabela == "LINIJKIDOKUMENTOWSPRZEDAZYZESTAWY")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[ILinijkiDokumentowSprzedazyZestawy]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;

                Komenda.Parameters.Add(new SqlParameter("@DokumentuID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@Pozycja", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@TowaruZestawuID", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@IloscZestawu", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@CenaZestawu", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@KosztZestawu", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));                

                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // Only the document key is shifted. Pozycja and TowaruZestawuID are sent as
                    // the file has them.
                    Komenda.Parameters["@DokumentuID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuID"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@Pozycja"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["Pozycja"]);
                    Komenda.Parameters["@TowaruZestawuID"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["TowaruZestawuID"]);
                    Komenda.Parameters["@IloscZestawu"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["IloscZestawu"]);
                    Komenda.Parameters["@CenaZestawu"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["CenaZestawu"]);
                    Komenda.Parameters["@KosztZestawu"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["KosztZestawu"]);
                   
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura zwróciła błąd \n" + ex.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Links between sale lines and set rows, identified by the shifted document key,
            // PozycjaLDS and PozycjaLDSZestawy. The sales-header import deletes rows of this table
            // too, so the same import order applies as for the set rows.
            if (sTabela == "LINIJKIDOKUMENTOWSPRZEDAZYZESTAWYPOWIAZANIA")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[ILinijkiDokumentowSprzedazyZestawyPowiazania]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;

                Komenda.Parameters.Add(new SqlParameter("@DokumentuID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@PozycjaLDS", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@CzyPozycjaKorygowana", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@PozycjaLDSZestawy", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@Ilosc", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));                

                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // Shifted like the sale lines and set rows, so the link matches both only when
                    // all three files come from the same outlet import.
                    Komenda.Parameters["@DokumentuID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuID"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@PozycjaLDS"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["PozycjaLDS"]);
                    Komenda.Parameters["@CzyPozycjaKorygowana"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["CzyPozycjaKorygowana"]);
                    Komenda.Parameters["@PozycjaLDSZestawy"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["PozycjaLDSZestawy"]);
                    Komenda.Parameters["@Ilosc"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Ilosc"]);
                   
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura zwróciła błąd \n" + ex.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Open-food details of sale lines: a component number Skladnik and its quantity,
            // attached to a line through the shifted DokumentuID and Pozycja.
            if (sTabela == "LINIJKIDOKUMENTOWSPRZEDAZYOPENFOOD")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[ILinijkiDokumentowSprzedazyOpenFood]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;


                Komenda.Parameters.Add(new SqlParameter("@DokumentuID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@Pozycja", System.Data.SqlDbType.SmallInt, 2));
                // @Nazwa is declared only three characters wide, unlike the 50-character @Nazwa of
                // the OPENFOOD block further down.
                Komenda.Parameters.Add(new SqlParameter("@Nazwa", System.Data.SqlDbType.VarChar, 3));
                Komenda.Parameters.Add(new SqlParameter("@Skladnik", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@Ilosc", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@CzyKorygowana", System.Data.SqlDbType.TinyInt, 1));


                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // Shifted as in every other block that refers to a sales document, so these
                    // rows match the lines stored by ILinijkiDokumentowSprzedazy.
                    Komenda.Parameters["@DokumentuID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuID"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@Pozycja"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["Pozycja"]);
                    Komenda.Parameters["@Nazwa"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Nazwa"]);
                    Komenda.Parameters["@Skladnik"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["Skladnik"]);
                    Komenda.Parameters["@Ilosc"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Ilosc"]);
                    Komenda.Parameters["@CzyKorygowana"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["CzyKorygowana"]);

                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura zwróciła błąd \n" + ex.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Per-document summary: counts and values of voids before and after ordering, returns,
            // surcharges, discounts and tips, each count a SmallInt paired with a two-decimal
            // value.
            if (sTabela == "NAGLOWKIDOKUMENTOWSPRZEDAZYINFO")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[INaglowkiDokumentowSprzedazyInfo]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;


                Komenda.Parameters.Add(new SqlParameter("@DokumentuID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@PracownikaID", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@IloscStornPoZamowieniu", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@WartoscStornPoZamowieniu", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@IloscZwrotow", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@WartoscZwrotow", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@IloscNarzutow", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@WartoscNarzutow", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@IloscRabatow", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@WartoscRabatow", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@NumerKlucza", System.Data.SqlDbType.Int, 1));
                Komenda.Parameters.Add(new SqlParameter("@IloscNapiwkow", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@WartoscNapiwkow", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@IloscStornPrzedZamowieniem", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@WartoscStornPrzedZamowieniem", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));

                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // Only the document key is shifted. PracownikaID, the counts and the amounts
                    // go to the procedure unchanged.
                    Komenda.Parameters["@DokumentuID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuID"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@PracownikaID"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["PracownikaID"]);
                    Komenda.Parameters["@IloscStornPoZamowieniu"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["IloscStornPoZamowieniu"]);
                    Komenda.Parameters["@WartoscStornPoZamowieniu"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["WartoscStornPoZamowieniu"]);
                    Komenda.Parameters["@IloscZwrotow"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["IloscZwrotow"]);
                    Komenda.Parameters["@WartoscZwrotow"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["WartoscZwrotow"]);
                    Komenda.Parameters["@IloscNarzutow"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["IloscNarzutow"]);
                    Komenda.Parameters["@WartoscNarzutow"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["WartoscNarzutow"]);
                    Komenda.Parameters["@IloscRabatow"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["IloscRabatow"]);
                    Komenda.Parameters["@WartoscRabatow"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["WartoscRabatow"]);
                    Komenda.Parameters["@NumerKlucza"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["NumerKlucza"]);
                    Komenda.Parameters["@IloscNapiwkow"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["IloscNapiwkow"]);
                    Komenda.Parameters["@WartoscNapiwkow"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["WartoscNapiwkow"]);
                    Komenda.Parameters["@IloscStornPrzedZamowieniem"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["IloscStornPrzedZamowieniem"]);
                    Komenda.Parameters["@WartoscStornPrzedZamowieniem"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["WartoscStornPrzedZamowieniem"]);
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura zwróciła błąd \n" + ex.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Turnover per document, employee, workstation and payment form, with currency and
            // rate. CzyObrotSprzedazy is a TinyInt, not a Bit, and goes through KonwTin.
            if (sTabela == "NAGLOWKIDOKUMENTOWSPRZEDAZYOBROTY")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[INaglowkiDokumentowSprzedazyObroty]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;


                Komenda.Parameters.Add(new SqlParameter("@DokumentuID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@PracownikaID", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@stanowisko", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@FormyPlatnosciID", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@Obrot", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@IloscRachunkow", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@WalutyID", System.Data.SqlDbType.TinyInt, 1));
                // The exchange rate keeps six decimals; the turnover amount above keeps two.
                Komenda.Parameters.Add(new SqlParameter("@Kurs", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 6, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@CzyObrotSprzedazy", System.Data.SqlDbType.TinyInt, 1));


                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // The shift ties each turnover row to its header, just as for the sale lines.
                    Komenda.Parameters["@DokumentuID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuID"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@PracownikaID"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["PracownikaID"]);
                    Komenda.Parameters["@stanowisko"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["stanowisko"]);
                    Komenda.Parameters["@FormyPlatnosciID"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["FormyPlatnosciID"]);
                    Komenda.Parameters["@Obrot"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Obrot"]);
                    Komenda.Parameters["@IloscRachunkow"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["IloscRachunkow"]);
                    Komenda.Parameters["@WalutyID"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["WalutyID"]);
                    Komenda.Parameters["@Kurs"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Kurs"]);
                    Komenda.Parameters["@CzyObrotSprzedazy"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["CzyObrotSprzedazy"]);
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura zwróciła błąd \n" + ex.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Commission data per document and employee: nine turnover amounts Obrot1 to Obrot9,
            // nine matching N amounts, a points value and a flag for whether the employee worked.
            if (sTabela == "NAGLOWKIDOKUMENTOWSPRZEDAZYPROWIZJE")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[INaglowkiDokumentowSprzedazyProwizje]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;


                Komenda.Parameters.Add(new SqlParameter("@DokumentuID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@PracownikaID", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@Stanowisko", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@Obrot1", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Obrot2", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Obrot3", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Obrot4", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Obrot5", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Obrot6", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Obrot7", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Obrot8", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Obrot9", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                // Punkty keeps four decimals, unlike the two-decimal turnover amounts around it.
                Komenda.Parameters.Add(new SqlParameter("@Punkty", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 4, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@CzyPracowal", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@Obrot1N", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Obrot2N", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Obrot3N", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Obrot4N", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Obrot5N", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Obrot6N", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Obrot7N", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Obrot8N", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Obrot9N", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));

                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // As in the other sales tables, only DokumentuID is shifted; the employee and
                    // workstation numbers are sent as read.
                    Komenda.Parameters["@DokumentuID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuID"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@PracownikaID"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["PracownikaID"]);
                    Komenda.Parameters["@Stanowisko"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["Stanowisko"]);
                    Komenda.Parameters["@Obrot1"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Obrot1"]);
                    Komenda.Parameters["@Obrot2"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Obrot2"]);
                    Komenda.Parameters["@Obrot3"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Obrot3"]);
                    Komenda.Parameters["@Obrot4"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Obrot4"]);
                    Komenda.Parameters["@Obrot5"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Obrot5"]);
                    Komenda.Parameters["@Obrot6"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Obrot6"]);
                    Komenda.Parameters["@Obrot7"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Obrot7"]);
                    Komenda.Parameters["@Obrot8"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Obrot8"]);
                    Komenda.Parameters["@Obrot9"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Obrot9"]);
                    Komenda.Parameters["@Punkty"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Punkty"]);
                    Komenda.Parameters["@CzyPracowal"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyPracowal"]);
                    Komenda.Parameters["@Obrot1N"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Obrot1N"]);
                    Komenda.Parameters["@Obrot2N"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Obrot2N"]);
                    Komenda.Parameters["@Obrot3N"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Obrot3N"]);
                    Komenda.Parameters["@Obrot4N"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Obrot4N"]);
                    Komenda.Parameters["@Obrot5N"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Obrot5N"]);
                    Komenda.Parameters["@Obrot6N"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Obrot6N"]);
                    Komenda.Parameters["@Obrot7N"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Obrot7N"]);
                    Komenda.Parameters["@Obrot8N"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Obrot8N"]);
                    Komenda.Parameters["@Obrot9N"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Obrot9N"]);
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura zwróciła błąd \n" + ex.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Quantities per document and PLU, stored with INierozchodowane. The document key is
            // the only value shifted.
            if (sTabela == "NIEROZCHODOWANE")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[INierozchodowane]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;


                Komenda.Parameters.Add(new SqlParameter("@DokumentuID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@PLU", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@Ilosc", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));


                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // The same document shift as the sales tables is applied, so these rows line
                    // up with the sales documents of that outlet.
                    Komenda.Parameters["@DokumentuID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuID"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@PLU"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["PLU"]);
                    Komenda.Parameters["@Ilosc"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Ilosc"]);
                    
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura zwróciła błąd \n" + ex.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Stocktaking headers. The key column here is IDDokumentu rather than DokumentuID, and
            // it gets the same shift that the LINIJKISPISOWZNATURY block applies to its
            // DokumentuID.
            if (sTabela == "NAGLOWKISPISOWZNATURY")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[INaglowkiSpisowZNatury]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;



                Komenda.Parameters.Add(new SqlParameter("@IDDokumentu", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@Opis", System.Data.SqlDbType.VarChar, 500));
                Komenda.Parameters.Add(new SqlParameter("@OdNumeruTowaru", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@DoNumeruTowaru", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@CzyRozliczono", System.Data.SqlDbType.Bit, 1));
                // The stocktaking dates are declared ten characters wide, compared with sixteen
                // for most date texts elsewhere in this file.
                Komenda.Parameters.Add(new SqlParameter("@DataSpisuC", System.Data.SqlDbType.Char, 10));
                Komenda.Parameters.Add(new SqlParameter("@PracownikaID", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@DokumentuMagazynowegoID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@MagazynuID", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@CzyWyslanoDoCentrali", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@DataWysylkiC", System.Data.SqlDbType.Char, 10));
                Komenda.Parameters.Add(new SqlParameter("@DataRozliczeniaC", System.Data.SqlDbType.Char, 10));
                Komenda.Parameters.Add(new SqlParameter("@DataZalozeniaArkuszyC", System.Data.SqlDbType.Char, 10));
                Komenda.Parameters.Add(new SqlParameter("@PorzadekWydruku", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@ZawartoscArkuszy", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@DokumentuRWID", System.Data.SqlDbType.BigInt, 8));


                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // Shifted so that the stocktaking lines, stored with the same sum, point at
                    // this header.
                    Komenda.Parameters["@IDDokumentu"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["IDDokumentu"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@Opis"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Opis"]);
                    Komenda.Parameters["@OdNumeruTowaru"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["OdNumeruTowaru"]);
                    Komenda.Parameters["@DoNumeruTowaru"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["DoNumeruTowaru"]);
                    Komenda.Parameters["@CzyRozliczono"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyRozliczono"]);
                    Komenda.Parameters["@DataSpisuC"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataSpisu"]);
                    Komenda.Parameters["@PracownikaID"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["PracownikaID"]);
                    // A warehouse document reference is shifted only when positive; zero or a
                    // negative value is sent as 0. With example values Przesuniecie = 1000 and
                    // NumerLokalu = 2: 15 becomes 2015, and 0 or -4 becomes 0. KonwBig is called
                    // twice on the same column, once for the test and once for the value.
                    Komenda.Parameters["@DokumentuMagazynowegoID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuMagazynowegoID"]) > 0 ? KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuMagazynowegoID"]) + Przesuniecie * NumerLokalu : 0;
                    Komenda.Parameters["@MagazynuID"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["MagazynuID"]);
                    Komenda.Parameters["@CzyWyslanoDoCentrali"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["CzyWyslanoDoCentrali"]);
                    Komenda.Parameters["@DataWysylkiC"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataWysylki"]);
                    Komenda.Parameters["@DataRozliczeniaC"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataRozliczenia"]);
                    Komenda.Parameters["@DataZalozeniaArkuszyC"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataZalozeniaArkuszy"]);
                    Komenda.Parameters["@PorzadekWydruku"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["PorzadekWydruku"]);
                    Komenda.Parameters["@ZawartoscArkuszy"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["ZawartoscArkuszy"]);
                    Komenda.Parameters["@DokumentuRWID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuRWID"]) + Przesuniecie * NumerLokalu;
                    
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura zwróciła błąd \n" + ex.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Stocktaking lines: one per product within a stocktaking document, with quantity,
            // stock, content and values before and after the count.
            if (sTabela == "LINIJKISPISOWZNATURY")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[ILinijkiSpisowZNatury]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;



                Komenda.Parameters.Add(new SqlParameter("@DokumentuID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@TowaruID", System.Data.SqlDbType.Int, 4));
                // The quantity, stock and content use scale 6 here, while the values before and
                // after the count use scale 2.
                Komenda.Parameters.Add(new SqlParameter("@Ilosc", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 6, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Stan", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 6, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Zawartosc", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 6, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@cDataModyfikacji", System.Data.SqlDbType.Char, 10));
                Komenda.Parameters.Add(new SqlParameter("@WartoscStanuPrzedSpisem", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@JM", System.Data.SqlDbType.Char, 3));
                Komenda.Parameters.Add(new SqlParameter("@JM_zaw", System.Data.SqlDbType.Char, 3));
                Komenda.Parameters.Add(new SqlParameter("@Pozycja", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@WartoscStanuPoSpisie", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@IloscUsunietychNierozchodowanych", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 6, "", System.Data.DataRowVersion.Current, null));


                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // The same sum as the header's IDDokumentu, so each line finds its header.
                    Komenda.Parameters["@DokumentuID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuID"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@TowaruID"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["TowaruID"]);
                    Komenda.Parameters["@Ilosc"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Ilosc"]);
                    Komenda.Parameters["@Stan"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Stan"]);
                    Komenda.Parameters["@Zawartosc"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Zawartosc"]);
                    Komenda.Parameters["@cDataModyfikacji"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataModyfikacji"]);
                    Komenda.Parameters["@WartoscStanuPrzedSpisem"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["WartoscStanuPrzedSpisem"]);
                    Komenda.Parameters["@JM"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["JM"]);
                    Komenda.Parameters["@JM_zaw"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["JM_zaw"]);
                    Komenda.Parameters["@Pozycja"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["Pozycja"]);
                    Komenda.Parameters["@WartoscStanuPoSpisie"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["WartoscStanuPoSpisie"]);
                    Komenda.Parameters["@IloscUsunietychNierozchodowanych"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["IloscUsunietychNierozchodowanych"]);
                  
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        // The shifted document ID and the product ID are appended to the error
                        // text to pinpoint the failing line.
                        string el = "Procedura zwróciła błąd \n" + ex.ToString()+"@DokumentuID "+
                        Komenda.Parameters["@DokumentuID"].Value.ToString()+"@TowaruID "+
                        Komenda.Parameters["@TowaruID"].Value;
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Incoming invoices: one header per IDFaktury with contractor, date texts and numbers.
            // The VAT lines and the links to documents come through the FAKTURYDOWZLINIJKI and
            // FAKTURYDOWZPOWIAZANIA blocks.
            if (sTabela == "FAKTURYDOWZ")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[IFakturyDoWz]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;
                
                
                
                // IDFaktury is a BigInt key shifted into the outlet range, while KontrahentaID is
                // a six-character code and is not shifted.
                Komenda.Parameters.Add(new SqlParameter("@IDFaktury", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@KontrahentaID", System.Data.SqlDbType.Char, 6));
                Komenda.Parameters.Add(new SqlParameter("@cDataWystawienia", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@cDataWplywu", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@cDataRozliczenia", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@Opis", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@NumerFaktury", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@NumerKorekty", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@cDataKorekty ", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@cDataWplywuKorekty", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@NumerEwidencyjny", System.Data.SqlDbType.Int, 4));


                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // The invoice key is shifted unconditionally, including a zero value.
                    Komenda.Parameters["@IDFaktury"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["IDFaktury"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@KontrahentaID"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["KontrahentaID"]);
                    Komenda.Parameters["@cDataWystawienia"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataWystawienia"]);
                    Komenda.Parameters["@cDataWplywu"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataWplywu"]);
                    Komenda.Parameters["@cDataRozliczenia"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataRozliczenia"]);
                    Komenda.Parameters["@Opis"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Opis"]);
                    Komenda.Parameters["@NumerFaktury"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["NumerFaktury"]);
                    Komenda.Parameters["@NumerKorekty"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["NumerKorekty"]);
                    Komenda.Parameters["@cDataKorekty "].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataKorekty"]);
                    Komenda.Parameters["@cDataWplywuKorekty"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataWplywuKorekty"]);
                    Komenda.Parameters["@NumerEwidencyjny"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["NumerEwidencyjny"]);

                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura zwróciła błąd \n" + ex.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // VAT breakdown lines of incoming invoices: net amount, VAT and gross per VAT-rate ID.
            if (sTabela == "FAKTURYDOWZLINIJKI")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[IFakturyDoWzLinijki]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;


                Komenda.Parameters.Add(new SqlParameter("@FakturyID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@StawkiVatID", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@Kwota", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@VAT", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Brutto", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                
                
                
                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // Shifted the same way as IDFaktury in the FAKTURYDOWZ block, which is what
                    // ties each VAT line to its invoice.
                    Komenda.Parameters["@FakturyID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["FakturyID"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@StawkiVatID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["StawkiVatID"]);
                    Komenda.Parameters["@Kwota"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Kwota"]);
                    Komenda.Parameters["@VAT"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["VAT"]);
                    Komenda.Parameters["@Brutto"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Brutto"]);

                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura zwróciła błąd \n" + ex.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Links between incoming invoices and documents, stored with IFakturyDoWzPowiazania.
            if (sTabela == "FAKTURYDOWZPOWIAZANIA")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[IFakturyDoWzPowiazania]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;


                Komenda.Parameters.Add(new SqlParameter("@FakturyID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@DokumentuID", System.Data.SqlDbType.BigInt, 8));
                
                
                
                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // Both ends of the link are shifted by the same sum, so invoice and document
                    // must belong to the same outlet import for the link to resolve.
                    Komenda.Parameters["@FakturyID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["FakturyID"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@DokumentuID"].Value =  KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuID"]) + Przesuniecie * NumerLokalu;
                 

                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura zwróciła błąd \n" + ex.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }

            // Cash and bank documents: date, number, amount, payment form, employee, currency,
            // document kind, cards, statement number, contractor, cash desk, operation kind and
            // year.
            if (sTabela == "DOKUMENTYKASOWOBANKOWE")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[IDokumentyKasowoBankowe]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;



                Komenda.Parameters.Add(new SqlParameter("@IDDokumentu", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@cDataDokumentu", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@NumerDokumentu", System.Data.SqlDbType.Int, 4));
                // The amount keeps four decimals here, more than the two used for most amounts.
                Komenda.Parameters.Add(new SqlParameter("@Kwota", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 4, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@FormyPlatnosciID", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@opis", System.Data.SqlDbType.VarChar, 250));
                Komenda.Parameters.Add(new SqlParameter("@PracownikaID", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@WalutyID", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@RodzajDokumentu", System.Data.SqlDbType.Char, 5));
                Komenda.Parameters.Add(new SqlParameter("@KartaBezgotowkowa", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@KartaKlienta", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@NumerWyciaguBankowego", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@KasaBank", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@KontrahentaID", System.Data.SqlDbType.Char, 6));
                Komenda.Parameters.Add(new SqlParameter("@CzlowiekaID", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@KasyID", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@RodzajuOperacjiID", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@Rok", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@CzyZaliczkaNaImpreze", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@cDataImprezy", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@KasaImprezy", System.Data.SqlDbType.SmallInt, 2));

                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // The document key is shifted, while KasyID, RodzajuOperacjiID and Rok are
                    // sent as read.
                    Komenda.Parameters["@IDDokumentu"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["IDDokumentu"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@cDataDokumentu"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataDokumentu"]);
                    Komenda.Parameters["@NumerDokumentu"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["NumerDokumentu"]);
                    Komenda.Parameters["@Kwota"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Kwota"]);
                    Komenda.Parameters["@FormyPlatnosciID"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["FormyPlatnosciID"]);
                    Komenda.Parameters["@opis"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["opis"]);
                    Komenda.Parameters["@PracownikaID"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["PracownikaID"]);
                    Komenda.Parameters["@WalutyID"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["WalutyID"]);
                    Komenda.Parameters["@RodzajDokumentu"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["RodzajDokumentu"]);
                    Komenda.Parameters["@KartaBezgotowkowa"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["KartaBezgotowkowa"]);
                    Komenda.Parameters["@KartaKlienta"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["KartaKlienta"]);
                    Komenda.Parameters["@NumerWyciaguBankowego"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["NumerWyciaguBankowego"]);
                    Komenda.Parameters["@KasaBank"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["KasaBank"]);
                    Komenda.Parameters["@KontrahentaID"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["KontrahentaID"]);
                    Komenda.Parameters["@CzlowiekaID"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["CzlowiekaID"]);
                    Komenda.Parameters["@KasyID"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["KasyID"]);
                    Komenda.Parameters["@RodzajuOperacjiID"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["RodzajuOperacjiID"]);
                    Komenda.Parameters["@Rok"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["Rok"]);
                    Komenda.Parameters["@CzyZaliczkaNaImpreze"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyZaliczkaNaImpreze"]);
                    Komenda.Parameters["@cDataImprezy"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataImprezy"]);
                    Komenda.Parameters["@KasaImprezy"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["KasaImprezy"]);
                  
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura zwróciła błąd \n" + ex.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Links between cash documents and delivery (warehouse) documents, each with an
            // amount.
            if (sTabela == "POWIAZANIEKASADOSTAWY")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[IPowiazaniaKasaDostawy]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;



                // The warehouse-document parameter is spelled DokumentumagazynowegoID here and
                // must match the procedure parameter and the file column exactly as written.
                Komenda.Parameters.Add(new SqlParameter("@DokumentuKasowegoID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@DokumentumagazynowegoID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@Kwota", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 4, "", System.Data.DataRowVersion.Current, null));
              


                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // Both keys get the outlet shift, so the link resolves only against documents
                    // imported from the same outlet.
                    Komenda.Parameters["@DokumentuKasowegoID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuKasowegoID"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@DokumentumagazynowegoID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentumagazynowegoID"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@Kwota"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Kwota"]);
                   
                  
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura zwróciła błąd \n" + ex.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Links between cash documents and sales documents, each with an amount.
            if (sTabela == "POWIAZANIEKASASPRZEDAZ")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[IPowiazaniaKasaSprzedaz]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;



                Komenda.Parameters.Add(new SqlParameter("@DokumentuKasowegoID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@DokumentuSprzedazyID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@Kwota", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 4, "", System.Data.DataRowVersion.Current, null));


                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // Both keys are shifted, matching the cash-document key of
                    // DOKUMENTYKASOWOBANKOWE and the header key of NAGLOWKIDOKUMENTOWSPRZEDAZY.
                    Komenda.Parameters["@DokumentuKasowegoID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuKasowegoID"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@DokumentuSprzedazyID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuSprzedazyID"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@Kwota"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Kwota"]);
                   
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura zwróciła błąd \n" + ex.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Cash-register result records with many short fields: date texts, cash desk numbers,
            // operation type, amounts, PLU, prices, payment forms, room, client card and set data.
            if (sTabela == "WYNIKKASA")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[IWynikKasa]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;



                Komenda.Parameters.Add(new SqlParameter("@cDataZapisu", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@Kasa", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@KasaBon", System.Data.SqlDbType.SmallInt, 2));
                // Typop is a single character, so only one character of the operation type is kept
                // in the declared size.
                Komenda.Parameters.Add(new SqlParameter("@Typop", System.Data.SqlDbType.Char, 1));
                Komenda.Parameters.Add(new SqlParameter("@Kwota", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Opis", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@Kto", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@Ktost", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@KtoAuto", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@Storno", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@PLU", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@Ilosc", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Cena", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Cena1", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@ctermin", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@fp1", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@fp2", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@pl1", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@pl2", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Stanow", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@Zamow", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@Pokoj", System.Data.SqlDbType.Char, 10));
                Komenda.Parameters.Add(new SqlParameter("@cDataCzas", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@Kontrol", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@VAT", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@Karta_kl", System.Data.SqlDbType.VarChar, 20));
                Komenda.Parameters.Add(new SqlParameter("@Klient", System.Data.SqlDbType.VarChar, 17));
                Komenda.Parameters.Add(new SqlParameter("@Wynos", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@Typrach", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@Kodkl", System.Data.SqlDbType.Char, 6));
                Komenda.Parameters.Add(new SqlParameter("@Pobrany", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@Rekord", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@zestaw", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@IlZestaw", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@ceZestaw", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@CzyPierwszy", System.Data.SqlDbType.Bit, 1));



                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // The loop maps file columns to parameters with renames: DataZapisu to
                    // @cDataZapisu, termin to @ctermin, DataCzas to @cDataCzas, and the set
                    // columns further down.
                    Komenda.Parameters["@cDataZapisu"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataZapisu"]);
                    Komenda.Parameters["@Kasa"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["Kasa"]);
                    Komenda.Parameters["@KasaBon"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["KasaBon"]);
                    Komenda.Parameters["@Typop"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Typop"]);
                    Komenda.Parameters["@Kwota"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Kwota"]);
                    Komenda.Parameters["@Opis"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Opis"]);
                    Komenda.Parameters["@Kto"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["Kto"]);
                    Komenda.Parameters["@Ktost"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["Ktost"]);
                    Komenda.Parameters["@KtoAuto"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["KtoAuto"]);
                    Komenda.Parameters["@Storno"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["Storno"]);
                    Komenda.Parameters["@PLU"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["PLU"]);
                    Komenda.Parameters["@Ilosc"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Ilosc"]);
                    Komenda.Parameters["@Cena"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Cena"]);
                    Komenda.Parameters["@Cena1"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Cena1"]);
                    Komenda.Parameters["@ctermin"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["termin"]);
                    Komenda.Parameters["@fp1"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["fp1"]);
                    Komenda.Parameters["@fp2"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["fp2"]);
                    Komenda.Parameters["@pl1"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["pl1"]);
                    Komenda.Parameters["@pl2"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["pl2"]);
                    Komenda.Parameters["@Stanow"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["Stanow"]);
                    Komenda.Parameters["@Zamow"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["Zamow"]);
                    Komenda.Parameters["@Pokoj"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Pokoj"]);
                    Komenda.Parameters["@cDataCzas"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataCzas"]);
                    Komenda.Parameters["@Kontrol"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["Kontrol"]);
                    Komenda.Parameters["@VAT"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["VAT"]);
                    Komenda.Parameters["@Karta_kl"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Karta_kl"]);
                    Komenda.Parameters["@Klient"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Klient"]);
                    Komenda.Parameters["@Wynos"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["Wynos"]);
                    Komenda.Parameters["@Typrach"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["Typrach"]);
                    Komenda.Parameters["@Kodkl"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Kodkl"]);
                    Komenda.Parameters["@Pobrany"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["Pobrany"]);
                    // Only Rekord is shifted in this block, which places the record number in the
                    // outlet range like a document key.
                    Komenda.Parameters["@Rekord"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["Rekord"]) + Przesuniecie * NumerLokalu;
                    // The column names differ from the parameter names: Zestaw, IloscZestaw and
                    // CenaZestaw feed @zestaw, @IlZestaw and @ceZestaw.
                    Komenda.Parameters["@zestaw"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["Zestaw"]);
                    Komenda.Parameters["@IlZestaw"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["IloscZestaw"]);
                    Komenda.Parameters["@ceZestaw"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["CenaZestaw"]);
                    Komenda.Parameters["@CzyPierwszy"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyPierwszy"]);
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura zwróciła błąd \n" + ex.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Open-food definitions: six triples of Co, Czym and Ilo, a name, and a record number.
            if (sTabela == "OPENFOOD")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[IopenFood]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;



                // The six triples are declared by hand, one parameter each, with mixed case such
                // as @co4 and @ILo5. Each name has to match the procedure parameter and the file
                // column in the loop.
                Komenda.Parameters.Add(new SqlParameter("@Co1", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@Czym1", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@Ilo1", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Co2", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@Czym2", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@Ilo2", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Co3", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@Czym3", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@Ilo3", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@co4", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@Czym4", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@Ilo4", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Co5", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@Czym5", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@ILo5", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Co6", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@Czym6", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@Ilo6", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Nazwa", System.Data.SqlDbType.VarChar, 50));
                Komenda.Parameters.Add(new SqlParameter("@Rekord", System.Data.SqlDbType.BigInt, 8));

                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    Komenda.Parameters["@Co1"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["Co1"]);
                    Komenda.Parameters["@Czym1"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["Czym1"]);
                    Komenda.Parameters["@Ilo1"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Ilo1"]);
                    Komenda.Parameters["@Co2"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["Co2"]);
                    Komenda.Parameters["@Czym2"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["Czym2"]);
                    Komenda.Parameters["@Ilo2"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Ilo2"]);
                    Komenda.Parameters["@Co3"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["Co3"]);
                    Komenda.Parameters["@Czym3"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["Czym3"]);
                    Komenda.Parameters["@Ilo3"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Ilo3"]);
                    Komenda.Parameters["@co4"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["co4"]);
                    Komenda.Parameters["@Czym4"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["Czym4"]);
                    Komenda.Parameters["@Ilo4"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Ilo4"]);
                    Komenda.Parameters["@Co5"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["Co5"]);
                    Komenda.Parameters["@Czym5"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["Czym5"]);
                    Komenda.Parameters["@ILo5"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["ILo5"]);
                    Komenda.Parameters["@Co6"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["Co6"]);
                    Komenda.Parameters["@Czym6"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["Czym6"]);
                    Komenda.Parameters["@Ilo6"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Ilo6"]);
                    Komenda.Parameters["@Nazwa"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Nazwa"]);
                    // Rekord gets the outlet shift, as in WYNIKKASA.
                    Komenda.Parameters["@Rekord"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["Rekord"]) + Przesuniecie * NumerLokalu;
                 
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura zwróciła błąd \n" + ex.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Sales headers: a cleanup of set data from the first row's date, then two insert
            // passes, first the ordinary documents and then the corrections.
            if (sTabela == "NAGLOWKIDOKUMENTOWSPRZEDAZY")
            {
                // The cleanup needs a date from row 0, so it runs only when the file has at least
                // one row. An empty file skips straight to the insert command, whose loops then do
                // nothing.
                if (dstTabela.Tables[0].Rows.Count > 0)
                {
                    // Progress messages pass false as Zlog's second argument, while error texts
                    // pass true.
                    Zlog("Kasowanie LINIJKIDOKUMENTOWSPRZEDAZYZESTAWYPOWIAZANIA od daty " + KonwCha(dstTabela.Tables[0].Rows[0]["DataDokumentu"]), false);
                    Komenda = new SqlCommand("");
                    Komenda.CommandType = System.Data.CommandType.Text;
                    // Deletes set-link rows of this outlet's sales documents dated on or after the
                    // given date. The outlet's cash desks come from kasy by lokaluid, and their
                    // documents from NAGLOWKIDOKUMENTOWSPRZEDAZY by kasyid. The header table is
                    // read, not changed.
                    Komenda.CommandText += "delete from LINIJKIDOKUMENTOWSPRZEDAZYZESTAWYPOWIAZANIA where DokumentuID in (select IDDokumentu from NAGLOWKIDOKUMENTOWSPRZEDAZY where DataDokumentu >= @DataDokumentu and kasyid in (select idkasy from kasy where lokaluid = @LokaluID))";
                    // Only row 0 sets the cut-off date. If a later row carries an earlier date,
                    // documents before row 0's date are not covered by the delete.
                    Komenda.Parameters.AddWithValue("@DataDokumentu", KonwCha(dstTabela.Tables[0].Rows[0]["DataDokumentu"]));
                    // AddWithValue infers each SQL type from the value given, unlike the explicit
                    // declarations in the insert blocks.
                    Komenda.Parameters.AddWithValue("@LokaluID", NumerLokalu);
                    Komenda.Connection = Polaczenie;
                    try
                    {
                        // The delete runs on Polaczenie as a single statement, before any header
                        // of this file is inserted.
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura: " + Komenda.CommandText + "\nZwróciła błąd: " + ex.ToString() + "\n";
                        Zlog(el, true);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                    // Second cleanup: the set rows themselves, for the same outlet and the same
                    // start date.
                    Zlog("Kasowanie LINIJKIDOKUMENTOWSPRZEDAZYZESTAWY od daty " + KonwCha(dstTabela.Tables[0].Rows[0]["DataDokumentu"]), false);
                    Komenda = new SqlCommand("");
                    Komenda.CommandType = System.Data.CommandType.Text;
                    // The set-link rows are removed first and the set rows second. The headers are
                    // not deleted by this method.
                    Komenda.CommandText += "delete from LINIJKIDOKUMENTOWSPRZEDAZYZESTAWY where DokumentuID in (select IDDokumentu from NAGLOWKIDOKUMENTOWSPRZEDAZY where DataDokumentu >= @DataDokumentu and kasyid in (select idkasy from kasy where lokaluid = @LokaluID))";
                    Komenda.Parameters.AddWithValue("@DataDokumentu", KonwCha(dstTabela.Tables[0].Rows[0]["DataDokumentu"]));
                    Komenda.Parameters.AddWithValue("@LokaluID", NumerLokalu);
                    Komenda.Connection = Polaczenie;
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura: " + Komenda.CommandText + "\nZwróciła błąd: " + ex.ToString() + "\n";
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
                // From here Komenda holds the header insert command, and both loops below reuse it
                // without rebuilding.
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[INaglowkiDokumentowSprzedazy]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;


                
                
                // IDDokumentu is the header key that every sales line, turnover, commission and
                // link table refers to in its shifted DokumentuID.
                Komenda.Parameters.Add(new SqlParameter("@IDDokumentu", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@KasyID", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@TypDokumentu", System.Data.SqlDbType.Char, 5));
                Komenda.Parameters.Add(new SqlParameter("@NumerDokumentu", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@cDataDokumentu", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@Kontrahent", System.Data.SqlDbType.Char, 6));
                Komenda.Parameters.Add(new SqlParameter("@FormaPlatnosci", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@opis", System.Data.SqlDbType.VarChar, 250));
                Komenda.Parameters.Add(new SqlParameter("@CzyRozchodowywac", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@cTerminPlatnosci", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@ZmianaZalogi", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@WalutyID", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@Panstwo", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@CzySprzedazWedlugNetto", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@cDataModyfikacji", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@NumerDuplikatu", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@CzyDrukowany", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@cDataSprzedazy", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@CzyOdczytZKasECR", System.Data.SqlDbType.Bit, 1));
                // The correction reference is a BigInt document key, filled differently in the two
                // passes below.
                Komenda.Parameters.Add(new SqlParameter("@KorektaDoDokumentuID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@IloscOsobNa1Posilek", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@IloscOsobNa2Posilek", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@IloscOsobNa3Posilek", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@IloscOsobNa4Posilek", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@IloscOsobNa5Posilek", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@IloscOsobNa6Posilek", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@DietyID", System.Data.SqlDbType.Char, 6));
                Komenda.Parameters.Add(new SqlParameter("@CzyFakturaWewnetrzna", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@KursWalutySprzedazy", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 6, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Rok", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@CzyFakturaZaliczkowa", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@ZaliczkaDoDokumentu", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@CzyFakturaVatMarza", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@StawkaZywieniowa", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@DoRozrach", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@PrzyczynyRozchoduID", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@WartoscDS", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 4, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@CzyDokumentProforma", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@NumerPelny", System.Data.SqlDbType.Char, 50));
                // Some of these are Char (fixed length) rather than VarChar, for example
                // @NumerPelny at 50 characters.
                Komenda.Parameters.Add(new SqlParameter("@RodzajWydrukuDokumentu", System.Data.SqlDbType.TinyInt, 1));

                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // First pass: only documents that are not corrections, meaning
                    // KorektaDoDokumentuID is zero or negative. Corrections are held back for the
                    // second loop so that, when one refers to a document in the same file, that
                    // document has already been sent.
                    if (KonwBig(dstTabela.Tables[0].Rows[i]["KorektaDoDokumentuID"]) <= 0)
                    {
                        // The header key gets the outlet shift; the lines and other tables use the
                        // same sum for this document.
                        Komenda.Parameters["@IDDokumentu"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["IDDokumentu"]) + Przesuniecie * NumerLokalu;
                        Komenda.Parameters["@KasyID"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["KasyID"]);
                        Komenda.Parameters["@TypDokumentu"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["TypDokumentu"]);
                        Komenda.Parameters["@NumerDokumentu"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["NumerDokumentu"]);
                        Komenda.Parameters["@cDataDokumentu"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataDokumentu"]);
                        Komenda.Parameters["@Kontrahent"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Kontrahent"]);
                        Komenda.Parameters["@FormaPlatnosci"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["FormaPlatnosci"]);
                        Komenda.Parameters["@opis"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["opis"]);
                        Komenda.Parameters["@CzyRozchodowywac"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyRozchodowywac"]);
                        Komenda.Parameters["@cTerminPlatnosci"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["TerminPlatnosci"]);
                        Komenda.Parameters["@ZmianaZalogi"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["ZmianaZalogi"]);
                        Komenda.Parameters["@WalutyID"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["WalutyID"]);
                        Komenda.Parameters["@Panstwo"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["Panstwo"]);
                        Komenda.Parameters["@CzySprzedazWedlugNetto"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzySprzedazWedlugNetto"]);
                        Komenda.Parameters["@cDataModyfikacji"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataModyfikacji"]);
                        Komenda.Parameters["@NumerDuplikatu"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["NumerDuplikatu"]);
                        Komenda.Parameters["@CzyDrukowany"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyDrukowany"]);
                        Komenda.Parameters["@cDataSprzedazy"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataSprzedazy"]);
                        Komenda.Parameters["@CzyOdczytZKasECR"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyOdczytZKasECR"]);
                        // Zero is sent instead of the file value, so a negative
                        // KorektaDoDokumentuID from the file never reaches the procedure.
                        Komenda.Parameters["@KorektaDoDokumentuID"].Value = 0;
                        Komenda.Parameters["@IloscOsobNa1Posilek"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["IloscOsobNa1Posilek"]);
                        Komenda.Parameters["@IloscOsobNa2Posilek"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["IloscOsobNa2Posilek"]);
                        Komenda.Parameters["@IloscOsobNa3Posilek"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["IloscOsobNa3Posilek"]);
                        Komenda.Parameters["@IloscOsobNa4Posilek"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["IloscOsobNa4Posilek"]);
                        Komenda.Parameters["@IloscOsobNa5Posilek"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["IloscOsobNa5Posilek"]);
                        Komenda.Parameters["@IloscOsobNa6Posilek"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["IloscOsobNa6Posilek"]);
                        Komenda.Parameters["@DietyID"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DietyID"]);
                        Komenda.Parameters["@CzyFakturaWewnetrzna"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyFakturaWewnetrzna"]);
                        Komenda.Parameters["@KursWalutySprzedazy"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["KursWalutySprzedazy"]);
                        Komenda.Parameters["@Rok"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["Rok"]);
                        Komenda.Parameters["@CzyFakturaZaliczkowa"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyFakturaZaliczkowa"]);
                        // A positive advance-invoice reference is shifted, and zero or a negative
                        // value becomes 0. With example values Przesuniecie = 1000 and NumerLokalu
                        // = 3: 12 becomes 3012, and -1 becomes 0.
                        Komenda.Parameters["@ZaliczkaDoDokumentu"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["ZaliczkaDoDokumentu"]) > 0 ? KonwBig(dstTabela.Tables[0].Rows[i]["ZaliczkaDoDokumentu"]) + Przesuniecie * NumerLokalu : 0;
                        Komenda.Parameters["@CzyFakturaVatMarza"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyFakturaVatMarza"]);
                        Komenda.Parameters["@StawkaZywieniowa"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["StawkaZywieniowa"]);
                        Komenda.Parameters["@DoRozrach"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["DoRozrach"]);
                        Komenda.Parameters["@PrzyczynyRozchoduID"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["PrzyczynyRozchoduID"]);
                        Komenda.Parameters["@WartoscDS"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["WartoscDS"]);
                        Komenda.Parameters["@CzyDokumentProforma"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyDokumentProforma"]);
                        Komenda.Parameters["@NumerPelny"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["NumerPelny"]);
                        Komenda.Parameters["@RodzajWydrukuDokumentu"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["RodzajWydrukuDokumentu"]);
                        try
                        {
                            Komenda.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            // The header key and DietyID are appended to the error text to
                            // identify the failing header.
                            string el = "Procedura zwróciła błąd \n" + ex.ToString() +
                            "\n Parametry: @IDDokumentu " + Komenda.Parameters["@IDDokumentu"].Value.ToString() +
                            "@DietyID " + Komenda.Parameters["@DietyID"].Value.ToString();
                            Zlog(el, true);
                            ZlogSQL(el);
                            if (bMessage)
                                MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            if (bWychodziGdyBlad)
                                return false;
                        }
                    }
                }
                //kolejny krok przy zapisie dokumentów korygowanych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // Second pass, over the same rows: only corrections, whose
                    // KorektaDoDokumentuID is above zero.
                    if (KonwBig(dstTabela.Tables[0].Rows[i]["KorektaDoDokumentuID"]) > 0)
                    {
                        // Komenda still holds the INaglowkiDokumentowSprzedazy command and its
                        // parameters from the first pass. Code placed between the two loops that
                        // reassigns Komenda would send these rows to a different command.
                        Komenda.Parameters["@IDDokumentu"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["IDDokumentu"]) + Przesuniecie * NumerLokalu;
                        Komenda.Parameters["@KasyID"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["KasyID"]);
                        Komenda.Parameters["@TypDokumentu"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["TypDokumentu"]);
                        Komenda.Parameters["@NumerDokumentu"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["NumerDokumentu"]);
                        Komenda.Parameters["@cDataDokumentu"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataDokumentu"]);
                        Komenda.Parameters["@Kontrahent"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Kontrahent"]);
                        Komenda.Parameters["@FormaPlatnosci"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["FormaPlatnosci"]);
                        Komenda.Parameters["@opis"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["opis"]);
                        Komenda.Parameters["@CzyRozchodowywac"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyRozchodowywac"]);
                        Komenda.Parameters["@cTerminPlatnosci"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["TerminPlatnosci"]);
                        Komenda.Parameters["@ZmianaZalogi"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["ZmianaZalogi"]);
                        Komenda.Parameters["@WalutyID"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["WalutyID"]);
                        Komenda.Parameters["@Panstwo"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["Panstwo"]);
                        Komenda.Parameters["@CzySprzedazWedlugNetto"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzySprzedazWedlugNetto"]);
                        Komenda.Parameters["@cDataModyfikacji"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataModyfikacji"]);
                        Komenda.Parameters["@NumerDuplikatu"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["NumerDuplikatu"]);
                        Komenda.Parameters["@CzyDrukowany"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyDrukowany"]);
                        Komenda.Parameters["@cDataSprzedazy"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataSprzedazy"]);
                        Komenda.Parameters["@CzyOdczytZKasECR"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyOdczytZKasECR"]);
                        // The corrected document's ID is shifted by the same sum as IDDokumentu,
                        // so the reference points at the stored header of the original. The value
                        // is above zero here, so no zero test is needed.
                        Komenda.Parameters["@KorektaDoDokumentuID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["KorektaDoDokumentuID"]) + Przesuniecie * NumerLokalu;
                        Komenda.Parameters["@IloscOsobNa1Posilek"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["IloscOsobNa1Posilek"]);
                        Komenda.Parameters["@IloscOsobNa2Posilek"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["IloscOsobNa2Posilek"]);
                        Komenda.Parameters["@IloscOsobNa3Posilek"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["IloscOsobNa3Posilek"]);
                        Komenda.Parameters["@IloscOsobNa4Posilek"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["IloscOsobNa4Posilek"]);
                        Komenda.Parameters["@IloscOsobNa5Posilek"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["IloscOsobNa5Posilek"]);
                        Komenda.Parameters["@IloscOsobNa6Posilek"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["IloscOsobNa6Posilek"]);
                        Komenda.Parameters["@DietyID"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DietyID"]);
                        Komenda.Parameters["@CzyFakturaWewnetrzna"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyFakturaWewnetrzna"]);
                        Komenda.Parameters["@KursWalutySprzedazy"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["KursWalutySprzedazy"]);
                        Komenda.Parameters["@Rok"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["Rok"]);
                        Komenda.Parameters["@CzyFakturaZaliczkowa"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyFakturaZaliczkowa"]);
                        // Same zero-or-negative rule for the advance reference as in the first
                        // pass.
                        Komenda.Parameters["@ZaliczkaDoDokumentu"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["ZaliczkaDoDokumentu"]) > 0 ? KonwBig(dstTabela.Tables[0].Rows[i]["ZaliczkaDoDokumentu"]) + Przesuniecie * NumerLokalu : 0;
                        Komenda.Parameters["@CzyFakturaVatMarza"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyFakturaVatMarza"]);
                        Komenda.Parameters["@StawkaZywieniowa"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["StawkaZywieniowa"]);
                        Komenda.Parameters["@DoRozrach"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["DoRozrach"]);
                        Komenda.Parameters["@PrzyczynyRozchoduID"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["PrzyczynyRozchoduID"]);
                        Komenda.Parameters["@WartoscDS"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["WartoscDS"]);
                        Komenda.Parameters["@CzyDokumentProforma"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyDokumentProforma"]);
                        Komenda.Parameters["@NumerPelny"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["NumerPelny"]);
                        Komenda.Parameters["@RodzajWydrukuDokumentu"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["RodzajWydrukuDokumentu"]);
                        try
                        {
                            Komenda.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            string el = "Procedura zwróciła błąd \n" + ex.ToString();
                            Zlog(el, true);
                            ZlogSQL(el);
                            if (bMessage)
                                MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            if (bWychodziGdyBlad)
                                return false;
                        }
                    }
                }
            }
            // Stock batches: one row per batch with PLU, stock, content, units, entry date,
            // expiry, warehouse, price, VAT rate, gross flag and gross price.
            if (sTabela == "STANY")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[IStany]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;


                // The batch key IDPartii gets the outlet shift, and POZYCJE refers to batches
                // through PartiiID with the same sum.
                Komenda.Parameters.Add(new SqlParameter("@IDPartii", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@Plu", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@Stan", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Zawartosc", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Jm", System.Data.SqlDbType.Char, 3));
                Komenda.Parameters.Add(new SqlParameter("@Jm_zaw", System.Data.SqlDbType.Char, 3));
                Komenda.Parameters.Add(new SqlParameter("@Wprowadzonoc", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@StanPoczatkowy", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@DataWaznoscic", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@MagazynuID", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@Cena", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 6, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@StawkaVAT", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@ZakupBrutto", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@CenaBrutto", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@PartiaPoczatkowa", System.Data.SqlDbType.BigInt, 8));

                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    Komenda.Parameters["@IDPartii"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["IDPartii"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@PLu"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["Plu"]);
                    Komenda.Parameters["@Stan"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Stan"]);
                    Komenda.Parameters["@Zawartosc"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Zawartosc"]);
                    Komenda.Parameters["@Jm"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Jm"]);
                    Komenda.Parameters["@Jm_zaw"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Jm_zaw"]);
                    Komenda.Parameters["@Wprowadzonoc"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Wprowadzono"]);
                    Komenda.Parameters["@StanPoczatkowy"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["StanPoczatkowy"]);
                    Komenda.Parameters["@DataWaznoscic"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataWaznosci"]);
                    Komenda.Parameters["@MagazynuID"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["MagazynuID"]);
                    Komenda.Parameters["@Cena"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Cena"]);
                    Komenda.Parameters["@StawkaVAT"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["StawkaVAT"]);
                    Komenda.Parameters["@ZakupBrutto"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["ZakupBrutto"]);
                    Komenda.Parameters["@CenaBrutto"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["CenaBrutto"]);
                    // The reference to the initial batch is shifted only when positive, so 0 stays
                    // 0 and -1 becomes 0.
                    Komenda.Parameters["@PartiaPoczatkowa"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["PartiaPoczatkowa"]) > 0 ? KonwBig(dstTabela.Tables[0].Rows[i]["PartiaPoczatkowa"]) + Przesuniecie * NumerLokalu : 0;
              
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        // PLU is appended so the failing batch can be found in the file.
                        string el = "Procedura zwróciła błąd \n" + ex.ToString()+
                            "@PLU "+Komenda.Parameters["@PLU"].Value;
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Document positions (IPOzycje). A failure caused by the IX_Pozycje index does not go
            // the usual way: the document's positions from that Pozycja upward are deleted and the
            // row is queued again at the end of the table.
            if (sTabela == "POZYCJE")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[IPOzycje]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;
                
                
                
                Komenda.Parameters.Add(new SqlParameter("@DokumentuID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@Pozycja", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@PLu", System.Data.SqlDbType.Int, 4));
                // Quantity and price keep six decimals here, cost four, and the foreign-currency
                // price and ProcentPoprzedniej five.
                Komenda.Parameters.Add(new SqlParameter("@Ilosc", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 6, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Cena", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 6, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@StawkaVAT", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@Jm", System.Data.SqlDbType.Char, 3));
                Komenda.Parameters.Add(new SqlParameter("@Jm_zaw", System.Data.SqlDbType.Char, 3));
                Komenda.Parameters.Add(new SqlParameter("@Zawartosc", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@PartiiID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@Zdjety", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@ZalozeniePartii", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@Modyfikowany", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@Automat", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@cDataWaznosci", System.Data.SqlDbType.Char, 10));
                Komenda.Parameters.Add(new SqlParameter("@ZWyjasnienia", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@ProcentPoprzedniej", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 5, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Koszt", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 4, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@CenaWWalucie", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 5, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@WalutaZakupu", System.Data.SqlDbType.Char, 3));
                Komenda.Parameters.Add(new SqlParameter("@CenaBrutto", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@ZakupBrutto", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@Partii2ID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@KrajPochodzenia", System.Data.SqlDbType.TinyInt, 1));
                
                
                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // The document key is shifted like the other document references, so these
                    // positions belong to the shifted document of this outlet.
                    Komenda.Parameters["@DokumentuID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuID"]) + Przesuniecie*NumerLokalu;
                    Komenda.Parameters["@Pozycja"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["Pozycja"]);
                    Komenda.Parameters["@PLu"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["PLu"]);
                    Komenda.Parameters["@Ilosc"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Ilosc"]);
                    Komenda.Parameters["@Cena"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Cena"]);
                    Komenda.Parameters["@StawkaVAT"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["StawkaVAT"]);
                    Komenda.Parameters["@Jm"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Jm"]);
                    Komenda.Parameters["@Jm_zaw"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Jm_zaw"]);
                    Komenda.Parameters["@Zawartosc"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Zawartosc"]);
                    // The batch key is shifted by the same sum as IDPartii in the STANY block.
                    Komenda.Parameters["@PartiiID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["PartiiID"]) + Przesuniecie * NumerLokalu;
                    // Zdjety is set to 1 for every position, whatever the file holds.
                    Komenda.Parameters["@Zdjety"].Value = 1;
                    Komenda.Parameters["@ZalozeniePartii"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["ZalozeniePartii"]);
                    Komenda.Parameters["@Modyfikowany"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["Modyfikowany"]);
                    Komenda.Parameters["@Automat"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["Automat"]);
                    Komenda.Parameters["@cDataWaznosci"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataWaznosci"]);
                    Komenda.Parameters["@ZWyjasnienia"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["ZWyjasnienia"]);
                    Komenda.Parameters["@ProcentPoprzedniej"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["ProcentPoprzedniej"]);
                    Komenda.Parameters["@Koszt"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Koszt"]);
                    Komenda.Parameters["@CenaWWalucie"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["CenaWWalucie"]);
                    Komenda.Parameters["@WalutaZakupu"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["WalutaZakupu"]);
                    Komenda.Parameters["@CenaBrutto"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["CenaBrutto"]);
                    Komenda.Parameters["@ZakupBrutto"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["ZakupBrutto"]);
                    // Partii2ID is not shifted blindly. Zero stays 0, and a nonzero value below
                    // Przesuniecie is treated as an unshifted local ID and shifted. A value at or
                    // above Przesuniecie is passed unchanged.
                    long idPartii2 = KonwBig(dstTabela.Tables[0].Rows[i]["Partii2ID"]);
                    if (idPartii2 != 0)
                    {
                        // With example values Przesuniecie = 1000 and NumerLokalu = 2: 7 becomes
                        // 2007, 1500 stays 1500, and -3, being below 1000, becomes 1997.
                        if (idPartii2 < Przesuniecie)
                        {
                            idPartii2 = idPartii2 + Przesuniecie * NumerLokalu;
                        }
                         else
                        {
                            //w starszych wersjach mogłoby tu przyjść odwołanie do partii magazynu
                        }
                    }
                    else
                    {
                        // Zero is written back explicitly, so the parameter receives a plain 0 for
                        // an empty reference.
                        idPartii2 = 0;
                    }
                    // The result of the three cases above goes to the procedure.
                    Komenda.Parameters["@Partii2ID"].Value = idPartii2;
                    Komenda.Parameters["@KrajPochodzenia"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["KrajPochodzenia"]);
                   
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        // The shifted document key and the PLU are appended to the error text.
                        string el = "Procedura zwróciła błąd \n" + ex.ToString()+
                            "@DokumentuID "+Komenda.Parameters["@DokumentuID"].Value.ToString()+
                        "@PLU "+Komenda.Parameters["@PLu"].Value;
                        // Every failure is logged first, before the code decides between the
                        // IX_Pozycje retry and the usual handling.
                        Zlog(el, true);
                        ZlogSQL(el);
                        // The IX_Pozycje index name is searched for in the full error text. el
                        // starts with a fixed prefix, so a hit can never be at index 0, and > 0
                        // means found.
                        if (el.IndexOf("IX_Pozycje") > 0)
                        {
                            //zrób kasowanie dokumentu
                            System.Data.SqlClient.SqlCommand Komenda2 = new SqlCommand();
                            // The shifted key is rebuilt from the row, with the same sum the
                            // failed call used, rather than read back from the parameter.
                            long idDokumentu = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuID"]) + Przesuniecie * NumerLokalu;
                            string sIdDokumentu = idDokumentu.ToString();
                            int pozycja = KonwSma(dstTabela.Tables[0].Rows[i]["Pozycja"]);
                            string sPozycja = pozycja.ToString();
                            // Removes this document's positions from the failing Pozycja upward,
                            // clearing the index conflict before the row is tried again. Positions
                            // below it stay.
                            Komenda2.CommandText = "delete from Pozycje where DokumentuID=@DokumentuID and pozycja>=@Pozycja";
                            Komenda2.Parameters.AddWithValue("@DokumentuID", idDokumentu);
                            Komenda2.Parameters.AddWithValue("@Pozycja", pozycja);
                            Komenda2.CommandType = System.Data.CommandType.Text;
                            Komenda2.Connection = Form1.Polaczenie;
                            try
                            {
                                // The cleanup delete runs outside the insert's try, in its own
                                // try.
                                Komenda2.ExecuteNonQuery();
                            }
                            catch (Exception e)
                            {
                                string e2 = "Błąd wykonania SQL " + sNazwaPlikuTabeli + " Procedura zwróciła błąd \n" + e.ToString();
                                Zlog( e2, true);
                                ZlogSQL(e2);
                                if (this.bMessage)
                                    System.Windows.Forms.MessageBox.Show(e2, "Kasowanie dokumentu", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                                // If the cleanup fails and bWychodziGdyBlad is off, the code still
                                // falls through and queues the row again.
                                if (this.bWychodziGdyBlad)
                                    return false;
                            }
                            // Logs the document and position that were cleared, as a progress
                            // message.
                            Zlog("Kasowanie dokumentu: " + sIdDokumentu + " od pozycji: " + sPozycja, false);
                            System.Data.DataRow rDataRow;
                            object[] wartosci;
                            // The result of NewRow is discarded at once. What is used is
                            // ItemArray, a copy of the failed row's values, taken before the row
                            // is deleted.
                            rDataRow = dstTabela.Tables[0].NewRow();
                            wartosci = null;
                            rDataRow = dstTabela.Tables[0].Rows[i];
                            wartosci = rDataRow.ItemArray;

                            // The row is deleted, and a new row with the same values is appended
                            // with Rows.Add. The failed row therefore comes round again near the
                            // end of the loop, whose limit re-reads Rows.Count on every pass.
                            dstTabela.Tables[0].Rows[i].Delete();
                            dstTabela.Tables[0].Rows.Add(wartosci);
                            Zlog("Przesunieto na koniec kolejki", false);
                            // i-- cancels the loop increment, so the next pass reads index i
                            // again.
                            i--;
                        }
                        else
                        {
                            // Any other error takes the route used in the other blocks: an
                            // optional message box, and an early false when bWychodziGdyBlad is
                            // set. The IX_Pozycje path shows no message and does not return false
                            // for the insert error itself.
                            Zlog(el, true);
                            ZlogSQL(el);
                            if (bMessage)
                                MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            if (bWychodziGdyBlad)
                                return false;
                        }
                    }
                }
            }
            // Warehouse transactions (ITran): document kind and number, warehouses, dates,
            // contractor fields, payment data, VAT amounts, links to other documents and
            // foreign-trade fields.
            if (sTabela == "TRAN")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[ITran]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;


                
                
                Komenda.Parameters.Add(new SqlParameter("@IDDokumentu", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@Nr_mag", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@Dok", System.Data.SqlDbType.Char, 5));
                Komenda.Parameters.Add(new SqlParameter("@Nr_dok", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@Mag2", System.Data.SqlDbType.SmallInt, 2));
                // Date parameters here end in c (Data_tranc, Termin_plc, DataWplyc,
                // Modyfikowanyc), while the file columns have no suffix: Data_tran, Termin_pl,
                // DataWply, Modyfikowany.
                Komenda.Parameters.Add(new SqlParameter("@Data_tranc", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@Skrot", System.Data.SqlDbType.Char, 6));
                Komenda.Parameters.Add(new SqlParameter("@Dok_dost", System.Data.SqlDbType.Char, 25));
                Komenda.Parameters.Add(new SqlParameter("@Forma", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@KtoPlacil", System.Data.SqlDbType.Char, 10));
                Komenda.Parameters.Add(new SqlParameter("@Wartosc", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Spisano", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@Rozliczono", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@Klient", System.Data.SqlDbType.Char, 15));
                Komenda.Parameters.Add(new SqlParameter("@Adres", System.Data.SqlDbType.Char, 22));
                Komenda.Parameters.Add(new SqlParameter("@Termin_plc", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@Fakroz", System.Data.SqlDbType.Char, 25));
                Komenda.Parameters.Add(new SqlParameter("@KorRoz", System.Data.SqlDbType.Char, 25));
                Komenda.Parameters.Add(new SqlParameter("@DokRoz", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters.Add(new SqlParameter("@DataWplyc", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@Tystrat", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@OkresUzg", System.Data.SqlDbType.Char, 7));
                Komenda.Parameters.Add(new SqlParameter("@Dorozrach", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@Vat1", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Vat2", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Vat3", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Vat4", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                // Vat7 is declared before Vat6. The order does not matter, because a stored
                // procedure call passes its parameters by name.
                Komenda.Parameters.Add(new SqlParameter("@Vat7", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Vat6", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Vat8", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 19, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Do_tran_sp", System.Data.SqlDbType.Char, 31));
                Komenda.Parameters.Add(new SqlParameter("@Modyfikowanyc", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@ZalozonyC", System.Data.SqlDbType.Char, 16));
                // The link to an outgoing document is a BigInt key, shifted in the loop only when
                // positive.
                Komenda.Parameters.Add(new SqlParameter("@DokumentRozchodowy", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@Wyslano", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@ZakupBrutto", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@ZmianaObslugi", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@DokumentuSprzedazyID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@KrajWysylki", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@WarunkiDostawy", System.Data.SqlDbType.Char, 3));
                Komenda.Parameters.Add(new SqlParameter("@RodzajTransakcji", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@RodzajTransportu", System.Data.SqlDbType.TinyInt, 1));

                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // The transaction key gets the outlet shift; it is the document that POZYCJE
                    // positions point at through their DokumentuID.
                    Komenda.Parameters["@IDDokumentu"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["IDDokumentu"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@Nr_mag"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["Nr_mag"]);
                    Komenda.Parameters["@Dok"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Dok"]);
                    Komenda.Parameters["@Nr_dok"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["Nr_dok"]);
                    Komenda.Parameters["@Mag2"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["Mag2"]);
                    Komenda.Parameters["@Data_tranc"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Data_tran"]);
                    Komenda.Parameters["@Skrot"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Skrot"]);
                    Komenda.Parameters["@Dok_dost"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Dok_dost"]);
                    Komenda.Parameters["@Forma"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["Forma"]);
                    Komenda.Parameters["@KtoPlacil"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["KtoPlacil"]);
                    Komenda.Parameters["@Wartosc"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Wartosc"]);
                    Komenda.Parameters["@Spisano"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["Spisano"]);
                    Komenda.Parameters["@Rozliczono"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["Rozliczono"]);
                    Komenda.Parameters["@Klient"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Klient"]);
                    Komenda.Parameters["@Adres"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Adres"]);
                    Komenda.Parameters["@Termin_plc"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Termin_pl"]);
                    Komenda.Parameters["@Fakroz"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Fakroz"]);
                    Komenda.Parameters["@KorRoz"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["KorRoz"]);
                    Komenda.Parameters["@DokRoz"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["DokRoz"]);
                    Komenda.Parameters["@DataWplyc"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["DataWply"]);
                    Komenda.Parameters["@Tystrat"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["Tystrat"]);
                    Komenda.Parameters["@OkresUzg"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["OkresUzg"]);
                    Komenda.Parameters["@Dorozrach"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["Dorozrach"]);
                    Komenda.Parameters["@Vat1"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Vat1"]);
                    Komenda.Parameters["@Vat2"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Vat2"]);
                    Komenda.Parameters["@Vat3"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Vat3"]);
                    Komenda.Parameters["@Vat4"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Vat4"]);
                    Komenda.Parameters["@Vat7"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Vat7"]);
                    Komenda.Parameters["@Vat6"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Vat6"]);
                    Komenda.Parameters["@Vat8"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Vat8"]);
                    Komenda.Parameters["@Do_tran_sp"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Do_tran_sp"]);
                    Komenda.Parameters["@Modyfikowanyc"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Modyfikowany"]);
                    Komenda.Parameters["@ZalozonyC"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Zalozony"]);
                    // Zero or negative means no outgoing document and is sent as 0; a positive
                    // value gets the outlet shift.
                    Komenda.Parameters["@DokumentRozchodowy"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentRozchodowy"]) > 0 ? KonwBig(dstTabela.Tables[0].Rows[i]["DokumentRozchodowy"]) + Przesuniecie * NumerLokalu : 0;
                    Komenda.Parameters["@Wyslano"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["Wyslano"]);
                    Komenda.Parameters["@ZakupBrutto"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["ZakupBrutto"]);
                    Komenda.Parameters["@ZmianaObslugi"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["ZmianaObslugi"]);
                    // The sales-document reference follows the same rule, so it matches the
                    // shifted IDDokumentu of a sales header only when one exists.
                    Komenda.Parameters["@DokumentuSprzedazyID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuSprzedazyID"]) > 0 ? KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuSprzedazyID"]) + Przesuniecie * NumerLokalu : 0;
                    Komenda.Parameters["@KrajWysylki"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["KrajWysylki"]);
                    Komenda.Parameters["@WarunkiDostawy"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["WarunkiDostawy"]);
                    Komenda.Parameters["@RodzajTransakcji"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["RodzajTransakcji"]);
                    Komenda.Parameters["@RodzajTransportu"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["RodzajTransportu"]);
                  
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        // Six identifying values are appended so the failing transaction can be
                        // located by key, kind, number, warehouses and date.
                        string el = "Procedura zwróciła błąd \n" + ex.ToString() +
                        "\n Parametry: @IDDokumentu " + Komenda.Parameters["@IDDokumentu"].Value.ToString() +
                        "@Dok " + Komenda.Parameters["@Dok"].Value.ToString()+
                        "@Nr_dok " + Komenda.Parameters["@Nr_dok"].Value.ToString()+
                        "@Nr_mag " + Komenda.Parameters["@Nr_mag"].Value.ToString()+
                        "@Mag2 " + Komenda.Parameters["@Mag2"].Value.ToString() +
                        "@Data_tranc " + Komenda.Parameters["@Data_tranc"].Value.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Advance invoices: order key, document key, planning key and a settled flag.
            if (sTabela == "FAKTURYZALICZKI")
            {
                Komenda = new SqlCommand();
                Komenda.CommandText = "dbo.[IFakturyZaliczki]";
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.Connection = Polaczenie;


                
                
                Komenda.Parameters.Add(new SqlParameter("@IDZlecenia", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@DokumentuID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@PlanowaniaID", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@CzyRozliczona", System.Data.SqlDbType.Bit, 1));

                //zapisz do Bazy danych
                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // Both the order key and the document key get the shift unconditionally.
                    Komenda.Parameters["@IDZlecenia"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["IDZlecenia"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@DokumentuID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["DokumentuID"]) + Przesuniecie * NumerLokalu;
                    // The planning key is shifted only when positive, otherwise 0: with example
                    // values Przesuniecie = 1000 and NumerLokalu = 1, 5 becomes 1005 and 0 stays
                    // 0.
                    Komenda.Parameters["@PlanowaniaID"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["PlanowaniaID"]) > 0 ? KonwBig(dstTabela.Tables[0].Rows[i]["PlanowaniaID"]) + Przesuniecie * NumerLokalu : 0;
                    Komenda.Parameters["@CzyRozliczona"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["CzyRozliczona"]);
                   
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura zwróciła błąd \n" + ex.ToString()+
                        "\n Parametry: @IDZlecenia " + Komenda.Parameters["@IDZlecenia"].Value.ToString() +
                        "@DokumentuID " + Komenda.Parameters["@DokumentuID"].Value.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Menu planning and execution: three deletes from the first row's Data, then one
            // insert per row.
            if (sTabela == "PLANOWANIEWYKONANIEMENU")
            {
                // As with sales headers, the cleanup needs row 0's date, so an empty file only
                // builds the insert command and sends nothing.
                if (dstTabela.Tables[0].Rows.Count > 0)
                {
                    // Logged as progress before any of the three deletes run.
                    Zlog("Kasowanie PLANOWANIEWYKONANIEMENU od daty " + KonwCha(dstTabela.Tables[0].Rows[0]["Data"]), false);
                    Komenda = new SqlCommand("");
                    Komenda.CommandType = System.Data.CommandType.Text;
                    // The first delete clears DokumentyDoPlanowania from the same start date. The
                    // DOKUMENTYDOPLANOWANIA file must therefore be imported after this one, or the
                    // rows it stored may be deleted.
                    Komenda.CommandText = "delete from DokumentyDoPlanowania where data >= @Data and LokaluID in (select IDMagazynu from Magazyny where LokaluID = @LokaluID)";
                    Komenda.Parameters.AddWithValue("@Data", KonwCha(dstTabela.Tables[0].Rows[0]["Data"]));
                    Komenda.Parameters.AddWithValue("@LokaluID", NumerLokalu);
                    Komenda.Connection = Polaczenie;
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura: " + Komenda.CommandText + "\nZwróciła błąd: " + ex.ToString() + "\n";
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                    Komenda = new SqlCommand("");
                    Komenda.CommandType = System.Data.CommandType.Text;
                    // Second delete: planning transfers of this outlet's warehouses from the same
                    // date. The PLANOWANIEWYKONANIEMENUTRANSFERY file likewise has to come after
                    // this one.
                    Komenda.CommandText = "delete from PlanowanieWykonanieMenuTransfery where data >= @Data and magazynuid in (select IDMagazynu from Magazyny where LokaluID = @LokaluID)";
                    Komenda.Parameters.AddWithValue("@Data", KonwCha(dstTabela.Tables[0].Rows[0]["Data"]));
                    Komenda.Parameters.AddWithValue("@LokaluID", NumerLokalu);
                    Komenda.Connection = Polaczenie;
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura: " + Komenda.CommandText + "\nZwróciła błąd: " + ex.ToString() + "\n";
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                    Komenda = new SqlCommand("");
                    Komenda.CommandType = System.Data.CommandType.Text;
                    // Last delete: the planning rows themselves. The three deletes are
                    // independent, so with bWychodziGdyBlad off a failed delete does not stop the
                    // next one or the inserts.
                    Komenda.CommandText = "delete from PlanowanieWykonanieMenu where data >= @Data and lokaluid in (select IDMagazynu from Magazyny where LokaluID = @LokaluID)";
                    Komenda.Parameters.AddWithValue("@Data", KonwCha(dstTabela.Tables[0].Rows[0]["Data"]));
                    Komenda.Parameters.AddWithValue("@LokaluID", NumerLokalu);
                    Komenda.Connection = Polaczenie;
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura: " + Komenda.CommandText + "\nZwróciła błąd: " + ex.ToString() + "\n";
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
                // The insert command is built even when the file had no rows; its loop then does
                // nothing.
                Komenda = new SqlCommand("");
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;
                Komenda.CommandText = "dbo.[IPlanowanieWykonanieMenu]";
                Komenda.Connection = Polaczenie;


                // LokaluID is declared as a procedure parameter here and filled from the file, not
                // from NumerLokalu.
                Komenda.Parameters.Add(new SqlParameter("@LokaluID", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@cData", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@PrzyczynaRozchodu", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@TowaruID", System.Data.SqlDbType.Int,4));
                // These decimals use precision 9 rather than 19. With scale 5 that leaves four
                // digits before the point, with scale 3 six, and with scale 2 seven.
                Komenda.Parameters.Add(new SqlParameter("@WielKoscPorcjiProcent", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 9, 5, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Planowanie", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 9, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@KosztPlanowany", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 9, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Weglowodan", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 9, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Bialko", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 9, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Tluszcze", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 9, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Kalorie", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 9, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Produkcja", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 9, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@KosztRzeczywisty", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 9, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Sprzedaz", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 9, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@WartoscSprzedazy", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 9, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@PozostaloPoSprzedazy", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 9, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Przerobiono", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 9, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@PrzerobionoNaTowar", System.Data.SqlDbType.Int,4));
                Komenda.Parameters.Add(new SqlParameter("@PowstaloPrzerobionego", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 9, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Ubytki", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 9, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@UbytkiWartosc", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 9, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@Straty", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 9, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@StratyWartosc", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 9, 2, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@WystawionoAsygnateProdukcji", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@RozliczonoPozycje", System.Data.SqlDbType.Bit, 1));
                Komenda.Parameters.Add(new SqlParameter("@Transferowano", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 9, 3, "", System.Data.DataRowVersion.Current, null));
                Komenda.Parameters.Add(new SqlParameter("@PrzyjetoTransfery", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, 9, 3, "", System.Data.DataRowVersion.Current, null));
                // A ReturnValue parameter receives the procedure's return code after each
                // ExecuteNonQuery and needs no value of its own in the loop.
                Komenda.Parameters.Add(new SqlParameter("@RETURN_VALUE", System.Data.SqlDbType.Int, 4));
                Komenda.Parameters["@RETURN_VALUE"].Direction = System.Data.ParameterDirection.ReturnValue;

                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // No value in this block is shifted: the outlet, product and reason are sent
                    // exactly as the file has them.
                    Komenda.Parameters["@LokaluID"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["LokaluID"]);
                    Komenda.Parameters["@cData"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Data"]);
                    Komenda.Parameters["@PrzyczynaRozchodu"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["PrzyczynaRozchodu"]);
                    Komenda.Parameters["@TowaruID"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["TowaruID"]);
                    Komenda.Parameters["@WielKoscPorcjiProcent"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["WielKoscPorcjiProcent"]);
                    Komenda.Parameters["@Planowanie"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Planowanie"]);
                    Komenda.Parameters["@KosztPlanowany"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["KosztPlanowany"]);
                    Komenda.Parameters["@Weglowodan"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Weglowodan"]);
                    Komenda.Parameters["@Bialko"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Bialko"]);
                    Komenda.Parameters["@Tluszcze"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Tluszcze"]);
                    Komenda.Parameters["@Kalorie"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Kalorie"]);
                    Komenda.Parameters["@Produkcja"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Produkcja"]);
                    Komenda.Parameters["@KosztRzeczywisty"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["KosztRzeczywisty"]);
                    Komenda.Parameters["@Sprzedaz"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Sprzedaz"]);
                    Komenda.Parameters["@WartoscSprzedazy"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["WartoscSprzedazy"]);
                    Komenda.Parameters["@PozostaloPoSprzedazy"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["PozostaloPoSprzedazy"]);
                    Komenda.Parameters["@Przerobiono"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Przerobiono"]);
                    Komenda.Parameters["@PrzerobionoNaTowar"].Value = KonwInt(dstTabela.Tables[0].Rows[i]["PrzerobionoNaTowar"]);
                    Komenda.Parameters["@PowstaloPrzerobionego"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["PowstaloPrzerobionego"]);
                    Komenda.Parameters["@Ubytki"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Ubytki"]);
                    Komenda.Parameters["@UbytkiWartosc"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["UbytkiWartosc"]);
                    Komenda.Parameters["@Straty"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Straty"]);
                    Komenda.Parameters["@StratyWartosc"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["StratyWartosc"]);
                    Komenda.Parameters["@WystawionoAsygnateProdukcji"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["WystawionoAsygnateProdukcji"]);
                    Komenda.Parameters["@RozliczonoPozycje"].Value = KonwBit(dstTabela.Tables[0].Rows[i]["RozliczonoPozycje"]);
                    Komenda.Parameters["@Transferowano"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Transferowano"]);
                    Komenda.Parameters["@PrzyjetoTransfery"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["PrzyjetoTransfery"]);
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        // The outlet, date and reason are appended, since this table has no single
                        // key to report.
                        string el = "Procedura zwróciła błąd \n" + ex.ToString()+"\n Parametry: @LokaluID "+
                        Komenda.Parameters["@LokaluID"].Value.ToString() +
                        "@Data "+Komenda.Parameters["@cData"].Value.ToString()+
                        "@PrzyczynaRozchodu "+Komenda.Parameters["@PrzyczynaRozchodu"].Value.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Transfers from menu planning, from one warehouse to a target warehouse, with a date,
            // reason and quantity.
            if (sTabela == "PLANOWANIEWYKONANIEMENUTRANSFERY")
            {
                Komenda = new SqlCommand("");
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;

                Komenda.CommandText = "dbo.[IPlanowanieWykonanieMenuTransfery]";
                Komenda.Connection = Polaczenie;

                Komenda.Parameters.Add(new SqlParameter("@Magazynuid", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@cData", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@PrzyczynaRozchodu", System.Data.SqlDbType.TinyInt, 1));
                Komenda.Parameters.Add(new SqlParameter("@MagazynuDocelowegoID", System.Data.SqlDbType.SmallInt, 2));
                // Quantity with precision 19 and scale 3, unlike the precision-9 decimals of the
                // planning block above.
                Komenda.Parameters.Add(new SqlParameter("@Ilosc", System.Data.SqlDbType.Decimal, 9,System.Data.ParameterDirection.Input, false, 19, 3, "", System.Data.DataRowVersion.Current, null));

                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    // Warehouse numbers are not shifted; only document and record keys get the
                    // outlet shift in this method.
                    Komenda.Parameters["@Magazynuid"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["Magazynuid"]);
                    Komenda.Parameters["@cData"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Data"]);
                    Komenda.Parameters["@PrzyczynaRozchodu"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["PrzyczynaRozchodu"]);
                    Komenda.Parameters["@MagazynuDocelowegoID"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["MagazynuDocelowegoID"]);
                    Komenda.Parameters["@Ilosc"].Value = KonwDec(dstTabela.Tables[0].Rows[i]["Ilosc"]);
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura zwróciła błąd \n" + ex.ToString() + "\n Parametry: @Magazynuid " +
                        Komenda.Parameters["@Magazynuid"].Value.ToString() +
                        "@Data " + Komenda.Parameters["@cData"].Value.ToString() +
                        "@PrzyczynaRozchodu " + Komenda.Parameters["@PrzyczynaRozchodu"].Value.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Documents assigned to planning, per outlet, date, document type and reason.
            if (sTabela == "DOKUMENTYDOPLANOWANIA")
            {
                Komenda = new SqlCommand("");
                Komenda.CommandType = System.Data.CommandType.StoredProcedure;

                Komenda.CommandText = "dbo.[IDokumentyDoPlanowania]";
                Komenda.Connection = Polaczenie;
                Komenda.Parameters.Add(new SqlParameter("@LokaluID", System.Data.SqlDbType.SmallInt, 2));
                Komenda.Parameters.Add(new SqlParameter("@cData", System.Data.SqlDbType.Char, 16));
                Komenda.Parameters.Add(new SqlParameter("@TypDokumentu", System.Data.SqlDbType.Char, 5));
                Komenda.Parameters.Add(new SqlParameter("@IDDokumentu", System.Data.SqlDbType.BigInt, 8));
                Komenda.Parameters.Add(new SqlParameter("@Przyczyna", System.Data.SqlDbType.TinyInt, 1));

                for (int i = 0; i < dstTabela.Tables[0].Rows.Count; i++)
                {
                    Komenda.Parameters["@LokaluID"].Value = KonwSma(dstTabela.Tables[0].Rows[i]["LokaluID"]);
                    Komenda.Parameters["@cData"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["Data"]);
                    Komenda.Parameters["@TypDokumentu"].Value = KonwCha(dstTabela.Tables[0].Rows[i]["TypDokumentu"]);
                    // The document key is shifted so it matches the stored header of that
                    // document. LokaluID beside it comes from the file.
                    Komenda.Parameters["@IDDokumentu"].Value = KonwBig(dstTabela.Tables[0].Rows[i]["IDDokumentu"]) + Przesuniecie * NumerLokalu;
                    Komenda.Parameters["@Przyczyna"].Value = KonwTin(dstTabela.Tables[0].Rows[i]["Przyczyna"]);
                    try
                    {
                        Komenda.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        string el = "Procedura zwróciła błąd \n" + ex.ToString();
                        Zlog(el, true);
                        ZlogSQL(el);
                        if (bMessage)
                            MessageBox.Show(el, "Błąd wykonania SQL" + sTabela, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        if (bWychodziGdyBlad)
                            return false;
                    }
                }
            }
            // Reports the row count of the file, not the number of successful calls, so rows that
            // failed with bWychodziGdyBlad off are counted too.
            Zlog( "Liczba rekordów: " + dstTabela.Tables[0].Rows.Count.ToString(), false);
            // Counts tables that reached the end, whether or not individual rows failed. Missing
            // files, unlisted names, unreadable files and early false returns do not increment it.
            iIloscZaimportowanyTabel++;
            // True here means every row was attempted. Rows that failed are visible only in the
            // logs.
            return true;
        }

    }
}
