/*
 * Runs SQL typed by hand against a SQL Server database and shows each result in a data grid on a
 * tab. Connection details are passed in through write-only properties and read when Execute is
 * clicked. The query text is split into batches on lines reading GO, and each batch is run through
 * one adapter and bound to the grid on the selected tab. Edited text is recorded in a history that
 * the arrow buttons walk through. Save writes the selected tab's DataSet to XML, and progress and
 * errors go to LogMessageEvent subscribers and message boxes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace TeltaLia
{
	public class FrmQueryByHand : Form
	{
		//zdarzenie log message
		public AlleVan.MessageEvent LogMessageEvent;

		private System.Windows.Forms.TabControl tcZakladki;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.Panel panQuery;
		private System.Windows.Forms.TextBox tbQuery;
		private System.Windows.Forms.Button btnPrev;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnExecute;
		private System.Windows.Forms.Button btnNewResult;
		private System.Windows.Forms.Button btnZapisz;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;


		/// <summary>
		/// Set by any edit of the query text and cleared after navigation or a successful run;
		/// while it is set, each executed batch is appended to the history.
		/// </summary>
		protected bool bZmiana = false;
		/// <summary>
		/// Position in alQueries of the recalled query, -1 while the history is empty; both arrow
		/// buttons are enabled from it.
		/// </summary>
		protected int iIndex = -1;
		/// <summary>
		/// One entry per executed batch, not per run of the whole text.
		/// </summary>
		protected ArrayList alQueries = new ArrayList();
		private System.Windows.Forms.Label lTimeout;
		private System.Windows.Forms.TextBox tbTimeout;

		
		/// <summary>
		/// Read only inside btnExecute_Click, so the properties below must be set before the first
		/// run.
		/// </summary>
		protected string m_strSerwer = "";
		protected string m_strUser = "";
		protected string m_strUserPwd = "";
		protected string m_strDatabase = "";


		private System.ComponentModel.Container components = null;

		public FrmQueryByHand()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Ikonka do taskbara
			ShowInTaskbar = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panQuery = new System.Windows.Forms.Panel();
			this.tbTimeout = new System.Windows.Forms.TextBox();
			this.btnNewResult = new System.Windows.Forms.Button();
			this.btnZapisz = new System.Windows.Forms.Button();
			this.btnExecute = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnPrev = new System.Windows.Forms.Button();
			this.tbQuery = new System.Windows.Forms.TextBox();
			this.lTimeout = new System.Windows.Forms.Label();
			this.tcZakladki = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.panQuery.SuspendLayout();
			this.tcZakladki.SuspendLayout();
			this.tabPage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// panQuery
			// 
			this.panQuery.Controls.Add(this.tbTimeout);
			this.panQuery.Controls.Add(this.btnNewResult);
			this.panQuery.Controls.Add(this.btnZapisz);
			this.panQuery.Controls.Add(this.btnExecute);
			this.panQuery.Controls.Add(this.btnNext);
			this.panQuery.Controls.Add(this.btnPrev);
			this.panQuery.Controls.Add(this.tbQuery);
			this.panQuery.Controls.Add(this.lTimeout);
			this.panQuery.Dock = System.Windows.Forms.DockStyle.Top;
			this.panQuery.Location = new System.Drawing.Point(0, 0);
			this.panQuery.Name = "panQuery";
			this.panQuery.Size = new System.Drawing.Size(574, 119);
			this.panQuery.TabIndex = 0;
			// 
			// tbTimeout
			// 
			this.tbTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.tbTimeout.Location = new System.Drawing.Point(505, 82);
			this.tbTimeout.Name = "tbTimeout";
			this.tbTimeout.Size = new System.Drawing.Size(53, 20);
			this.tbTimeout.TabIndex = 6;
			this.tbTimeout.Text = "3600";
			// 
			// btnNewResult
			// 
			this.btnNewResult.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNewResult.Location = new System.Drawing.Point(483, 52);
			this.btnNewResult.Name = "btnNewResult";
			this.btnNewResult.TabIndex = 5;
			this.btnNewResult.Text = "&Nowy wynik";
			this.btnNewResult.Click += new System.EventHandler(this.btnNewResult_Click);
			// 
			// btnZapisz
			// 
			this.btnZapisz.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnZapisz.Location = new System.Drawing.Point(483, 30);
			this.btnZapisz.Name = "btnZapisz";
			this.btnZapisz.TabIndex = 4;
			this.btnZapisz.Text = "Zapisz";
			this.btnZapisz.Click += new System.EventHandler(this.btnZapisz_Click);
			// 
			// btnExecute
			// 
			this.btnExecute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnExecute.Location = new System.Drawing.Point(483, 8);
			this.btnExecute.Name = "btnExecute";
			this.btnExecute.TabIndex = 3;
			this.btnExecute.Text = "&Wykonaj";
			this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
			// 
			// btnNext
			// 
			this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNext.Enabled = false;
			this.btnNext.Location = new System.Drawing.Point(460, 8);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(24, 23);
			this.btnNext.TabIndex = 2;
			this.btnNext.Text = "->";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnPrev
			// 
			this.btnPrev.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnPrev.Enabled = false;
			this.btnPrev.Location = new System.Drawing.Point(437, 8);
			this.btnPrev.Name = "btnPrev";
			this.btnPrev.Size = new System.Drawing.Size(24, 23);
			this.btnPrev.TabIndex = 1;
			this.btnPrev.Text = "<-";
			this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
			// 
			// tbQuery
			// 
			this.tbQuery.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.tbQuery.Location = new System.Drawing.Point(8, 8);
			this.tbQuery.MaxLength = 0;
			this.tbQuery.Multiline = true;
			this.tbQuery.Name = "tbQuery";
			this.tbQuery.Size = new System.Drawing.Size(416, 99);
			this.tbQuery.TabIndex = 0;
			this.tbQuery.Text = "";
			this.tbQuery.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
			// 
			// lTimeout
			// 
			this.lTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lTimeout.Location = new System.Drawing.Point(437, 84);
			this.lTimeout.Name = "lTimeout";
			this.lTimeout.Size = new System.Drawing.Size(63, 24);
			this.lTimeout.TabIndex = 7;
			this.lTimeout.Text = "Timeout [s]:";
			// 
			// tcZakladki
			// 
			this.tcZakladki.Controls.Add(this.tabPage1);
			this.tcZakladki.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tcZakladki.Location = new System.Drawing.Point(0, 119);
			this.tcZakladki.Name = "tcZakladki";
			this.tcZakladki.SelectedIndex = 0;
			this.tcZakladki.Size = new System.Drawing.Size(574, 342);
			this.tcZakladki.TabIndex = 1;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.dataGrid1);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(566, 316);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Wynik 1.";
			// 
			// dataGrid1
			// 
			this.dataGrid1.DataMember = "";
			this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.Location = new System.Drawing.Point(0, 0);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.Size = new System.Drawing.Size(566, 316);
			this.dataGrid1.TabIndex = 0;
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "xml";
			this.saveFileDialog.FileName = "doc1";
			this.saveFileDialog.Filter = "XML files|*.xml|All files|*.*";
			this.saveFileDialog.RestoreDirectory = true;
			// 
			// FrmQueryByHand
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(574, 461);
			this.Controls.Add(this.tcZakladki);
			this.Controls.Add(this.panQuery);
			this.Name = "FrmQueryByHand";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Dowolne zapytania";
			this.Load += new System.EventHandler(this.FrmQueryByHand_Load);
			this.panQuery.ResumeLayout(false);
			this.tcZakladki.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Without a subscriber, messages are dropped silently.
		/// </summary>
		protected void LogMessage(string msg)
		{
			if(LogMessageEvent!=null)
				LogMessageEvent(this, new AlleVan.MessageEventArgs(msg));
		}

		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{
			bZmiana = true;
		}

		private void btnNewResult_Click(object sender, System.EventArgs e)
		{
			// Each extra tab has its own grid, so later runs bind there and earlier results stay
			// on their tabs; with one tab open, the new one is numbered 2.
			DataGrid dgNowy = new DataGrid();
			dgNowy.Dock = DockStyle.Fill;
			TabPage tpNowa = new TabPage();
			tpNowa.Text = string.Format(AlleVan.VELMEFENStrings.GetString(1705), tcZakladki.TabPages.Count+1);
			tpNowa.Controls.Add(dgNowy);
			tcZakladki.TabPages.Add(tpNowa);
			tcZakladki.SelectedTab = tpNowa;
		}

		private void btnPrev_Click(object sender, System.EventArgs e)
		{
			if(iIndex>0)
			{
				iIndex--;
				tbQuery.Text = (string)alQueries[iIndex];
				// Assigning tbQuery.Text fires TextChanged, which sets bZmiana; clearing it
				// afterwards keeps a recalled query from being re-added when it is run unchanged.
				bZmiana = false;				
			}

			// Refreshed even when the index did not move, so the buttons always match the history.
			btnPrev.Enabled = (iIndex>0);
			btnNext.Enabled = (iIndex<alQueries.Count-1);
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			if(iIndex<alQueries.Count-1)
			{
				iIndex++;
				tbQuery.Text = (string)alQueries[iIndex];
				bZmiana = false;
			}

			btnPrev.Enabled = (iIndex>0);
			btnNext.Enabled = (iIndex<alQueries.Count-1);
		}

		public string Serwer
		{
			set{m_strSerwer = value;}
		}
		public string User
		{
			set{m_strUser = value;}
		}
		public string UserPwd
		{
			set{m_strUserPwd = value;}
		}
		public string Database
		{
			set{m_strDatabase = value;}
		}

		/// <summary>
		/// Builds a connection string from the four fields, splits the text, and runs every batch
		/// through the same command and adapter; Fill opens a closed connection itself and closes
		/// it again afterwards.
		/// </summary>
		private void btnExecute_Click(object sender, System.EventArgs e)
		{
			SqlConnection conn = null;
			string strOdpowiedz = "";			
			string strCaption = AlleVan.VELMEFENStrings.GetString(1704);

			SqlConnectionStringBuilder scsb = new SqlConnectionStringBuilder();
			scsb.DataSource = m_strSerwer;
			scsb.UserID = m_strUser;
			scsb.Password = m_strUserPwd;
			scsb.InitialCatalog = m_strDatabase;
			string strPolaczenie = scsb.ConnectionString;
			string[] tabQuery = null;
			SqlDataAdapter sda = null;
			DataSet ds = null;
			int iTimeout = 0;
			
			try
			{
				//trzeba rozbic Query na pojedyncze zapytania rozdzielone przez go (polecenie SqLowe nie wordpadowe)
				tabQuery = RozbijZapytania(tbQuery.Lines);
				// Empty or all-blank text gives a zero-length array, so no connection is made and
				// an error box is shown instead.
				if(tabQuery!=null && tabQuery.Length > 0)
				{
					conn = new SqlConnection(strPolaczenie);
					SqlCommand sc = new SqlCommand();
					sc.Connection = conn;
					
					//
					//Timeout
						try
						{
							// Text that does not parse as an int falls back to 3600 seconds, the
							// designer default.
							iTimeout = int.Parse(tbTimeout.Text);
						}
						catch
						{
							iTimeout = 3600;
						}
						sc.CommandTimeout = iTimeout;
					//
					
					sda = new SqlDataAdapter();
					sda.SelectCommand = sc;
					for(int i=0; i<tabQuery.Length; i++)
					{
						sc.CommandText = tabQuery[i];
						// A fresh DataSet per batch means that with several batches the grid ends
						// up showing the last batch's tables.
						ds = new DataSet();
						LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(1706), tabQuery[i]));

						sda.Fill(ds);
						LogMessage(AlleVan.VELMEFENStrings.GetString(1707));
						// Binds to the first DataGrid on the selected tab only.
						for(int j=0; j<tcZakladki.SelectedTab.Controls.Count; j++)
							if(tcZakladki.SelectedTab.Controls[j] is DataGrid)
							{
								((DataGrid)tcZakladki.SelectedTab.Controls[j]).DataSource = ds;
								break;
							}
						// For example, after editing text that holds two batches, a run adds two
						// entries and leaves iIndex on the second.
						if(bZmiana)
						{
							alQueries.Add(tabQuery[i]);
							iIndex = alQueries.Count-1;
						}
					}
					// The text is now in history, so running it again unchanged adds nothing.
					bZmiana = false;

					strOdpowiedz = AlleVan.VELMEFENStrings.GetString(1717);
					LogMessage(strOdpowiedz);
					MessageBox.Show(strOdpowiedz, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					strOdpowiedz = AlleVan.VELMEFENStrings.GetString(1715);
					LogMessage(strOdpowiedz);
					LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(1716), tbQuery.Text));
					strOdpowiedz += Environment.NewLine + AlleVan.VELMEFENStrings.GetString(1710);
					MessageBox.Show(strOdpowiedz, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch(Exception ex)
			{
				// A failure in one batch stops the loop; earlier batches have already run and may
				// already be bound and recorded, and bZmiana stays set.
				strOdpowiedz = AlleVan.VELMEFENStrings.GetString(1708);
				LogMessage(strOdpowiedz);
				LogMessage(AlleVan.VELMEFENStrings.GetString(1709)+ex.ToString());
				strOdpowiedz += Environment.NewLine+AlleVan.VELMEFENStrings.GetString(1710)+Environment.NewLine+AlleVan.VELMEFENStrings.GetString(1709)+ex.ToString();
				MessageBox.Show(strOdpowiedz, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// Covers the case where an exception leaves the connection open.
				if(conn!=null && conn.State!=ConnectionState.Closed)
					conn.Close();
			}
			
			btnPrev.Enabled = (iIndex>0);
			btnNext.Enabled = (iIndex<alQueries.Count-1);
		}

		/// <summary>
		/// Each kept line is followed by a newline; lines "SELECT 1", "go", "SELECT 2" give the two
		/// batches "SELECT 1" and "SELECT 2", each ending in a newline.
		/// </summary>
		protected string[] RozbijZapytania(string[] strLinijki)
		{
			ArrayList aList = null;
			string strBufor = "";
			string[] tabZapytania = null;

			aList = new ArrayList();

			for(int i=0; i<strLinijki.Length; i++)
			{
				// Only a line that is nothing but GO, in any case and with surrounding spaces
				// ignored, ends a batch, unless blank; GO inside a longer line stays in the SQL text.
				if(strLinijki[i].Trim().ToUpper()=="GO")
				{
					if(strBufor.Trim() != "")
						aList.Add(strBufor);
					strBufor = "";
				}
				else
					strBufor += strLinijki[i]+Environment.NewLine;
			}
			// Text after the last GO still forms a batch, unless blank. Empty input yields a zero-length array,
			// which the caller reports as an error instead of connecting.
			if(strBufor.Trim() != "")
				aList.Add(strBufor);

			// Copies the collected batches into a typed array for the caller.
			tabZapytania = new string[aList.Count];
			for(int i=0; i<aList.Count; i++)
				tabZapytania[i] = (string)aList[i];
			
			return(tabZapytania);
		}		

		private void btnZapisz_Click(object sender, System.EventArgs e)
		{
			string strOdpowiedz = "";
			string strCaption = AlleVan.VELMEFENStrings.GetString(1711);


			// Returns without showing the dialog when the selected tab's grid has nothing bound
			// yet.
			for(int i=0; i<tcZakladki.SelectedTab.Controls.Count; i++)
				if(tcZakladki.SelectedTab.Controls[i] is DataGrid)
				{
					if(((DataGrid)tcZakladki.SelectedTab.Controls[i]).DataSource == null)
						return;
				}

			if(saveFileDialog.ShowDialog()==DialogResult.OK)
			{
				try
				{
					LogMessage(string.Format(AlleVan.VELMEFENStrings.GetString(1712), saveFileDialog.FileName));				
					for(int i=0; i<tcZakladki.SelectedTab.Controls.Count; i++)
						if(tcZakladki.SelectedTab.Controls[i] is DataGrid)
						{
							((DataSet)((DataGrid)tcZakladki.SelectedTab.Controls[i]).DataSource).WriteXml(saveFileDialog.FileName, XmlWriteMode.WriteSchema);
							break;
						}
					LogMessage(AlleVan.VELMEFENStrings.GetString(1713));
				}
				catch(Exception ex)
				{
					strOdpowiedz = AlleVan.VELMEFENStrings.GetString(1714);
					LogMessage(strOdpowiedz);
					LogMessage(AlleVan.VELMEFENStrings.GetString(1709)+ex.ToString());
					strOdpowiedz += Environment.NewLine+AlleVan.VELMEFENStrings.GetString(1710)+Environment.NewLine+AlleVan.VELMEFENStrings.GetString(1709)+ex.ToString();
					MessageBox.Show(strOdpowiedz, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void FrmQueryByHand_Load(object sender, System.EventArgs e)
		{
			// Replaces the designer captions with localized text once the form loads.
			UstawNapisy();
		}

		protected void UstawNapisy()
		{
			btnNewResult.Text = AlleVan.VELMEFENStrings.GetString(1700);
			btnZapisz.Text	= AlleVan.VELMEFENStrings.GetString(1701);
			btnExecute.Text = AlleVan.VELMEFENStrings.GetString(1702);
			// Only the first tab is renamed here; added tabs take their caption from string 1705
			// when they are created.
			tabPage1.Text	= AlleVan.VELMEFENStrings.GetString(1703);
			Text			= AlleVan.VELMEFENStrings.GetString(1704);
		}
	}
}
