/*
 * Lets the user edit the launcher settings kept in konfig.xml and save them back. On Load it
 * builds a fixed two-row profile list, binds it to the combo and reads the file into a
 * DSKonfiguracja dataset. If the file is missing or unreadable the dataset is left empty, so the
 * controls stay blank. The controls are filled from row 0 only. Zapisz copies the controls into
 * that row, creating it if there is none, and writes the whole dataset back to the file. The
 * dialog closes with OK only after the write succeeds.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace VELMEFENStart
{
	/// <summary>
	/// Edits konfig.xml in the working directory: the SQL server and the account the launcher
	/// uses, the database holding PlikiExe, the profile to start and automatic update.
	/// </summary>
	public class Konfiguracja : System.Windows.Forms.Form
	{
		/// <summary>
		/// This is a relative path, so both the read and the write use the process's current
		/// working directory, not the folder of the executable.
		/// </summary>
		private const string strPlikKonfiguracji = "konfig.xml";
		private DSKonfiguracja dsKonfiguracja;
		private DSProfil dsProfil;

		private System.Windows.Forms.Label lSerwer;
		private System.Windows.Forms.TextBox tbSerwer;
		private System.Windows.Forms.Label lLogin;
		private System.Windows.Forms.TextBox tbLogin;
		private System.Windows.Forms.Label lHaslo;
		private System.Windows.Forms.TextBox tbHaslo;
		private System.Windows.Forms.Label lBaza;
		private System.Windows.Forms.TextBox tbBaza;
		private System.Windows.Forms.Label lProfil;
		private System.Windows.Forms.ComboBox cbProfil;
		private System.Windows.Forms.CheckBox chkAktualizujAutomatycznie;
		private System.Windows.Forms.Button btnZapisz;
		private System.Windows.Forms.Button btnAnuluj;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Konfiguracja()
		{
			InitializeComponent();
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
			this.lSerwer = new System.Windows.Forms.Label();
			this.tbSerwer = new System.Windows.Forms.TextBox();
			this.lLogin = new System.Windows.Forms.Label();
			this.tbLogin = new System.Windows.Forms.TextBox();
			this.lHaslo = new System.Windows.Forms.Label();
			this.tbHaslo = new System.Windows.Forms.TextBox();
			this.lBaza = new System.Windows.Forms.Label();
			this.tbBaza = new System.Windows.Forms.TextBox();
			this.lProfil = new System.Windows.Forms.Label();
			this.cbProfil = new System.Windows.Forms.ComboBox();
			this.chkAktualizujAutomatycznie = new System.Windows.Forms.CheckBox();
			this.btnZapisz = new System.Windows.Forms.Button();
			this.btnAnuluj = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lSerwer
			// 
			this.lSerwer.Location = new System.Drawing.Point(8, 11);
			this.lSerwer.Name = "lSerwer";
			this.lSerwer.Size = new System.Drawing.Size(88, 16);
			this.lSerwer.TabIndex = 0;
			this.lSerwer.Text = "Serwer SQL:";
			// 
			// tbSerwer
			// 
			this.tbSerwer.Location = new System.Drawing.Point(104, 8);
			this.tbSerwer.Name = "tbSerwer";
			this.tbSerwer.Size = new System.Drawing.Size(176, 20);
			this.tbSerwer.TabIndex = 1;
			this.tbSerwer.Text = "";
			// 
			// lLogin
			// 
			this.lLogin.Location = new System.Drawing.Point(8, 37);
			this.lLogin.Name = "lLogin";
			this.lLogin.Size = new System.Drawing.Size(88, 16);
			this.lLogin.TabIndex = 2;
			this.lLogin.Text = "Login:";
			// 
			// tbLogin
			// 
			this.tbLogin.Location = new System.Drawing.Point(104, 34);
			this.tbLogin.Name = "tbLogin";
			this.tbLogin.Size = new System.Drawing.Size(176, 20);
			this.tbLogin.TabIndex = 3;
			this.tbLogin.Text = "";
			// 
			// lHaslo
			// 
			this.lHaslo.Location = new System.Drawing.Point(8, 63);
			this.lHaslo.Name = "lHaslo";
			this.lHaslo.Size = new System.Drawing.Size(88, 16);
			this.lHaslo.TabIndex = 4;
			this.lHaslo.Text = "Hasło:";
			// 
			// tbHaslo
			// 
			this.tbHaslo.Location = new System.Drawing.Point(104, 60);
			this.tbHaslo.Name = "tbHaslo";
			this.tbHaslo.PasswordChar = '*';
			this.tbHaslo.Size = new System.Drawing.Size(176, 20);
			this.tbHaslo.TabIndex = 5;
			this.tbHaslo.Text = "";
			// 
			// lBaza
			// 
			this.lBaza.Location = new System.Drawing.Point(8, 89);
			this.lBaza.Name = "lBaza";
			this.lBaza.Size = new System.Drawing.Size(88, 16);
			this.lBaza.TabIndex = 6;
			this.lBaza.Text = "Baza:";
			// 
			// tbBaza
			// 
			this.tbBaza.Location = new System.Drawing.Point(104, 86);
			this.tbBaza.Name = "tbBaza";
			this.tbBaza.Size = new System.Drawing.Size(176, 20);
			this.tbBaza.TabIndex = 7;
			this.tbBaza.Text = "";
			// 
			// lProfil
			// 
			this.lProfil.Location = new System.Drawing.Point(8, 115);
			this.lProfil.Name = "lProfil";
			this.lProfil.Size = new System.Drawing.Size(88, 16);
			this.lProfil.TabIndex = 8;
			this.lProfil.Text = "Profil:";
			// 
			// cbProfil
			// 
			this.cbProfil.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbProfil.Location = new System.Drawing.Point(104, 112);
			this.cbProfil.Name = "cbProfil";
			this.cbProfil.Size = new System.Drawing.Size(176, 21);
			this.cbProfil.TabIndex = 9;
			// 
			// chkAktualizujAutomatycznie
			// 
			this.chkAktualizujAutomatycznie.Location = new System.Drawing.Point(104, 140);
			this.chkAktualizujAutomatycznie.Name = "chkAktualizujAutomatycznie";
			this.chkAktualizujAutomatycznie.Size = new System.Drawing.Size(176, 20);
			this.chkAktualizujAutomatycznie.TabIndex = 10;
			this.chkAktualizujAutomatycznie.Text = "Aktualizuj automatycznie";
			// 
			// btnZapisz
			// 
			this.btnZapisz.Location = new System.Drawing.Point(124, 172);
			this.btnZapisz.Name = "btnZapisz";
			this.btnZapisz.TabIndex = 11;
			this.btnZapisz.Text = "&Zapisz";
			this.btnZapisz.Click += new System.EventHandler(this.btnZapisz_Click);
			// 
			// btnAnuluj
			// 
			this.btnAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnAnuluj.Location = new System.Drawing.Point(205, 172);
			this.btnAnuluj.Name = "btnAnuluj";
			this.btnAnuluj.TabIndex = 12;
			this.btnAnuluj.Text = "&Anuluj";
			// 
			// Konfiguracja
			// 
			this.AcceptButton = this.btnZapisz;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnAnuluj;
			this.ClientSize = new System.Drawing.Size(288, 205);
			this.Controls.Add(this.btnAnuluj);
			this.Controls.Add(this.btnZapisz);
			this.Controls.Add(this.chkAktualizujAutomatycznie);
			this.Controls.Add(this.cbProfil);
			this.Controls.Add(this.lProfil);
			this.Controls.Add(this.tbBaza);
			this.Controls.Add(this.lBaza);
			this.Controls.Add(this.tbHaslo);
			this.Controls.Add(this.lHaslo);
			this.Controls.Add(this.tbLogin);
			this.Controls.Add(this.lLogin);
			this.Controls.Add(this.tbSerwer);
			this.Controls.Add(this.lSerwer);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Konfiguracja";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Konfiguracja";
			this.Load += new System.EventHandler(this.Konfiguracja_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void Konfiguracja_Load(object sender, System.EventArgs e)
		{
			// the same profiles the launcher knows (FrmMain_Load)
			dsProfil = new DSProfil();
			// Row order here fixes the combo indexes that the loop below selects by position.
			dsProfil.Profil.AddProfilRow("Chart", "ChartSQL");
			dsProfil.Profil.AddProfilRow("Gastro Szef", "GSzefSQL");
			// DisplayMember and ValueMember name the DSProfil columns, so SelectedValue returns a
			// profile's Kod. The DropDownList style at design time means only these rows can be
			// chosen.
			cbProfil.DataSource = dsProfil.Profil;
			cbProfil.DisplayMember = "Nazwa";
			cbProfil.ValueMember = "Kod";

			dsKonfiguracja = new DSKonfiguracja();
			if(File.Exists(strPlikKonfiguracji))
			{
				try
				{
					dsKonfiguracja.ReadXml(strPlikKonfiguracji);
				}
				catch(Exception ex)
				{
					MessageBox.Show("Błąd odczytu pliku konfiguracji " + strPlikKonfiguracji + "!\nTreść: " + ex.Message,
						"Uwaga!", MessageBoxButtons.OK, MessageBoxIcon.Error);
					// A fresh dataset drops whatever ReadXml loaded before it failed. The form
					// then opens blank, and saving replaces the unreadable file with a single new
					// row.
					dsKonfiguracja = new DSKonfiguracja();
				}
			}

			// With no row there is nothing to show, and the profile combo keeps whatever selection
			// the binding gave it.
			if(dsKonfiguracja.Konfiguracja.Rows.Count == 0)
				return;

			DSKonfiguracja.KonfiguracjaRow row = dsKonfiguracja.Konfiguracja[0];
			tbSerwer.Text = row.Serwer;
			tbLogin.Text = row.Login;
			tbHaslo.Text = row.Haslo;
			tbBaza.Text = row.Baza;
			// the launcher compares the profile without regard to case
			for(int i = 0; i < dsProfil.Profil.Rows.Count; i++)
				if(string.Compare((string)dsProfil.Profil.Rows[i]["Kod"], row.Profil, true) == 0)
					cbProfil.SelectedIndex = i;
			// A missing or null value in the file counts as unchecked rather than throwing.
			chkAktualizujAutomatycznie.Checked = !row.IsAktualizujAutomatycznieNull() && row.AktualizujAutomatycznie;
		}

		private void btnZapisz_Click(object sender, System.EventArgs e)
		{
			DSKonfiguracja.KonfiguracjaRow row;

			// The file holds at most one settings row. The first save after a missing or bad file
			// adds it, and later saves overwrite row 0.
			if(dsKonfiguracja.Konfiguracja.Rows.Count == 0)
			{
				row = dsKonfiguracja.Konfiguracja.NewKonfiguracjaRow();
				dsKonfiguracja.Konfiguracja.AddKonfiguracjaRow(row);
			}
			else
				row = dsKonfiguracja.Konfiguracja[0];

			row.Serwer = tbSerwer.Text.Trim();
			row.Login = tbLogin.Text.Trim();
			// The password is not trimmed, unlike the other fields, so leading or trailing spaces
			// that belong to it survive.
			row.Haslo = tbHaslo.Text;
			row.Baza = tbBaza.Text.Trim();
			row.Profil = (string)cbProfil.SelectedValue;
			row.AktualizujAutomatycznie = chkAktualizujAutomatycznie.Checked;

			try
			{
				dsKonfiguracja.WriteXml(strPlikKonfiguracji);
			}
			catch(Exception ex)
			{
				MessageBox.Show("Błąd zapisu pliku konfiguracji " + strPlikKonfiguracji + "!\nTreść: " + ex.Message,
					"Uwaga!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Returning leaves DialogResult unset, so the dialog stays open and the user can
				// retry or cancel.
				return;
			}

			// Setting DialogResult closes the modal dialog and reports OK to the caller.
			this.DialogResult = DialogResult.OK;
		}
	}
}
