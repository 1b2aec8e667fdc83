namespace VELMEFENStart {
    using System.Data;

    /// <summary>
    ///Represents a strongly typed in-memory cache of data: the profiles the launcher can start.
    ///</summary>
    public class DSProfil : DataSet {

        private ProfilDataTable tableProfil;

        public DSProfil() {
            this.DataSetName = "DSProfil";
            this.Namespace = "http://tempuri.org/DSProfil.xsd";
            this.tableProfil = new ProfilDataTable();
            this.Tables.Add(this.tableProfil);
        }

        public ProfilDataTable Profil {
            get {
                return this.tableProfil;
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class. Nazwa is shown to the user, Kod is the
        ///value stored in the Profil column of konfig.xml.
        ///</summary>
        public class ProfilDataTable : DataTable {

            internal ProfilDataTable() : base("Profil") {
                this.Columns.Add("Nazwa", typeof(string));
                this.Columns.Add("Kod", typeof(string));
            }

            public void AddProfilRow(string Nazwa, string Kod) {
                this.Rows.Add(new object[] { Nazwa, Kod });
            }
        }
    }
}
