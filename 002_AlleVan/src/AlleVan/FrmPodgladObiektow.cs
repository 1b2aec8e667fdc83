/*
 * A read-only browser over a local copy of a DSObiekty dataset, with tabs for functions, triggers,
 * views, procedures and tables. Each of the first four tabs has an upper grid showing Obiekty rows
 * filtered by Typ. Below it is a grid on Powiazania, filtered to the Nazwa of the selected upper
 * row. The table tab pairs a Tabele grid with five detail views filtered by the selected table's
 * Tabeli_ID. Callers use Show(DSObiekty), which loads the data and recomputes every filter before
 * the form appears.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
namespace AlleVan
{
	/// <summary>
	/// Summary description for FrmPodgladObiektow.
	/// </summary>
	public class FrmPodgladObiektow : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tcZakladki;
		private System.Windows.Forms.TabPage tpWidoki;
		private System.Windows.Forms.TabPage tpTabele;
		private System.Windows.Forms.DataGrid dgFunkcje;
		private System.Windows.Forms.DataGrid dgWidoki;
		private System.Windows.Forms.DataGrid dgTabele;
		private System.Windows.Forms.TabControl tcTabeleZakladki;
		private System.Windows.Forms.TabPage tpKolumny;
		private System.Windows.Forms.TabPage tpCheckConstr;
		private System.Windows.Forms.TabPage tpIndeksy;
		private System.Windows.Forms.TabPage tpKluczeObce;
		private System.Windows.Forms.DataGrid dgKluczeObce;
		private System.Windows.Forms.DataGrid dgIndeksy;
		private System.Windows.Forms.DataGrid dgCheckConstr;
		private System.Windows.Forms.DataGrid dgKolumny;
		/// <summary>
		/// The form's own dataset. Every view below is bound to one of its tables, and Show refills
		/// it by clearing and merging.
		/// </summary>
		private DSObiekty dsObiekty;
		private System.Data.DataView dvProcedury;
		private System.Data.DataView dvWidoki;
		private System.Data.DataView dvTriggery;
		private System.Data.DataView dvTabele;
		private System.Data.DataView dvFunkcje;
		private System.Data.DataView dvKolumny;
		private System.Data.DataView dvCheckConstr;
		private System.Data.DataView dvIndeksy;
		private System.Data.DataView dvKluczeObce;
		private System.Windows.Forms.Button btnZamknij;
		private System.Windows.Forms.TabPage tpDefaultConstr;
		private System.Windows.Forms.DataGrid dgDefaultConstr;
		private System.Data.DataView dvDefaultConstr;
		private System.Windows.Forms.TabPage tpFunkcje;
		private System.Windows.Forms.TabPage tpTriggery;
		private System.Windows.Forms.DataGrid dgTriggery;
		private System.Windows.Forms.TabPage tpProcedury;
		private System.Windows.Forms.DataGrid dgProcedury;
		/// <summary>
		/// These four views share the Powiazania table but keep separate RowFilters, so each tab
		/// follows only its own upper grid's selection.
		/// </summary>
		private System.Data.DataView dvFunkcjePowiazania;
		private System.Data.DataView dvProceduryPowiazania;
		private System.Data.DataView dvWidokiPowiazania;
		private System.Data.DataView dvTriggeryPowiazania;
		private System.Windows.Forms.DataGrid dgFunkcjePowiazania;
		private System.Windows.Forms.DataGrid dgWidokiPowiazane;
		private System.Windows.Forms.DataGrid dgTriggeryPowiazania;
		private System.Windows.Forms.DataGrid dgProceduryPowiazane;
		private System.Windows.Forms.Splitter splitter1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmPodgladObiektow()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Keeps this secondary window out of the taskbar.
			this.ShowInTaskbar = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit Dispose. The null check covers the case
			// where no container was ever created.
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tcZakladki = new System.Windows.Forms.TabControl();
			this.tpFunkcje = new System.Windows.Forms.TabPage();
			this.dgFunkcjePowiazania = new System.Windows.Forms.DataGrid();
			this.dvFunkcjePowiazania = new System.Data.DataView();
			this.dsObiekty = new DSObiekty();
			this.dgFunkcje = new System.Windows.Forms.DataGrid();
			this.dvFunkcje = new System.Data.DataView();
			this.tpTriggery = new System.Windows.Forms.TabPage();
			this.dgTriggeryPowiazania = new System.Windows.Forms.DataGrid();
			this.dvTriggeryPowiazania = new System.Data.DataView();
			this.dgTriggery = new System.Windows.Forms.DataGrid();
			this.dvTriggery = new System.Data.DataView();
			this.tpWidoki = new System.Windows.Forms.TabPage();
			this.dgWidokiPowiazane = new System.Windows.Forms.DataGrid();
			this.dvWidokiPowiazania = new System.Data.DataView();
			this.dgWidoki = new System.Windows.Forms.DataGrid();
			this.dvWidoki = new System.Data.DataView();
			this.tpProcedury = new System.Windows.Forms.TabPage();
			this.dgProceduryPowiazane = new System.Windows.Forms.DataGrid();
			this.dvProceduryPowiazania = new System.Data.DataView();
			this.dgProcedury = new System.Windows.Forms.DataGrid();
			this.dvProcedury = new System.Data.DataView();
			this.tpTabele = new System.Windows.Forms.TabPage();
			this.tcTabeleZakladki = new System.Windows.Forms.TabControl();
			this.tpKolumny = new System.Windows.Forms.TabPage();
			this.dgKolumny = new System.Windows.Forms.DataGrid();
			this.dvKolumny = new System.Data.DataView();
			this.tpKluczeObce = new System.Windows.Forms.TabPage();
			this.dgKluczeObce = new System.Windows.Forms.DataGrid();
			this.dvKluczeObce = new System.Data.DataView();
			this.tpCheckConstr = new System.Windows.Forms.TabPage();
			this.dgCheckConstr = new System.Windows.Forms.DataGrid();
			this.dvCheckConstr = new System.Data.DataView();
			this.tpIndeksy = new System.Windows.Forms.TabPage();
			this.dgIndeksy = new System.Windows.Forms.DataGrid();
			this.dvIndeksy = new System.Data.DataView();
			this.tpDefaultConstr = new System.Windows.Forms.TabPage();
			this.dgDefaultConstr = new System.Windows.Forms.DataGrid();
			this.dvDefaultConstr = new System.Data.DataView();
			this.dgTabele = new System.Windows.Forms.DataGrid();
			this.dvTabele = new System.Data.DataView();
			this.btnZamknij = new System.Windows.Forms.Button();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.tcZakladki.SuspendLayout();
			this.tpFunkcje.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgFunkcjePowiazania)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dvFunkcjePowiazania)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dsObiekty)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgFunkcje)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dvFunkcje)).BeginInit();
			this.tpTriggery.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgTriggeryPowiazania)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dvTriggeryPowiazania)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgTriggery)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dvTriggery)).BeginInit();
			this.tpWidoki.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgWidokiPowiazane)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dvWidokiPowiazania)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgWidoki)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dvWidoki)).BeginInit();
			this.tpProcedury.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgProceduryPowiazane)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dvProceduryPowiazania)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgProcedury)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dvProcedury)).BeginInit();
			this.tpTabele.SuspendLayout();
			this.tcTabeleZakladki.SuspendLayout();
			this.tpKolumny.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgKolumny)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dvKolumny)).BeginInit();
			this.tpKluczeObce.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgKluczeObce)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dvKluczeObce)).BeginInit();
			this.tpCheckConstr.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgCheckConstr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dvCheckConstr)).BeginInit();
			this.tpIndeksy.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgIndeksy)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dvIndeksy)).BeginInit();
			this.tpDefaultConstr.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgDefaultConstr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dvDefaultConstr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgTabele)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dvTabele)).BeginInit();
			this.SuspendLayout();
			// 
			// tcZakladki
			// 
			this.tcZakladki.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tcZakladki.Controls.Add(this.tpFunkcje);
			this.tcZakladki.Controls.Add(this.tpTriggery);
			this.tcZakladki.Controls.Add(this.tpWidoki);
			this.tcZakladki.Controls.Add(this.tpProcedury);
			this.tcZakladki.Controls.Add(this.tpTabele);
			this.tcZakladki.Location = new System.Drawing.Point(8, 0);
			this.tcZakladki.Name = "tcZakladki";
			this.tcZakladki.SelectedIndex = 0;
			this.tcZakladki.Size = new System.Drawing.Size(741, 459);
			this.tcZakladki.TabIndex = 0;
			// 
			// tpFunkcje
			// 
			this.tpFunkcje.Controls.Add(this.dgFunkcje);
			this.tpFunkcje.Controls.Add(this.dgFunkcjePowiazania);
			this.tpFunkcje.Location = new System.Drawing.Point(4, 22);
			this.tpFunkcje.Name = "tpFunkcje";
			this.tpFunkcje.Size = new System.Drawing.Size(733, 433);
			this.tpFunkcje.TabIndex = 0;
			this.tpFunkcje.Text = "Funkcje";
			// 
			// dgFunkcjePowiazania
			// 
			this.dgFunkcjePowiazania.DataMember = "";
			this.dgFunkcjePowiazania.DataSource = this.dvFunkcjePowiazania;
			this.dgFunkcjePowiazania.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.dgFunkcjePowiazania.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgFunkcjePowiazania.Location = new System.Drawing.Point(0, 233);
			this.dgFunkcjePowiazania.Name = "dgFunkcjePowiazania";
			this.dgFunkcjePowiazania.Size = new System.Drawing.Size(733, 200);
			this.dgFunkcjePowiazania.TabIndex = 1;
			// 
			// dvFunkcjePowiazania
			// 
			this.dvFunkcjePowiazania.AllowDelete = false;
			this.dvFunkcjePowiazania.AllowEdit = false;
			this.dvFunkcjePowiazania.AllowNew = false;
			this.dvFunkcjePowiazania.Table = this.dsObiekty.Powiazania;
			// 
			// dsObiekty
			// 
			this.dsObiekty.DataSetName = "DSObiekty";
			this.dsObiekty.Locale = new System.Globalization.CultureInfo("en-US");
			this.dsObiekty.Namespace = "http://tempuri.org/DSObiekty.xsd";
			// 
			// dgFunkcje
			// 
			this.dgFunkcje.DataMember = "";
			this.dgFunkcje.DataSource = this.dvFunkcje;
			this.dgFunkcje.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgFunkcje.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgFunkcje.Name = "dgFunkcje";
			this.dgFunkcje.Size = new System.Drawing.Size(733, 233);
			this.dgFunkcje.TabIndex = 0;
			this.dgFunkcje.CurrentCellChanged += new System.EventHandler(this.dgFunkcje_CurrentCellChanged);
			// 
			// dvFunkcje
			// 
			this.dvFunkcje.AllowDelete = false;
			this.dvFunkcje.AllowEdit = false;
			this.dvFunkcje.AllowNew = false;
			this.dvFunkcje.RowFilter = "Typ = \'FN\' OR Typ = \'IF\' OR Typ = \'TF\'";
			this.dvFunkcje.Table = this.dsObiekty.Obiekty;
			// 
			// tpTriggery
			// 
			this.tpTriggery.Controls.Add(this.dgTriggery);
			this.tpTriggery.Controls.Add(this.dgTriggeryPowiazania);
			this.tpTriggery.Location = new System.Drawing.Point(4, 22);
			this.tpTriggery.Name = "tpTriggery";
			this.tpTriggery.Size = new System.Drawing.Size(733, 433);
			this.tpTriggery.TabIndex = 3;
			this.tpTriggery.Text = "Triggery";
			this.tpTriggery.Click += new System.EventHandler(this.tpTriggery_Click);
			// 
			// dgTriggeryPowiazania
			// 
			this.dgTriggeryPowiazania.DataMember = "";
			this.dgTriggeryPowiazania.DataSource = this.dvTriggeryPowiazania;
			this.dgTriggeryPowiazania.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.dgTriggeryPowiazania.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgTriggeryPowiazania.Location = new System.Drawing.Point(0, 244);
			this.dgTriggeryPowiazania.Name = "dgTriggeryPowiazania";
			this.dgTriggeryPowiazania.Size = new System.Drawing.Size(733, 189);
			this.dgTriggeryPowiazania.TabIndex = 1;
			// 
			// dvTriggeryPowiazania
			// 
			this.dvTriggeryPowiazania.AllowDelete = false;
			this.dvTriggeryPowiazania.AllowEdit = false;
			this.dvTriggeryPowiazania.AllowNew = false;
			this.dvTriggeryPowiazania.Table = this.dsObiekty.Powiazania;
			// 
			// dgTriggery
			// 
			this.dgTriggery.DataMember = "";
			this.dgTriggery.DataSource = this.dvTriggery;
			this.dgTriggery.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgTriggery.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgTriggery.Name = "dgTriggery";
			this.dgTriggery.Size = new System.Drawing.Size(733, 244);
			this.dgTriggery.TabIndex = 0;
			this.dgTriggery.CurrentCellChanged += new System.EventHandler(this.dgTriggery_CurrentCellChanged);
			// 
			// dvTriggery
			// 
			this.dvTriggery.AllowDelete = false;
			this.dvTriggery.AllowEdit = false;
			this.dvTriggery.AllowNew = false;
			this.dvTriggery.RowFilter = "Typ = \'TR\'";
			this.dvTriggery.Table = this.dsObiekty.Obiekty;
			// 
			// tpWidoki
			// 
			this.tpWidoki.Controls.Add(this.dgWidoki);
			this.tpWidoki.Controls.Add(this.dgWidokiPowiazane);
			this.tpWidoki.Location = new System.Drawing.Point(4, 22);
			this.tpWidoki.Name = "tpWidoki";
			this.tpWidoki.Size = new System.Drawing.Size(733, 433);
			this.tpWidoki.TabIndex = 2;
			this.tpWidoki.Text = "Widoki";
			// 
			// dgWidokiPowiazane
			// 
			this.dgWidokiPowiazane.DataMember = "";
			this.dgWidokiPowiazane.DataSource = this.dvWidokiPowiazania;
			this.dgWidokiPowiazane.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.dgWidokiPowiazane.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgWidokiPowiazane.Location = new System.Drawing.Point(0, 233);
			this.dgWidokiPowiazane.Name = "dgWidokiPowiazane";
			this.dgWidokiPowiazane.Size = new System.Drawing.Size(733, 200);
			this.dgWidokiPowiazane.TabIndex = 1;
			// 
			// dvWidokiPowiazania
			// 
			this.dvWidokiPowiazania.AllowDelete = false;
			this.dvWidokiPowiazania.AllowEdit = false;
			this.dvWidokiPowiazania.AllowNew = false;
			this.dvWidokiPowiazania.Table = this.dsObiekty.Powiazania;
			// 
			// dgWidoki
			// 
			this.dgWidoki.DataMember = "";
			this.dgWidoki.DataSource = this.dvWidoki;
			this.dgWidoki.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgWidoki.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgWidoki.Name = "dgWidoki";
			this.dgWidoki.Size = new System.Drawing.Size(733, 233);
			this.dgWidoki.TabIndex = 0;
			this.dgWidoki.CurrentCellChanged += new System.EventHandler(this.dgWidoki_CurrentCellChanged);
			// 
			// dvWidoki
			// 
			this.dvWidoki.AllowDelete = false;
			this.dvWidoki.AllowEdit = false;
			this.dvWidoki.AllowNew = false;
			this.dvWidoki.RowFilter = "Typ = \'V\'";
			this.dvWidoki.Table = this.dsObiekty.Obiekty;
			// 
			// tpProcedury
			// 
			this.tpProcedury.Controls.Add(this.dgProcedury);
			this.tpProcedury.Controls.Add(this.dgProceduryPowiazane);
			this.tpProcedury.Location = new System.Drawing.Point(4, 22);
			this.tpProcedury.Name = "tpProcedury";
			this.tpProcedury.Size = new System.Drawing.Size(733, 433);
			this.tpProcedury.TabIndex = 1;
			this.tpProcedury.Text = "Procedury";
			// 
			// dgProceduryPowiazane
			// 
			this.dgProceduryPowiazane.DataMember = "";
			this.dgProceduryPowiazane.DataSource = this.dvProceduryPowiazania;
			this.dgProceduryPowiazane.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.dgProceduryPowiazane.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgProceduryPowiazane.Location = new System.Drawing.Point(0, 233);
			this.dgProceduryPowiazane.Name = "dgProceduryPowiazane";
			this.dgProceduryPowiazane.Size = new System.Drawing.Size(733, 200);
			this.dgProceduryPowiazane.TabIndex = 1;
			// 
			// dvProceduryPowiazania
			// 
			this.dvProceduryPowiazania.AllowDelete = false;
			this.dvProceduryPowiazania.AllowEdit = false;
			this.dvProceduryPowiazania.AllowNew = false;
			this.dvProceduryPowiazania.Table = this.dsObiekty.Powiazania;
			// 
			// dgProcedury
			// 
			this.dgProcedury.DataMember = "";
			this.dgProcedury.DataSource = this.dvProcedury;
			this.dgProcedury.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgProcedury.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgProcedury.Name = "dgProcedury";
			this.dgProcedury.Size = new System.Drawing.Size(733, 233);
			this.dgProcedury.TabIndex = 0;
			this.dgProcedury.CurrentCellChanged += new System.EventHandler(this.dgProcedury_CurrentCellChanged);
			// 
			// dvProcedury
			// 
			this.dvProcedury.AllowDelete = false;
			this.dvProcedury.AllowEdit = false;
			this.dvProcedury.AllowNew = false;
			this.dvProcedury.RowFilter = "Typ = \'P\'";
			this.dvProcedury.Table = this.dsObiekty.Obiekty;
			// 
			// tpTabele
			// 
			this.tpTabele.Controls.Add(this.splitter1);
			this.tpTabele.Controls.Add(this.tcTabeleZakladki);
			this.tpTabele.Controls.Add(this.dgTabele);
			this.tpTabele.Location = new System.Drawing.Point(4, 22);
			this.tpTabele.Name = "tpTabele";
			this.tpTabele.Size = new System.Drawing.Size(733, 433);
			this.tpTabele.TabIndex = 4;
			this.tpTabele.Text = "Tabele";
			// 
			// tcTabeleZakladki
			// 
			this.tcTabeleZakladki.Controls.Add(this.tpKolumny);
			this.tcTabeleZakladki.Controls.Add(this.tpKluczeObce);
			this.tcTabeleZakladki.Controls.Add(this.tpCheckConstr);
			this.tcTabeleZakladki.Controls.Add(this.tpIndeksy);
			this.tcTabeleZakladki.Controls.Add(this.tpDefaultConstr);
			this.tcTabeleZakladki.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tcTabeleZakladki.Location = new System.Drawing.Point(0, 225);
			this.tcTabeleZakladki.Name = "tcTabeleZakladki";
			this.tcTabeleZakladki.SelectedIndex = 0;
			this.tcTabeleZakladki.Size = new System.Drawing.Size(733, 208);
			this.tcTabeleZakladki.TabIndex = 1;
			// 
			// tpKolumny
			// 
			this.tpKolumny.Controls.Add(this.dgKolumny);
			this.tpKolumny.Location = new System.Drawing.Point(4, 22);
			this.tpKolumny.Name = "tpKolumny";
			this.tpKolumny.Size = new System.Drawing.Size(725, 182);
			this.tpKolumny.TabIndex = 0;
			this.tpKolumny.Text = "Kolumny";
			// 
			// dgKolumny
			// 
			this.dgKolumny.DataMember = "";
			this.dgKolumny.DataSource = this.dvKolumny;
			this.dgKolumny.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgKolumny.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgKolumny.Name = "dgKolumny";
			this.dgKolumny.PreferredColumnWidth = 48;
			this.dgKolumny.Size = new System.Drawing.Size(725, 182);
			this.dgKolumny.TabIndex = 0;
			// 
			// dvKolumny
			// 
			this.dvKolumny.AllowDelete = false;
			this.dvKolumny.AllowEdit = false;
			this.dvKolumny.AllowNew = false;
			this.dvKolumny.Table = this.dsObiekty.Kolumny;
			// 
			// tpKluczeObce
			// 
			this.tpKluczeObce.Controls.Add(this.dgKluczeObce);
			this.tpKluczeObce.Location = new System.Drawing.Point(4, 22);
			this.tpKluczeObce.Name = "tpKluczeObce";
			this.tpKluczeObce.Size = new System.Drawing.Size(725, 182);
			this.tpKluczeObce.TabIndex = 3;
			this.tpKluczeObce.Text = "Klucze obce";
			// 
			// dgKluczeObce
			// 
			this.dgKluczeObce.DataMember = "";
			this.dgKluczeObce.DataSource = this.dvKluczeObce;
			this.dgKluczeObce.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgKluczeObce.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgKluczeObce.Name = "dgKluczeObce";
			this.dgKluczeObce.Size = new System.Drawing.Size(725, 182);
			this.dgKluczeObce.TabIndex = 0;
			// 
			// dvKluczeObce
			// 
			this.dvKluczeObce.AllowDelete = false;
			this.dvKluczeObce.AllowEdit = false;
			this.dvKluczeObce.AllowNew = false;
			this.dvKluczeObce.Table = this.dsObiekty.KluczeObce;
			// 
			// tpCheckConstr
			// 
			this.tpCheckConstr.Controls.Add(this.dgCheckConstr);
			this.tpCheckConstr.Location = new System.Drawing.Point(4, 22);
			this.tpCheckConstr.Name = "tpCheckConstr";
			this.tpCheckConstr.Size = new System.Drawing.Size(725, 182);
			this.tpCheckConstr.TabIndex = 1;
			this.tpCheckConstr.Text = "Check constr.";
			// 
			// dgCheckConstr
			// 
			this.dgCheckConstr.DataMember = "";
			this.dgCheckConstr.DataSource = this.dvCheckConstr;
			this.dgCheckConstr.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgCheckConstr.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgCheckConstr.Name = "dgCheckConstr";
			this.dgCheckConstr.Size = new System.Drawing.Size(725, 182);
			this.dgCheckConstr.TabIndex = 0;
			// 
			// dvCheckConstr
			// 
			this.dvCheckConstr.AllowDelete = false;
			this.dvCheckConstr.AllowEdit = false;
			this.dvCheckConstr.AllowNew = false;
			this.dvCheckConstr.Table = this.dsObiekty.CheckConstr;
			// 
			// tpIndeksy
			// 
			this.tpIndeksy.Controls.Add(this.dgIndeksy);
			this.tpIndeksy.Location = new System.Drawing.Point(4, 22);
			this.tpIndeksy.Name = "tpIndeksy";
			this.tpIndeksy.Size = new System.Drawing.Size(725, 182);
			this.tpIndeksy.TabIndex = 2;
			this.tpIndeksy.Text = "Indeksy";
			// 
			// dgIndeksy
			// 
			this.dgIndeksy.DataMember = "";
			this.dgIndeksy.DataSource = this.dvIndeksy;
			this.dgIndeksy.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgIndeksy.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgIndeksy.Name = "dgIndeksy";
			this.dgIndeksy.Size = new System.Drawing.Size(725, 182);
			this.dgIndeksy.TabIndex = 0;
			// 
			// dvIndeksy
			// 
			this.dvIndeksy.AllowDelete = false;
			this.dvIndeksy.AllowEdit = false;
			this.dvIndeksy.AllowNew = false;
			this.dvIndeksy.Table = this.dsObiekty.Indeksy;
			// 
			// tpDefaultConstr
			// 
			this.tpDefaultConstr.Controls.Add(this.dgDefaultConstr);
			this.tpDefaultConstr.Location = new System.Drawing.Point(4, 22);
			this.tpDefaultConstr.Name = "tpDefaultConstr";
			this.tpDefaultConstr.Size = new System.Drawing.Size(725, 182);
			this.tpDefaultConstr.TabIndex = 4;
			this.tpDefaultConstr.Text = "Default const.";
			// 
			// dgDefaultConstr
			// 
			this.dgDefaultConstr.DataMember = "";
			this.dgDefaultConstr.DataSource = this.dvDefaultConstr;
			this.dgDefaultConstr.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgDefaultConstr.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgDefaultConstr.Name = "dgDefaultConstr";
			this.dgDefaultConstr.Size = new System.Drawing.Size(725, 182);
			this.dgDefaultConstr.TabIndex = 0;
			// 
			// dvDefaultConstr
			// 
			this.dvDefaultConstr.AllowDelete = false;
			this.dvDefaultConstr.AllowEdit = false;
			this.dvDefaultConstr.AllowNew = false;
			this.dvDefaultConstr.Table = this.dsObiekty.DefaultConstr;
			// 
			// dgTabele
			// 
			this.dgTabele.DataMember = "";
			this.dgTabele.DataSource = this.dvTabele;
			this.dgTabele.Dock = System.Windows.Forms.DockStyle.Top;
			this.dgTabele.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgTabele.Name = "dgTabele";
			this.dgTabele.Size = new System.Drawing.Size(733, 225);
			this.dgTabele.TabIndex = 0;
			this.dgTabele.CurrentCellChanged += new System.EventHandler(this.dgTabele_CurrentCellChanged);
			// 
			// dvTabele
			// 
			this.dvTabele.AllowDelete = false;
			this.dvTabele.AllowEdit = false;
			this.dvTabele.AllowNew = false;
			this.dvTabele.Table = this.dsObiekty.Tabele;
			// 
			// btnZamknij
			// 
			this.btnZamknij.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnZamknij.Location = new System.Drawing.Point(674, 465);
			this.btnZamknij.Name = "btnZamknij";
			this.btnZamknij.TabIndex = 1;
			this.btnZamknij.Text = "Zamknij";
			this.btnZamknij.Click += new System.EventHandler(this.btnZamknij_Click);
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 225);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(733, 3);
			this.splitter1.TabIndex = 2;
			this.splitter1.TabStop = false;
			// 
			// FrmPodgladObiektow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(755, 496);
			this.Controls.Add(this.btnZamknij);
			this.Controls.Add(this.tcZakladki);
			this.Name = "FrmPodgladObiektow";
			this.Text = "FrmPodgladObiektow";
			this.tcZakladki.ResumeLayout(false);
			this.tpFunkcje.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgFunkcjePowiazania)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dvFunkcjePowiazania)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dsObiekty)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgFunkcje)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dvFunkcje)).EndInit();
			this.tpTriggery.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgTriggeryPowiazania)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dvTriggeryPowiazania)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgTriggery)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dvTriggery)).EndInit();
			this.tpWidoki.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgWidokiPowiazane)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dvWidokiPowiazania)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgWidoki)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dvWidoki)).EndInit();
			this.tpProcedury.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgProceduryPowiazane)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dvProceduryPowiazania)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgProcedury)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dvProcedury)).EndInit();
			this.tpTabele.ResumeLayout(false);
			this.tcTabeleZakladki.ResumeLayout(false);
			this.tpKolumny.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgKolumny)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dvKolumny)).EndInit();
			this.tpKluczeObce.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgKluczeObce)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dvKluczeObce)).EndInit();
			this.tpCheckConstr.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgCheckConstr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dvCheckConstr)).EndInit();
			this.tpIndeksy.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgIndeksy)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dvIndeksy)).EndInit();
			this.tpDefaultConstr.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgDefaultConstr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dvDefaultConstr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgTabele)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dvTabele)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Keeps the five table-detail views in step with the current Tabele row; Show also calls
		/// it directly to set the first filters.
		/// </summary>
		private void dgTabele_CurrentCellChanged(object sender, System.EventArgs e)
		{
			DataRowView drvCurr = null;
			DSObiekty.TabeleRow cTable = null;
			// Filters are cleared first, so an empty table list leaves the detail tabs unfiltered
			// rather than showing the previous table's rows.
			this.dvCheckConstr.RowFilter = "";
			this.dvIndeksy.RowFilter = "";
			this.dvKluczeObce.RowFilter = "";
			this.dvKolumny.RowFilter = "";
			this.dvDefaultConstr.RowFilter = "";
			// Count is checked before Current because a CurrencyManager throws when Current is
			// read on an empty list.
			if (dgTabele.BindingContext[dgTabele.DataSource].Count!=0)
				if (dgTabele.BindingContext[dgTabele.DataSource].Current != null) 
				{
					drvCurr = (DataRowView)dgTabele.BindingContext[dgTabele.DataSource].Current; 
					// The cast holds because dvTabele is bound to the Tabele table.
					cTable = (DSObiekty.TabeleRow)drvCurr.Row;
					// For a table whose ID_Tabeli is 7, each detail filter becomes "Tabeli_ID =
					// 7".
					this.dvCheckConstr.RowFilter = "Tabeli_ID = " + cTable.ID_Tabeli;
					this.dvIndeksy.RowFilter = "Tabeli_ID = " + cTable.ID_Tabeli;
					this.dvKluczeObce.RowFilter = "Tabeli_ID = " + cTable.ID_Tabeli;
					this.dvKolumny.RowFilter = "Tabeli_ID = " + cTable.ID_Tabeli;
					this.dvDefaultConstr.RowFilter = "Tabeli_ID = " + cTable.ID_Tabeli;
				}
		}


		/// <summary>
		/// Hides the parameterless Form.Show. The incoming rows are merged into the form's own
		/// dataset instead of binding to the caller's.
		/// </summary>
		public void Show(DSObiekty outer_dsObiekty)
		{
			// Clearing before Merge replaces the previous contents, so repeated calls do not pile
			// up or merge into old rows.
			this.dsObiekty.Clear();
			this.dsObiekty.Merge(outer_dsObiekty);
			// The handlers ignore sender and e, so passing nulls is enough to set every dependent
			// filter for whichever rows are current after the merge.
			this.dgTabele_CurrentCellChanged(null, null);
			this.dgFunkcje_CurrentCellChanged(null, null);
			this.dgProcedury_CurrentCellChanged(null, null);
			this.dgTriggery_CurrentCellChanged(null, null);
			this.dgWidoki_CurrentCellChanged(null, null);
			// Shown last so the grids first appear already filtered.
			this.Show();
		}

		private void btnZamknij_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void tpTriggery_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Limits the lower Powiazania grid to rows whose Nazwa equals the selected function's
		/// name. Matching is by name, not by an ID.
		/// </summary>
		private void dgFunkcje_CurrentCellChanged(object sender, System.EventArgs e)
		{
			DataRowView drvCurr = null;
			DSObiekty.ObiektyRow cObject = null;
			this.dvFunkcjePowiazania.RowFilter = "";
			if (dgFunkcje.BindingContext[dgFunkcje.DataSource].Count!=0)
				if (dgFunkcje.BindingContext[dgFunkcje.DataSource].Current != null) 
				{
					drvCurr = (DataRowView)dgFunkcje.BindingContext[dgFunkcje.DataSource].Current; 
					cObject = (DSObiekty.ObiektyRow)drvCurr.Row;
					// Single quotes are doubled for the filter syntax; the name a'b becomes the
					// filter Nazwa = 'a''b'.
					this.dvFunkcjePowiazania.RowFilter = "Nazwa = '" + cObject.Nazwa.Replace("'", "''") + "'";
				}
		}

		/// <summary>
		/// Same pattern as the function tab, driving dvProceduryPowiazania from the selected
		/// procedure.
		/// </summary>
		private void dgProcedury_CurrentCellChanged(object sender, System.EventArgs e)
		{
			DataRowView drvCurr = null;
			DSObiekty.ObiektyRow cObject = null;
			this.dvProceduryPowiazania.RowFilter = "";
			if (dgProcedury.BindingContext[dgProcedury.DataSource].Count!=0)
				if (dgProcedury.BindingContext[dgProcedury.DataSource].Current != null) 
				{
					drvCurr = (DataRowView)dgProcedury.BindingContext[dgProcedury.DataSource].Current; 
					cObject = (DSObiekty.ObiektyRow)drvCurr.Row;
					this.dvProceduryPowiazania.RowFilter = "Nazwa = '" + cObject.Nazwa.Replace("'", "''") + "'";
				}
		}

		/// <summary>
		/// Same pattern, driving dvTriggeryPowiazania from the selected trigger.
		/// </summary>
		private void dgTriggery_CurrentCellChanged(object sender, System.EventArgs e)
		{
			DataRowView drvCurr = null;
			DSObiekty.ObiektyRow cObject = null;
			this.dvTriggeryPowiazania.RowFilter = "";
			if (dgTriggery.BindingContext[dgTriggery.DataSource].Count!=0)
				if (dgTriggery.BindingContext[dgTriggery.DataSource].Current != null) 
				{
					drvCurr = (DataRowView)dgTriggery.BindingContext[dgTriggery.DataSource].Current; 
					cObject = (DSObiekty.ObiektyRow)drvCurr.Row;
					this.dvTriggeryPowiazania.RowFilter = "Nazwa = '" + cObject.Nazwa.Replace("'", "''") + "'";
				}
		}

		/// <summary>
		/// Same pattern, driving dvWidokiPowiazania from the selected view.
		/// </summary>
		private void dgWidoki_CurrentCellChanged(object sender, System.EventArgs e)
		{
			DataRowView drvCurr = null;
			DSObiekty.ObiektyRow cObject = null;
			this.dvWidokiPowiazania.RowFilter = "";
			if (dgWidoki.BindingContext[dgWidoki.DataSource].Count!=0)
				if (dgWidoki.BindingContext[dgWidoki.DataSource].Current != null) 
				{
					drvCurr = (DataRowView)dgWidoki.BindingContext[dgWidoki.DataSource].Current; 
					cObject = (DSObiekty.ObiektyRow)drvCurr.Row;
					// Without the quote doubling, a view name containing an apostrophe would make
					// the RowFilter expression invalid.
					this.dvWidokiPowiazania.RowFilter = "Nazwa = '" + cObject.Nazwa.Replace("'", "''") + "'";
				}
		}


	}
}
