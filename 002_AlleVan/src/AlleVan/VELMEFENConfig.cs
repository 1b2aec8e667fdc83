/*
 * Holds a fixed set of settings for each database type: server, database, login, a backup name
 * pattern, a directory, and the names of the configuration, version, repair, archive, control,
 * launcher, file list, demo and update files. A static constructor builds six instances, one for
 * each ERodzajBazy value it handles, and stores them in public static fields. GetConfig maps an
 * ERodzajBazy value to the matching field. Code outside the class can only read the settings,
 * because every property has just a get accessor and the constructor is protected.
 */
namespace AlleVan
{
	/// <summary>
	/// Konfiguracja aktualizacji dla poszczególnych baz.
	/// </summary>
	public class VELMEFENConfig
	{
		/// <summary>
		/// These initializers only supply defaults. The constructor overwrites every one of them,
		/// so the values read through the properties always come from the constructor call.
		/// </summary>
		protected string m_strDomyslnySerwer = "";
		protected string m_strDomyslnaBaza = "";
		protected string m_strXML = "";
		protected string m_strDrugiXML = "";
		protected string m_strDomyslnyUzytkownik = "";
		protected string m_strDomyslnyUzytkownikPWD = "";
		protected string m_strBazaKopiaArchiwalnaWzorzec = "";
		protected string m_strDomyslnaBazaKatalog = "";
		protected string m_strPlikKonfiguracji = "";
		protected string m_strDrugiPlikKonfiguracji = "";
		protected ERodzajBazy m_eRodzajBazy = ERodzajBazy.GSzefSQL;
		protected string m_strPlikWersji = "";
		protected string m_strPlikNaprawy = "";
		protected bool m_bAktualizowacBaze = false;
		protected string m_strPlikKontrolny = "";
		protected string m_strPlikPobraniaPlikow = "";
		protected string m_strPlikUruchomieniowy = "";
		protected string m_strPlikListyPlikow = "";
		protected string m_strPlikZip = "";
		protected string m_strPlikDemo = "";
		protected string m_strPlikKopiiBazyDemo = "";
		protected string m_strPlikAktualizacji = "";

		/// <summary>
		/// One shared instance per database type, filled by the static constructor before any
		/// static member is first used. The fields are public and writable, so GetConfig returns
		/// whatever each field holds at the moment it is called.
		/// </summary>
		public static VELMEFENConfig s_GSzefSQL = null;
		public static VELMEFENConfig s_ChartSQL = null;
		public static VELMEFENConfig s_ChartnetSQL = null;
		public static VELMEFENConfig s_KantorSQL = null;
		public static VELMEFENConfig s_DrararaSQL = null;
		public static VELMEFENConfig s_SupportSQL = null;

		/// <summary>
		/// The arguments are positional and follow the constructor's parameter order, which differs
		/// from the field order. The two configuration file names come before the two XML names,
		/// and the ZIP name comes before the update flag. Swapping two adjacent strings still
		/// compiles but moves a value to a different property. Each backup name pattern has six
		/// composite-format placeholders: the first is padded to four digits and the rest to two.
		/// Formatted with 7, 3, 12, 5, 9, 0, a pattern yields 00070312050900 between its prefix and
		/// .bak.
		/// </summary>
		static VELMEFENConfig()
		{
			//gszef sql
			s_GSzefSQL = new VELMEFENConfig
				(ERodzajBazy.GSzefSQL,
				"(local)\\gastro",
				"delivery",
				"gastro",
				"123",
				"GastroSQL_{0:D4}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}.bak",
				"C:\\GastroSQL\\",
				"GSzefSQL.cfg",
				"server.mem",
				"TeltaLia.xml",
				"GSzefSQL.xml",
				"GSzefSQL.ver",
				"GSzefSQL.rep",
				"gastrow.zip",
				false,
				"info.ver",
				"nowawersja.velmefen",
				"gastrow.exe",
				"listaplikow.txt",
				"demo.velmefen",
				"",
				"baza.velmefen");
			
			//chart sql
			s_ChartSQL = new VELMEFENConfig
				(ERodzajBazy.ChartSQL,
				"(local)\\chart",
				"chart",
				"chart",
				"sqlchart",
				"ChartSQL_{0:D4}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}.bak",
				"C:\\ChartSQL\\",
				"ChartSQL.cfg",
				"",
				"ChartSQL.xml",
				"",
				"ChartSQL.ver",
				"ChartSQL.rep",
				"hotel.zip",
				true,
				"info.ver",
				"nowawersja.velmefen",
				"hotel.exe",
				"listaplikow.txt",
				"demo.velmefen",
				"Chart.bak",
				"baza.velmefen");
			//chartnet sql
			s_ChartnetSQL = new VELMEFENConfig
				(ERodzajBazy.ChartnetSQL,
				"(local)\\chart",
				"chartnet",
				"chartnet",
				"123",
				"ChartnetSQL_{0:D4}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}.bak",
				"C:\\ChartnetSQL\\",
				"ChartnetSQL.cfg",
				"",
				"ChartnetSQL.xml",
				"",
				"Chartnet.ver",
				"Chartnet.rep",
				"",
				false,
				"info.ver",
				"nowawersja.velmefen",
				"",
				"",
				"demo.velmefen",
				"",
				"baza.velmefen");
			//kantor sql
			s_KantorSQL = new VELMEFENConfig
				(ERodzajBazy.KantorSQL,
				"(local)\\kantor",
				"kantor",
				"Operator1",
				"123",
				"KantorSQL_{0:D4}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}.bak",
				"C:\\KantorSQL\\",
				"KantorSQL.cfg",
				"",
				"KantorSQL.xml",
				"",
				"KantorSQL.ver",
				"KantorSQL.rep",
				"kantor.zip",
				true,
				"info.ver",
				"nowawersja.velmefen",
				"",
				"",
				"demo.velmefen",
				"",
				"baza.velmefen");

			//drarara sql
			s_DrararaSQL = new VELMEFENConfig
				(ERodzajBazy.DrararaSQL,
				"(local)\\gastro",
				"drarara",
				"drarara",
				"123",
				"DrararaSQL_{0:D4}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}.bak",
				"C:\\DrararaSQL\\",
				"DrararaSQL.cfg",
				"",
				"Drarara.xml",
				"",
				"Drarara.ver",
				"DrararaSQL.rep",
				"drarara.zip",
				false,
				"info.ver",
				"nowawersja.velmefen",
				"start.exe",
				"listaplikow.txt",
				"demo.velmefen",
				"",
				"baza.velmefen");

			//Support sql
			s_SupportSQL = new VELMEFENConfig
				(ERodzajBazy.SupportSQL,
				"(local)\\gastro",
				"Support",
				"Support",
				"123",
				"SupportSQL_{0:D4}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}.bak",
				"C:\\SupportSQL\\",
				"SupportSQL.cfg",
				"",
				"Support.xml",
				"",
				"Support.ver",
				"SupportSQL.rep",
				"Support.zip",
				false,
				"info.ver",
				"nowawersja.velmefen",
				"start.exe",
				"listaplikow.txt",
				"demo.velmefen",
				"",
				"baza.velmefen");
		}

		/// <summary>
		/// Looks up the shared instance for a database type. Any value outside the six handled
		/// cases, such as an enum value cast from an unlisted integer, falls to the default branch
		/// and yields null. Callers must check the result before reading its properties.
		/// </summary>
		public static VELMEFENConfig GetConfig(ERodzajBazy rodzajBazy)
		{
			VELMEFENConfig config = null;
			
			switch(rodzajBazy)
			{
				case ERodzajBazy.ChartSQL:
					config = s_ChartSQL;
					break;
				case ERodzajBazy.GSzefSQL:
					config = s_GSzefSQL;
					break;
				case ERodzajBazy.ChartnetSQL:
					config = s_ChartnetSQL;
					break;
				case ERodzajBazy.KantorSQL:
					config = s_KantorSQL;
					break;
				case ERodzajBazy.DrararaSQL:
					config = s_DrararaSQL;
					break;
				case ERodzajBazy.SupportSQL:
					config = s_SupportSQL;
					break;
				default:
					break;
			}

			return config;
		}

		/// <summary>
		/// Copies each argument into its field without validation, so null or empty strings are
		/// stored as given. Because the constructor is protected, only this class (as in the static
		/// constructor) or a derived class can call it.
		/// </summary>
		protected VELMEFENConfig(ERodzajBazy eRodzajBazy, string strDomyslnySerwer, string strDomyslnaBaza,string strDomyslnyUzytkownik, string strDomyslnyUzytkownikPWD,string strBazaKopiaArchiwalnaWzorzec,string strDomyslnaBazaKatalog,string strPlikKonfiguracji, string strDrugiPlikKonfiguracji, string strXML, string strDrugiXML, string strPlikWersji,string strPlikNaprawy,string strPlikZip,bool bAktualizowacBaze,string strPlikKontrolny,string strPlikPobraniaPlikow,string strPlikUruchomieniowy,string strPlikListyPlikow,string strPlikDemo,string strPlikKopiiBazyDemo,string strPlikAktualizacji)
		{
			m_eRodzajBazy = eRodzajBazy;
			m_strDomyslnySerwer = strDomyslnySerwer;
			m_strDomyslnaBaza = strDomyslnaBaza;
			m_strXML = strXML;
			m_strDrugiXML = strDrugiXML;
			m_strDomyslnyUzytkownik = strDomyslnyUzytkownik;
			m_strDomyslnyUzytkownikPWD = strDomyslnyUzytkownikPWD;
			m_strBazaKopiaArchiwalnaWzorzec = strBazaKopiaArchiwalnaWzorzec;
			m_strDomyslnaBazaKatalog = strDomyslnaBazaKatalog;
			m_strPlikKonfiguracji = strPlikKonfiguracji;
			m_strDrugiPlikKonfiguracji = strDrugiPlikKonfiguracji;
			m_strPlikWersji = strPlikWersji;
			m_strPlikNaprawy = strPlikNaprawy;
			m_bAktualizowacBaze = bAktualizowacBaze;
			m_strPlikZip = strPlikZip;
			m_strPlikKontrolny = strPlikKontrolny;
			m_strPlikPobraniaPlikow = strPlikPobraniaPlikow;
			m_strPlikUruchomieniowy = strPlikUruchomieniowy;
			m_strPlikListyPlikow = strPlikListyPlikow;
			m_strPlikDemo = strPlikDemo;
			m_strPlikKopiiBazyDemo = strPlikKopiiBazyDemo;
			m_strPlikAktualizacji = strPlikAktualizacji;
		}
		/// <summary>
		/// Rodzaj bazy.
		/// </summary>
		public ERodzajBazy RodzajBazy
		{
			get{return m_eRodzajBazy;}
		}
		/// <summary>
		/// Domyślny pojedynczy serwer.
		/// </summary>
		public string DomyslnySerwer
		{
			// Holds server and instance text. The doubled backslash in the source literals is a C#
			// escape that produces a single backslash.
			get{return m_strDomyslnySerwer;}
		}

		/// <summary>
		/// Domyślna baza.
		/// </summary>
		public string DomyslnaBaza
		{
			get{return m_strDomyslnaBaza;}
		}

		/// <summary>
		/// Adres do pliku XML dla bazy.
		/// </summary>
		public string XML
		{
			get{return m_strXML;}
		}
		/// <summary>
		/// Adres do drugiego pliku XML dla bazy.
		/// </summary>
		public string DrugiXML
		{
			get{return m_strDrugiXML;}
		}

		/// <summary>
		/// Domyślny użytkownik.
		/// </summary>
		public string DomyslnyUzytkownik
		{
			get{return m_strDomyslnyUzytkownik;}
		}

		/// <summary>
		/// Hasło domyślnego użytkownika.
		/// </summary>
		public string DomyslnyUzytkownikPWD
		{
			get{return m_strDomyslnyUzytkownikPWD;}
		}
		/// <summary>
		/// Nazwa wzorcowa dla kopii bazy na serwerze.
		/// </summary>
		public string BazaKopiaArchiwalnaWzorzec
		{
			// Returned unformatted, so a caller must supply the six numeric values to turn the
			// pattern into a file name.
			get{return m_strBazaKopiaArchiwalnaWzorzec;}
		}

		/// <summary>
		/// Domyślna bazy katalog.
		/// </summary>
		public string DomyslnaBazaKatalog
		{
			// Every directory literal in the static constructor ends with a backslash, so a file
			// name appended to it needs no separator.
			get{return m_strDomyslnaBazaKatalog;}
		}
		/// <summary>
		/// Nazwa tworzonego pliku konfiguracji bazy.
		/// </summary>
		public string PlikKonfiguracji
		{
			get{return m_strPlikKonfiguracji;}
		}
		/// <summary>
		/// nazwa drugiego tworzonego pliku konfiguracji bazy.
		/// </summary>
		public string DrugiPlikKonfiguracji
		{
			get{return m_strDrugiPlikKonfiguracji;}
		}
		/// <summary>
		/// Nazwa pliku wersji bazy.
		/// </summary>
		public string PlikWersji
		{
			get{return m_strPlikWersji;}
		}
		/// <summary>
		/// Nazwa pliku napraw dla tego typu baz.
		/// </summary>
		public string PlikNaprawy
		{
			get{return m_strPlikNaprawy;}
		}
		/// <summary>
		/// Nazwa archiwum ZIP do pobrania dla typu bazy.
		/// </summary>
		public string PlikZip
		{
			get{return m_strPlikZip;}
		}
		/// <summary>
		/// Określa czy bazę aktualizować.
		/// </summary>
		public bool CzyAktualizowacBaze
		{
			// Among the six shared instances, this is true only for s_ChartSQL and s_KantorSQL.
			get{return m_bAktualizowacBaze;}
		}
		/// <summary>
		/// Nazwa pliku kontrolnego.
		/// </summary>
		public string PlikKontrolny
		{
			// All six shared instances use the same control, download, demo and update file names.
			// These four properties can therefore differ only on instances created through a
			// derived class.
			get{return m_strPlikKontrolny;}
		}
		/// <summary>
		/// Nazwa pliku pobrania plików.
		/// </summary>
		public string PlikPobraniaPlikow
		{
			get{return m_strPlikPobraniaPlikow;}
		}
		/// <summary>
		/// Nazwa pliku uruchomieniowego aplikacji.
		/// </summary>
		public string PlikUruchomieniowy
		{
			get{return m_strPlikUruchomieniowy;}
		}
		/// <summary>
		/// Nazwa pliku listy pliki.
		/// </summary>
		public string PlikListaPlikow
		{
			// Returns the field set from the strPlikListyPlikow parameter. The property name
			// differs from the field name, so search for the field when tracing where the value
			// comes from.
			get{return m_strPlikListyPlikow;}
		}
		/// <summary>
		/// Nazwa pliku wersji demonstracyjnej aplikacji.
		/// </summary>
		public string PlikDemo
		{
			get{return m_strPlikDemo;}
		}
		/// <summary>
		/// Nazwa pliku kopii bazy na potrzeby wersji demonstracyjnej.
		/// </summary>
		public string PlikKopiiBazyDemo
		{
			// Of the six shared instances, only s_ChartSQL passes a non-empty name here.
			get{return m_strPlikKopiiBazyDemo;}
		}
		/// <summary>
		/// Nazwa pliku aktualizacji apliicji.
		/// </summary>
		public string PlikAktualizacji
		{
			get{return m_strPlikAktualizacji;}
		}
	}
}
