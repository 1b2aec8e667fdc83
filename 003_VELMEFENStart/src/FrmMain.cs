using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using AlleVan;

namespace VELMEFENStart
{
	/// <summary>
	/// Summary description for FrmMain.
	/// </summary>
	public class FrmMain : System.Windows.Forms.Form
	{
		#region Zmienne

		private const string strPlikKonfiguracji = "konfig.xml";
		private DSKonfiguracja dsKonfiguracja;
		private string[] strParametry;
        /// <summary>
        /// This value is replaced in Load according to the configured profile.
        /// </summary>
        protected VELMEFENConfig m_config = VELMEFENConfig.s_ChartSQL;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		# region Konstruktor

		public FrmMain(string[] strParams)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			strParametry = strParams;
		}
		#endregion

		#region Funkcje
		/// <summary>
		/// Funkcja główna programu
		/// </summary>
        [STAThread]
		static void Main(string[] strParams) 
		{
			//Tworzę plik informujący innego Windozę (VELMEFENExeDLL) że już pracuję ;)
			try
			{
				// If the marker file cannot be created, the program stops before the form is run.
				FileStream fs = File.Create("VELMEFENStartPracuje.dat");
				fs.Close();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
				Application.Exit();
				return;
			}
			Application.Run(new FrmMain(strParams));
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			//
			// FrmMain
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(608, 365);
			this.Name = "FrmMain";
			this.Text = "FrmMain";
			this.Load += new System.EventHandler(this.FrmMain_Load);

		}
		#endregion

		/// <summary>
		/// Odczytuje plik konfiguracji
		/// </summary>
		/// <returns>
		/// true - jeżeli pomyślnie wczytano plik konfiguracji
		/// false - jeżeli wystąpił błąd
		/// </returns>
		private bool OdczytajKonfiguracje(string strNazwaPliku)
		{
			dsKonfiguracja = new DSKonfiguracja();

			if(File.Exists(strNazwaPliku))
			{
				dsKonfiguracja.ReadXml(strNazwaPliku);

				// The later test of AktualizujAutomatycznie reads the typed column directly, and a
				// DBNull there would throw. It is therefore set to false when missing. The code
				// assumes the file holds at least one Konfiguracja row.
				if(dsKonfiguracja.Konfiguracja[0].IsAktualizujAutomatycznieNull())
					dsKonfiguracja.Konfiguracja[0].AktualizujAutomatycznie = false;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Niezbędne programy (EXE i DLL) do nadgrania i zapisania na dysku 
		/// </summary>
		/// <returns>
		/// true - jeżeli nie wystapił błąd
		/// false - jeżeli nie powiodła się aktualizacja
		/// </returns>
		private bool PobierzPliki()
		{
			byte[]					bData;
			string					strNazwa = "";
			string					strFolder = "";
			SqlConnection			sqlConn = new SqlConnection();
            SqlDataReader			sqlReader = null;
			SqlCommand				sqlCommand = new SqlCommand();


			sqlConn.ConnectionString = string.Format("server = '{0}'; uid = '{1}'; pwd = '{2}'; database = '{3}'",
				dsKonfiguracja.Konfiguracja[0].Serwer,
				dsKonfiguracja.Konfiguracja[0].Login,
				dsKonfiguracja.Konfiguracja[0].Haslo,
				dsKonfiguracja.Konfiguracja[0].Baza); 

			sqlCommand.CommandText = "SELECT NazwaPliku, Tresc FROM PlikiExe WHERE Profil = @Profil";
			sqlCommand.Parameters.AddWithValue("@Profil", dsKonfiguracja.Konfiguracja[0].Profil);

			try
			{
				sqlConn.Open();
			}
			catch(Exception ex)
			{
				MessageBox.Show("Nie można utworzyć połączenia do serwera SQL!\nTreść: " + ex.Message, 
					"Uwaga!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			sqlCommand.Connection = sqlConn;

			try	
			{
				sqlReader = sqlCommand.ExecuteReader();
			}
			catch(Exception ex)
			{
				MessageBox.Show("Błąd odczytu z bazy!\nTreść: " + ex.Message,
								"Uwaga!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                if(sqlConn.State == ConnectionState.Open)
					sqlConn.Close();
				return false;
			}

			// Odczytanie i zapisanie niezbędnych plików
			try
			{
				while(sqlReader.Read())
				{
					strNazwa = (string)sqlReader[0];
					// plik musi trafić do katalogu programu
					string strWzgledna = SciezkaWKatalogu(strNazwa);
					// A rejected name skips only that row, and the remaining files are still
					// written.
					if(strWzgledna == null)
					{
						MessageBox.Show("Nieprawidłowa nazwa pliku " + strNazwa,
							"Uwaga!", MessageBoxButtons.OK, 
							MessageBoxIcon.Information);
						continue;
					}
					// From here on the name is relative to the current directory. The protected
					// names below are compared against that form, so "sub\..\AlleVan.dll" is still
					// caught.
					strNazwa = strWzgledna;
					// nie dopuszczamy do nadgrania podmiany osobistych plików
					if(strNazwa.ToUpper().Trim() != "GLCSTART.EXE" && 
						strNazwa.ToUpper().Trim() != "ALLEVAN.DLL" &&
						strNazwa.ToUpper().Trim() != "CHILKATDOTNET2.DLL")
					{
						// odczytanie pliku z bazy 
						bData = (byte[])sqlReader[1];
                        // A folder is created only when the relative name contains a backslash.
                        // Names without one are written straight into the current directory.
                        if (strNazwa.IndexOf("\\") != -1)
                        {
                            strFolder = strNazwa.Substring(0, strNazwa.LastIndexOf("\\"));
                            // Mono bierze '\\' za znak nazwy, nie za separator katalogów
                            if (!Directory.Exists(strFolder))
                                Directory.CreateDirectory(strFolder.Replace('\\', Path.DirectorySeparatorChar));
                        }
						// zapis na dysk
						using(FileStream	fs = new FileStream(strNazwa,FileMode.Create))
						{
							BinaryWriter	bw = new BinaryWriter(fs);
							bw.Write(bData);

							bw.Close();
							fs.Close();
						}
					}
					else
						MessageBox.Show("Błąd możliwości nadgrania pliku " + strNazwa +
							"\nJest on elementem programu pobierającego ",
							"Uwaga!", MessageBoxButtons.OK, 
							MessageBoxIcon.Information);
				}

				// The reader must be closed before the connection is closed below.
				sqlReader.Close() ;
			}
			catch(Exception ex)
			{
				MessageBox.Show("Błąd odczytu z bazy Podczas zapisu pliku " + 
					strNazwa + "\nTreść: " + ex.Message,
					"Uwaga!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (sqlConn.State == ConnectionState.Open)
					sqlConn.Close();

				return false;
			}

			if(sqlConn.State == ConnectionState.Open)
				sqlConn.Close();

			try
			{
				// The download marker is removed only after every row has been written. On any
				// earlier failure it stays, so the next start downloads again.
				if(File.Exists(m_config.PlikPobraniaPlikow))
					File.Delete(m_config.PlikPobraniaPlikow);
			}
			catch(Exception ex)
			{
				MessageBox.Show("Błąd usuwania pliku wymuszenia aktualizacji!\nTreść: " + ex.Message,
					"Uwaga!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Zwraca ścieżkę pliku względem katalogu bieżącego lub null, jeżeli plik leży poza nim
		/// </summary>
		private static string SciezkaWKatalogu(string strNazwa)
		{
			// The base path ends with a separator so the prefix test cannot match a sibling
			// directory. With base "C:\App", "..\App2\x.dll" would resolve to "C:\App2\x.dll" and
			// pass a bare StartsWith test. The trailing separator stops that.
			string strBaza = Path.GetFullPath(Environment.CurrentDirectory);
			if(!strBaza.EndsWith(Path.DirectorySeparatorChar.ToString()))
				strBaza += Path.DirectorySeparatorChar;
			// GetFullPath resolves ".." and rooted names first. With base "C:\App\", "sub\a.dll"
			// gives "C:\App\sub\a.dll" and returns "sub\a.dll". "..\a.dll" gives "C:\a.dll" and
			// returns null. A name that resolves to the base itself also returns null, because
			// there is no file part left.
			string strPelna = Path.GetFullPath(Path.Combine(strBaza, strNazwa));
			if(!strPelna.StartsWith(strBaza, StringComparison.OrdinalIgnoreCase) || strPelna.Length == strBaza.Length)
				return null;
			// z separatorem Windows, którego szuka zakładanie katalogu (Mono zwraca '/')
			return strPelna.Substring(strBaza.Length).Replace(Path.DirectorySeparatorChar, '\\');
		}
		#region Zdarzenia

		private void FrmMain_Load(object sender, System.EventArgs e)
		{
			DSProfil		dsProfil = new DSProfil();
			string			strNazwaMiejscowa = "";
			string			strCmdLine = "";
			bool			bAktualizuj = false;

			SqlConnection	sqlConn = new SqlConnection();

			// lista dostępnych profili
			dsProfil.Profil.AddProfilRow("Chart", "ChartSQL");
			dsProfil.Profil.AddProfilRow("Gastro Szef", "GSzefSQL");

			// !KONFIG is handled before the configuration is read, so the configuration module
			// opens even when the file is missing or unreadable.
			if(strParametry.Length > 0)
				if(strParametry[0].ToUpper() == "!KONFIG")
				{
					//Wymis wywołania modułu konfiguracji
					using(Konfiguracja	frmKonfig = new Konfiguracja())
						frmKonfig.ShowDialog();
					
					Environment.Exit(0);
				}

			if(!OdczytajKonfiguracje(strPlikKonfiguracji))
			{
				//Klient nie ma pliku z konfiguracją, wywołujemy moduł konfiguracji
				using(Konfiguracja	frmKonfig = new Konfiguracja())
					frmKonfig.ShowDialog();
				
				Environment.Exit(0);
			}

			// Sprawdzenie możliwości połączenia do serwera SQL
			sqlConn.ConnectionString = string.Format("server = '{0}'; uid = '{1}'; pwd = '{2}'",
				dsKonfiguracja.Konfiguracja[0].Serwer,
				dsKonfiguracja.Konfiguracja[0].Login,
				dsKonfiguracja.Konfiguracja[0].Haslo); 
			
			try
			{
				sqlConn.Open();
			}
			catch(Exception ex)
			{
				MessageBox.Show("Nie można utworzyć połączenia do serwera SQL!" + 
					Environment.NewLine + "Wyjątek: " + ex.Message,
					"Uwaga!", MessageBoxButtons.OK, MessageBoxIcon.Error);

				//Wywołanie modułu konfiguracji
				using(Konfiguracja	frmKonfig = new Konfiguracja())
					frmKonfig.ShowDialog();
					
				Environment.Exit(0);
			}
			finally
			{
				if(sqlConn != null)
					sqlConn.Close();
			}

			// !DODAJ is handled only after the server connection has been checked.
			if(strParametry.Length > 0)
				if(strParametry[0].ToUpper() == "!DODAJ")
				{
					//Wywołanie modułu dodawania plików
					using(DodawaniePlikow	frmDodawanie = new DodawaniePlikow(dsKonfiguracja))
						frmDodawanie.ShowDialog();

					Environment.Exit(0);
				}

            // Any profile other than CHARTSQL, including an unknown one, gets the GSzefSQL
            // configuration.
            switch (dsKonfiguracja.Konfiguracja[0].Profil.ToUpper())
            {
                case "CHARTSQL":
                    m_config = VELMEFENConfig.GetConfig(ERodzajBazy.ChartSQL);
                    break;
                default:
                    m_config = VELMEFENConfig.GetConfig(ERodzajBazy.GSzefSQL);
                    break;
            }

			// The executable is looked up in the current directory, not the startup directory.
			strNazwaMiejscowa = Environment.CurrentDirectory + (Environment.CurrentDirectory.EndsWith(@"\") ? "" : @"\") + m_config.PlikUruchomieniowy;

			// Sprawdzenie czy plik bazy demonstracyjnej istnieje
			if(File.Exists(m_config.PlikDemo))
			{
				// Instalujemy usera i bazę
				if(!InstalujBazeDemo(m_config))
					Environment.Exit(0);
			}

			// A database update runs only when the zip file is present. That applies whether it
			// was requested by the marker file or by automatic updating.
			if((File.Exists(m_config.PlikAktualizacji) || dsKonfiguracja.Konfiguracja[0].AktualizujAutomatycznie) && 
				File.Exists(m_config.PlikZip))
			{
				bAktualizuj = true;

				// Nadgranie bazy
				if(!AktualizujBaze(m_config))
					Environment.Exit(0);
			}

			//pobranie plików programu z serwera
			if(!bAktualizuj && 
				File.Exists(m_config.PlikPobraniaPlikow) && 
				File.Exists(strNazwaMiejscowa))
			{
				if(!PobierzPliki())
					Environment.Exit(0);
			}

			#region Zgrywanie parametrów wejściowych
			// Arguments are joined with single spaces and a trailing space. An argument that
			// contained spaces reaches the program as several arguments.
			foreach(string strTMP in strParametry)
			{
				strCmdLine = strCmdLine + strTMP + " ";
			}
			#endregion

			// Uruchomienie programu
			if(!File.Exists(strNazwaMiejscowa))
			{
				MessageBox.Show("Brak pliku wykonywalnego " + m_config.PlikUruchomieniowy,
					"Uwaga!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				Environment.Exit(0);
			}

			System.Diagnostics.Process		pVELMEFEN = new System.Diagnostics.Process();
			pVELMEFEN.StartInfo.FileName = strNazwaMiejscowa;
			pVELMEFEN.StartInfo.Arguments = strCmdLine;
			pVELMEFEN.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
			pVELMEFEN.Start();

			// The form itself is never shown. Every path through Load ends the process.
			Environment.Exit(0);
		}

		/// <summary>
		/// Procedura instalowania bazy demonstracyjnej
		/// </summary>
		/// <returns>Czy instalacja zakończyla się pomyslnie</returns>
		protected bool InstalujBazeDemo(VELMEFENConfig config)
		{
			bool					bOK = true;
			string					strParameters = "";
			string					strMSG = "";
			string					strAppDir = "";
			ProcessStartInfo		oProcInfo = null;
			Process					oProc = null;

			try
			{
				// Składam katalog wskazany przez plik konfiguracyjny
				strAppDir = Application.StartupPath + (Application.StartupPath[Application.StartupPath.Length - 1] != '\\' ? "\\" : "");
				// Sprawdzam czy jest taki katalog jeźeli nie to go tworzę
				if(!Directory.Exists(config.DomyslnaBazaKatalog))
					Directory.CreateDirectory(config.DomyslnaBazaKatalog);
			
				//przygotowanie parametrów procedury instalującej
				//SQL
				strParameters = string.Format("/{0} /S '{1}' /A '{2}' '{3}' /DB '{4}' /RB '{5}{6}' '{7}'", 
					config.RodzajBazy.ToString().ToUpper(), 
					dsKonfiguracja.Konfiguracja[0].Serwer,
					dsKonfiguracja.Konfiguracja[0].Login,
					dsKonfiguracja.Konfiguracja[0].Haslo,
					config.DomyslnaBaza,
					strAppDir, config.PlikKopiiBazyDemo,
					config.DomyslnaBazaKatalog);

				// Utworzenie procesu
				oProcInfo = new ProcessStartInfo("TeltaLia", strParameters);
				// Uruchomienie
				oProc = Process.Start(oProcInfo);
				// Czekanie na zakończenie procesu
				oProc.WaitForExit();
				
				// The demo marker is deleted once the external process ends, so the next start
				// does not install again.
				if(File.Exists(config.PlikDemo))
					File.Delete(config.PlikDemo);
			}
			catch(Exception ex)
			{
				strMSG = "W trakcie instalowania bazy demonstracyjnej wystąpił nieoczekiwany wyjątek." + Environment.NewLine +
					"Wyjątek: " + ex.Message + Environment.NewLine + "Operacja nie powiodła się.";
				MessageBox.Show(strMSG ,this.Text,MessageBoxButtons.OK,MessageBoxIcon.Error);
				Debug.WriteLine(ex.ToString());
				bOK = false;
			}
			return bOK;
		}

		/// <summary>
		/// Procedura aktualizowania bazy
		/// </summary>
		/// <returns>Czy instalacja zakończyla się pomyslnie</returns>
		protected bool AktualizujBaze(VELMEFENConfig config)
		{
			bool					bOK = true;
			string					strParameters = "";
			string					strMSG = "";
			string					strAppDir = "";
			ProcessStartInfo		oProcInfo = null;
			Process					oProc = null;

			try
			{
				// Składam katalog wskazany przez plik konfiguracyjny
				strAppDir = Application.StartupPath + (Application.StartupPath[Application.StartupPath.Length - 1] != '\\' ? "\\" : "");

				// Sprawdzam czy jest taki katalog jeźeli nie to go tworzę
				if(!Directory.Exists(strAppDir + @"Backup\"))
					Directory.CreateDirectory(strAppDir + @"Backup\");

				//przygotowanie parametrów procedury instalującej

				strParameters = string.Format("/{0} /S '{1}' /A '{2}' '{3}' /CR '{4}' /UA '{5}'", 
					config.RodzajBazy.ToString().ToUpper(), 
					dsKonfiguracja.Konfiguracja[0].Serwer,
					dsKonfiguracja.Konfiguracja[0].Login,
					dsKonfiguracja.Konfiguracja[0].Haslo,
					config.DomyslnaBazaKatalog,
					strAppDir + @"Backup\");

				// Utworzenie procesu
				oProcInfo = new ProcessStartInfo("TeltaLia", strParameters);
				// Uruchomienie
				oProc = Process.Start(oProcInfo);
				// Czekanie na zakończenie procesu
				oProc.WaitForExit();

				// Both the update marker and the zip are deleted after the process ends, so the
				// update is not repeated on the next start.
				if(File.Exists(config.PlikAktualizacji))
					File.Delete(config.PlikAktualizacji);

				if(File.Exists(config.PlikZip))
					File.Delete(config.PlikZip);
			}
			catch(Exception ex)
			{
				strMSG = "W trakcie aktualizacji bazy wystąpił nieoczekiwany wyjątek." + Environment.NewLine +
					"Wyjątek: " + ex.Message + Environment.NewLine + "Operacja nie powiodła się.";
				MessageBox.Show(strMSG ,this.Text,MessageBoxButtons.OK,MessageBoxIcon.Error);
				Debug.WriteLine(ex.ToString());
				bOK = false;
			}
			return bOK;
		}
		#endregion
   }
}
