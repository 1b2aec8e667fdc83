using AlleVan;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace TeltaLia
{
  public class FrmRestoreDB : Form
  {
    public MessageEvent LogMessageEvent;
    public MessageEvent ShortScreenMessageEvent;

    private Button btnPlikArchiwum;
    private TextBox tbPlikArchiwum;
    private Label lPlikArchiwum;
    private TextBox tbOpisArchiwum;
    private Label lOpisArchiwum;
    private GroupBox gbParametry;
    private Button btnOk;
    private Button btnAnuluj;
    private DataGrid dgArchiwa;
    private DSRestoreArchive dsRestoreArchive;
    private DataView dvArchiwa;
    private DataGridTableStyle dgtsArchiwa;
    private DataGridTextBoxColumn dgtbcPosition;
    private DataGridTextBoxColumn dgtbcData;
    private DataGridTextBoxColumn dgtbcNazwa;
    private CheckBox chkNazwaBazy;
    private DataGrid dgPliki;
    private DataView dvPliki;
    private DataGridTextBoxColumn dgtbcNazwaBazy;
    private DataGridTableStyle dgtsPliki;
    private DataGridTextBoxColumn dgtbcLogicalName;
    private DataGridTextBoxColumn dgtbcType;
    private DataGridTextBoxColumn dgtbcSize;
    private DataGridTextBoxColumn dgtbcMaxSize;
    private DataGridTextBoxColumn dgtbcPhysicalName;
    private ComboBox cbNazwaBazy;
    protected SqlConnection m_cnSerwer = null;
    protected string m_strNazwaBazy = "";
    protected bool m_bReadingArchives = false;
    protected string m_strDomyslnaNazwaBazy = "";
    protected FrmPrzegladajSerwer m_frmPrzegladaj = null;

    public FrmRestoreDB()
    {
      InitializeComponent();

      this.ShowInTaskbar = false;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private System.ComponentModel.Container components = null;

    private void InitializeComponent()
    {
      this.dgArchiwa = new System.Windows.Forms.DataGrid();
      this.dvArchiwa = new System.Data.DataView();
      this.dsRestoreArchive = new TeltaLia.DSRestoreArchive();
      this.dgtsArchiwa = new System.Windows.Forms.DataGridTableStyle();
      this.dgtbcPosition = new System.Windows.Forms.DataGridTextBoxColumn();
      this.dgtbcNazwaBazy = new System.Windows.Forms.DataGridTextBoxColumn();
      this.dgtbcData = new System.Windows.Forms.DataGridTextBoxColumn();
      this.dgtbcNazwa = new System.Windows.Forms.DataGridTextBoxColumn();
      this.gbParametry = new System.Windows.Forms.GroupBox();
      this.dgPliki = new System.Windows.Forms.DataGrid();
      this.dvPliki = new System.Data.DataView();
      this.dgtsPliki = new System.Windows.Forms.DataGridTableStyle();
      this.dgtbcLogicalName = new System.Windows.Forms.DataGridTextBoxColumn();
      this.dgtbcType = new System.Windows.Forms.DataGridTextBoxColumn();
      this.dgtbcSize = new System.Windows.Forms.DataGridTextBoxColumn();
      this.dgtbcMaxSize = new System.Windows.Forms.DataGridTextBoxColumn();
      this.dgtbcPhysicalName = new System.Windows.Forms.DataGridTextBoxColumn();
      this.tbOpisArchiwum = new System.Windows.Forms.TextBox();
      this.lOpisArchiwum = new System.Windows.Forms.Label();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnAnuluj = new System.Windows.Forms.Button();
      this.btnPlikArchiwum = new System.Windows.Forms.Button();
      this.tbPlikArchiwum = new System.Windows.Forms.TextBox();
      this.lPlikArchiwum = new System.Windows.Forms.Label();
      this.chkNazwaBazy = new System.Windows.Forms.CheckBox();
      this.cbNazwaBazy = new System.Windows.Forms.ComboBox();
      ((System.ComponentModel.ISupportInitialize)(this.dgArchiwa)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dvArchiwa)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dsRestoreArchive)).BeginInit();
      this.gbParametry.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dgPliki)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dvPliki)).BeginInit();
      this.SuspendLayout();
      // 
      // dgArchiwa
      // 
      this.dgArchiwa.CaptionText = "Dostępne archiwa";
      this.dgArchiwa.DataMember = "";
      this.dgArchiwa.DataSource = this.dvArchiwa;
      this.dgArchiwa.HeaderForeColor = System.Drawing.SystemColors.ControlText;
      this.dgArchiwa.Location = new System.Drawing.Point(8, 64);
      this.dgArchiwa.Name = "dgArchiwa";
      this.dgArchiwa.RowHeaderWidth = 20;
      this.dgArchiwa.Size = new System.Drawing.Size(520, 137);
      this.dgArchiwa.TabIndex = 5;
      this.dgArchiwa.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.dgtsArchiwa});
      // 
      // dvArchiwa
      // 
      this.dvArchiwa.AllowDelete = false;
      this.dvArchiwa.AllowEdit = false;
      this.dvArchiwa.AllowNew = false;
      this.dvArchiwa.Table = this.dsRestoreArchive.Archive;
      // 
      // dsRestoreArchive
      // 
      this.dsRestoreArchive.DataSetName = "DSRestoreArchive";
      this.dsRestoreArchive.Locale = new System.Globalization.CultureInfo("");
      // 
      // dgtsArchiwa
      // 
      this.dgtsArchiwa.DataGrid = this.dgArchiwa;
      this.dgtsArchiwa.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.dgtbcPosition,
            this.dgtbcNazwaBazy,
            this.dgtbcData,
            this.dgtbcNazwa});
      this.dgtsArchiwa.HeaderForeColor = System.Drawing.SystemColors.ControlText;
      this.dgtsArchiwa.MappingName = "Archive";
      this.dgtsArchiwa.RowHeaderWidth = 20;
      // 
      // dgtbcPosition
      // 
      this.dgtbcPosition.Format = "";
      this.dgtbcPosition.FormatInfo = null;
      this.dgtbcPosition.HeaderText = "Lp.";
      this.dgtbcPosition.MappingName = "Position";
      this.dgtbcPosition.NullText = "-";
      this.dgtbcPosition.Width = 32;
      // 
      // dgtbcNazwaBazy
      // 
      this.dgtbcNazwaBazy.Format = "";
      this.dgtbcNazwaBazy.FormatInfo = null;
      this.dgtbcNazwaBazy.HeaderText = "Nazwa bazy";
      this.dgtbcNazwaBazy.MappingName = "DatabaseName";
      this.dgtbcNazwaBazy.NullText = "";
      this.dgtbcNazwaBazy.Width = 96;
      // 
      // dgtbcData
      // 
      this.dgtbcData.Format = "";
      this.dgtbcData.FormatInfo = null;
      this.dgtbcData.HeaderText = "Data";
      this.dgtbcData.MappingName = "BackupFinishDate";
      this.dgtbcData.NullText = "--/--/--";
      this.dgtbcData.Width = 96;
      // 
      // dgtbcNazwa
      // 
      this.dgtbcNazwa.Format = "";
      this.dgtbcNazwa.FormatInfo = null;
      this.dgtbcNazwa.HeaderText = "Nazwa";
      this.dgtbcNazwa.MappingName = "BackupName";
      this.dgtbcNazwa.NullText = "";
      this.dgtbcNazwa.Width = 196;
      // 
      // gbParametry
      // 
      this.gbParametry.Controls.Add(this.dgPliki);
      this.gbParametry.Controls.Add(this.tbOpisArchiwum);
      this.gbParametry.Controls.Add(this.lOpisArchiwum);
      this.gbParametry.Location = new System.Drawing.Point(8, 208);
      this.gbParametry.Name = "gbParametry";
      this.gbParametry.Size = new System.Drawing.Size(520, 264);
      this.gbParametry.TabIndex = 6;
      this.gbParametry.TabStop = false;
      this.gbParametry.Text = "Parametry archiwum:";
      // 
      // dgPliki
      // 
      this.dgPliki.DataMember = "";
      this.dgPliki.DataSource = this.dvPliki;
      this.dgPliki.HeaderForeColor = System.Drawing.SystemColors.ControlText;
      this.dgPliki.Location = new System.Drawing.Point(16, 104);
      this.dgPliki.Name = "dgPliki";
      this.dgPliki.RowHeaderWidth = 20;
      this.dgPliki.Size = new System.Drawing.Size(488, 144);
      this.dgPliki.TabIndex = 2;
      this.dgPliki.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.dgtsPliki});
      // 
      // dvPliki
      // 
      this.dvPliki.AllowDelete = false;
      this.dvPliki.AllowNew = false;
      this.dvPliki.Table = this.dsRestoreArchive.Files;
      // 
      // dgtsPliki
      // 
      this.dgtsPliki.DataGrid = this.dgPliki;
      this.dgtsPliki.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.dgtbcLogicalName,
            this.dgtbcType,
            this.dgtbcSize,
            this.dgtbcMaxSize,
            this.dgtbcPhysicalName});
      this.dgtsPliki.HeaderForeColor = System.Drawing.SystemColors.ControlText;
      this.dgtsPliki.MappingName = "Files";
      this.dgtsPliki.RowHeaderWidth = 20;
      // 
      // dgtbcLogicalName
      // 
      this.dgtbcLogicalName.Format = "";
      this.dgtbcLogicalName.FormatInfo = null;
      this.dgtbcLogicalName.HeaderText = "Logiczny";
      this.dgtbcLogicalName.MappingName = "LogicalName";
      this.dgtbcLogicalName.NullText = "";
      this.dgtbcLogicalName.ReadOnly = true;
      this.dgtbcLogicalName.Width = 96;
      // 
      // dgtbcType
      // 
      this.dgtbcType.Format = "";
      this.dgtbcType.FormatInfo = null;
      this.dgtbcType.HeaderText = "Typ";
      this.dgtbcType.MappingName = "Type";
      this.dgtbcType.NullText = "";
      this.dgtbcType.ReadOnly = true;
      this.dgtbcType.Width = 48;
      // 
      // dgtbcSize
      // 
      this.dgtbcSize.Format = "";
      this.dgtbcSize.FormatInfo = null;
      this.dgtbcSize.HeaderText = "Rozmiar";
      this.dgtbcSize.MappingName = "Size";
      this.dgtbcSize.NullText = "";
      this.dgtbcSize.ReadOnly = true;
      this.dgtbcSize.Width = 64;
      // 
      // dgtbcMaxSize
      // 
      this.dgtbcMaxSize.Format = "";
      this.dgtbcMaxSize.FormatInfo = null;
      this.dgtbcMaxSize.HeaderText = "Maks.";
      this.dgtbcMaxSize.MappingName = "MaxSize";
      this.dgtbcMaxSize.NullText = "";
      this.dgtbcMaxSize.ReadOnly = true;
      this.dgtbcMaxSize.Width = 96;
      // 
      // dgtbcPhysicalName
      // 
      this.dgtbcPhysicalName.Format = "";
      this.dgtbcPhysicalName.FormatInfo = null;
      this.dgtbcPhysicalName.HeaderText = "Ścieżka fizyczna";
      this.dgtbcPhysicalName.MappingName = "PhysicalName";
      this.dgtbcPhysicalName.NullText = "";
      this.dgtbcPhysicalName.Width = 480;
      // 
      // tbOpisArchiwum
      // 
      this.tbOpisArchiwum.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dvArchiwa, "BackupDescription"));
      this.tbOpisArchiwum.Location = new System.Drawing.Point(16, 40);
      this.tbOpisArchiwum.MaxLength = 255;
      this.tbOpisArchiwum.Multiline = true;
      this.tbOpisArchiwum.Name = "tbOpisArchiwum";
      this.tbOpisArchiwum.ReadOnly = true;
      this.tbOpisArchiwum.Size = new System.Drawing.Size(488, 56);
      this.tbOpisArchiwum.TabIndex = 1;
      this.tbOpisArchiwum.Text = "";
      // 
      // lOpisArchiwum
      // 
      this.lOpisArchiwum.Location = new System.Drawing.Point(16, 24);
      this.lOpisArchiwum.Name = "lOpisArchiwum";
      this.lOpisArchiwum.Size = new System.Drawing.Size(307, 12);
      this.lOpisArchiwum.TabIndex = 0;
      this.lOpisArchiwum.Text = "Opis archiwum:";
      this.lOpisArchiwum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // btnOk
      // 
      this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOk.Location = new System.Drawing.Point(372, 480);
      this.btnOk.Name = "btnOk";
      this.btnOk.TabIndex = 7;
      this.btnOk.Text = "OK";
      // 
      // btnAnuluj
      // 
      this.btnAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnAnuluj.Location = new System.Drawing.Point(453, 480);
      this.btnAnuluj.Name = "btnAnuluj";
      this.btnAnuluj.TabIndex = 8;
      this.btnAnuluj.Text = "&Anuluj";
      // 
      // btnPlikArchiwum
      // 
      this.btnPlikArchiwum.Location = new System.Drawing.Point(504, 40);
      this.btnPlikArchiwum.Name = "btnPlikArchiwum";
      this.btnPlikArchiwum.Size = new System.Drawing.Size(24, 20);
      this.btnPlikArchiwum.TabIndex = 4;
      this.btnPlikArchiwum.Text = "...";
      this.btnPlikArchiwum.Click += new System.EventHandler(this.btnPlikArchiwum_Click);
      // 
      // tbPlikArchiwum
      // 
      this.tbPlikArchiwum.Location = new System.Drawing.Point(104, 40);
      this.tbPlikArchiwum.Name = "tbPlikArchiwum";
      this.tbPlikArchiwum.Size = new System.Drawing.Size(400, 20);
      this.tbPlikArchiwum.TabIndex = 3;
      this.tbPlikArchiwum.Text = "";
      // 
      // lPlikArchiwum
      // 
      this.lPlikArchiwum.Location = new System.Drawing.Point(8, 44);
      this.lPlikArchiwum.Name = "lPlikArchiwum";
      this.lPlikArchiwum.Size = new System.Drawing.Size(100, 12);
      this.lPlikArchiwum.TabIndex = 2;
      this.lPlikArchiwum.Text = "Plik archiwum:";
      this.lPlikArchiwum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // chkNazwaBazy
      // 
      this.chkNazwaBazy.Location = new System.Drawing.Point(8, 10);
      this.chkNazwaBazy.Name = "chkNazwaBazy";
      this.chkNazwaBazy.Size = new System.Drawing.Size(176, 16);
      this.chkNazwaBazy.TabIndex = 0;
      this.chkNazwaBazy.Text = "Zastąp domyślną nazwę bazy:";
      this.chkNazwaBazy.CheckedChanged += new System.EventHandler(this.chkNazwaBazy_CheckedChanged);
      // 
      // cbNazwaBazy
      // 
      this.cbNazwaBazy.Location = new System.Drawing.Point(184, 8);
      this.cbNazwaBazy.Name = "cbNazwaBazy";
      this.cbNazwaBazy.Size = new System.Drawing.Size(344, 21);
      this.cbNazwaBazy.TabIndex = 1;
      this.cbNazwaBazy.Enter += new System.EventHandler(this.cbNazwaBazy_Enter);
      // 
      // FrmRestoreDB
      // 
      this.AcceptButton = this.btnOk;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.btnAnuluj;
      this.ClientSize = new System.Drawing.Size(536, 512);
      this.Controls.Add(this.chkNazwaBazy);
      this.Controls.Add(this.btnPlikArchiwum);
      this.Controls.Add(this.tbPlikArchiwum);
      this.Controls.Add(this.lPlikArchiwum);
      this.Controls.Add(this.btnAnuluj);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.gbParametry);
      this.Controls.Add(this.dgArchiwa);
      this.Controls.Add(this.cbNazwaBazy);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.Name = "FrmRestoreDB";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Odtwarzanie archiwum";
      this.Load += new System.EventHandler(this.FrmRestoreDB_Load);
      ((System.ComponentModel.ISupportInitialize)(this.dgArchiwa)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dvArchiwa)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dsRestoreArchive)).EndInit();
      this.gbParametry.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dgPliki)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dvPliki)).EndInit();
      this.ResumeLayout(false);

    }

    protected void LogMessage(string msg)
    {
      if (LogMessageEvent != null)
        LogMessageEvent(this, new MessageEventArgs(msg));
    }

    protected void ShortScreenLineMessage(string msg)
    {
      if (ShortScreenMessageEvent != null)
        ShortScreenMessageEvent(this, new MessageEventArgs(msg, true));
    }

    private void btnPlikArchiwum_Click(object sender, System.EventArgs e)
    {
      SqlCommand cmd = null;
      SqlDataAdapter adapter = null;
      string msg = "";

      if (m_frmPrzegladaj == null)
      {
        m_frmPrzegladaj = new FrmPrzegladajSerwer();
        m_frmPrzegladaj.Connection = m_cnSerwer;
        m_frmPrzegladaj.Prompt = VELMEFENStrings.GetString(1917); // wybieramy archiwum 
        m_frmPrzegladaj.Naglowek = this.Text;
      }
      m_frmPrzegladaj.Sciezka = tbPlikArchiwum.Text;
      if (m_frmPrzegladaj.ShowDialog() == DialogResult.OK)
      {
        tbPlikArchiwum.Text = m_frmPrzegladaj.Sciezka;

        cmd = new SqlCommand();
        cmd.CommandText = "RESTORE HEADERONLY " + endl +
          "FROM DISK = @plik ";
        cmd.Parameters.AddWithValue("@plik", m_frmPrzegladaj.Sciezka ?? "");
        cmd.Connection = m_cnSerwer;
        adapter = new SqlDataAdapter(cmd);
        try
        {
          LogMessage(string.Format(VELMEFENStrings.GetString(1617), m_frmPrzegladaj.Sciezka));
          m_bReadingArchives = true;
          dsRestoreArchive.Clear();
          adapter.Fill(dsRestoreArchive, dsRestoreArchive.Archive.TableName);
          dsRestoreArchive.AcceptChanges();
          m_bReadingArchives = false;
          msg = string.Format(VELMEFENStrings.GetString(1618));
          LogMessage(msg);
          ShortScreenLineMessage(msg);

          if (dvArchiwa.Count == 0)
          {
            msg = string.Format(VELMEFENStrings.GetString(1619), m_frmPrzegladaj.Sciezka);
            LogMessage(msg);
            ShortScreenLineMessage(msg);
          }
          else
            // sprowokujemy aktualizację informacji szczegółowych
            ArchivaPositionChanged(null, EventArgs.Empty);
        }
        catch (Exception ex)
        {
          msg = string.Format(VELMEFENStrings.GetString(1620), m_frmPrzegladaj.Sciezka);
          LogMessage(msg);
          LogMessage(VELMEFENStrings.GetString(1621) + ex.ToString());
          throw new VELMEFENGeneralException(msg, ex);
        }
      }

    }

    private void chkNazwaBazy_CheckedChanged(object sender, System.EventArgs e)
    {
      cbNazwaBazy.Enabled = chkNazwaBazy.Checked;
    }

    public SqlConnection SerwerConnection
    {
      set
      {
        m_cnSerwer = value;
      }
    }

    public int FileNumber
    {
      get
      {
        DataRowView drv = null;

        if (BindingContext[dgArchiwa.DataSource, dgArchiwa.DataMember].Current != null)
        {
          drv = (DataRowView)(BindingContext[dgArchiwa.DataSource, dgArchiwa.DataMember].Current);
          return ((DSRestoreArchive.ArchiveRow)drv.Row).Position;
        }
        else
          return 0;
      }
    }

    public int FilesCount
    {
      get
      {
        return dsRestoreArchive.Files.Count;
      }
    }

    public string GetLogicalName(int iIndex)
    {
      return dsRestoreArchive.Files[iIndex].LogicalName;
    }

    public string GetPhysicalName(int iIndex)
    {
      return dsRestoreArchive.Files[iIndex].PhysicalName;
    }

    public string NazwaPliku
    {
      get
      { return tbPlikArchiwum.Text; }
    }

    public string DomyslnaNazwaBazy
    {
      set
      {
        m_strDomyslnaNazwaBazy = value;
        if (cbNazwaBazy.Text == "")
          cbNazwaBazy.Text = m_strDomyslnaNazwaBazy;
        chkNazwaBazy.Checked = cbNazwaBazy.Text.Trim().ToUpper() != m_strDomyslnaNazwaBazy.Trim().ToUpper();
      }
    }

    public string NazwaBazy
    {
      get
      {
        if (chkNazwaBazy.Checked && cbNazwaBazy.Text != "")
          return cbNazwaBazy.Text;
        else
          return m_strDomyslnaNazwaBazy;
      }
      set
      {
        cbNazwaBazy.Text = value;
        chkNazwaBazy.Checked = value.ToUpper().Trim() != m_strDomyslnaNazwaBazy.ToUpper().Trim();
      }
    }

    protected void ArchivaPositionChanged(object sender, EventArgs e)
    {
      DSRestoreArchive.ArchiveRow archiwum = null;
      SqlCommand command = null;
      SqlDataAdapter adapter = null;
      string msg = "";

      // Przy czytaniu listy archiwów, w związku z asynchronicznością powiadomień komponentów powiązanych
      // (tu tylko DataGrid), wyzwalana jest ta procedura, ale wtedy nie chcemy czytać listy do DataGrid,
      // to po prostu wychodzimy
      if (m_bReadingArchives) return;

      if (BindingContext[dgArchiwa.DataSource, dgArchiwa.DataMember].Current != null)
      {
        archiwum =
          (DSRestoreArchive.ArchiveRow)
          ((DataRowView)(BindingContext[dgArchiwa.DataSource,
          dgArchiwa.DataMember].Current)).Row;

        command = new SqlCommand();
        command.CommandText = "RESTORE FILELISTONLY " + endl +
          "FROM DISK = @plik " + endl +
          "WITH FILE = " + FileNumber.ToString() + " ";
        command.Parameters.AddWithValue("@plik", tbPlikArchiwum.Text ?? "");
        command.Connection = m_cnSerwer;
        adapter = new SqlDataAdapter(command);
        // czytamy listę plików dla aktualnej pozycji
        try
        {
          LogMessage(string.Format(VELMEFENStrings.GetString(1622),
            tbPlikArchiwum.Text));
          dsRestoreArchive.Files.Clear();
          adapter.Fill(dsRestoreArchive, dsRestoreArchive.Files.TableName);
          dsRestoreArchive.Files.AcceptChanges();
          msg = string.Format(VELMEFENStrings.GetString(1623));
          LogMessage(msg);
          ShortScreenLineMessage(msg);
        }
        catch (Exception ex)
        {
          msg = string.Format(VELMEFENStrings.GetString(1624),
            tbPlikArchiwum.Text);
          LogMessage(msg);
          LogMessage(VELMEFENStrings.GetString(1621) + ex.ToString());
          throw new VELMEFENGeneralException(msg, ex);
        }
      }
    }

    private void FrmRestoreDB_Load(object sender, System.EventArgs e)
    {
      UstawNapisy();
      BindingContext[dgArchiwa.DataSource, dgArchiwa.DataMember].PositionChanged +=
        new EventHandler(ArchivaPositionChanged);
    }

    protected void UstawNapisy()
    {
      dgArchiwa.CaptionText = VELMEFENStrings.GetString(1600);
      dgtbcPosition.HeaderText = VELMEFENStrings.GetString(1601);
      dgtbcData.HeaderText = VELMEFENStrings.GetString(1602);
      dgtbcNazwa.HeaderText = VELMEFENStrings.GetString(1603);
      gbParametry.Text = VELMEFENStrings.GetString(1604);
      lOpisArchiwum.Text = VELMEFENStrings.GetString(1605);
      btnOk.Text = VELMEFENStrings.GetString(1606);
      btnAnuluj.Text = VELMEFENStrings.GetString(1607);
      lPlikArchiwum.Text = VELMEFENStrings.GetString(1608);
      chkNazwaBazy.Text = VELMEFENStrings.GetString(1609);
      dgtbcNazwaBazy.HeaderText = VELMEFENStrings.GetString(1610);
      dgtbcLogicalName.HeaderText = VELMEFENStrings.GetString(1611);
      dgtbcType.HeaderText = VELMEFENStrings.GetString(1612);
      dgtbcSize.HeaderText = VELMEFENStrings.GetString(1613);
      dgtbcMaxSize.HeaderText = VELMEFENStrings.GetString(1614);
      dgtbcPhysicalName.HeaderText = VELMEFENStrings.GetString(1615);
      this.Text = VELMEFENStrings.GetString(1616);
    }

    private void cbNazwaBazy_Enter(object sender, System.EventArgs e)
    {
      CzytajListeBaz();
    }

    protected void CzytajListeBaz()
    {
      Cursor oldCursor = Cursor.Current;

      Cursor.Current = Cursors.WaitCursor;
      try
      {
        string bezposredniaNazwaBazy = cbNazwaBazy.Text;

        cbNazwaBazy.Items.Clear();
        cbNazwaBazy.Items.AddRange(FrmMain.CzytajListeBaz(
          FrmMain.m_strSerwer,
          FrmMain.m_strSA,
          FrmMain.m_strSAPWD));
        cbNazwaBazy.Text = bezposredniaNazwaBazy;
      }
      finally
      {
        Cursor.Current = oldCursor;
      }
    }

    static protected string endl = System.Environment.NewLine;
  }
}
