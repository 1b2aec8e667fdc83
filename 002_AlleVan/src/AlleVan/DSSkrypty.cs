/*
 * Keeps a list of named scripts in one table, Skrypty, whose rows expose the string columns Nazwa
 * and Tresc as typed properties. The DataSet's InitClass creates the table, and the table's own
 * InitClass creates its columns. Rows come from NewRowFromBuilder, so every row is a SkryptyRow
 * tied to its table. Clone, at both the DataSet and the table level, re-reads the cached table and
 * column references by name so the clone uses its own objects. A row from NewSkryptyRow is
 * detached until AddSkryptyRow puts it in the table.
 */
namespace AlleVan {
    using System;

    // Typed DataSet for scripts.ini (VELMEFENScriptsINI): a script's name and its text.
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlRootAttribute("DSSkrypty")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    public partial class DSSkrypty : global::System.Data.DataSet {

        /// <summary>
        /// Cached reference that the Skrypty property returns; InitVars refreshes it after cloning.
        /// </summary>
        private SkryptyDataTable tableSkrypty;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public DSSkrypty() {
            // BeginInit and EndInit bracket the schema setup in InitClass as one initialization.
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public SkryptyDataTable Skrypty { get { return this.tableSkrypty; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            DSSkrypty cln = ((DSSkrypty)(base.Clone()));
            // Without this, the clone's Skrypty property would not be re-read from the clone's own
            // Tables collection.
            cln.InitVars();
            return cln;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars() {
            this.tableSkrypty = ((SkryptyDataTable)(base.Tables["Skrypty"]));
            // The null check keeps InitVars from failing if the table named "Skrypty" is absent.
            if ((this.tableSkrypty != null)) this.tableSkrypty.InitVars();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "DSSkrypty";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/DSSkrypty.xsd";
            // A fixed en-US locale makes string comparisons in this DataSet independent of the
            // machine's culture.
            this.Locale = new global::System.Globalization.CultureInfo("en-US");
            this.tableSkrypty = new SkryptyDataTable();
            base.Tables.Add(this.tableSkrypty);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Serializable()]
        public partial class SkryptyDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnNazwa;

            private global::System.Data.DataColumn columnTresc;

            public SkryptyDataTable() {
                // The table name must be "Skrypty", because InitVars looks the table up by that
                // name.
                this.TableName = "Skrypty";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn NazwaColumn { get { return this.columnNazwa; } }

            public global::System.Data.DataColumn TrescColumn { get { return this.columnTresc; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            /// <summary>
            /// Casting is safe because GetRowType and NewRowFromBuilder make every row a
            /// SkryptyRow; an index outside 0..Count-1 throws.
            /// </summary>
            public SkryptyRow this[int index] { get { return ((SkryptyRow)(this.Rows[index])); } }

            /// <summary>
            /// The row gets both columns but stays detached until AddSkryptyRow.
            /// </summary>
            public SkryptyRow NewSkryptyRow() { return ((SkryptyRow)(this.NewRow())); }

            public void AddSkryptyRow(SkryptyRow row) { this.Rows.Add(row); }

            /// <summary>
            /// Enumerates the rows themselves, so a foreach over the table yields SkryptyRow
            /// objects typed as object.
            /// </summary>
            public virtual global::System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            public override global::System.Data.DataTable Clone() {
                SkryptyDataTable cln = ((SkryptyDataTable)(base.Clone()));
                // Re-binds columnNazwa and columnTresc to the clone's columns so the row accessors
                // read the right table.
                cln.InitVars();
                return cln;
            }

            /// <summary>
            /// Lets the DataTable cloning machinery create a SkryptyDataTable rather than a plain
            /// DataTable.
            /// </summary>
            protected override global::System.Data.DataTable CreateInstance() { return new SkryptyDataTable(); }

            internal void InitVars() {
                // These lookups match the names given in InitClass, so a renamed column would
                // leave the field null.
                this.columnNazwa = base.Columns["Nazwa"];
                this.columnTresc = base.Columns["Tresc"];
            }

            private void InitClass() {
                // The null default value means a fresh row holds DBNull in this column until it is
                // set.
                this.columnNazwa = new global::System.Data.DataColumn("Nazwa", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNazwa);
                this.columnTresc = new global::System.Data.DataColumn("Tresc", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTresc);
            }

            /// <summary>
            /// Every row, including rows loaded from XML, is created here, which is what makes the
            /// casts to SkryptyRow valid.
            /// </summary>
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) { return new SkryptyRow(builder); }

            protected override global::System.Type GetRowType() { return typeof(SkryptyRow); }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class SkryptyRow : global::System.Data.DataRow {

            private SkryptyDataTable tableSkrypty;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SkryptyRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                // Caching the typed table lets the properties reach NazwaColumn and TrescColumn
                // without a cast on each access.
                this.tableSkrypty = ((SkryptyDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Nazwa {
                get {
                    try {
                        // Casting DBNull to string throws InvalidCastException, so reading a
                        // column that was never set ends in the exception below.
                        return ((string)(this[this.tableSkrypty.NazwaColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Nazwa\' in table \'Skrypty\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSkrypty.NazwaColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Tresc {
                get {
                    try {
                        // Same rule as Nazwa: an unset Tresc throws StrongTypingException rather
                        // than returning null.
                        return ((string)(this[this.tableSkrypty.TrescColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Tresc\' in table \'Skrypty\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSkrypty.TrescColumn] = value;
                }
            }
        }
    }
}
