/*
 * Dialog that gathers the settings for creating a database: a folder for its files, its name and
 * its collation. The name and the collation each fall back to a default unless their checkbox is
 * ticked, and ticking a box enables its input. The caller sets Connection, Sciezka and
 * DomyslnaNazwaBazy before showing the dialog, then reads Sciezka, NazwaBazy and Collation. The
 * folder can also be picked through a server-browsing dialog that uses the given connection.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace TeltaLia
{
    public class FrmUtworzBaze : System.Windows.Forms.Form
    {
	private System.Windows.Forms.Button btnOk;
	private System.Windows.Forms.Button btnAnuluj;
	private System.Windows.Forms.TextBox tbKatalog;
	private System.Windows.Forms.GroupBox gbKatalog;
	private System.Windows.Forms.GroupBox gbNazwaBazy;
	private System.Windows.Forms.TextBox tbNazwaBazy;
	private System.Windows.Forms.GroupBox groupBox3;
	private System.Windows.Forms.CheckBox chbCollation;
	private System.Windows.Forms.ComboBox cbCollation;
	private System.Windows.Forms.CheckBox chbNazwaBazy;

	protected string m_strDomyslnaNazwaBazy = "";
	protected FrmPrzegladajSerwer m_frmPrzegladaj = null;
	protected SqlConnection m_cnSerwer = null;
	private System.Windows.Forms.Button btnKatalog;
	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.Container components = null;
	#region constructors
	public FrmUtworzBaze()
	{
	    InitializeComponent();
	    ShowInTaskbar = false;
	}
	#endregion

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
	private void InitializeComponent() {
	    this.btnOk = new System.Windows.Forms.Button();
	    this.btnAnuluj = new System.Windows.Forms.Button();
	    this.tbKatalog = new System.Windows.Forms.TextBox();
	    this.gbKatalog = new System.Windows.Forms.GroupBox();
	    this.btnKatalog = new System.Windows.Forms.Button();
	    this.gbNazwaBazy = new System.Windows.Forms.GroupBox();
	    this.tbNazwaBazy = new System.Windows.Forms.TextBox();
	    this.chbNazwaBazy = new System.Windows.Forms.CheckBox();
	    this.groupBox3 = new System.Windows.Forms.GroupBox();
	    this.cbCollation = new System.Windows.Forms.ComboBox();
	    this.chbCollation = new System.Windows.Forms.CheckBox();
	    this.gbKatalog.SuspendLayout();
	    this.gbNazwaBazy.SuspendLayout();
	    this.groupBox3.SuspendLayout();
	    this.SuspendLayout();
	    // 
	    // btnOk
	    // 
	    this.btnOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
	    this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
	    this.btnOk.Location = new System.Drawing.Point(264, 179);
	    this.btnOk.Name = "btnOk";
	    this.btnOk.TabIndex = 3;
	    this.btnOk.Text = "&OK";
	    // 
	    // btnAnuluj
	    // 
	    this.btnAnuluj.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
	    this.btnAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
	    this.btnAnuluj.Location = new System.Drawing.Point(343, 179);
	    this.btnAnuluj.Name = "btnAnuluj";
	    this.btnAnuluj.TabIndex = 4;
	    this.btnAnuluj.Text = "&Anuluj";
	    // 
	    // tbKatalog
	    // 
	    this.tbKatalog.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
		| System.Windows.Forms.AnchorStyles.Right));
	    this.tbKatalog.Location = new System.Drawing.Point(13, 24);
	    this.tbKatalog.Name = "tbKatalog";
	    this.tbKatalog.Size = new System.Drawing.Size(360, 20);
	    this.tbKatalog.TabIndex = 0;
	    this.tbKatalog.Text = "";
	    // 
	    // gbKatalog
	    // 
	    this.gbKatalog.Controls.Add(this.btnKatalog);
	    this.gbKatalog.Controls.Add(this.tbKatalog);
	    this.gbKatalog.Location = new System.Drawing.Point(8, 8);
	    this.gbKatalog.Name = "gbKatalog";
	    this.gbKatalog.Size = new System.Drawing.Size(408, 64);
	    this.gbKatalog.TabIndex = 0;
	    this.gbKatalog.TabStop = false;
	    this.gbKatalog.Text = "Katalog dla plików bazy danych:";
	    // 
	    // btnKatalog
	    // 
	    this.btnKatalog.Location = new System.Drawing.Point(372, 24);
	    this.btnKatalog.Name = "btnKatalog";
	    this.btnKatalog.Size = new System.Drawing.Size(24, 20);
	    this.btnKatalog.TabIndex = 1;
	    this.btnKatalog.Text = "...";
	    this.btnKatalog.Click += new System.EventHandler(this.btnKatalog_Click);
	    // 
	    // gbNazwaBazy
	    // 
	    this.gbNazwaBazy.Controls.Add(this.tbNazwaBazy);
	    this.gbNazwaBazy.Controls.Add(this.chbNazwaBazy);
	    this.gbNazwaBazy.Location = new System.Drawing.Point(8, 80);
	    this.gbNazwaBazy.Name = "gbNazwaBazy";
	    this.gbNazwaBazy.Size = new System.Drawing.Size(200, 88);
	    this.gbNazwaBazy.TabIndex = 1;
	    this.gbNazwaBazy.TabStop = false;
	    this.gbNazwaBazy.Text = "Nazwa bazy:";
	    // 
	    // tbNazwaBazy
	    // 
	    this.tbNazwaBazy.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
		| System.Windows.Forms.AnchorStyles.Right));
	    this.tbNazwaBazy.Enabled = false;
	    this.tbNazwaBazy.Location = new System.Drawing.Point(16, 48);
	    this.tbNazwaBazy.Name = "tbNazwaBazy";
	    this.tbNazwaBazy.Size = new System.Drawing.Size(168, 20);
	    this.tbNazwaBazy.TabIndex = 1;
	    this.tbNazwaBazy.Text = "";
	    // 
	    // chbNazwaBazy
	    // 
	    this.chbNazwaBazy.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
		| System.Windows.Forms.AnchorStyles.Right));
	    this.chbNazwaBazy.Location = new System.Drawing.Point(16, 16);
	    this.chbNazwaBazy.Name = "chbNazwaBazy";
	    this.chbNazwaBazy.Size = new System.Drawing.Size(168, 24);
	    this.chbNazwaBazy.TabIndex = 0;
	    this.chbNazwaBazy.Text = "Zmień domyślną nazwę";
	    this.chbNazwaBazy.CheckedChanged += new System.EventHandler(this.chbNazwaBazy_CheckedChanged);
	    // 
	    // groupBox3
	    // 
	    this.groupBox3.Controls.Add(this.cbCollation);
	    this.groupBox3.Controls.Add(this.chbCollation);
	    this.groupBox3.Location = new System.Drawing.Point(216, 80);
	    this.groupBox3.Name = "groupBox3";
	    this.groupBox3.Size = new System.Drawing.Size(200, 88);
	    this.groupBox3.TabIndex = 2;
	    this.groupBox3.TabStop = false;
	    this.groupBox3.Text = "Porządek sortowania znaków:";
	    // 
	    // cbCollation
	    // 
	    this.cbCollation.Enabled = false;
	    this.cbCollation.Items.AddRange(new object[] {
							     "Polish_CI_AS",
							     "Arabic_CI_AS",
							     "SQL_Latin1_General_CP1_CI_AS"});
	    this.cbCollation.Location = new System.Drawing.Point(16, 48);
	    this.cbCollation.Name = "cbCollation";
	    this.cbCollation.Size = new System.Drawing.Size(168, 21);
	    this.cbCollation.TabIndex = 1;
	    // 
	    // chbCollation
	    // 
	    this.chbCollation.Location = new System.Drawing.Point(16, 18);
	    this.chbCollation.Name = "chbCollation";
	    this.chbCollation.Size = new System.Drawing.Size(176, 24);
	    this.chbCollation.TabIndex = 0;
	    this.chbCollation.Text = "Zmień domyślne sortowanie";
	    this.chbCollation.CheckedChanged += new System.EventHandler(this.chbCollation_CheckedChanged);
	    // 
	    // FrmUtworzBaze
	    // 
	    this.AcceptButton = this.btnOk;
	    this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
	    this.CancelButton = this.btnAnuluj;
	    this.ClientSize = new System.Drawing.Size(426, 212);
	    this.Controls.Add(this.groupBox3);
	    this.Controls.Add(this.gbNazwaBazy);
	    this.Controls.Add(this.gbKatalog);
	    this.Controls.Add(this.btnAnuluj);
	    this.Controls.Add(this.btnOk);
	    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
	    this.MaximizeBox = false;
	    this.Name = "FrmUtworzBaze";
	    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
	    this.Text = "Tworzenie bazy";
	    this.Load += new System.EventHandler(this.FrmUtworzBaze_Load);
	    this.gbKatalog.ResumeLayout(false);
	    this.gbNazwaBazy.ResumeLayout(false);
	    this.groupBox3.ResumeLayout(false);
	    this.ResumeLayout(false);

	}
	#endregion

	private void FrmUtworzBaze_Load(object sender, System.EventArgs e)
	{
	    UstawNapisy();
	    // Preselect the first item so Collation has a value. While its checkbox is unticked,
	    // Collation returns this first item, the default sort order, whatever the combo shows.
	    cbCollation.SelectedIndex = 0;
	}

	private void chbCollation_CheckedChanged(object sender, System.EventArgs e)
	{
	    cbCollation.Enabled = chbCollation.Checked;
	}

	private void chbNazwaBazy_CheckedChanged(object sender, System.EventArgs e)
	{
	    tbNazwaBazy.Enabled = chbNazwaBazy.Checked;
	}

	public string Sciezka
	{
	    get { return tbKatalog.Text; }
	    set { tbKatalog.Text = value; }
	}
	public string Collation
	{
	    // When the box is ticked, this gives whatever text the editable combo shows, whether typed
	    // or picked.
	    get { return chbCollation.Checked ? cbCollation.Text : (string) cbCollation.Items[0]; }
	}
	public string DomyslnaNazwaBazy
	{
	    // Stores the default and copies it into an empty name box, then ticks the checkbox only if
	    // the text differs from the default, ignoring case and outer spaces. With default 'Sales',
	    // a box holding ' sales ' stays unticked and one holding 'Stock' is ticked; the tick also
	    // enables the box through chbNazwaBazy_CheckedChanged.
	    set{
		m_strDomyslnaNazwaBazy = value;
		if (tbNazwaBazy.Text == "")
		    tbNazwaBazy.Text = m_strDomyslnaNazwaBazy;
		chbNazwaBazy.Checked = tbNazwaBazy.Text.ToUpper().Trim() != m_strDomyslnaNazwaBazy.ToUpper().Trim();
	    }
	}
	public string NazwaBazy
	{
	    // If the box is ticked but empty, this still gives the default name.
	    get { 
		if (chbNazwaBazy.Checked && tbNazwaBazy.Text != "")
		    return tbNazwaBazy.Text;
		else
		    return m_strDomyslnaNazwaBazy;
	    }
	    set{ 
		tbNazwaBazy.Text = value;
		// Compares against the default stored at that moment, so setting this before
		// DomyslnaNazwaBazy ticks the box for any non-empty value until the default's setter
		// recomputes it. The value must not be null, since ToUpper is called on it.
		chbNazwaBazy.Checked = value.ToUpper().Trim() != m_strDomyslnaNazwaBazy.ToUpper().Trim();
	    }
	}	
	public SqlConnection Connection
	{
	    set { m_cnSerwer = value; }
	}
	protected void UstawNapisy()
	{
	    btnOk.Text = AlleVan.VELMEFENStrings.GetString(1500);
	    btnAnuluj.Text = AlleVan.VELMEFENStrings.GetString(1501);
	    gbKatalog.Text = AlleVan.VELMEFENStrings.GetString(1502);
	    gbNazwaBazy.Text = AlleVan.VELMEFENStrings.GetString(1503);
	    chbNazwaBazy.Text = AlleVan.VELMEFENStrings.GetString(1504);
	    groupBox3.Text = AlleVan.VELMEFENStrings.GetString(1505);
	    chbCollation.Text = AlleVan.VELMEFENStrings.GetString(1506);
	    this.Text = AlleVan.VELMEFENStrings.GetString(1507);
	}

	private void btnKatalog_Click(object sender, System.EventArgs e)
	{
	    // The browse dialog is built once and reused, so it keeps the connection, title and prompt
	    // from the first click. Connection must therefore be set before that click.
	    if( m_frmPrzegladaj == null ) {
		m_frmPrzegladaj = new FrmPrzegladajSerwer();
		m_frmPrzegladaj.Connection = m_cnSerwer;
		m_frmPrzegladaj.Naglowek = this.Text;
		m_frmPrzegladaj.Prompt =  AlleVan.VELMEFENStrings.GetString(1918);
	    }
	    m_frmPrzegladaj.Sciezka = tbKatalog.Text;
	    if( m_frmPrzegladaj.ShowDialog() == DialogResult.OK )
		tbKatalog.Text = m_frmPrzegladaj.Sciezka;
	}
    }
}
