/*
 * Uploads a file into a SQL Server database through a stored procedure, lists the user databases
 * on a server, and reads the non-empty lines of a text file; it also declares shared static text
 * defaults and run-time settings. ZapiszPlik reads the file into memory with OdczytPlikuDoPamieci,
 * sends the bytes with the upper-cased profile from the config, and turns a negative procedure
 * return code into an exception. CzytajListeBaz opens its own connection, runs sp_HelpDB and drops
 * the four system databases from the result. CzytajListePlikow reads the file twice: once to count
 * lines and once to fill an array of that size.
 */
namespace TeltaLia
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using AlleVan;

    public partial class FrmMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs on the caller's connection, which must already be open for ExecuteNonQuery to
        /// succeed. The path is plain concatenation, so strKatalog needs its trailing separator,
        /// and only strNazwa is sent as the file name.
        /// </summary>
        private void ZapiszPlik(SqlConnection cnSerwer, string strKatalog, string strNazwa, VELMEFENConfig config)
        {
            SqlCommand objCommand = new SqlCommand();
            byte[] bTrescPliku = null;
            int iZwrot = 0;
            string strKomunikat = "";

            strKomunikat = string.Format(VELMEFENStrings.GetString(2040), strKatalog + strNazwa);
            LogMessage(strKomunikat);
            ShortScreenLineMessage(strKomunikat);

            bTrescPliku = OdczytPlikuDoPamieci(strKatalog + strNazwa);

            strKomunikat = string.Format(VELMEFENStrings.GetString(2041), strKatalog + strNazwa);
            LogMessage(strKomunikat);
            ShortScreenLineMessage(strKomunikat);

            // A null read sends nothing and raises no error, so the caller sees only messages 2040
            // and 2041.
            if (bTrescPliku != null)
            {
                objCommand.CommandText = "DodajPlikExe";
                objCommand.CommandType = CommandType.StoredProcedure;
                objCommand.Parameters.Add("@NazwaPliku", SqlDbType.VarChar, 100);
                objCommand.Parameters.Add("@Tresc", SqlDbType.Image);
                objCommand.Parameters.Add("@Profil", SqlDbType.VarChar, 20);
                // Binds the procedure's RETURN code, which is read after execution to decide
                // between success and failure.
                objCommand.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
                objCommand.Parameters["@RETURN_VALUE"].Direction = ParameterDirection.ReturnValue;
                // 3600 seconds gives large file contents up to an hour to be stored.
                objCommand.CommandTimeout = 3600;
                objCommand.Connection = cnSerwer;

                objCommand.Parameters["@NazwaPliku"].Value = strNazwa;
                objCommand.Parameters["@Tresc"].Value = bTrescPliku;
                // The profile is the text of config.RodzajBazy in upper case, so a value printing
                // as "Abc" is sent as "ABC".
                objCommand.Parameters["@Profil"].Value = config.RodzajBazy.ToString().ToUpper();

				strKomunikat = string.Format(VELMEFENStrings.GetString(2042), strNazwa);
				LogMessage(strKomunikat);
				ShortScreenLineMessage(strKomunikat);

                objCommand.ExecuteNonQuery();

                iZwrot = (int)objCommand.Parameters["@RETURN_VALUE"].Value;
                // Only a negative code is a failure: message 2044 gets the name and code, is
                // logged but not shown on the screen line, and is thrown. Zero or any positive
                // code counts as success.
                if (iZwrot < 0)
                {
                    strKomunikat = string.Format(VELMEFENStrings.GetString(2044), strNazwa, iZwrot);
                    LogMessage(strKomunikat);
                    throw new VELMEFENGeneralException(strKomunikat, null);
                }
                else
                {
                    strKomunikat = string.Format(VELMEFENStrings.GetString(2043), strNazwa);
                    LogMessage(strKomunikat);
                    ShortScreenLineMessage(strKomunikat);
                }
            }
        }

        /// <summary>
        /// Returns the names of the user databases on the server, or none when the connection or
        /// query fails or there are no user databases. Errors are only written to debug output.
        /// </summary>
        public static string[] CzytajListeBaz(string strSerwer, string strUser, string strPwd)
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataAdapter da = null;
            DataSet ds = null;
            string[] strTablice = new string[0];
            int iLicznik = 0;

            // The builder escapes each value, and null arguments become empty strings. No Initial
            // Catalog is set, so the login's default database is used.
            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder();
            csb.DataSource = strSerwer ?? "";
            csb.UserID = strUser ?? "";
            csb.Password = strPwd ?? "";
            cn = new System.Data.SqlClient.SqlConnection(csb.ConnectionString);
            // sp_HelpDB returns one row per database, and its "Name" column is read below.
            cmd = new SqlCommand("sp_HelpDB");
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.CommandTimeout = 600;
            cmd.Connection = cn;
            da = new System.Data.SqlClient.SqlDataAdapter(cmd);
            ds = new DataSet();

            try
            {
                cn.Open();
                da.Fill(ds, "Bazy");
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
            finally
            {
                // Runs after a failure too, and closing a connection that never opened does not
                // throw.
                cn.Close();
            }

            // The array is sized as the row count, then cut to the names kept, so a server that
            // lists fewer than the four system databases skipped below gives no empty slots.
            if (ds.Tables.Contains("Bazy") && ds.Tables["Bazy"].Rows.Count > 0)
            {
                strTablice = new string[ds.Tables["Bazy"].Rows.Count];
                // The comparisons are exact and case-sensitive, so a name such as "MASTER" would
                // be kept.
                for (int i = 0; i < ds.Tables["Bazy"].Rows.Count; i++)
                    if (Convert.ToString(ds.Tables["Bazy"].Rows[i]["Name"]) != "master" &&
                        Convert.ToString(ds.Tables["Bazy"].Rows[i]["Name"]) != "model" &&
                        Convert.ToString(ds.Tables["Bazy"].Rows[i]["Name"]) != "msdb" &&
                        Convert.ToString(ds.Tables["Bazy"].Rows[i]["Name"]) != "tempdb")
                        strTablice[iLicznik++] = Convert.ToString(ds.Tables["Bazy"].Rows[i]["Name"]);
                // For example, 6 rows including master, model, msdb and tempdb leave iLicznik at
                // 2, so the array shrinks from 6 slots to 2.
                Array.Resize(ref strTablice, iLicznik);
            }

            return strTablice;
        }

        /// <summary>
        /// Returns null, not an empty array, when the file is missing, has no non-empty lines, or
        /// reading throws, so callers must check for null. Lines holding only spaces are not empty
        /// and are kept as read.
        /// </summary>
        public string[] CzytajListePlikow(string strPlik)
        {
            string[] strTablice = null;
            StreamReader objStreamReader = null;
            string strOdczyt = "";
            int iLicznik = 0;

            try
            {
                if (File.Exists(strPlik))
                {
                    // Encoding.Default is the system's default code page, so the file is not read
                    // as UTF-8 unless that is the default.
                    objStreamReader = new System.IO.StreamReader(strPlik, Encoding.Default);

                    // The first pass only counts lines, so the array below is sized exactly with
                    // no resizing.
                    do
                    {
                        strOdczyt = objStreamReader.ReadLine();
                        if (strOdczyt != null && strOdczyt != "") iLicznik++;
                    }
                    while (strOdczyt != null);

                    if (iLicznik != 0)
                    {
                        strTablice = new string[iLicznik];
                        iLicznik = 0;
                        // Rewinds the underlying stream so the second pass reads from the first
                        // line again. The counter is reset so it can serve as the fill index.
                        objStreamReader.BaseStream.Seek(0, SeekOrigin.Begin);
                        do
                        {
                            strOdczyt = objStreamReader.ReadLine();
                            if (strOdczyt != null && strOdczyt != "") strTablice[iLicznik++] = strOdczyt;
                        }
                        while (strOdczyt != null);
                    }

                    // Reached only when no exception occurred.
                    objStreamReader.Close();
                }
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }

            return strTablice;
        }

        /// <summary>
        /// Shared line break for building multi-line text.
        /// </summary>
        protected static string endl = Environment.NewLine;

        /// <summary>
        /// These are public static fields, not constants, so any code can change them at run time.
        /// </summary>
        public static string c_strTabelaLogu = "LogInstalacji";
        public static string c_strPrefixKopii = "COPYOF_";
        public static string c_strPlikLogu = "Log.txt";
        public static string c_strPlikProfilu = "SQLManag.cfg";
        public static string c_strPlikJezyka = "VELMEFENLang.cfg";
        public static string c_strDomyslnySA = "sa";
        public static string c_strDomyslnySAPWD = "";
        /// <summary>
        /// Format strings fill their placeholders through string.Format. For example, 186 with 5
        /// and 8 gives "Records copied: 5 of 8".
        /// </summary>
        public static string c_strRodzajBazy = "Application: {0}.";
        public static string c_strDaneZabezpieczone = "Data backed-up";
        public static string c_strInstalacjaUruchomiona = "Installation started";
        public static string c_strInstalacjaZakonczona = "Installation finished";
        public static string c_strDaneOdtworzone = "Data restored";
        public static string c_strRekordowSkopiowanych = "Records copied: {0} of {1}";
        public static string c_strRekordowOdrzuconych = "Records rejected: {0} of {1}";
        public static string c_strObiektUtworzony = "Object created";
        public static string c_strObiektUsuniety = "Object deleted";
        public static string c_strKopiaTabeliUtworzona = "Table copy created: [{0}]";
        public static string c_strKopiaTabeliUsunieta = "Table copy deleted: [{0}]";
        public static string c_strBazaOdczytana = "DB Read";

        /// <summary>
        /// Run-time settings are held as static fields, so every FrmMain instance and any other
        /// class sees and changes one shared copy. They start empty or false until set elsewhere.
        /// </summary>
        public static string m_strSerwer = "";
        public static string m_strNazwaBazy = "";
        public static string m_strSA = "";
        public static string m_strSAPWD = "";
        public static string m_strUzytkownik = "";
        public static string m_strUzytkownikPWD = "";
        public static string m_strUzytkownikBazaDomyslna = "";
        public static string m_strWersjaAktualna = "";
        public static string m_strWersjaInstalowana = "";
        public static string m_strBazaKatalogPlikow = "";
        public static string m_strBazaKopiaArchiwalnaPlik = "";
        public static string m_strBazaKopiaArchiwalnaKatalog = "";
        public static string m_strBazaOdtworzeniePlik = "";
        public static string m_strBazaOdtworzenieKatalog = "";
        public static string m_strCollation = "";
        public static string m_strSkryptDoWykonania = "";
        /// <summary>
        /// Boolean options start false, so each behaviour stays off unless explicitly turned on.
        /// </summary>
        public static bool m_bNadpiszArchiwum = false;
        public static bool m_bKompresujArchiwum = false;
        public static bool m_bUsunArchiwum = false;
        public static bool m_bNadpiszBaze = false;
        public static bool m_bUkryjMessageBoxy = false;
        public static string m_strPlikLogu = "";
        public static string m_strPlikProfilu = "";
        public static string m_strPlikKonfiguracji = "";
        public static string m_strPlikJezyka = "";
        /// <summary>
        /// These flags start false, so none of the operations they name is selected until set.
        /// </summary>
        public static bool m_bUtworzBaze = false;
        public static bool m_bAktualizujBaze = false;
        public static bool m_bArchiwizujBaze = false;
        public static bool m_bWykonajSkrypt = false;
        public static bool m_bOdtworzBaze = false;
        public static bool m_bOdczytajWersjeSkryptu = false;
        public static bool m_bAktualizujProgram = false;
    }
}
