using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;

namespace AlleVan
{
	public class VELMEFENStrings
	{
		/// <summary>
		/// Klucz = numer tekstu, wartość String = tekst.
		/// </summary>
		protected static SortedList m_slNapisy = null;
		/// <summary>
		/// Aktualny język
		/// </summary>
		protected static string m_strJezyk = "";
		/// <summary>
		/// Tablica ścieżek plików językowych.
		/// </summary>
		protected static string [] c_strPlikiJezykow = 
			{
				"VELMEFENStrPl.lng",
				"VELMEFENStrEn.lng"
			};

		static VELMEFENStrings()
		{
			m_slNapisy = new SortedList();
			// The base file is loaded here so GetString works before any other file is read.
			VELMEFENStrings.Czytaj(VELMEFENStrings.PlikPodstawowy);
		}

		/// <summary>
		/// Zwraca ścieżkę bazowego pliku językowego.
		/// </summary>
		public static string PlikPodstawowy
		{
			get { return (c_strPlikiJezykow[0]); }
		}

		public static int LiczbaPlikowJezyka
		{
			get { return (c_strPlikiJezykow.Length); }
		}

		public static string GetPlikJezyka(int iIndex)
		{
			return (c_strPlikiJezykow[iIndex]);
		}

		/// <summary>
		/// Szuka w wczytanej bazie słowa o indeksie podanym w parametrze.
		/// </summary>
		/// <param name="iKey">Indeks szukanego słowa.</param>
		/// <returns>Wartość słowa.</returns>
		public static string GetString(int iKey)
		{
			// A missing key yields an empty string rather than null.
			string strOdczyt="";

			if (m_slNapisy.ContainsKey(iKey))
				strOdczyt = (string)m_slNapisy[iKey];

			return (strOdczyt);
		}

		public static string Czytaj(string strFileName)
		{
			string strNazwa = "";
			StreamReader srPlik = null;
			string strLinia="";
			string[] strDane = null;
			char[] chSeparatorSplit = new char[]{'='}; // znaki rozdzielania linii odczytanych z pliku
			if (strFileName != "" && System.IO.File.Exists(strFileName))
			{
				strNazwa = new System.IO.FileInfo(strFileName).Name;
				try
				{
					// Language files must be UTF-16 little-endian, which is what Encoding.Unicode
					// reads.
					srPlik = new StreamReader(strFileName, System.Text.Encoding.Unicode);
					do
					{
						strLinia = srPlik.ReadLine();
						if (strLinia != null) // dopóki możliwy odczyt z pliku
						{
							// przy braku nazwy pliku przyjmij linię jako nazwę
							if (strNazwa == "")
							{
								strNazwa = strLinia;
							}
							else
							{
								// podziel linię na klucz i zawartość
								strDane = strLinia.Split(chSeparatorSplit, 2);
								// sprawdź wymaganą liczbę fragmentów linii
								if (strDane.Length > 1) 
								{
									// A line whose key is not an integer is logged and skipped, so
									// one bad line does not stop the rest of the file from
									// loading.
									try
									{
										// sprawdź, czy klucz istnieje w ramach okreslonej tablicy
										// jeśli klucz istnieje
										if (m_slNapisy.ContainsKey(int.Parse(strDane[0])))
											// zmień zawartość elementu na podaną w linii
											m_slNapisy[int.Parse(strDane[0])] = strDane[1];
										// w przypadku braku klucza - nowy element
										else
											m_slNapisy.Add(int.Parse(strDane[0]),strDane[1]);
									}
									catch(Exception ex)
									{
										Console.WriteLine(ex.Message);
									}
								}
							}
						}
					}
					while(strLinia != null); // aż do końca pliku
				}
				finally
				{
					if(srPlik != null)
						srPlik.Close();
				}
			}
			else
			{
				// When the file name is empty or the file does not exist, the base file is read
				// instead. The name check stops a missing base file from recursing forever. The
				// name of the base file is then returned.
				if (strFileName.IndexOf(VELMEFENStrings.PlikPodstawowy) == -1)
					strNazwa = VELMEFENStrings.Czytaj(VELMEFENStrings.PlikPodstawowy);
			}
			return strNazwa;
		}

		/// <summary>
		/// Zamienia wszystkie polskie znaki na wersję łacińską.
		/// </summary>
		/// <param name="strMessage">Ciąg do konwersji.</param>
		/// <returns>Ciąg zawierający znaki łacińskie.</returns>
		public static string ReplacePolishChars(string strMessage)
		{
			strMessage = strMessage.Replace("ą", "a");
			strMessage = strMessage.Replace("ć", "c");
			strMessage = strMessage.Replace("ę", "e");
			strMessage = strMessage.Replace("ł", "l");
			strMessage = strMessage.Replace("ń", "n");
			strMessage = strMessage.Replace("ó", "o");
			strMessage = strMessage.Replace("ś", "s");
			// Both ż and ź map to the same letter z.
			strMessage = strMessage.Replace("ż", "z");
			strMessage = strMessage.Replace("ź", "z");
			strMessage = strMessage.Replace("Ą", "A");
			strMessage = strMessage.Replace("Ć", "C");
			strMessage = strMessage.Replace("Ę", "E");
			strMessage = strMessage.Replace("Ł", "L");
			strMessage = strMessage.Replace("Ń", "N");
			strMessage = strMessage.Replace("Ó", "O");
			strMessage = strMessage.Replace("Ś", "S");
			strMessage = strMessage.Replace("Ż", "Z");
			strMessage = strMessage.Replace("Ź", "Z");
			return(strMessage);
		}

	}
}
