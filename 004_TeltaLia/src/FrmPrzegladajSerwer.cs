/*
 * Two dialogs that together pick database files on the SQL Server machine for attaching.
 * FrmPrzegladajSerwer shows the server's drives and folders as a tree, filled from
 * xp_availablemedia on load and from xp_dirtree one level at a time as nodes are expanded, with
 * placeholder children marking folders not yet read. FrmAttachDB keeps a table of chosen files,
 * showing one reused browse dialog per Dodaj click and adding the returned path unless it is too
 * long, a folder or a duplicate. Callers set an open SqlConnection before showing, then read
 * Count, the indexer and NazwaBazy after OK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO;

namespace TeltaLia
{
	public class FrmPrzegladajSerwer : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TreeView trvKatalogi;
		private System.Windows.Forms.Label lPlik;
		private System.Windows.Forms.TextBox tbPlik;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnAnuluj;
		private System.Windows.Forms.ImageList ilObrazki;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Set once the drive list has been read, so the query runs at most once per instance; it
		/// stays false while no connection is set, letting a later load retry.
		/// </summary>
		protected bool m_bOdczytano = false;
		/// <summary>
		/// Borrowed from the caller and never opened, closed or disposed here; ExecuteReader needs
		/// it to be open already.
		/// </summary>
		protected SqlConnection m_cnSerwer = null;
		/// <summary>
		/// Preset path from the Sciezka setter; it is shown on load and overrides the next
		/// selection once.
		/// </summary>
		protected string m_strSciezka = "";

		public FrmPrzegladajSerwer()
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
		private void InitializeComponent() 
		{
			this.components = new System.ComponentModel.Container ();
			this.trvKatalogi = new System.Windows.Forms.TreeView ();
			this.ilObrazki = new System.Windows.Forms.ImageList (this.components);
			this.lPlik = new System.Windows.Forms.Label ();
			this.tbPlik = new System.Windows.Forms.TextBox ();
			this.btnOK = new System.Windows.Forms.Button ();
			this.btnAnuluj = new System.Windows.Forms.Button ();
			this.SuspendLayout ();
			// 
			// trvKatalogi
			// 
			this.trvKatalogi.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.trvKatalogi.ImageIndex = 0;
			this.trvKatalogi.ImageList = this.ilObrazki;
			this.trvKatalogi.Location = new System.Drawing.Point (8, 8);
			this.trvKatalogi.Name = "trvKatalogi";
			this.trvKatalogi.SelectedImageIndex = 1;
			this.trvKatalogi.Size = new System.Drawing.Size (480, 360);
			this.trvKatalogi.TabIndex = 0;
			this.trvKatalogi.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler (this.trvKatalogi_BeforeExpand);
			this.trvKatalogi.AfterSelect += new System.Windows.Forms.TreeViewEventHandler (this.trvKatalogi_AfterSelect);
			// 
			// ilObrazki
			// 
			// Obrazki katalogu zamkniętego, otwartego i pliku: puste obrazki zastępcze.
			this.ilObrazki.Images.Add (new System.Drawing.Bitmap (16, 16));
			this.ilObrazki.Images.Add (new System.Drawing.Bitmap (16, 16));
			this.ilObrazki.Images.Add (new System.Drawing.Bitmap (16, 16));
			this.ilObrazki.TransparentColor = System.Drawing.Color.Transparent;
			this.ilObrazki.Images.SetKeyName (0, "CLSDFOLD.ICO");
			this.ilObrazki.Images.SetKeyName (1, "OPENFOLD.ICO");
			this.ilObrazki.Images.SetKeyName (2, "NOTE11.ICO");
			// 
			// lPlik
			// 
			this.lPlik.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lPlik.Location = new System.Drawing.Point (8, 380);
			this.lPlik.Name = "lPlik";
			this.lPlik.Size = new System.Drawing.Size (144, 12);
			this.lPlik.TabIndex = 1;
			this.lPlik.Text = "Wybierz plik:";
			this.lPlik.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbPlik
			// 
			this.tbPlik.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbPlik.Location = new System.Drawing.Point (144, 376);
			this.tbPlik.Name = "tbPlik";
			this.tbPlik.Size = new System.Drawing.Size (344, 20);
			this.tbPlik.TabIndex = 2;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point (336, 408);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size (75, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "&OK";
			// 
			// btnAnuluj
			// 
			this.btnAnuluj.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnAnuluj.Location = new System.Drawing.Point (416, 408);
			this.btnAnuluj.Name = "btnAnuluj";
			this.btnAnuluj.Size = new System.Drawing.Size (75, 23);
			this.btnAnuluj.TabIndex = 4;
			this.btnAnuluj.Text = "&Anuluj";
			// 
			// FrmPrzegladajSerwer
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size (5, 13);
			this.CancelButton = this.btnAnuluj;
			this.ClientSize = new System.Drawing.Size (496, 438);
			this.Controls.Add (this.btnAnuluj);
			this.Controls.Add (this.btnOK);
			this.Controls.Add (this.tbPlik);
			this.Controls.Add (this.lPlik);
			this.Controls.Add (this.trvKatalogi);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "FrmPrzegladajSerwer";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FrmPrzegladajSerwer";
			this.Load += new System.EventHandler (this.FrmPrzegladajSerwer_Load);
			this.ResumeLayout (false);
			this.PerformLayout ();
		}
		#endregion

		/// <summary>
		/// Each directory node starts with one placeholder child so it shows an expand sign; the
		/// first expansion swaps it for the real listing, and later expansions find real children
		/// and skip the query.
		/// </summary>
		private void trvKatalogi_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			// rozszerzanie pojedynczego węzła
			SqlCommand cmd = null;
			SqlDataReader dr = null;
			System.Windows.Forms.TreeNode treNode = null;
			string strNazwa = "";
			ArrayList listaPlikow = null;
			string strSciezka = "";

			Cursor tmpCrsr = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				// Cleared even without a connection or with an empty folder, so such a node ends
				// up with no children and is never queried again.
				if (e.Node.Nodes.Count == 1 && IsEmptyNode (e.Node.Nodes [0]))
				{
					e.Node.Nodes.Clear ();
					// sprawdź czy mamy połączenie z serwerem
					if (m_cnSerwer != null)
					{
						// Directory tags end with a backslash, so appending a name gives the child
						// path: tag C:\Data\ plus Logs gives C:\Data\Logs\.
						strSciezka = (string) e.Node.Tag;
						// tworzymy listę na pliki
						listaPlikow = new ArrayList ();
						// wykonaj polecenie zwracające listę podkatalogów i plików dla bieżącej ścieżki
						cmd = new SqlCommand ("EXECUTE master.dbo.xp_dirtree @sciezka, 1, 1");
						cmd.Parameters.AddWithValue ("@sciezka", (string) e.Node.Tag);
						cmd.Connection = m_cnSerwer;
						dr = cmd.ExecuteReader ();
						// zwróć rekordy 
						while (dr.Read ())
						{
							strNazwa = dr.GetString (0);
							if (dr.GetInt32 (2) == 0)	// 1 to plik, 0 katalog
							{
								treNode = new TreeNode (strNazwa);
								// Folders are added as they arrive and files are held back in
								// listaPlikow, so all folders come before all files under a node.
								treNode.Tag = strSciezka  + strNazwa + "\\";	// doklej ścieżkę do bieżącej ścieżki
								// jeśli jest to katalog (głębokość 0)
								if (dr.GetInt32 (2) == 0)
									treNode.Nodes.Add (GetEmptyNode ());
								// dodaj do drzewa
								e.Node.Nodes.Add (treNode);
							}
							else
								listaPlikow.Add (strNazwa);
						}
						// dodaj pliki
						for (int i = 0; i < listaPlikow.Count; i++)
						{
							strNazwa = (string) listaPlikow [i];
							treNode = new TreeNode (strNazwa);
							// File tags get no trailing backslash; FrmAttachDB relies on this to
							// tell a file from a folder.
							treNode.Tag = strSciezka  + strNazwa;	// doklej ścieżkę do bieżącej ścieżki
							// Files use image 2; directories keep the tree's defaults of 0 and 1.
							treNode.ImageIndex = 2;
							treNode.SelectedImageIndex = 2;
							e.Node.Nodes.Add (treNode);
						}
					}
				}
			}
			finally
			{
				// przywróć kursor
				Cursor.Current = tmpCrsr;
				// zamknij czytanie danych
				if (dr != null)
					dr.Close ();
			}
		}

		private void trvKatalogi_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// The text box shows the selected node's full tag, or the preset path if one is still
			// pending.
			tbPlik.Text = (string) e.Node.Tag;
			if (m_strSciezka != "")
			{
				// Consumed after one use, so only the first selection after a preset keeps the
				// preset text and later selections show their own path.
				tbPlik.Text = m_strSciezka;
				m_strSciezka = "";
			}
		}

		private void FrmPrzegladajSerwer_Load(object sender, System.EventArgs e)
		{
			SqlCommand cmd = null;
			SqlDataReader dr = null;
			System.Windows.Forms.TreeNode treNode = null;
			string strNazwa = "";

			Cursor tmpCrsr = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				if (! m_bOdczytano)
				{
					// sprawdź czy mamy połączenie z serwerem
					if (m_cnSerwer != null)
					{
						// wyczyść poprzednią zawartość
						trvKatalogi.Nodes.Clear ();
						// wykonaj polecenie zwracające listę dostępnych nośników na serwerze
						cmd = new SqlCommand ("EXECUTE master.dbo.xp_availablemedia 2");
						cmd.Connection = m_cnSerwer;
						dr = cmd.ExecuteReader ();
						// zwróć rekordy
						while (dr.Read ())
						{
							strNazwa = dr.GetString (0);
							treNode = new TreeNode (strNazwa);
							treNode.Tag = strNazwa;
							// Each drive gets a placeholder so it can be expanded; its tag is the
							// name exactly as returned and is the base for all paths below it.
							treNode.Nodes.Add (GetEmptyNode ());
							trvKatalogi.Nodes.Add (treNode);
						}
						// oznacz tak, że odczytano dane
						m_bOdczytano = true;
					}
				}
				// Runs on every load, even when the tree was already filled, so the box always
				// starts with the preset path.
				tbPlik.Text = m_strSciezka;
			}
			finally
			{
				// przywróć kursor
				Cursor.Current = tmpCrsr;
				// zamknij czytanie danych
				if (dr != null)
					dr.Close ();
			}
		}

		protected System.Windows.Forms.TreeNode GetEmptyNode ()
		{
			System.Windows.Forms.TreeNode	treNode = null;

			treNode = new System.Windows.Forms.TreeNode ();
			// The ##SPECIAL tag is the only mark IsEmptyNode looks for, so a real node must never
			// carry it.
			treNode.Tag = "##SPECIAL";

			return treNode;
		}

		protected bool IsEmptyNode (System.Windows.Forms.TreeNode tnNode)
		{
			return (	(tnNode != null)
						&&	(tnNode.Tag != null)
						&&	(tnNode.Tag is string)
						&&	(((string) tnNode.Tag) == "##SPECIAL")
			);
		}

		#region Properties
		public SqlConnection Connection
		{
			set { this.m_cnSerwer = value; }
		}
		public string Naglowek
		{
			set { this.Text = value; }
		}
		public string Prompt
		{
			set { this.lPlik.Text = value; }
		}
		public string Sciezka
		{
			set { this.m_strSciezka = value; }
			// Returns whatever the text box holds, selected or typed, which can be a folder path
			// ending in a backslash or empty.
			get { return this.tbPlik.Text; }
		}
		#endregion
	}







	public class FrmAttachDB : System.Windows.Forms.Form
	{
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private DSAttachPliki dsPliki;
		private System.Data.DataView dvPliki;

		protected string m_strDomyslnaNazwaBazy = "";
		/// <summary>
		/// Created on the first Dodaj click and kept, so the browse tree keeps its expanded state
		/// between clicks.
		/// </summary>
		protected FrmPrzegladajSerwer m_frmPrzegladaj = null;
		protected SqlConnection m_cnSerwer = null;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox tbNazwaBazy;
		private System.Windows.Forms.CheckBox chkNazwaBazy;
		private System.Windows.Forms.Button btnAnuluj;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.GroupBox gbParametry;
		private System.Windows.Forms.DataGrid dgPliki;
		private System.Windows.Forms.Button btnUsun;
		private System.Windows.Forms.Button btnDodaj;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmAttachDB()
		{
			InitializeComponent();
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
				// the browse form kept for reuse by btnDodaj_Click
				if (m_frmPrzegladaj != null)
					m_frmPrzegladaj.Dispose ();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.dvPliki = new System.Data.DataView();
			this.dsPliki = new TeltaLia.DSAttachPliki();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tbNazwaBazy = new System.Windows.Forms.TextBox();
			this.chkNazwaBazy = new System.Windows.Forms.CheckBox();
			this.btnAnuluj = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.gbParametry = new System.Windows.Forms.GroupBox();
			this.dgPliki = new System.Windows.Forms.DataGrid();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.btnUsun = new System.Windows.Forms.Button();
			this.btnDodaj = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dvPliki)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dsPliki)).BeginInit();
			this.panel1.SuspendLayout();
			this.gbParametry.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgPliki)).BeginInit();
			this.SuspendLayout();
			// 
			// dvPliki
			// 
			this.dvPliki.AllowDelete = false;
			this.dvPliki.AllowNew = false;
			this.dvPliki.Table = this.dsPliki.Pliki;
			// 
			// dsPliki
			// 
			this.dsPliki.DataSetName = "DSAttachPliki";
			this.dsPliki.Locale = new System.Globalization.CultureInfo("");
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "Data files|*.mdf|Log files|*.ldf|All files|*.*";
			this.openFileDialog.Multiselect = true;
			this.openFileDialog.RestoreDirectory = true;
			this.openFileDialog.Title = "Wybierz pliki bazy:";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.tbNazwaBazy);
			this.panel1.Controls.Add(this.chkNazwaBazy);
			this.panel1.Controls.Add(this.btnAnuluj);
			this.panel1.Controls.Add(this.btnOK);
			this.panel1.Controls.Add(this.gbParametry);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(448, 352);
			this.panel1.TabIndex = 0;
			// 
			// tbNazwaBazy
			// 
			this.tbNazwaBazy.Enabled = false;
			this.tbNazwaBazy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.tbNazwaBazy.Location = new System.Drawing.Point(192, 8);
			this.tbNazwaBazy.Name = "tbNazwaBazy";
			this.tbNazwaBazy.Size = new System.Drawing.Size(245, 20);
			this.tbNazwaBazy.TabIndex = 1;
			this.tbNazwaBazy.Text = "";
			// 
			// chkNazwaBazy
			// 
			this.chkNazwaBazy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.chkNazwaBazy.Location = new System.Drawing.Point(8, 9);
			this.chkNazwaBazy.Name = "chkNazwaBazy";
			this.chkNazwaBazy.Size = new System.Drawing.Size(184, 18);
			this.chkNazwaBazy.TabIndex = 0;
			this.chkNazwaBazy.Text = "Zmień nazwę dołączanej bazy:";
			this.chkNazwaBazy.CheckedChanged += new System.EventHandler(this.chkNazwaBazy_CheckedChanged);
			// 
			// btnAnuluj
			// 
			this.btnAnuluj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnAnuluj.Location = new System.Drawing.Point(365, 319);
			this.btnAnuluj.Name = "btnAnuluj";
			this.btnAnuluj.TabIndex = 4;
			this.btnAnuluj.Text = "&Anuluj";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(285, 319);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			// 
			// gbParametry
			// 
			this.gbParametry.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gbParametry.Controls.Add(this.dgPliki);
			this.gbParametry.Controls.Add(this.btnUsun);
			this.gbParametry.Controls.Add(this.btnDodaj);
			this.gbParametry.Location = new System.Drawing.Point(8, 40);
			this.gbParametry.Name = "gbParametry";
			this.gbParametry.Size = new System.Drawing.Size(430, 271);
			this.gbParametry.TabIndex = 2;
			this.gbParametry.TabStop = false;
			this.gbParametry.Text = "Wskaż pliki do przyłączenia:";
			// 
			// dgPliki
			// 
			this.dgPliki.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dgPliki.CaptionText = "Wybrane pliki:";
			this.dgPliki.DataMember = "";
			this.dgPliki.DataSource = this.dvPliki;
			this.dgPliki.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgPliki.Location = new System.Drawing.Point(16, 24);
			this.dgPliki.Name = "dgPliki";
			this.dgPliki.RowHeaderWidth = 20;
			this.dgPliki.Size = new System.Drawing.Size(398, 199);
			this.dgPliki.TabIndex = 0;
			this.dgPliki.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																								this.dataGridTableStyle1});
			// 
			// dataGridTableStyle1
			// 
			this.dataGridTableStyle1.DataGrid = this.dgPliki;
			this.dataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																												   this.dataGridTextBoxColumn2,
																												   this.dataGridTextBoxColumn1});
			this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle1.MappingName = "Pliki";
			this.dataGridTableStyle1.RowHeaderWidth = 20;
			// 
			// dataGridTextBoxColumn2
			// 
			this.dataGridTextBoxColumn2.Format = "";
			this.dataGridTextBoxColumn2.FormatInfo = null;
			this.dataGridTextBoxColumn2.HeaderText = "Nazwa";
			this.dataGridTextBoxColumn2.MappingName = "Nazwa";
			this.dataGridTextBoxColumn2.ReadOnly = true;
			this.dataGridTextBoxColumn2.Width = 96;
			// 
			// dataGridTextBoxColumn1
			// 
			this.dataGridTextBoxColumn1.Format = "";
			this.dataGridTextBoxColumn1.FormatInfo = null;
			this.dataGridTextBoxColumn1.HeaderText = "Ścieżka";
			this.dataGridTextBoxColumn1.MappingName = "Sciezka";
			this.dataGridTextBoxColumn1.Width = 240;
			// 
			// btnUsun
			// 
			this.btnUsun.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnUsun.Location = new System.Drawing.Point(339, 234);
			this.btnUsun.Name = "btnUsun";
			this.btnUsun.TabIndex = 2;
			this.btnUsun.Text = "&Usuń";
			this.btnUsun.Click += new System.EventHandler(this.btnUsun_Click);
			// 
			// btnDodaj
			// 
			this.btnDodaj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDodaj.Location = new System.Drawing.Point(259, 234);
			this.btnDodaj.Name = "btnDodaj";
			this.btnDodaj.TabIndex = 1;
			this.btnDodaj.Text = "&Dodaj";
			this.btnDodaj.Click += new System.EventHandler(this.btnDodaj_Click);
			// 
			// FrmAttachDB
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnAnuluj;
			this.ClientSize = new System.Drawing.Size(448, 352);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "FrmAttachDB";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Przyłącz bazę";
			this.Load += new System.EventHandler(this.FrmAttachDB_Load);
			((System.ComponentModel.ISupportInitialize)(this.dvPliki)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dsPliki)).EndInit();
			this.panel1.ResumeLayout(false);
			this.gbParametry.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgPliki)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Button Handlers
		private void btnDodaj_Click(object sender, System.EventArgs e)
		{
			System.IO.FileInfo				fiNowy = null;
			bool							bIstnieje = false;
			DSAttachPliki.PlikiRow			rwNowyPlik = null;

			if (m_frmPrzegladaj == null)
			{
				// Stwórz formularz do przeglądania plików i ew. zewnętrznych serwerów plików
				m_frmPrzegladaj = new FrmPrzegladajSerwer ();
				m_frmPrzegladaj.Connection = m_cnSerwer;
				// Settings are copied only when the browse form is created, so a Connection set
				// after the first Dodaj click never reaches it.
				m_frmPrzegladaj.Prompt = AlleVan.VELMEFENStrings.GetString (1919);
				m_frmPrzegladaj.Naglowek = this.Text;
			}
			// pokaż formularz przeglądania plików (jeśli kliknęło się OK)
			if (m_frmPrzegladaj.ShowDialog () == DialogResult.OK)
			{
				// jeśli długość ścieżki przekracza maksymalną dozwoloną długość
				if (m_frmPrzegladaj.Sciezka.Length > 260)
				{
					// Paths longer than 260 characters are refused with a message and nothing is
					// added.
					System.Windows.Forms.MessageBox.Show (AlleVan.VELMEFENStrings.GetString (1010), AlleVan.VELMEFENStrings.GetString (1011), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
				}
				// jeśli długość jest w normie, kontynuuj
				// (an empty box, or a folder, whose path ends with a backslash, names no file)
				else if (m_frmPrzegladaj.Sciezka.Trim () != "" && ! m_frmPrzegladaj.Sciezka.EndsWith ("\\"))
				{
					// FileInfo is used only for Name: C:\Data\a.mdf gives a.mdf for the Nazwa
					// column.
					fiNowy = new FileInfo (m_frmPrzegladaj.Sciezka);
					bIstnieje = false;
					// sprawdź czy plik nie jest już dodany do listy
					for (int i = 0; i < dsPliki.Pliki.Count; i++)
						// jeśli nazwy są te same
						if (dsPliki.Pliki [i].Sciezka.Trim ().ToUpper () == m_frmPrzegladaj.Sciezka.Trim ().ToUpper ())
						{
							bIstnieje = true;
							break;
						}
					// jeśli plik nie jest dodany, doklej go
					if (! bIstnieje)
					{
						rwNowyPlik = dsPliki.Pliki.NewPlikiRow ();
						rwNowyPlik.Sciezka = m_frmPrzegladaj.Sciezka;
						rwNowyPlik.Nazwa = fiNowy.Name;
						dsPliki.Pliki.AddPlikiRow (rwNowyPlik);
					}
				}
			}
			// dostosuj dostępność przycisków
			Przyciski ();
		}

		/// <summary>
		/// Removes the grid's current row; the view forbids deleting in the grid itself, so this
		/// button is the only way rows leave.
		/// </summary>
		private void btnUsun_Click(object sender, System.EventArgs e)
		{
			System.Data.DataRowView	drvBiezacy = null;

			// jeśli jest zaznaczony bieżący rekord
			if (dgPliki.BindingContext [dgPliki.DataSource, dgPliki.DataMember].Count != 0
				&& dgPliki.BindingContext [dgPliki.DataSource, dgPliki.DataMember].Current != null)
			{
				// pobierz jako DataRowView
				drvBiezacy = (System.Data.DataRowView) dgPliki.BindingContext [dgPliki.DataSource, dgPliki.DataMember].Current;
				// usuń bieżący
				dsPliki.Pliki.RemovePlikiRow ((TeltaLia.DSAttachPliki.PlikiRow) drvBiezacy.Row);
			}
			// dostosuj dostępność przycisków
			Przyciski ();
		}
		#endregion

		#region Properties
		public int Count
		{
			get { return dsPliki.Pliki.Count; }
		}

		public SqlConnection Connection
		{
			set { this.m_cnSerwer = value; }
		}

		/// <summary>
		/// Returns full paths in table order; an index at or above Count throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public string this[int iIndex]
		{
			get {	if (iIndex >= dsPliki.Pliki.Count)
						throw new ArgumentOutOfRangeException ("iIndex", iIndex, "File index out of range.");
					return dsPliki.Pliki [iIndex].Sciezka;
				}
		}
		#endregion

		#region Local functions
		/// <summary>
		/// OK and Usuń need at least one file; Dodaj turns off at 16 files, so the 16th add
		/// disables it until a row is removed.
		/// </summary>
		protected void Przyciski ()
		{
			btnOK.Enabled = dsPliki.Pliki.Count > 0;
			btnDodaj.Enabled = (dsPliki.Pliki.Count < 16);
			btnUsun.Enabled = dsPliki.Pliki.Count > 0;
		}
		#endregion

		#region Form handlers
		private void FrmAttachDB_Load(object sender, System.EventArgs e)
		{
			// Buttons are set first so OK is disabled while the list is empty; UstawNapisy then
			// replaces the designer captions with strings from the table.
			Przyciski ();
			UstawNapisy ();
		}

		private void chkNazwaBazy_CheckedChanged(object sender, System.EventArgs e)
		{
			tbNazwaBazy.Enabled = chkNazwaBazy.Checked;
		}
		#endregion


		#region Properties
		/// <summary>
		/// Fills the box only when empty, then ticks the box when its text differs from the default
		/// ignoring case and outer spaces: default Sales with box text "sales " leaves it unticked.
		/// </summary>
		public string DomyslnaNazwaBazy
		{
			set { m_strDomyslnaNazwaBazy = value;
					if (tbNazwaBazy.Text == "")
						tbNazwaBazy.Text = m_strDomyslnaNazwaBazy;
					chkNazwaBazy.Checked = tbNazwaBazy.Text.ToUpper ().Trim () != m_strDomyslnaNazwaBazy.ToUpper ().Trim ();
				}
		}
		public string NazwaBazy
		{
			// The box text is used only when ticked and non-empty; otherwise the default is
			// returned.
			get { if (chkNazwaBazy.Checked && tbNazwaBazy.Text != "")
						return tbNazwaBazy.Text;
					else
						return m_strDomyslnaNazwaBazy;
				}
			set { tbNazwaBazy.Text = value;
					// Ticking the checkbox also enables the box through
					// chkNazwaBazy_CheckedChanged.
					chkNazwaBazy.Checked = value.ToUpper ().Trim () != m_strDomyslnaNazwaBazy.ToUpper ().Trim ();
				}
		}
		#endregion
		#region utilities
		protected void UstawNapisy ()
		{
			chkNazwaBazy.Text = AlleVan.VELMEFENStrings.GetString (1000);
			btnAnuluj.Text = AlleVan.VELMEFENStrings.GetString (1001);
			btnOK.Text = AlleVan.VELMEFENStrings.GetString (1002);
			gbParametry.Text = AlleVan.VELMEFENStrings.GetString (1003);
			btnUsun.Text = AlleVan.VELMEFENStrings.GetString (1004);
			btnDodaj.Text = AlleVan.VELMEFENStrings.GetString (1005);
			this.Text = AlleVan.VELMEFENStrings.GetString (1006);
			dgPliki.CaptionText = AlleVan.VELMEFENStrings.GetString (1007);
			dataGridTextBoxColumn2.HeaderText = AlleVan.VELMEFENStrings.GetString (1008);
			dataGridTextBoxColumn1.HeaderText = AlleVan.VELMEFENStrings.GetString (1009);
		}
		#endregion
	}
}
