/*
 * Holds, in eleven typed tables, paired _Old and _New values for schema properties such as type,
 * precision, scale, collation, identity seed, clustering, fill factor and file group, along with
 * change flags, command text, dependency rows and a single long version value. The DSObiekty
 * constructor runs InitClass, which creates each typed table and adds it to Tables; each table
 * builds its own columns and defaults in its own InitClass. InitVars rebinds the cached table and
 * column fields by name after Clone. Every table except KluczeObce_Kolumny and Wersje sends
 * OnRowChanged through UstawDomyslne, which fills still-null defaulted columns when a row is
 * added.
 */
namespace AlleVan {
    using System;

    public partial class DSObiekty : global::System.Data.DataSet {

        /// <summary>
        /// Cached references to the typed tables. InitClass creates them, and InitVars re-reads
        /// them from base.Tables by name after Clone. The typed properties below return these
        /// fields without any lookup. Each field has to be the same instance that sits in this
        /// dataset's Tables under the matching name; otherwise the typed accessors and the untyped
        /// collection would disagree about which table is meant.
        /// </summary>
        private TabeleDataTable tableTabele;
        private KolumnyDataTable tableKolumny;
        private ObiektyDataTable tableObiekty;
        private PowiazaniaDataTable tablePowiazania;
        private IndeksyDataTable tableIndeksy;
        private Indeksy_KolumnyDataTable tableIndeksy_Kolumny;
        private KluczeObceDataTable tableKluczeObce;
        private KluczeObce_KolumnyDataTable tableKluczeObce_Kolumny;
        private CheckConstrDataTable tableCheckConstr;
        private DefaultConstrDataTable tableDefaultConstr;
        private WersjeDataTable tableWersje;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public DSObiekty() {
            // BeginInit and EndInit bracket InitClass, so the tables it adds and the settings it
            // makes are finalized together at EndInit. The dataset is complete only once the
            // constructor returns.
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        /// <summary>
        /// The typed table properties return the cached fields as they are. If InitVars finds no
        /// table of the expected name in Tables, the field is null and the property returns null.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public TabeleDataTable Tabele { get { return this.tableTabele; } }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public KolumnyDataTable Kolumny { get { return this.tableKolumny; } }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ObiektyDataTable Obiekty { get { return this.tableObiekty; } }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public PowiazaniaDataTable Powiazania { get { return this.tablePowiazania; } }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public IndeksyDataTable Indeksy { get { return this.tableIndeksy; } }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public Indeksy_KolumnyDataTable Indeksy_Kolumny { get { return this.tableIndeksy_Kolumny; } }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public KluczeObceDataTable KluczeObce { get { return this.tableKluczeObce; } }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public KluczeObce_KolumnyDataTable KluczeObce_Kolumny { get { return this.tableKluczeObce_Kolumny; } }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public CheckConstrDataTable CheckConstr { get { return this.tableCheckConstr; } }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public DefaultConstrDataTable DefaultConstr { get { return this.tableDefaultConstr; } }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public WersjeDataTable Wersje { get { return this.tableWersje; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            // base.Clone creates a new DSObiekty and copies this dataset's structure into it, but
            // not its rows. InitVars then binds the clone's cached fields to the tables in the
            // clone's own Tables collection, so cln.Tabele and cln.Tables["Tabele"] are the same
            // object.
            DSObiekty cln = ((DSObiekty)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            // Serializes this dataset's XSD into memory and parses it back, so the schema offered
            // for XML serialization matches the columns that InitClass built. XmlTextWriter with a
            // null encoding writes UTF-8, which XmlTextReader reads by default.
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            // Rewinds the stream after writing. Without this, the reader would start at the end of
            // the written schema and find nothing to parse.
            stream.Position = 0;
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars() {
            // Each table is fetched by the name its constructor set and cast to its typed class. A
            // plain DataTable under that name would make the cast throw InvalidCastException,
            // while a missing name yields null.
            this.tableTabele = ((TabeleDataTable)(base.Tables["Tabele"]));
            // The null check lets a table be absent, which leaves its field null. When the table
            // is present, its own InitVars rebinds its cached DataColumn fields, which a cloned
            // table needs. The same two-step pattern repeats for the other ten tables.
            if ((this.tableTabele != null)) this.tableTabele.InitVars();
            this.tableKolumny = ((KolumnyDataTable)(base.Tables["Kolumny"]));
            if ((this.tableKolumny != null)) this.tableKolumny.InitVars();
            this.tableObiekty = ((ObiektyDataTable)(base.Tables["Obiekty"]));
            if ((this.tableObiekty != null)) this.tableObiekty.InitVars();
            this.tablePowiazania = ((PowiazaniaDataTable)(base.Tables["Powiazania"]));
            if ((this.tablePowiazania != null)) this.tablePowiazania.InitVars();
            this.tableIndeksy = ((IndeksyDataTable)(base.Tables["Indeksy"]));
            if ((this.tableIndeksy != null)) this.tableIndeksy.InitVars();
            this.tableIndeksy_Kolumny = ((Indeksy_KolumnyDataTable)(base.Tables["Indeksy_Kolumny"]));
            if ((this.tableIndeksy_Kolumny != null)) this.tableIndeksy_Kolumny.InitVars();
            this.tableKluczeObce = ((KluczeObceDataTable)(base.Tables["KluczeObce"]));
            if ((this.tableKluczeObce != null)) this.tableKluczeObce.InitVars();
            this.tableKluczeObce_Kolumny = ((KluczeObce_KolumnyDataTable)(base.Tables["KluczeObce_Kolumny"]));
            if ((this.tableKluczeObce_Kolumny != null)) this.tableKluczeObce_Kolumny.InitVars();
            this.tableCheckConstr = ((CheckConstrDataTable)(base.Tables["CheckConstr"]));
            if ((this.tableCheckConstr != null)) this.tableCheckConstr.InitVars();
            this.tableDefaultConstr = ((DefaultConstrDataTable)(base.Tables["DefaultConstr"]));
            if ((this.tableDefaultConstr != null)) this.tableDefaultConstr.InitVars();
            this.tableWersje = ((WersjeDataTable)(base.Tables["Wersje"]));
            if ((this.tableWersje != null)) this.tableWersje.InitVars();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            // DataSetName and Namespace become the root element name and target namespace of the
            // XML and XSD this dataset writes. GetTypedDataSetSchema looks up the XmlSchemaSet by
            // that namespace.
            this.DataSetName = "DSObiekty";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/DSObiekty.xsd";
            // A fixed en-US locale is set before the tables are added. Each table has no locale of
            // its own, so it uses this one for string comparison, sorting and filtering, whatever
            // the culture of the machine.
            this.Locale = new global::System.Globalization.CultureInfo("en-US");
            // Tables are added in this order, which is their index order in base.Tables: Tabele is
            // Tables[0] and Wersje is Tables[10]. Each typed table's constructor has already built
            // its columns and defaults before the table is added here.
            this.tableTabele = new TabeleDataTable();
            base.Tables.Add(this.tableTabele);
            this.tableKolumny = new KolumnyDataTable();
            base.Tables.Add(this.tableKolumny);
            this.tableObiekty = new ObiektyDataTable();
            base.Tables.Add(this.tableObiekty);
            this.tablePowiazania = new PowiazaniaDataTable();
            base.Tables.Add(this.tablePowiazania);
            this.tableIndeksy = new IndeksyDataTable();
            base.Tables.Add(this.tableIndeksy);
            this.tableIndeksy_Kolumny = new Indeksy_KolumnyDataTable();
            base.Tables.Add(this.tableIndeksy_Kolumny);
            this.tableKluczeObce = new KluczeObceDataTable();
            base.Tables.Add(this.tableKluczeObce);
            this.tableKluczeObce_Kolumny = new KluczeObce_KolumnyDataTable();
            base.Tables.Add(this.tableKluczeObce_Kolumny);
            this.tableCheckConstr = new CheckConstrDataTable();
            base.Tables.Add(this.tableCheckConstr);
            this.tableDefaultConstr = new DefaultConstrDataTable();
            base.Tables.Add(this.tableDefaultConstr);
            this.tableWersje = new WersjeDataTable();
            base.Tables.Add(this.tableWersje);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            // Creates a throwaway DSObiekty only to obtain its schema. Each call therefore pays
            // for building all eleven tables and for writing and re-reading the XSD.
            DSObiekty ds = new DSObiekty();
            // The returned complex type holds only a sequence with an xs:any in this dataset's
            // namespace, so any element from the registered schema validates there. The real table
            // definitions travel in the schema that is added to xs.
            global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
            global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
            global::System.Xml.Schema.XmlSchemaAny any = new global::System.Xml.Schema.XmlSchemaAny();
            any.Namespace = ds.Namespace;
            sequence.Items.Add(any);
            type.Particle = sequence;
            global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
            // Adds the schema only if xs has none with the same target namespace, so calling this
            // repeatedly with the same set registers the schema once.
            if (!xs.Contains(dsSchema.TargetNamespace)) xs.Add(dsSchema);
            return type;
        }

        // ReadXml under Mono leaves a column missing from the XML as DBNull even if it has a
        // DefaultValue; set such columns to their default when the row is added.
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal static void UstawDomyslne(global::System.Data.DataRowChangeEventArgs e) {
            // Only additions are handled. The assignments below change a row that is already in
            // the table, which raises RowChanged again with Action Change. That nested call
            // returns here at once, so filling defaults never recurses.
            if ((e.Action != global::System.Data.DataRowAction.Add)) return;
            // Walks every column of the row's table. Columns whose DefaultValue is DBNull are
            // passed over; these include the auto-increment ID columns and every column InitClass
            // gives no default.
            foreach (global::System.Data.DataColumn col in e.Row.Table.Columns) {
                // Example: a Tabele row added with CzyIstnieje and ZaleznaOd null gets CzyIstnieje
                // = false and ZaleznaOd = 0. A column that a caller set to DBNull on purpose
                // before adding is overwritten too. To keep DBNull in a defaulted column, set it
                // after the row has been added.
                if (((col.DefaultValue != global::System.DBNull.Value) && e.Row.IsNull(col))) e.Row[col] = col.DefaultValue;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Serializable()]
        public partial class TabeleDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            /// <summary>
            /// Each TabeleDataTable row carries a Nazwa, an auto-increment ID_Tabeli, sysobjects_ID
            /// and FileGroup values under _Old and _New, the ints ZaleznaOd and
            /// IdxInTableRelations, and the flags CzyIstnieje, CzyUtworzyc, CzyZmiana and
            /// CzyPrzetworzono. InitClass sets these fields and InitVars rebinds them by name.
            /// </summary>
            private global::System.Data.DataColumn columnNazwa;
            private global::System.Data.DataColumn columnID_Tabeli;
            private global::System.Data.DataColumn columnCzyIstnieje;
            private global::System.Data.DataColumn columnCzyUtworzyc;
            private global::System.Data.DataColumn columnsysobjects_ID_Old;
            private global::System.Data.DataColumn columnFileGroup_Old;
            private global::System.Data.DataColumn columnsysobjects_ID_New;
            private global::System.Data.DataColumn columnFileGroup_New;
            private global::System.Data.DataColumn columnCzyZmiana;
            private global::System.Data.DataColumn columnZaleznaOd;
            private global::System.Data.DataColumn columnCzyPrzetworzono;
            private global::System.Data.DataColumn columnIdxInTableRelations;

            public TabeleDataTable() {
                // TableName is set before InitClass and is the key DSObiekty.InitVars uses to find
                // this table in base.Tables. Renaming it here without changing that lookup would
                // leave the dataset's Tabele property null after Clone.
                this.TableName = "Tabele";
                // BeginInit and EndInit around InitClass hold back the table's initialization work
                // until all columns and defaults exist, as the dataset constructor does for the
                // tables.
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            /// <summary>
            /// The column accessors return the cached DataColumn objects, so code can index rows by
            /// column object instead of by name. They are valid only for the table instance whose
            /// InitClass or InitVars filled them.
            /// </summary>
            public global::System.Data.DataColumn NazwaColumn { get { return this.columnNazwa; } }
            public global::System.Data.DataColumn ID_TabeliColumn { get { return this.columnID_Tabeli; } }
            public global::System.Data.DataColumn CzyIstniejeColumn { get { return this.columnCzyIstnieje; } }
            public global::System.Data.DataColumn CzyUtworzycColumn { get { return this.columnCzyUtworzyc; } }
            public global::System.Data.DataColumn sysobjects_ID_OldColumn { get { return this.columnsysobjects_ID_Old; } }
            public global::System.Data.DataColumn FileGroup_OldColumn { get { return this.columnFileGroup_Old; } }
            public global::System.Data.DataColumn sysobjects_ID_NewColumn { get { return this.columnsysobjects_ID_New; } }
            public global::System.Data.DataColumn FileGroup_NewColumn { get { return this.columnFileGroup_New; } }
            public global::System.Data.DataColumn CzyZmianaColumn { get { return this.columnCzyZmiana; } }
            public global::System.Data.DataColumn ZaleznaOdColumn { get { return this.columnZaleznaOd; } }
            public global::System.Data.DataColumn CzyPrzetworzonoColumn { get { return this.columnCzyPrzetworzono; } }
            public global::System.Data.DataColumn IdxInTableRelationsColumn { get { return this.columnIdxInTableRelations; } }

            /// <summary>
            /// Count mirrors Rows.Count. Browsable(false) keeps it out of designer property lists.
            /// </summary>
            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            /// <summary>
            /// Returns the row at a position in Rows, cast to TabeleRow. An index outside
            /// 0..Count-1 makes the Rows collection throw IndexOutOfRangeException.
            /// </summary>
            public TabeleRow this[int index] { get { return ((TabeleRow)(this.Rows[index])); } }

            /// <summary>
            /// NewRow builds the row through NewRowFromBuilder, so the cast to TabeleRow holds. The
            /// row starts detached, with column defaults applied and ID_Tabeli taken from the
            /// auto-increment counter. It joins the table only through AddTabeleRow.
            /// </summary>
            public TabeleRow NewTabeleRow() { return ((TabeleRow)(this.NewRow())); }

            /// <summary>
            /// Rows.Add raises RowChanged with Action Add, which runs OnRowChanged and so
            /// UstawDomyslne. Adding a row that already belongs to a table, or one created by
            /// another table, throws ArgumentException.
            /// </summary>
            public void AddTabeleRow(TabeleRow row) { this.Rows.Add(row); }

            /// <summary>
            /// Enumerates Rows and yields each row as an object. A foreach with a TabeleRow loop
            /// variable casts each item.
            /// </summary>
            public virtual global::System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            /// <summary>
            /// base.Clone makes a new instance through CreateInstance and copies this table's
            /// columns, but not its rows. InitVars then points the column fields at the copy's own
            /// columns by name.
            /// </summary>
            public override global::System.Data.DataTable Clone() {
                TabeleDataTable cln = ((TabeleDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            /// <summary>
            /// Returning the typed class keeps Clone and Copy producing a TabeleDataTable rather
            /// than a plain DataTable.
            /// </summary>
            protected override global::System.Data.DataTable CreateInstance() { return new TabeleDataTable(); }

            /// <summary>
            /// Rebinds every column field by name. A name missing from Columns leaves its field
            /// null, and the matching accessor then returns null.
            /// </summary>
            internal void InitVars() {
                this.columnNazwa = base.Columns["Nazwa"];
                this.columnID_Tabeli = base.Columns["ID_Tabeli"];
                this.columnCzyIstnieje = base.Columns["CzyIstnieje"];
                this.columnCzyUtworzyc = base.Columns["CzyUtworzyc"];
                this.columnsysobjects_ID_Old = base.Columns["sysobjects_ID_Old"];
                this.columnFileGroup_Old = base.Columns["FileGroup_Old"];
                this.columnsysobjects_ID_New = base.Columns["sysobjects_ID_New"];
                this.columnFileGroup_New = base.Columns["FileGroup_New"];
                this.columnCzyZmiana = base.Columns["CzyZmiana"];
                this.columnZaleznaOd = base.Columns["ZaleznaOd"];
                this.columnCzyPrzetworzono = base.Columns["CzyPrzetworzono"];
                this.columnIdxInTableRelations = base.Columns["IdxInTableRelations"];
            }

            private void InitClass() {
                // Columns are added in this order, which fixes their ordinal positions. Each one
                // maps to an XML element rather than an attribute.
                this.columnNazwa = new global::System.Data.DataColumn("Nazwa", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNazwa);
                this.columnID_Tabeli = new global::System.Data.DataColumn("ID_Tabeli", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID_Tabeli);
                this.columnCzyIstnieje = new global::System.Data.DataColumn("CzyIstnieje", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyIstnieje);
                this.columnCzyUtworzyc = new global::System.Data.DataColumn("CzyUtworzyc", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyUtworzyc);
                this.columnsysobjects_ID_Old = new global::System.Data.DataColumn("sysobjects_ID_Old", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnsysobjects_ID_Old);
                this.columnFileGroup_Old = new global::System.Data.DataColumn("FileGroup_Old", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFileGroup_Old);
                this.columnsysobjects_ID_New = new global::System.Data.DataColumn("sysobjects_ID_New", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnsysobjects_ID_New);
                this.columnFileGroup_New = new global::System.Data.DataColumn("FileGroup_New", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFileGroup_New);
                this.columnCzyZmiana = new global::System.Data.DataColumn("CzyZmiana", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyZmiana);
                this.columnZaleznaOd = new global::System.Data.DataColumn("ZaleznaOd", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnZaleznaOd);
                this.columnCzyPrzetworzono = new global::System.Data.DataColumn("CzyPrzetworzono", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyPrzetworzono);
                this.columnIdxInTableRelations = new global::System.Data.DataColumn("IdxInTableRelations", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIdxInTableRelations);
                // With the DataColumn defaults of seed 0 and step 1, the first three rows created
                // get ID_Tabeli 0, 1 and 2. The counter belongs to this column alone.
                this.columnID_Tabeli.AutoIncrement = true;
                // Boolean flags default to false and ZaleznaOd to 0. Only columns given a
                // DefaultValue here are filled by NewRow or, on add, by UstawDomyslne. Nazwa,
                // sysobjects_ID, FileGroup and IdxInTableRelations stay DBNull until set.
                this.columnCzyIstnieje.DefaultValue = false;
                this.columnCzyUtworzyc.DefaultValue = false;
                this.columnCzyZmiana.DefaultValue = false;
                this.columnZaleznaOd.DefaultValue = ((int)(0));
                this.columnCzyPrzetworzono.DefaultValue = false;
            }

            /// <summary>
            /// Called by NewRow, so every row this table creates is a TabeleRow.
            /// </summary>
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) { return new TabeleRow(builder); }

            /// <summary>
            /// Lets the base class create row arrays of this element type, such as the results of
            /// Select.
            /// </summary>
            protected override global::System.Type GetRowType() { return typeof(TabeleRow); }

            /// <summary>
            /// Defaults are filled before base.OnRowChanged raises the public RowChanged event, so
            /// handlers of that event already see the defaulted values on a newly added row.
            /// </summary>
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                DSObiekty.UstawDomyslne(e);
                base.OnRowChanged(e);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Serializable()]
        public partial class KolumnyDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            /// <summary>
            /// Each KolumnyDataTable row links to a table through the int Tabeli_ID and pairs
            /// values under _Old and _New for Kolumna, Typ, Precyzja, Skala, NotNull, Collation,
            /// the computed flag and Expression, identity seed, increment and not-for-replication
            /// flag, and Description. Each group has its own change flag, such as CzyZmianaTypu or
            /// CzyZmianaIdentity, and there is also an overall CzyZmiana.
            /// </summary>
            private global::System.Data.DataColumn columnTabeli_ID;
            private global::System.Data.DataColumn columnNazwa;
            private global::System.Data.DataColumn columnCzyIstnieje;
            private global::System.Data.DataColumn columnCzyUtworzyc;
            private global::System.Data.DataColumn columnKolumna_Old;
            private global::System.Data.DataColumn columnKolumna_New;
            private global::System.Data.DataColumn columnTyp_Old;
            private global::System.Data.DataColumn columnPrecyzja_Old;
            private global::System.Data.DataColumn columnSkala_Old;
            private global::System.Data.DataColumn columnTyp_New;
            private global::System.Data.DataColumn columnPrecyzja_New;
            private global::System.Data.DataColumn columnSkala_New;
            private global::System.Data.DataColumn columnCzyZmianaTypu;
            private global::System.Data.DataColumn columnNotNull_Old;
            private global::System.Data.DataColumn columnNotNull_New;
            private global::System.Data.DataColumn columnCzyZmianaNotNull;
            private global::System.Data.DataColumn columnCollation_Old;
            private global::System.Data.DataColumn columnCollation_New;
            private global::System.Data.DataColumn columnCzyZmianaCollation;
            private global::System.Data.DataColumn columnCzyComputed_Old;
            private global::System.Data.DataColumn columnExpression_Old;
            private global::System.Data.DataColumn columnCzyComputed_New;
            private global::System.Data.DataColumn columnExpression_New;
            private global::System.Data.DataColumn columnCzyZmianaComputed;
            private global::System.Data.DataColumn columnCzyIdentity_Old;
            private global::System.Data.DataColumn columnIdentSeed_Old;
            private global::System.Data.DataColumn columnIdentIncrement_Old;
            private global::System.Data.DataColumn columnCzyIdentNotForRepl_Old;
            private global::System.Data.DataColumn columnCzyIdentity_New;
            private global::System.Data.DataColumn columnIdentSeed_New;
            private global::System.Data.DataColumn columnIdentIncrement_New;
            private global::System.Data.DataColumn columnCzyIdentNotForRepl_New;
            private global::System.Data.DataColumn columnDescription_New;
            private global::System.Data.DataColumn columnDescription_Old;
            private global::System.Data.DataColumn columnCzyZmianaDescription;
            private global::System.Data.DataColumn columnCzyZmianaIdentity;
            private global::System.Data.DataColumn columnCzyZmiana;

            public KolumnyDataTable() {
                // Unlike Tabele, this table has no auto-increment column. A row is told apart only
                // by the values the caller puts into Tabeli_ID and Nazwa.
                this.TableName = "Kolumny";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            /// <summary>
            /// These accessors give column objects for indexing rows or for building Select and
            /// DataView filters. The string column names used in InitVars and InitClass must stay
            /// in step with these fields.
            /// </summary>
            public global::System.Data.DataColumn Tabeli_IDColumn { get { return this.columnTabeli_ID; } }
            public global::System.Data.DataColumn NazwaColumn { get { return this.columnNazwa; } }
            public global::System.Data.DataColumn CzyIstniejeColumn { get { return this.columnCzyIstnieje; } }
            public global::System.Data.DataColumn CzyUtworzycColumn { get { return this.columnCzyUtworzyc; } }
            public global::System.Data.DataColumn Kolumna_OldColumn { get { return this.columnKolumna_Old; } }
            public global::System.Data.DataColumn Kolumna_NewColumn { get { return this.columnKolumna_New; } }
            public global::System.Data.DataColumn Typ_OldColumn { get { return this.columnTyp_Old; } }
            public global::System.Data.DataColumn Precyzja_OldColumn { get { return this.columnPrecyzja_Old; } }
            public global::System.Data.DataColumn Skala_OldColumn { get { return this.columnSkala_Old; } }
            public global::System.Data.DataColumn Typ_NewColumn { get { return this.columnTyp_New; } }
            public global::System.Data.DataColumn Precyzja_NewColumn { get { return this.columnPrecyzja_New; } }
            public global::System.Data.DataColumn Skala_NewColumn { get { return this.columnSkala_New; } }
            public global::System.Data.DataColumn CzyZmianaTypuColumn { get { return this.columnCzyZmianaTypu; } }
            public global::System.Data.DataColumn NotNull_OldColumn { get { return this.columnNotNull_Old; } }
            public global::System.Data.DataColumn NotNull_NewColumn { get { return this.columnNotNull_New; } }
            public global::System.Data.DataColumn CzyZmianaNotNullColumn { get { return this.columnCzyZmianaNotNull; } }
            public global::System.Data.DataColumn Collation_OldColumn { get { return this.columnCollation_Old; } }
            public global::System.Data.DataColumn Collation_NewColumn { get { return this.columnCollation_New; } }
            public global::System.Data.DataColumn CzyZmianaCollationColumn { get { return this.columnCzyZmianaCollation; } }
            public global::System.Data.DataColumn CzyComputed_OldColumn { get { return this.columnCzyComputed_Old; } }
            public global::System.Data.DataColumn Expression_OldColumn { get { return this.columnExpression_Old; } }
            public global::System.Data.DataColumn CzyComputed_NewColumn { get { return this.columnCzyComputed_New; } }
            public global::System.Data.DataColumn Expression_NewColumn { get { return this.columnExpression_New; } }
            public global::System.Data.DataColumn CzyZmianaComputedColumn { get { return this.columnCzyZmianaComputed; } }
            public global::System.Data.DataColumn CzyIdentity_OldColumn { get { return this.columnCzyIdentity_Old; } }
            public global::System.Data.DataColumn IdentSeed_OldColumn { get { return this.columnIdentSeed_Old; } }
            public global::System.Data.DataColumn IdentIncrement_OldColumn { get { return this.columnIdentIncrement_Old; } }
            public global::System.Data.DataColumn CzyIdentNotForRepl_OldColumn { get { return this.columnCzyIdentNotForRepl_Old; } }
            public global::System.Data.DataColumn CzyIdentity_NewColumn { get { return this.columnCzyIdentity_New; } }
            public global::System.Data.DataColumn IdentSeed_NewColumn { get { return this.columnIdentSeed_New; } }
            public global::System.Data.DataColumn IdentIncrement_NewColumn { get { return this.columnIdentIncrement_New; } }
            public global::System.Data.DataColumn CzyIdentNotForRepl_NewColumn { get { return this.columnCzyIdentNotForRepl_New; } }
            public global::System.Data.DataColumn Description_NewColumn { get { return this.columnDescription_New; } }
            public global::System.Data.DataColumn Description_OldColumn { get { return this.columnDescription_Old; } }
            public global::System.Data.DataColumn CzyZmianaDescriptionColumn { get { return this.columnCzyZmianaDescription; } }
            public global::System.Data.DataColumn CzyZmianaIdentityColumn { get { return this.columnCzyZmianaIdentity; } }
            public global::System.Data.DataColumn CzyZmianaColumn { get { return this.columnCzyZmiana; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public KolumnyRow this[int index] { get { return ((KolumnyRow)(this.Rows[index])); } }

            /// <summary>
            /// Returns a detached KolumnyRow in which all seventeen boolean flags are already false
            /// and every int and string column, Tabeli_ID included, is DBNull.
            /// </summary>
            public KolumnyRow NewKolumnyRow() { return ((KolumnyRow)(this.NewRow())); }

            /// <summary>
            /// Adding raises RowChanged with Action Add, which runs UstawDomyslne. On rows from
            /// NewKolumnyRow the defaults are normally in place already; the hook matters for rows
            /// whose flags are still DBNull when added.
            /// </summary>
            public void AddKolumnyRow(KolumnyRow row) { this.Rows.Add(row); }

            public virtual global::System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            /// <summary>
            /// The copy has this schema but no rows, and InitVars has to run before any of its 37
            /// column accessors is used.
            /// </summary>
            public override global::System.Data.DataTable Clone() {
                KolumnyDataTable cln = ((KolumnyDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() { return new KolumnyDataTable(); }

            /// <summary>
            /// Looks up all 37 columns by name. A name spelled differently here than in InitClass
            /// would leave that field null after a clone while the original table still works, so
            /// the two lists must change together.
            /// </summary>
            internal void InitVars() {
                this.columnTabeli_ID = base.Columns["Tabeli_ID"];
                this.columnNazwa = base.Columns["Nazwa"];
                this.columnCzyIstnieje = base.Columns["CzyIstnieje"];
                this.columnCzyUtworzyc = base.Columns["CzyUtworzyc"];
                this.columnKolumna_Old = base.Columns["Kolumna_Old"];
                this.columnKolumna_New = base.Columns["Kolumna_New"];
                this.columnTyp_Old = base.Columns["Typ_Old"];
                this.columnPrecyzja_Old = base.Columns["Precyzja_Old"];
                this.columnSkala_Old = base.Columns["Skala_Old"];
                this.columnTyp_New = base.Columns["Typ_New"];
                this.columnPrecyzja_New = base.Columns["Precyzja_New"];
                this.columnSkala_New = base.Columns["Skala_New"];
                this.columnCzyZmianaTypu = base.Columns["CzyZmianaTypu"];
                this.columnNotNull_Old = base.Columns["NotNull_Old"];
                this.columnNotNull_New = base.Columns["NotNull_New"];
                this.columnCzyZmianaNotNull = base.Columns["CzyZmianaNotNull"];
                this.columnCollation_Old = base.Columns["Collation_Old"];
                this.columnCollation_New = base.Columns["Collation_New"];
                this.columnCzyZmianaCollation = base.Columns["CzyZmianaCollation"];
                this.columnCzyComputed_Old = base.Columns["CzyComputed_Old"];
                this.columnExpression_Old = base.Columns["Expression_Old"];
                this.columnCzyComputed_New = base.Columns["CzyComputed_New"];
                this.columnExpression_New = base.Columns["Expression_New"];
                this.columnCzyZmianaComputed = base.Columns["CzyZmianaComputed"];
                this.columnCzyIdentity_Old = base.Columns["CzyIdentity_Old"];
                this.columnIdentSeed_Old = base.Columns["IdentSeed_Old"];
                this.columnIdentIncrement_Old = base.Columns["IdentIncrement_Old"];
                this.columnCzyIdentNotForRepl_Old = base.Columns["CzyIdentNotForRepl_Old"];
                this.columnCzyIdentity_New = base.Columns["CzyIdentity_New"];
                this.columnIdentSeed_New = base.Columns["IdentSeed_New"];
                this.columnIdentIncrement_New = base.Columns["IdentIncrement_New"];
                this.columnCzyIdentNotForRepl_New = base.Columns["CzyIdentNotForRepl_New"];
                this.columnDescription_New = base.Columns["Description_New"];
                this.columnDescription_Old = base.Columns["Description_Old"];
                this.columnCzyZmianaDescription = base.Columns["CzyZmianaDescription"];
                this.columnCzyZmianaIdentity = base.Columns["CzyZmianaIdentity"];
                this.columnCzyZmiana = base.Columns["CzyZmiana"];
            }

            private void InitClass() {
                // Tabeli_ID is a plain int with no default and no auto-increment. The dataset's
                // InitClass adds no DataRelation, so matching it to ID_Tabeli in Tabele is left to
                // the code that fills the rows.
                this.columnTabeli_ID = new global::System.Data.DataColumn("Tabeli_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTabeli_ID);
                this.columnNazwa = new global::System.Data.DataColumn("Nazwa", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNazwa);
                this.columnCzyIstnieje = new global::System.Data.DataColumn("CzyIstnieje", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyIstnieje);
                this.columnCzyUtworzyc = new global::System.Data.DataColumn("CzyUtworzyc", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyUtworzyc);
                // Kolumna_Old and Kolumna_New are ints, Typ_Old and Typ_New are strings, and
                // Precyzja and Skala are ints. None of these has a default, so each stays DBNull
                // until assigned.
                this.columnKolumna_Old = new global::System.Data.DataColumn("Kolumna_Old", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKolumna_Old);
                this.columnKolumna_New = new global::System.Data.DataColumn("Kolumna_New", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKolumna_New);
                this.columnTyp_Old = new global::System.Data.DataColumn("Typ_Old", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTyp_Old);
                this.columnPrecyzja_Old = new global::System.Data.DataColumn("Precyzja_Old", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPrecyzja_Old);
                this.columnSkala_Old = new global::System.Data.DataColumn("Skala_Old", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSkala_Old);
                this.columnTyp_New = new global::System.Data.DataColumn("Typ_New", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTyp_New);
                this.columnPrecyzja_New = new global::System.Data.DataColumn("Precyzja_New", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPrecyzja_New);
                this.columnSkala_New = new global::System.Data.DataColumn("Skala_New", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSkala_New);
                this.columnCzyZmianaTypu = new global::System.Data.DataColumn("CzyZmianaTypu", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyZmianaTypu);
                this.columnNotNull_Old = new global::System.Data.DataColumn("NotNull_Old", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNotNull_Old);
                this.columnNotNull_New = new global::System.Data.DataColumn("NotNull_New", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNotNull_New);
                this.columnCzyZmianaNotNull = new global::System.Data.DataColumn("CzyZmianaNotNull", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyZmianaNotNull);
                this.columnCollation_Old = new global::System.Data.DataColumn("Collation_Old", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCollation_Old);
                this.columnCollation_New = new global::System.Data.DataColumn("Collation_New", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCollation_New);
                this.columnCzyZmianaCollation = new global::System.Data.DataColumn("CzyZmianaCollation", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyZmianaCollation);
                this.columnCzyComputed_Old = new global::System.Data.DataColumn("CzyComputed_Old", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyComputed_Old);
                this.columnExpression_Old = new global::System.Data.DataColumn("Expression_Old", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpression_Old);
                this.columnCzyComputed_New = new global::System.Data.DataColumn("CzyComputed_New", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyComputed_New);
                this.columnExpression_New = new global::System.Data.DataColumn("Expression_New", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpression_New);
                this.columnCzyZmianaComputed = new global::System.Data.DataColumn("CzyZmianaComputed", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyZmianaComputed);
                this.columnCzyIdentity_Old = new global::System.Data.DataColumn("CzyIdentity_Old", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyIdentity_Old);
                this.columnIdentSeed_Old = new global::System.Data.DataColumn("IdentSeed_Old", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIdentSeed_Old);
                this.columnIdentIncrement_Old = new global::System.Data.DataColumn("IdentIncrement_Old", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIdentIncrement_Old);
                this.columnCzyIdentNotForRepl_Old = new global::System.Data.DataColumn("CzyIdentNotForRepl_Old", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyIdentNotForRepl_Old);
                this.columnCzyIdentity_New = new global::System.Data.DataColumn("CzyIdentity_New", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyIdentity_New);
                this.columnIdentSeed_New = new global::System.Data.DataColumn("IdentSeed_New", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIdentSeed_New);
                this.columnIdentIncrement_New = new global::System.Data.DataColumn("IdentIncrement_New", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIdentIncrement_New);
                this.columnCzyIdentNotForRepl_New = new global::System.Data.DataColumn("CzyIdentNotForRepl_New", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyIdentNotForRepl_New);
                this.columnDescription_New = new global::System.Data.DataColumn("Description_New", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription_New);
                this.columnDescription_Old = new global::System.Data.DataColumn("Description_Old", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription_Old);
                this.columnCzyZmianaDescription = new global::System.Data.DataColumn("CzyZmianaDescription", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyZmianaDescription);
                this.columnCzyZmianaIdentity = new global::System.Data.DataColumn("CzyZmianaIdentity", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyZmianaIdentity);
                this.columnCzyZmiana = new global::System.Data.DataColumn("CzyZmiana", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyZmiana);
                // Every boolean column, seventeen in all, defaults to false. No int or string
                // column in this table has a default, so UstawDomyslne only ever fills flags here.
                this.columnCzyIstnieje.DefaultValue = false;
                this.columnCzyUtworzyc.DefaultValue = false;
                this.columnCzyZmianaTypu.DefaultValue = false;
                this.columnNotNull_Old.DefaultValue = false;
                this.columnNotNull_New.DefaultValue = false;
                this.columnCzyZmianaNotNull.DefaultValue = false;
                this.columnCzyZmianaCollation.DefaultValue = false;
                this.columnCzyComputed_Old.DefaultValue = false;
                this.columnCzyComputed_New.DefaultValue = false;
                this.columnCzyZmianaComputed.DefaultValue = false;
                this.columnCzyIdentity_Old.DefaultValue = false;
                this.columnCzyIdentNotForRepl_Old.DefaultValue = false;
                this.columnCzyIdentity_New.DefaultValue = false;
                this.columnCzyIdentNotForRepl_New.DefaultValue = false;
                this.columnCzyZmianaDescription.DefaultValue = false;
                this.columnCzyZmianaIdentity.DefaultValue = false;
                this.columnCzyZmiana.DefaultValue = false;
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) { return new KolumnyRow(builder); }

            protected override global::System.Type GetRowType() { return typeof(KolumnyRow); }

            /// <summary>
            /// An added row with null flags, for example CzyZmianaTypu left out of loaded XML, gets
            /// false before RowChanged handlers run.
            /// </summary>
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                DSObiekty.UstawDomyslne(e);
                base.OnRowChanged(e);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Serializable()]
        public partial class ObiektyDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            /// <summary>
            /// Each ObiektyDataTable row has the strings Nazwa, Polecenie and Typ, an int ZalezyOd
            /// defaulting to 0, and the flags CzyIstnieje, CzyUtworzyc, CzyUsunieto and
            /// CzyZapisano. The table has no key column, auto-increment or otherwise.
            /// </summary>
            private global::System.Data.DataColumn columnNazwa;
            private global::System.Data.DataColumn columnCzyIstnieje;
            private global::System.Data.DataColumn columnCzyUtworzyc;
            private global::System.Data.DataColumn columnPolecenie;
            private global::System.Data.DataColumn columnTyp;
            private global::System.Data.DataColumn columnZalezyOd;
            private global::System.Data.DataColumn columnCzyUsunieto;
            private global::System.Data.DataColumn columnCzyZapisano;

            public ObiektyDataTable() {
                this.TableName = "Obiekty";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn NazwaColumn { get { return this.columnNazwa; } }
            public global::System.Data.DataColumn CzyIstniejeColumn { get { return this.columnCzyIstnieje; } }
            public global::System.Data.DataColumn CzyUtworzycColumn { get { return this.columnCzyUtworzyc; } }
            public global::System.Data.DataColumn PolecenieColumn { get { return this.columnPolecenie; } }
            public global::System.Data.DataColumn TypColumn { get { return this.columnTyp; } }
            public global::System.Data.DataColumn ZalezyOdColumn { get { return this.columnZalezyOd; } }
            public global::System.Data.DataColumn CzyUsunietoColumn { get { return this.columnCzyUsunieto; } }
            public global::System.Data.DataColumn CzyZapisanoColumn { get { return this.columnCzyZapisano; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public ObiektyRow this[int index] { get { return ((ObiektyRow)(this.Rows[index])); } }

            /// <summary>
            /// The new row has ZalezyOd 0 and all four flags false, while Nazwa, Polecenie and Typ
            /// are DBNull until set.
            /// </summary>
            public ObiektyRow NewObiektyRow() { return ((ObiektyRow)(this.NewRow())); }

            public void AddObiektyRow(ObiektyRow row) { this.Rows.Add(row); }

            public virtual global::System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            public override global::System.Data.DataTable Clone() {
                ObiektyDataTable cln = ((ObiektyDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() { return new ObiektyDataTable(); }

            internal void InitVars() {
                this.columnNazwa = base.Columns["Nazwa"];
                this.columnCzyIstnieje = base.Columns["CzyIstnieje"];
                this.columnCzyUtworzyc = base.Columns["CzyUtworzyc"];
                this.columnPolecenie = base.Columns["Polecenie"];
                this.columnTyp = base.Columns["Typ"];
                this.columnZalezyOd = base.Columns["ZalezyOd"];
                this.columnCzyUsunieto = base.Columns["CzyUsunieto"];
                this.columnCzyZapisano = base.Columns["CzyZapisano"];
            }

            private void InitClass() {
                this.columnNazwa = new global::System.Data.DataColumn("Nazwa", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNazwa);
                this.columnCzyIstnieje = new global::System.Data.DataColumn("CzyIstnieje", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyIstnieje);
                this.columnCzyUtworzyc = new global::System.Data.DataColumn("CzyUtworzyc", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyUtworzyc);
                // Polecenie has no MaxLength set, so it keeps the DataColumn default of -1 and
                // stores text of any length.
                this.columnPolecenie = new global::System.Data.DataColumn("Polecenie", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPolecenie);
                this.columnTyp = new global::System.Data.DataColumn("Typ", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTyp);
                // ZalezyOd is an int here, but the column of the same name in Powiazania is a
                // string, so values copied between the two need converting.
                this.columnZalezyOd = new global::System.Data.DataColumn("ZalezyOd", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnZalezyOd);
                this.columnCzyUsunieto = new global::System.Data.DataColumn("CzyUsunieto", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyUsunieto);
                this.columnCzyZapisano = new global::System.Data.DataColumn("CzyZapisano", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyZapisano);
                // Only ZalezyOd and the four flags get defaults. Because ZalezyOd defaults to 0, a
                // row read without that element looks the same as one that stored 0.
                this.columnCzyIstnieje.DefaultValue = false;
                this.columnCzyUtworzyc.DefaultValue = false;
                this.columnZalezyOd.DefaultValue = ((int)(0));
                this.columnCzyUsunieto.DefaultValue = false;
                this.columnCzyZapisano.DefaultValue = false;
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) { return new ObiektyRow(builder); }

            protected override global::System.Type GetRowType() { return typeof(ObiektyRow); }

            /// <summary>
            /// Each Add fills the five defaulted columns if they are still null, then raises the
            /// public event.
            /// </summary>
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                DSObiekty.UstawDomyslne(e);
                base.OnRowChanged(e);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Serializable()]
        public partial class PowiazaniaDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            /// <summary>
            /// PowiazaniaDataTable has four string columns, Typ, Nazwa, ZalezyOdTyp and ZalezyOd,
            /// plus the flag CzyUzyto. Nothing in this table is numeric, and there is no key
            /// column.
            /// </summary>
            private global::System.Data.DataColumn columnTyp;
            private global::System.Data.DataColumn columnNazwa;
            private global::System.Data.DataColumn columnZalezyOdTyp;
            private global::System.Data.DataColumn columnZalezyOd;
            private global::System.Data.DataColumn columnCzyUzyto;

            public PowiazaniaDataTable() {
                this.TableName = "Powiazania";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn TypColumn { get { return this.columnTyp; } }
            public global::System.Data.DataColumn NazwaColumn { get { return this.columnNazwa; } }
            public global::System.Data.DataColumn ZalezyOdTypColumn { get { return this.columnZalezyOdTyp; } }
            public global::System.Data.DataColumn ZalezyOdColumn { get { return this.columnZalezyOd; } }
            public global::System.Data.DataColumn CzyUzytoColumn { get { return this.columnCzyUzyto; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public PowiazaniaRow this[int index] { get { return ((PowiazaniaRow)(this.Rows[index])); } }

            /// <summary>
            /// A new row has CzyUzyto false and all four strings DBNull. Reading any of those
            /// strings through PowiazaniaRow before assigning it throws StrongTypingException.
            /// </summary>
            public PowiazaniaRow NewPowiazaniaRow() { return ((PowiazaniaRow)(this.NewRow())); }

            public void AddPowiazaniaRow(PowiazaniaRow row) { this.Rows.Add(row); }

            public virtual global::System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            public override global::System.Data.DataTable Clone() {
                PowiazaniaDataTable cln = ((PowiazaniaDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() { return new PowiazaniaDataTable(); }

            internal void InitVars() {
                this.columnTyp = base.Columns["Typ"];
                this.columnNazwa = base.Columns["Nazwa"];
                this.columnZalezyOdTyp = base.Columns["ZalezyOdTyp"];
                this.columnZalezyOd = base.Columns["ZalezyOd"];
                this.columnCzyUzyto = base.Columns["CzyUzyto"];
            }

            private void InitClass() {
                this.columnTyp = new global::System.Data.DataColumn("Typ", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTyp);
                this.columnNazwa = new global::System.Data.DataColumn("Nazwa", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNazwa);
                this.columnZalezyOdTyp = new global::System.Data.DataColumn("ZalezyOdTyp", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnZalezyOdTyp);
                this.columnZalezyOd = new global::System.Data.DataColumn("ZalezyOd", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnZalezyOd);
                this.columnCzyUzyto = new global::System.Data.DataColumn("CzyUzyto", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyUzyto);
                // CzyUzyto is the only defaulted column, so it is the only one UstawDomyslne can
                // fill when a row is added.
                this.columnCzyUzyto.DefaultValue = false;
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) { return new PowiazaniaRow(builder); }

            protected override global::System.Type GetRowType() { return typeof(PowiazaniaRow); }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                DSObiekty.UstawDomyslne(e);
                base.OnRowChanged(e);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Serializable()]
        public partial class IndeksyDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            /// <summary>
            /// Each IndeksyDataTable row is tied to a table through Tabeli_ID and has an
            /// auto-increment ID_Indeksu. Under _Old and _New it pairs the flags CzyOgraniczenie,
            /// CzyUnique, CzyPrimaryKey, CzyClustered and CzyStatisticsNoRecompute, a FileGroup
            /// string, and the ints Kolumn and IndexFillFactor. One overall CzyZmiana flag
            /// completes the row.
            /// </summary>
            private global::System.Data.DataColumn columnTabeli_ID;
            private global::System.Data.DataColumn columnNazwa;
            private global::System.Data.DataColumn columnID_Indeksu;
            private global::System.Data.DataColumn columnCzyIstnieje;
            private global::System.Data.DataColumn columnCzyUtworzyc;
            private global::System.Data.DataColumn columnCzyOgraniczenie_Old;
            private global::System.Data.DataColumn columnCzyUnique_Old;
            private global::System.Data.DataColumn columnCzyPrimaryKey_Old;
            private global::System.Data.DataColumn columnFileGroup_Old;
            private global::System.Data.DataColumn columnKolumn_Old;
            private global::System.Data.DataColumn columnCzyClustered_Old;
            private global::System.Data.DataColumn columnIndexFillFactor_Old;
            private global::System.Data.DataColumn columnCzyStatisticsNoRecompute_Old;
            private global::System.Data.DataColumn columnCzyOgraniczenie_New;
            private global::System.Data.DataColumn columnCzyUnique_New;
            private global::System.Data.DataColumn columnCzyPrimaryKey_New;
            private global::System.Data.DataColumn columnFileGroup_New;
            private global::System.Data.DataColumn columnKolumn_New;
            private global::System.Data.DataColumn columnCzyClustered_New;
            private global::System.Data.DataColumn columnIndexFillFactor_New;
            private global::System.Data.DataColumn columnCzyStatisticsNoRecompute_New;
            private global::System.Data.DataColumn columnCzyZmiana;

            public IndeksyDataTable() {
                this.TableName = "Indeksy";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn Tabeli_IDColumn { get { return this.columnTabeli_ID; } }
            public global::System.Data.DataColumn NazwaColumn { get { return this.columnNazwa; } }
            public global::System.Data.DataColumn ID_IndeksuColumn { get { return this.columnID_Indeksu; } }
            public global::System.Data.DataColumn CzyIstniejeColumn { get { return this.columnCzyIstnieje; } }
            public global::System.Data.DataColumn CzyUtworzycColumn { get { return this.columnCzyUtworzyc; } }
            public global::System.Data.DataColumn CzyOgraniczenie_OldColumn { get { return this.columnCzyOgraniczenie_Old; } }
            public global::System.Data.DataColumn CzyUnique_OldColumn { get { return this.columnCzyUnique_Old; } }
            public global::System.Data.DataColumn CzyPrimaryKey_OldColumn { get { return this.columnCzyPrimaryKey_Old; } }
            public global::System.Data.DataColumn FileGroup_OldColumn { get { return this.columnFileGroup_Old; } }
            public global::System.Data.DataColumn Kolumn_OldColumn { get { return this.columnKolumn_Old; } }
            public global::System.Data.DataColumn CzyClustered_OldColumn { get { return this.columnCzyClustered_Old; } }
            public global::System.Data.DataColumn IndexFillFactor_OldColumn { get { return this.columnIndexFillFactor_Old; } }
            public global::System.Data.DataColumn CzyStatisticsNoRecompute_OldColumn { get { return this.columnCzyStatisticsNoRecompute_Old; } }
            public global::System.Data.DataColumn CzyOgraniczenie_NewColumn { get { return this.columnCzyOgraniczenie_New; } }
            public global::System.Data.DataColumn CzyUnique_NewColumn { get { return this.columnCzyUnique_New; } }
            public global::System.Data.DataColumn CzyPrimaryKey_NewColumn { get { return this.columnCzyPrimaryKey_New; } }
            public global::System.Data.DataColumn FileGroup_NewColumn { get { return this.columnFileGroup_New; } }
            public global::System.Data.DataColumn Kolumn_NewColumn { get { return this.columnKolumn_New; } }
            public global::System.Data.DataColumn CzyClustered_NewColumn { get { return this.columnCzyClustered_New; } }
            public global::System.Data.DataColumn IndexFillFactor_NewColumn { get { return this.columnIndexFillFactor_New; } }
            public global::System.Data.DataColumn CzyStatisticsNoRecompute_NewColumn { get { return this.columnCzyStatisticsNoRecompute_New; } }
            public global::System.Data.DataColumn CzyZmianaColumn { get { return this.columnCzyZmiana; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public IndeksyRow this[int index] { get { return ((IndeksyRow)(this.Rows[index])); } }

            public IndeksyRow NewIndeksyRow() { return ((IndeksyRow)(this.NewRow())); }

            public void AddIndeksyRow(IndeksyRow row) { this.Rows.Add(row); }

            public virtual global::System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            public override global::System.Data.DataTable Clone() {
                IndeksyDataTable cln = ((IndeksyDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() { return new IndeksyDataTable(); }

            internal void InitVars() {
                this.columnTabeli_ID = base.Columns["Tabeli_ID"];
                this.columnNazwa = base.Columns["Nazwa"];
                this.columnID_Indeksu = base.Columns["ID_Indeksu"];
                this.columnCzyIstnieje = base.Columns["CzyIstnieje"];
                this.columnCzyUtworzyc = base.Columns["CzyUtworzyc"];
                this.columnCzyOgraniczenie_Old = base.Columns["CzyOgraniczenie_Old"];
                this.columnCzyUnique_Old = base.Columns["CzyUnique_Old"];
                this.columnCzyPrimaryKey_Old = base.Columns["CzyPrimaryKey_Old"];
                this.columnFileGroup_Old = base.Columns["FileGroup_Old"];
                this.columnKolumn_Old = base.Columns["Kolumn_Old"];
                this.columnCzyClustered_Old = base.Columns["CzyClustered_Old"];
                this.columnIndexFillFactor_Old = base.Columns["IndexFillFactor_Old"];
                this.columnCzyStatisticsNoRecompute_Old = base.Columns["CzyStatisticsNoRecompute_Old"];
                this.columnCzyOgraniczenie_New = base.Columns["CzyOgraniczenie_New"];
                this.columnCzyUnique_New = base.Columns["CzyUnique_New"];
                this.columnCzyPrimaryKey_New = base.Columns["CzyPrimaryKey_New"];
                this.columnFileGroup_New = base.Columns["FileGroup_New"];
                this.columnKolumn_New = base.Columns["Kolumn_New"];
                this.columnCzyClustered_New = base.Columns["CzyClustered_New"];
                this.columnIndexFillFactor_New = base.Columns["IndexFillFactor_New"];
                this.columnCzyStatisticsNoRecompute_New = base.Columns["CzyStatisticsNoRecompute_New"];
                this.columnCzyZmiana = base.Columns["CzyZmiana"];
            }

            private void InitClass() {
                this.columnTabeli_ID = new global::System.Data.DataColumn("Tabeli_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTabeli_ID);
                this.columnNazwa = new global::System.Data.DataColumn("Nazwa", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNazwa);
                this.columnID_Indeksu = new global::System.Data.DataColumn("ID_Indeksu", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID_Indeksu);
                this.columnCzyIstnieje = new global::System.Data.DataColumn("CzyIstnieje", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyIstnieje);
                this.columnCzyUtworzyc = new global::System.Data.DataColumn("CzyUtworzyc", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyUtworzyc);
                this.columnCzyOgraniczenie_Old = new global::System.Data.DataColumn("CzyOgraniczenie_Old", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyOgraniczenie_Old);
                this.columnCzyUnique_Old = new global::System.Data.DataColumn("CzyUnique_Old", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyUnique_Old);
                this.columnCzyPrimaryKey_Old = new global::System.Data.DataColumn("CzyPrimaryKey_Old", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyPrimaryKey_Old);
                this.columnFileGroup_Old = new global::System.Data.DataColumn("FileGroup_Old", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFileGroup_Old);
                this.columnKolumn_Old = new global::System.Data.DataColumn("Kolumn_Old", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKolumn_Old);
                this.columnCzyClustered_Old = new global::System.Data.DataColumn("CzyClustered_Old", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyClustered_Old);
                this.columnIndexFillFactor_Old = new global::System.Data.DataColumn("IndexFillFactor_Old", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndexFillFactor_Old);
                this.columnCzyStatisticsNoRecompute_Old = new global::System.Data.DataColumn("CzyStatisticsNoRecompute_Old", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyStatisticsNoRecompute_Old);
                this.columnCzyOgraniczenie_New = new global::System.Data.DataColumn("CzyOgraniczenie_New", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyOgraniczenie_New);
                this.columnCzyUnique_New = new global::System.Data.DataColumn("CzyUnique_New", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyUnique_New);
                this.columnCzyPrimaryKey_New = new global::System.Data.DataColumn("CzyPrimaryKey_New", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyPrimaryKey_New);
                this.columnFileGroup_New = new global::System.Data.DataColumn("FileGroup_New", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFileGroup_New);
                this.columnKolumn_New = new global::System.Data.DataColumn("Kolumn_New", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKolumn_New);
                this.columnCzyClustered_New = new global::System.Data.DataColumn("CzyClustered_New", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyClustered_New);
                this.columnIndexFillFactor_New = new global::System.Data.DataColumn("IndexFillFactor_New", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndexFillFactor_New);
                this.columnCzyStatisticsNoRecompute_New = new global::System.Data.DataColumn("CzyStatisticsNoRecompute_New", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyStatisticsNoRecompute_New);
                this.columnCzyZmiana = new global::System.Data.DataColumn("CzyZmiana", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyZmiana);
                // ID_Indeksu counts from 0 in steps of 1 for each created row, separately from
                // ID_Tabeli and ID_Klucza. The same number can therefore appear in all three
                // tables, and an int alone does not say which table it came from.
                this.columnID_Indeksu.AutoIncrement = true;
                this.columnCzyIstnieje.DefaultValue = false;
                this.columnCzyUtworzyc.DefaultValue = false;
                this.columnCzyOgraniczenie_Old.DefaultValue = false;
                // The two CzyOgraniczenie columns are the only ones here set to reject DBNull.
                // NewRow fills them with false, but a row holding DBNull there fails with
                // NoNullAllowedException, whether it is added that way or the value is set to
                // DBNull afterwards.
                this.columnCzyOgraniczenie_Old.AllowDBNull = false;
                this.columnCzyUnique_Old.DefaultValue = false;
                this.columnCzyPrimaryKey_Old.DefaultValue = false;
                // Kolumn_Old and IndexFillFactor_Old default to 0, as their _New counterparts do,
                // so an unset count and a stored 0 look the same.
                this.columnKolumn_Old.DefaultValue = ((int)(0));
                this.columnCzyClustered_Old.DefaultValue = false;
                this.columnIndexFillFactor_Old.DefaultValue = ((int)(0));
                this.columnCzyStatisticsNoRecompute_Old.DefaultValue = false;
                this.columnCzyOgraniczenie_New.DefaultValue = false;
                this.columnCzyOgraniczenie_New.AllowDBNull = false;
                this.columnCzyUnique_New.DefaultValue = false;
                this.columnCzyPrimaryKey_New.DefaultValue = false;
                this.columnKolumn_New.DefaultValue = ((int)(0));
                this.columnCzyClustered_New.DefaultValue = false;
                this.columnIndexFillFactor_New.DefaultValue = ((int)(0));
                this.columnCzyStatisticsNoRecompute_New.DefaultValue = false;
                this.columnCzyZmiana.DefaultValue = false;
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) { return new IndeksyRow(builder); }

            protected override global::System.Type GetRowType() { return typeof(IndeksyRow); }

            /// <summary>
            /// The override covers the seventeen defaulted columns above. Tabeli_ID, Nazwa and both
            /// FileGroup strings have no default and are left alone.
            /// </summary>
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                DSObiekty.UstawDomyslne(e);
                base.OnRowChanged(e);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Serializable()]
        public partial class Indeksy_KolumnyDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            /// <summary>
            /// Each Indeksy_KolumnyDataTable row has an int Indeksu_ID and an int Kolumna, followed
            /// by a Nazwa string and a CzyMalejaco flag under _Old and _New.
            /// </summary>
            private global::System.Data.DataColumn columnIndeksu_ID;
            private global::System.Data.DataColumn columnKolumna;
            private global::System.Data.DataColumn columnNazwa_Old;
            private global::System.Data.DataColumn columnCzyMalejaco_Old;
            private global::System.Data.DataColumn columnNazwa_New;
            private global::System.Data.DataColumn columnCzyMalejaco_New;

            public Indeksy_KolumnyDataTable() {
                this.TableName = "Indeksy_Kolumny";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn Indeksu_IDColumn { get { return this.columnIndeksu_ID; } }
            public global::System.Data.DataColumn KolumnaColumn { get { return this.columnKolumna; } }
            public global::System.Data.DataColumn Nazwa_OldColumn { get { return this.columnNazwa_Old; } }
            public global::System.Data.DataColumn CzyMalejaco_OldColumn { get { return this.columnCzyMalejaco_Old; } }
            public global::System.Data.DataColumn Nazwa_NewColumn { get { return this.columnNazwa_New; } }
            public global::System.Data.DataColumn CzyMalejaco_NewColumn { get { return this.columnCzyMalejaco_New; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public Indeksy_KolumnyRow this[int index] { get { return ((Indeksy_KolumnyRow)(this.Rows[index])); } }

            /// <summary>
            /// A new row has both CzyMalejaco flags false, while the IDs and names are DBNull. The
            /// partial Indeksy_KolumnyRow below adds null tests for the _New pair.
            /// </summary>
            public Indeksy_KolumnyRow NewIndeksy_KolumnyRow() { return ((Indeksy_KolumnyRow)(this.NewRow())); }

            public void AddIndeksy_KolumnyRow(Indeksy_KolumnyRow row) { this.Rows.Add(row); }

            public virtual global::System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            public override global::System.Data.DataTable Clone() {
                Indeksy_KolumnyDataTable cln = ((Indeksy_KolumnyDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() { return new Indeksy_KolumnyDataTable(); }

            internal void InitVars() {
                this.columnIndeksu_ID = base.Columns["Indeksu_ID"];
                this.columnKolumna = base.Columns["Kolumna"];
                this.columnNazwa_Old = base.Columns["Nazwa_Old"];
                this.columnCzyMalejaco_Old = base.Columns["CzyMalejaco_Old"];
                this.columnNazwa_New = base.Columns["Nazwa_New"];
                this.columnCzyMalejaco_New = base.Columns["CzyMalejaco_New"];
            }

            private void InitClass() {
                this.columnIndeksu_ID = new global::System.Data.DataColumn("Indeksu_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndeksu_ID);
                // Kolumna is an int here and in KluczeObce_Kolumny, but a string in DefaultConstr,
                // so keep the type in mind when comparing values across these tables.
                this.columnKolumna = new global::System.Data.DataColumn("Kolumna", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKolumna);
                this.columnNazwa_Old = new global::System.Data.DataColumn("Nazwa_Old", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNazwa_Old);
                this.columnCzyMalejaco_Old = new global::System.Data.DataColumn("CzyMalejaco_Old", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyMalejaco_Old);
                this.columnNazwa_New = new global::System.Data.DataColumn("Nazwa_New", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNazwa_New);
                this.columnCzyMalejaco_New = new global::System.Data.DataColumn("CzyMalejaco_New", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyMalejaco_New);
                // Only the two CzyMalejaco flags have defaults. Indeksu_ID, Kolumna and both Nazwa
                // strings stay DBNull until set, and UstawDomyslne does not touch them.
                this.columnCzyMalejaco_Old.DefaultValue = false;
                this.columnCzyMalejaco_New.DefaultValue = false;
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) { return new Indeksy_KolumnyRow(builder); }

            protected override global::System.Type GetRowType() { return typeof(Indeksy_KolumnyRow); }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                DSObiekty.UstawDomyslne(e);
                base.OnRowChanged(e);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Serializable()]
        public partial class KluczeObceDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            /// <summary>
            /// Each KluczeObceDataTable row has a Tabeli_ID and a RefTabeli_ID, both plain ints,
            /// and an auto-increment ID_Klucza. It also has the flags CzyIstnieje, CzyUtworzyc,
            /// CzyUpdateCascade, CzyDeleteCascade and CzyNoReplication, and an int Kolumn that
            /// defaults to 0. This table has no _Old/_New pairs.
            /// </summary>
            private global::System.Data.DataColumn columnTabeli_ID;
            private global::System.Data.DataColumn columnNazwa;
            private global::System.Data.DataColumn columnID_Klucza;
            private global::System.Data.DataColumn columnCzyIstnieje;
            private global::System.Data.DataColumn columnCzyUtworzyc;
            private global::System.Data.DataColumn columnRefTabeli_ID;
            private global::System.Data.DataColumn columnCzyUpdateCascade;
            private global::System.Data.DataColumn columnCzyDeleteCascade;
            private global::System.Data.DataColumn columnCzyNoReplication;
            private global::System.Data.DataColumn columnKolumn;

            public KluczeObceDataTable() {
                this.TableName = "KluczeObce";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn Tabeli_IDColumn { get { return this.columnTabeli_ID; } }
            public global::System.Data.DataColumn NazwaColumn { get { return this.columnNazwa; } }
            public global::System.Data.DataColumn ID_KluczaColumn { get { return this.columnID_Klucza; } }
            public global::System.Data.DataColumn CzyIstniejeColumn { get { return this.columnCzyIstnieje; } }
            public global::System.Data.DataColumn CzyUtworzycColumn { get { return this.columnCzyUtworzyc; } }
            public global::System.Data.DataColumn RefTabeli_IDColumn { get { return this.columnRefTabeli_ID; } }
            public global::System.Data.DataColumn CzyUpdateCascadeColumn { get { return this.columnCzyUpdateCascade; } }
            public global::System.Data.DataColumn CzyDeleteCascadeColumn { get { return this.columnCzyDeleteCascade; } }
            public global::System.Data.DataColumn CzyNoReplicationColumn { get { return this.columnCzyNoReplication; } }
            public global::System.Data.DataColumn KolumnColumn { get { return this.columnKolumn; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public KluczeObceRow this[int index] { get { return ((KluczeObceRow)(this.Rows[index])); } }

            public KluczeObceRow NewKluczeObceRow() { return ((KluczeObceRow)(this.NewRow())); }

            public void AddKluczeObceRow(KluczeObceRow row) { this.Rows.Add(row); }

            public virtual global::System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            public override global::System.Data.DataTable Clone() {
                KluczeObceDataTable cln = ((KluczeObceDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() { return new KluczeObceDataTable(); }

            internal void InitVars() {
                this.columnTabeli_ID = base.Columns["Tabeli_ID"];
                this.columnNazwa = base.Columns["Nazwa"];
                this.columnID_Klucza = base.Columns["ID_Klucza"];
                this.columnCzyIstnieje = base.Columns["CzyIstnieje"];
                this.columnCzyUtworzyc = base.Columns["CzyUtworzyc"];
                this.columnRefTabeli_ID = base.Columns["RefTabeli_ID"];
                this.columnCzyUpdateCascade = base.Columns["CzyUpdateCascade"];
                this.columnCzyDeleteCascade = base.Columns["CzyDeleteCascade"];
                this.columnCzyNoReplication = base.Columns["CzyNoReplication"];
                this.columnKolumn = base.Columns["Kolumn"];
            }

            private void InitClass() {
                this.columnTabeli_ID = new global::System.Data.DataColumn("Tabeli_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTabeli_ID);
                this.columnNazwa = new global::System.Data.DataColumn("Nazwa", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNazwa);
                this.columnID_Klucza = new global::System.Data.DataColumn("ID_Klucza", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID_Klucza);
                this.columnCzyIstnieje = new global::System.Data.DataColumn("CzyIstnieje", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyIstnieje);
                this.columnCzyUtworzyc = new global::System.Data.DataColumn("CzyUtworzyc", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyUtworzyc);
                // RefTabeli_ID has the same type as Tabeli_ID and no default. Nothing in this
                // class checks that either value matches an ID_Tabeli.
                this.columnRefTabeli_ID = new global::System.Data.DataColumn("RefTabeli_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRefTabeli_ID);
                this.columnCzyUpdateCascade = new global::System.Data.DataColumn("CzyUpdateCascade", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyUpdateCascade);
                this.columnCzyDeleteCascade = new global::System.Data.DataColumn("CzyDeleteCascade", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyDeleteCascade);
                this.columnCzyNoReplication = new global::System.Data.DataColumn("CzyNoReplication", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyNoReplication);
                this.columnKolumn = new global::System.Data.DataColumn("Kolumn", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKolumn);
                // Example: after two KluczeObce rows have been created, the next one gets
                // ID_Klucza 2, whatever rows exist in Tabele or Indeksy.
                this.columnID_Klucza.AutoIncrement = true;
                this.columnCzyIstnieje.DefaultValue = false;
                this.columnCzyUtworzyc.DefaultValue = false;
                this.columnCzyUpdateCascade.DefaultValue = false;
                this.columnCzyDeleteCascade.DefaultValue = false;
                this.columnCzyNoReplication.DefaultValue = false;
                // Kolumn defaults to 0 and is the only int in this table with a default.
                this.columnKolumn.DefaultValue = ((int)(0));
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) { return new KluczeObceRow(builder); }

            protected override global::System.Type GetRowType() { return typeof(KluczeObceRow); }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                DSObiekty.UstawDomyslne(e);
                base.OnRowChanged(e);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Serializable()]
        public partial class KluczeObce_KolumnyDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            /// <summary>
            /// Each KluczeObce_KolumnyDataTable row holds an int Klucza_ID, an int Kolumna, and the
            /// strings Nazwa and RefNazwa. None of the four columns has a default.
            /// </summary>
            private global::System.Data.DataColumn columnKlucza_ID;
            private global::System.Data.DataColumn columnKolumna;
            private global::System.Data.DataColumn columnNazwa;
            private global::System.Data.DataColumn columnRefNazwa;

            public KluczeObce_KolumnyDataTable() {
                this.TableName = "KluczeObce_Kolumny";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn Klucza_IDColumn { get { return this.columnKlucza_ID; } }
            public global::System.Data.DataColumn KolumnaColumn { get { return this.columnKolumna; } }
            public global::System.Data.DataColumn NazwaColumn { get { return this.columnNazwa; } }
            public global::System.Data.DataColumn RefNazwaColumn { get { return this.columnRefNazwa; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public KluczeObce_KolumnyRow this[int index] { get { return ((KluczeObce_KolumnyRow)(this.Rows[index])); } }

            public KluczeObce_KolumnyRow NewKluczeObce_KolumnyRow() { return ((KluczeObce_KolumnyRow)(this.NewRow())); }

            public void AddKluczeObce_KolumnyRow(KluczeObce_KolumnyRow row) { this.Rows.Add(row); }

            public virtual global::System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            public override global::System.Data.DataTable Clone() {
                KluczeObce_KolumnyDataTable cln = ((KluczeObce_KolumnyDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() { return new KluczeObce_KolumnyDataTable(); }

            internal void InitVars() {
                this.columnKlucza_ID = base.Columns["Klucza_ID"];
                this.columnKolumna = base.Columns["Kolumna"];
                this.columnNazwa = base.Columns["Nazwa"];
                this.columnRefNazwa = base.Columns["RefNazwa"];
            }

            /// <summary>
            /// This InitClass sets no DefaultValue, and the table has no OnRowChanged override;
            /// UstawDomyslne would have nothing to fill here. A default added here would be applied
            /// by NewRow, but not to rows added with DBNull, unless such an override is added too.
            /// </summary>
            private void InitClass() {
                this.columnKlucza_ID = new global::System.Data.DataColumn("Klucza_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKlucza_ID);
                this.columnKolumna = new global::System.Data.DataColumn("Kolumna", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKolumna);
                this.columnNazwa = new global::System.Data.DataColumn("Nazwa", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNazwa);
                this.columnRefNazwa = new global::System.Data.DataColumn("RefNazwa", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRefNazwa);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) { return new KluczeObce_KolumnyRow(builder); }

            /// <summary>
            /// The table ends without an OnRowChanged override, so the base class raises RowChanged
            /// with no default filling first.
            /// </summary>
            protected override global::System.Type GetRowType() { return typeof(KluczeObce_KolumnyRow); }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Serializable()]
        public partial class CheckConstrDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            /// <summary>
            /// Each CheckConstrDataTable row has a Tabeli_ID, a Nazwa, the flags CzyIstnieje,
            /// CzyUtworzyc and CzyZmiana, and the strings Polecenie_Old and Polecenie_New.
            /// </summary>
            private global::System.Data.DataColumn columnTabeli_ID;
            private global::System.Data.DataColumn columnNazwa;
            private global::System.Data.DataColumn columnCzyIstnieje;
            private global::System.Data.DataColumn columnCzyUtworzyc;
            private global::System.Data.DataColumn columnPolecenie_Old;
            private global::System.Data.DataColumn columnPolecenie_New;
            private global::System.Data.DataColumn columnCzyZmiana;

            public CheckConstrDataTable() {
                this.TableName = "CheckConstr";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn Tabeli_IDColumn { get { return this.columnTabeli_ID; } }
            public global::System.Data.DataColumn NazwaColumn { get { return this.columnNazwa; } }
            public global::System.Data.DataColumn CzyIstniejeColumn { get { return this.columnCzyIstnieje; } }
            public global::System.Data.DataColumn CzyUtworzycColumn { get { return this.columnCzyUtworzyc; } }
            public global::System.Data.DataColumn Polecenie_OldColumn { get { return this.columnPolecenie_Old; } }
            public global::System.Data.DataColumn Polecenie_NewColumn { get { return this.columnPolecenie_New; } }
            public global::System.Data.DataColumn CzyZmianaColumn { get { return this.columnCzyZmiana; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public CheckConstrRow this[int index] { get { return ((CheckConstrRow)(this.Rows[index])); } }

            /// <summary>
            /// The new row starts with both Polecenie columns set to their string default and the
            /// three flags false. Tabeli_ID and Nazwa stay DBNull.
            /// </summary>
            public CheckConstrRow NewCheckConstrRow() { return ((CheckConstrRow)(this.NewRow())); }

            public void AddCheckConstrRow(CheckConstrRow row) { this.Rows.Add(row); }

            public virtual global::System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            public override global::System.Data.DataTable Clone() {
                CheckConstrDataTable cln = ((CheckConstrDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() { return new CheckConstrDataTable(); }

            internal void InitVars() {
                this.columnTabeli_ID = base.Columns["Tabeli_ID"];
                this.columnNazwa = base.Columns["Nazwa"];
                this.columnCzyIstnieje = base.Columns["CzyIstnieje"];
                this.columnCzyUtworzyc = base.Columns["CzyUtworzyc"];
                this.columnPolecenie_Old = base.Columns["Polecenie_Old"];
                this.columnPolecenie_New = base.Columns["Polecenie_New"];
                this.columnCzyZmiana = base.Columns["CzyZmiana"];
            }

            private void InitClass() {
                this.columnTabeli_ID = new global::System.Data.DataColumn("Tabeli_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTabeli_ID);
                this.columnNazwa = new global::System.Data.DataColumn("Nazwa", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNazwa);
                this.columnCzyIstnieje = new global::System.Data.DataColumn("CzyIstnieje", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyIstnieje);
                this.columnCzyUtworzyc = new global::System.Data.DataColumn("CzyUtworzyc", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyUtworzyc);
                this.columnPolecenie_Old = new global::System.Data.DataColumn("Polecenie_Old", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPolecenie_Old);
                this.columnPolecenie_New = new global::System.Data.DataColumn("Polecenie_New", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPolecenie_New);
                this.columnCzyZmiana = new global::System.Data.DataColumn("CzyZmiana", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyZmiana);
                this.columnCzyIstnieje.DefaultValue = false;
                this.columnCzyUtworzyc.DefaultValue = false;
                // Polecenie_Old and Polecenie_New default to an empty string rather than DBNull.
                // Both can therefore be read and compared as strings on any new or added row
                // without a null test.
                this.columnPolecenie_Old.DefaultValue = "";
                this.columnPolecenie_New.DefaultValue = "";
                this.columnCzyZmiana.DefaultValue = false;
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) { return new CheckConstrRow(builder); }

            protected override global::System.Type GetRowType() { return typeof(CheckConstrRow); }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                DSObiekty.UstawDomyslne(e);
                base.OnRowChanged(e);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Serializable()]
        public partial class DefaultConstrDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            /// <summary>
            /// Each DefaultConstrDataTable row has a Tabeli_ID, a string Kolumna, Nazwa and
            /// Polecenie strings under _Old and _New, and the flags CzyIstnieje, CzyUtworzyc and
            /// CzyZmiana. The four paired strings all have defaults.
            /// </summary>
            private global::System.Data.DataColumn columnTabeli_ID;
            private global::System.Data.DataColumn columnKolumna;
            private global::System.Data.DataColumn columnNazwa_Old;
            private global::System.Data.DataColumn columnNazwa_New;
            private global::System.Data.DataColumn columnPolecenie_Old;
            private global::System.Data.DataColumn columnPolecenie_New;
            private global::System.Data.DataColumn columnCzyIstnieje;
            private global::System.Data.DataColumn columnCzyUtworzyc;
            private global::System.Data.DataColumn columnCzyZmiana;

            public DefaultConstrDataTable() {
                this.TableName = "DefaultConstr";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn Tabeli_IDColumn { get { return this.columnTabeli_ID; } }
            public global::System.Data.DataColumn KolumnaColumn { get { return this.columnKolumna; } }
            public global::System.Data.DataColumn Nazwa_OldColumn { get { return this.columnNazwa_Old; } }
            public global::System.Data.DataColumn Nazwa_NewColumn { get { return this.columnNazwa_New; } }
            public global::System.Data.DataColumn Polecenie_OldColumn { get { return this.columnPolecenie_Old; } }
            public global::System.Data.DataColumn Polecenie_NewColumn { get { return this.columnPolecenie_New; } }
            public global::System.Data.DataColumn CzyIstniejeColumn { get { return this.columnCzyIstnieje; } }
            public global::System.Data.DataColumn CzyUtworzycColumn { get { return this.columnCzyUtworzyc; } }
            public global::System.Data.DataColumn CzyZmianaColumn { get { return this.columnCzyZmiana; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public DefaultConstrRow this[int index] { get { return ((DefaultConstrRow)(this.Rows[index])); } }

            public DefaultConstrRow NewDefaultConstrRow() { return ((DefaultConstrRow)(this.NewRow())); }

            public void AddDefaultConstrRow(DefaultConstrRow row) { this.Rows.Add(row); }

            public virtual global::System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            public override global::System.Data.DataTable Clone() {
                DefaultConstrDataTable cln = ((DefaultConstrDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() { return new DefaultConstrDataTable(); }

            internal void InitVars() {
                this.columnTabeli_ID = base.Columns["Tabeli_ID"];
                this.columnKolumna = base.Columns["Kolumna"];
                this.columnNazwa_Old = base.Columns["Nazwa_Old"];
                this.columnNazwa_New = base.Columns["Nazwa_New"];
                this.columnPolecenie_Old = base.Columns["Polecenie_Old"];
                this.columnPolecenie_New = base.Columns["Polecenie_New"];
                this.columnCzyIstnieje = base.Columns["CzyIstnieje"];
                this.columnCzyUtworzyc = base.Columns["CzyUtworzyc"];
                this.columnCzyZmiana = base.Columns["CzyZmiana"];
            }

            private void InitClass() {
                this.columnTabeli_ID = new global::System.Data.DataColumn("Tabeli_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTabeli_ID);
                // Kolumna is a string in this table, so DefaultConstrRow.Kolumna returns a string,
                // unlike the int Kolumna of the two _Kolumny tables.
                this.columnKolumna = new global::System.Data.DataColumn("Kolumna", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKolumna);
                this.columnNazwa_Old = new global::System.Data.DataColumn("Nazwa_Old", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNazwa_Old);
                this.columnNazwa_New = new global::System.Data.DataColumn("Nazwa_New", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNazwa_New);
                this.columnPolecenie_Old = new global::System.Data.DataColumn("Polecenie_Old", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPolecenie_Old);
                this.columnPolecenie_New = new global::System.Data.DataColumn("Polecenie_New", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPolecenie_New);
                this.columnCzyIstnieje = new global::System.Data.DataColumn("CzyIstnieje", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyIstnieje);
                this.columnCzyUtworzyc = new global::System.Data.DataColumn("CzyUtworzyc", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyUtworzyc);
                this.columnCzyZmiana = new global::System.Data.DataColumn("CzyZmiana", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCzyZmiana);
                // All four paired strings default to empty and the flags to false. That leaves
                // Tabeli_ID and Kolumna as the only columns a new row holds as DBNull.
                this.columnNazwa_Old.DefaultValue = "";
                this.columnNazwa_New.DefaultValue = "";
                this.columnPolecenie_Old.DefaultValue = "";
                this.columnPolecenie_New.DefaultValue = "";
                this.columnCzyIstnieje.DefaultValue = false;
                this.columnCzyUtworzyc.DefaultValue = false;
                this.columnCzyZmiana.DefaultValue = false;
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) { return new DefaultConstrRow(builder); }

            protected override global::System.Type GetRowType() { return typeof(DefaultConstrRow); }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                DSObiekty.UstawDomyslne(e);
                base.OnRowChanged(e);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Serializable()]
        public partial class WersjeDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            /// <summary>
            /// WersjeDataTable has a single long column, Wersja, with no default and no key, and no
            /// OnRowChanged override.
            /// </summary>
            private global::System.Data.DataColumn columnWersja;

            public WersjeDataTable() {
                this.TableName = "Wersje";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn WersjaColumn { get { return this.columnWersja; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public WersjeRow this[int index] { get { return ((WersjeRow)(this.Rows[index])); } }

            /// <summary>
            /// The new row's Wersja is DBNull, and there is no default to fall back on.
            /// </summary>
            public WersjeRow NewWersjeRow() { return ((WersjeRow)(this.NewRow())); }

            public void AddWersjeRow(WersjeRow row) { this.Rows.Add(row); }

            public virtual global::System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            public override global::System.Data.DataTable Clone() {
                WersjeDataTable cln = ((WersjeDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() { return new WersjeDataTable(); }

            internal void InitVars() {
                this.columnWersja = base.Columns["Wersja"];
            }

            private void InitClass() {
                // Wersja is a 64-bit long, the only long column among these tables. WersjeRow
                // reads it with a cast to long, so the column type and that cast must change
                // together.
                this.columnWersja = new global::System.Data.DataColumn("Wersja", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWersja);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) { return new WersjeRow(builder); }

            protected override global::System.Type GetRowType() { return typeof(WersjeRow); }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class PowiazaniaRow : global::System.Data.DataRow {

            /// <summary>
            /// The typed table is cached when the row is built, so each property reaches its column
            /// object without casting Table on every access.
            /// </summary>
            private PowiazaniaDataTable tablePowiazania;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PowiazaniaRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                // Rows are created only through PowiazaniaDataTable.NewRowFromBuilder, so Table is
                // a PowiazaniaDataTable and this cast holds. Because the constructor is internal,
                // code in other assemblies cannot build a row any other way.
                this.tablePowiazania = ((PowiazaniaDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Typ {
                get {
                    try {
                        // Reads the stored value and casts it to string. A DBNull cannot be cast,
                        // and the resulting InvalidCastException is rethrown as
                        // StrongTypingException, which names the column and table and keeps the
                        // original as its inner exception.
                        return ((string)(this[this.tablePowiazania.TypColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Typ\' in table \'Powiazania\' is DBNull.", e);
                    }
                }
                set {
                    // Assigning stores the value through the row indexer, which raises the column
                    // and row change events. On a row already in the table this is a RowChanged
                    // with Action Change, which UstawDomyslne ignores.
                    this[this.tablePowiazania.TypColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Nazwa {
                get {
                    try {
                        return ((string)(this[this.tablePowiazania.NazwaColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Nazwa\' in table \'Powiazania\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePowiazania.NazwaColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ZalezyOdTyp {
                get {
                    try {
                        // ZalezyOdTyp has no default, so a new row throws here until the value is
                        // assigned. Callers can test DataRow.IsNull with ZalezyOdTypColumn first.
                        return ((string)(this[this.tablePowiazania.ZalezyOdTypColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ZalezyOdTyp\' in table \'Powiazania\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePowiazania.ZalezyOdTypColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ZalezyOd {
                get {
                    try {
                        // Returns the string stored in this table's ZalezyOd. The int ZalezyOd of
                        // Obiekty is a different column type, and this property does not convert
                        // between them.
                        return ((string)(this[this.tablePowiazania.ZalezyOdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ZalezyOd\' in table \'Powiazania\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePowiazania.ZalezyOdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyUzyto {
                get {
                    try {
                        // CzyUzyto defaults to false, so on rows from NewPowiazaniaRow, or rows
                        // whose null was filled on add, this getter returns false instead of
                        // throwing. It throws only if DBNull is assigned after the add.
                        return ((bool)(this[this.tablePowiazania.CzyUzytoColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyUzyto\' in table \'Powiazania\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePowiazania.CzyUzytoColumn] = value;
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class KluczeObce_KolumnyRow : global::System.Data.DataRow {

            /// <summary>
            /// The cached KluczeObce_KolumnyDataTable supplies the column objects for the four
            /// properties below.
            /// </summary>
            private KluczeObce_KolumnyDataTable tableKluczeObce_Kolumny;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal KluczeObce_KolumnyRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableKluczeObce_Kolumny = ((KluczeObce_KolumnyDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Klucza_ID {
                get {
                    try {
                        // Klucza_ID has no default, so reading it from a row where it was never
                        // assigned hits the DBNull cast and throws StrongTypingException.
                        return ((int)(this[this.tableKluczeObce_Kolumny.Klucza_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Klucza_ID\' in table \'KluczeObce_Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKluczeObce_Kolumny.Klucza_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Kolumna {
                get {
                    try {
                        // Kolumna is an int column here, and the getter unboxes it to int.
                        return ((int)(this[this.tableKluczeObce_Kolumny.KolumnaColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Kolumna\' in table \'KluczeObce_Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKluczeObce_Kolumny.KolumnaColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Nazwa {
                get {
                    try {
                        return ((string)(this[this.tableKluczeObce_Kolumny.NazwaColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Nazwa\' in table \'KluczeObce_Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKluczeObce_Kolumny.NazwaColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string RefNazwa {
                get {
                    try {
                        // RefNazwa, like Nazwa, is a string with no default, and both throw on
                        // read until assigned.
                        return ((string)(this[this.tableKluczeObce_Kolumny.RefNazwaColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RefNazwa\' in table \'KluczeObce_Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKluczeObce_Kolumny.RefNazwaColumn] = value;
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class DefaultConstrRow : global::System.Data.DataRow {

            /// <summary>
            /// The cached DefaultConstrDataTable supplies the column objects for the nine
            /// properties below.
            /// </summary>
            private DefaultConstrDataTable tableDefaultConstr;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DefaultConstrRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableDefaultConstr = ((DefaultConstrDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Tabeli_ID {
                get {
                    try {
                        // Tabeli_ID and Kolumna are the two columns of this table with no default.
                        // Their getters are the ones that throw StrongTypingException on a fresh
                        // row until the values are assigned.
                        return ((int)(this[this.tableDefaultConstr.Tabeli_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Tabeli_ID\' in table \'DefaultConstr\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDefaultConstr.Tabeli_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Kolumna {
                get {
                    try {
                        return ((string)(this[this.tableDefaultConstr.KolumnaColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Kolumna\' in table \'DefaultConstr\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDefaultConstr.KolumnaColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Nazwa_Old {
                get {
                    try {
                        // Nazwa_Old defaults to an empty string, so this getter returns a string
                        // on any row from NewDefaultConstrRow. It throws only after DBNull has
                        // been stored explicitly.
                        return ((string)(this[this.tableDefaultConstr.Nazwa_OldColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Nazwa_Old\' in table \'DefaultConstr\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDefaultConstr.Nazwa_OldColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Nazwa_New {
                get {
                    try {
                        return ((string)(this[this.tableDefaultConstr.Nazwa_NewColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Nazwa_New\' in table \'DefaultConstr\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDefaultConstr.Nazwa_NewColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Polecenie_Old {
                get {
                    try {
                        return ((string)(this[this.tableDefaultConstr.Polecenie_OldColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Polecenie_Old\' in table \'DefaultConstr\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDefaultConstr.Polecenie_OldColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Polecenie_New {
                get {
                    try {
                        return ((string)(this[this.tableDefaultConstr.Polecenie_NewColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Polecenie_New\' in table \'DefaultConstr\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDefaultConstr.Polecenie_NewColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyIstnieje {
                get {
                    try {
                        // The three flags default to false, so their getters return false on a new
                        // or added row. A flag assigned DBNull after the add keeps it, and this
                        // getter then throws.
                        return ((bool)(this[this.tableDefaultConstr.CzyIstniejeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyIstnieje\' in table \'DefaultConstr\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDefaultConstr.CzyIstniejeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyUtworzyc {
                get {
                    try {
                        return ((bool)(this[this.tableDefaultConstr.CzyUtworzycColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyUtworzyc\' in table \'DefaultConstr\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDefaultConstr.CzyUtworzycColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyZmiana {
                get {
                    try {
                        return ((bool)(this[this.tableDefaultConstr.CzyZmianaColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyZmiana\' in table \'DefaultConstr\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDefaultConstr.CzyZmianaColumn] = value;
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class WersjeRow : global::System.Data.DataRow {

            /// <summary>
            /// The cached WersjeDataTable supplies the single column object for Wersja.
            /// </summary>
            private WersjeDataTable tableWersje;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal WersjeRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableWersje = ((WersjeDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long Wersja {
                get {
                    try {
                        // Unboxes the value to long. Because Wersja has no default, a row added
                        // without a value holds DBNull and this getter throws
                        // StrongTypingException.
                        return ((long)(this[this.tableWersje.WersjaColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Wersja\' in table \'Wersje\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableWersje.WersjaColumn] = value;
                }
            }
        }

        public partial class Indeksy_KolumnyRow {
            /// <summary>
            /// Tests Nazwa_New for DBNull, so callers can check before reading the value with a
            /// cast that would fail on DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNazwa_NewNull() {
                return this.IsNull(this.tableIndeksy_Kolumny.Nazwa_NewColumn);
            }

            /// <summary>
            /// Stores DBNull through Convert.DBNull, which is DBNull.Value. Nazwa_New has no
            /// default, so the null stays whether or not the row is already in the table.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNazwa_NewNull() {
                this[this.tableIndeksy_Kolumny.Nazwa_NewColumn] = global::System.Convert.DBNull;
            }

            /// <summary>
            /// CzyMalejaco_New has a default of false, so this returns false on rows from
            /// NewIndeksy_KolumnyRow unless SetCzyMalejaco_NewNull has run on an added row.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyMalejaco_NewNull() {
                return this.IsNull(this.tableIndeksy_Kolumny.CzyMalejaco_NewColumn);
            }

            /// <summary>
            /// On a detached row this null is replaced by false when the row is added, because
            /// UstawDomyslne fills defaulted columns on Add. On an added row the assignment raises
            /// RowChanged with Action Change, and the null is kept.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyMalejaco_NewNull() {
                this[this.tableIndeksy_Kolumny.CzyMalejaco_NewColumn] = global::System.Convert.DBNull;
            }
        }
    }
}
