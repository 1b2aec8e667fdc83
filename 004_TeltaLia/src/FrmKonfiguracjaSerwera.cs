/*
 * Dialog that collects SQL server settings: a server name, the SA login and password, an optional
 * database other than the default, and either an existing or a new user account. Callers fill and
 * read the fields through the properties and open the dialog with ShowDialog(bool), which decides
 * whether the user fields are required. Each Check_ method trims its box, sets or clears an error
 * icon beside the matching label and returns whether the field is valid; these run when a box
 * loses focus and again on OK. Entering the database box lists the databases for the server and SA
 * login currently typed in. Captions and tooltips come from VELMEFENStrings by numeric id.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using AlleVan;


namespace TeltaLia
{
	public class FrmKonfiguracjaSerwera : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox gbKonfiguracja;
		private System.Windows.Forms.TextBox tbNowyHasloPotwierdzenie;
		private System.Windows.Forms.TextBox tbNowyNazwa;
		private System.Windows.Forms.TextBox tbNowyHaslo;
		private System.Windows.Forms.TextBox tbIstniejacyNazwa;
		private System.Windows.Forms.TextBox tbNazwaSerwera;
		private System.Windows.Forms.RadioButton rbUzytkownikNowy;
		private System.Windows.Forms.Label lNowyHasloPotwierdzenie;
		private System.Windows.Forms.Label lNowyNazwa;
		private System.Windows.Forms.Label lNowyHaslo;
		private System.Windows.Forms.Label lIstniejacyHaslo;
		private System.Windows.Forms.Label lIstniejacyNazwa;
		private System.Windows.Forms.RadioButton rbUzytkownikIstnieje;
		private System.Windows.Forms.Label lNazwaSerwera;
		private System.Windows.Forms.TextBox tbIstniejacyHaslo;
		private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnAnuluj;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.TextBox tbSA;
		private System.Windows.Forms.Label lSA;
		private System.Windows.Forms.TextBox tbSAHaslo;
		private System.Windows.Forms.Label lSAHaslo;
		private System.Windows.Forms.CheckBox chkNazwaBazy;
		private System.Windows.Forms.Label lNazwaBazy;
		private System.Windows.Forms.ComboBox cbNazwaBazy;
		private System.Windows.Forms.Button btSzukanieSerwerow;

		#region Components
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion
		#region Fields

		/// <summary>
		/// When false, the user name and new-password checks always pass, so only the server and SA
		/// fields are required; ShowDialog(bool) sets it before the dialog opens.
		/// </summary>
		protected bool m_bSprawdzajUzytkownika = false;
		/// <summary>
		/// Database name that NazwaBazy falls back to when the checkbox is off or the combo box is
		/// empty.
		/// </summary>
		protected string m_strDomyslnaNazwaBazy = "";

		#endregion
		#region Constructor

		public FrmKonfiguracjaSerwera()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Error icons are attached to the labels, not the text boxes, and placed left of them;
			// every SetError call below targets these labels.
			errorProvider.SetIconAlignment(lNazwaSerwera,ErrorIconAlignment.MiddleLeft);
			errorProvider.SetIconAlignment(lSA,ErrorIconAlignment.MiddleLeft);
			errorProvider.SetIconAlignment(lIstniejacyNazwa,ErrorIconAlignment.MiddleLeft);
			errorProvider.SetIconAlignment(lNowyNazwa,ErrorIconAlignment.MiddleLeft);
			errorProvider.SetIconAlignment(lNowyHaslo,ErrorIconAlignment.MiddleLeft);
			errorProvider.SetIconAlignment(lNowyHasloPotwierdzenie,ErrorIconAlignment.MiddleLeft);

			// Tooltips go on the labels and radio buttons only, so hovering a text box shows none.
			toolTip.SetToolTip( lNazwaSerwera,			VELMEFENStrings.GetString(1114) );
			toolTip.SetToolTip( lSA,					VELMEFENStrings.GetString(1115) );
			toolTip.SetToolTip( lSAHaslo,				VELMEFENStrings.GetString(1116) );
			toolTip.SetToolTip( rbUzytkownikIstnieje,	VELMEFENStrings.GetString(1117) );
			toolTip.SetToolTip( lIstniejacyNazwa,		VELMEFENStrings.GetString(1118) );
			toolTip.SetToolTip( lIstniejacyHaslo,		VELMEFENStrings.GetString(1119) );
			toolTip.SetToolTip( rbUzytkownikNowy,		VELMEFENStrings.GetString(1120) );
			toolTip.SetToolTip( lNowyNazwa,				VELMEFENStrings.GetString(1121) );
			toolTip.SetToolTip( lNowyHaslo,				VELMEFENStrings.GetString(1122) );
			toolTip.SetToolTip( lNowyHasloPotwierdzenie,VELMEFENStrings.GetString(1123) );

			// The existing-user choice is the starting default, so the new-user boxes begin
			// disabled once Load runs the radio handler.
			rbUzytkownikIstnieje.Checked = true;
			ShowInTaskbar = false;
		}

		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// The OK button has DialogResult None and closes the form only through btnOK_Click, while
		/// Anuluj is the CancelButton, so Esc closes the form with Cancel.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.gbKonfiguracja = new System.Windows.Forms.GroupBox();
            this.btSzukanieSerwerow = new System.Windows.Forms.Button();
            this.lNazwaBazy = new System.Windows.Forms.Label();
            this.chkNazwaBazy = new System.Windows.Forms.CheckBox();
            this.tbSA = new System.Windows.Forms.TextBox();
            this.lSA = new System.Windows.Forms.Label();
            this.tbIstniejacyHaslo = new System.Windows.Forms.TextBox();
            this.lNazwaSerwera = new System.Windows.Forms.Label();
            this.tbNowyHasloPotwierdzenie = new System.Windows.Forms.TextBox();
            this.tbNowyNazwa = new System.Windows.Forms.TextBox();
            this.tbNowyHaslo = new System.Windows.Forms.TextBox();
            this.tbSAHaslo = new System.Windows.Forms.TextBox();
            this.tbIstniejacyNazwa = new System.Windows.Forms.TextBox();
            this.tbNazwaSerwera = new System.Windows.Forms.TextBox();
            this.rbUzytkownikNowy = new System.Windows.Forms.RadioButton();
            this.lNowyHasloPotwierdzenie = new System.Windows.Forms.Label();
            this.lNowyNazwa = new System.Windows.Forms.Label();
            this.lNowyHaslo = new System.Windows.Forms.Label();
            this.lSAHaslo = new System.Windows.Forms.Label();
            this.lIstniejacyHaslo = new System.Windows.Forms.Label();
            this.lIstniejacyNazwa = new System.Windows.Forms.Label();
            this.rbUzytkownikIstnieje = new System.Windows.Forms.RadioButton();
            this.cbNazwaBazy = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnAnuluj = new System.Windows.Forms.Button();
            this.panel = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.gbKonfiguracja.SuspendLayout();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // gbKonfiguracja
            // 
            this.gbKonfiguracja.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbKonfiguracja.Controls.Add(this.btSzukanieSerwerow);
            this.gbKonfiguracja.Controls.Add(this.lNazwaBazy);
            this.gbKonfiguracja.Controls.Add(this.chkNazwaBazy);
            this.gbKonfiguracja.Controls.Add(this.tbSA);
            this.gbKonfiguracja.Controls.Add(this.lSA);
            this.gbKonfiguracja.Controls.Add(this.tbIstniejacyHaslo);
            this.gbKonfiguracja.Controls.Add(this.lNazwaSerwera);
            this.gbKonfiguracja.Controls.Add(this.tbNowyHasloPotwierdzenie);
            this.gbKonfiguracja.Controls.Add(this.tbNowyNazwa);
            this.gbKonfiguracja.Controls.Add(this.tbNowyHaslo);
            this.gbKonfiguracja.Controls.Add(this.tbSAHaslo);
            this.gbKonfiguracja.Controls.Add(this.tbIstniejacyNazwa);
            this.gbKonfiguracja.Controls.Add(this.tbNazwaSerwera);
            this.gbKonfiguracja.Controls.Add(this.rbUzytkownikNowy);
            this.gbKonfiguracja.Controls.Add(this.lNowyHasloPotwierdzenie);
            this.gbKonfiguracja.Controls.Add(this.lNowyNazwa);
            this.gbKonfiguracja.Controls.Add(this.lNowyHaslo);
            this.gbKonfiguracja.Controls.Add(this.lSAHaslo);
            this.gbKonfiguracja.Controls.Add(this.lIstniejacyHaslo);
            this.gbKonfiguracja.Controls.Add(this.lIstniejacyNazwa);
            this.gbKonfiguracja.Controls.Add(this.rbUzytkownikIstnieje);
            this.gbKonfiguracja.Controls.Add(this.cbNazwaBazy);
            this.gbKonfiguracja.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.gbKonfiguracja.Location = new System.Drawing.Point(8, 8);
            this.gbKonfiguracja.Name = "gbKonfiguracja";
            this.gbKonfiguracja.Size = new System.Drawing.Size(386, 336);
            this.gbKonfiguracja.TabIndex = 0;
            this.gbKonfiguracja.TabStop = false;
            this.gbKonfiguracja.Text = "Podaj parametry:";
            // 
            // btSzukanieSerwerow
            // 
            this.btSzukanieSerwerow.Location = new System.Drawing.Point(289, 19);
            this.btSzukanieSerwerow.Name = "btSzukanieSerwerow";
            this.btSzukanieSerwerow.Size = new System.Drawing.Size(46, 23);
            this.btSzukanieSerwerow.TabIndex = 21;
            this.btSzukanieSerwerow.Text = "...";
            this.btSzukanieSerwerow.UseVisualStyleBackColor = true;
            this.btSzukanieSerwerow.Click += new System.EventHandler(this.btSzukanieSerwerow_Click);
            // 
            // lNazwaBazy
            // 
            this.lNazwaBazy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lNazwaBazy.Location = new System.Drawing.Point(16, 122);
            this.lNazwaBazy.Name = "lNazwaBazy";
            this.lNazwaBazy.Size = new System.Drawing.Size(100, 12);
            this.lNazwaBazy.TabIndex = 7;
            this.lNazwaBazy.Text = "Nazwa bazy:";
            this.lNazwaBazy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkNazwaBazy
            // 
            this.chkNazwaBazy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.chkNazwaBazy.Location = new System.Drawing.Point(16, 98);
            this.chkNazwaBazy.Name = "chkNazwaBazy";
            this.chkNazwaBazy.Size = new System.Drawing.Size(168, 18);
            this.chkNazwaBazy.TabIndex = 6;
            this.chkNazwaBazy.Text = "Zmień domyślną bazę:";
            this.chkNazwaBazy.CheckedChanged += new System.EventHandler(this.chkNazwaBazy_CheckedChanged);
            // 
            // tbSA
            // 
            this.tbSA.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tbSA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.tbSA.Location = new System.Drawing.Point(128, 48);
            this.tbSA.Name = "tbSA";
            this.tbSA.Size = new System.Drawing.Size(152, 20);
            this.tbSA.TabIndex = 3;
            this.tbSA.Text = "sa";
            this.tbSA.Leave += new System.EventHandler(this.Control_OnLeave);
            // 
            // lSA
            // 
            this.lSA.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lSA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lSA.Location = new System.Drawing.Point(16, 50);
            this.lSA.Name = "lSA";
            this.lSA.Size = new System.Drawing.Size(98, 12);
            this.lSA.TabIndex = 2;
            this.lSA.Text = "Administrator:";
            this.lSA.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbIstniejacyHaslo
            // 
            this.tbIstniejacyHaslo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tbIstniejacyHaslo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.tbIstniejacyHaslo.Location = new System.Drawing.Point(128, 198);
            this.tbIstniejacyHaslo.Name = "tbIstniejacyHaslo";
            this.tbIstniejacyHaslo.PasswordChar = '*';
            this.tbIstniejacyHaslo.Size = new System.Drawing.Size(152, 20);
            this.tbIstniejacyHaslo.TabIndex = 13;
            this.tbIstniejacyHaslo.Leave += new System.EventHandler(this.Control_OnLeave);
            // 
            // lNazwaSerwera
            // 
            this.lNazwaSerwera.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lNazwaSerwera.Location = new System.Drawing.Point(16, 24);
            this.lNazwaSerwera.Name = "lNazwaSerwera";
            this.lNazwaSerwera.Size = new System.Drawing.Size(96, 12);
            this.lNazwaSerwera.TabIndex = 0;
            this.lNazwaSerwera.Text = "Nazwa serwera:";
            this.lNazwaSerwera.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbNowyHasloPotwierdzenie
            // 
            this.tbNowyHasloPotwierdzenie.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tbNowyHasloPotwierdzenie.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.tbNowyHasloPotwierdzenie.Location = new System.Drawing.Point(128, 304);
            this.tbNowyHasloPotwierdzenie.Name = "tbNowyHasloPotwierdzenie";
            this.tbNowyHasloPotwierdzenie.PasswordChar = '*';
            this.tbNowyHasloPotwierdzenie.Size = new System.Drawing.Size(152, 20);
            this.tbNowyHasloPotwierdzenie.TabIndex = 20;
            this.tbNowyHasloPotwierdzenie.Leave += new System.EventHandler(this.Control_OnLeave);
            // 
            // tbNowyNazwa
            // 
            this.tbNowyNazwa.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tbNowyNazwa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.tbNowyNazwa.Location = new System.Drawing.Point(128, 252);
            this.tbNowyNazwa.Name = "tbNowyNazwa";
            this.tbNowyNazwa.Size = new System.Drawing.Size(152, 20);
            this.tbNowyNazwa.TabIndex = 16;
            this.tbNowyNazwa.Leave += new System.EventHandler(this.Control_OnLeave);
            // 
            // tbNowyHaslo
            // 
            this.tbNowyHaslo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tbNowyHaslo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.tbNowyHaslo.Location = new System.Drawing.Point(128, 277);
            this.tbNowyHaslo.Name = "tbNowyHaslo";
            this.tbNowyHaslo.PasswordChar = '*';
            this.tbNowyHaslo.Size = new System.Drawing.Size(152, 20);
            this.tbNowyHaslo.TabIndex = 18;
            this.tbNowyHaslo.Leave += new System.EventHandler(this.Control_OnLeave);
            this.tbNowyHaslo.TextChanged += new System.EventHandler(this.tbNowyHaslo_TextChanged);
            // 
            // tbSAHaslo
            // 
            this.tbSAHaslo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tbSAHaslo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.tbSAHaslo.Location = new System.Drawing.Point(128, 74);
            this.tbSAHaslo.Name = "tbSAHaslo";
            this.tbSAHaslo.PasswordChar = '*';
            this.tbSAHaslo.Size = new System.Drawing.Size(152, 20);
            this.tbSAHaslo.TabIndex = 5;
            this.tbSAHaslo.Leave += new System.EventHandler(this.Control_OnLeave);
            // 
            // tbIstniejacyNazwa
            // 
            this.tbIstniejacyNazwa.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tbIstniejacyNazwa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.tbIstniejacyNazwa.Location = new System.Drawing.Point(128, 172);
            this.tbIstniejacyNazwa.Name = "tbIstniejacyNazwa";
            this.tbIstniejacyNazwa.Size = new System.Drawing.Size(152, 20);
            this.tbIstniejacyNazwa.TabIndex = 11;
            this.tbIstniejacyNazwa.Leave += new System.EventHandler(this.Control_OnLeave);
            // 
            // tbNazwaSerwera
            // 
            this.tbNazwaSerwera.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.tbNazwaSerwera.Location = new System.Drawing.Point(128, 22);
            this.tbNazwaSerwera.Name = "tbNazwaSerwera";
            this.tbNazwaSerwera.Size = new System.Drawing.Size(152, 20);
            this.tbNazwaSerwera.TabIndex = 1;
            this.tbNazwaSerwera.Leave += new System.EventHandler(this.Control_OnLeave);
            // 
            // rbUzytkownikNowy
            // 
            this.rbUzytkownikNowy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbUzytkownikNowy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.rbUzytkownikNowy.Location = new System.Drawing.Point(16, 230);
            this.rbUzytkownikNowy.Name = "rbUzytkownikNowy";
            this.rbUzytkownikNowy.Size = new System.Drawing.Size(194, 16);
            this.rbUzytkownikNowy.TabIndex = 14;
            this.rbUzytkownikNowy.Text = "Nowy użytkownik";
            this.rbUzytkownikNowy.CheckedChanged += new System.EventHandler(this.rbUzytkownik_CheckedChanged);
            // 
            // lNowyHasloPotwierdzenie
            // 
            this.lNowyHasloPotwierdzenie.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lNowyHasloPotwierdzenie.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lNowyHasloPotwierdzenie.Location = new System.Drawing.Point(24, 308);
            this.lNowyHasloPotwierdzenie.Name = "lNowyHasloPotwierdzenie";
            this.lNowyHasloPotwierdzenie.Size = new System.Drawing.Size(96, 12);
            this.lNowyHasloPotwierdzenie.TabIndex = 19;
            this.lNowyHasloPotwierdzenie.Text = "Potwierdź hasło:";
            this.lNowyHasloPotwierdzenie.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lNowyNazwa
            // 
            this.lNowyNazwa.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lNowyNazwa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lNowyNazwa.Location = new System.Drawing.Point(24, 256);
            this.lNowyNazwa.Name = "lNowyNazwa";
            this.lNowyNazwa.Size = new System.Drawing.Size(96, 12);
            this.lNowyNazwa.TabIndex = 15;
            this.lNowyNazwa.Text = "Nazwa użytk.:";
            this.lNowyNazwa.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lNowyHaslo
            // 
            this.lNowyHaslo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lNowyHaslo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lNowyHaslo.Location = new System.Drawing.Point(24, 282);
            this.lNowyHaslo.Name = "lNowyHaslo";
            this.lNowyHaslo.Size = new System.Drawing.Size(96, 12);
            this.lNowyHaslo.TabIndex = 17;
            this.lNowyHaslo.Text = "Hasło użytk.:";
            this.lNowyHaslo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lSAHaslo
            // 
            this.lSAHaslo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lSAHaslo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lSAHaslo.Location = new System.Drawing.Point(16, 76);
            this.lSAHaslo.Name = "lSAHaslo";
            this.lSAHaslo.Size = new System.Drawing.Size(96, 12);
            this.lSAHaslo.TabIndex = 4;
            this.lSAHaslo.Text = "Hasło admin.:";
            this.lSAHaslo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lIstniejacyHaslo
            // 
            this.lIstniejacyHaslo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lIstniejacyHaslo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lIstniejacyHaslo.Location = new System.Drawing.Point(24, 202);
            this.lIstniejacyHaslo.Name = "lIstniejacyHaslo";
            this.lIstniejacyHaslo.Size = new System.Drawing.Size(96, 12);
            this.lIstniejacyHaslo.TabIndex = 12;
            this.lIstniejacyHaslo.Text = "Hasło użytk.:";
            this.lIstniejacyHaslo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lIstniejacyNazwa
            // 
            this.lIstniejacyNazwa.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lIstniejacyNazwa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lIstniejacyNazwa.Location = new System.Drawing.Point(24, 176);
            this.lIstniejacyNazwa.Name = "lIstniejacyNazwa";
            this.lIstniejacyNazwa.Size = new System.Drawing.Size(96, 12);
            this.lIstniejacyNazwa.TabIndex = 10;
            this.lIstniejacyNazwa.Text = "Nazwa użytk.:";
            this.lIstniejacyNazwa.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rbUzytkownikIstnieje
            // 
            this.rbUzytkownikIstnieje.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbUzytkownikIstnieje.Checked = true;
            this.rbUzytkownikIstnieje.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.rbUzytkownikIstnieje.Location = new System.Drawing.Point(16, 150);
            this.rbUzytkownikIstnieje.Name = "rbUzytkownikIstnieje";
            this.rbUzytkownikIstnieje.Size = new System.Drawing.Size(187, 16);
            this.rbUzytkownikIstnieje.TabIndex = 9;
            this.rbUzytkownikIstnieje.TabStop = true;
            this.rbUzytkownikIstnieje.Text = "Istniejący użytkownik";
            this.rbUzytkownikIstnieje.CheckedChanged += new System.EventHandler(this.rbUzytkownik_CheckedChanged);
            // 
            // cbNazwaBazy
            // 
            this.cbNazwaBazy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.cbNazwaBazy.Location = new System.Drawing.Point(128, 120);
            this.cbNazwaBazy.Name = "cbNazwaBazy";
            this.cbNazwaBazy.Size = new System.Drawing.Size(152, 21);
            this.cbNazwaBazy.TabIndex = 8;
            this.cbNazwaBazy.Enter += new System.EventHandler(this.cbListaBaz_Enter);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnOK.Location = new System.Drawing.Point(238, 352);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnAnuluj
            // 
            this.btnAnuluj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnAnuluj.Location = new System.Drawing.Point(319, 352);
            this.btnAnuluj.Name = "btnAnuluj";
            this.btnAnuluj.Size = new System.Drawing.Size(75, 23);
            this.btnAnuluj.TabIndex = 2;
            this.btnAnuluj.Text = "&Anuluj";
            // 
            // panel
            // 
            this.panel.Controls.Add(this.btnAnuluj);
            this.panel.Controls.Add(this.gbKonfiguracja);
            this.panel.Controls.Add(this.btnOK);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(402, 383);
            this.panel.TabIndex = 3;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // FrmKonfiguracjaSerwera
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnAnuluj;
            this.ClientSize = new System.Drawing.Size(402, 383);
            this.Controls.Add(this.panel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FrmKonfiguracjaSerwera";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Konfiguracja serwera SQL";
            this.Load += new System.EventHandler(this.FrmKonfiguracjaSerwera_Load);
            this.gbKonfiguracja.ResumeLayout(false);
            this.gbKonfiguracja.PerformLayout();
            this.panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion

		#region Public methods

		/// <summary>
		/// The flag is stored before the modal loop starts, so every check during this showing uses
		/// it; calling the base ShowDialog() keeps whatever value was set last, false at first.
		/// </summary>
		public DialogResult ShowDialog( bool bSprawdzajUzytkownika )
		{
			m_bSprawdzajUzytkownika = bSprawdzajUzytkownika;
			return ShowDialog();
		}

		#endregion

		#region Property

		/// <summary>
		/// Reads and writes tbSA directly; the designer fills it with "sa" until a caller sets it.
		/// </summary>
		public string SA
		{
			get
			{
				return tbSA.Text;
			}
			set
			{
				tbSA.Text = value;
			}
		}

		public string SAPWD
		{
			get
			{
				return tbSAHaslo.Text;
			}
			set
			{
				tbSAHaslo.Text = value;
			}
		}


		public string Serwer
		{
			get
			{
				return tbNazwaSerwera.Text;
			}
			set
			{
				tbNazwaSerwera.Text = value;
			}
		}

		public string IstniejacyUzytkownik
		{
			get
			{
				return tbIstniejacyNazwa.Text;
			}
			set
			{
				tbIstniejacyNazwa.Text = value;
			}
		}

		public string IstniejacyHaslo
		{
			get
			{
				return tbIstniejacyHaslo.Text;
			}
			set
			{
				tbIstniejacyHaslo.Text = value;
			}
		}

		public string NowyUzytkownik
		{
			get
			{
				return tbNowyNazwa.Text;
			}
			set
			{
				tbNowyNazwa.Text = value;
			}
		}

		public string NowyHaslo
		{
			get
			{
				return tbNowyHaslo.Text;
			}
			set
			{
				tbNowyHaslo.Text = value;
			}
		}

		public bool CzyNowyUzytkownik
		{
			get
			{
				return rbUzytkownikNowy.Checked;
			}
			set
			{
				rbUzytkownikNowy.Checked = value;
			}
		}

		/// <summary>
		/// Write-only. Fills the combo box only if it is empty, then ticks the checkbox when the
		/// box differs from the default, ignoring case and outer spaces. Example: default "Baza"
		/// with box " baza " leaves it unticked, while box "Inna" ticks it. Because this recomputes
		/// the checkbox, it may be set before or after NazwaBazy.
		/// </summary>
		public string DomyslnaNazwaBazy
		{
			set
			{
				m_strDomyslnaNazwaBazy = value;
				if( cbNazwaBazy.Text == "" )
					cbNazwaBazy.Text = m_strDomyslnaNazwaBazy;
				chkNazwaBazy.Checked = cbNazwaBazy.Text.Trim().ToUpper() != m_strDomyslnaNazwaBazy.Trim().ToUpper();
			}	
		}
		/// <summary>
		/// Returns the typed name only when the checkbox is ticked and the box is not empty;
		/// otherwise it returns the default, even if the box holds text.
		/// </summary>
		public string NazwaBazy
		{
			get
			{
				if( chkNazwaBazy.Checked && cbNazwaBazy.Text != "" )
					return cbNazwaBazy.Text;
				return m_strDomyslnaNazwaBazy;
			}
			set
			{
				cbNazwaBazy.Text = value;
				// The value must not be null, since ToUpper is called on it.
				chkNazwaBazy.Checked = value.ToUpper().Trim() != m_strDomyslnaNazwaBazy.ToUpper().Trim();
			}
		}
		#endregion
		#region Protected methodss

		/// <summary>
		/// Replaces the designer captions; ids 1107 and 1108 serve the name and password labels of
		/// both user groups.
		/// </summary>
		protected void UstawNapisy()
		{
			gbKonfiguracja.Text = VELMEFENStrings.GetString(1100);
			lNazwaBazy.Text = VELMEFENStrings.GetString(1101);
			chkNazwaBazy.Text = VELMEFENStrings.GetString(1102);
			lSA.Text = VELMEFENStrings.GetString(1103);
			lNazwaSerwera.Text = VELMEFENStrings.GetString(1104);
			rbUzytkownikNowy.Text = VELMEFENStrings.GetString(1105);
			lNowyHasloPotwierdzenie.Text = VELMEFENStrings.GetString(1106);
			lNowyNazwa.Text = VELMEFENStrings.GetString(1107);
			lNowyHaslo.Text = VELMEFENStrings.GetString(1108);
			lSAHaslo.Text = VELMEFENStrings.GetString(1109);
			lIstniejacyHaslo.Text = VELMEFENStrings.GetString(1108);
			lIstniejacyNazwa.Text = VELMEFENStrings.GetString(1107);
			rbUzytkownikIstnieje.Text = VELMEFENStrings.GetString(1110);
			btnOK.Text = VELMEFENStrings.GetString(1111);
			btnAnuluj.Text = VELMEFENStrings.GetString(1112);

			Text = VELMEFENStrings.GetString(1113);
		}

		/// <summary>
		/// Refills the combo box from FrmMain.CzytajListeBaz using the server and SA login as
		/// currently typed.
		/// </summary>
		protected void CzytajListeBaz()
		{
			Cursor curPrev = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// Clearing Items can drop the edit text, so the user's entry is saved and written
				// back after the refill.
				string strWpisanaNazwa = cbNazwaBazy.Text;
				cbNazwaBazy.Items.Clear();
				cbNazwaBazy.Items.AddRange( FrmMain.CzytajListeBaz( tbNazwaSerwera.Text,tbSA.Text,tbSAHaslo.Text ) );
				cbNazwaBazy.Text = strWpisanaNazwa;
			}
			finally
			{
				// Restored in finally so the wait cursor does not stay if the database query
				// throws.
				Cursor.Current = curPrev;
			}
		}

		#endregion
		#region Form events

		private void FrmKonfiguracjaSerwera_Load(object sender, System.EventArgs e)
		{
			UstawNapisy();
			// Called with null arguments to set the enabled state and error icons once to match
			// the initial radio choice and database box; the handlers do not use their arguments.
			rbUzytkownik_CheckedChanged( null,null );
			chkNazwaBazy_CheckedChanged( null,null );
        }

		#endregion

		#region Control events

		/// <summary>
		/// The combo box can be edited only while the checkbox is ticked; Load calls this once to
		/// match the initial state.
		/// </summary>
		private void chkNazwaBazy_CheckedChanged(object sender, System.EventArgs e)
		{
			cbNazwaBazy.Enabled = chkNazwaBazy.Checked;
		}

        #endregion

		#region Private methods


		/// <summary>
		/// Every check runs so all error icons refresh, but focus goes only to the first failing
		/// box. Example: with both server and SA empty, both labels get icons and the server box
		/// gets focus.
		/// </summary>
		protected bool SprawdzDaneSerwer()
		{
			bool bOK = true;
			bool bOKControl = true;

			bOKControl = Check_tbNazwaSerwera();
			if( !bOKControl ) tbNazwaSerwera.Focus();
			bOK = bOK && bOKControl;

			bOKControl = Check_tbSA();
			if( bOK && !bOKControl ) tbSA.Focus();
			bOK = bOK && bOKControl;

			return bOK;
		}

		protected bool SprawdzDaneIstniejacyUzytkownik()
		{
			bool bOK = true;
			bool bOKControl = true;

			bOKControl = Check_tbIstniejacyNazwa();
			if( bOK && !bOKControl ) tbIstniejacyNazwa.Focus();
			bOK = bOK && bOKControl;

			return bOK;
		}

		/// <summary>
		/// A password mismatch (compared after trimming) shows a message box and returns before any
		/// field check, so the icons are not refreshed in that case.
		/// </summary>
		protected bool SprawdzDaneNowyUzytkownik()
		{
			if( tbNowyHaslo.Text.Trim() != tbNowyHasloPotwierdzenie.Text.Trim() )
			{
				System.Windows.Forms.MessageBox.Show("Niezgodne hasła");
				return false;
			}

			bool bOK = true;
			bool bOKControl = true;

			bOKControl = Check_tbNowyNazwa();
			if( bOK && !bOKControl ) tbNowyNazwa.Focus();
			bOK = bOK && bOKControl;

			bOKControl = Check_tbNowyHaslo();
			if( bOK && !bOKControl ) tbNowyHaslo.Focus();
			bOK = bOK && bOKControl;

			bOKControl = Check_tbNowyHasloPotwierdzenie();
			if( bOK && !bOKControl ) tbNowyHasloPotwierdzenie.Focus();
			bOK = bOK && bOKControl;
			return bOK;
		}

		/// <summary>
		/// Routes a Leave event to the check for its box. The password boxes for the existing user
		/// and SA have no branch; they are trimmed inside Check_tbIstniejacyNazwa and Check_tbSA.
		/// </summary>
		protected void Control_OnLeave(object sender, EventArgs e)
		{
			if( sender == tbNazwaSerwera ) 				Check_tbNazwaSerwera();
			if( sender == tbIstniejacyNazwa ) 				Check_tbIstniejacyNazwa();
			if( sender == tbSA ) 				Check_tbSA();
			if( sender == tbNowyNazwa ) 				Check_tbNowyNazwa();
			if( sender == tbNowyHaslo ) 				Check_tbNowyHaslo();
			if( sender == tbNowyHasloPotwierdzenie ) Check_tbNowyHasloPotwierdzenie();
		}

		protected bool Check_tbNazwaSerwera()
		{
			bool bError = false;
			// Writing the trimmed text back means a name of only spaces counts as empty and the
			// caller reads the trimmed value.
			tbNazwaSerwera.Text = tbNazwaSerwera.Text.Trim();
			if( tbNazwaSerwera.TextLength == 0 )
			{
				errorProvider.SetError(	lNazwaSerwera,VELMEFENStrings.GetString(1124) );
				bError = true;
			}	
			else
				errorProvider.SetError(	lNazwaSerwera,"");
			return !bError;
		}

		protected bool Check_tbIstniejacyNazwa()
		{
			bool bError = false;
			tbIstniejacyNazwa.Text = tbIstniejacyNazwa.Text.Trim();
			// The existing-user password is trimmed here but never required.
			tbIstniejacyHaslo.Text = tbIstniejacyHaslo.Text.Trim();
			if( m_bSprawdzajUzytkownika && tbIstniejacyNazwa.TextLength == 0 )
			{
				errorProvider.SetError(	lIstniejacyNazwa,VELMEFENStrings.GetString(1125) );
				bError = true;
			}	
			else
				errorProvider.SetError(	lIstniejacyNazwa,"" );
			return !bError;
		}

		protected bool Check_tbSA()
		{
			bool bError = false;
			tbSA.Text = tbSA.Text.Trim();
			// The SA password is trimmed here and may stay empty.
			tbSAHaslo.Text = tbSAHaslo.Text.Trim();
			if( tbSA.TextLength == 0 )
			{
				errorProvider.SetError(	lSA,VELMEFENStrings.GetString(1126) );
				bError = true;
			}	
			else
				errorProvider.SetError(	lSA,"" );
			return !bError;
		}

		protected bool Check_tbNowyNazwa()
		{
			bool bError = false;
			tbNowyNazwa.Text = tbNowyNazwa.Text.Trim();
			if( m_bSprawdzajUzytkownika && tbNowyNazwa.TextLength == 0 )
			{
				errorProvider.SetError(	lNowyNazwa,VELMEFENStrings.GetString(1127) );
				bError = true;
			}	
			else
				errorProvider.SetError(	lNowyNazwa,"" );
			return !bError;
		}

		protected bool Check_tbNowyHaslo()
		{
			bool bError = false;
			tbNowyHaslo.Text = tbNowyHaslo.Text.Trim();
			if( m_bSprawdzajUzytkownika && tbNowyHaslo.TextLength == 0 )
			{
				errorProvider.SetError(	lNowyHaslo,VELMEFENStrings.GetString(1128) );
				bError = true;
			}	
			else
				errorProvider.SetError(	lNowyHaslo,"" );
			return !bError;
		}

		protected bool Check_tbNowyHasloPotwierdzenie()
		{
			bool bError = false;
			tbNowyHasloPotwierdzenie.Text = tbNowyHasloPotwierdzenie.Text.Trim();
			// When user checks are off, any stale icon on this label is cleared.
			if( m_bSprawdzajUzytkownika )
			{
				if( tbNowyHasloPotwierdzenie.TextLength == 0 )
				{
					errorProvider.SetError(	lNowyHasloPotwierdzenie,VELMEFENStrings.GetString(1129) );
					bError = true;
				}	
				else
				{
					// Both boxes are trimmed by now when called through SprawdzDaneNowyUzytkownik,
					// since Check_tbNowyHaslo runs just before.
					if( tbNowyHaslo.Text != tbNowyHasloPotwierdzenie.Text )
					{
						errorProvider.SetError(	lNowyHasloPotwierdzenie,VELMEFENStrings.GetString(1130) );
						bError = true;
					}	
					else
						errorProvider.SetError(	lNowyHasloPotwierdzenie,"" );
				}	
			}
			else
				errorProvider.SetError(	lNowyHasloPotwierdzenie,"" );
			return !bError;
		}


		#endregion

		/// <summary>
		/// Server fields are checked first; the user group is checked only if they pass, and only
		/// the group whose radio button is selected.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			bool bOK = SprawdzDaneSerwer();
			if( bOK )
			{
				if( rbUzytkownikIstnieje.Checked )
					bOK = SprawdzDaneIstniejacyUzytkownik();
				else
					bOK = SprawdzDaneNowyUzytkownik();
			}
			// OK only once the checks pass (the closing handler then sets the user up); None keeps
			// the dialog open. The button sets no DialogResult itself: Mono closes on it before Click.
			this.DialogResult = bOK ? DialogResult.OK : DialogResult.None;
		}

		/// <summary>
		/// Wired to both radio buttons, so a switch runs it twice; it sets the same state each
		/// time. Icons on the group being disabled are cleared so they do not linger over boxes the
		/// user cannot edit.
		/// </summary>
		private void rbUzytkownik_CheckedChanged(object sender, System.EventArgs e)
		{
			tbIstniejacyNazwa.Enabled = rbUzytkownikIstnieje.Checked;
			tbIstniejacyHaslo.Enabled = rbUzytkownikIstnieje.Checked;
			tbNowyNazwa.Enabled = rbUzytkownikNowy.Checked;
			tbNowyHaslo.Enabled = rbUzytkownikNowy.Checked;
			tbNowyHasloPotwierdzenie.Enabled = rbUzytkownikNowy.Checked;
			if( rbUzytkownikIstnieje.Checked )
			{
				errorProvider.SetError(lNowyNazwa,		"");
				errorProvider.SetError(lNowyHaslo,		"");
				errorProvider.SetError(lNowyHasloPotwierdzenie,"");
			}
			else
			{
				errorProvider.SetError(lIstniejacyHaslo,	"");
				errorProvider.SetError(lIstniejacyNazwa,	"");
			}
		}

		/// <summary>
		/// Runs on every entry into the box, so each focus queries the server again with the
		/// current credentials.
		/// </summary>
		private void cbListaBaz_Enter(object sender, System.EventArgs e)
		{
			CzytajListeBaz();
		}

		private void btSzukanieSerwerow_Click(object sender, System.EventArgs e)
		{
		}

		private void tbNowyHaslo_TextChanged(object sender, EventArgs e)
		{
		}

        static protected string endl = System.Environment.NewLine;
	}
}
