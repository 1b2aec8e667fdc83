namespace AlleVan {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class DSObiekty : global::System.Data.DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class KolumnyRow : global::System.Data.DataRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIdentSeed_OldNull() {
                this[this.tableKolumny.IdentSeed_OldColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIdentIncrement_OldNull() {
                return this.IsNull(this.tableKolumny.IdentIncrement_OldColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIdentIncrement_OldNull() {
                this[this.tableKolumny.IdentIncrement_OldColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyIdentNotForRepl_OldNull() {
                return this.IsNull(this.tableKolumny.CzyIdentNotForRepl_OldColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyIdentNotForRepl_OldNull() {
                this[this.tableKolumny.CzyIdentNotForRepl_OldColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyIdentity_NewNull() {
                return this.IsNull(this.tableKolumny.CzyIdentity_NewColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyIdentity_NewNull() {
                this[this.tableKolumny.CzyIdentity_NewColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIdentSeed_NewNull() {
                return this.IsNull(this.tableKolumny.IdentSeed_NewColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIdentSeed_NewNull() {
                this[this.tableKolumny.IdentSeed_NewColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIdentIncrement_NewNull() {
                return this.IsNull(this.tableKolumny.IdentIncrement_NewColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIdentIncrement_NewNull() {
                this[this.tableKolumny.IdentIncrement_NewColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyIdentNotForRepl_NewNull() {
                return this.IsNull(this.tableKolumny.CzyIdentNotForRepl_NewColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyIdentNotForRepl_NewNull() {
                this[this.tableKolumny.CzyIdentNotForRepl_NewColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescription_NewNull() {
                return this.IsNull(this.tableKolumny.Description_NewColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescription_NewNull() {
                this[this.tableKolumny.Description_NewColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescription_OldNull() {
                return this.IsNull(this.tableKolumny.Description_OldColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescription_OldNull() {
                this[this.tableKolumny.Description_OldColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyZmianaDescriptionNull() {
                return this.IsNull(this.tableKolumny.CzyZmianaDescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyZmianaDescriptionNull() {
                this[this.tableKolumny.CzyZmianaDescriptionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyZmianaIdentityNull() {
                return this.IsNull(this.tableKolumny.CzyZmianaIdentityColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyZmianaIdentityNull() {
                this[this.tableKolumny.CzyZmianaIdentityColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyZmianaNull() {
                return this.IsNull(this.tableKolumny.CzyZmianaColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyZmianaNull() {
                this[this.tableKolumny.CzyZmianaColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ObiektyRow : global::System.Data.DataRow {
            
            private ObiektyDataTable tableObiekty;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ObiektyRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableObiekty = ((ObiektyDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Nazwa {
                get {
                    try {
                        return ((string)(this[this.tableObiekty.NazwaColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Nazwa\' in table \'Obiekty\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableObiekty.NazwaColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyIstnieje {
                get {
                    try {
                        return ((bool)(this[this.tableObiekty.CzyIstniejeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyIstnieje\' in table \'Obiekty\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableObiekty.CzyIstniejeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyUtworzyc {
                get {
                    try {
                        return ((bool)(this[this.tableObiekty.CzyUtworzycColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyUtworzyc\' in table \'Obiekty\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableObiekty.CzyUtworzycColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Polecenie {
                get {
                    try {
                        return ((string)(this[this.tableObiekty.PolecenieColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Polecenie\' in table \'Obiekty\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableObiekty.PolecenieColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Typ {
                get {
                    try {
                        return ((string)(this[this.tableObiekty.TypColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Typ\' in table \'Obiekty\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableObiekty.TypColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ZalezyOd {
                get {
                    try {
                        return ((int)(this[this.tableObiekty.ZalezyOdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ZalezyOd\' in table \'Obiekty\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableObiekty.ZalezyOdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyUsunieto {
                get {
                    try {
                        return ((bool)(this[this.tableObiekty.CzyUsunietoColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyUsunieto\' in table \'Obiekty\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableObiekty.CzyUsunietoColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyZapisano {
                get {
                    try {
                        return ((bool)(this[this.tableObiekty.CzyZapisanoColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyZapisano\' in table \'Obiekty\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableObiekty.CzyZapisanoColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNazwaNull() {
                return this.IsNull(this.tableObiekty.NazwaColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNazwaNull() {
                this[this.tableObiekty.NazwaColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyIstniejeNull() {
                return this.IsNull(this.tableObiekty.CzyIstniejeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyIstniejeNull() {
                this[this.tableObiekty.CzyIstniejeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyUtworzycNull() {
                return this.IsNull(this.tableObiekty.CzyUtworzycColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyUtworzycNull() {
                this[this.tableObiekty.CzyUtworzycColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPolecenieNull() {
                return this.IsNull(this.tableObiekty.PolecenieColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPolecenieNull() {
                this[this.tableObiekty.PolecenieColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTypNull() {
                return this.IsNull(this.tableObiekty.TypColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTypNull() {
                this[this.tableObiekty.TypColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsZalezyOdNull() {
                return this.IsNull(this.tableObiekty.ZalezyOdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetZalezyOdNull() {
                this[this.tableObiekty.ZalezyOdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyUsunietoNull() {
                return this.IsNull(this.tableObiekty.CzyUsunietoColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyUsunietoNull() {
                this[this.tableObiekty.CzyUsunietoColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyZapisanoNull() {
                return this.IsNull(this.tableObiekty.CzyZapisanoColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyZapisanoNull() {
                this[this.tableObiekty.CzyZapisanoColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class IndeksyRow : global::System.Data.DataRow {
            
            private IndeksyDataTable tableIndeksy;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal IndeksyRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableIndeksy = ((IndeksyDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Tabeli_ID {
                get {
                    try {
                        return ((int)(this[this.tableIndeksy.Tabeli_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Tabeli_ID\' in table \'Indeksy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIndeksy.Tabeli_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Nazwa {
                get {
                    try {
                        return ((string)(this[this.tableIndeksy.NazwaColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Nazwa\' in table \'Indeksy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIndeksy.NazwaColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ID_Indeksu {
                get {
                    try {
                        return ((int)(this[this.tableIndeksy.ID_IndeksuColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ID_Indeksu\' in table \'Indeksy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIndeksy.ID_IndeksuColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyIstnieje {
                get {
                    try {
                        return ((bool)(this[this.tableIndeksy.CzyIstniejeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyIstnieje\' in table \'Indeksy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIndeksy.CzyIstniejeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyUtworzyc {
                get {
                    try {
                        return ((bool)(this[this.tableIndeksy.CzyUtworzycColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyUtworzyc\' in table \'Indeksy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIndeksy.CzyUtworzycColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyOgraniczenie_Old {
                get {
                    return ((bool)(this[this.tableIndeksy.CzyOgraniczenie_OldColumn]));
                }
                set {
                    this[this.tableIndeksy.CzyOgraniczenie_OldColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyUnique_Old {
                get {
                    try {
                        return ((bool)(this[this.tableIndeksy.CzyUnique_OldColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyUnique_Old\' in table \'Indeksy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIndeksy.CzyUnique_OldColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyPrimaryKey_Old {
                get {
                    try {
                        return ((bool)(this[this.tableIndeksy.CzyPrimaryKey_OldColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyPrimaryKey_Old\' in table \'Indeksy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIndeksy.CzyPrimaryKey_OldColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FileGroup_Old {
                get {
                    try {
                        return ((string)(this[this.tableIndeksy.FileGroup_OldColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FileGroup_Old\' in table \'Indeksy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIndeksy.FileGroup_OldColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Kolumn_Old {
                get {
                    try {
                        return ((int)(this[this.tableIndeksy.Kolumn_OldColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Kolumn_Old\' in table \'Indeksy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIndeksy.Kolumn_OldColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyClustered_Old {
                get {
                    try {
                        return ((bool)(this[this.tableIndeksy.CzyClustered_OldColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyClustered_Old\' in table \'Indeksy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIndeksy.CzyClustered_OldColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int IndexFillFactor_Old {
                get {
                    try {
                        return ((int)(this[this.tableIndeksy.IndexFillFactor_OldColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IndexFillFactor_Old\' in table \'Indeksy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIndeksy.IndexFillFactor_OldColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyStatisticsNoRecompute_Old {
                get {
                    try {
                        return ((bool)(this[this.tableIndeksy.CzyStatisticsNoRecompute_OldColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyStatisticsNoRecompute_Old\' in table \'Indeksy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIndeksy.CzyStatisticsNoRecompute_OldColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyOgraniczenie_New {
                get {
                    return ((bool)(this[this.tableIndeksy.CzyOgraniczenie_NewColumn]));
                }
                set {
                    this[this.tableIndeksy.CzyOgraniczenie_NewColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyUnique_New {
                get {
                    try {
                        return ((bool)(this[this.tableIndeksy.CzyUnique_NewColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyUnique_New\' in table \'Indeksy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIndeksy.CzyUnique_NewColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyPrimaryKey_New {
                get {
                    try {
                        return ((bool)(this[this.tableIndeksy.CzyPrimaryKey_NewColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyPrimaryKey_New\' in table \'Indeksy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIndeksy.CzyPrimaryKey_NewColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FileGroup_New {
                get {
                    try {
                        return ((string)(this[this.tableIndeksy.FileGroup_NewColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FileGroup_New\' in table \'Indeksy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIndeksy.FileGroup_NewColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Kolumn_New {
                get {
                    try {
                        return ((int)(this[this.tableIndeksy.Kolumn_NewColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Kolumn_New\' in table \'Indeksy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIndeksy.Kolumn_NewColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyClustered_New {
                get {
                    try {
                        return ((bool)(this[this.tableIndeksy.CzyClustered_NewColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyClustered_New\' in table \'Indeksy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIndeksy.CzyClustered_NewColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int IndexFillFactor_New {
                get {
                    try {
                        return ((int)(this[this.tableIndeksy.IndexFillFactor_NewColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IndexFillFactor_New\' in table \'Indeksy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIndeksy.IndexFillFactor_NewColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyStatisticsNoRecompute_New {
                get {
                    try {
                        return ((bool)(this[this.tableIndeksy.CzyStatisticsNoRecompute_NewColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyStatisticsNoRecompute_New\' in table \'Indeksy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIndeksy.CzyStatisticsNoRecompute_NewColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyZmiana {
                get {
                    try {
                        return ((bool)(this[this.tableIndeksy.CzyZmianaColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyZmiana\' in table \'Indeksy\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIndeksy.CzyZmianaColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTabeli_IDNull() {
                return this.IsNull(this.tableIndeksy.Tabeli_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTabeli_IDNull() {
                this[this.tableIndeksy.Tabeli_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNazwaNull() {
                return this.IsNull(this.tableIndeksy.NazwaColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNazwaNull() {
                this[this.tableIndeksy.NazwaColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsID_IndeksuNull() {
                return this.IsNull(this.tableIndeksy.ID_IndeksuColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetID_IndeksuNull() {
                this[this.tableIndeksy.ID_IndeksuColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyIstniejeNull() {
                return this.IsNull(this.tableIndeksy.CzyIstniejeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyIstniejeNull() {
                this[this.tableIndeksy.CzyIstniejeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyUtworzycNull() {
                return this.IsNull(this.tableIndeksy.CzyUtworzycColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyUtworzycNull() {
                this[this.tableIndeksy.CzyUtworzycColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyUnique_OldNull() {
                return this.IsNull(this.tableIndeksy.CzyUnique_OldColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyUnique_OldNull() {
                this[this.tableIndeksy.CzyUnique_OldColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyPrimaryKey_OldNull() {
                return this.IsNull(this.tableIndeksy.CzyPrimaryKey_OldColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyPrimaryKey_OldNull() {
                this[this.tableIndeksy.CzyPrimaryKey_OldColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFileGroup_OldNull() {
                return this.IsNull(this.tableIndeksy.FileGroup_OldColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFileGroup_OldNull() {
                this[this.tableIndeksy.FileGroup_OldColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKolumn_OldNull() {
                return this.IsNull(this.tableIndeksy.Kolumn_OldColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKolumn_OldNull() {
                this[this.tableIndeksy.Kolumn_OldColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyClustered_OldNull() {
                return this.IsNull(this.tableIndeksy.CzyClustered_OldColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyClustered_OldNull() {
                this[this.tableIndeksy.CzyClustered_OldColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIndexFillFactor_OldNull() {
                return this.IsNull(this.tableIndeksy.IndexFillFactor_OldColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIndexFillFactor_OldNull() {
                this[this.tableIndeksy.IndexFillFactor_OldColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyStatisticsNoRecompute_OldNull() {
                return this.IsNull(this.tableIndeksy.CzyStatisticsNoRecompute_OldColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyStatisticsNoRecompute_OldNull() {
                this[this.tableIndeksy.CzyStatisticsNoRecompute_OldColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyUnique_NewNull() {
                return this.IsNull(this.tableIndeksy.CzyUnique_NewColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyUnique_NewNull() {
                this[this.tableIndeksy.CzyUnique_NewColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyPrimaryKey_NewNull() {
                return this.IsNull(this.tableIndeksy.CzyPrimaryKey_NewColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyPrimaryKey_NewNull() {
                this[this.tableIndeksy.CzyPrimaryKey_NewColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFileGroup_NewNull() {
                return this.IsNull(this.tableIndeksy.FileGroup_NewColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFileGroup_NewNull() {
                this[this.tableIndeksy.FileGroup_NewColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKolumn_NewNull() {
                return this.IsNull(this.tableIndeksy.Kolumn_NewColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKolumn_NewNull() {
                this[this.tableIndeksy.Kolumn_NewColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyClustered_NewNull() {
                return this.IsNull(this.tableIndeksy.CzyClustered_NewColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyClustered_NewNull() {
                this[this.tableIndeksy.CzyClustered_NewColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIndexFillFactor_NewNull() {
                return this.IsNull(this.tableIndeksy.IndexFillFactor_NewColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIndexFillFactor_NewNull() {
                this[this.tableIndeksy.IndexFillFactor_NewColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyStatisticsNoRecompute_NewNull() {
                return this.IsNull(this.tableIndeksy.CzyStatisticsNoRecompute_NewColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyStatisticsNoRecompute_NewNull() {
                this[this.tableIndeksy.CzyStatisticsNoRecompute_NewColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyZmianaNull() {
                return this.IsNull(this.tableIndeksy.CzyZmianaColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyZmianaNull() {
                this[this.tableIndeksy.CzyZmianaColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class KluczeObceRow : global::System.Data.DataRow {
            
            private KluczeObceDataTable tableKluczeObce;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal KluczeObceRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableKluczeObce = ((KluczeObceDataTable)(this.Table));
            }
        }
    }
}
