/*
 * Applies the deletions recorded by one outlet to the SQL Server database. Five sections run in a
 * fixed order: document lines, cash documents, warehouse documents, sales documents and stock
 * records. Each section reads one file from the outlet's folder, as XML or MAC depending on bXML.
 * It shifts the local IDs by Przesuniecie*NumerLokalu and removes rows through SQL text or stored
 * procedures on the shared connection Polaczenie. A file is deleted once its section finishes; a
 * read error, an SQL exception or certain result codes make UsunDokumenty return false at once,
 * keeping that file and skipping the later sections.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace GASTROEX
{
	public partial class Form1 : System.Windows.Forms.Form
	{		

		/// <summary>
		/// The file as it lies on disk. The export writes its tables under their mixed-case names
		/// (LinijkiUsuniete.XML) and the deletions ask for them in upper case, which Windows
		/// finds under any case; elsewhere the folder is searched without regard to case.
		/// </summary>
		private static string NaDysku(string plik)
		{
			// The backslash path is converted to the platform separator only for the folder scan;
			// the first existence check uses the path exactly as given.
			string lokalny = plik.Replace('\\', Path.DirectorySeparatorChar);
			string katalog = Path.GetDirectoryName(lokalny);
			// A path that already exists, or whose folder is missing, comes back unchanged; in the
			// second case the caller's File.Exists fails and that section does nothing.
			if (File.Exists(plik) || !Directory.Exists(katalog)) return plik;
			// The first file whose name matches ignoring case is returned with its real on-disk
			// spelling; if no name matches, the original path is returned.
			foreach (string naDysku in Directory.GetFiles(katalog))
				if (string.Equals(Path.GetFileName(naDysku), Path.GetFileName(lokalny), StringComparison.OrdinalIgnoreCase)) return naDysku;
			return plik;
		}

		#region Usuwanie dokumentów

		/// <summary>
		/// Returns true only when all five sections finish without an early exit. Each section sits
		/// in its own block, so the same local names can be declared again.
		/// </summary>
		private bool UsunDokumenty()
		{
			//Poczatek procedury usuwajacej linijki dokumentów
			{
			string wybrany_plik;
			DataSet ds;
			// Paths are relative to the working directory, in a subfolder named after the outlet
			// number. bXML chooses between the XML form read by DataSet.ReadXml and the MAC form
			// read by WciagajMAC.
			if(bXML )wybrany_plik=@".\" + NumerLokalu.ToString().Trim() + @"\LINIJKIUSUNIETE.XML";
			else wybrany_plik=@".\" + NumerLokalu.ToString().Trim() + @"\LINIJKIUSUNIETE.MAC";		
			wybrany_plik=NaDysku(wybrany_plik);
			// A missing file means there are no deletions of this kind, and the method moves on to
			// the next section.
			if(File.Exists(wybrany_plik))
			{
				try{
					ds=new DataSet();
					if(bXML )ds.ReadXml(wybrany_plik);
					else WciagajMAC(ref ds,wybrany_plik);
				}
				catch(Exception ex)
				{
					// A read failure is logged and, when bMessage is set, also shown; the method
					// then returns false, so this file stays on disk and no later section runs.
					Zlog("Odczyt danych z pliku \n" + wybrany_plik + " \nnie powiódł się z następującej przyczyny \n" +
						"Procedura zwróciła błąd \n " + ex.ToString(),true);
					if(this.bMessage)
					{
						MessageBox.Show("Odczyt danych z pliku \n" + wybrany_plik + " \nnie powiódł się z następującej przyczyny \n" +
							"Procedura zwróciła błąd \n " + ex.ToString());
					}
					return false;
				}
				// Four text commands are created once on Polaczenie and reused for every row; only
				// CommandText changes from row to row.
				SqlCommand komenda_zestawyPowiazania=new SqlCommand();
				komenda_zestawyPowiazania.CommandType=System.Data.CommandType.Text;
				komenda_zestawyPowiazania.Connection=Polaczenie;
				SqlCommand komenda_linijkiSprzedazy=new SqlCommand();
				komenda_linijkiSprzedazy.CommandType=System.Data.CommandType.Text;
				komenda_linijkiSprzedazy.Connection=Polaczenie;				
				SqlCommand komenda_linijkiMagazyn=new SqlCommand();
				komenda_linijkiMagazyn.CommandType=System.Data.CommandType.Text;
				komenda_linijkiMagazyn.Connection=Polaczenie;			
				SqlCommand komenda_spisyZNatury=new SqlCommand();
				komenda_spisyZNatury.CommandType=System.Data.CommandType.Text;
				komenda_spisyZNatury.Connection=Polaczenie;
				// Only the first table of the file is read. The three flags are tested
				// independently, so one row can remove the same document ID and position from the
				// sales, warehouse and stocktake tables.
				for ( int i=0 ;i<ds.Tables[0].Rows.Count ;i++)
				{
					// A row counts as a sales line only when CzySprzedaz converts to exactly 1;
					// any other value skips this branch.
					if(KonwTin(ds.Tables[0].Rows[i]["CzySprzedaz"])==1)
					{
						// Local document IDs are shifted by Przesuniecie*NumerLokalu so they match
						// the central IDs. For example, with Przesuniecie 10000000000 and outlet 3,
						// local ID 42 becomes 30000000042.
						long idd =this.KonwBig(ds.Tables[0].Rows[i]["IDDokumentu"])+Przesuniecie*NumerLokalu;
						string doIdd=idd.ToString();
						int poz=this.KonwSma(ds.Tables[0].Rows[i]["Pozycja"]);
						string doPoz=poz.ToString();

						// The rows in LinijkiDokumentowSprzedazyZestawyPowiazania for this
						// document and position are removed before the sales line itself. An SQL
						// exception in either delete ends the whole method with false.
						komenda_zestawyPowiazania.CommandText="delete from LinijkiDokumentowSprzedazyZestawyPowiazania " +
							"where DokumentuID="+doIdd+" and PozycjaLDS="+doPoz;
						try
						{
							komenda_zestawyPowiazania.ExecuteNonQuery();
						}
						catch(Exception ex)
						{
							Zlog("Błąd wykonania SQL " + wybrany_plik + " Procedura zwróciła błąd \n" +
								ex.ToString(),true);
							if(this.bMessage)
							{
								MessageBox.Show("Procedura zwróciła błąd \n" + ex.ToString(),"Błąd wykonania SQL " + wybrany_plik,
									MessageBoxButtons.OK,MessageBoxIcon.Hand);
							}
							return false;							
						}
						komenda_linijkiSprzedazy.CommandText="delete from LinijkiDokumentowSprzedazy " +
							"where DokumentuID="+doIdd+" and Pozycja="+doPoz;
						try
						{
							komenda_linijkiSprzedazy.ExecuteNonQuery();
						}
						catch(Exception ex)
						{
							Zlog("Błąd wykonania SQL " + wybrany_plik + " Procedura zwróciła błąd \n" +
								ex.ToString(),true);
							if(this.bMessage)
							{
								MessageBox.Show("Procedura zwróciła błąd \n" + ex.ToString(),"Błąd wykonania SQL " + wybrany_plik,
									MessageBoxButtons.OK,MessageBoxIcon.Hand);
							}
							return false;							
						}
					}
					// The warehouse branch derives the same shifted ID and position from the row
					// and deletes the matching row from Pozycje.
					if(KonwTin(ds.Tables[0].Rows[i]["CzyMagazyn"])==1)
					{
						long idd =this.KonwBig(ds.Tables[0].Rows[i]["IDDokumentu"])+Przesuniecie*NumerLokalu;
						string doIdd=idd.ToString();
						int poz=this.KonwSma(ds.Tables[0].Rows[i]["Pozycja"]);
						string doPoz=poz.ToString();
						komenda_linijkiMagazyn.CommandText="delete from Pozycje " +
							"where DokumentuID="+doIdd+" and Pozycja="+doPoz;
						try
						{
							komenda_linijkiMagazyn.ExecuteNonQuery();
						}
						catch(Exception ex)
						{
							Zlog("Błąd wykonania SQL " + wybrany_plik + " Procedura zwróciła błąd \n" +
								ex.ToString(),true);
							if(this.bMessage)
							{
								MessageBox.Show("Procedura zwróciła błąd \n" + ex.ToString(),"Błąd wykonania SQL " + wybrany_plik,
									MessageBoxButtons.OK,MessageBoxIcon.Hand);
							}
							return false;							
						}
					}
					if(KonwTin(ds.Tables[0].Rows[i]["CzySpisZNatury"])==1)
					{
						// Stocktake lines are imported in the outlet's range (ILinijkiSpisowZNatury),
						// so they are deleted there too, like the sales and warehouse lines above.
						long idd =this.KonwBig(ds.Tables[0].Rows[i]["IDDokumentu"])+Przesuniecie*NumerLokalu;
						string doIdd=idd.ToString();
						int poz=this.KonwSma(ds.Tables[0].Rows[i]["Pozycja"]);
						string doPoz=poz.ToString();
						komenda_spisyZNatury.CommandText="delete from LinijkiSpisowZNatury " +
							"where DokumentuID="+doIdd+" and Pozycja="+doPoz;
						try
						{
							komenda_spisyZNatury.ExecuteNonQuery();
						}
						catch(Exception ex)
						{
							Zlog("Błąd wykonania SQL " + wybrany_plik + " Procedura zwróciła błąd \n" +
								ex.ToString(),true);
							if(this.bMessage)
							{
								MessageBox.Show("Procedura zwróciła błąd \n" + ex.ToString(),"Błąd wykonania SQL " + wybrany_plik,
									MessageBoxButtons.OK,MessageBoxIcon.Hand);
							}
							return false;							
						}
					}
				}	
			}
			// The file is removed only when every row was processed without an exception. If the
			// file was never there, this check simply finds nothing.
			if(File.Exists(wybrany_plik))File.Delete(wybrany_plik);
			}

			// Poczatek procedury usuwajacej dokumenty kasowe
			{
					
			string wybrany_plik;
			DataSet ds;
			if(bXML )wybrany_plik=@".\" + NumerLokalu.ToString().Trim() + @"\USUNIETEDOKUMENTYKASOWE.XML";
			else wybrany_plik=@".\" + NumerLokalu.ToString().Trim() + @"\USUNIETEDOKUMENTYKASOWE.MAC";		
			wybrany_plik=NaDysku(wybrany_plik);
			if(File.Exists(wybrany_plik))
			{	
				try{
					ds=new DataSet();
					if(bXML )ds.ReadXml(wybrany_plik);
					else WciagajMAC(ref ds,wybrany_plik);
				}
				catch(Exception ex)
				{
					Zlog("Odczyt danych z pliku \n" + wybrany_plik + " \nnie powiódł się z następującej przyczyny \n" +
						"Procedura zwróciła błąd \n " + ex.ToString(),true);
					if(this.bMessage)
					{
						MessageBox.Show("Odczyt danych z pliku \n" + wybrany_plik + " \nnie powiódł się z następującej przyczyny \n" +
							"Procedura zwróciła błąd \n " + ex.ToString());
					}
					// As with the lines file, a read error here ends the method before any
					// procedure is called.
					return false;
				}

				// Komenda is a field shared by the later sections. Creating a fresh SqlCommand
				// here keeps parameters added by another section from carrying over.
				Komenda=new SqlCommand();
				Komenda.CommandText = "dbo.[UsunDokumentKasowy]"; 
				Komenda.CommandType = System.Data.CommandType.StoredProcedure;
				Komenda.Connection =Polaczenie;

				Komenda.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.BigInt, 8));
				// @wynik is an output parameter in which the procedure returns its result code,
				// which is read after each call.
				Komenda.Parameters.Add(new SqlParameter("@wynik", System.Data.SqlDbType.BigInt, 8, System.Data.ParameterDirection.Output, false, ((System.Byte) (0)), ((System.Byte) (0)), "", System.Data.DataRowVersion.Current, null));
				for ( int i=0 ;i<ds.Tables[0].Rows.Count ;i++)
				{
					Komenda.Parameters["@ID"].Value=KonwBig(ds.Tables[0].Rows[i]["IDDokumentu"])+Przesuniecie*NumerLokalu;
					// Only a negative @wynik counts as a failure below; the 1000 written here
					// before each call is not negative.
					Komenda.Parameters["@wynik"].Value=1000;
					try
					{
						Komenda.ExecuteNonQuery();
					}
					catch(Exception ex)
					{
						Zlog("Błąd wykonania SQL " + wybrany_plik + " Procedura zwróciła błąd \n" +
							ex.ToString(),true);
						if(this.bMessage)
						{
							MessageBox.Show("Procedura zwróciła błąd \n" + ex.ToString(),"Błąd wykonania SQL " + wybrany_plik,
								MessageBoxButtons.OK,MessageBoxIcon.Hand);
						}
						return false;							
					}

					// A result of -1, whose message says the document was deleted earlier, is only
					// logged and the loop goes on. Any other negative code is logged and the
					// method returns false, so this file is kept and the warehouse, sales and
					// stock sections are skipped.
					long bladDB=KonwBig(Komenda.Parameters["@wynik"].Value);
					if(bladDB<0)
					{
						if(bladDB==-1){

							Zlog("Nie można usunąć dokumentu kasowego " + KonwBig(Komenda.Parameters["@ID"].Value).ToString() +" - został usunięty wcześniej",false);
						}
						else
						{
							Zlog("Nie można usunąć dokumentu kasowego " + KonwBig(Komenda.Parameters["@ID"].Value).ToString()+"\n Procedura zwróciła kod błędu: "+bladDB.ToString(),true);
							return false;
						}
					}
				}
			}
			if(File.Exists(wybrany_plik))File.Delete(wybrany_plik);
			}

			// Poczatek procedury usuwajacej dokumenty magazynowe
			{			
			string wybrany_plik;
			DataSet ds;
			if(bXML )wybrany_plik=@".\" + NumerLokalu.ToString().Trim() + @"\TRANUSUNIETE.XML";
			else wybrany_plik=@".\" + NumerLokalu.ToString().Trim() + @"\TRANUSUNIETE.MAC";		
			wybrany_plik=NaDysku(wybrany_plik);
			if(File.Exists(wybrany_plik))
			{
				try{
					ds=new DataSet();
					if(bXML )ds.ReadXml(wybrany_plik);
					else WciagajMAC(ref ds,wybrany_plik);
				}
				catch(Exception ex)
				{
					Zlog("Odczyt danych z pliku \n" + wybrany_plik + " \nnie powiódł się z następującej przyczyny \n" +
						"Procedura zwróciła błąd \n " + ex.ToString(),true);
					if(this.bMessage)
					{
						MessageBox.Show("Odczyt danych z pliku \n" + wybrany_plik + " \nnie powiódł się z następującej przyczyny \n" +
							"Procedura zwróciła błąd \n " + ex.ToString());
					}
					return false;
				}
				Komenda=new SqlCommand();
				Komenda.CommandText = "dbo.[UsunDokument]"; 
				Komenda.CommandType = System.Data.CommandType.StoredProcedure;
				Komenda.Connection =Polaczenie;

				// UsunDokument takes @IDDokumentu rather than @ID, because stored-procedure
				// parameters are bound by name.
				Komenda.Parameters.Add(new SqlParameter("@IDDokumentu", System.Data.SqlDbType.BigInt, 8));
				Komenda.Parameters.Add(new SqlParameter("@wynik", System.Data.SqlDbType.BigInt, 8, System.Data.ParameterDirection.Output, false, ((System.Byte) (0)), ((System.Byte) (0)), "", System.Data.DataRowVersion.Current, null));

				for ( int i=0 ;i<ds.Tables[0].Rows.Count ;i++)
				{
					Komenda.Parameters["@IDDokumentu"].Value=KonwBig(ds.Tables[0].Rows[i]["IDDokumentu"])+Przesuniecie*NumerLokalu;
					Komenda.Parameters["@wynik"].Value=1000;
					try
					{
						Komenda.ExecuteNonQuery();
					}
					catch(Exception ex)
					{
						Zlog("Błąd wykonania SQL " + wybrany_plik + " Procedura zwróciła błąd \n" +
							ex.ToString(),true);
						if(this.bMessage)
						{
							MessageBox.Show("Procedura zwróciła błąd \n" + ex.ToString(),"Błąd wykonania SQL " + wybrany_plik,
								MessageBoxButtons.OK,MessageBoxIcon.Hand);
						}
						return false;							
					}

					// In this section no negative result code returns false. -1 is passed over
					// silently, -2 and -3 are logged as a closed accounting period, -11 triggers
					// the retry below, and any other code is logged. In every one of these cases
					// the file is deleted afterwards.
					long bladDB=KonwBig(Komenda.Parameters["@wynik"].Value);
					if(bladDB<0)
					{
						if(bladDB==-1){
						}
						else if(bladDB==-2 || bladDB==-3)
						{
							Zlog("Nie można usunąć dokumentu magazynowego " + KonwBig(Komenda.Parameters["@IDDokumentu"].Value).ToString() +" - jest w zamkniętym okresie księgowym",false);
						}
						else if(bladDB==-11)
						{
							// For -11, the stocktake headers that point at this warehouse document
							// are unlinked first, and then the same procedure call is run again.
							// A negative @wynik from the second run is logged like an unknown code.
							Komenda2=new SqlCommand();
							// The update rebuilds the shifted ID from the file row, giving the
							// same value that @IDDokumentu holds.
							Komenda2.CommandText = "update NaglowkiSpisowZNatury set DokumentuMagazynowegoID = null where DokumentuMagazynowegoID = " + 	
								(KonwBig(ds.Tables[0].Rows[i]["IDDokumentu"])+Przesuniecie*NumerLokalu).ToString();
							Komenda2.CommandType = System.Data.CommandType.Text;
							Komenda2.Connection =Polaczenie;
							try
							{
								Komenda2.ExecuteNonQuery();
								// The retry reuses Komenda with its parameters unchanged, so it
								// sends the same document ID; @wynik is then read again from this
								// second run.
								Komenda.ExecuteNonQuery();
							}
							catch(Exception ex)
							{
								Zlog("Błąd wykonania SQL " + wybrany_plik + " Procedura zwróciła błąd \n" +
									ex.ToString(),true);
								if(this.bMessage)
								{
									MessageBox.Show("Procedura zwróciła błąd \n" + ex.ToString(),"Błąd wykonania SQL " + wybrany_plik,
										MessageBoxButtons.OK,MessageBoxIcon.Hand);
								}
								return false;							
							}
							bladDB=KonwBig(Komenda.Parameters["@wynik"].Value);
							if(bladDB<0)
							{
								Zlog("Nie można usunąć dokumentu magazynowego " + KonwBig(Komenda.Parameters["@IDDokumentu"].Value).ToString()+"\n Procedura zwróciła kod błędu: "+bladDB.ToString(),true);
							}
						}
						else
						{
							Zlog("Nie można usunąć dokumentu magazynowego " + KonwBig(Komenda.Parameters["@IDDokumentu"].Value).ToString()+"\n Procedura zwróciła kod błędu: "+bladDB.ToString(),true);
						}
					}
				}
			}
			// As in the other sections, an early return above leaves TRANUSUNIETE on disk.
			if(File.Exists(wybrany_plik))File.Delete(wybrany_plik);
			}


			//Poczatek procedury usuwajacej dokumenty sprzedazy
			{
			
			string wybrany_plik;
			DataSet ds;
			if(bXML )wybrany_plik=@".\" + NumerLokalu.ToString().Trim() + @"\USUNIETEDOKUMENTYSPRZEDAZY.XML";
			else wybrany_plik=@".\" + NumerLokalu.ToString().Trim() + @"\USUNIETEDOKUMENTYSPRZEDAZY.MAC";		
			wybrany_plik=NaDysku(wybrany_plik);
			if(File.Exists(wybrany_plik))
			{
				try{
					ds=new DataSet();
					if(bXML )ds.ReadXml(wybrany_plik);
					else WciagajMAC(ref ds,wybrany_plik);
				}
				catch(Exception ex)
				{
					Zlog("Odczyt danych z pliku \n" + wybrany_plik + " \nnie powiódł się z następującej przyczyny \n" +
						"Procedura zwróciła błąd \n " + ex.ToString(),true);
					if(this.bMessage)
					{
						MessageBox.Show("Odczyt danych z pliku \n" + wybrany_plik + " \nnie powiódł się z następującej przyczyny \n" +
							"Procedura zwróciła błąd \n " + ex.ToString());
					}
					return false;
				}

				Komenda=new SqlCommand();
				Komenda.CommandText = "dbo.[UsunDokumentSprzedazy]"; 
				Komenda.CommandType = System.Data.CommandType.StoredProcedure;
				Komenda.Connection =Polaczenie;

				// UsunDokumentSprzedazy takes a bit flag @rodzajusuwania, set to 0 for every row,
				// and returns its code as int rather than bigint.
				Komenda.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.BigInt, 8));
				Komenda.Parameters.Add(new SqlParameter("@rodzajusuwania", System.Data.SqlDbType.Bit, 1));
				Komenda.Parameters.Add(new SqlParameter("@wynik", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Output, false, ((System.Byte) (0)), ((System.Byte) (0)), "", System.Data.DataRowVersion.Current, null));  

				for ( int i=0 ;i<ds.Tables[0].Rows.Count ;i++)
				{
					// Unlike the other sections, this file names its ID column DokumentuID. The
					// Przesuniecie*NumerLokalu shift is applied in the same way.
					Komenda.Parameters["@ID"].Value=KonwBig(ds.Tables[0].Rows[i]["DokumentuID"])+Przesuniecie*NumerLokalu;
					Komenda.Parameters["@rodzajusuwania"].Value=0;
					Komenda.Parameters["@wynik"].Value=1000;
					try
					{
						Komenda.ExecuteNonQuery();
					}
					catch(Exception ex)
					{
						Zlog("Błąd wykonania SQL " + wybrany_plik + " Procedura zwróciła błąd \n" +
							ex.ToString(),true);
						if(this.bMessage)
						{
							MessageBox.Show("Procedura zwróciła błąd \n" + ex.ToString(),"Błąd wykonania SQL " + wybrany_plik,
								MessageBoxButtons.OK,MessageBoxIcon.Hand);
						}
						return false;							
					}

					// The int code is converted with KonwInt and stored in a long. -1 is ignored.
					// -2, -4 and -5 are logged with their reasons: already issued from stock, bill
					// headers exist, or the document was corrected. Any other negative code is
					// also logged. None of these returns false.
					long bladDB=KonwInt(Komenda.Parameters["@wynik"].Value);
					if(bladDB<0)
					{
						if(bladDB==-1){
						}
						else if(bladDB==-2)
						{
							Zlog("Nie można usunąć dokumentu sprzedaży " + KonwBig(Komenda.Parameters["@ID"].Value).ToString() +" - został już rozchodowany",false);
						}
						else if(bladDB==-4)
						{
							Zlog("Nie można usunąć dokumentu sprzedaży " + KonwBig(Komenda.Parameters["@ID"].Value).ToString() +" - istnieją nagłówki rachunków",false);
						}
						else if(bladDB==-5)
						{
							Zlog("Nie można usunąć dokumentu sprzedaży " + KonwBig(Komenda.Parameters["@ID"].Value).ToString() +" - dokument był korygowany",false);
						}
						else
						{
							Zlog("Nie można usunąć dokumentu sprzedazy " + KonwBig(Komenda.Parameters["@ID"].Value).ToString()+"\n Procedura zwróciła kod błędu: "+bladDB.ToString(),true);
						}
					}
				}
			}
			if(File.Exists(wybrany_plik))File.Delete(wybrany_plik);
			}

			//Poczatek procedury usuwajacej kartoteki towarowe
			{
			
			string wybrany_plik;
			DataSet ds;
			if(bXML )wybrany_plik=@".\" + NumerLokalu.ToString().Trim() + @"\USUNIETESTANY.XML";
			else wybrany_plik=@".\" + NumerLokalu.ToString().Trim() + @"\USUNIETESTANY.MAC";		
			wybrany_plik=NaDysku(wybrany_plik);
			if(File.Exists(wybrany_plik))
			{
				try{
					ds=new DataSet();
					if(bXML )ds.ReadXml(wybrany_plik);
					else WciagajMAC(ref ds,wybrany_plik);
				}
				catch(Exception ex)
				{
					Zlog("Odczyt danych z pliku \n" + wybrany_plik + " \nnie powiódł się z następującej przyczyny \n" +
						"Procedura zwróciła błąd \n " + ex.ToString(),true);
					if(this.bMessage)
					{
						MessageBox.Show("Odczyt danych z pliku \n" + wybrany_plik + " \nnie powiódł się z następującej przyczyny \n" +
							"Procedura zwróciła błąd \n " + ex.ToString());
					}
					return false;
				}

				// When DelStany.dat exists in the working directory, one statement removes every
				// Stany row for the warehouses whose lokaluid equals this outlet, and the rows
				// read from the file are not used. The file still has to be read successfully
				// first, and it is deleted afterwards.
				if(File.Exists(".\\DelStany.dat"))
				{
					Komenda=new SqlCommand();
					Komenda.CommandText="delete from stany where magazynuid in (select idmagazynu from magazyny where lokaluid = " + NumerLokalu.ToString() + " )";
					Komenda.CommandType=System.Data.CommandType.Text;
					Komenda.Connection=Polaczenie;

					try
					{
						Komenda.ExecuteNonQuery();
					}
					catch(Exception ex)
					{
						Zlog("Błąd kasowania stanów dla lokalu " + NumerLokalu.ToString() +"\n Procedura zwróciła błąd \n" +
							ex.ToString(),true);
						if(this.bMessage)
						{
							MessageBox.Show("Błąd kasowania stanów dla lokalu " + NumerLokalu.ToString() +"\n Procedura zwróciła błąd \n" + ex.ToString(),"Błąd wykonania SQL " + wybrany_plik,
								MessageBoxButtons.OK,MessageBoxIcon.Hand);
						}
						return false;							
					}
				}
				else
				{
					for ( int i=0 ;i<ds.Tables[0].Rows.Count ;i++)
					{
						Komenda=new SqlCommand();
						// IDPartii is shifted by Przesuniecie*NumerLokalu, but MagazynuID is used
						// as read from the file.
						long idp =this.KonwBig(ds.Tables[0].Rows[i]["IDPartii"])+Przesuniecie*NumerLokalu;
						string doIDP=idp.ToString();
						int idm=this.KonwSma(ds.Tables[0].Rows[i]["MagazynuID"]);
						string doIDM=idm.ToString();
						// Each row removes the stock record of one batch in one warehouse; a pair
						// that is not found deletes nothing and raises no error.
						Komenda.CommandText="delete from Stany where IDPartii="+doIDP+" and MagazynuID="+doIDM;
						Komenda.CommandType=System.Data.CommandType.Text;
						Komenda.Connection=Polaczenie;
						try
						{
							Komenda.ExecuteNonQuery();
						}
						catch(Exception ex)
						{
							// The error text adds the two IDs of the failing delete, so the row
							// can be found in the log.
							Zlog("Błąd wykonania SQL " + wybrany_plik + " Procedura zwróciła błąd \n" +
								ex.ToString() + " @IDPartii="+doIDP.Trim()+" @MagazynuID="+doIDM.Trim(),true);
							if(this.bMessage)
							{
								MessageBox.Show("Procedura zwróciła błąd \n" + ex.ToString(),"Błąd wykonania SQL " + wybrany_plik +
									" @IDPartii="+doIDP.Trim()+" @MagazynuID="+doIDM.Trim(),
									MessageBoxButtons.OK,MessageBoxIcon.Hand);
							}
							return false;							
						}
					}
				}
			}
			if(File.Exists(wybrany_plik))File.Delete(wybrany_plik);
			}
			// Reached only when no section returned early. Negative result codes from the
			// warehouse and sales procedures do not prevent a true result.
			return true;
			#endregion
		}
		
	}
}
