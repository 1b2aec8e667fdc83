/*
 * Modal prompt asking for a value to replace nulls when a NOT NULL constraint is about to be
 * placed on a column that still has null rows and no default. The constructor stores the table,
 * column, type and row count, and the Load handler formats them into the label. OK stays disabled
 * while the input box is empty, and the caller reads the entered text through Wartosc.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TeltaLia
{
    public class FrmWprowadzWartosc : System.Windows.Forms.Form
    {
	private System.Windows.Forms.Label lTekst;
	private System.Windows.Forms.TextBox tbWartosc;
	private System.Windows.Forms.Button btnOK;
	private System.Windows.Forms.Button btnAnuluj;
	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.Container components = null;

	/// <summary>
	/// The placeholders are filled as {0} column, {1} table, {2} type and {3} number of null rows.
	/// This order differs from the constructor's parameter order.
	/// </summary>
	protected string c_strFormat =  
	    "Na kolumnę [{0}] tabeli [{1}] typu '{2}' ma zostać nałożone ograniczenie 'NOT NULL'. "+
	    "W tabeli tej istnieje jednak {3} wierszy z wartoscią 'null', brak jest natomiast definicji wartości domyślnej dla tej kolumny."+
	    System.Environment.NewLine +
	    "Jeśli wartości 'null' nie zostaną zastąpione inną wartoscią, nałożenie ograniczenia nie powiedzie się. " +
	    System.Environment.NewLine +
	    "Podaj wartość, którą mają zostać zastąpione wartości puste. "+
	    System.Environment.NewLine +
	    "Oczekiwany format: ('wartość').";
	protected string m_strTabela = "";
	protected string m_strKolumna = "";
	protected string m_strTypKolumny = "";
	protected int m_iLiczbaRekordow = 0;
	#region constructors
	public FrmWprowadzWartosc(string strTabela, string strKolumna, string strTypKolumny, int iLiczbaRekordow)
	{
	    InitializeComponent();
	    m_strTabela = strTabela;
	    m_strKolumna = strKolumna;
	    m_strTypKolumny = strTypKolumny;
	    m_iLiczbaRekordow = iLiczbaRekordow;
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
	private void InitializeComponent()
	{
	    this.lTekst = new System.Windows.Forms.Label();
	    this.tbWartosc = new System.Windows.Forms.TextBox();
	    this.btnOK = new System.Windows.Forms.Button();
	    this.btnAnuluj = new System.Windows.Forms.Button();
	    this.SuspendLayout();
	    // 
	    // lTekst
	    // 
	    this.lTekst.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
		| System.Windows.Forms.AnchorStyles.Left) 
		| System.Windows.Forms.AnchorStyles.Right);
	    this.lTekst.Location = new System.Drawing.Point(8, 12);
	    this.lTekst.Name = "lTekst";
	    this.lTekst.Size = new System.Drawing.Size(242, 146);
	    this.lTekst.TabIndex = 0;
	    this.lTekst.Text = "W trakcie aktualizacji struktury bazy pojawiło się żądanie wprowadzenia ograniczen" +
		"ia \'NOT NULL\' dla kolumny \'column\', istnieją jednak rekordy z wartoscią \'null\', a" +
		" nie zdefiniowano wartości domyślnej.";
	    // 
	    // tbWartosc
	    // 
	    this.tbWartosc.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
		| System.Windows.Forms.AnchorStyles.Right));
	    this.tbWartosc.Location = new System.Drawing.Point(8, 166);
	    this.tbWartosc.Name = "tbWartosc";
	    this.tbWartosc.Size = new System.Drawing.Size(242, 20);
	    this.tbWartosc.TabIndex = 1;
	    this.tbWartosc.Text = "";
	    this.tbWartosc.TextChanged += new System.EventHandler(this.tbWartosc_TextChanged);
	    // 
	    // btnOK
	    // 
	    this.btnOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
	    this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
	    this.btnOK.Location = new System.Drawing.Point(96, 194);
	    this.btnOK.Name = "btnOK";
	    this.btnOK.TabIndex = 2;
	    this.btnOK.Text = "OK";
	    // 
	    // btnAnuluj
	    // 
	    this.btnAnuluj.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
	    this.btnAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
	    this.btnAnuluj.Location = new System.Drawing.Point(175, 194);
	    this.btnAnuluj.Name = "btnAnuluj";
	    this.btnAnuluj.TabIndex = 3;
	    this.btnAnuluj.Text = "&Anuluj";
	    // 
	    // FrmWprowadzWartosc
	    // 
	    this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
	    this.CancelButton = this.btnAnuluj;
	    this.ClientSize = new System.Drawing.Size(258, 227);
	    this.Controls.Add(this.btnAnuluj);
	    this.Controls.Add(this.btnOK);
	    this.Controls.Add(this.tbWartosc);
	    this.Controls.Add(this.lTekst);
	    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
	    this.MaximizeBox = false;
	    this.Name = "FrmWprowadzWartosc";
	    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
	    this.Text = "Wprowadź wartość";
	    this.Load += new System.EventHandler(this.FrmWprowadzWartosc_Load);
	    this.ResumeLayout(false);

	}
#endregion

	private void FrmWprowadzWartosc_Load(object sender, System.EventArgs e)
	{
	    lTekst.Text = string.Format( c_strFormat, m_strKolumna, m_strTabela, m_strTypKolumny, m_iLiczbaRekordow);
	    btnOK_CheckState();
	}

	private void tbWartosc_TextChanged(object sender, System.EventArgs e)
	{
	    btnOK_CheckState();
	}
	/// <summary>
	/// Runs on load, on every text change and from the Wartosc setter, so OK is enabled only while
	/// at least one character is entered.
	/// </summary>
	protected void btnOK_CheckState()
	{
	    btnOK.Enabled = tbWartosc.TextLength != 0;
	}

	public string Wartosc
	{
	    // The text is returned as typed and is not checked against the format shown in the prompt.
	    get { return tbWartosc.Text; }
	    set { 
		tbWartosc.Text = value;
		btnOK_CheckState();
	    }
	}
    }
}
