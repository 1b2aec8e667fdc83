// The stand-in for SQL Server: the DDL that TeltaLia's upgrade sends (CREATE/DROP TABLE, ALTER TABLE ADD/DROP CONSTRAINT, CREATE/DROP INDEX, VIEW, PROCEDURE, FUNCTION, TRIGGER, SET IDENTITY_INSERT), kept in the schema catalogs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>A constraint as sent: DEFAULT, CHECK, PRIMARY KEY, UNIQUE or FOREIGN KEY.</summary>
    sealed class ConstraintDef
    {
        public string Name, Kind, Text, Column, RefTable;   // Kind: D, C, PK, UQ, F
        public List<(string Col, bool Desc)> Keys = new List<(string, bool)>();
        public List<string> RefCols = new List<string>();
        public bool? Clustered;
        public int FillFactor;
        public bool NoRecompute;
        public int From, To;                                 // a DEFAULT's expression tokens
    }

    sealed class SchemaDdl : IServerExtension
    {
        static readonly ConditionalWeakTable<Session, string> identityInsert = new ConditionalWeakTable<Session, string>();

        public void Register(Server s) => s.StatementHandlers.Add(Handle);

        static bool Handle(Executor ex, SimpleStmt st, Frame f)
        {
            switch (st.Kind)
            {
                case "CREATE":
                    {
                        int k = 1;
                        bool unique = false;
                        bool? clustered = null;
                        while (st[k].IsAny("UNIQUE", "CLUSTERED", "NONCLUSTERED"))
                        {
                            if (st[k].Is("UNIQUE")) unique = true; else clustered = st[k].Is("CLUSTERED");
                            k++;
                        }
                        if (st[k].Is("INDEX")) { CreateIndex(ex, st, k + 1, unique, clustered); return true; }
                        if (k > 1) return false;
                        if (st[1].Is("TABLE")) return CreateTable(ex, st, f);
                        if (st[1].IsAny("VIEW", "PROC", "PROCEDURE", "FUNCTION", "TRIGGER")) { CreateObject(ex, st, f, alter: false); return true; }
                        return false;
                    }
                case "ALTER":
                    if (st[1].Is("TABLE")) return AlterTable(ex, st, f);
                    if (st[1].IsAny("VIEW", "PROC", "PROCEDURE", "FUNCTION", "TRIGGER")) { CreateObject(ex, st, f, alter: true); return true; }
                    return false;
                case "DROP":
                    if (st[1].Is("TABLE")) return DropTable(ex, st, f);
                    if (st[1].Is("INDEX")) { DropIndex(ex, st); return true; }
                    if (st[1].IsAny("VIEW", "PROC", "PROCEDURE", "FUNCTION", "TRIGGER")) { DropObjects(ex, st); return true; }
                    return false;
                case "SET":
                    if (st[1].Is("IDENTITY_INSERT")) { IdentityInsert(ex, st); return true; }
                    return false;
            }
            return false;
        }

        // ----- the catalog tables -----

        static SqliteCommand Cmd(Executor ex, string sql, params (string, object)[] args)
        {
            var cmd = ex.Session.NewCommand(sql);
            foreach (var (n, v) in args) cmd.Parameters.AddWithValue(n, v ?? DBNull.Value);
            return cmd;
        }

        static void Exec(Executor ex, string sql, params (string, object)[] args) { using var c = Cmd(ex, sql, args); c.ExecuteNonQuery(); }

        static object Scalar(Executor ex, string sql, params (string, object)[] args)
        {
            using var c = Cmd(ex, sql, args);
            var v = c.ExecuteScalar();
            return v is DBNull ? null : v;
        }

        sealed class Obj { public long Id, Parent; public string Name, XType; }

        static Obj Find(Executor ex, string name)
        {
            using var c = Cmd(ex, "SELECT id, name, xtype, parent_obj FROM __objects WHERE name = @n ORDER BY id LIMIT 1", ("@n", name));
            using var r = c.ExecuteReader();
            return r.Read() ? new Obj { Id = r.GetInt64(0), Name = r.GetString(1), XType = r.GetString(2), Parent = r.GetInt64(3) } : null;
        }

        static Obj Table(Executor ex, string name)
        {
            var o = Find(ex, name);
            return o != null && o.XType == "U" ? o : null;
        }

        static void CheckFree(Executor ex, string name)
        {
            if (Find(ex, name) != null) throw new TsqlException(2714, 16, $"There is already an object named '{name}' in the database.");
        }

        static long Add(Executor ex, string name, string xtype, long parent, string definition, string info)
        {
            long id = (long)Scalar(ex, "INSERT INTO __objects(name, xtype, parent_obj, crdate, info) VALUES(@n, @x, @p, strftime('%Y-%m-%d %H:%M:%f','now','localtime'), @i) RETURNING id",
                ("@n", name), ("@x", xtype), ("@p", parent), ("@i", info));
            SetText(ex, id, xtype, definition);
            return id;
        }

        /// <summary>An object's text in syscomments, in rows of up to 4000 characters as SQL Server keeps it (number 1 for a procedure, 0 otherwise).</summary>
        static void SetText(Executor ex, long id, string xtype, string text)
        {
            Exec(ex, "DELETE FROM __comments WHERE id = @i", ("@i", id));
            for (int k = 0; text != null && k * 4000 < text.Length; k++)
                Exec(ex, "INSERT INTO __comments(id, number, colid, text) VALUES(@i, @n, @c, @t)",
                    ("@i", id), ("@n", xtype == "P" ? 1L : 0L), ("@c", (long)(k + 1)), ("@t", text.Substring(k * 4000, Math.Min(4000, text.Length - k * 4000))));
        }

        /// <summary>Removes an object and what hangs on it (its constraints, triggers, indexes, keys and column data).</summary>
        static void Remove(Executor ex, long id)
        {
            Exec(ex, @"DELETE FROM __fkeys WHERE constid = @i OR fkeyid = @i OR constid IN (SELECT id FROM __objects WHERE parent_obj = @i);
                       DELETE FROM __indexkeys WHERE id = @i OR (id, indid) IN (SELECT id, indid FROM __indexes WHERE constid = @i);
                       DELETE FROM __indexes WHERE id = @i OR constid = @i;
                       DELETE FROM __columns WHERE tbl = @i;
                       DELETE FROM __comments WHERE id = @i OR id IN (SELECT id FROM __objects WHERE parent_obj = @i);
                       DELETE FROM __objects WHERE id = @i OR parent_obj = @i;", ("@i", id));
        }

        /// <summary>The table's columns with their real names and whether they allow NULL.</summary>
        static Dictionary<string, (string Name, bool AllowsNull)> Columns(Executor ex, long tableId)
        {
            var d = new Dictionary<string, (string, bool)>(StringComparer.OrdinalIgnoreCase);
            using var c = Cmd(ex, "SELECT name, allowsnull FROM __columninfo WHERE id = @i ORDER BY colid", ("@i", tableId));
            using var r = c.ExecuteReader();
            while (r.Read()) d[r.GetString(0)] = (r.GetString(0), r.GetInt64(1) != 0);
            return d;
        }

        static string Real(Dictionary<string, (string Name, bool AllowsNull)> cols, string col, string table) =>
            cols.TryGetValue(col, out var c) ? c.Name : throw new TsqlException(1911, 16, $"Column name '{col}' does not exist in the target table or view.");

        static string Src(SimpleStmt st, int from, int to) => to <= from ? "" : st.Source.Substring(st[from].Start, st[to - 1].End - st[from].Start);

        static string Short(string s, int n) => s.Length <= n ? s : s.Substring(0, n);

        // ----- reading constraints -----

        /// <summary>( col [ASC|DESC], ... ) at st[i]; i moves past the closing parenthesis.</summary>
        static List<(string, bool)> KeyList(SimpleStmt st, ref int i)
        {
            if (!st[i].IsSym("(")) throw TsqlException.Syntax(st[i].Value);
            int close = Rewriter.MatchParen(st.T, i, st.Count);
            var keys = new List<(string, bool)>();
            foreach (var (a, b) in Rewriter.SplitCommas(st.T, i + 1, close))
            {
                if (!st[a].IsName) throw TsqlException.Syntax(st[a].Value);
                keys.Add((st[a].Value, b - a > 1 && st[b - 1].Is("DESC")));
            }
            i = close + 1;
            return keys;
        }

        /// <summary>Index options: WITH FILLFACTOR = n, STATISTICS_NORECOMPUTE and the like, ON filegroup.</summary>
        static void IndexOptions(SimpleStmt st, ref int i, int end, ConstraintDef c)
        {
            while (i < end)
            {
                if (st[i].Is("WITH"))
                {
                    i++;
                    bool paren = st[i].IsSym("(");
                    int stop = paren ? Rewriter.MatchParen(st.T, i, end) : end;
                    if (paren) i++;
                    // Only FILLFACTOR and STATISTICS_NORECOMPUTE are kept. PAD_INDEX,
                    // IGNORE_DUP_KEY and the other listed options are read past with their values
                    // and have no effect here, whereas SQL Server applies them (IGNORE_DUP_KEY,
                    // for instance, turns a duplicate-key error into a warning). Inside
                    // parentheses, an option not on the list ends this loop and the rest up to the
                    // closing parenthesis is passed over, where SQL Server rejects an unknown
                    // option name.
                    while (i < stop && (st[i].IsName || st[i].IsSym(",")))
                    {
                        if (st[i].Is("FILLFACTOR") && st[i + 1].IsSym("=")) { c.FillFactor = int.Parse(st[i + 2].Value); i += 3; }
                        else if (st[i].Is("STATISTICS_NORECOMPUTE")) { c.NoRecompute = !(st[i + 1].IsSym("=") && st[i + 2].Is("OFF")); i += st[i + 1].IsSym("=") ? 3 : 1; }
                        else if (st[i].IsAny("PAD_INDEX", "IGNORE_DUP_KEY", "DROP_EXISTING", "SORT_IN_TEMPDB", "ONLINE", "ALLOW_ROW_LOCKS", "ALLOW_PAGE_LOCKS")) i += st[i + 1].IsSym("=") ? 3 : 1;
                        else if (st[i].IsSym(",")) i++;
                        else break;
                    }
                    if (paren) i = stop + 1;
                    continue;
                }
                // Only the PRIMARY filegroup is accepted here. SQL Server also takes any other
                // filegroup, or a partition scheme, that the database defines.
                if (st[i].Is("ON") && st[i + 1].IsName)
                {
                    if (!st[i + 1].Value.Equals("PRIMARY", StringComparison.OrdinalIgnoreCase))
                        throw new TsqlException(1921, 16, $"Invalid filegroup '{st[i + 1].Value}' specified.");
                    i += 2;
                    continue;
                }
                break;
            }
        }

        /// <summary>One constraint at st[i] (after CONSTRAINT name): the column form when column is given, otherwise the table form.</summary>
        static ConstraintDef ReadConstraint(SimpleStmt st, ref int i, int end, string name, string column)
        {
            var c = new ConstraintDef { Name = name, Column = column };
            if (st[i].Is("DEFAULT"))
            {
                c.Kind = "D";
                int from = ++i, d = 0;
                while (i < end && !(d == 0 && st[i].IsAny("FOR", "NOT", "NULL", "CONSTRAINT", "PRIMARY", "UNIQUE", "CHECK", "REFERENCES", "COLLATE", "IDENTITY", "ROWGUIDCOL", "FOREIGN", "WITH")))
                {
                    if (st[i].IsSym("(")) d++; else if (st[i].IsSym(")")) d--;
                    i++;
                }
                if (i == from) throw TsqlException.Syntax("DEFAULT");
                c.From = from;
                c.To = i;
                string text = Src(st, from, i);
                bool wrapped = st[from].IsSym("(") && Rewriter.MatchParen(st.T, from, i) == i - 1;
                c.Text = wrapped ? text : "(" + text + ")";
                if (column == null)
                {
                    if (!st[i].Is("FOR") || !st[i + 1].IsName) throw TsqlException.Syntax(st[i].Value);
                    c.Column = st[i + 1].Value;
                    i += 2;
                }
                if (st[i].Is("WITH") && st[i + 1].Is("VALUES")) i += 2;
                return c;
            }
            if (st[i].Is("CHECK"))
            {
                c.Kind = "C";
                i++;
                // NOT FOR REPLICATION is read and then dropped for a CHECK constraint, while SQL
                // Server records it with the constraint.
                if (st[i].Is("NOT") && st[i + 1].Is("FOR") && st[i + 2].Is("REPLICATION")) i += 3;
                if (!st[i].IsSym("(")) throw TsqlException.Syntax(st[i].Value);
                int close = Rewriter.MatchParen(st.T, i, end);
                // The expression is stored as text and never checked. SQL Server rejects a CHECK
                // that names a column the table does not have.
                c.Text = Src(st, i, close + 1);
                i = close + 1;
                return c;
            }
            if (st[i].IsAny("PRIMARY", "UNIQUE"))
            {
                c.Kind = st[i].Is("PRIMARY") ? "PK" : "UQ";
                i += st[i].Is("PRIMARY") ? (st[i + 1].Is("KEY") ? 2 : throw TsqlException.Syntax(st[i + 1].Value)) : 1;
                if (st[i].IsAny("CLUSTERED", "NONCLUSTERED")) { c.Clustered = st[i].Is("CLUSTERED"); i++; }
                if (st[i].IsSym("(")) c.Keys = KeyList(st, ref i);
                else if (column != null) c.Keys.Add((column, false));
                else throw TsqlException.Syntax(st[i].Value);
                IndexOptions(st, ref i, end, c);
                return c;
            }
            if (st[i].IsAny("FOREIGN", "REFERENCES"))
            {
                c.Kind = "F";
                if (st[i].Is("FOREIGN"))
                {
                    if (!st[i + 1].Is("KEY")) throw TsqlException.Syntax(st[i + 1].Value);
                    i += 2;
                    if (st[i].IsSym("(")) c.Keys = KeyList(st, ref i);
                }
                if (c.Keys.Count == 0 && column != null) c.Keys.Add((column, false));
                if (!st[i].Is("REFERENCES")) throw TsqlException.Syntax(st[i].Value);
                i++;
                if (!st[i].IsName) throw TsqlException.Syntax(st[i].Value);
                c.RefTable = st[i].Value;
                i++;
                while (st[i].IsSym(".") && st[i + 1].IsName) { c.RefTable = st[i + 1].Value; i += 2; }
                if (st[i].IsSym("(")) c.RefCols = KeyList(st, ref i).Select(k => k.Item1).ToList();
                // Only NO ACTION and CASCADE are accepted, and neither is kept on the constraint.
                // SQL Server also accepts SET NULL and SET DEFAULT, and it records the chosen
                // action for delete and for update.
                while (i < end && st[i].Is("ON") && st[i + 1].IsAny("DELETE", "UPDATE"))
                {
                    i += 2;
                    if (st[i].Is("NO") && st[i + 1].Is("ACTION")) i += 2; else if (st[i].Is("CASCADE")) i++; else throw TsqlException.Syntax(st[i].Value);
                }
                // As with CHECK, NOT FOR REPLICATION on a foreign key is read past and not
                // recorded, unlike SQL Server.
                if (st[i].Is("NOT") && st[i + 1].Is("FOR") && st[i + 2].Is("REPLICATION")) i += 3;
                return c;
            }
            throw TsqlException.Syntax(st[i].Value);
        }

        /// <summary>Keeps a constraint in the catalogs, after the checks SQL Server makes; its generated name if none was given.</summary>
        static void AddConstraint(Executor ex, Obj table, ConstraintDef c, bool inCreate)
        {
            var cols = Columns(ex, table.Id);
            if (c.Name != null) CheckFree(ex, c.Name);
            string firstCol = c.Column ?? (c.Keys.Count > 0 ? c.Keys[0].Col : "");
            string Generated(long id)
            {
                string hex = id.ToString("X8");
                switch (c.Kind)
                {
                    case "D": return $"DF__{Short(table.Name, 9)}__{Short(firstCol, 5)}__{hex}";
                    case "C": return $"CK__{Short(table.Name, 9)}__{(c.Column == null ? "" : Short(c.Column, 5) + "__")}{hex}";
                    case "F": return $"FK__{Short(table.Name, 9)}__{Short(firstCol, 5)}__{hex}";
                    default: return $"{c.Kind}__{Short(table.Name, 16)}__{hex}";
                }
            }
            switch (c.Kind)
            {
                case "D":
                    {
                        string col = Real(cols, c.Column, table.Name);
                        if (Scalar(ex, "SELECT 1 FROM __objects WHERE xtype = 'D' AND parent_obj = @t AND info = @c", ("@t", table.Id), ("@c", col)) != null)
                            throw new TsqlException(1781, 16, "Column already has a DEFAULT bound to it.");
                        long id = Add(ex, c.Name ?? "", "D", table.Id, c.Text, col);
                        if (c.Name == null) Exec(ex, "UPDATE __objects SET name = @n WHERE id = @i", ("@n", Generated(id)), ("@i", id));
                        return;
                    }
                case "C":
                    {
                        long id = Add(ex, c.Name ?? "", "C", table.Id, c.Text, c.Column == null ? null : Real(cols, c.Column, table.Name));
                        if (c.Name == null) Exec(ex, "UPDATE __objects SET name = @n WHERE id = @i", ("@n", Generated(id)), ("@i", id));
                        return;
                    }
                case "PK":
                case "UQ":
                    {
                        var keys = c.Keys.Select(k => (Real(cols, k.Col, table.Name), k.Desc)).ToList();
                        if (c.Kind == "PK")
                        {
                            var pk = Scalar(ex, "SELECT name FROM __objects WHERE xtype = 'PK' AND parent_obj = @t", ("@t", table.Id));
                            if (pk != null) throw new TsqlException(1779, 16, $"Table '{table.Name}' already has a primary key defined on it.");
                            if (!inCreate)
                                foreach (var (col, _) in keys)
                                    if (cols[col].AllowsNull) throw new TsqlException(8111, 16, $"Cannot define PRIMARY KEY constraint on nullable column in table '{table.Name}'.");
                        }
                        long id = Add(ex, c.Name ?? "", c.Kind, table.Id, null, null);
                        string name = c.Name ?? Generated(id);
                        if (c.Name == null) Exec(ex, "UPDATE __objects SET name = @n WHERE id = @i", ("@n", name), ("@i", id));
                        bool clustered = c.Clustered ?? (c.Kind == "PK" && Scalar(ex, "SELECT 1 FROM __indexes WHERE id = @t AND indid = 1", ("@t", table.Id)) == null);
                        int status = 2 | (clustered ? 16 : 0) | (c.Kind == "PK" ? 2048 : 4096) | (c.NoRecompute ? 16777216 : 0);
                        AddIndex(ex, table, name, clustered, status, c.FillFactor, id, keys, null);
                        return;
                    }
                case "F":
                    {
                        var keys = c.Keys.Select(k => Real(cols, k.Col, table.Name)).ToList();
                        var rt = Table(ex, c.RefTable) ?? (c.RefTable.Equals(table.Name, StringComparison.OrdinalIgnoreCase) ? table : null)
                            ?? throw new TsqlException(1767, 16, $"Foreign key '{c.Name}' references invalid table '{c.RefTable}'.");
                        var rcols = Columns(ex, rt.Id);
                        var refs = c.RefCols.Count > 0 ? c.RefCols.Select(r => Real(rcols, r, rt.Name)).ToList() : PrimaryKeyColumns(ex, rt.Id);
                        // Only the column counts are compared. Unlike SQL Server, the referenced
                        // columns need not form a primary key or unique constraint, and the types
                        // on the two sides are not compared. When no columns are named and the
                        // referenced table has no primary key, the empty list matches only an
                        // empty key list.
                        if (refs.Count != keys.Count)
                            throw new TsqlException(8139, 16, $"Number of referencing columns in foreign key differs from number of referenced columns, table '{table.Name}'.");
                        long id = Add(ex, c.Name ?? "", "F", table.Id, null, null);
                        if (c.Name == null) Exec(ex, "UPDATE __objects SET name = @n WHERE id = @i", ("@n", Generated(id)), ("@i", id));
                        for (int k = 0; k < keys.Count; k++)
                            Exec(ex, "INSERT INTO __fkeys(constid, keyno, fkeyid, fcol, rkeyid, rcol) VALUES(@c, @k, @f, @fc, @r, @rc)",
                                ("@c", id), ("@k", (long)(k + 1)), ("@f", table.Id), ("@fc", keys[k]), ("@r", rt.Id), ("@rc", refs[k]));
                        return;
                    }
            }
        }

        static List<string> PrimaryKeyColumns(Executor ex, long tableId)
        {
            using var c = Cmd(ex, "SELECT k.col FROM __indexes x JOIN __indexkeys k ON k.id = x.id AND k.indid = x.indid WHERE x.id = @t AND (x.status & 2048) <> 0 ORDER BY k.keyno", ("@t", tableId));
            using var r = c.ExecuteReader();
            var list = new List<string>();
            while (r.Read()) list.Add(r.GetString(0));
            return list;
        }

        /// <summary>An index in sysindexes/sysindexkeys: indid 1 for the clustered one, the next free number from 2 otherwise.</summary>
        static void AddIndex(Executor ex, Obj table, string name, bool clustered, int status, int fillFactor, long constId, List<(string Col, bool Desc)> keys, string sqliteName)
        {
            if (Scalar(ex, "SELECT 1 FROM __indexes WHERE id = @t AND name = @n", ("@t", table.Id), ("@n", name)) != null)
                throw new TsqlException(1913, 16, $"There is already an index on table '{table.Name}' named '{name}'.");
            if (clustered)
            {
                var other = Scalar(ex, "SELECT name FROM __indexes WHERE id = @t AND indid = 1", ("@t", table.Id));
                if (other != null) throw new TsqlException(1902, 16, $"Cannot create more than one clustered index on table '{table.Name}'. Drop the existing clustered index '{other}' before creating another.");
            }
            long indid = clustered ? 1 : (long)Scalar(ex, "SELECT max(ifnull(max(indid), 1), 1) + 1 FROM __indexes WHERE id = @t", ("@t", table.Id));
            Exec(ex, "INSERT INTO __indexes(id, indid, name, status, fillfactor, groupid, constid, sqlite_name) VALUES(@t, @x, @n, @s, @f, 1, @c, @q)",
                ("@t", table.Id), ("@x", indid), ("@n", name), ("@s", (long)status), ("@f", (long)fillFactor), ("@c", constId), ("@q", sqliteName));
            for (int k = 0; k < keys.Count; k++)
                Exec(ex, "INSERT INTO __indexkeys(id, indid, keyno, col, descending) VALUES(@t, @x, @k, @c, @d)",
                    ("@t", table.Id), ("@x", indid), ("@k", (long)(k + 1)), ("@c", keys[k].Col), ("@d", keys[k].Desc ? 1L : 0L));
        }

        // ----- CREATE TABLE, ALTER TABLE, DROP TABLE -----

        static bool CreateTable(Executor ex, SimpleStmt st, Frame f)
        {
            var (schema, table, i) = Tables.ReadName(ex, st, 2);
            if (table.StartsWith("#") || schema != null || !st[i].IsSym("(")) return false;
            CheckFree(ex, table);
            int close = Rewriter.MatchParen(st.T, i, st.Count);
            var columns = new List<(string Name, string Collation, bool NotForRepl)>();
            var constraints = new List<ConstraintDef>();
            foreach (var (a, b) in Rewriter.SplitCommas(st.T, i + 1, close))
            {
                int k = a;
                if (st[a].IsAny("CONSTRAINT", "PRIMARY", "UNIQUE", "FOREIGN", "CHECK"))
                {
                    string cname = null;
                    if (st[k].Is("CONSTRAINT")) { cname = st[k + 1].Value; k += 2; }
                    constraints.Add(ReadConstraint(st, ref k, b, cname, null));
                    continue;
                }
                string column = st[a].Value, collation = null, pending = null;
                int typeEnd = Executor.SkipType(st.T, a + 1);
                string type = Rewriter.Join(st.T, a + 1, typeEnd);
                bool nfr = false;
                k = typeEnd;
                while (k < b)
                {
                    if (st[k].Is("COLLATE")) { collation = st[k + 1].Value; k += 2; continue; }
                    if (st[k].Is("NOT") && st[k + 1].Is("FOR") && st[k + 2].Is("REPLICATION")) { nfr = true; k += 3; continue; }
                    if (st[k].Is("CONSTRAINT")) { pending = st[k + 1].Value; k += 2; continue; }
                    if (st[k].IsAny("DEFAULT", "CHECK", "PRIMARY", "UNIQUE", "REFERENCES", "FOREIGN"))
                    {
                        constraints.Add(ReadConstraint(st, ref k, b, pending, column));
                        pending = null;
                        continue;
                    }
                    k++;
                }
                if (collation == null && TypeInfo.IsString(type)) collation = ex.Session.DatabaseCollation.Name;
                columns.Add((column, collation, nfr));
            }
            Tables.Create(ex, st, f);
            long id = Add(ex, table, "U", 0, null, null);
            var obj = new Obj { Id = id, Name = table, XType = "U" };
            foreach (var (name, collation, nfr) in columns)
                Exec(ex, "INSERT OR REPLACE INTO __columns(tbl, name, collation, notforrepl) VALUES(@t, @n, @c, @r)", ("@t", id), ("@n", name), ("@c", collation), ("@r", nfr ? 1L : 0L));
            foreach (var c in constraints.OrderBy(c => c.Kind == "PK" ? 0 : 1)) AddConstraint(ex, obj, c, inCreate: true);
            return true;
        }

        static Obj RequireTable(Executor ex, SimpleStmt st, int at, out int end)
        {
            var (schema, table, e) = Tables.ReadName(ex, st, at);
            end = e;
            if (schema != null) return null;
            return Table(ex, table) ?? throw new TsqlException(4902, 16, $"Cannot find the object \"{table}\" because it does not exist or you do not have permissions.");
        }

        /// <summary>ALTER TABLE t [WITH CHECK|NOCHECK] ADD constraint, ... | DROP CONSTRAINT name, ... | [NO]CHECK CONSTRAINT ...; other forms go on to SQLite.</summary>
        static bool AlterTable(Executor ex, SimpleStmt st, Frame f)
        {
            var (schema, name, i) = Tables.ReadName(ex, st, 2);
            if (schema != null || name.StartsWith("#")) return false;
            // WITH CHECK and WITH NOCHECK are passed over, so rows already in the table are never
            // tested against an added CHECK or FOREIGN KEY constraint. SQL Server tests them under
            // WITH CHECK, which is the default for a new constraint.
            if (st[i].Is("WITH") && st[i + 1].IsAny("CHECK", "NOCHECK")) i += 2;
            if (st[i].Is("ADD"))
            {
                var items = Rewriter.SplitCommas(st.T, i + 1, st.Count);
                bool IsConstraint((int From, int To) p) => st[p.From].IsAny("CONSTRAINT", "PRIMARY", "UNIQUE", "FOREIGN", "CHECK", "DEFAULT");
                if (!items.Any(IsConstraint)) return false;
                if (!items.All(IsConstraint)) throw TsqlException.NotSupported("ALTER TABLE ADD of columns and constraints together");
                var table = RequireTable(ex, st, 2, out _);
                foreach (var (a, b) in items)
                {
                    int k = a;
                    string cname = null;
                    if (st[k].Is("CONSTRAINT")) { cname = st[k + 1].Value; k += 2; }
                    var c = ReadConstraint(st, ref k, b, cname, null);
                    if (k < b) throw TsqlException.Syntax(st[k].Value);
                    AddConstraint(ex, table, c, inCreate: false);
                    if (c.Kind == "D") SetSqliteDefault(ex, table.Name, c.Column, new Rewriter(ex, f).Rewrite(st.T, c.From, c.To));
                }
                return true;
            }
            if (st[i].Is("DROP") && !st[i + 1].Is("COLUMN"))
            {
                var table = RequireTable(ex, st, 2, out _);
                foreach (var (a, b) in Rewriter.SplitCommas(st.T, i + 1, st.Count))
                {
                    int k = st[a].Is("CONSTRAINT") ? a + 1 : a;
                    string cname = st[k].Value;
                    var o = Find(ex, cname);
                    if (o == null || o.Parent != table.Id || !new[] { "C", "D", "F", "PK", "UQ" }.Contains(o.XType))
                    {
                        ex.Session.Reply.Error(new TsqlException(3728, 16, $"'{cname}' is not a constraint."), f.ProcName);
                        throw new TsqlException(3727, 16, "Could not drop constraint. See previous errors.");
                    }
                    if (o.XType == "PK" || o.XType == "UQ")
                    {
                        var fk = Scalar(ex, @"SELECT (SELECT name FROM __objects WHERE id = f.constid) || char(1) || (SELECT name FROM __objects WHERE id = f.fkeyid) FROM __fkeys f
                            WHERE f.rkeyid = @t AND f.fkeyid <> @t AND f.rcol IN (SELECT k.col FROM __indexes x JOIN __indexkeys k ON k.id = x.id AND k.indid = x.indid WHERE x.constid = @c) LIMIT 1",
                            ("@t", table.Id), ("@c", o.Id)) as string;
                        if (fk != null)
                        {
                            var p = fk.Split('\u0001');
                            ex.Session.Reply.Error(new TsqlException(3725, 16, $"The constraint '{o.Name}' is being referenced by table '{p[1]}', foreign key constraint '{p[0]}'."), f.ProcName);
                            throw new TsqlException(3727, 16, "Could not drop constraint. See previous errors.");
                        }
                    }
                    if (o.XType == "D") SetSqliteDefault(ex, table.Name, (string)Scalar(ex, "SELECT info FROM __objects WHERE id = @i", ("@i", o.Id)), null);
                    Remove(ex, o.Id);
                }
                return true;
            }
            if (st[i].IsAny("CHECK", "NOCHECK") && st[i + 1].Is("CONSTRAINT")) { RequireTable(ex, st, 2, out _); return true; } // the constraints are kept as data, not enforced
            return false;
        }

        /// <summary>A DEFAULT added or dropped by ALTER TABLE takes effect on later inserts, as in SQL Server: the column's DEFAULT clause in the
        /// SQLite table's definition is changed in place (SQLite's documented way for changes that leave the stored rows as they are), inside the statement's transaction.</summary>
        static void SetSqliteDefault(Executor ex, string table, string column, string expr)
        {
            if (column == null) return;
            var sql = Scalar(ex, "SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @t COLLATE NOCASE", ("@t", table)) as string;
            if (sql == null) return;
            var t = Lexer.Tokenize(sql);
            int open = t.FindIndex(x => x.IsSym("("));
            if (open < 0) return;
            int close = Rewriter.MatchParen(t, open, t.Count);
            foreach (var (a, b) in Rewriter.SplitCommas(t, open + 1, close))
            {
                if (!t[a].IsName || !t[a].Value.Equals(column, StringComparison.OrdinalIgnoreCase)) continue;
                int segStart = t[a].Start, segEnd = t[b - 1].End;
                string seg = sql.Substring(segStart, segEnd - segStart);
                for (int k = a; k < b; k++)
                {
                    if (!t[k].Is("DEFAULT")) continue;
                    int from = k > a + 1 && t[k - 2].Is("CONSTRAINT") ? k - 2 : k, end = k + 1;
                    if (t[end].IsSym("(")) end = Rewriter.MatchParen(t, end, b) + 1;
                    else { if (t[end].IsSym("-") || t[end].IsSym("+")) end++; end++; }
                    seg = sql.Substring(segStart, t[from].Start - segStart) + (end < b ? sql.Substring(t[end].Start, segEnd - t[end].Start) : "");
                    break;
                }
                if (expr != null) seg = seg.TrimEnd() + " DEFAULT (" + expr + ")";
                string changed = sql.Substring(0, segStart) + seg + sql.Substring(segEnd);
                long version = (long)Scalar(ex, "PRAGMA schema_version");
                Exec(ex, "PRAGMA writable_schema = ON");
                try
                {
                    Exec(ex, "UPDATE sqlite_master SET sql = @s WHERE type = 'table' AND name = @t COLLATE NOCASE", ("@s", changed), ("@t", table));
                    Exec(ex, $"PRAGMA schema_version = {version + 1}");
                }
                finally { Exec(ex, "PRAGMA writable_schema = OFF"); }
                return;
            }
        }

        static bool DropTable(Executor ex, SimpleStmt st, Frame f)
        {
            var ids = new List<long>();
            foreach (var (a, _) in Rewriter.SplitCommas(st.T, 2, st.Count))
            {
                var (schema, table, _) = Tables.ReadName(ex, st, a);
                if (schema != null || table.StartsWith("#")) return false;
                var o = Table(ex, table);
                if (o == null) continue; // part 1 reports the missing table
                var fk = Scalar(ex, "SELECT (SELECT name FROM __objects WHERE id = constid) FROM __fkeys WHERE rkeyid = @t AND fkeyid <> @t LIMIT 1", ("@t", o.Id));
                if (fk != null) throw new TsqlException(3726, 16, $"Could not drop object '{o.Name}' because it is referenced by a FOREIGN KEY constraint.");
                ids.Add(o.Id);
            }
            Tables.Drop(ex, st, f);
            foreach (var id in ids) Remove(ex, id);
            return true;
        }

        // ----- CREATE INDEX, DROP INDEX -----

        static void CreateIndex(Executor ex, SimpleStmt st, int i, bool unique, bool? clustered)
        {
            if (!st[i].IsName || !st[i + 1].Is("ON")) throw TsqlException.Syntax(st[i].Value);
            string name = st[i].Value;
            var (schema, tname, k) = Tables.ReadName(ex, st, i + 2);
            var table = Table(ex, tname) ?? throw new TsqlException(1088, 16, $"Cannot find the object \"{tname}\" because it does not exist or you do not have permissions.");
            var def = new ConstraintDef();
            var keys = KeyList(st, ref k);
            IndexOptions(st, ref k, st.Count, def);
            // Anything left after the key list and options is a syntax error here, including
            // INCLUDE (...) or a WHERE filter. SQL Server accepts both of these on a nonclustered
            // index.
            if (k < st.Count) throw TsqlException.Syntax(st[k].Value);
            var cols = Columns(ex, table.Id);
            var real = keys.Select(x => (Real(cols, x.Item1, table.Name), x.Item2)).ToList();
            // SQLite keeps index names per database, SQL Server per table: a name taken by another table's index gets the table's name added.
            string sqliteName = Scalar(ex, "SELECT 1 FROM sqlite_master WHERE type = 'index' AND name = @n", ("@n", name)) == null ? name : table.Name + "." + name;
            int status = (unique ? 2 : 0) | (clustered == true ? 16 : 0) | (def.NoRecompute ? 16777216 : 0);
            AddIndex(ex, table, name, clustered == true, status, def.FillFactor, 0, real, sqliteName);
            // The SQLite index is an ordinary one whatever CLUSTERED says, so the table's rows are
            // not kept in key order as they are under a SQL Server clustered index.
            Exec(ex, $"CREATE {(unique ? "UNIQUE " : "")}INDEX {Lexer.QuoteName(sqliteName)} ON {Lexer.QuoteName(table.Name)}(" +
                string.Join(", ", real.Select(x => Lexer.QuoteName(x.Item1) + (x.Item2 ? " DESC" : ""))) + ")");
        }

        static void DropIndex(Executor ex, SimpleStmt st)
        {
            foreach (var (a, b) in Rewriter.SplitCommas(st.T, 2, st.Count))
            {
                string table, index;
                if (b - a >= 3 && st[a + 1].Is("ON")) { index = st[a].Value; table = st[b - 1].Value; }
                else if (b - a >= 3 && st[b - 2].IsSym(".")) { index = st[b - 1].Value; table = st[b - 3].Value; }
                else throw TsqlException.Syntax(st[a].Value);
                var t = Table(ex, table);
                using var c = Cmd(ex, "SELECT indid, constid, sqlite_name FROM __indexes WHERE id = @t AND name = @n", ("@t", t?.Id ?? -1), ("@n", index));
                using var r = c.ExecuteReader();
                if (!r.Read())
                {
                    r.Close();
                    if (Scalar(ex, "SELECT 1 FROM sqlite_master WHERE type = 'index' AND name = @n AND tbl_name = @t", ("@n", index), ("@t", table)) == null)
                        throw new TsqlException(3703, 11, $"Cannot drop the index '{table}.{index}', because it does not exist or you do not have permission.");
                    Exec(ex, "DROP INDEX " + Lexer.QuoteName(index));
                    continue;
                }
                long indid = r.GetInt64(0), constId = r.GetInt64(1);
                string sqliteName = r.IsDBNull(2) ? null : r.GetString(2);
                r.Close();
                if (constId != 0)
                {
                    string kind = (string)Scalar(ex, "SELECT xtype FROM __objects WHERE id = @c", ("@c", constId)) == "PK" ? "PRIMARY KEY" : "UNIQUE KEY";
                    throw new TsqlException(3723, 16, $"An explicit DROP INDEX is not allowed on index '{t.Name}.{index}'. It is being used for {kind} constraint enforcement.");
                }
                Exec(ex, "DELETE FROM __indexkeys WHERE id = @t AND indid = @x; DELETE FROM __indexes WHERE id = @t AND indid = @x;", ("@t", t.Id), ("@x", indid));
                if (sqliteName != null && Scalar(ex, "SELECT 1 FROM sqlite_master WHERE type = 'index' AND name = @n", ("@n", sqliteName)) != null)
                    Exec(ex, "DROP INDEX " + Lexer.QuoteName(sqliteName));
            }
        }

        // ----- VIEW, PROCEDURE, FUNCTION, TRIGGER -----

        static string Kind(Tok t) => t.IsAny("PROC", "PROCEDURE") ? "PROCEDURE" : t.Upper;

        /// <summary>CREATE/ALTER VIEW, PROCEDURE, FUNCTION, TRIGGER: the object with its text; a view is also made in SQLite so it can be read.</summary>
        static void CreateObject(Executor ex, SimpleStmt st, Frame f, bool alter)
        {
            string kind = Kind(st[1]);
            int i = 2;
            string name = st[i].Value;
            while (st[i + 1].IsSym(".") && st[i + 2].IsName) { i += 2; name = st[i].Value; }
            i++;
            var existing = Find(ex, name);
            string xtype = kind == "VIEW" ? "V" : kind == "PROCEDURE" ? "P" : kind == "TRIGGER" ? "TR" : FunctionType(st, i);
            if (alter && (existing == null || (existing.XType != xtype && !(kind == "FUNCTION" && existing.XType is "FN" or "IF" or "TF"))))
                throw new TsqlException(208, 16, $"Invalid object name '{name}'.");
            if (!alter && existing != null) throw new TsqlException(2714, 16, $"There is already an object named '{name}' in the database.");
            string text = st.Source.Substring(st[0].Start); // to the end of the batch, trailing comments included, as SQL Server keeps it
            if (alter) text = "CREATE" + text.Substring(text.IndexOf("ALTER", StringComparison.OrdinalIgnoreCase) + 5);
            long parent = 0;
            if (kind == "TRIGGER")
            {
                if (!st[i].Is("ON")) throw TsqlException.Syntax(st[i].Value);
                var (_, tname, _) = Tables.ReadName(ex, st, i + 1);
                var t = Find(ex, tname);
                if (t == null || (t.XType != "U" && t.XType != "V")) throw new TsqlException(8197, 16, $"The object '{tname}' does not exist or is invalid for this operation.");
                parent = t.Id;
            }
            if (kind == "PROCEDURE") Procedures.Store(ex.Session, st, alter);
            if (kind == "VIEW")
            {
                if (alter) Exec(ex, $"DROP VIEW IF EXISTS {Lexer.QuoteName(name)}");
                var rw = new Rewriter(ex, f);
                string sql = "CREATE VIEW " + Lexer.QuoteName(name) + " " + rw.Rewrite(st.T, i, st.Count);
                try { using var cmd = ex.Session.NewCommand(sql, rw.Binds); cmd.ExecuteNonQuery(); }
                catch (SqliteException e)
                {
                    // The view's text is kept (the catalogs show it as sent), but SQLite cannot run it: reading the view will fail.
                    Console.Error.WriteLine($"view {name}: kept in the catalogs, but SQLite cannot run it ({e.Message})");
                }
            }
            if (existing != null)
            {
                Exec(ex, "UPDATE __objects SET xtype = @x, parent_obj = @p WHERE id = @i", ("@x", xtype), ("@p", parent), ("@i", existing.Id));
                SetText(ex, existing.Id, xtype, text);
            }
            else Add(ex, name, xtype, parent, text, null);
        }

        /// <summary>RETURNS TABLE: inline (IF); RETURNS @t TABLE: multi-statement (TF); otherwise scalar (FN).</summary>
        static string FunctionType(SimpleStmt st, int from)
        {
            int d = 0;
            for (int k = from; k < st.Count; k++)
            {
                if (st[k].IsSym("(")) d++;
                else if (st[k].IsSym(")")) d--;
                else if (d == 0 && st[k].Is("RETURNS")) return st[k + 1].Is("TABLE") ? "IF" : st[k + 1].Kind == Tk.Var ? "TF" : "FN";
            }
            throw TsqlException.Syntax("RETURNS");
        }

        static void DropObjects(Executor ex, SimpleStmt st)
        {
            string kind = Kind(st[1]);
            foreach (var (a, b) in Rewriter.SplitCommas(st.T, 2, st.Count))
            {
                string name = st[b - 1].Value;
                var o = Find(ex, name);
                bool ok = o != null && (kind == "VIEW" ? o.XType == "V" : kind == "PROCEDURE" ? o.XType == "P" : kind == "TRIGGER" ? o.XType == "TR" : o.XType is "FN" or "IF" or "TF");
                if (!ok && kind == "PROCEDURE" && o == null && Procedures.Load(ex.Session, name) != null) ok = true;
                if (!ok) throw new TsqlException(3701, 11, $"Cannot drop the {kind.ToLowerInvariant()} '{name}', because it does not exist or you do not have permission.");
                if (kind == "PROCEDURE") Procedures.Drop(ex.Session, name);
                if (kind == "VIEW") Exec(ex, $"DROP VIEW IF EXISTS {Lexer.QuoteName(name)}");
                if (o != null) Remove(ex, o.Id);
            }
        }

        // ----- SET IDENTITY_INSERT -----

        /// <summary>SET IDENTITY_INSERT t ON|OFF: checked as SQL Server checks it; explicit identity values are taken in either case.</summary>
        static void IdentityInsert(Executor ex, SimpleStmt st)
        {
            var (schema, table, i) = Tables.ReadName(ex, st, 2);
            bool on = st[i].Is("ON");
            if (!on && !st[i].Is("OFF")) throw TsqlException.Syntax(st[i].Value);
            if (ex.Session.IdentityColumn(schema, table) == null)
            {
                if (!table.StartsWith("#") && Table(ex, table) == null) throw new TsqlException(208, 16, $"Invalid object name '{table}'.");
                throw new TsqlException(8106, 16, $"Table '{table}' does not have the identity property. Cannot perform SET operation.");
            }
            identityInsert.TryGetValue(ex.Session, out var current);
            if (on && current != null && !current.Equals(table, StringComparison.OrdinalIgnoreCase))
                throw new TsqlException(8107, 16, $"IDENTITY_INSERT is already ON for table '{ex.Session.Database}.dbo.{current}'. Cannot perform SET operation for table '{table}'.");
            identityInsert.Remove(ex.Session);
            if (on) identityInsert.Add(ex.Session, table);
        }
    }
}
