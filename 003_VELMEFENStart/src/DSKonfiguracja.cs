/*
 * Holds the launcher's connection and startup settings in one table, Konfiguracja, whose columns
 * are Serwer, Login, Haslo, Baza, Profil and AktualizujAutomatycznie. Callers read and write them
 * through KonfiguracjaRow properties. Text properties never throw: an unset value reads as an
 * empty string. The boolean property throws when unset, so it pairs with
 * IsAktualizujAutomatycznieNull and SetAktualizujAutomatycznieNull. Other code reads settings from
 * row 0, so the table must hold at least one row before those settings are used.
 */
namespace VELMEFENStart {
    using System;
    using System.Data;

    /// <summary>
    ///Represents a strongly typed in-memory cache of data: konfig.xml of the launcher.
    ///</summary>
    public class DSKonfiguracja : DataSet {

        /// <summary>
        /// The only table; the Konfiguracja property returns it.
        /// </summary>
        private KonfiguracjaDataTable tableKonfiguracja;

        public DSKonfiguracja() {
            this.DataSetName = "DSKonfiguracja";
            // DataSetName and Namespace set the root element name and XML namespace that this
            // DataSet uses for its XML form.
            this.Namespace = "http://tempuri.org/DSKonfiguracja.xsd";
            this.tableKonfiguracja = new KonfiguracjaDataTable();
            this.Tables.Add(this.tableKonfiguracja);
        }

        public KonfiguracjaDataTable Konfiguracja {
            get {
                return this.tableKonfiguracja;
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public class KonfiguracjaDataTable : DataTable {

            private DataColumn columnSerwer;
            private DataColumn columnLogin;
            private DataColumn columnHaslo;
            private DataColumn columnBaza;
            private DataColumn columnProfil;
            private DataColumn columnAktualizujAutomatycznie;

            /// <summary>
            /// The constructor is internal, so the table is only created by DSKonfiguracja; the
            /// column names here are also the XML element names.
            /// </summary>
            internal KonfiguracjaDataTable() : base("Konfiguracja") {
                this.columnSerwer = new DataColumn("Serwer", typeof(string));
                this.Columns.Add(this.columnSerwer);
                this.columnLogin = new DataColumn("Login", typeof(string));
                this.Columns.Add(this.columnLogin);
                this.columnHaslo = new DataColumn("Haslo", typeof(string));
                this.Columns.Add(this.columnHaslo);
                this.columnBaza = new DataColumn("Baza", typeof(string));
                this.Columns.Add(this.columnBaza);
                this.columnProfil = new DataColumn("Profil", typeof(string));
                this.Columns.Add(this.columnProfil);
                // This is the only non-string column, which is why its getter needs the null-check
                // pair below.
                this.columnAktualizujAutomatycznie = new DataColumn("AktualizujAutomatycznie", typeof(bool));
                this.Columns.Add(this.columnAktualizujAutomatycznie);
            }

            /// <summary>
            /// Internal column accessors let KonfiguracjaRow index by DataColumn without lookups by
            /// name.
            /// </summary>
            internal DataColumn SerwerColumn { get { return this.columnSerwer; } }
            internal DataColumn LoginColumn { get { return this.columnLogin; } }
            internal DataColumn HasloColumn { get { return this.columnHaslo; } }
            internal DataColumn BazaColumn { get { return this.columnBaza; } }
            internal DataColumn ProfilColumn { get { return this.columnProfil; } }
            internal DataColumn AktualizujAutomatycznieColumn { get { return this.columnAktualizujAutomatycznie; } }

            /// <summary>
            /// Callers use index 0 as the single configuration row; an empty table makes that index
            /// throw.
            /// </summary>
            public KonfiguracjaRow this[int index] {
                get {
                    return ((KonfiguracjaRow)(this.Rows[index]));
                }
            }

            /// <summary>
            /// The row is detached until AddKonfiguracjaRow adds it.
            /// </summary>
            public KonfiguracjaRow NewKonfiguracjaRow() {
                return ((KonfiguracjaRow)(this.NewRow()));
            }

            public void AddKonfiguracjaRow(KonfiguracjaRow row) {
                this.Rows.Add(row);
            }

            /// <summary>
            /// Every row, including rows read from XML, is built here, which makes the casts to
            /// KonfiguracjaRow valid.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new KonfiguracjaRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(KonfiguracjaRow);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public class KonfiguracjaRow : DataRow {

            private KonfiguracjaDataTable tableKonfiguracja;

            internal KonfiguracjaRow(DataRowBuilder rb) : base(rb) {
                // Caches the typed table so each property reaches its column directly.
                this.tableKonfiguracja = ((KonfiguracjaDataTable)(this.Table));
            }

            public string Serwer {
                // An unset Serwer reads as "", not as an exception.
                get { return this.Tekst(this.tableKonfiguracja.SerwerColumn); }
                set { this[this.tableKonfiguracja.SerwerColumn] = value; }
            }

            public string Login {
                get { return this.Tekst(this.tableKonfiguracja.LoginColumn); }
                set { this[this.tableKonfiguracja.LoginColumn] = value; }
            }

            public string Haslo {
                // Haslo follows the same rule as the other text columns and returns "" when unset.
                get { return this.Tekst(this.tableKonfiguracja.HasloColumn); }
                set { this[this.tableKonfiguracja.HasloColumn] = value; }
            }

            public string Baza {
                get { return this.Tekst(this.tableKonfiguracja.BazaColumn); }
                set { this[this.tableKonfiguracja.BazaColumn] = value; }
            }

            public string Profil {
                get { return this.Tekst(this.tableKonfiguracja.ProfilColumn); }
                set { this[this.tableKonfiguracja.ProfilColumn] = value; }
            }

            public bool AktualizujAutomatycznie {
                get {
                    try {
                        // Casting DBNull to bool throws InvalidCastException, which is rethrown as
                        // StrongTypingException below.
                        return ((bool)(this[this.tableKonfiguracja.AktualizujAutomatycznieColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'AktualizujAutomatycznie\' in table \'Konfiguracja\' is DBNull.", e);
                    }
                }
                set { this[this.tableKonfiguracja.AktualizujAutomatycznieColumn] = value; }
            }

            /// <summary>
            /// Checking this first avoids the exception the getter throws for an unset value.
            /// </summary>
            public bool IsAktualizujAutomatycznieNull() {
                return this.IsNull(this.tableKonfiguracja.AktualizujAutomatycznieColumn);
            }

            public void SetAktualizujAutomatycznieNull() {
                // Convert.DBNull marks the value as unset, so the getter throws and
                // IsAktualizujAutomatycznieNull returns true.
                this[this.tableKonfiguracja.AktualizujAutomatycznieColumn] = Convert.DBNull;
            }

            // Missing text columns read as empty strings, so a konfig.xml without an element
            // still gives a usable row.
            private string Tekst(DataColumn column) {
                // IsNull is true for DBNull, so both a missing element and an explicit null map to
                // "".
                if (this.IsNull(column))
                    return string.Empty;
                return ((string)(this[column]));
            }
        }
    }
}
