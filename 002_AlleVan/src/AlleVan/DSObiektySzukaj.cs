using System;

namespace AlleVan
{
	/// <summary>
	/// Klasa statyczna, dokonująca szeregu operacji na DSObiekty
	/// </summary>
	public class DSObiektySzukaj
	{
		/// <summary>
		/// Every member is static, so an instance holds no state and need not be created.
		/// </summary>
		public DSObiektySzukaj()
		{
		}

		#region Metody publiczne
		/// <summary>
		/// Metoda pozwalajaca porownac typy obiektow. Chodzi o porow-
		/// nanie typow, np. jezeli otrzymamy FN,TF i IF porownywany ma 
		/// byc typ FN; jezeli otrzymamy TR,TR to porownywane maja byc 
		/// typu TR;
		/// </summary>
		/// <param name="strTyp1"></param>
		/// <param name="strTyp2"></param>
		/// <returns></returns>
		public static bool TypyZgodne(string strTyp1,string strTyp2)
		{
			// Po zatrymaniu wszystkie typy pokryc:
			//
			// FN Scalar function
			// P Procedure
			// TR SQL DML Trigger
			// U Table user defined
			// V View
			// IF Inlined Table Function
			// TF Table-Valued Function
			//
			// Ponieważ nie wszystkie baza danych są w stanie rozróżnić
			// TF,IF,FN ujednolicimy typy TF i IF do typu FN
			//
			strTyp1=strTyp1.Trim().ToUpper();
			// Both codes are trimmed and upper-cased, so padding and letter case never affect the
			// result. A null code throws NullReferenceException here.
			strTyp2=strTyp2.Trim().ToUpper();
			// FN, IF and TF are folded into FN on both sides. Every other code is compared as it
			// stands after normalisation.
			if(strTyp1=="FN"||strTyp1=="IF"||strTyp1=="TF")
				strTyp1="FN";
			if(strTyp2=="FN"||strTyp2=="IF"||strTyp2=="TF")
				strTyp2="FN";

			// For example, (" tf", "FN") gives true, ("IF", "TF") gives true, ("TR", "TR") gives
			// true and ("P", "FN") gives false.
			return (strTyp1==strTyp2);			
		}

		/// <summary>
		/// W tablicy obiektów (dsObiekty), znajdą obiekt: strTyp strNazwa, i zwróć referencję
		/// do obiektu w dataTable. Jeśli obiektu nie ma, zwróć null.
		/// </summary>
		/// <param name="strTyp">Typ obiektu (FN, P, TR, U lub V)</param>
		/// <param name="strNazwa">Nazwa obiektu</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.ObiektyRow ZnajdzObiekt(DSObiekty dsObiekty, string strTyp,string strNazwa)
		{
			// Returns the first match in table order, so a later duplicate is never returned. Each
			// call scans the whole table.
			DSObiekty.ObiektyRow dtrResult=null;

			// The type goes through TypyZgodne, so asking for "FN" also finds rows stored as IF or
			// TF. Names match case-insensitively, and ToUpper uses the current culture.
			for(int i=0;i<dsObiekty.Obiekty.Count;i++)
				if(TypyZgodne(dsObiekty.Obiekty[i].Typ,strTyp) && dsObiekty.Obiekty[i].Nazwa.Trim().ToUpper()==strNazwa.Trim().ToUpper())
				{
					dtrResult=dsObiekty.Obiekty[i];
					break;
				}

			return dtrResult;
		}


		/// <summary>
		/// W tablicy powiązań (dsObiekty), znajdą powiązanie: Na podstawie typu zależna, i nazwy i typu "nadrzędnej"
		/// oraz jeżeli znajdziesz powiązanie, zwróć referencję do wiersza. Jeśli takiego wiersza
		/// nie znajdziesz, zwróć null
		/// </summary>
		/// <param name="dsObiekty">Zbiór danych</param>
		/// <param name="strTyp">Typ obiektu</param>
		/// <param name="strNazwa">Nazwa obiektu</param>
		/// <param name="strZalezyOdTyp">Typ "nadrzędnego" obiektu</param>
		/// <param name="strZalezyOd">Nazwa "nadrzędnego" obiektu</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.PowiazaniaRow ZnajdzPowiazanie(DSObiekty dsObiekty,string strTyp,string strNazwa,string strZalezyOdTyp,string strZalezyOd)
		{
			// All four fields must match. Both type pairs go through TypyZgodne, so function codes
			// are interchangeable on either side.
			DSObiekty.PowiazaniaRow dtrResult=null;

			for(int i=0;i<dsObiekty.Powiazania.Count;i++)
				if(TypyZgodne(dsObiekty.Powiazania[i].Typ,strTyp) && 
					dsObiekty.Powiazania[i].Nazwa.Trim().ToUpper()==strNazwa.Trim().ToUpper() &&
					TypyZgodne(dsObiekty.Powiazania[i].ZalezyOdTyp,strZalezyOdTyp) &&
					dsObiekty.Powiazania[i].ZalezyOd.Trim().ToUpper()==strZalezyOd.Trim().ToUpper())
				{
					dtrResult=dsObiekty.Powiazania[i];
					break;
				}

			return dtrResult;
		}

		/// <summary>
		/// W tablicy powiązań (dsObiekty), znajdą powiązanie: Na podstawie nazwy i "nadrzędnego" obiektu, oraz jeżeli 
		/// znajdziesz powiązanie, zwróć referencję do wiersza. Jeśli takiego wiersza nie znajdziesz, zwróć null
		/// </summary>
		/// <param name="dsObiekty">Zbiór danych</param>
		/// <param name="strNazwa">Nazwa obiektu</param>
		/// <param name="strZalezyOd">Nazwa "nadrzędnego" obiektu</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.PowiazaniaRow ZnajdzPowiazanie(DSObiekty dsObiekty,string strNazwa,string strZalezyOd)
		{
			// This overload ignores both types. The first row whose name and parent name match is
			// returned, whatever kind of object it links.
			DSObiekty.PowiazaniaRow dtrResult=null;

			for(int i=0;i<dsObiekty.Powiazania.Count;i++)
				if(dsObiekty.Powiazania[i].Nazwa.Trim().ToUpper()==strNazwa.Trim().ToUpper() &&
					dsObiekty.Powiazania[i].ZalezyOd.Trim().ToUpper()==strZalezyOd.Trim().ToUpper())
				{
					dtrResult=dsObiekty.Powiazania[i];
					break;
				}

			return dtrResult;
		}

		/// <summary>
		/// W tablicy powiązań (dsObiekty), znajdą pierwsze jeszcze nie użyte powiązanie do określonego obiektu.
		/// </summary>
		/// <param name="dsObiekty">Zbiór danych</param>
		/// <param name="strZalezyOdTyp">Typ obiektu</param>
		/// <param name="strZalezyOd">Nazwa obiektu</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.PowiazaniaRow ZnajdzPowiazanieDo(DSObiekty dsObiekty,string strZalezyOdTyp,string strZalezyOd)
		{
			// Rows with CzyUzyto set are skipped. A caller that sets CzyUzyto on each returned row
			// gets the next link to the same parent on the following call, and null once all are
			// used.
			DSObiekty.PowiazaniaRow dtrResult=null;

			for(int i=0;i<dsObiekty.Powiazania.Count;i++)
				if(TypyZgodne(dsObiekty.Powiazania[i].ZalezyOdTyp,strZalezyOdTyp) &&
					dsObiekty.Powiazania[i].ZalezyOd.Trim().ToUpper()==strZalezyOd.Trim().ToUpper() &&
					!dsObiekty.Powiazania[i].CzyUzyto)
				{
					dtrResult=dsObiekty.Powiazania[i];
					break;
				}

			return dtrResult;
		}

		/// <summary>
		/// W tablicy obiektów (dsObiekty), znajdą funkcję skalarną: strNazwa, i zwróć referencję
		/// do obiektu w dataTable. Jeśli obiektu nie ma, zwróć null.
		/// </summary>
		/// <param name="strNazwa">Nazwa funkcji skalarnej</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.ObiektyRow ZnajdzFunkcje(DSObiekty dsObiekty,string strNazwa)
		{
			DSObiekty.ObiektyRow dtrResult=null;

			// Lists the three function codes directly instead of calling TypyZgodne. The effect is
			// the same: a name stored as IF or TF is found too.
			for(int i=0;i<dsObiekty.Obiekty.Count;i++)
				if(
					(dsObiekty.Obiekty[i].Typ.Trim().ToUpper()=="FN" ||
					dsObiekty.Obiekty[i].Typ.Trim().ToUpper()=="TF" ||
					dsObiekty.Obiekty[i].Typ.Trim().ToUpper()=="IF")
					&&
					dsObiekty.Obiekty[i].Nazwa.Trim().ToUpper()==strNazwa.Trim().ToUpper())
				{
					dtrResult=dsObiekty.Obiekty[i];
					break;
				}

			return dtrResult;			

		}

		/// <summary>
		/// W tablicy obiektów (dsObiekty), znajdą procedure: strNazwa, i zwróć referencję
		/// do obiektu w dataTable. Jeśli obiektu nie ma, zwróć null.
		/// </summary>
		/// <param name="strNazwa">Nazwa procedury</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.ObiektyRow ZnajdzProcedure(DSObiekty dsObiekty,string strNazwa)
		{
			DSObiekty.ObiektyRow dtrResult=null;

			// Only the exact code P matches; there is no folding as with functions.
			for(int i=0;i<dsObiekty.Obiekty.Count;i++)
				if( dsObiekty.Obiekty[i].Typ.Trim().ToUpper()=="P" &&
					dsObiekty.Obiekty[i].Nazwa.Trim().ToUpper()==strNazwa.Trim().ToUpper())
				{
					dtrResult=dsObiekty.Obiekty[i];
					break;
				}

			return dtrResult;			
		}

		/// <summary>
		/// W tablicy obiektów (dsObiekty), znajdą trigger: strNazwa, i zwróć referencję
		/// do obiektu w dataTable. Jeśli obiektu nie ma, zwróć null.
		/// </summary>
		/// <param name="strNazwa">Nazwa triggera</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.ObiektyRow ZnajdzTrigger(DSObiekty dsObiekty,string strNazwa)
		{
			DSObiekty.ObiektyRow dtrResult=null;

			// Only the exact code TR matches.
			for(int i=0;i<dsObiekty.Obiekty.Count;i++)
				if( dsObiekty.Obiekty[i].Typ.Trim().ToUpper()=="TR" &&
					dsObiekty.Obiekty[i].Nazwa.Trim().ToUpper()==strNazwa.Trim().ToUpper())
				{
					dtrResult=dsObiekty.Obiekty[i];
					break;
				}

			return dtrResult;			
		}

		/// <summary>
		/// W tablicy obiektów (dsObiekty), znajdą widok: strNazwa, i zwróć referencję
		/// do obiektu w dataTable. Jeśli obiektu nie ma, zwróć null.
		/// </summary>
		/// <param name="strNazwa">Nazwa widoku</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.ObiektyRow ZnajdzWidok(DSObiekty dsObiekty,string strNazwa)
		{
			DSObiekty.ObiektyRow dtrResult=null;

			// Only the exact code V matches.
			for(int i=0;i<dsObiekty.Obiekty.Count;i++)
				if( dsObiekty.Obiekty[i].Typ.Trim().ToUpper()=="V" &&
					dsObiekty.Obiekty[i].Nazwa.Trim().ToUpper()==strNazwa.Trim().ToUpper())
				{
					dtrResult=dsObiekty.Obiekty[i];
					break;
				}

			return dtrResult;						
		}

		/// <summary>
		/// W tablicy obiektów (dsObiekty), znajdą indeks: ID_Tabeli strNazwa, i zwróć referencję
		/// do obiektu w dataTable. Jeśli obiektu nie ma, zwróć null.
		/// </summary>
		/// <param name="dsObiekty">Zbiór danych</param>
		/// <param name="iTabeli_ID">Id tablei, do której należy poszukiwany indeks</param>
		/// <param name="strNazwa">Nazwa szukanego indeksu</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.IndeksyRow ZnajdzIndeks(DSObiekty dsObiekty, int iTabeli_ID,string strNazwa)
		{
			DSObiekty.IndeksyRow dtrResult=null;

			// An index name only has to be unique within one table. The same name under another
			// Tabeli_ID never matches.
			for(int i=0;i<dsObiekty.Indeksy.Count;i++)
				if(dsObiekty.Indeksy[i].Tabeli_ID == iTabeli_ID && dsObiekty.Indeksy[i].Nazwa.Trim().ToUpper()==strNazwa.Trim().ToUpper())
				{
					dtrResult=dsObiekty.Indeksy[i];
					break;
				}

			return dtrResult;						
		}

		/// <summary>
		/// W tablicy obiektów (dsObiekty), znajdą kolumnę indeksu: ID_Indeksu Kolumna, i zwróć referencję
		/// do obiektu w dataTable. Jeśli obiektu nie ma, zwróć null.
		/// </summary>
		/// <param name="dsObiekty">Zbiór danych</param>
		/// <param name="iIndeksu_ID">Id indeksu</param>
		/// <param name="iKolumna">VELMEFEN_ID szukanej kolumny</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.Indeksy_KolumnyRow ZnajdzKolumneIndeksu(DSObiekty dsObiekty, int iIndeksu_ID, int iKolumna)
		{
			DSObiekty.Indeksy_KolumnyRow dtrResult=null;

			// Both keys are plain integer comparisons, so there is no trimming or case folding
			// here.
			for(int i=0;i<dsObiekty.Indeksy_Kolumny.Count;i++)
				if(dsObiekty.Indeksy_Kolumny[i].Indeksu_ID == iIndeksu_ID && dsObiekty.Indeksy_Kolumny[i].Kolumna == iKolumna)					
				{
					dtrResult=dsObiekty.Indeksy_Kolumny[i];
					break;
				}

			return dtrResult;						
		}

		/// <summary>
		/// W tablicy obiektów (dsObiekty), znajdą kolumnę indeksu: ID_Tabeli, nazwa indeksu, Kolumna, i zwróć referencję
		/// do obiektu w dataTable. Jeśli obiektu nie ma, zwróć null.
		/// </summary>
		/// <param name="dsObiekty">Zbiór danych</param>
		/// <param name="iTabeli_ID">VELMEFEN_ID tabeli, w której znajduje się poszukiwany indeks</param>
		/// <param name="strIndeksNazwa">Nazwa indeksu</param>
		/// <param name="iKolumna">VELMEFEN_ID szukanej kolumny</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.Indeksy_KolumnyRow ZnajdzKolumneIndeksu(DSObiekty dsObiekty,int iTabeli_ID, string strIndeksNazwa, int iKolumna)
		{
			DSObiekty.IndeksyRow rwIndeks=null;
			DSObiekty.Indeksy_KolumnyRow dtrResult=null;

			// Resolves the index first and then looks for the column under its ID_Indeksu. If the
			// index name is unknown, the result is null without scanning the columns.
			rwIndeks=ZnajdzIndeks(dsObiekty,iTabeli_ID,strIndeksNazwa);
			if(rwIndeks!=null)
			{
				// Only the first index found by that name is searched. Columns of a duplicate
				// index with the same name are never seen.
				for(int i=0;i<dsObiekty.Indeksy_Kolumny.Count;i++)
					if(dsObiekty.Indeksy_Kolumny[i].Indeksu_ID == rwIndeks.ID_Indeksu && dsObiekty.Indeksy_Kolumny[i].Kolumna == iKolumna)					
					{
						dtrResult=dsObiekty.Indeksy_Kolumny[i];
						break;
					}
			}

			return dtrResult;						
		}

		#region Tabele
		/// <summary>
		/// W tablicy obiektów (dsObiekty), znajdą tabelę: strNazwa, i zwróć referencję
		/// do obiektu w dataTable. Jeśli obiektu nie ma, zwróć null.
		/// </summary>
		/// <param name="dsObiekty">Zbiór danych</param>
		/// <param name="strNazwa">Nazwa tabeli</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.TabeleRow ZnajdzTabele(DSObiekty dsObiekty,string strNazwa)
		{
			DSObiekty.TabeleRow dtrResult=null;

			// Table names match case-insensitively after trimming, and the first row wins.
			for(int i=0;i<dsObiekty.Tabele.Count;i++)
				if(dsObiekty.Tabele[i].Nazwa.Trim().ToUpper()==strNazwa.Trim().ToUpper())
				{
					dtrResult=dsObiekty.Tabele[i];
					break;
				}

			return dtrResult;						
		}

		/// <summary>
		/// W tablicy obiektów (dsObiekty), znajdą tabelę: iTabeli_ID, i zwróć referencję
		/// do obiektu w dataTable. Jeśli obiektu nie ma, zwróć null.
		/// </summary>
		/// <param name="dsObiekty">Zbiór danych</param>
		/// <param name="iTabeli_ID">Id szukanej tabeli</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.TabeleRow ZnajdzTabele(DSObiekty dsObiekty,int iTabeli_ID)
		{
			DSObiekty.TabeleRow dtrResult=null;

			// Matches on the numeric ID only.
			for(int i=0;i<dsObiekty.Tabele.Count;i++)
				if(dsObiekty.Tabele[i].ID_Tabeli == iTabeli_ID)
				{
					dtrResult=dsObiekty.Tabele[i];
					break;
				}

			return dtrResult;						
		}
		#endregion

		#region Kolumny
		/// <summary>
		/// W tablicy obiektów (dsObiekty), znajdą kolumnę: TabeliID strNazwa, i zwróć referencję
		/// do obiektu w dataTable. Jeśli obiektu nie ma, zwróć null.
		/// </summary>
		/// <param name="dsObiekty">Zbiór danych</param>
		/// <param name="iTabeli_ID">Id tabeli do której należy szukana kolumna</param>
		/// <param name="strNazwa">Nazwa kolumny</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.KolumnyRow ZnajdzKolumne(DSObiekty dsObiekty,int iTabeli_ID,string strNazwa)
		{
			DSObiekty.KolumnyRow dtrResult=null;

			// A column name is resolved within one table, so equal column names in other tables do
			// not collide.
			for(int i=0;i<dsObiekty.Kolumny.Count;i++)
				if(dsObiekty.Kolumny[i].Tabeli_ID ==iTabeli_ID && dsObiekty.Kolumny[i].Nazwa.Trim().ToUpper()==strNazwa.Trim().ToUpper())
				{
					dtrResult=dsObiekty.Kolumny[i];
					break;
				}

			// Zwróć rekord
			//
			return dtrResult;		
				
		}

		/// <summary>
		/// W tablicy obiektów (dsObiekty), znajdą kolumnę: Tabela , Nazwa i zwróć referencję
		/// do obiektu w dataTable. Jeśli obiektu nie ma, zwróć null.
		/// </summary>
		/// <param name="dsObiekty">Zbiór danych</param>
		/// <param name="strTabela">Nazwa tabeli do której należy szukana kolumna</param>
		/// <param name="strNazwa">Nazwa kolumny</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.KolumnyRow ZnajdzKolumne(DSObiekty dsObiekty,string strTabela,string strNazwa)
		{
			DSObiekty.TabeleRow rwTabela=null;
			DSObiekty.KolumnyRow dtrResult=null;

			// A null table or column name throws here, before any lookup. The early normalisation
			// is repeated inside the callee and does not change the result.
			rwTabela=ZnajdzTabele(dsObiekty,strTabela.Trim().ToUpper());
			if (rwTabela!=null)
				dtrResult=ZnajdzKolumne(dsObiekty,rwTabela.ID_Tabeli,strNazwa.Trim().ToUpper());

			return dtrResult;				
				
		}
		#endregion

		#region DefaultConstr
		/// <summary>
		/// W tablicy obiektów (dsObiekty), znajdą wartość domyślną: TabeliID KolumnaNazwa, i zwróć referencję
		/// do obiektu w dataTable. Jeśli obiektu nie ma, zwróć null.
		/// </summary>
		/// <param name="dsObiekty">Zbiór danych</param>
		/// <param name="iTabeli_ID">Id tabeli do której należy szukane "Default Constr"</param>
		/// <param name="strKolumnaNazwa">Nazwa kolumny dla której szukamy</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.DefaultConstrRow ZnajdzDefaultConstrDlaKolumny(DSObiekty dsObiekty,int iTabeli_ID,string strKolumnaNazwa)
		{
			DSObiekty.DefaultConstrRow dtrResult=null;

			// A default constraint is found by its column name, not by its own name, so at most
			// one per column is ever returned.
			for(int i=0;i<dsObiekty.DefaultConstr.Count;i++)
				if(dsObiekty.DefaultConstr[i].Tabeli_ID ==iTabeli_ID && dsObiekty.DefaultConstr[i].Kolumna.Trim().ToUpper()==strKolumnaNazwa.Trim().ToUpper())
				{
					dtrResult=dsObiekty.DefaultConstr[i];
					break;
				}

			// Zwróć rekord
			//
			return dtrResult;		
				
		}

		/// <summary>
		/// W tablicy obiektów (dsObiekty), znajdą wartość domyślną: Tabela, KolumnaNazwa, i zwróć referencję
		/// do obiektu w dataTable. Jeśli obiektu nie ma, zwróć null.
		/// </summary>
		/// <param name="dsObiekty">Zbiór danych</param>
		/// <param name="strTabela">Nazwa tabeli do której należy szukane "Default Constr"</param>
		/// <param name="strKolumnaNazwa">Nazwa kolumny do której należy szukane "Default Constr"</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.DefaultConstrRow ZnajdzDefaultConstrDlaKolumny(DSObiekty dsObiekty,string strTabela,string strKolumnaNazwa)
		{
			DSObiekty.TabeleRow rwTabela=null;
			DSObiekty.DefaultConstrRow dtrResult=null;

			// The column name is passed unchanged because the callee trims and upper-cases it
			// itself.
			rwTabela=ZnajdzTabele(dsObiekty,strTabela.Trim().ToUpper());
			if (rwTabela!=null)
				dtrResult=ZnajdzDefaultConstrDlaKolumny(dsObiekty,rwTabela.ID_Tabeli,strKolumnaNazwa);

			return dtrResult;				
				
		}
		#endregion

		#region CheckConstr
		/// <summary>
		/// W tablicy obiektów (dsObiekty), znajdą "check constraint": TabeliID strNazwa, i zwróć referencję
		/// do obiektu w dataTable. Jeśli obiektu nie ma, zwróć null.
		/// </summary>
		/// <param name="dsObiekty">Zbiór danych</param>
		/// <param name="iTabeli_ID">Id tabeli do której należy szukane "Check Constr"</param>
		/// <param name="strNazwa">Nazwa "Check Constr"</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.CheckConstrRow ZnajdzCheckConstr(DSObiekty dsObiekty,int iTabeli_ID,string strNazwa)
		{
			DSObiekty.CheckConstrRow dtrResult=null;

			// Matches the constraint's own name within one table.
			for(int i=0;i<dsObiekty.CheckConstr.Count;i++)
				if(dsObiekty.CheckConstr[i].Tabeli_ID ==iTabeli_ID && dsObiekty.CheckConstr[i].Nazwa.Trim().ToUpper()==strNazwa.Trim().ToUpper())
				{
					dtrResult=dsObiekty.CheckConstr[i];
					break;
				}

			// Zwróć rekord
			//
			return dtrResult;		
				
		}

		/// <summary>
		/// W tablicy obiektów (dsObiekty), znajdą "Check Constr": Tabela, Nazwa, i zwróć referencję
		/// do obiektu w dataTable. Jeśli obiektu nie ma, zwróć null.
		/// </summary>
		/// <param name="dsObiekty">Zbiór danych</param>
		/// <param name="strTabela">Nazwa tabeli do której należy szukane "Check Constr"</param>
		/// <param name="strNazwa">Nazwa "Check Constr"</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.CheckConstrRow ZnajdzCheckConstr(DSObiekty dsObiekty,string strTabela,string strNazwa)
		{
			DSObiekty.TabeleRow rwTabela=null;
			DSObiekty.CheckConstrRow dtrResult=null;

			// Returns null when the table is unknown, as well as when the constraint is missing.
			rwTabela=ZnajdzTabele(dsObiekty,strTabela.Trim().ToUpper());
			if (rwTabela!=null)
				dtrResult=ZnajdzCheckConstr(dsObiekty,rwTabela.ID_Tabeli,strNazwa.Trim().ToUpper());

			return dtrResult;				
				
		}
		#endregion

		#region KluczeObce
		/// <summary>
		/// W tablicy obiektów (dsObiekty), znajdą klucz obcy: ID_Tabeli strNazwa, i zwróć referencję
		/// do obiektu w dataTable. Jeśli obiektu nie ma, zwróć null.
		/// </summary>
		/// <param name="dsObiekty">Zbiór danych</param>
		/// <param name="iTabeli_ID">Id tabeli do której należy szukany klucz</param>
		/// <param name="strNazwa">Nazwa szukanego klucza</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.KluczeObceRow ZnajdzKluczObcy(DSObiekty dsObiekty,int iTabeli_ID,string strNazwa)
		{
			DSObiekty.KluczeObceRow dtrResult=null;

			// A foreign key name only has to be unique within its table.
			for(int i=0;i<dsObiekty.KluczeObce.Count;i++)
				if(dsObiekty.KluczeObce[i].Tabeli_ID ==iTabeli_ID && dsObiekty.KluczeObce[i].Nazwa.Trim().ToUpper()==strNazwa.Trim().ToUpper())
				{
					dtrResult=dsObiekty.KluczeObce[i];
					break;
				}

			// Zwróć rekord
			//
			return dtrResult;						
		}

		/// <summary>
		/// W tablicy obiektów (dsObiekty), znajdą kolumnę klucza obcego: ID_Klucza strNazwa, i zwróć referencję
		/// do obiektu w dataTable. Jeśli obiektu nie ma, zwróć null.
		/// </summary>
		/// <param name="dsObiekty">Zbiór danych</param>
		/// <param name="iKlucza_ID">ID klucza do którego należy szukana kolumna</param>
		/// <param name="strNazwa">Nazwa szukanej kolumny</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.KluczeObce_KolumnyRow ZnajdzKolumneKluczaObcego(DSObiekty dsObiekty,int iKlucza_ID,string strNazwa)
		{
			DSObiekty.KluczeObce_KolumnyRow dtrResult=null;

			// The column is matched by name under one key ID.
			for(int i=0;i<dsObiekty.KluczeObce_Kolumny.Count;i++)
				if(dsObiekty.KluczeObce_Kolumny[i].Klucza_ID ==iKlucza_ID && dsObiekty.KluczeObce_Kolumny[i].Nazwa.Trim().ToUpper()==strNazwa.Trim().ToUpper())
				{
					dtrResult=dsObiekty.KluczeObce_Kolumny[i];
					break;
				}

			// Zwróć rekord
			//
			return dtrResult;						
		}

		/// <summary>
		/// W tablicy obiektów (dsObiekty), znajdą kolumnę klucza obcego: ID_Tabeli strKluczNazwa, strNazwa i zwróć referencję
		/// do obiektu w dataTable. Jeśli obiektu nie ma, zwróć null.
		/// </summary>
		/// <param name="dsObiekty">Zbiór danych</param>
		/// <param name="iTabeli_ID">Id tabeli</param>
		/// <param name="strKluczNazwa">Nazwa klucza</param>
		/// <param name="strNazwa">Nazwa szukanej kolumny</param>
		/// <returns>Referencja do wiersza w tablicy dsObiekty lub null jeżeli wiersza nie znaleziono</returns>
		public static DSObiekty.KluczeObce_KolumnyRow ZnajdzKolumneKluczaObcego(DSObiekty dsObiekty,int iTabeli_ID,string strKluczNazwa,string strNazwa)
		{
			DSObiekty.KluczeObceRow rwKlucz=null;
			DSObiekty.KluczeObce_KolumnyRow dtrResult=null;

			// Resolves the key by table and name first. If it is missing, the column scan is
			// skipped and the result is null.
			rwKlucz=ZnajdzKluczObcy(dsObiekty,iTabeli_ID,strKluczNazwa.Trim().ToUpper());
			if (rwKlucz!=null)
			{
				// Only columns of the first key found by that name are considered.
				for(int i=0;i<dsObiekty.KluczeObce_Kolumny.Count;i++)
					if(dsObiekty.KluczeObce_Kolumny[i].Klucza_ID ==rwKlucz.ID_Klucza && dsObiekty.KluczeObce_Kolumny[i].Nazwa.Trim().ToUpper()==strNazwa.Trim().ToUpper())
					{
						dtrResult=dsObiekty.KluczeObce_Kolumny[i];
						break;
					}
			}

			// Zwróć rekord
			//
			return dtrResult;						
		}

		#endregion

		#endregion
	}
}
