/*
 * Runs one pass of a data exchange between the local SQL Server database and a central site, with
 * the direction and the parts chosen by flags on the form. On export it calls one stored procedure
 * per part, names the returned result sets by their position, hands them to DataSet2Files and
 * packs the result with ZIP. It then may close a period in the database and write date.mem before
 * ending the application. On import it takes the table order from ListaTabelDoImportu, unpacks a
 * package into a folder named after NumerLokalu, checks that the control table belongs to this
 * site and loads each table file in list order through WypelnijTabele. Form1_Load reads the
 * message and error settings, timer1_Tick starts the pass, and the static Robi flag keeps later
 * ticks from starting another.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient; 
using System.Data.OleDb;
using System.IO;
using System.Net.Sockets;
using System.Text; 
using System.Xml.XPath;
using Chilkat; 
 
namespace GASTROEX
{ 
	public partial class Form1 : System.Windows.Forms.Form
	{
        /// <summary>
        /// Set at the very start of CoMaRobic and not cleared anywhere in this file, so timer1_Tick
        /// starts the exchange once per run of the program.
        /// </summary>
        public static bool Robi=false;
        /// <summary>
        /// Package path for the main data: the ZIP target on export and the file that is unpacked
        /// on import.
        /// </summary>
        public static string NazwaPliku = "";
        /// <summary>
        /// Same role as NazwaPliku for the detail package, which on import is unpacked into the
        /// site folder with the "szcz" suffix.
        /// </summary>
        public static string NazwaPlikuSzczegoly = "";

        /// <summary>
        /// Carries out the whole pass and returns early at the first failure it reports; otherwise
        /// both branches end with Application.Exit. Each branch handles the main part when
        /// CzyMagazyn is set and the detail part when CzySzczegoly is set, in that order, so one
        /// pass can do both.
        /// </summary>
        private void CoMaRobic()
        {
            // The presence of MAC.DAT selects the MAC file format for every file this pass writes,
            // packs, unpacks and reads; otherwise XML files are used throughout.
            if (File.Exists("MAC.DAT")) bXML=false; else bXML=true;
            // Set before any work starts, so a timer tick handled during an Application.DoEvents
            // call inside this pass finds Robi true and does not re-enter it.
            Robi=true;
            
            DataSet myDataSet = new DataSet();
            DataSet StrukturaPlikow = new DataSet();
            // myAdapter and myDataSet are shared by every part of the pass and replaced with new
            // instances before each use.
            SqlDataAdapter myAdapter = null;
            // Export branch; everything up to Application.Exit below runs in this order: main
            // export, detail export, period close, date.mem.
            if (CzyWysylka)  // wysyłka do centrali
            {
                // A failed Fill in this part returns from the method, which also skips the detail
                // export, the period close, date.mem and the exit call.
                if (CzyMagazyn)  // wciągnij WSZYSTKO
                {
                    ZlogSQL("Uruchomienie exportu danych głównych do centrali z lokalu nr " + NumerLokalu.ToString().Trim());
                    Komenda = new SqlCommand();
                    // A CommandTimeout of zero means ADO.NET places no time limit on the stored
                    // procedure.
                    Komenda.CommandTimeout = 0;
                    Komenda.CommandType = CommandType.StoredProcedure;
                    Komenda.CommandText = "dbo.[ExportMagazyn]";
                    Komenda.CommandType = CommandType.StoredProcedure;

                    Komenda.Parameters.Add(new SqlParameter("@RETURN_VALUE", SqlDbType.Int, 4, ParameterDirection.ReturnValue, false, 0, 0, "", DataRowVersion.Current, null));

                    // The three input parameters are declared here and given their values below by
                    // name: CzyFull, Przesuniecie and NumerLokalu.
                    Komenda.Parameters.Add(new SqlParameter("@CzyFull", SqlDbType.Bit, 1));
                    Komenda.Parameters.Add(new SqlParameter("@dzielnik", SqlDbType.BigInt, 8));

                    Komenda.Parameters.Add(new SqlParameter("@LokaluID", SqlDbType.Int, 4));

                    if (CzyFull)
                    {
                        Komenda.Parameters["@CzyFull"].Value = true;
                    }
                    else
                    {
                        Komenda.Parameters["@CzyFull"].Value = false;
                    }

                    Komenda.Parameters["@dzielnik"].Value = Przesuniecie;
                    Komenda.Parameters["@LokaluID"].Value = NumerLokalu;

                    // Runs on the shared connection Polaczenie, the same one the later scalar
                    // queries and the import use.
                    Komenda.Connection = Polaczenie;


                    myAdapter = new SqlDataAdapter();
                    // Fill names the result sets Table, Table1, Table2 and so on, in the order
                    // ExportMagazyn returns them, so the renaming below depends only on that
                    // order.
                    myAdapter.SelectCommand = Komenda;
                    myDataSet = new DataSet("DaneGlowne");
                    
                    try
                    {
                        // If Fill fails, the error is shown and the export ends here, before the
                        // renaming below indexes Tables[0..33] on a set that may be empty.
                        myAdapter.Fill(myDataSet); 
                    }
                    catch (Exception err)
                    {
                        MessageBox.Show(err.ToString());
                        return;
                    }

                    // Progress moves in three steps: 35 after the query, 70 after DataSet2Files
                    // succeeds and 100 after packing.
                    progressBar1.Value = 35;

                    // Thirty-four result sets are expected, and the indexing throws if
                    // ExportMagazyn returns fewer. A moved or added result set would shift every
                    // later name. On import a file is picked up only when its name appears in the
                    // Nazwa column from ListaTabelDoImportu.
                    myDataSet.Tables[0].TableName = "Stany";
                    myDataSet.Tables[1].TableName = "ZamknieciaMagazynow";
                    myDataSet.Tables[2].TableName = "Tran";
                    myDataSet.Tables[3].TableName = "TranUsuniete";
                    myDataSet.Tables[4].TableName = "Pozycje";
                    myDataSet.Tables[5].TableName = "NieRozchodowane";
                    myDataSet.Tables[6].TableName = "NaglowkiSpisowZNatury";
                    myDataSet.Tables[7].TableName = "LinijkiSpisowZNatury";
                    myDataSet.Tables[8].TableName = "FakturyDoWZ";
                    myDataSet.Tables[9].TableName = "FakturyDoWzLinijki";
                    myDataSet.Tables[10].TableName = "FakturyDoWzPowiazania";
                    myDataSet.Tables[11].TableName = "ZamknieciaKas";
                    myDataSet.Tables[12].TableName = "NaglowkiDokumentowSprzedazy";
                    myDataSet.Tables[13].TableName = "NaglowkiDokumentowSprzedazyInfo";
                    myDataSet.Tables[14].TableName = "NaglowkiDokumentowSprzedazyObroty";


                    myDataSet.Tables[15].TableName = "NaglowkiDokumentowSprzedazyProwizje";
                    myDataSet.Tables[16].TableName = "LinijkiDokumentowSprzedazy";
                    myDataSet.Tables[17].TableName = "LinijkiDokumentowSprzedazyModyfikatory";
                    myDataSet.Tables[18].TableName = "LinijkiDokumentowSprzedazyOpenFood";
                    myDataSet.Tables[19].TableName = "UsunieteDokumentySprzedazy";

                    myDataSet.Tables[20].TableName = "DokumentyKasowoBankowe";
                    myDataSet.Tables[21].TableName = "PowiazanieKasaDostawy";
                    myDataSet.Tables[22].TableName = "PowiazanieKasaSprzedaz";
                    myDataSet.Tables[23].TableName = "UsunieteDokumentyKasowe";
                    myDataSet.Tables[24].TableName = "LinijkiUsuniete";
                    myDataSet.Tables[25].TableName = "Informacje";
                    myDataSet.Tables[26].TableName = "KontrahenciFirmy";
                    myDataSet.Tables[27].TableName = "FakturyZaliczki";
                    myDataSet.Tables[28].TableName = "UsunieteStany";

                    myDataSet.Tables[29].TableName = "PlanowanieWykonanieMenu";
                    myDataSet.Tables[30].TableName = "PlanowanieWykonanieMenuTransfery";
                    myDataSet.Tables[31].TableName = "LinijkiDokumentowSprzedazyZestawy";
                    myDataSet.Tables[32].TableName = "LinijkiDokumentowSprzedazyZestawyPowiazania";
                    myDataSet.Tables[33].TableName = "DokumentyDoPlanowania";

                    // Clears any .XML or .MAC file that carries one of these table names in the
                    // working directory. A file left from an earlier run therefore cannot reach
                    // the package when this run does not rewrite it.
                    for (int i=0; i<myDataSet.Tables.Count; i++)
                    {
                        System.IO.File.Delete(myDataSet.Tables[i].TableName.ToString()+".XML");
                        System.IO.File.Delete(myDataSet.Tables[i].TableName.ToString()+".MAC");
                    }
                    

                    // Packing happens only when DataSet2Files reports success. The pattern given
                    // to ZIP names every file with the chosen extension in the working directory,
                    // not only this set's tables.
                    if (DataSet2Files(ref myDataSet))
                    {
                        progressBar1.Value = 70;
                        if (bXML)
                        {    
                            // A failed ZIP is reported in a message box, and the pass continues.
                            if (!ZIP(".\\*.xml", NazwaPliku))
                            {
                                MessageBox.Show("Bład tworzenia Pliku " + NazwaPliku);
                            }
                        }
                        else
                        {    
                            if (!ZIP(".\\*.MAC", NazwaPliku))
                            {
                                MessageBox.Show("Bład tworzenia Pliku " + NazwaPliku);
                            }
                        }
                        progressBar1.Value = 100;
                    }

                    // The per-table files are removed again whether or not writing and packing
                    // succeeded.
                    for (int i = 0; i < myDataSet.Tables.Count; i++)
                    {
                        System.IO.File.Delete(myDataSet.Tables[i].TableName.ToString() + ".XML");
                        System.IO.File.Delete(myDataSet.Tables[i].TableName.ToString() + ".MAC");
                    }

                    // Fresh objects, so the detail export starts with an empty set and a command
                    // with no parameters.
                    myDataSet = new DataSet();  
                    Komenda = new SqlCommand();
                    
                    ZlogSQL("Koniec exportu danych głównych");
                }
                // Runs after the main export when both flags are set, and alone when only this
                // flag is set. It uses the same parameter values against ExportSzczegoly.
                if (CzySzczegoly)  // wciągnij SZCZEGÓŁOWO
                {
                    ZlogSQL("Uruchomienie exportu danych szczegółowych do centrali z lokalu nr " + NumerLokalu.ToString().Trim());
                    Komenda = new SqlCommand();
                    Komenda.CommandTimeout = 0;
                    
                    Komenda.CommandType = CommandType.StoredProcedure;
                    Komenda.CommandText="dbo.[ExportSzczegoly]";
                    Komenda.CommandType = CommandType.StoredProcedure;
                    
                    Komenda.Parameters.Add(new SqlParameter("@RETURN_VALUE", SqlDbType.Int, 4, ParameterDirection.ReturnValue, false, 0, 0, "", DataRowVersion.Current, null));
                    
                    Komenda.Parameters.Add(new SqlParameter("@CzyFull", SqlDbType.Bit, 1));
                    Komenda.Parameters.Add(new SqlParameter("@dzielnik", SqlDbType.BigInt, 8));
                    
                    Komenda.Parameters.Add(new SqlParameter("@LokaluID", SqlDbType.Int, 4));
                    
                    if (CzyFull)
                    {
                        Komenda.Parameters["@CzyFull"].Value=true;
                    }
                    else
                    {
                        Komenda.Parameters["@CzyFull"].Value=false;
                    }		

                    Komenda.Parameters["@dzielnik"].Value = Przesuniecie;
                    Komenda.Parameters["@LokaluID"].Value = NumerLokalu;
                    
                    Komenda.Connection = Polaczenie;
                    
                            
                    myAdapter = new SqlDataAdapter();
                    myAdapter.SelectCommand = Komenda;

                    // The set is named DaneSzczegoly, and its tables are renamed by position just
                    // like the main export.
                    myDataSet = new DataSet("DaneSzczegoly");
                    
                    try
                    {
                        // A failed Fill here also returns from the method and skips the period
                        // close, date.mem and the exit call.
                        myAdapter.Fill(myDataSet);
                    }
                    catch (Exception err)
                    {
                        MessageBox.Show(err.ToString());
                        return;
                    }

                    progressBar1.Value = 35;

                    // ExportSzczegoly must return at least these three result sets in this order.
                    // The first is named Informacje, the name the import reads as its control
                    // table.
                    myDataSet.Tables[0].TableName = "Informacje";
                    myDataSet.Tables[1].TableName = "WynikKasa";
                    myDataSet.Tables[2].TableName = "OpenFood";

                    for (int i = 0; i < myDataSet.Tables.Count; i++)
                    {
                        System.IO.File.Delete(myDataSet.Tables[i].TableName.ToString() + ".XML");
                        System.IO.File.Delete(myDataSet.Tables[i].TableName.ToString() + ".MAC");
                    }
                    

                    if (DataSet2Files(ref myDataSet))
                    {
                        progressBar1.Value = 70;
                        if (bXML)
                        {    
                            if (!ZIP(".\\*.xml", NazwaPlikuSzczegoly))
                            {
                                MessageBox.Show("Bład tworzenia Pliku " + NazwaPlikuSzczegoly);
                            }
                        }
                        else
                        {    
                            if (!ZIP(".\\*.MAC", NazwaPlikuSzczegoly))
                            {
                                MessageBox.Show("Bład tworzenia Pliku " + NazwaPlikuSzczegoly);
                            }
                        }
                        progressBar1.Value = 100;
                        // After packing, the fixed files szczegoly.xml and szczegoly.MAC are also
                        // deleted from the working directory.
                        File.Delete(".\\szczegoly.xml");
                        File.Delete(".\\szczegoly.MAC");

                    }

                    for (int i = 0; i < myDataSet.Tables.Count; i++)
                    {
                        System.IO.File.Delete(myDataSet.Tables[i].TableName.ToString() + ".XML");
                        System.IO.File.Delete(myDataSet.Tables[i].TableName.ToString() + ".MAC");
                    }
                    myDataSet = new DataSet();  
                    Komenda = new SqlCommand();  
                    ZlogSQL("Koniec exportu danych szczegółowych");
                }
                // Reached after whichever exports ran, and also when neither flag was set.
                // Parameter 184 holds a day count that triggers ZamknijOkresWLokalu when it is
                // positive.
                int iIlosDniWsteczTranzakcji = 0;
                KomendaKsieg = new SqlCommand();
                // The batch returns the parameter's value converted to int, 0 when that value is
                // NULL and 0 when row 184 does not exist, so the cast below has an int to unbox.
                KomendaKsieg.CommandText="if exists (select idparametru from parametry where idparametru=184) select convert(int,isnull(liczbowa,0)) from parametry where idparametru = 184 else select 0";
                KomendaKsieg.Connection = Polaczenie;
                try
                {
                    // A failure is shown and leaves the count at 0, which skips the period close.
                    iIlosDniWsteczTranzakcji = (int)KomendaKsieg.ExecuteScalar();
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.ToString());
                }
                if (iIlosDniWsteczTranzakcji > 0 )
                {
                    KomendaKsieg = new SqlCommand();
                    KomendaKsieg.CommandType = CommandType.StoredProcedure;
                    KomendaKsieg.CommandText="dbo.[ZamknijOkresWLokalu]";
                    KomendaKsieg.Parameters.Add(new SqlParameter("@Data", SqlDbType.SmallDateTime));
                    KomendaKsieg.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
                    // The cutoff is today minus the configured number of days at midnight. With 3
                    // it is the day three days before today, since Today carries no time part.
                    KomendaKsieg.Parameters["@Data"].Value=System.DateTime.Today.AddDays(-1*iIlosDniWsteczTranzakcji);
                    KomendaKsieg.Parameters["@RETURN_VALUE"].Direction = ParameterDirection.ReturnValue;
                    KomendaKsieg.Connection = Polaczenie;
                    try
                    {
                        // A failure of the period close is shown, and the pass still goes on to
                        // date.mem.
                        KomendaKsieg.ExecuteNonQuery();
                    }
                    catch (Exception err)
                    {
                        MessageBox.Show(err.ToString());
                    }                
                }
                // Parameter 183 is read the same way. A positive value makes the pass write
                // date.mem, and a failed read leaves it at 0, so the file is not written.
                int Przesuniecia = 0;
                KomendaData = new SqlCommand();
                KomendaData.CommandText="if exists (select idparametru from parametry where idparametru=183) select convert(int,isnull(liczbowa,0)) from parametry where idparametru = 183 else select 0";
                KomendaData.Connection = Polaczenie;
                try
                {
                    Przesuniecia = (int)KomendaData.ExecuteScalar();
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.ToString());
                }

                FileStream fs=null;
                if (Przesuniecia > 0 )
                {
                    try
                    {
                        // FileMode.Create replaces any existing date.mem, so the file holds only
                        // the two lines written by this run.
                        fs = new FileStream("date.mem", FileMode.Create, FileAccess.Write);
                        StreamWriter Plik = new StreamWriter(fs, Encoding.Default);
                        // The date is written as yyyy-MM-dd whatever the culture, and its dashes
                        // are removed, so the first line is yyyyMMdd.
                        string Data = System.DateTime.Today.ToString("yyyy-MM-dd").Replace("-","");
                        int iData = Convert.ToInt32(Data);
                        // The second line is derived from the eight-digit value N of the first as
                        // (3×N−251)×2. The product is computed in int before widening to Int64,
                        // and it cannot overflow: even N = 99999999 gives 599999492.
                        Int64 Pluczko = ((iData*3)-251)*2;
                        string sPluczko = Pluczko.ToString();
                        // The two lines are separated by CRLF, and no line break follows the
                        // second.
                        string Linia = Data+"\r\n"+sPluczko;
                    
                        Plik.Write(Linia);
                        Plik.Close();
                        fs.Close();
                    }
                    catch (Exception err)
                    {
                        MessageBox.Show(err.ToString());
                    }
                }
                // Application.Exit returns to the caller, so timer1_Tick still runs its own lines
                // after CoMaRobic.
                Application.Exit();
            }
            else // odczyt danych
            {
                // Import branch. The file .\GastroEx<NumerLokalu>.sem is created and held open for
                // the whole import, and closed before each return below and at the end.
                fsSem = File.Create(".\\GastroEx" + NumerLokalu.ToString() + ".sem");
                Komenda = new SqlCommand();
                Komenda.CommandType = CommandType.StoredProcedure;
                // With @wprost set to true, the procedure supplies the table list. Its row order
                // becomes the load order for both the main and the detail import, read through the
                // Nazwa column.
                Komenda.CommandText="dbo.[ListaTabelDoImportu]";
                Komenda.Parameters.Add(new SqlParameter("@wprost", SqlDbType.Bit, 1));
                Komenda.Parameters["@wprost"].Value=true;
                Komenda.Connection = Polaczenie;
                myAdapter = new SqlDataAdapter();
                myAdapter.SelectCommand = Komenda;
                StrukturaPlikow = new DataSet("KolejnoscTabel");
                try
                {
                    myAdapter.Fill(StrukturaPlikow);
                }
                catch (Exception err)
                {
                    // If the list cannot be read, the .sem file is released and nothing is
                    // unpacked or loaded.
                    MessageBox.Show(err.ToString());
                    fsSem.Close();
                    return;
                }

                //DOKUMENTY DO PLANOWANIA powinny być zasilane na końcu
                DataRow[] DokDoPlanowania = StrukturaPlikow.Tables[0].Select("Nazwa = 'DokumentyDoPlanowania'");
                DataRow Wstawka = StrukturaPlikow.Tables[0].NewRow();

                // The list must contain a DokumentyDoPlanowania row, or indexing the empty match
                // array throws. The row is deleted and AcceptChanges removes it; a new row with
                // numer 1000 is then appended, so the index loops reach it last. Only numer and
                // nazwa are filled, and the other columns keep their defaults. DataTable finds
                // "nazwa" as Nazwa because column lookup falls back to a case-insensitive match.
                DokDoPlanowania[0].Delete();
                StrukturaPlikow.Tables[0].AcceptChanges();
                Wstawka["numer"] = 1000;
                Wstawka["nazwa"] = "DokumentyDoPlanowania";
                StrukturaPlikow.Tables[0].Rows.Add(Wstawka);
                StrukturaPlikow.Tables[0].AcceptChanges();



                // Unpacking happens only when a new package exists. Without one, files extracted
                // earlier into the site folder are still loaded if Informacje is there.
                if (CzyMagazyn)  // odczytaj WSZYSTKO
                {
                    if (File.Exists(NazwaPliku))
                    {
                        ZlogSQL("Nowy plik danych głównych: "+NazwaPliku.Trim());

                        // Before unpacking, both formats of every listed table are deleted from
                        // the site folder, so no file from an older package is loaded together
                        // with the new one.
                        for (int i=0; i<StrukturaPlikow.Tables[0].Rows.Count; i++)
                        {
                            if (File.Exists(".\\" + NumerLokalu.ToString().Trim() + "\\" + StrukturaPlikow.Tables[0].Rows[i]["Nazwa"] + ".XML"))
                            {
                                File.Delete(".\\" + NumerLokalu.ToString().Trim() + "\\" + StrukturaPlikow.Tables[0].Rows[i]["Nazwa"] + ".XML");
                            }
                            if (File.Exists(".\\" + NumerLokalu.ToString().Trim() + "\\" + StrukturaPlikow.Tables[0].Rows[i]["Nazwa"] + ".MAC"))
                            {
                                File.Delete(".\\" + NumerLokalu.ToString().Trim() + "\\" + StrukturaPlikow.Tables[0].Rows[i]["Nazwa"] + ".MAC");
                            }
                        }    
                        // The target folder is named after the trimmed NumerLokalu, for example
                        // .\12 for site 12. A failed unpack stops the import before any data is
                        // touched.
                        if (!UNZIPFILE(NazwaPliku, ".\\" + NumerLokalu.ToString().Trim()))
                        {
                            ZlogSQL("Odczyt magazynu - Rozpakowanie pliku "+NazwaPliku+" nie powiodło się ");
                            Zlog("Odczyt magazynu - Rozpakowanie pliku "+NazwaPliku+" nie powiodło się ",true); 
                            fsSem.Close();
                            if (bMessage)
                            {
                                MessageBox.Show("Rozpakowanie pliku "+NazwaPliku+" nie powiodło się ");
                            }
                            return;
                        }
                        // The package is deleted once it is unpacked. If deletion throws, the
                        // import stops before any table is loaded.
                        if (File.Exists(NazwaPliku))
                        {
                            try
                            {
                                File.Delete(NazwaPliku);
                            }
                            catch(Exception err)
                            {
                                Zlog("Nie można skasować pliku " + NazwaPliku+"\n"+err.ToString(), false);
                                fsSem.Close();
                                if (bMessage)
                                {
                                    MessageBox.Show("Nie można skasować pliku " + NazwaPliku+"\n"+err.ToString());
                                }
                                return;
                            }
                        }
                    }

                    // The control table comes from the Informacje file in the chosen format.
                    // bOdczyt stays false when that file is missing; then nothing is loaded, but
                    // the cleanup after the block still runs.
                    DataSet TabelaKontrolna = new DataSet("TabelaKontrolna");

                    bool bOdczyt = false;

                    if (bXML)
                    {
                        if (File.Exists(".\\" + NumerLokalu.ToString().Trim() + "\\Informacje.XML"))
                        {
                            TabelaKontrolna = new DataSet("TabelaKontrolna");
                            TabelaKontrolna.ReadXml(".\\" + NumerLokalu.ToString().Trim() + "\\Informacje.XML");
                            bOdczyt = true;
                        }
                    }
                    else
                    {
                        if (File.Exists(".\\" + NumerLokalu.ToString().Trim() + "\\Informacje.MAC"))
                        {
                            TabelaKontrolna = new DataSet("TabelaKontrolna");
                            WciagajMAC(ref TabelaKontrolna, ".\\" + NumerLokalu.ToString().Trim() + "\\Informacje.MAC");
                            bOdczyt = true;
                        }
                    }

                    if (bOdczyt)
                    {
                        ZlogSQL("Uruchomienie importu danych głównych z lokalu nr "+ NumerLokalu.ToString().Trim());

                        // Compares the LokaluID text in the control table's first row with
                        // NumerLokalu as text, with no trimming. A mismatch ends the import before
                        // UsunDokumenty deletes anything.
                        if (TabelaKontrolna.Tables[0].Rows[0]["LokaluID"].ToString() != NumerLokalu.ToString())
                        {
                            ZlogSQL("Dane z nieprawidłowym numerem lokalu "+ TabelaKontrolna.Tables[0].Rows[0]["LokaluID"].ToString().Trim());   
                            Zlog("Próbujesz odczytywać dane pochodzące z lokalu nr "+TabelaKontrolna.Tables[0].Rows[0]["LokaluID"].ToString()+ 
                                " do lokalu nr "+NumerLokalu.ToString()+"\nOperacja nie jest możliwa.", true);   
                            fsSem.Close();
                            if (bMessage)
                            {
                                MessageBox.Show("Próbujesz odczytywać dane pochodzące z lokalu nr "+TabelaKontrolna.Tables[0].Rows[0]["LokaluID"].ToString()+ 
                                    " do lokalu nr "+NumerLokalu.ToString()+"\nOperacja nie jest możliwa.","NIEPRAWIDŁOWE DANE",MessageBoxButtons.OK,MessageBoxIcon.Hand);
                            }
                            return;
                        }
  
                        // Shows the first ten characters of the control table's Czas value
                        // together with its LokaluID.
                        Zlog("Odczyt danych głównych z dnia "+TabelaKontrolna.Tables[0].Rows[0]["Czas"].ToString().Substring(0,10)+" z lokalu nr "+TabelaKontrolna.Tables[0].Rows[0]["LokaluID"].ToString(), false);
                        label2.Text = "Odczyt danych głównych z dnia "+TabelaKontrolna.Tables[0].Rows[0]["Czas"].ToString().Substring(0,10)+" z lokalu nr "+TabelaKontrolna.Tables[0].Rows[0]["LokaluID"].ToString();
                        // DoEvents lets the labels and progress bar repaint during the long
                        // import. Ticks handled meanwhile see Robi set and do nothing.
                        Application.DoEvents();
                        progressBar1.Value = 0;
                        label1.Text = "...";
                        // Only the main import clears documents before loading, and a failure here
                        // stops the import before any file is read.
                        if ( !UsunDokumenty() )
                        {
                            ZlogSQL("Nie udało się usunąć dokumentów");
                            Zlog("Nie udało się usunąć dokumentów.",true);
                            fsSem.Close();
                            if (bMessage)
                            {
                                MessageBox.Show("Nie udało się usunąć dokumentów.","Błąd importu bazy",MessageBoxButtons.OK,MessageBoxIcon.Hand);
                            }
                            return;
                        }
                        // Reset before the loop and logged after it as the number of tables read.
                        iIloscZaimportowanyTabel=0;
                        for (int i=0; i<StrukturaPlikow.Tables[0].Rows.Count; i++)
                        {
                            // Progress is the share of list rows already passed; row 5 of 20 gives
                            // 25, so the loop itself never shows 100.
                            progressBar1.Value = ((i*100)/StrukturaPlikow.Tables[0].Rows.Count);
                            string Plik=".\\" + NumerLokalu.ToString().Trim() + "\\" + StrukturaPlikow.Tables[0].Rows[i]["Nazwa"] + (bXML?".XML":".MAC");
                            Application.DoEvents();
                            // A table with no file is skipped silently. A file that loads is
                            // deleted. The first file that fails ends the import and leaves itself
                            // and every later file in the folder.
                            if (System.IO.File.Exists(Plik))
                            {
                                Zlog("Odczyt magazynu - plik: "+Plik,true);
                                label1.Text = Plik;
                                Application.DoEvents();
                                if (  WypelnijTabele(StrukturaPlikow.Tables[0].Rows[i]["Nazwa"].ToString(),Plik) )
                                {   
                                    if (System.IO.File.Exists(Plik))
                                    {
                                        System.IO.File.Delete(Plik);
                                    }
                                }
                                else
                                {
                                    ZlogSQL("Nie udało się odczytać danych z pliku "+Plik.Trim());
                                    Zlog("Nie udało się przeczytać " + Plik,true );
                                    fsSem.Close();
                                    if (bMessage)
                                    {
                                        MessageBox.Show("Nie udało się przeczytać " + Plik,"Błąd importu bazy",MessageBoxButtons.OK,MessageBoxIcon.Hand);
                                    }
                                    return;
                                }
                            }          
                        }    
                        ZlogSQL("Odczyt danych głównych - ilosc odczytanych tabel: "+iIloscZaimportowanyTabel.ToString().Trim());                        
                    }
                    // Cleanup runs whether or not the import ran: the package, if still present,
                    // and the Informacje control file are deleted.
                    if (File.Exists(NazwaPliku))
                    {
                        File.Delete(NazwaPliku);
                    }
                    if (bXML)
                    {
                        if (File.Exists(".\\" + NumerLokalu.ToString().Trim() + "\\Informacje.XML"))
                            File.Delete(".\\" + NumerLokalu.ToString().Trim() + "\\Informacje.XML");
                    }
                    else
                    {
                        if (File.Exists(".\\" + NumerLokalu.ToString().Trim() + "\\Informacje.MAC"))
                            File.Delete(".\\" + NumerLokalu.ToString().Trim() + "\\Informacje.MAC");
                    }
                }

                // Follows the main import step by step with the folder suffix "szcz" (for example
                // .\12szcz) and the package NazwaPlikuSzczegoly, but without UsunDokumenty and
                // without a Zlog line for each file.
                if (CzySzczegoly)  // odczytaj SZCZEGÓŁOWO
                {
                    if (File.Exists(NazwaPlikuSzczegoly))
                    {
                        ZlogSQL("Nowy plik danych szczegółowych: "+NazwaPlikuSzczegoly);
                        // Stale files of every listed table are cleared from the detail folder
                        // before unpacking, as in the main import.
                        for (int i=0; i<StrukturaPlikow.Tables[0].Rows.Count; i++)
                        {
                            if (File.Exists(".\\" + NumerLokalu.ToString().Trim() + "szcz\\" + StrukturaPlikow.Tables[0].Rows[i]["Nazwa"] + ".XML"))
                            {
                                File.Delete(".\\" + NumerLokalu.ToString().Trim() + "szcz\\" + StrukturaPlikow.Tables[0].Rows[i]["Nazwa"] + ".XML");
                            }
                            if (File.Exists(".\\" + NumerLokalu.ToString().Trim() + "szcz\\" + StrukturaPlikow.Tables[0].Rows[i]["Nazwa"] + ".MAC"))
                            {
                                File.Delete(".\\" + NumerLokalu.ToString().Trim() + "szcz\\" + StrukturaPlikow.Tables[0].Rows[i]["Nazwa"] + ".MAC");
                            }
                        }   
                        if (!UNZIPFILE(NazwaPlikuSzczegoly, ".\\" + NumerLokalu.ToString().Trim() + "szcz"))
                        {
                            ZlogSQL("Odczyt magazynu - Rozpakowanie pliku "+NazwaPlikuSzczegoly+" nie powiodło się ");
                            Zlog("Odczyt magazynu - Rozpakowanie pliku "+NazwaPlikuSzczegoly+" nie powiodło się ",true);
                            fsSem.Close();
                            if (bMessage)
                            {
                                MessageBox.Show("Rozpakowanie pliku "+NazwaPlikuSzczegoly+" nie powiodło się ");
                            }
                            return;
                        }
                        if (File.Exists(NazwaPlikuSzczegoly))
                        {
                            try
                            {
                                File.Delete(NazwaPlikuSzczegoly);
                            }
                            catch(Exception err)
                            {
                                Zlog("Nie można skasować pliku " + NazwaPlikuSzczegoly+"\n"+err.ToString(), false);
                                fsSem.Close();
                                if (bMessage)
                                {
                                    MessageBox.Show("Nie można skasować pliku " + NazwaPlikuSzczegoly+"\n"+err.ToString());
                                }
                                return;
                            }
                        }
                    }
                    // The control file for this part is read from the detail folder, and the same
                    // LokaluID check follows.
                    DataSet TabelaKontrolna = new DataSet("TabelaKontrolna");

                    bool bOdczyt=false;
                    if (bXML)
                    {
                        if (File.Exists(".\\" + NumerLokalu.ToString().Trim() + "szcz\\Informacje.XML"))
                        {
                            TabelaKontrolna = new DataSet("TabelaKontrolna");
                            TabelaKontrolna.ReadXml(".\\" + NumerLokalu.ToString().Trim() + "szcz\\Informacje.XML");
                            bOdczyt=true;
                        }
                    }
                    else
                    {
                        if (File.Exists(".\\" + NumerLokalu.ToString().Trim() + "szcz\\Informacje.MAC"))
                        {
                            TabelaKontrolna = new DataSet("TabelaKontrolna");
                            WciagajMAC( ref TabelaKontrolna, ".\\" + NumerLokalu.ToString().Trim() + "szcz\\Informacje.MAC");
                            
                            bOdczyt=true;
                        }
                    }
                    if (bOdczyt)
                    {
                        ZlogSQL("Uruchomienie importu danych szczegółowych z lokalu nr "+ NumerLokalu.ToString().Trim());
                        // A LokaluID that differs from NumerLokalu stops the detail import before
                        // any detail table is loaded.
                        if (TabelaKontrolna.Tables[0].Rows[0]["LokaluID"].ToString() != NumerLokalu.ToString())
                        {
                            ZlogSQL("Dane z nieprawidłowym numerem lokalu "+ TabelaKontrolna.Tables[0].Rows[0]["LokaluID"].ToString().Trim());   
                            Zlog("Próbujesz odczytywać dane pochodzące z lokalu nr "+TabelaKontrolna.Tables[0].Rows[0]["LokaluID"].ToString()+ 
                                "do lokalu nr "+NumerLokalu.ToString()+"\nOperacja nie jest możliwa.", true);     
                            fsSem.Close();
                            if (bMessage)
                            {
                                MessageBox.Show("Próbujesz odczytywać dane pochodzące z lokalu nr "+TabelaKontrolna.Tables[0].Rows[0]["LokaluID"].ToString()+ 
                                    "do lokalu nr "+NumerLokalu.ToString()+"\nOperacja nie jest możliwa.","NIEPRAWIDŁOWE DANE",MessageBoxButtons.OK,MessageBoxIcon.Hand);
                            }
                            return;
                        }
                        Zlog("Odczyt danych szczegółowych z dnia "+TabelaKontrolna.Tables[0].Rows[0]["Czas"].ToString().Substring(0,10)+" z lokalu nr "+TabelaKontrolna.Tables[0].Rows[0]["LokaluID"].ToString(), false);
                        label2.Text = "Odczyt danych szczegółowych z dnia "+TabelaKontrolna.Tables[0].Rows[0]["Czas"].ToString().Substring(0,10)+" z lokalu nr "+TabelaKontrolna.Tables[0].Rows[0]["LokaluID"].ToString();
                        Application.DoEvents();
                        progressBar1.Value = 0;
                        label1.Text = "...";
                        iIloscZaimportowanyTabel=0;
                        // Same list order and stop-at-first-failure rule as the main loop; each
                        // loaded file is deleted.
                        for (int i=0; i<StrukturaPlikow.Tables[0].Rows.Count; i++)
                        {
                            progressBar1.Value = ((i*100)/StrukturaPlikow.Tables[0].Rows.Count);
                            string Plik=".\\" + NumerLokalu.ToString().Trim() + "szcz\\" + StrukturaPlikow.Tables[0].Rows[i]["Nazwa"] + (bXML?".XML":".MAC");
                            Application.DoEvents();
                            if (System.IO.File.Exists(Plik))
                            {
                                label1.Text = Plik;
                                if (  WypelnijTabele(StrukturaPlikow.Tables[0].Rows[i]["Nazwa"].ToString(),Plik) )
                                {   
                                    if (System.IO.File.Exists(Plik))
                                    {
                                        System.IO.File.Delete(Plik);
                                    }
                                }
                                else
                                {
                                    ZlogSQL("Nie udało się odczytać danych z pliku "+Plik.Trim());   
                                    Zlog("Nie udało się przeczytać " + Plik,true);
                                    fsSem.Close();
                                    if (bMessage)
                                    {
                                        MessageBox.Show("Nie udało się przeczytać " + Plik,"Błąd importu bazy",MessageBoxButtons.OK,MessageBoxIcon.Hand);
                                    }
                                    return;
                                }
                            }          
                        }    
                        ZlogSQL("Odczyt danych szczegółowych - ilosc odczytanych tabel: "+iIloscZaimportowanyTabel.ToString().Trim());
                    }
                    // Detail cleanup: the package and the Informacje control file are removed
                    // whether or not loading ran.
                    if (File.Exists(NazwaPlikuSzczegoly))
                    {
                        File.Delete(NazwaPlikuSzczegoly);
                    }
                    if (bXML)
                    {
                        if (File.Exists(".\\" + NumerLokalu.ToString().Trim() + "szcz\\Informacje.XML"))
                            File.Delete(".\\" + NumerLokalu.ToString().Trim() + "szcz\\Informacje.XML");
                    }
                    else
                    {
                        if (File.Exists(".\\" + NumerLokalu.ToString().Trim() + "szcz\\Informacje.MAC"))
                            File.Delete(".\\" + NumerLokalu.ToString().Trim() + "szcz\\Informacje.MAC");
                    }
                }    
                // The .sem file is released only after both parts are done.
                fsSem.Close();
                Application.Exit();
            }
        }
    
    /// <summary>
    /// Reads optional settings from the first row of the Ustawienia table in GastroExConfig.XML. A
    /// value that is missing or cannot be converted falls back to true. Without the file, bMessage
    /// and bWychodziGdyBlad keep the values they already had.
    /// </summary>
    private void Form1_Load(object sender, System.EventArgs e)
    {
        if (File.Exists(".\\GastroExConfig.XML"))
        {
            DataSet Konfiguracja = new DataSet();
            Konfiguracja.ReadXml(".\\GastroExConfig.XML");
            try
            {
                // Convert.ToBoolean accepts "true" or "false" in any letter case, so "True" gives
                // true. A value such as "1" throws, is caught and falls back to true.
                bMessage = Convert.ToBoolean(Konfiguracja.Tables["Ustawienia"].Rows[0]["CzyMessageBoxy"]);
            }
            catch
            {
                bMessage = true;
            }
            
            try
            {
                bWychodziGdyBlad = Convert.ToBoolean(Konfiguracja.Tables["Ustawienia"].Rows[0]["CzyWychodziGdyBlad"]);
            }
            catch
            {
                bWychodziGdyBlad = true;
            }
            
            
        }
    }
    private void sqlConnection1_InfoMessage(object sender, SqlInfoMessageEventArgs e)
    {
    }
    /// <summary>
    /// Starts the pass only while Robi is false, and CoMaRobic sets Robi at its start. When
    /// bMessage is false, the exit here also covers the early returns that skip the exit call
    /// inside CoMaRobic; otherwise the form stays open with the finished label.
    /// </summary>
    private void timer1_Tick(object sender, System.EventArgs e)
    {
        if (!Robi)
        {
            CoMaRobic();
            Zlog("koniec", false);
            label1.Text=" Z A K O Ń C Z O N O ";       
            if (!bMessage)
            {
                Application.Exit();
            }
        }
        
    }
}
}
