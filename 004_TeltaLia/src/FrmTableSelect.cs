/*
 * Dialog that lists table names with checkboxes and reports which ones the user ticked. The caller
 * fills it with Clear and Add, shows it modally, then reads Count and the indexer, which both look
 * only at ticked entries in list order. The three buttons above OK tick every entry, untick every
 * entry, or invert each one.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TeltaLia
{
    public class FrmTableSelect : System.Windows.Forms.Form
    {
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.GroupBox gbTabele;
	private System.Windows.Forms.Button btnOK;
	private System.Windows.Forms.Button btnAnuluj;
	private System.Windows.Forms.Button btnWszystkie;
	private System.Windows.Forms.Button btnZadna;
	private System.Windows.Forms.Button btnOdwroc;
	private System.Windows.Forms.CheckedListBox chlbList;
	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.Container components = null;
	#region constructors
	public FrmTableSelect()
	{
	    InitializeComponent();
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
	private void InitializeComponent()
	{
	    this.gbTabele = new System.Windows.Forms.GroupBox();
	    this.btnOdwroc = new System.Windows.Forms.Button();
	    this.btnZadna = new System.Windows.Forms.Button();
	    this.btnWszystkie = new System.Windows.Forms.Button();
	    this.chlbList = new System.Windows.Forms.CheckedListBox();
	    this.label1 = new System.Windows.Forms.Label();
	    this.btnOK = new System.Windows.Forms.Button();
	    this.btnAnuluj = new System.Windows.Forms.Button();
	    this.gbTabele.SuspendLayout();
	    this.SuspendLayout();
	    // 
	    // gbTabele
	    // 
	    this.gbTabele.Anchor = ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
		| System.Windows.Forms.AnchorStyles.Left) 
		| System.Windows.Forms.AnchorStyles.Right));
	    this.gbTabele.Controls.Add(this.btnOdwroc);
	    this.gbTabele.Controls.Add(this.btnZadna);
	    this.gbTabele.Controls.Add(this.btnWszystkie);
	    this.gbTabele.Controls.Add(this.chlbList);
	    this.gbTabele.Controls.Add(this.label1);
	    this.gbTabele.Location = new System.Drawing.Point(8, 8);
	    this.gbTabele.Name = "gbTabele";
	    this.gbTabele.Size = new System.Drawing.Size(276, 504);
	    this.gbTabele.TabIndex = 0;
	    this.gbTabele.TabStop = false;
	    this.gbTabele.Text = "Tabele:";
	    // 
	    // btnOdwroc
	    // 
	    this.btnOdwroc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
	    this.btnOdwroc.Location = new System.Drawing.Point(193, 469);
	    this.btnOdwroc.Name = "btnOdwroc";
	    this.btnOdwroc.TabIndex = 4;
	    this.btnOdwroc.Text = "Odwróć";
	    this.btnOdwroc.Click += new System.EventHandler(this.btnOdwroc_Click);
	    // 
	    // btnZadna
	    // 
	    this.btnZadna.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
	    this.btnZadna.Location = new System.Drawing.Point(112, 469);
	    this.btnZadna.Name = "btnZadna";
	    this.btnZadna.TabIndex = 3;
	    this.btnZadna.Text = "Żadna";
	    this.btnZadna.Click += new System.EventHandler(this.btnZadna_Click);
	    // 
	    // btnWszystkie
	    // 
	    this.btnWszystkie.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
	    this.btnWszystkie.Location = new System.Drawing.Point(32, 469);
	    this.btnWszystkie.Name = "btnWszystkie";
	    this.btnWszystkie.TabIndex = 2;
	    this.btnWszystkie.Text = "Wszystkie";
	    this.btnWszystkie.Click += new System.EventHandler(this.btnWszystkie_Click);
	    // 
	    // chlbList
	    // 
	    this.chlbList.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
		| System.Windows.Forms.AnchorStyles.Left) 
		| System.Windows.Forms.AnchorStyles.Right);
	    this.chlbList.IntegralHeight = false;
	    this.chlbList.Location = new System.Drawing.Point(8, 40);
	    this.chlbList.Name = "chlbList";
	    this.chlbList.Size = new System.Drawing.Size(260, 419);
	    this.chlbList.TabIndex = 1;
	    this.chlbList.ThreeDCheckBoxes = true;
	    // 
	    // label1
	    // 
	    this.label1.Location = new System.Drawing.Point(9, 20);
	    this.label1.Name = "label1";
	    this.label1.Size = new System.Drawing.Size(234, 12);
	    this.label1.TabIndex = 0;
	    this.label1.Text = "Wybierz tabele:";
	    this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	    // 
	    // btnOK
	    // 
	    this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
	    this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
	    this.btnOK.Location = new System.Drawing.Point(128, 521);
	    this.btnOK.Name = "btnOK";
	    this.btnOK.TabIndex = 1;
	    this.btnOK.Text = "OK";
	    // 
	    // btnAnuluj
	    // 
	    this.btnAnuluj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
	    this.btnAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
	    this.btnAnuluj.Location = new System.Drawing.Point(209, 521);
	    this.btnAnuluj.Name = "btnAnuluj";
	    this.btnAnuluj.TabIndex = 2;
	    this.btnAnuluj.Text = "&Anuluj";
	    // 
	    // FrmTableSelect
	    // 
	    this.AcceptButton = this.btnOK;
	    this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
	    this.CancelButton = this.btnAnuluj;
	    this.ClientSize = new System.Drawing.Size(292, 552);
	    this.Controls.Add(this.btnAnuluj);
	    this.Controls.Add(this.btnOK);
	    this.Controls.Add(this.gbTabele);
	    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
	    this.MaximizeBox = false;
	    this.Name = "FrmTableSelect";
	    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
	    this.Text = "Lista tabel";
	    this.gbTabele.ResumeLayout(false);
	    this.ResumeLayout(false);

	}
	#endregion

	/// <summary>
	/// Removes entries from the front one at a time until none are left; an already empty list is
	/// left as it is.
	/// </summary>
	public void Clear()
	{
	    while( chlbList.Items.Count > 0 )
		chlbList.Items.RemoveAt(0);
	}
	public void Add(string strNazwa)
	{
	    chlbList.Items.Add( strNazwa );
	}

	private void btnWszystkie_Click(object sender, System.EventArgs e)
	{
	    // BeginUpdate and EndUpdate hold back redrawing while each item changes, so the list
	    // repaints once at the end.
	    chlbList.BeginUpdate();
	    for(int i=0; i<chlbList.Items.Count; i++)
		chlbList.SetItemChecked( i, true );
	    chlbList.EndUpdate();
	}

	private void btnZadna_Click(object sender, System.EventArgs e)
	{
	    chlbList.BeginUpdate();
	    for(int i=0; i<chlbList.Items.Count; i++)
		chlbList.SetItemChecked( i, false );
	    chlbList.EndUpdate();
	}

	private void btnOdwroc_Click(object sender, System.EventArgs e)
	{
	    chlbList.BeginUpdate();
	    for(int i=0; i<chlbList.Items.Count; i++)
		chlbList.SetItemChecked( i, !chlbList.GetItemChecked( i ));
	    chlbList.EndUpdate();
	}
	public int Count
	{
	    get { return chlbList.CheckedItems.Count;}
	}
	/// <summary>
	/// Gives the iIndex-th ticked entry, not the iIndex-th entry overall. With A, B and C listed
	/// and A and C ticked, Count is 2, this[1] is C and this[2] throws ArgumentOutOfRangeException.
	/// </summary>
	public string this[int iIndex]
	{
	    get{
		if( iIndex >= chlbList.CheckedItems.Count )
		    throw new ArgumentOutOfRangeException( "iIndex", iIndex,
							   string.Format( "There is only {0} tables in the list.", chlbList.CheckedItems.Count ));
		return chlbList.CheckedItems[iIndex] as string;
	    }
	}
	
    }
}
