namespace AlleVan {
    using System;
    using System.Data;
    using System.Xml.Serialization;

    public partial class DSObiekty : DataSet {
        public partial class PowiazaniaDataTable : DataTable, System.Collections.IEnumerable {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
            public static System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(System.Xml.Schema.XmlSchemaSet xs) {
                System.Xml.Schema.XmlSchemaComplexType type = new System.Xml.Schema.XmlSchemaComplexType();
                System.Xml.Schema.XmlSchemaSequence sequence = new System.Xml.Schema.XmlSchemaSequence();
                DSObiekty ds = new DSObiekty();
                System.Xml.Schema.XmlSchemaAny any1 = new System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                System.Xml.Schema.XmlSchemaAny any2 = new System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                System.Xml.Schema.XmlSchemaAttribute attribute1 = new System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                System.Xml.Schema.XmlSchemaAttribute attribute2 = new System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "PowiazaniaDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    System.IO.MemoryStream s1 = new System.IO.MemoryStream();
                    System.IO.MemoryStream s2 = new System.IO.MemoryStream();
                    try {
                        System.Xml.Schema.XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            schema.Write(s2);
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class KolumnyRow : DataRow {
            
            private KolumnyDataTable tableKolumny;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="0")]
            internal KolumnyRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tableKolumny = ((KolumnyDataTable)(this.Table));
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Tabeli_ID {
                get {
                    try {
                        return ((int)(this[this.tableKolumny.Tabeli_IDColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'Tabeli_ID\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.Tabeli_IDColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Nazwa {
                get {
                    try {
                        return ((string)(this[this.tableKolumny.NazwaColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'Nazwa\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.NazwaColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyIstnieje {
                get {
                    try {
                        return ((bool)(this[this.tableKolumny.CzyIstniejeColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'CzyIstnieje\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.CzyIstniejeColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyUtworzyc {
                get {
                    try {
                        return ((bool)(this[this.tableKolumny.CzyUtworzycColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'CzyUtworzyc\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.CzyUtworzycColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Kolumna_Old {
                get {
                    try {
                        return ((int)(this[this.tableKolumny.Kolumna_OldColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'Kolumna_Old\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.Kolumna_OldColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Kolumna_New {
                get {
                    try {
                        return ((int)(this[this.tableKolumny.Kolumna_NewColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'Kolumna_New\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.Kolumna_NewColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Typ_Old {
                get {
                    try {
                        return ((string)(this[this.tableKolumny.Typ_OldColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'Typ_Old\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.Typ_OldColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Precyzja_Old {
                get {
                    try {
                        return ((int)(this[this.tableKolumny.Precyzja_OldColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'Precyzja_Old\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.Precyzja_OldColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Skala_Old {
                get {
                    try {
                        return ((int)(this[this.tableKolumny.Skala_OldColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'Skala_Old\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.Skala_OldColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Typ_New {
                get {
                    try {
                        return ((string)(this[this.tableKolumny.Typ_NewColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'Typ_New\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.Typ_NewColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Precyzja_New {
                get {
                    try {
                        return ((int)(this[this.tableKolumny.Precyzja_NewColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'Precyzja_New\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.Precyzja_NewColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Skala_New {
                get {
                    try {
                        return ((int)(this[this.tableKolumny.Skala_NewColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'Skala_New\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.Skala_NewColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyZmianaTypu {
                get {
                    try {
                        return ((bool)(this[this.tableKolumny.CzyZmianaTypuColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'CzyZmianaTypu\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.CzyZmianaTypuColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool NotNull_Old {
                get {
                    try {
                        return ((bool)(this[this.tableKolumny.NotNull_OldColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'NotNull_Old\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.NotNull_OldColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool NotNull_New {
                get {
                    try {
                        return ((bool)(this[this.tableKolumny.NotNull_NewColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'NotNull_New\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.NotNull_NewColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyZmianaNotNull {
                get {
                    try {
                        return ((bool)(this[this.tableKolumny.CzyZmianaNotNullColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'CzyZmianaNotNull\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.CzyZmianaNotNullColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Collation_Old {
                get {
                    try {
                        return ((string)(this[this.tableKolumny.Collation_OldColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'Collation_Old\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.Collation_OldColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Collation_New {
                get {
                    try {
                        return ((string)(this[this.tableKolumny.Collation_NewColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'Collation_New\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.Collation_NewColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyZmianaCollation {
                get {
                    try {
                        return ((bool)(this[this.tableKolumny.CzyZmianaCollationColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'CzyZmianaCollation\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.CzyZmianaCollationColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyComputed_Old {
                get {
                    try {
                        return ((bool)(this[this.tableKolumny.CzyComputed_OldColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'CzyComputed_Old\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.CzyComputed_OldColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Expression_Old {
                get {
                    try {
                        return ((string)(this[this.tableKolumny.Expression_OldColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'Expression_Old\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.Expression_OldColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyComputed_New {
                get {
                    try {
                        return ((bool)(this[this.tableKolumny.CzyComputed_NewColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'CzyComputed_New\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.CzyComputed_NewColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Expression_New {
                get {
                    try {
                        return ((string)(this[this.tableKolumny.Expression_NewColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'Expression_New\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.Expression_NewColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyZmianaComputed {
                get {
                    try {
                        return ((bool)(this[this.tableKolumny.CzyZmianaComputedColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'CzyZmianaComputed\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.CzyZmianaComputedColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyIdentity_Old {
                get {
                    try {
                        return ((bool)(this[this.tableKolumny.CzyIdentity_OldColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'CzyIdentity_Old\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.CzyIdentity_OldColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int IdentSeed_Old {
                get {
                    try {
                        return ((int)(this[this.tableKolumny.IdentSeed_OldColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'IdentSeed_Old\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.IdentSeed_OldColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int IdentIncrement_Old {
                get {
                    try {
                        return ((int)(this[this.tableKolumny.IdentIncrement_OldColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'IdentIncrement_Old\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.IdentIncrement_OldColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyIdentNotForRepl_Old {
                get {
                    try {
                        return ((bool)(this[this.tableKolumny.CzyIdentNotForRepl_OldColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'CzyIdentNotForRepl_Old\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.CzyIdentNotForRepl_OldColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyIdentity_New {
                get {
                    try {
                        return ((bool)(this[this.tableKolumny.CzyIdentity_NewColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'CzyIdentity_New\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.CzyIdentity_NewColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int IdentSeed_New {
                get {
                    try {
                        return ((int)(this[this.tableKolumny.IdentSeed_NewColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'IdentSeed_New\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.IdentSeed_NewColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int IdentIncrement_New {
                get {
                    try {
                        return ((int)(this[this.tableKolumny.IdentIncrement_NewColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'IdentIncrement_New\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.IdentIncrement_NewColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyIdentNotForRepl_New {
                get {
                    try {
                        return ((bool)(this[this.tableKolumny.CzyIdentNotForRepl_NewColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'CzyIdentNotForRepl_New\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.CzyIdentNotForRepl_NewColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description_New {
                get {
                    try {
                        return ((string)(this[this.tableKolumny.Description_NewColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'Description_New\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.Description_NewColumn] = value;
                }
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description_Old {
                get {
                    try {
                        return ((string)(this[this.tableKolumny.Description_OldColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'Description_Old\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.Description_OldColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyZmianaDescription {
                get {
                    try {
                        return ((bool)(this[this.tableKolumny.CzyZmianaDescriptionColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'CzyZmianaDescription\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.CzyZmianaDescriptionColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyZmianaIdentity {
                get {
                    try {
                        return ((bool)(this[this.tableKolumny.CzyZmianaIdentityColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'CzyZmianaIdentity\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.CzyZmianaIdentityColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyZmiana {
                get {
                    try {
                        return ((bool)(this[this.tableKolumny.CzyZmianaColumn]));
                    }
                    catch (System.InvalidCastException e) {
                        throw new System.Data.StrongTypingException("The value for column \'CzyZmiana\' in table \'Kolumny\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKolumny.CzyZmianaColumn] = value;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTabeli_IDNull() {
                return this.IsNull(this.tableKolumny.Tabeli_IDColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTabeli_IDNull() {
                this[this.tableKolumny.Tabeli_IDColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNazwaNull() {
                return this.IsNull(this.tableKolumny.NazwaColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNazwaNull() {
                this[this.tableKolumny.NazwaColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyIstniejeNull() {
                return this.IsNull(this.tableKolumny.CzyIstniejeColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyIstniejeNull() {
                this[this.tableKolumny.CzyIstniejeColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyUtworzycNull() {
                return this.IsNull(this.tableKolumny.CzyUtworzycColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyUtworzycNull() {
                this[this.tableKolumny.CzyUtworzycColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKolumna_OldNull() {
                return this.IsNull(this.tableKolumny.Kolumna_OldColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKolumna_OldNull() {
                this[this.tableKolumny.Kolumna_OldColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKolumna_NewNull() {
                return this.IsNull(this.tableKolumny.Kolumna_NewColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKolumna_NewNull() {
                this[this.tableKolumny.Kolumna_NewColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTyp_OldNull() {
                return this.IsNull(this.tableKolumny.Typ_OldColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTyp_OldNull() {
                this[this.tableKolumny.Typ_OldColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPrecyzja_OldNull() {
                return this.IsNull(this.tableKolumny.Precyzja_OldColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPrecyzja_OldNull() {
                this[this.tableKolumny.Precyzja_OldColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSkala_OldNull() {
                return this.IsNull(this.tableKolumny.Skala_OldColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSkala_OldNull() {
                this[this.tableKolumny.Skala_OldColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTyp_NewNull() {
                return this.IsNull(this.tableKolumny.Typ_NewColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTyp_NewNull() {
                this[this.tableKolumny.Typ_NewColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPrecyzja_NewNull() {
                return this.IsNull(this.tableKolumny.Precyzja_NewColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPrecyzja_NewNull() {
                this[this.tableKolumny.Precyzja_NewColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSkala_NewNull() {
                return this.IsNull(this.tableKolumny.Skala_NewColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSkala_NewNull() {
                this[this.tableKolumny.Skala_NewColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyZmianaTypuNull() {
                return this.IsNull(this.tableKolumny.CzyZmianaTypuColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyZmianaTypuNull() {
                this[this.tableKolumny.CzyZmianaTypuColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNotNull_OldNull() {
                return this.IsNull(this.tableKolumny.NotNull_OldColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNotNull_OldNull() {
                this[this.tableKolumny.NotNull_OldColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNotNull_NewNull() {
                return this.IsNull(this.tableKolumny.NotNull_NewColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNotNull_NewNull() {
                this[this.tableKolumny.NotNull_NewColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyZmianaNotNullNull() {
                return this.IsNull(this.tableKolumny.CzyZmianaNotNullColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyZmianaNotNullNull() {
                this[this.tableKolumny.CzyZmianaNotNullColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCollation_OldNull() {
                return this.IsNull(this.tableKolumny.Collation_OldColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCollation_OldNull() {
                this[this.tableKolumny.Collation_OldColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCollation_NewNull() {
                return this.IsNull(this.tableKolumny.Collation_NewColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCollation_NewNull() {
                this[this.tableKolumny.Collation_NewColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyZmianaCollationNull() {
                return this.IsNull(this.tableKolumny.CzyZmianaCollationColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyZmianaCollationNull() {
                this[this.tableKolumny.CzyZmianaCollationColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyComputed_OldNull() {
                return this.IsNull(this.tableKolumny.CzyComputed_OldColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyComputed_OldNull() {
                this[this.tableKolumny.CzyComputed_OldColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsExpression_OldNull() {
                return this.IsNull(this.tableKolumny.Expression_OldColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetExpression_OldNull() {
                this[this.tableKolumny.Expression_OldColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyComputed_NewNull() {
                return this.IsNull(this.tableKolumny.CzyComputed_NewColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyComputed_NewNull() {
                this[this.tableKolumny.CzyComputed_NewColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsExpression_NewNull() {
                return this.IsNull(this.tableKolumny.Expression_NewColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetExpression_NewNull() {
                this[this.tableKolumny.Expression_NewColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyZmianaComputedNull() {
                return this.IsNull(this.tableKolumny.CzyZmianaComputedColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyZmianaComputedNull() {
                this[this.tableKolumny.CzyZmianaComputedColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyIdentity_OldNull() {
                return this.IsNull(this.tableKolumny.CzyIdentity_OldColumn);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyIdentity_OldNull() {
                this[this.tableKolumny.CzyIdentity_OldColumn] = System.Convert.DBNull;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIdentSeed_OldNull() {
                return this.IsNull(this.tableKolumny.IdentSeed_OldColumn);
            }
        }
    }
}
#pragma warning restore 1591
