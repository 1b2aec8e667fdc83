using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;

namespace AlleVan
{
	/// <summary>
	/// Zawiera szereg metod statycznych pozwalających na zaszyfrowanie i odszyfrowanie info zawartej w pliku scripts.ini
	/// </summary>
	public class VELMEFENScriptsINI
	{
		/// <summary>
		/// All members are static.
		/// </summary>
		public VELMEFENScriptsINI()
		{
		}

		#region Metody publiczne
		/// <summary>
		/// Odczytuje zawartość z pliku script.ini. Jako parametr przyjmuje DataSet za pomocą
		/// którego chcemy uzyskać informacje z pliku scripts.ini
		/// </summary>
		/// <remarks>
		/// Zakładamy, że plik scripts.ini znajduje sie w bieżącym katalogu.
		/// </remarks>
		/// <param name="dsSkrypty">Wskazówka do dataset'a do którego zostanie załadowana zawartośc pliku script.ini</param>
		/// <param name="strErrorMessage">Przy wystąpieniu błędu, opis błędu</param>
		/// <returns>True - operacja zakończona powodzeniem. False - operacja zakończona niepowodzeniem</returns>
		public static bool CzytajScriptsINI(DSSkrypty dsSkrypty,ref string strErrorMessage)
		{
			// Wartość zwrócona przez funkcję
			// false - plik nie został załadowany
			// true - plik poprawnie załadowany
			//
			bool bReturn=false;

			// plik scripts.ini
			//
			FileInfo fileScripts=new FileInfo("scripts.ini");
			// The relative name resolves against the current working directory, which is not
			// necessarily the application folder.
			FileStream fileStreamFile=null;
			DESCryptoServiceProvider desCrypto=null;
			ICryptoTransform transform=null;
			CryptoStream csDecryptStream=null;
			StreamReader streamReader=null;			

			// If the file does not exist, the method returns false and leaves strErrorMessage
			// unchanged. That lets a caller tell a missing file from a failed read.
			try
			{
				// Czy plik istnieje
				//
				if(fileScripts.Exists)
				{
					// Otwórz plik  scripts.ini do odczytu
					//
					fileStreamFile=new FileStream(fileScripts.Name,FileMode.Open,FileAccess.Read);
					
					// Stwórz obiekt do deszyfrowania
					//
					desCrypto=new DESCryptoServiceProvider();

					// Stwórz transformacje z kluczem i IV
					//
					transform=desCrypto.CreateDecryptor(GLCDESKeys.GetKey(),GLCDESKeys.GetIV());

					// Stwórz stream do odszyfrowania
					//
					csDecryptStream=new CryptoStream(fileStreamFile,transform,CryptoStreamMode.Read);

					// Stwórz StreamReader
					//
					streamReader=new StreamReader(csDecryptStream,new System.Text.UnicodeEncoding());


					// Załaduj plik do dataset'u
					//
					dsSkrypty.Skrypty.Clear();
					// Only the Skrypty table is cleared before loading. If decryption or parsing
					// fails, that table stays empty or partly filled.
					dsSkrypty.ReadXml(streamReader,System.Data.XmlReadMode.Auto);

					// Zamknij plik
					//
					streamReader.Close();
					csDecryptStream.Close();
					fileStreamFile.Close();

					bReturn=true;
				}
			}
			catch(Exception e)
			{

				// The full exception text, stack trace included, goes back to the caller.
				strErrorMessage=e.ToString();
			}
			finally
			{
				// Zamknij plik także po błędzie
				//
				if(fileStreamFile!=null)
					fileStreamFile.Close();
			}

			return bReturn;
		}

		/// <summary>
		/// Zapisuje zawartość datasetu do pliku script.ini. Jako parametr przyjmuje DataSet za pomocą
		/// którego chcemy utworzyć plik scripts.ini
		/// </summary>
		/// <remarks>
		/// Zakładamy, że plik scripts.ini znajduje sie w bieżącym katalogu.
		/// </remarks>
		/// <param name="dsSkrypty">Wskazówka do dataset'a którego zawartość zostanie zapisana do pliku script.ini</param>
		/// <param name="strErrorMessage">Przy wystąpieniu błędu, opis błędu</param>
		/// <returns>True - operacja zakończona powodzeniem. False - operacja zakończona niepowodzeniem</returns>
		public static bool ZapiszScriptsINI(DSSkrypty dsSkrypty,ref string strErrorMessage)
		{
			// Wartość zwrócona przez funkcję
			// false - plik nie został zapisany
			// true - plik zapisany
			//
			bool bReturn=false;

			// plik scripts.ini
			//
			FileInfo fileScripts=new FileInfo("scripts.ini");
			FileStream fileStreamFile=null;
			DESCryptoServiceProvider desCrypto=null;
			ICryptoTransform transform=null;
			CryptoStream csEncryptStream=null;
			StreamWriter streamWriter=null;			

			try
			{
				// Otwórz plik  scripts.ini do zapisu
				//
				fileStreamFile=new FileStream(fileScripts.Name,FileMode.Create,FileAccess.Write);
					
				// Stwórz obiekt do zaszyfrowania
				//
				desCrypto=new DESCryptoServiceProvider();

				// Stwórz transformacje z kluczem i IV
				//
				transform=desCrypto.CreateEncryptor(GLCDESKeys.GetKey(),GLCDESKeys.GetIV());

				// Stwórz stream do zaszyfrowania
				//
				csEncryptStream=new CryptoStream(fileStreamFile,transform,CryptoStreamMode.Write);

				// Stwórz StreamWriter
				//
				streamWriter=new StreamWriter(csEncryptStream,new System.Text.UnicodeEncoding());

				// Zapisz plik za pomoca dataset'u
				//
				dsSkrypty.WriteXml(streamWriter,System.Data.XmlWriteMode.IgnoreSchema);

				// Zamknij plik
				//
				streamWriter.Close();
				csEncryptStream.Close();
				fileStreamFile.Close();

				bReturn=true;
			}
			catch(Exception e)
			{

				strErrorMessage=e.ToString();
			}
			finally
			{
				// Zamknij plik także po błędzie
				//
				if(fileStreamFile!=null)
					fileStreamFile.Close();
			}

			return bReturn;
		}
		#endregion
	}
}
