using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace AlleVan
{
	/// <summary>
	/// Summary description for FrmZmienJezyk.
	/// </summary>
	public class FrmZmienJezyk : System.Windows.Forms.Form
	{
		#region Zmienne prywatne
		private System.Windows.Forms.Label lJezyk;
		private System.Windows.Forms.ListBox lbJezyki;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnAnuluj;
		private System.ComponentModel.Container components = null;

		// Lista pliku językowych do odnalezienia
		// Klucz: Język
		// Wartość: Pełna ścieżka do pliku
		//
		private System.Collections.SortedList m_slLista = null;
		#endregion

		#region Konstruktory i destruktory
		/// <summary>
		/// ShowInTaskbar is set after InitializeComponent, so a designer regeneration cannot
		/// overwrite it.
		/// </summary>
		public FrmZmienJezyk()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Nie można zmienić parametrów okna na etapie projektowania, dlatego:
			//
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lJezyk = new System.Windows.Forms.Label();
			this.lbJezyki = new System.Windows.Forms.ListBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnAnuluj = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lJezyk
			// 
			this.lJezyk.Location = new System.Drawing.Point(8, 8);
			this.lJezyk.Name = "lJezyk";
			this.lJezyk.Size = new System.Drawing.Size(100, 12);
			this.lJezyk.TabIndex = 0;
			this.lJezyk.Text = "Wybierz język:";
			this.lJezyk.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbJezyki
			// 
			this.lbJezyki.IntegralHeight = false;
			this.lbJezyki.Location = new System.Drawing.Point(8, 24);
			this.lbJezyki.Name = "lbJezyki";
			this.lbJezyki.Size = new System.Drawing.Size(176, 216);
			this.lbJezyki.TabIndex = 1;
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(20, 248);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 2;
			this.btnOk.Text = "&OK";
			// 
			// btnAnuluj
			// 
			this.btnAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnAnuluj.Location = new System.Drawing.Point(100, 248);
			this.btnAnuluj.Name = "btnAnuluj";
			this.btnAnuluj.TabIndex = 3;
			this.btnAnuluj.Text = "&Anuluj";
			// 
			// FrmZmienJezyk
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnAnuluj;
			this.ClientSize = new System.Drawing.Size(195, 279);
			this.Controls.Add(this.btnAnuluj);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.lbJezyki);
			this.Controls.Add(this.lJezyk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "FrmZmienJezyk";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Język aplikacji";
			this.Load += new System.EventHandler(this.FrmZmienJezyk_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region Metody prywatne

		private void FrmZmienJezyk_Load(object sender, System.EventArgs e)
		{
			// Ustaw napisy w okienku
			//
			UstawNapisy();

			// Plik do odnalezienia wszystkich dostępnych języków
			//
			string[] fileNames=null;

			// Plik do odnalezienia nazwy języka
			//
			System.IO.StreamReader oStreamReader=null;

			// Wszystkie języki obsługiwane przez aplikację znajdują się
			// w katalogu aplikacji. Każdy z tych plików ma rozszerzenie .lng.
			// Załaduj wszystkie pliki, odczytaj z nich nazwy języków, oraz zbuduj
			// listę nazw, i listę wybieralną w oknie
			//
			m_slLista=new System.Collections.SortedList();
			// The first line of each .lng file is taken as the language's display name.
			string strNazwaJezyka="";

			// Przeszukaj katalog aplikacji w poszukiwaniu plików z rozszerzeniem .lng
			//
			fileNames=System.IO.Directory.GetFiles(Application.StartupPath,"*.lng");

			// Only the first file per display name is kept. The list box shows names in the order
			// GetFiles returns them, while m_slLista serves only for lookup from name to path.
			for(int i=0;i<fileNames.Length;i++)
			{
				// Otwórz plik do odczytu
				//
				oStreamReader=new System.IO.StreamReader(fileNames[i]);
				// The finally block closes the reader even if ReadLine throws. An error from
				// opening the file still leaves Load with an exception. An empty file yields null
				// and is skipped.
				try
				{
					// Nazwa języka znajduje się w 1 linijce
					//
					strNazwaJezyka=oStreamReader.ReadLine();

					// Dodaj nazwę jezyka do listy, jęśli nazwa jest dostępna i jeszcze jej nie ma
					//
					if(strNazwaJezyka!=null && !m_slLista.ContainsKey(strNazwaJezyka))
					{
						// Dodaj nazwę języka do listy, aby nazwy były zawsze posortowane alfabetycznie
						//
						m_slLista.Add(strNazwaJezyka,fileNames[i]);

						// Dodaj nazwę języka do listy
						//
						lbJezyki.Items.Add(strNazwaJezyka);
					}
				}
				finally
				{
					// Zamknij plik
					//
					oStreamReader.Close();
				}
			}

			// Zaznacz pierwszy item
			//
			if(lbJezyki.Items.Count>0)
				lbJezyki.SelectedIndex=0;
		}
		#endregion

		#region Metody publiczne
		/// <summary>
		/// Depends on m_slLista being filled by Load. Before that, SelectedItem is null and an
		/// empty string comes back.
		/// </summary>
		public string WybranyJezyk
		{
			get
			{
				// Nic nie wybrano (brak plików językowych): plik podstawowy
				//
				if(lbJezyki.SelectedItem==null)
					return "";

				// Uzyskaj tłumaczenie dla języka
				//
				System.IO.FileInfo fiNazwaPliku=new System.IO.FileInfo((string)m_slLista[(string)lbJezyki.SelectedItem]);

				// Only the file name is returned, without the directory; for example, a path
				// ending in \x.lng gives "x.lng".
				return fiNazwaPliku.Name;
			}
		}
		#endregion

		#region Metody protected
		/// <summary>
		/// Ustawia napisy w oknie
		/// </summary>
		protected void UstawNapisy()
		{
			// The designer texts are only defaults; these replace them when the form loads.
			this.lJezyk.Text=VELMEFENStrings.GetString(1300);
			this.btnOk.Text=VELMEFENStrings.GetString(1301);
			this.btnAnuluj.Text=VELMEFENStrings.GetString(1302);
			this.Text=VELMEFENStrings.GetString(1303);
		}
		#endregion
	}
}
