/*
 * Runs one data exchange session between a SQL Server database and files, driven by command-line
 * arguments. Main parses the arguments into static fields, opens the shared connection Polaczenie
 * and only then starts the form, whose Load and timer handlers are wired in InitializeComponent.
 * The remaining methods are helpers for those handlers: logging to a per-outlet file and to a
 * stored procedure, writing DataSets to XML or .MAC files and reading them back, zipping and
 * inflating through Chilkat, converting nullable column values, and shifting identifiers into an
 * outlet's range. NumerLokalu and Polaczenie must be set by Main before any helper that uses them
 * runs.
 */
namespace GASTROEX
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Data;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using System.ComponentModel;
	using Chilkat;
	
	
	
	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// The ten-billion step that sets the identifier range for each outlet (see DodajLokal).
		/// </summary>
		private const long Przesuniecie = 10000000000L;
		
		public System.IO.FileStream fsSem;
		
		private System.IO.FileStream fsData;
		
		public static bool CzyWysylka;
		
		public static bool CzyMagazyn;
		
		public static bool CzySprzedaz;
		
		public static bool CzyKasa;
		
		public static bool CzySzczegoly;
		
		public static bool CzyFull;
		
		public static short NumerLokalu;
		
		public static string NazwaSerwera;
		
		public static string Uzytkownik;
		
		public static string Haslo;
		
		public static string NazwaBazyDanych;
		
		/// <summary>
		/// Main creates Komenda bound to Polaczenie before the form starts; ZlogSQL rebuilds
		/// KomendaZlog on every call.
		/// </summary>
		public static System.Data.SqlClient.SqlCommand Komenda;

		public static System.Data.SqlClient.SqlCommand Komenda2;

		public static System.Data.SqlClient.SqlCommand KomendaZlog;
		
		public static System.Data.SqlClient.SqlCommand KomendaKsieg;

		public static System.Data.SqlClient.SqlCommand KomendaData;
		
		/// <summary>
		/// Opened in Main before Application.Run; ZlogSQL executes on it without opening it again.
		/// </summary>
		public static System.Data.SqlClient.SqlConnection Polaczenie;
		
		/// <summary>
		/// ZIP, UNZIPFILE and UNZIP all share this field. After unlocking, each replaces it with a
		/// fresh instance at every return, so no archive stays open in it between calls.
		/// </summary>
		private static Chilkat.Zip zip;
		
		private static Chilkat.ZipEntry EntryZip;
		
		private System.ComponentModel.IContainer components;
		
		private System.Windows.Forms.Timer timer1;
		
		private System.Windows.Forms.ProgressBar progressBar1;
		
		private System.Windows.Forms.Label label1;
		
		private System.Windows.Forms.Label label2;
		
		private static System.Diagnostics.EventLog log;


		/// <summary>
		/// Appends one timestamped, trimmed line to gastroex&lt;NumerLokalu&gt;.log in the current
		/// directory, creating the file on first use; for outlet 7 the file is .\gastroex7.log.
		/// Because tekst is trimmed, a null tekst throws.
		/// </summary>
		public void Zlog(string tekst, bool blad)
			{
			StreamWriter plik;
			if (System.IO.File.Exists(".\\gastroex" + NumerLokalu.ToString().Trim() + ".log"))
				{
				plik = System.IO.File.AppendText(".\\gastroex" + NumerLokalu.ToString().Trim() + ".log");
				}
			else
				{
				plik = System.IO.File.CreateText(".\\gastroex" + NumerLokalu.ToString().Trim() + ".log");
				}
			plik.WriteLine(System.DateTime.Now.ToString() + ": " + tekst.Trim());
			plik.Close();
			}



		public void ZlogSQL(string tekst)
			{
			GASTROEX.Form1.KomendaZlog = new System.Data.SqlClient.SqlCommand();
			GASTROEX.Form1.KomendaZlog.CommandText = "dbo.[ZapiszDoLoguGastroEx]";
			GASTROEX.Form1.KomendaZlog.CommandType = System.Data.CommandType.StoredProcedure;
			GASTROEX.Form1.KomendaZlog.Connection = Polaczenie;
			GASTROEX.Form1.KomendaZlog.Parameters.Add(new System.Data.SqlClient.SqlParameter("@IDSesji", System.Data.SqlDbType.Int, 4));
			GASTROEX.Form1.KomendaZlog.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Pozycja", System.Data.SqlDbType.Int, 4));
			GASTROEX.Form1.KomendaZlog.Parameters.Add(new System.Data.SqlClient.SqlParameter("@LokaluID", System.Data.SqlDbType.Int, 4));
			GASTROEX.Form1.KomendaZlog.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Opis", System.Data.SqlDbType.VarChar, 1000));
			GASTROEX.Form1.KomendaZlog.Parameters["@IDSesji"].Value = 0;
			GASTROEX.Form1.KomendaZlog.Parameters["@Pozycja"].Value = 0;
			GASTROEX.Form1.KomendaZlog.Parameters["@LokaluID"].Value = System.Convert.ToInt32(NumerLokalu);
			GASTROEX.Form1.KomendaZlog.Parameters["@Opis"].Value = tekst;
			try
				{
				GASTROEX.Form1.KomendaZlog.ExecuteNonQuery();
				}
			catch (Exception ex)
				{
				// A failed call is written to the file log, so SQL logging errors are not lost.
				string komunikat = "Procedura zwróciła błąd \n" + ex.ToString();
				this.Zlog(komunikat, true);
				if (this.bMessage)
					{
					System.Windows.Forms.MessageBox.Show(komunikat, "Błąd wykonania zapisu do Logu SQL", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
					}
				// With bWychodziGdyBlad set, a failure returns at once and skips the pause below.
				if (this.bWychodziGdyBlad)
					{
					return;
					}
				}
			// Runs after each successful call, and also after a failure when bWychodziGdyBlad is
			// false.
			System.Threading.Thread.Sleep(100);
			}



		/// <summary>
		/// Writes the whole DataSet, schema included, to the path Nazwa. Any exception becomes
		/// false.
		/// </summary>
		public bool DataSet2File(ref System.Data.DataSet Dane, string Nazwa)
			{
			try
				{
				Dane.WriteXml(Nazwa, System.Data.XmlWriteMode.WriteSchema);
				return true;
				}
			catch
				{
				return false;
				}
			}



		/// <summary>
		/// Writes each table to its own file named after the table in the current directory,
		/// replacing any existing file. It stops at the first failure and returns false, leaving
		/// the files already written. An empty DataSet returns true and writes nothing.
		/// </summary>
		public bool DataSet2Files(ref System.Data.DataSet Dane)
			{
			DataTable tabela;
			System.Data.DataSet zestaw;
			int nrTabeli = 0;
			while (nrTabeli < Dane.Tables.Count)
				{
				// A DataTable can belong to only one DataSet, so a copy is added to the one-table
				// set rather than the original.
				tabela = Dane.Tables[nrTabeli].Copy();
				zestaw = new System.Data.DataSet();
				zestaw.Tables.Add(tabela);
				try
					{
					// bXML selects XML with schema; otherwise CNNET.Szyfry.KonwDataSetByte2
					// produces the bytes saved as .MAC.
					if (this.bXML)
						{
						zestaw.WriteXml(zestaw.Tables[0].TableName.ToString() + ".XML", System.Data.XmlWriteMode.WriteSchema);
						}
					else
						{
						string plikMac = zestaw.Tables[0].TableName.ToString() + ".MAC";
						byte[] bajty = null;
						using (System.IO.FileStream fileStream = new System.IO.FileStream(plikMac, System.IO.FileMode.Create))
							{
							CNNET.Szyfry.KonwDataSetByte2(ref zestaw, ref bajty);
							fileStream.Write(bajty, 0, bajty.Length);
							}
						}
					}
				catch
					{
					return false;
					}
				tabela.Clear();
				zestaw.Clear();
				nrTabeli++;
				}
			return true;
			}



		/// <summary>
		/// Parses XML with an inline schema from a byte array into a new DataSet. Errors, including
		/// a null array, are logged through Zlog and give false.
		/// </summary>
		public bool Byte2Dataset(ref byte[] Wejscie, ref System.Data.DataSet Wyjscie)
			{
			// Wyjscie is replaced before parsing, so on failure the caller gets an empty DataSet
			// named D, not its old data.
			Wyjscie = new System.Data.DataSet("D");
			MemoryStream memoryStream;
			try
				{
				memoryStream = new MemoryStream(Wejscie, 0, Wejscie.Length, false, true);
				}
			catch (Exception ex)
				{
				this.Zlog(ex.ToString(), true);
				return false;
				}
			try
				{
				Wyjscie.ReadXml(memoryStream, System.Data.XmlReadMode.ReadSchema);
				}
			catch (Exception ex)
				{
				this.Zlog(ex.ToString(), true);
				return false;
				}
			memoryStream = new MemoryStream();
			// Relations read from the schema are dropped, so the tables come back without links
			// between them.
			Wyjscie.Relations.Clear();
			return true;
			}



		/// <summary>
		/// Creates the archive Nazwa and adds the files matched by Weszlo without recursing into
		/// subfolders. Each step's failure shows its own message and returns false.
		/// </summary>
		public static bool ZIP(string Weszlo, string Nazwa)
			{
			GASTROEX.Form1.zip = new Chilkat.Zip();
			if (!GASTROEX.Form1.zip.UnlockComponent("YOUR_CHILKAT_UNLOCK_CODE"))
				{
				System.Windows.Forms.MessageBox.Show("UNLOCK ZIP ERROR ");
				return false;
				}
			try
				{
				// The component answers a failure with false; it goes to the same message as an
				// exception, here and in the calls below.
				if (!GASTROEX.Form1.zip.NewZip(Nazwa))
					{
					throw new System.IO.IOException();
					}
				}
			catch
				{
				GASTROEX.Form1.zip = new Chilkat.Zip();
				System.Windows.Forms.MessageBox.Show("ZIP NEWZIP ERROR ");
				return false;
				}
			try
				{
				if (!GASTROEX.Form1.zip.AppendFiles(Weszlo, false))
					{
					throw new System.IO.IOException();
					}
				}
			catch
				{
				GASTROEX.Form1.zip = new Chilkat.Zip();
				System.Windows.Forms.MessageBox.Show("ZIP APPEND ERROR ");
				return false;
				}
			try
				{
				if (!GASTROEX.Form1.zip.WriteZipAndClose())
					{
					throw new System.IO.IOException();
					}
				}
			catch
				{
				GASTROEX.Form1.zip = new Chilkat.Zip();
				System.Windows.Forms.MessageBox.Show("ZIP WRITE/CLOSE ERROR ");
				return false;
				}
			GASTROEX.Form1.zip = new Chilkat.Zip();
			return true;
			}



		/// <summary>
		/// Extracts the archive zipfilename to unzipfilename. It returns false without a message
		/// when the archive does not exist.
		/// </summary>
		public static bool UNZIPFILE(string zipfilename, string unzipfilename)
			{
			if (!System.IO.File.Exists(zipfilename))
				{
				return false;
				}
			// An existing file at the target path is deleted first; if it cannot be deleted, the
			// method stops and returns false.
			if (System.IO.File.Exists(unzipfilename))
				{
				try
					{
					System.IO.File.Delete(unzipfilename);
					}
				catch
					{
					System.Windows.Forms.MessageBox.Show("Nie można usunąć pliku " + unzipfilename);
					return false;
					}
				}
			GASTROEX.Form1.zip = new Chilkat.Zip();
			if (!GASTROEX.Form1.zip.UnlockComponent("YOUR_CHILKAT_UNLOCK_CODE"))
				{
				System.Windows.Forms.MessageBox.Show("UNLOCK ZIP ERROR ");
				return false;
				}
			try
				{
				// The component answers a failure with false (UnzipInto with -1); it goes to the
				// same message as an exception, here and in the call below.
				if (!GASTROEX.Form1.zip.OpenZip(zipfilename))
					{
					throw new System.IO.IOException();
					}
				}
			catch
				{
				GASTROEX.Form1.zip = new Chilkat.Zip();
				System.Windows.Forms.MessageBox.Show("OPEN ZIP ERROR ");
				return false;
				}
			try
				{
				// UnzipInto reports failure with a negative count, which is routed to the same
				// message as an exception.
				if (GASTROEX.Form1.zip.UnzipInto(unzipfilename) < 0)
					{
					throw new System.IO.IOException();
					}
				}
			catch
				{
				GASTROEX.Form1.zip = new Chilkat.Zip();
				System.Windows.Forms.MessageBox.Show("UNZIP ERROR ");
				return false;
				}
			// The archive is closed only on success; every failure path discards it by replacing
			// the instance.
			GASTROEX.Form1.zip.CloseZip();
			GASTROEX.Form1.zip = new Chilkat.Zip();
			return true;
			}



		/// <summary>
		/// Inflates compressed bytes in place. An empty array returns true unchanged; on failure w
		/// is left as it was.
		/// </summary>
		public static bool UNZIP(ref byte[] w)
			{
			if (w.Length == 0)
				{
				return true;
				}
			GASTROEX.Form1.zip = new Chilkat.Zip();
			if (!GASTROEX.Form1.zip.UnlockComponent("YOUR_CHILKAT_UNLOCK_CODE"))
				{
				System.Windows.Forms.MessageBox.Show("UNLOCK ZIP ERROR ");
				return false;
				}
			try
				{
				// The bytes become a compressed entry named by the current tick count, so
				// FirstEntry below returns that entry.
				GASTROEX.Form1.zip.AppendCompressed(System.DateTime.Now.Ticks.ToString(), w);
				}
			catch
				{
				GASTROEX.Form1.zip = new Chilkat.Zip();
				System.Windows.Forms.MessageBox.Show("ZIP APPEND ERROR ");
				return false;
				}
			GASTROEX.Form1.EntryZip = GASTROEX.Form1.zip.FirstEntry();
			try
				{
				// The caller's array is replaced by the inflated data.
				w = GASTROEX.Form1.EntryZip.Inflate();
				}
			catch
				{
				GASTROEX.Form1.zip = new Chilkat.Zip();
				System.Windows.Forms.MessageBox.Show("OPEN INFLATE ERROR ");
				return false;
				}
			GASTROEX.Form1.zip = new Chilkat.Zip();
			return true;
			}



		/// <summary>
		/// Turns a column value into text: DBNull, null (through GetType) or a conversion error
		/// gives an empty string.
		/// </summary>
		public string KonwCha(object wejscie)
			{
			if (System.Convert.IsDBNull(wejscie))
				{
				return "";
				}
			try
				{
				DateTime data = DateTime.Now;
				if (wejscie.GetType().ToString() == "System.DateTime")
					{
					data = System.Convert.ToDateTime(wejscie);
					// Each part is zero-padded by prefixing 0 and keeping the last two characters:
					// month 3 gives 03, while month 12 gives 012 and then 12. The year is not
					// padded.
					return string.Concat(new string[]
						{
							data.Year.ToString(),
							".",
							("0" + data.Month.ToString()).Substring(("0" + data.Month.ToString()).Length - 2, 2),
							".",
							("0" + data.Day.ToString()).Substring(("0" + data.Day.ToString()).Length - 2, 2),
							" ",
							("0" + data.Hour.ToString()).Substring(("0" + data.Hour.ToString()).Length - 2, 2),
							":",
							("0" + data.Minute.ToString()).Substring(("0" + data.Minute.ToString()).Length - 2, 2),
							":",
							("0" + data.Second.ToString()).Substring(("0" + data.Second.ToString()).Length - 2, 2)
						});
					}
				return System.Convert.ToString(wejscie);
				}
			catch
				{
				return "";
				}
			}



		/// <summary>
		/// DBNull or a value Convert cannot turn into a double gives 0.0.
		/// </summary>
		public double KonwDec(object wejscie)
			{
			if (System.Convert.IsDBNull(wejscie))
				{
				return 0.0;
				}
			try
				{
				return System.Convert.ToDouble(wejscie);
				}
			catch
				{
				return 0.0;
				}
			}



		/// <summary>
		/// DBNull, a non-numeric value or an overflow gives 0.
		/// </summary>
		public long KonwBig(object wejscie)
			{
			if (System.Convert.IsDBNull(wejscie))
				{
				return 0L;
				}
			try
				{
				return System.Convert.ToInt64(wejscie);
				}
			catch
				{
				return 0L;
				}
			}



		/// <summary>
		/// Convert.ToInt32 rounds to even, so 3.7 gives 4 and 2.5 gives 2. DBNull or a failed
		/// conversion gives 0.
		/// </summary>
		public int KonwInt(object wejscie)
			{
			if (System.Convert.IsDBNull(wejscie))
				{
				return 0;
				}
			try
				{
				return System.Convert.ToInt32(wejscie);
				}
			catch
				{
				return 0;
				}
			}



		/// <summary>
		/// Values outside the short range overflow and give 0; for example 40000 gives 0.
		/// </summary>
		public short KonwSma(object wejscie)
			{
			if (System.Convert.IsDBNull(wejscie))
				{
				return 0;
				}
			try
				{
				return System.Convert.ToInt16(wejscie);
				}
			catch
				{
				return 0;
				}
			}



		/// <summary>
		/// Anything outside 0–255, such as 300 or -1, gives 0.
		/// </summary>
		public byte KonwTin(object wejscie)
			{
			if (System.Convert.IsDBNull(wejscie))
				{
				return 0;
				}
			try
				{
				return System.Convert.ToByte(wejscie);
				}
			catch
				{
				return 0;
				}
			}



		/// <summary>
		/// Convert.ToBoolean accepts a number (1 is true) or the text True/False, but the string
		/// "1" fails and gives false.
		/// </summary>
		public bool KonwBit(object wejscie)
			{
			if (System.Convert.IsDBNull(wejscie))
				{
				return false;
				}
			try
				{
				return System.Convert.ToBoolean(wejscie);
				}
			catch
				{
				return false;
				}
			}



		/// <summary>
		/// Reads the whole .MAC file into memory and returns the result of
		/// CNNET.Szyfry.KonwByteDataSet. A missing file throws from OpenRead instead of returning
		/// false.
		/// </summary>
		public bool WciagajMAC(ref System.Data.DataSet t_DataSet, string sPlikMac)
			{
			byte[] buffer = null;
			System.IO.FileInfo fileInfo = new System.IO.FileInfo(sPlikMac);
			System.IO.FileStream fileStream = fileInfo.OpenRead();
			buffer = new byte[fileInfo.Length];
			fileStream.Read(buffer, 0, (int)fileInfo.Length);
			fileStream.Close();
			return CNNET.Szyfry.KonwByteDataSet(ref buffer, ref t_DataSet);
			}



		/// <summary>
		/// When true, ZlogSQL shows a message box for a failed call.
		/// </summary>
		public bool bMessage = true;
		
		/// <summary>
		/// When true, ZlogSQL returns straight after logging a failure.
		/// </summary>
		public bool bWychodziGdyBlad = true;
		
		/// <summary>
		/// Chooses .XML output over .MAC in DataSet2Files.
		/// </summary>
		public bool bXML = false;
		
		public int iIloscZaimportowanyTabel = 0;
		
		public Form1()
			{
			this.InitializeComponent();
			}



		/// <summary>
		/// NumerLokalu is widened to long before multiplying: outlet 3 and id 42 give 30000000042.
		/// </summary>
		public long DodajLokal(long weszlo)
			{
			return weszlo + NumerLokalu * Przesuniecie;
			}



		protected override void Dispose(bool disposing)
			{
			if (disposing && this.components != null)
				{
				this.components.Dispose();
				}
			base.Dispose(disposing);
			}



		/// <summary>
		/// Builds the fixed-size, centred window with a progress bar and two labels. The timer is
		/// enabled with a one-second interval and calls timer1_Tick; Load calls Form1_Load.
		/// </summary>
		private void InitializeComponent()
			{
			this.components = new System.ComponentModel.Container();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			base.SuspendLayout();
			this.timer1.Enabled = true;
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			this.progressBar1.Location = new System.Drawing.Point(24, 144);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(304, 24);
			this.progressBar1.Step = 5;
			this.progressBar1.TabIndex = 0;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 238);
			this.label1.Location = new System.Drawing.Point(16, 64);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(312, 64);
			this.label1.TabIndex = 1;
			this.label1.Text = ".";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(328, 24);
			this.label2.TabIndex = 2;
			this.label2.Text = ".";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.AllowDrop = false;
			base.AutoScale = false;
			base.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			base.ClientSize = new System.Drawing.Size(344, 197);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.progressBar1);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "Form1";
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Wymiana danych CENTRALA - JEDNOSTKI";
			base.Load += new System.EventHandler(this.Form1_Load);
			base.ResumeLayout(false);
			}



		/// <summary>
		/// Needs at least eleven arguments: server, user, password, database, mode, scope, outlet
		/// number, two T/other flags and two file names.
		/// </summary>
		[STAThread]
		private static void Main(string[] Parametry)
			{
			GASTROEX.Form1.log = new System.Diagnostics.EventLog();
			GASTROEX.Form1.log.Log = "Application";
			GASTROEX.Form1.log.Source = "GASTROEX";
			// Arguments are recorded in gastroex.run before any checks; the third one, which
			// becomes Haslo, is written as ***.
			StreamWriter streamWriter = System.IO.File.CreateText(".\\gastroex.run");
			for (int i = 0; i < Parametry.Length; i++)
				{
				if (i == 2)
					{
					streamWriter.WriteLine("***");
					}
				else
					{
					streamWriter.WriteLine(Parametry[i]);
					}
				}
			streamWriter.Close();
			// Fewer than eleven arguments end the program after a message, with nothing else set.
			if (Parametry.Length < 11)
				{
				System.Windows.Forms.MessageBox.Show("Błędna ilość parametrów " + Parametry.Length.ToString());
				return;
				}
			GASTROEX.Form1.NazwaSerwera = Parametry[0];
			GASTROEX.Form1.Uzytkownik = Parametry[1];
			GASTROEX.Form1.Haslo = Parametry[2];
			GASTROEX.Form1.NazwaBazyDanych = Parametry[3];
			// Mode and scope are trimmed and compared without regard to case: zapis sets
			// CzyWysylka, full sets CzyFull.
			if (Parametry[4].ToUpper().Trim() == "ZAPIS")
				{
				GASTROEX.Form1.CzyWysylka = true;
				}
			else
				{
				GASTROEX.Form1.CzyWysylka = false;
				}
			if (Parametry[5].ToUpper().Trim() == "FULL")
				{
				GASTROEX.Form1.CzyFull = true;
				}
			else
				{
				GASTROEX.Form1.CzyFull = false;
				}
			try
				{
				// A value that is not a whole number, or one outside the short range, ends the
				// program with a message.
				GASTROEX.Form1.NumerLokalu = System.Convert.ToInt16(Parametry[6].Trim());
				}
			catch (Exception ex)
				{
				System.Windows.Forms.MessageBox.Show("Błąd konwersji " + Parametry[0].Trim() + " " + Parametry[6].Trim() + " " + ex.ToString());
				return;
				}
			// Unlike the mode, these flags are not trimmed or upper-cased, so only an exact T sets
			// them.
			if (Parametry[7] == "T")
				{
				GASTROEX.Form1.CzyMagazyn = true;
				}
			else
				{
				GASTROEX.Form1.CzyMagazyn = false;
				}
			if (Parametry[8] == "T")
				{
				GASTROEX.Form1.CzySzczegoly = true;
				}
			else
				{
				GASTROEX.Form1.CzySzczegoly = false;
				}
			GASTROEX.Form1.NazwaPliku = Parametry[9].Trim().ToUpper();
			GASTROEX.Form1.NazwaPlikuSzczegoly = Parametry[10].Trim().ToUpper();
			// A single dash stands for an empty password.
			if (GASTROEX.Form1.Haslo.Trim() == "-")
				{
				GASTROEX.Form1.Haslo = "";
				}
			// Credentials and names go straight into the connection string, which uses SQL Server
			// login and no integrated security.
			GASTROEX.Form1.Polaczenie = new System.Data.SqlClient.SqlConnection(string.Concat(new string[]
				{
					"workstation id=GASTRO;packet size=4096;user id=",
					GASTROEX.Form1.Uzytkownik,
					";Password=",
					GASTROEX.Form1.Haslo,
					";data source=",
					GASTROEX.Form1.NazwaSerwera,
					";persist security info=False;initial catalog=",
					GASTROEX.Form1.NazwaBazyDanych
				}));
			try
				{
				// If the connection cannot be opened, the exception is shown and the form never
				// starts.
				GASTROEX.Form1.Polaczenie.Open();
				}
			catch (Exception ex)
				{
				System.Windows.Forms.MessageBox.Show(ex.ToString());
				return;
				}
			GASTROEX.Form1.Komenda = new System.Data.SqlClient.SqlCommand();
			GASTROEX.Form1.Komenda.Connection = GASTROEX.Form1.Polaczenie;
			System.Windows.Forms.Application.Run(new GASTROEX.Form1());
			}
		}
	}
