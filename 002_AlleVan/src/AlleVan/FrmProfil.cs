/*
 * Modal dialog that lists every name of ERodzajBazy and returns the chosen one as RodzajBazy; OK
 * or Enter closes it with DialogResult.OK, and Anuluj or Escape closes it with Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AlleVan
{
	/// <summary>
	/// Okno wyboru profilu aplikacji (rodzaju bazy).
	/// </summary>
	public class FrmProfil : System.Windows.Forms.Form
	{
		#region Zmienne prywatne
		private System.Windows.Forms.Label lProfil;
		private System.Windows.Forms.ListBox lbProfile;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnAnuluj;
		private System.ComponentModel.Container components = null;
		#endregion

		#region Konstruktory i destruktory
		public FrmProfil()
		{
			InitializeComponent();

			// Lista profili to nazwy rodzajów bazy.
			lbProfile.Items.AddRange(Enum.GetNames(typeof(ERodzajBazy)));
			// Preselecting the first item keeps SelectedItem non-null, so the RodzajBazy getter
			// can parse it even if the user just presses OK.
			lbProfile.SelectedIndex = 0;
			this.ShowInTaskbar = false;
		}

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
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lProfil = new System.Windows.Forms.Label();
			this.lbProfile = new System.Windows.Forms.ListBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnAnuluj = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lProfil
			// 
			this.lProfil.Location = new System.Drawing.Point(8, 8);
			this.lProfil.Name = "lProfil";
			this.lProfil.Size = new System.Drawing.Size(176, 16);
			this.lProfil.TabIndex = 0;
			this.lProfil.Text = "Wybierz profil aplikacji:";
			this.lProfil.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbProfile
			// 
			this.lbProfile.IntegralHeight = false;
			this.lbProfile.Location = new System.Drawing.Point(8, 24);
			this.lbProfile.Name = "lbProfile";
			this.lbProfile.Size = new System.Drawing.Size(176, 120);
			this.lbProfile.TabIndex = 1;
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(20, 152);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 2;
			this.btnOk.Text = "&OK";
			// 
			// btnAnuluj
			// 
			this.btnAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnAnuluj.Location = new System.Drawing.Point(100, 152);
			this.btnAnuluj.Name = "btnAnuluj";
			this.btnAnuluj.TabIndex = 3;
			this.btnAnuluj.Text = "&Anuluj";
			// 
			// FrmProfil
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnAnuluj;
			this.ClientSize = new System.Drawing.Size(195, 183);
			this.Controls.Add(this.btnAnuluj);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.lbProfile);
			this.Controls.Add(this.lProfil);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmProfil";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Profil aplikacji";
			this.ResumeLayout(false);

		}
		#endregion

		#region Metody publiczne
		/// <summary>
		/// Wybrany profil.
		/// </summary>
		public ERodzajBazy RodzajBazy
		{
			// The list holds the exact enum names, so Enum.Parse maps the selected text straight
			// back to its value.
			get { return (ERodzajBazy)Enum.Parse(typeof(ERodzajBazy), (string)lbProfile.SelectedItem); }
			// The selection is found by string equality with the enum name, for example "X"
			// selects the item "X".
			set { lbProfile.SelectedItem = value.ToString(); }
		}
		#endregion
	}
}
