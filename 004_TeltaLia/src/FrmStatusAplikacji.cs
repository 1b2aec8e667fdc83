/*
 * Read-only report window. The caller sets the public properties before showing it. On Load each
 * property becomes one Parametr/Wartość row in the list, and PlikiBazy is bound to the grid. The
 * properties are read only once, at Load, so changing them afterwards does not update the window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TeltaLia
{
	/// <summary>
	/// Pokazuje stan serwera, bazy, użytkownika i wersje aplikacji zebrane przez test połączenia.
	/// </summary>
	public class FrmStatusAplikacji : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView lvStatus;
		private System.Windows.Forms.ColumnHeader chParametr;
		private System.Windows.Forms.ColumnHeader chWartosc;
		private System.Windows.Forms.DataGrid dgPlikiBazy;
		private System.Windows.Forms.Button btnZamknij;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmStatusAplikacji()
		{
			InitializeComponent();
			// Keeps this secondary window off the taskbar.
			ShowInTaskbar = false;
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
		private void InitializeComponent()
		{
			this.lvStatus = new System.Windows.Forms.ListView();
			this.chParametr = new System.Windows.Forms.ColumnHeader();
			this.chWartosc = new System.Windows.Forms.ColumnHeader();
			this.dgPlikiBazy = new System.Windows.Forms.DataGrid();
			this.btnZamknij = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dgPlikiBazy)).BeginInit();
			this.SuspendLayout();
			// 
			// lvStatus
			// 
			this.lvStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lvStatus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.chParametr,
				this.chWartosc});
			this.lvStatus.FullRowSelect = true;
			this.lvStatus.Location = new System.Drawing.Point(8, 8);
			this.lvStatus.Name = "lvStatus";
			this.lvStatus.Size = new System.Drawing.Size(560, 312);
			this.lvStatus.TabIndex = 0;
			this.lvStatus.View = System.Windows.Forms.View.Details;
			// 
			// chParametr
			// 
			this.chParametr.Text = "Parametr";
			this.chParametr.Width = 200;
			// 
			// chWartosc
			// 
			this.chWartosc.Text = "Wartość";
			this.chWartosc.Width = 340;
			// 
			// dgPlikiBazy
			// 
			this.dgPlikiBazy.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dgPlikiBazy.CaptionText = "Pliki bazy";
			this.dgPlikiBazy.DataMember = "";
			this.dgPlikiBazy.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgPlikiBazy.Location = new System.Drawing.Point(8, 328);
			this.dgPlikiBazy.Name = "dgPlikiBazy";
			this.dgPlikiBazy.ReadOnly = true;
			this.dgPlikiBazy.Size = new System.Drawing.Size(560, 120);
			this.dgPlikiBazy.TabIndex = 1;
			// 
			// btnZamknij
			// 
			this.btnZamknij.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnZamknij.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnZamknij.Location = new System.Drawing.Point(493, 456);
			this.btnZamknij.Name = "btnZamknij";
			this.btnZamknij.TabIndex = 2;
			this.btnZamknij.Text = "&Zamknij";
			// 
			// FrmStatusAplikacji
			// 
			this.AcceptButton = this.btnZamknij;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnZamknij;
			this.ClientSize = new System.Drawing.Size(576, 487);
			this.Controls.Add(this.btnZamknij);
			this.Controls.Add(this.dgPlikiBazy);
			this.Controls.Add(this.lvStatus);
			this.MinimizeBox = false;
			this.Name = "FrmStatusAplikacji";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Status aplikacji";
			this.Load += new System.EventHandler(this.FrmStatusAplikacji_Load);
			((System.ComponentModel.ISupportInitialize)(this.dgPlikiBazy)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The order of these calls is the order of rows in the list.
		/// </summary>
		private void FrmStatusAplikacji_Load(object sender, System.EventArgs e)
		{
			// The enum's ToString gives the member name, or the bare number for a value that names
			// no member.
			Dodaj("Profil aplikacji", ProfilAplikacji.ToString());
			Dodaj("Nazwa serwera", SerwerNazwa);
			Dodaj("Wersja serwera", SerwerWersja);
			Dodaj("Porządek sortowania serwera", SerwerCollation);
			Dodaj("Nazwa bazy", BazaNazwa);
			Dodaj("Porządek sortowania bazy", BazaCollation);
			Dodaj("Tryb odzyskiwania", TrybOdzyskiwania);
			Dodaj("Tryb dostępu", TrybDostepu);
			Dodaj("Status bazy", Status);
			Dodaj("Automatyczne zmniejszanie", AutoShrink);
			Dodaj("Wersja bazy", BazaWersja);
			Dodaj("Wersja ostatniej operacji", BazaWersjaOstatnia);
			Dodaj("Rozmiar bazy", BazaRozmiar);
			Dodaj("Wolne miejsce", BazaDostepne);
			Dodaj("Wersja skryptu", SkryptWersja);
			Dodaj("Użytkownik", UzytkownikNazwa);
			Dodaj("Domyślna baza użytkownika", UzytkownikBazaDomyslna);
			// Unset bools default to false, so a field the caller never set shows as "Nie".
			Dodaj("Użytkownik istnieje", UzytkownikIstnieje ? "Tak" : "Nie");
			Dodaj("Uprawnienia właściciela bazy", UzytkownikUprawnienia ? "Tak" : "Nie");
			Dodaj("Wersja aplikacji", AplikacjaWersja);
			Dodaj("Wersja biblioteki", BibliotekaWersja);
			// A null PlikiBazy leaves the grid empty rather than failing.
			dgPlikiBazy.DataSource = PlikiBazy;
		}

		protected void Dodaj(string strParametr, string strWartosc)
		{
			// The ?? turns an unset (null) string property into an empty cell.
			lvStatus.Items.Add(new ListViewItem(new string[] { strParametr, strWartosc ?? "" }));
		}

		/// <summary>
		/// Plain auto-properties with no defaults: strings start as null, bools as false, and
		/// PlikiBazy as null.
		/// </summary>
		public AlleVan.ERodzajBazy ProfilAplikacji { get; set; }
		public string SerwerNazwa { get; set; }
		public string SerwerWersja { get; set; }
		public string SerwerCollation { get; set; }
		public string BazaNazwa { get; set; }
		public string BazaCollation { get; set; }
		public string TrybOdzyskiwania { get; set; }
		public string TrybDostepu { get; set; }
		public string Status { get; set; }
		public string AutoShrink { get; set; }
		public string BazaWersja { get; set; }
		public string BazaWersjaOstatnia { get; set; }
		public string BazaRozmiar { get; set; }
		public string BazaDostepne { get; set; }
		public string SkryptWersja { get; set; }
		public string UzytkownikNazwa { get; set; }
		public string UzytkownikBazaDomyslna { get; set; }
		public bool UzytkownikIstnieje { get; set; }
		public bool UzytkownikUprawnienia { get; set; }
		public string AplikacjaWersja { get; set; }
		public string BibliotekaWersja { get; set; }
		public DSDBFiles.DBFilesDataTable PlikiBazy { get; set; }
	}
}
