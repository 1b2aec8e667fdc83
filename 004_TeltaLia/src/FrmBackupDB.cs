/*
 * Modal dialog that collects the parameters of a database backup: the archive file path, a
 * description, and compress and delete flags, which the caller reads through the properties after
 * the dialog closes. The path can be typed or picked in a server browse dialog, which is created
 * on first use with the connection passed in through Connection. On closing with OK, the dialog
 * stays open when the path is empty, or asks before proceeding when that file already exists.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using AlleVan;
using System.Data.SqlClient;
using System.IO;

namespace TeltaLia
{
	public class FrmBackupDB : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox gbBackup;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnAnuluj;
		private System.Windows.Forms.Label lPlikArchiwum;
		private System.Windows.Forms.TextBox tbPlikArchiwum;
		private System.Windows.Forms.Button btnPlikArchiwum;
		private System.Windows.Forms.Label lOpisArchiwum;
		private System.Windows.Forms.TextBox tbOpisArchiwum;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.CheckBox chkKompresuj;
		private System.Windows.Forms.CheckBox chkUsunPlik;
        private System.Windows.Forms.Label lOstrzezenie;
		
        /// <summary>
        /// Created on the first browse click, reused on later clicks, and disposed in Dispose,
        /// since it is not held in components.
        /// </summary>
        protected FrmPrzegladajSerwer m_frmPrzegladaj = null;
		/// <summary>
		/// This is handed to the browse dialog only when that dialog is first created, so a
		/// connection set after the first click never reaches it.
		/// </summary>
		protected SqlConnection m_cnSerwer = null;
		
		/// Required designer variable.
		
		private System.ComponentModel.Container components = null;

		public FrmBackupDB() {
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			ShowInTaskbar = false;
		}
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
				if (m_frmPrzegladaj != null) {
					m_frmPrzegladaj.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.gbBackup = new System.Windows.Forms.GroupBox();
            this.lOstrzezenie = new System.Windows.Forms.Label();
			this.chkUsunPlik = new System.Windows.Forms.CheckBox();
			this.chkKompresuj = new System.Windows.Forms.CheckBox();
			this.tbOpisArchiwum = new System.Windows.Forms.TextBox();
			this.lOpisArchiwum = new System.Windows.Forms.Label();
			this.btnPlikArchiwum = new System.Windows.Forms.Button();
			this.tbPlikArchiwum = new System.Windows.Forms.TextBox();
			this.lPlikArchiwum = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnAnuluj = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.gbBackup.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbBackup
			// 
			this.gbBackup.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.gbBackup.Controls.Add(this.lOstrzezenie);
            this.gbBackup.Controls.Add(this.chkUsunPlik);
			this.gbBackup.Controls.Add(this.chkKompresuj);
			this.gbBackup.Controls.Add(this.tbOpisArchiwum);
			this.gbBackup.Controls.Add(this.lOpisArchiwum);
			this.gbBackup.Controls.Add(this.btnPlikArchiwum);
			this.gbBackup.Controls.Add(this.tbPlikArchiwum);
			this.gbBackup.Controls.Add(this.lPlikArchiwum);
			this.gbBackup.Location = new System.Drawing.Point(8, 8);
			this.gbBackup.Name = "gbBackup";
			this.gbBackup.Size = new System.Drawing.Size(376, 204);
            this.gbBackup.TabIndex = 0;
			this.gbBackup.TabStop = false;
			this.gbBackup.Text = "Parametry archiwum:";
			// 
			// lOstrzezenie
			// 
			this.lOstrzezenie.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right)));
			this.lOstrzezenie.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
			this.lOstrzezenie.Location = new System.Drawing.Point(16, 80);
			this.lOstrzezenie.Name = "lOstrzezenie";
			this.lOstrzezenie.Size = new System.Drawing.Size(344, 32);
			this.lOstrzezenie.TabIndex = 5;
			this.lOstrzezenie.Text = "UWAGA: kompresja archiwum ma zastosowanie jedynie dla archiwizacji lokalnych wzglę" +
				"dem serwera SQL.";
			this.lOstrzezenie.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// chkUsunPlik
			// 
			this.chkUsunPlik.Location = new System.Drawing.Point(184, 64);
			this.chkUsunPlik.Name = "chkUsunPlik";
			this.chkUsunPlik.Size = new System.Drawing.Size(173, 18);
			this.chkUsunPlik.TabIndex = 4;
			this.chkUsunPlik.Text = "Usuń archiwum";
			// 
			// chkKompresuj
			// 
			this.chkKompresuj.Location = new System.Drawing.Point(16, 64);
			this.chkKompresuj.Name = "chkKompresuj";
			this.chkKompresuj.Size = new System.Drawing.Size(155, 18);
			this.chkKompresuj.TabIndex = 3;
			this.chkKompresuj.Text = "Kompresuj archiwum (zip)";
			// 
			// tbOpisArchiwum
			// 
			this.tbOpisArchiwum.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.tbOpisArchiwum.Location = new System.Drawing.Point(16, 132);
			this.tbOpisArchiwum.MaxLength = 255;
			this.tbOpisArchiwum.Multiline = true;
			this.tbOpisArchiwum.Name = "tbOpisArchiwum";
			this.tbOpisArchiwum.Size = new System.Drawing.Size(344, 56);
			this.tbOpisArchiwum.TabIndex = 7;
			this.tbOpisArchiwum.Text = "";
			// 
			// lOpisArchiwum
			// 
			this.lOpisArchiwum.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.lOpisArchiwum.Location = new System.Drawing.Point(16, 116);
			this.lOpisArchiwum.Name = "lOpisArchiwum";
			this.lOpisArchiwum.Size = new System.Drawing.Size(100, 12);
			this.lOpisArchiwum.TabIndex = 6;
			this.lOpisArchiwum.Text = "Opis archiwum:";
			this.lOpisArchiwum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnPlikArchiwum
			// 
			this.btnPlikArchiwum.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnPlikArchiwum.Location = new System.Drawing.Point(336, 36);
			this.btnPlikArchiwum.Name = "btnPlikArchiwum";
			this.btnPlikArchiwum.Size = new System.Drawing.Size(24, 20);
			this.btnPlikArchiwum.TabIndex = 2;
			this.btnPlikArchiwum.Text = "...";
			this.btnPlikArchiwum.Click += new System.EventHandler(this.btnPlikArchiwum_Click);
			// 
			// tbPlikArchiwum
			// 
			this.tbPlikArchiwum.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.tbPlikArchiwum.Location = new System.Drawing.Point(16, 36);
			this.tbPlikArchiwum.Name = "tbPlikArchiwum";
			this.tbPlikArchiwum.Size = new System.Drawing.Size(320, 20);
			this.tbPlikArchiwum.TabIndex = 1;
			this.tbPlikArchiwum.Text = "";
			// 
			// lPlikArchiwum
			// 
			this.lPlikArchiwum.Location = new System.Drawing.Point(16, 20);
			this.lPlikArchiwum.Name = "lPlikArchiwum";
			this.lPlikArchiwum.Size = new System.Drawing.Size(100, 12);
			this.lPlikArchiwum.TabIndex = 0;
			this.lPlikArchiwum.Text = "Plik archiwum:";
			this.lPlikArchiwum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(229, 220);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			// 
			// btnAnuluj
			// 
			this.btnAnuluj.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnAnuluj.Location = new System.Drawing.Point(309, 220);
			this.btnAnuluj.Name = "btnAnuluj";
			this.btnAnuluj.TabIndex = 2;
			this.btnAnuluj.Text = "&Anuluj";
			// 
			// openFileDialog
			// 
			this.openFileDialog.CheckFileExists = false;
			this.openFileDialog.DefaultExt = "*.bak";
			this.openFileDialog.Filter = "Archive files|*.bak|All files|*.*";
			this.openFileDialog.RestoreDirectory = true;
			this.openFileDialog.Title = "Podaj plik archiwum";
			// 
			// FrmBackupDB
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnAnuluj;
			this.ClientSize = new System.Drawing.Size(392, 251);
			this.Controls.Add(this.btnAnuluj);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.gbBackup);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "FrmBackupDB";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Archiwizacja";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmBackupDB_Closing);
			this.Load += new System.EventHandler(this.FrmBackupDB_Load);
			this.gbBackup.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The browse dialog is seeded with the current path each time, and its result is copied
		/// back only when it returns OK.
		/// </summary>
		private void btnPlikArchiwum_Click(object sender, System.EventArgs e) {
			if (m_frmPrzegladaj == null) {
				m_frmPrzegladaj								= new FrmPrzegladajSerwer();
				m_frmPrzegladaj.Connection					= m_cnSerwer;
				m_frmPrzegladaj.Naglowek					= this.Text;
				m_frmPrzegladaj.Prompt						= VELMEFENStrings.GetString(1917);
			}
			m_frmPrzegladaj.Sciezka							= this.tbPlikArchiwum.Text;
			if (m_frmPrzegladaj.ShowDialog() == DialogResult.OK)
				tbPlikArchiwum.Text							= m_frmPrzegladaj.Sciezka;
		}

		private void FrmBackupDB_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			FileInfo		file		= null;
			string			komunikat	= "";

			// Checks run only for closes with DialogResult.OK, which btnOK sets; Cancel closes
			// without validation.
			if (DialogResult == DialogResult.OK) {
				// An empty path keeps the form open with no message.
				if (tbPlikArchiwum.TextLength == 0)
					e.Cancel									= true;
				else {
					// FileInfo tests the path as seen from this machine's file system.
					file										= new FileInfo(tbPlikArchiwum.Text);
					if (file.Exists) {
						komunikat								= VELMEFENStrings.GetString(1906);
						// Answering No cancels the close, leaving the form open for another path.
						e.Cancel								= !(MessageBox.Show(komunikat, VELMEFENStrings.GetString(1907), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
					}
				}
			}
		}

		private void FrmBackupDB_Load(object sender, System.EventArgs e) {
			// Replaces the designer captions with the string table texts, so the designer Text
			// values are only placeholders.
			UstawNapisy();
		}

		/// <summary>
		/// Setting this before showing the dialog presets the path, and also seeds the browse
		/// dialog.
		/// </summary>
		public string NazwaPliku {
			get {
				return tbPlikArchiwum.Text;
			}
			set {
				tbPlikArchiwum.Text								= value;
			}
		}
		public string OpisArchiwum {
			get {
				return tbOpisArchiwum.Text;
			}
		}
		public bool KompresujArchiwum {
			get {
				return chkKompresuj.Checked;
			}
		}
		public bool UsunArchiwum {
			get {
				return chkUsunPlik.Checked;
			}
		}
		public SqlConnection Connection {
			set {
				m_cnSerwer										= value;
			}
		}
		protected void UstawNapisy() {
			gbBackup.Text										= VELMEFENStrings.GetString(1900);
			lOpisArchiwum.Text									= VELMEFENStrings.GetString(1901);
			lPlikArchiwum.Text									= VELMEFENStrings.GetString(1902);
			btnOK.Text											= VELMEFENStrings.GetString(1903);
			btnAnuluj.Text										= VELMEFENStrings.GetString(1904);
			this.Text											= VELMEFENStrings.GetString(1905);
			chkKompresuj.Text									= VELMEFENStrings.GetString(1914);
			chkUsunPlik.Text									= VELMEFENStrings.GetString(1915);
			lOstrzezenie.Text									= VELMEFENStrings.GetString(1916);
		}
	}
}
