using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;

namespace AlleVan
{
	/// <summary>
	/// Zawiera szereg metod statycznych pozwalaj¹cych na zaszyfrowanie i odszyfrowanie info zawartej w pliku scripts.ini
	/// </summary>
	public class VELMEFENScriptsINI
	{
		public VELMEFENScriptsINI()
		{
		}

		#region Metody publiczne
		/// <summary>
		/// Odczytuje zawartoœæ z pliku script.ini. Jako parametr przyjmuje DataSet za pomoc¹
		/// którego chcemy uzyskaæ informacje z pliku scripts.ini
		/// </summary>
		/// <remarks>
		/// Zak³adamy, ¿e plik scripts.ini znajduje sie w bie¿¹cym katalogu.
		/// </remarks>
		/// <param name="dsSkrypty">Wskazówka do dataset'a do którego zostanie za³adowana zawartoœc pliku script.ini</param>
		/// <param name="strErrorMessage">Przy wyst¹pieniu b³êdu, opis b³êdu</param>
		/// <returns>True - operacja zakoñczona powodzeniem. False - operacja zakoñczona niepowodzeniem</returns>
		public static bool CzytajScriptsINI(DSSkrypty dsSkrypty,ref string strErrorMessage)
		{
			// Wartoœæ zwrócona przez funkcjê
			// false - plik nie zosta³ za³adowany
			// true - plik poprawnie za³adowany
			//
			bool bReturn=false;

			// plik scripts.ini
			//
			FileInfo fileScripts=new FileInfo("scripts.ini");
			FileStream fileStreamFile=null;
			DESCryptoServiceProvider desCrypto=null;
			ICryptoTransform transform=null;
			CryptoStream csDecryptStream=null;
			StreamReader streamReader=null;			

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


					// Za³aduj plik do dataset'u
					//
					dsSkrypty.Skrypty.Clear();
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

				strErrorMessage=e.ToString();
			}
			finally
			{
				// Zamknij plik tak¿e po b³êdzie
				//
				if(fileStreamFile!=null)
					fileStreamFile.Close();
			}

			return bReturn;
		}

		/// <summary>
		/// Zapisuje zawartoœæ datasetu do pliku script.ini. Jako parametr przyjmuje DataSet za pomoc¹
		/// którego chcemy utworzyæ plik scripts.ini
		/// </summary>
		/// <remarks>
		/// Zak³adamy, ¿e plik scripts.ini znajduje sie w bie¿¹cym katalogu.
		/// </remarks>
		/// <param name="dsSkrypty">Wskazówka do dataset'a którego zawartoœæ zostanie zapisana do pliku script.ini</param>
		/// <param name="strErrorMessage">Przy wyst¹pieniu b³êdu, opis b³êdu</param>
		/// <returns>True - operacja zakoñczona powodzeniem. False - operacja zakoñczona niepowodzeniem</returns>
		public static bool ZapiszScriptsINI(DSSkrypty dsSkrypty,ref string strErrorMessage)
		{
			// Wartoœæ zwrócona przez funkcjê
			// false - plik nie zosta³ zapisany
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
				// Zamknij plik tak¿e po b³êdzie
				//
				if(fileStreamFile!=null)
					fileStreamFile.Close();
			}

			return bReturn;
		}
		#endregion
	}
}
