using System;

namespace AlleVan
{
	/// <summary>
	/// Tabele użytkownika zastrzeżone przez serwer SQL (diagramy bazy), których aktualizacja
	/// struktury nie czyta, nie porównuje ani nie usuwa.
	/// </summary>
	public class VELMEFENTabeleZastrzezone
	{
		/// <summary>
		/// Nazwy tabel zastrzeżonych, wielkimi literami.
		/// </summary>
		protected static string[] c_strTabele =
			{
				"DTPROPERTIES",
				"SYSDIAGRAMS"
			};

		/// <summary>
		/// Sprawdza czy tabela o podanej nazwie (wielkimi literami) jest zastrzeżona.
		/// </summary>
		public static bool CzyZastrzezona(string strNazwa)
		{
			return Array.IndexOf(c_strTabele, strNazwa) >= 0;
		}
	}
}
