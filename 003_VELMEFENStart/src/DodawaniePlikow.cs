/*
 * Window that uploads program files picked by the user to a SQL Server database described by row 0
 * of a DSKonfiguracja. On Load it shows the target database, server and profile. Dodaj opens a
 * multi-select file dialog and passes the chosen paths to ZapiszPliki. That method opens one
 * connection, calls DodajPlikExe once per file and lists each stored name. It stops at the first
 * negative return code or exception, and the finally block closes the connection. The caller must
 * pass a configuration with at least one row, because every access here reads index 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace VELMEFENStart
{
	/// <summary>
	/// Stores the program files the user picks in table PlikiExe of the configured database,
	/// under the configured profile, from where the launcher downloads them (PobierzPliki).
	/// </summary>
	public class DodawaniePlikow : System.Windows.Forms.Form
	{
		private DSKonfiguracja dsKonfiguracja;

		private System.Windows.Forms.Label lInfo;
		private System.Windows.Forms.ListBox lbPliki;
		private System.Windows.Forms.Button btnDodaj;
		private System.Windows.Forms.Button btnZamknij;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DodawaniePlikow(DSKonfiguracja dsKonfig)
		{
			InitializeComponent();
			// Kept for Load and ZapiszPliki, which both read row 0.
			dsKonfiguracja = dsKonfig;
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lInfo = new System.Windows.Forms.Label();
			this.lbPliki = new System.Windows.Forms.ListBox();
			this.btnDodaj = new System.Windows.Forms.Button();
			this.btnZamknij = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lInfo
			// 
			this.lInfo.Location = new System.Drawing.Point(8, 8);
			this.lInfo.Name = "lInfo";
			this.lInfo.Size = new System.Drawing.Size(352, 32);
			this.lInfo.TabIndex = 0;
			this.lInfo.Text = "Pliki programu";
			// 
			// lbPliki
			// 
			this.lbPliki.Location = new System.Drawing.Point(8, 44);
			this.lbPliki.Name = "lbPliki";
			this.lbPliki.Size = new System.Drawing.Size(352, 160);
			this.lbPliki.TabIndex = 1;
			// 
			// btnDodaj
			// 
			this.btnDodaj.Location = new System.Drawing.Point(8, 214);
			this.btnDodaj.Name = "btnDodaj";
			this.btnDodaj.Size = new System.Drawing.Size(100, 23);
			this.btnDodaj.TabIndex = 2;
			this.btnDodaj.Text = "&Dodaj pliki...";
			this.btnDodaj.Click += new System.EventHandler(this.btnDodaj_Click);
			// 
			// btnZamknij
			// 
			this.btnZamknij.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnZamknij.Location = new System.Drawing.Point(285, 214);
			this.btnZamknij.Name = "btnZamknij";
			this.btnZamknij.TabIndex = 3;
			this.btnZamknij.Text = "&Zamknij";
			// 
			// DodawaniePlikow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnZamknij;
			this.ClientSize = new System.Drawing.Size(368, 245);
			this.Controls.Add(this.btnZamknij);
			this.Controls.Add(this.btnDodaj);
			this.Controls.Add(this.lbPliki);
			this.Controls.Add(this.lInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DodawaniePlikow";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Dodawanie plików programu";
			this.Load += new System.EventHandler(this.DodawaniePlikow_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void DodawaniePlikow_Load(object sender, System.EventArgs e)
		{
			lInfo.Text = string.Format("Pliki dodane do bazy {0} na serwerze {1} dla profilu {2}:",
				dsKonfiguracja.Konfiguracja[0].Baza,
				dsKonfiguracja.Konfiguracja[0].Serwer,
				dsKonfiguracja.Konfiguracja[0].Profil);
		}

		private void btnDodaj_Click(object sender, System.EventArgs e)
		{
			using(OpenFileDialog ofd = new OpenFileDialog())
			{
				// Several files can go in one pass; ZapiszPliki stores them in dialog order.
				ofd.Multiselect = true;
				ofd.Title = "Wybierz pliki programu";
				// Starting in the current directory matches the base that NazwaWKatalogu uses for
				// relative names.
				ofd.InitialDirectory = Environment.CurrentDirectory;
				if(ofd.ShowDialog(this) == DialogResult.OK)
					ZapiszPliki(ofd.FileNames);
			}
		}

		/// <summary>
		/// Zapisuje pliki w tabeli PlikiExe procedurą DodajPlikExe (jak ZapiszPlik w TeltaLia)
		/// </summary>
		private void ZapiszPliki(string[] astrPliki)
		{
			string			strNazwa = "";
			SqlConnection	sqlConn = new SqlConnection();

			// Every connection detail comes from row 0, where an unset value reads as "".
			sqlConn.ConnectionString = string.Format("server = '{0}'; uid = '{1}'; pwd = '{2}'; database = '{3}'",
				dsKonfiguracja.Konfiguracja[0].Serwer,
				dsKonfiguracja.Konfiguracja[0].Login,
				dsKonfiguracja.Konfiguracja[0].Haslo,
				dsKonfiguracja.Konfiguracja[0].Baza); 

			try
			{
				sqlConn.Open();
			}
			catch(Exception ex)
			{
				MessageBox.Show("Nie można utworzyć połączenia do serwera SQL!\nTreść: " + ex.Message, 
					"Uwaga!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Returning here stores no files; the cursor has not been changed yet, so nothing
				// needs restoring.
				return;
			}

			Cursor = Cursors.WaitCursor;
			try
			{
				foreach(string strPlik in astrPliki)
				{
					// strNazwa is declared outside the loop so the catch below can name the file
					// that failed.
					strNazwa = NazwaWKatalogu(strPlik);

					SqlCommand sqlCommand = new SqlCommand("DodajPlikExe", sqlConn);
					sqlCommand.CommandType = CommandType.StoredProcedure;
					// program files can be large
					sqlCommand.CommandTimeout = 3600;
					sqlCommand.Parameters.Add("@NazwaPliku", SqlDbType.VarChar, 100).Value = strNazwa;
					// The whole file is read into memory and sent as one image parameter.
					sqlCommand.Parameters.Add("@Tresc", SqlDbType.Image).Value = File.ReadAllBytes(strPlik);
					sqlCommand.Parameters.Add("@Profil", SqlDbType.VarChar, 20).Value = dsKonfiguracja.Konfiguracja[0].Profil;
					// Receives the procedure's RETURN value, which is read after ExecuteNonQuery.
					sqlCommand.Parameters.Add("@RETURN_VALUE", SqlDbType.Int).Direction = ParameterDirection.ReturnValue;
					sqlCommand.ExecuteNonQuery();

					int iZwrot = (int)sqlCommand.Parameters["@RETURN_VALUE"].Value;
					// A negative code stops the batch: files before it stay stored and files after
					// it are skipped.
					if(iZwrot < 0)
					{
						MessageBox.Show("Błąd zapisu pliku " + strNazwa + " do bazy!\nKod błędu: " + iZwrot,
							"Uwaga!", MessageBoxButtons.OK, MessageBoxIcon.Error);
						// The finally block still runs, closing the connection and restoring the
						// cursor.
						return;
					}
					// Only files whose call succeeded appear in the list.
					lbPliki.Items.Add(strNazwa);
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Błąd zapisu pliku " + strNazwa + " do bazy!\nTreść: " + ex.Message,
					"Uwaga!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// The connection is closed whichever way the loop ends: success, negative code or
				// exception.
				sqlConn.Close();
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Nazwa pliku, pod którą launcher zapisze go w swoim katalogu: ścieżka względna
		/// dla plików z katalogu bieżącego (także z podkatalogów), w innym przypadku sama nazwa
		/// </summary>
		private static string NazwaWKatalogu(string strPlik)
		{
			// The current directory is the base for relative names, for example C:\Prog.
			string strBaza = Path.GetFullPath(Environment.CurrentDirectory);
			// The trailing separator keeps C:\Prog from matching C:\ProgX\a.dll, since the base
			// becomes C:\Prog\.
			if(!strBaza.EndsWith(Path.DirectorySeparatorChar.ToString()))
				strBaza += Path.DirectorySeparatorChar;
			// With base C:\Prog\, C:\Prog\bin\a.dll gives "bin\a.dll" and D:\x\b.exe gives
			// "b.exe"; the match ignores case.
			if(strPlik.StartsWith(strBaza, StringComparison.OrdinalIgnoreCase))
				return strPlik.Substring(strBaza.Length).Replace(Path.DirectorySeparatorChar, '\\');
			return Path.GetFileName(strPlik);
		}
	}
}
