/*
 * Modal confirmation dialog. The caller sets Naglowek and TekstPotwierdzenia, shows the form, and
 * treats DialogResult.OK from btnOK as consent. Anuluj, Esc (through CancelButton) or closing the
 * window give Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TeltaLia
{
	/// <summary>
	/// Prosi o potwierdzenie operacji; OK oznacza zgodę.
	/// </summary>
	public class FrmPotwierdzOperacje : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lTekst;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnAnuluj;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmPotwierdzOperacje()
		{
			InitializeComponent();
			// Keeps this child dialog off the taskbar.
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
			this.lTekst = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnAnuluj = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lTekst
			// 
			this.lTekst.Location = new System.Drawing.Point(8, 12);
			this.lTekst.Name = "lTekst";
			this.lTekst.Size = new System.Drawing.Size(300, 72);
			this.lTekst.TabIndex = 0;
			this.lTekst.Text = "Czy wykonać operację?";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(152, 92);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			// 
			// btnAnuluj
			// 
			this.btnAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnAnuluj.Location = new System.Drawing.Point(233, 92);
			this.btnAnuluj.Name = "btnAnuluj";
			this.btnAnuluj.TabIndex = 2;
			this.btnAnuluj.Text = "&Anuluj";
			// 
			// FrmPotwierdzOperacje
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnAnuluj;
			this.ClientSize = new System.Drawing.Size(316, 125);
			this.Controls.Add(this.btnAnuluj);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lTekst);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmPotwierdzOperacje";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Potwierdź operację";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Tytuł okna.
		/// </summary>
		public string Naglowek
		{
			// Write-only, so set it before showing the dialog.
			set { this.Text = value; }
		}

		/// <summary>
		/// Pytanie o potwierdzenie.
		/// </summary>
		public string TekstPotwierdzenia
		{
			// The label has a fixed 300 by 72 area. Long text wraps within it, and anything past
			// that area is not shown.
			set { lTekst.Text = value; }
		}
	}
}
