namespace AlleVan
{
    using System;

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("DSObiekty")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    public partial class DSObiekty : global::System.Data.DataSet
    {

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class KluczeObceRow : global::System.Data.DataRow
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Tabeli_ID
            {
                get
                {
                    try
                    {
                        return ((int)(this[this.tableKluczeObce.Tabeli_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Tabeli_ID\' in table \'KluczeObce\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableKluczeObce.Tabeli_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Nazwa
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableKluczeObce.NazwaColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Nazwa\' in table \'KluczeObce\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableKluczeObce.NazwaColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ID_Klucza
            {
                get
                {
                    try
                    {
                        return ((int)(this[this.tableKluczeObce.ID_KluczaColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'ID_Klucza\' in table \'KluczeObce\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableKluczeObce.ID_KluczaColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyIstnieje
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableKluczeObce.CzyIstniejeColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyIstnieje\' in table \'KluczeObce\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableKluczeObce.CzyIstniejeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyUtworzyc
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableKluczeObce.CzyUtworzycColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyUtworzyc\' in table \'KluczeObce\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableKluczeObce.CzyUtworzycColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int RefTabeli_ID
            {
                get
                {
                    try
                    {
                        return ((int)(this[this.tableKluczeObce.RefTabeli_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'RefTabeli_ID\' in table \'KluczeObce\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableKluczeObce.RefTabeli_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyUpdateCascade
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableKluczeObce.CzyUpdateCascadeColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyUpdateCascade\' in table \'KluczeObce\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableKluczeObce.CzyUpdateCascadeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyDeleteCascade
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableKluczeObce.CzyDeleteCascadeColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyDeleteCascade\' in table \'KluczeObce\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableKluczeObce.CzyDeleteCascadeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyNoReplication
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableKluczeObce.CzyNoReplicationColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyNoReplication\' in table \'KluczeObce\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableKluczeObce.CzyNoReplicationColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Kolumn
            {
                get
                {
                    try
                    {
                        return ((int)(this[this.tableKluczeObce.KolumnColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Kolumn\' in table \'KluczeObce\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableKluczeObce.KolumnColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTabeli_IDNull()
            {
                return this.IsNull(this.tableKluczeObce.Tabeli_IDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTabeli_IDNull()
            {
                this[this.tableKluczeObce.Tabeli_IDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNazwaNull()
            {
                return this.IsNull(this.tableKluczeObce.NazwaColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNazwaNull()
            {
                this[this.tableKluczeObce.NazwaColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsID_KluczaNull()
            {
                return this.IsNull(this.tableKluczeObce.ID_KluczaColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetID_KluczaNull()
            {
                this[this.tableKluczeObce.ID_KluczaColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyIstniejeNull()
            {
                return this.IsNull(this.tableKluczeObce.CzyIstniejeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyIstniejeNull()
            {
                this[this.tableKluczeObce.CzyIstniejeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyUtworzycNull()
            {
                return this.IsNull(this.tableKluczeObce.CzyUtworzycColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyUtworzycNull()
            {
                this[this.tableKluczeObce.CzyUtworzycColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRefTabeli_IDNull()
            {
                return this.IsNull(this.tableKluczeObce.RefTabeli_IDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRefTabeli_IDNull()
            {
                this[this.tableKluczeObce.RefTabeli_IDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyUpdateCascadeNull()
            {
                return this.IsNull(this.tableKluczeObce.CzyUpdateCascadeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyUpdateCascadeNull()
            {
                this[this.tableKluczeObce.CzyUpdateCascadeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyDeleteCascadeNull()
            {
                return this.IsNull(this.tableKluczeObce.CzyDeleteCascadeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyDeleteCascadeNull()
            {
                this[this.tableKluczeObce.CzyDeleteCascadeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyNoReplicationNull()
            {
                return this.IsNull(this.tableKluczeObce.CzyNoReplicationColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyNoReplicationNull()
            {
                this[this.tableKluczeObce.CzyNoReplicationColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKolumnNull()
            {
                return this.IsNull(this.tableKluczeObce.KolumnColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKolumnNull()
            {
                this[this.tableKluczeObce.KolumnColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TabeleRow : global::System.Data.DataRow
        {
            private TabeleDataTable tableTabele;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TabeleRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb)
            {
                this.tableTabele = ((TabeleDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Nazwa
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableTabele.NazwaColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Nazwa\' in table \'Tabele\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableTabele.NazwaColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ID_Tabeli
            {
                get
                {
                    try
                    {
                        return ((int)(this[this.tableTabele.ID_TabeliColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'ID_Tabeli\' in table \'Tabele\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableTabele.ID_TabeliColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyIstnieje
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableTabele.CzyIstniejeColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyIstnieje\' in table \'Tabele\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableTabele.CzyIstniejeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyUtworzyc
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableTabele.CzyUtworzycColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyUtworzyc\' in table \'Tabele\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableTabele.CzyUtworzycColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int sysobjects_ID_Old
            {
                get
                {
                    try
                    {
                        return ((int)(this[this.tableTabele.sysobjects_ID_OldColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'sysobjects_ID_Old\' in table \'Tabele\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableTabele.sysobjects_ID_OldColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FileGroup_Old
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableTabele.FileGroup_OldColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'FileGroup_Old\' in table \'Tabele\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableTabele.FileGroup_OldColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int sysobjects_ID_New
            {
                get
                {
                    try
                    {
                        return ((int)(this[this.tableTabele.sysobjects_ID_NewColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'sysobjects_ID_New\' in table \'Tabele\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableTabele.sysobjects_ID_NewColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FileGroup_New
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableTabele.FileGroup_NewColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'FileGroup_New\' in table \'Tabele\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableTabele.FileGroup_NewColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyZmiana
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableTabele.CzyZmianaColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyZmiana\' in table \'Tabele\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableTabele.CzyZmianaColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ZaleznaOd
            {
                get
                {
                    try
                    {
                        return ((int)(this[this.tableTabele.ZaleznaOdColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'ZaleznaOd\' in table \'Tabele\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableTabele.ZaleznaOdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyPrzetworzono
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableTabele.CzyPrzetworzonoColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyPrzetworzono\' in table \'Tabele\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableTabele.CzyPrzetworzonoColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int IdxInTableRelations
            {
                get
                {
                    try
                    {
                        return ((int)(this[this.tableTabele.IdxInTableRelationsColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'IdxInTableRelations\' in table \'Tabele\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableTabele.IdxInTableRelationsColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNazwaNull()
            {
                return this.IsNull(this.tableTabele.NazwaColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNazwaNull()
            {
                this[this.tableTabele.NazwaColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsID_TabeliNull()
            {
                return this.IsNull(this.tableTabele.ID_TabeliColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetID_TabeliNull()
            {
                this[this.tableTabele.ID_TabeliColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyIstniejeNull()
            {
                return this.IsNull(this.tableTabele.CzyIstniejeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyIstniejeNull()
            {
                this[this.tableTabele.CzyIstniejeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyUtworzycNull()
            {
                return this.IsNull(this.tableTabele.CzyUtworzycColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyUtworzycNull()
            {
                this[this.tableTabele.CzyUtworzycColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Issysobjects_ID_OldNull()
            {
                return this.IsNull(this.tableTabele.sysobjects_ID_OldColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setsysobjects_ID_OldNull()
            {
                this[this.tableTabele.sysobjects_ID_OldColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFileGroup_OldNull()
            {
                return this.IsNull(this.tableTabele.FileGroup_OldColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFileGroup_OldNull()
            {
                this[this.tableTabele.FileGroup_OldColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Issysobjects_ID_NewNull()
            {
                return this.IsNull(this.tableTabele.sysobjects_ID_NewColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setsysobjects_ID_NewNull()
            {
                this[this.tableTabele.sysobjects_ID_NewColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFileGroup_NewNull()
            {
                return this.IsNull(this.tableTabele.FileGroup_NewColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFileGroup_NewNull()
            {
                this[this.tableTabele.FileGroup_NewColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyZmianaNull()
            {
                return this.IsNull(this.tableTabele.CzyZmianaColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyZmianaNull()
            {
                this[this.tableTabele.CzyZmianaColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsZaleznaOdNull()
            {
                return this.IsNull(this.tableTabele.ZaleznaOdColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetZaleznaOdNull()
            {
                this[this.tableTabele.ZaleznaOdColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyPrzetworzonoNull()
            {
                return this.IsNull(this.tableTabele.CzyPrzetworzonoColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyPrzetworzonoNull()
            {
                this[this.tableTabele.CzyPrzetworzonoColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIdxInTableRelationsNull()
            {
                return this.IsNull(this.tableTabele.IdxInTableRelationsColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIdxInTableRelationsNull()
            {
                this[this.tableTabele.IdxInTableRelationsColumn] = global::System.Convert.DBNull;
            }
        }
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CheckConstrRow : global::System.Data.DataRow
        {
            private CheckConstrDataTable tableCheckConstr;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CheckConstrRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb)
            {
                this.tableCheckConstr = ((CheckConstrDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Tabeli_ID
            {
                get
                {
                    try
                    {
                        return ((int)(this[this.tableCheckConstr.Tabeli_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Tabeli_ID\' in table \'CheckConstr\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableCheckConstr.Tabeli_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Nazwa
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableCheckConstr.NazwaColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Nazwa\' in table \'CheckConstr\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableCheckConstr.NazwaColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyIstnieje
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableCheckConstr.CzyIstniejeColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyIstnieje\' in table \'CheckConstr\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableCheckConstr.CzyIstniejeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyUtworzyc
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableCheckConstr.CzyUtworzycColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyUtworzyc\' in table \'CheckConstr\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableCheckConstr.CzyUtworzycColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Polecenie_Old
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableCheckConstr.Polecenie_OldColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Polecenie_Old\' in table \'CheckConstr\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableCheckConstr.Polecenie_OldColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Polecenie_New
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableCheckConstr.Polecenie_NewColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Polecenie_New\' in table \'CheckConstr\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableCheckConstr.Polecenie_NewColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyZmiana
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableCheckConstr.CzyZmianaColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyZmiana\' in table \'CheckConstr\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableCheckConstr.CzyZmianaColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTabeli_IDNull()
            {
                return this.IsNull(this.tableCheckConstr.Tabeli_IDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTabeli_IDNull()
            {
                this[this.tableCheckConstr.Tabeli_IDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNazwaNull()
            {
                return this.IsNull(this.tableCheckConstr.NazwaColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNazwaNull()
            {
                this[this.tableCheckConstr.NazwaColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyIstniejeNull()
            {
                return this.IsNull(this.tableCheckConstr.CzyIstniejeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyIstniejeNull()
            {
                this[this.tableCheckConstr.CzyIstniejeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyUtworzycNull()
            {
                return this.IsNull(this.tableCheckConstr.CzyUtworzycColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyUtworzycNull()
            {
                this[this.tableCheckConstr.CzyUtworzycColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPolecenie_OldNull()
            {
                return this.IsNull(this.tableCheckConstr.Polecenie_OldColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPolecenie_OldNull()
            {
                this[this.tableCheckConstr.Polecenie_OldColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPolecenie_NewNull()
            {
                return this.IsNull(this.tableCheckConstr.Polecenie_NewColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPolecenie_NewNull()
            {
                this[this.tableCheckConstr.Polecenie_NewColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyZmianaNull()
            {
                return this.IsNull(this.tableCheckConstr.CzyZmianaColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyZmianaNull()
            {
                this[this.tableCheckConstr.CzyZmianaColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class Indeksy_KolumnyRow : global::System.Data.DataRow
        {
            private Indeksy_KolumnyDataTable tableIndeksy_Kolumny;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal Indeksy_KolumnyRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb)
            {
                this.tableIndeksy_Kolumny = ((Indeksy_KolumnyDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Indeksu_ID
            {
                get
                {
                    try
                    {
                        return ((int)(this[this.tableIndeksy_Kolumny.Indeksu_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Indeksu_ID\' in table \'Indeksy_Kolumny\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableIndeksy_Kolumny.Indeksu_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Kolumna
            {
                get
                {
                    try
                    {
                        return ((int)(this[this.tableIndeksy_Kolumny.KolumnaColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Kolumna\' in table \'Indeksy_Kolumny\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableIndeksy_Kolumny.KolumnaColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Nazwa_Old
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableIndeksy_Kolumny.Nazwa_OldColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Nazwa_Old\' in table \'Indeksy_Kolumny\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableIndeksy_Kolumny.Nazwa_OldColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyMalejaco_Old
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableIndeksy_Kolumny.CzyMalejaco_OldColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyMalejaco_Old\' in table \'Indeksy_Kolumny\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableIndeksy_Kolumny.CzyMalejaco_OldColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Nazwa_New
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableIndeksy_Kolumny.Nazwa_NewColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Nazwa_New\' in table \'Indeksy_Kolumny\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableIndeksy_Kolumny.Nazwa_NewColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool CzyMalejaco_New
            {
                get
                {
                    try
                    {
                        return ((bool)(this[this.tableIndeksy_Kolumny.CzyMalejaco_NewColumn]));
                    }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'CzyMalejaco_New\' in table \'Indeksy_Kolumny\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableIndeksy_Kolumny.CzyMalejaco_NewColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIndeksu_IDNull()
            {
                return this.IsNull(this.tableIndeksy_Kolumny.Indeksu_IDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIndeksu_IDNull()
            {
                this[this.tableIndeksy_Kolumny.Indeksu_IDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKolumnaNull()
            {
                return this.IsNull(this.tableIndeksy_Kolumny.KolumnaColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKolumnaNull()
            {
                this[this.tableIndeksy_Kolumny.KolumnaColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNazwa_OldNull()
            {
                return this.IsNull(this.tableIndeksy_Kolumny.Nazwa_OldColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNazwa_OldNull()
            {
                this[this.tableIndeksy_Kolumny.Nazwa_OldColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCzyMalejaco_OldNull()
            {
                return this.IsNull(this.tableIndeksy_Kolumny.CzyMalejaco_OldColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCzyMalejaco_OldNull()
            {
                this[this.tableIndeksy_Kolumny.CzyMalejaco_OldColumn] = global::System.Convert.DBNull;
            }
        }
    }
}
#pragma warning restore 1591
