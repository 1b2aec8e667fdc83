using System;

namespace AlleVan
{
	/// <summary>
	/// Statyczna klasa pozwalająca uzyskać klucz szyfrowania oraz IV dla algorytmu DES
	/// </summary>
	public class GLCDESKeys
	{
		#region Metody publiczne
		/// <summary>
		/// Statyczna metoda pozwalająca uzyskać klucz DES
		/// </summary>
		public static byte[] GetKey()
		{
			// DES needs exactly 8 key bytes. Both reading and writing scripts.ini use this key, so
			// changing it makes existing files unreadable.
			byte[] bReturn;

			// Zainicjalizuj tablice
			// 
			bReturn=new byte[8];

			// Podaj klucz szyfrowania
			//
			bReturn[0]=1;
			bReturn[1]=2;
			bReturn[2]=3;
			bReturn[3]=4;
			bReturn[4]=5;
			bReturn[5]=6;
			bReturn[6]=7;
			bReturn[7]=8;

			// Koniec; zwróć klucz
			//
			return bReturn;

		}

		/// <summary>
		/// Statyczna metoda pozwalająca uzyskać wektor IV dla algorytmu DES
		/// </summary>
		public static byte[] GetIV()
		{
			// The IV must be 8 bytes, the DES block size. It must equal the one used when the file
			// was written, or decryption fails.
			byte[] bReturn;

			// Zainicjalizuj tablice
			// 
			bReturn=new byte[8];

			// Podaj IV
			//
			bReturn[0]=8;
			bReturn[1]=7;
			bReturn[2]=6;
			bReturn[3]=5;
			bReturn[4]=4;
			bReturn[5]=3;
			bReturn[6]=2;
			bReturn[7]=1;

			// Koniec; zwróć wektor IV
			//
			return bReturn;
		}

		/// <summary>
		/// Zwraca przekazany string bez zmian.
		/// </summary>
		/// <param name="strPlik">String do zaszyfrowania</param>
		/// <returns>Przekazany string</returns>
		public static string Zaszyfruj(string strPlik)
		{
			return strPlik;
		}
		#endregion
	}
}
