// The stand-in for SQL Server: runs batches and procedure bodies statement by statement on SQLite (variables, IF/WHILE, SELECT, DML, EXEC, transactions).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    sealed class Variable
    {
        public SqlType Type;
        public object Value;
    }

    /// <summary>The variables and state of one batch or one procedure call.</summary>
    sealed class Frame
    {
        public readonly Dictionary<string, Variable> Vars = new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);
        public bool InProc;
        public string ProcName = "";
        public int Nesting;
        public long RowCount;
        public int LastError;
        public int? ReturnStatus;
    }

    enum Flow { Next, Return, Break, Continue }

    sealed class Executor
    {
        public readonly Session Session;
        public Server Server => Session.Server;
        Reply R => Session.Reply;

        public Executor(Session s) { Session = s; }

        // ----- entry points -----

        public void RunBatch(string text)
        {
            var frame = new Frame();
            RunList(Parser.ParseBatch(text), frame);
        }

        /// <summary>An RPC request: a procedure (or sp_executesql) with the parameters the client sent. Returns the return status.</summary>
        public int CallRpc(string name, List<ProcArg> args) => CallProcedure(name, args, new Frame());

        public Flow RunList(List<Stmt> list, Frame f)
        {
            foreach (var s in list)
            {
                var flow = Run(s, f);
                if (flow != Flow.Next) return flow;
            }
            return Flow.Next;
        }

        Flow Run(Stmt s, Frame f)
        {
            switch (s)
            {
                case IfStmt i:
                    if (Condition(i.Cond, f)) return Run(i.Then, f);
                    return i.Else != null ? Run(i.Else, f) : Flow.Next;
                case WhileStmt w:
                    while (Condition(w.Cond, f))
                    {
                        Session.CheckAttention();
                        var flow = Run(w.Body, f);
                        if (flow == Flow.Break) break;
                        if (flow == Flow.Return) return flow;
                    }
                    return Flow.Next;
                case BlockStmt b:
                    return RunList(b.Body, f);
                case SimpleStmt st:
                    Session.CheckAttention();
                    try
                    {
                        var flow = Simple(st, f);
                        f.LastError = 0;
                        return flow;
                    }
                    catch (SqliteException e) { return StatementError(SqliteErrors.Map(e, Session), f); }
                    catch (TsqlException e) when (!e.AbortsBatch) { return StatementError(e, f); }
            }
            return Flow.Next;
        }

        /// <summary>An error that ends only its statement: reported, @@ERROR set, and the batch goes on.</summary>
        Flow StatementError(TsqlException e, Frame f)
        {
            if (e.AbortsBatch) throw e;
            R.Error(e, f.ProcName);
            R.StatementDone(f.InProc, 0, null, error: true);
            f.LastError = e.Number;
            return Flow.Next;
        }

        Flow Simple(SimpleStmt st, Frame f)
        {
            foreach (var handler in Server.StatementHandlers)
                if (handler(this, st, f)) return Flow.Next;
            switch (st.Kind)
            {
                case "SELECT": Select(st, f); return Flow.Next;
                case "INSERT": case "UPDATE": case "DELETE": case "TRUNCATE": Dml(st, f); return Flow.Next;
                case "DECLARE": Declare(st, f); return Flow.Next;
                case "SET": Set(st, f); return Flow.Next;
                case "EXEC": case "EXECUTE": ExecStatement(st, f); return Flow.Next;
                case "RETURN":
                    f.ReturnStatus = st.Count > 1 ? (int)Values.ToInteger(Eval(st.T, 1, st.Count, f) ?? 0L, int.MinValue, int.MaxValue, "int") : 0;
                    return Flow.Return;
                case "BREAK": return Flow.Break;
                case "CONTINUE": return Flow.Continue;
                case "USE": Session.UseDatabase(st[1].Value); return Flow.Next;
                case "PRINT": R.Info(0, Values.ToText(Eval(st.T, 1, st.Count, f) ?? "")); return Flow.Next;
                case "RAISERROR": RaiseError(st, f); return Flow.Next;
                case "BEGIN":
                    if (st[1].IsAny("TRAN", "TRANSACTION")) { Session.BeginTransaction(); return Flow.Next; }
                    break;
                case "COMMIT": Session.CommitTransaction(); return Flow.Next;
                case "ROLLBACK": Session.RollbackTransaction(); return Flow.Next;
                case "CREATE": Create(st, f); return Flow.Next;
                case "ALTER":
                    if (st[1].IsAny("PROC", "PROCEDURE")) { Procedures.Store(Session, st, alter: true); return Flow.Next; }
                    Generic(st, f);
                    return Flow.Next;
                case "DROP": Drop(st, f); return Flow.Next;
                case "GRANT": case "REVOKE": case "DENY": case "CHECKPOINT": case "RECONFIGURE":
                    return Flow.Next; // permissions are not enforced by the stand-in
            }
            if (st.Kind.Length > 0 && st[0].Kind == Tk.Word && Parser.IsStartWord(st[0].Value))
                throw TsqlException.NotSupported($"The statement {st.Kind} {st[1].Value}".TrimEnd());
            if (st.Kind.Length == 0 || st[0].Kind != Tk.Word) throw TsqlException.Syntax(st[0].Value);
            // A word that starts no statement: SQL Server takes it as the name of a procedure to run.
            if (f.Nesting == 0 && !f.InProc) { ExecStatement(st, f, 0); return Flow.Next; }
            throw TsqlException.Syntax(st[0].Value);
        }

        // ----- SELECT -----

        void Select(SimpleStmt st, Frame f)
        {
            var items = Rewriter.SelectList(st.T, 0, st.Count, out int listStart, out int listEnd);
            var rw = new Rewriter(this, f);
            string sql = rw.RewriteSelect(st.T, 0, st.Count, listStart, listEnd, items);
            if (items.Any(i => i.Var != null))
            {
                if (!items.All(i => i.Var != null))
                    throw new TsqlException(141, 15, "A SELECT statement that assigns a value to a variable must not be combined with data-retrieval operations.");
                var rows = Query(sql, rw.Binds, out _, out _);
                foreach (var row in rows)
                    for (int k = 0; k < items.Count; k++) Assign(f, items[k].Var, row[k]);
                f.RowCount = rows.Count;
                return;
            }
            rw.CollectTables(st.T, 0, st.Count);
            var data = Query(sql, rw.Binds, out var names, out var bases);
            bool aligned = items.Count == names.Count && !items.Any(i => i.Star);
            var columns = new List<ResultColumn>();
            for (int k = 0; k < names.Count; k++)
            {
                var col = new ResultColumn { Name = names[k] };
                if (aligned) col.Name = items[k].Alias ?? items[k].ColumnName ?? "";
                if (bases[k].Table != null)
                {
                    col.Table = bases[k].Table;
                    if (Session.DeclaredColumns(bases[k].Schema, bases[k].Table).TryGetValue(bases[k].Column, out var decl))
                        col.Type = SqlType.Parse(decl);
                }
                if (col.Type == null && aligned) col.Type = rw.Hint(st.T, items[k].From, items[k].To);
                if (col.Type == null) col.Type = CatalogType(rw, names[k]);
                col.Type = FitType(col.Type, data, k);
                columns.Add(col);
            }
            // Values are brought to their column types first, so that a failed conversion leaves no half-written reply.
            foreach (var row in data)
                for (int k = 0; k < columns.Count; k++) row[k] = columns[k].Type.Coerce(row[k]);
            if (Session.FmtOnly) data.Clear();
            R.ResultSet(columns, data, f.InProc);
            f.RowCount = data.Count;
        }

        /// <summary>The type of a catalog view's column (sysdatabases, sysprocesses), when the statement reads that view.</summary>
        SqlType CatalogType(Rewriter rw, string column)
        {
            foreach (var (_, table) in rw.Tables)
                if (Server.CatalogTypes.TryGetValue(table, out var cols) && cols.TryGetValue(column, out var type)) return SqlType.Parse(type);
            return null;
        }

        /// <summary>The column's type: the declared or hinted one, widened to the values it holds; otherwise taken from the values.</summary>
        static SqlType FitType(SqlType t, List<object[]> rows, int k)
        {
            // SQL Server fixes a result column's type from metadata before any row is read. Here a
            // column with no declared, hinted or catalog type takes its type from the values
            // returned. With no rows, or with only nulls, it comes out as int.
            if (t == null)
            {
                bool anyText = false, anyReal = false, anyBlob = false, anyInt = false, big = false;
                foreach (var row in rows)
                {
                    switch (row[k])
                    {
                        case string _: anyText = true; break;
                        case double _: anyReal = true; break;
                        case byte[] _: anyBlob = true; break;
                        case long l: anyInt = true; if (l > int.MaxValue || l < int.MinValue) big = true; break;
                    }
                }
                t = anyText ? new SqlType(SqlKind.NVarChar, 1) : anyBlob ? new SqlType(SqlKind.VarBinary, 1) : anyReal ? SqlType.Float
                    : anyInt && big ? SqlType.BigInt : SqlType.Int;
            }
            // SQL Server reports a string or binary column's declared length in the metadata. Here
            // the length grows to the longest value returned, and past 4000 (Unicode) or 8000 it
            // becomes max.
            if ((t.IsString || t.IsBinary) && !t.IsMax && t.Kind != SqlKind.Text && t.Kind != SqlKind.NText && t.Kind != SqlKind.Image)
            {
                int longest = 0;
                foreach (var row in rows)
                {
                    int len = row[k] is string s ? s.Length : row[k] is byte[] b ? b.Length : row[k] == null ? 0 : Values.ToText(row[k]).Length;
                    if (len > longest) longest = len;
                }
                int limit = t.IsUnicode ? 4000 : 8000;
                if (longest > limit) t = new SqlType(t.Kind == SqlKind.NChar ? SqlKind.NVarChar : t.Kind == SqlKind.Char ? SqlKind.VarChar : t.Kind == SqlKind.Binary ? SqlKind.VarBinary : t.Kind, -1);
                else if (longest > t.Length) t = new SqlType(t.Kind, longest);
            }
            return t;
        }

        /// <summary>Runs a query and reads all its rows, with the column names and where each column comes from.</summary>
        public List<object[]> Query(string sql, IDictionary<string, object> binds, out List<string> names, out List<(string Schema, string Table, string Column)> bases)
        {
            using var cmd = Session.NewCommand(sql, binds);
            using var r = cmd.ExecuteReader();
            names = new List<string>();
            bases = new List<(string, string, string)>();
            for (int i = 0; i < r.FieldCount; i++) names.Add(r.GetName(i));
            if (r.FieldCount > 0)
            {
                var schema = r.GetSchemaTable();
                foreach (System.Data.DataRow row in schema.Rows)
                {
                    string table = row["BaseTableName"] as string, column = row["BaseColumnName"] as string, db = row["BaseSchemaName"] as string;
                    if (string.IsNullOrEmpty(table) || string.IsNullOrEmpty(column)) bases.Add((null, null, null));
                    else bases.Add((string.IsNullOrEmpty(db) || db == "main" ? null : db, table, column));
                }
            }
            var rows = new List<object[]>();
            while (r.Read())
            {
                var row = new object[r.FieldCount];
                for (int i = 0; i < row.Length; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>The type of a column named in an expression, looked up in the statement's tables.</summary>
        public SqlType ColumnType(Rewriter rw, string column)
        {
            foreach (var (schema, table) in rw.Tables)
            {
                try
                {
                    if (Session.DeclaredColumns(schema, table).TryGetValue(column, out var decl)) return SqlType.Parse(decl);
                }
                catch (SqliteException) { }
            }
            return null;
        }

        // ----- INSERT, UPDATE, DELETE, TRUNCATE -----

        void Dml(SimpleStmt st, Frame f)
        {
            var rw = new Rewriter(this, f);
            string sql;
            int targetAt;
            ushort curCmd;
            switch (st.Kind)
            {
                case "INSERT":
                    {
                        targetAt = st[1].Is("INTO") ? 2 : 1;
                        for (int k = targetAt; k < st.Count; k++)
                            if (st[k].IsAny("EXEC", "EXECUTE")) throw TsqlException.NotSupported("INSERT ... EXEC");
                        var (schema, table, end) = Tables.ReadName(this, st, targetAt);
                        string identity = st[end].IsSym("(") ? null : Session.IdentityColumn(schema, table);
                        if (identity != null)
                        {
                            // Without a column list, SQL Server fills every column but the identity column.
                            var cols = Session.ColumnNames(schema, table).Where(c => !c.Equals(identity, StringComparison.OrdinalIgnoreCase)).Select(Lexer.QuoteName);
                            sql = "INSERT INTO " + rw.Rewrite(st.T, targetAt, end) + " (" + string.Join(", ", cols) + ") " + rw.Rewrite(st.T, end, st.Count);
                        }
                        else sql = "INSERT INTO " + rw.Rewrite(st.T, targetAt, st.Count);
                        curCmd = 0xC3;
                        break;
                    }
                case "DELETE":
                    targetAt = st[1].Is("FROM") ? 2 : 1;
                    sql = "DELETE FROM " + rw.Rewrite(st.T, targetAt, st.Count);
                    curCmd = 0xC4;
                    break;
                case "TRUNCATE":
                    targetAt = 2;
                    sql = "DELETE FROM " + rw.Rewrite(st.T, targetAt, st.Count);
                    curCmd = 0xC4;
                    break;
                default:
                    targetAt = 1;
                    sql = rw.Rewrite(st.T, 0, st.Count);
                    curCmd = 0xC5;
                    break;
            }
            if (Session.FmtOnly) return;
            int count;
            using (var cmd = Session.NewCommand(sql, rw.Binds)) count = cmd.ExecuteNonQuery();
            if (st.Kind == "INSERT")
            {
                var (schema, table, _) = Tables.ReadName(this, st, targetAt);
                Session.RefreshIdentity(schema, table);
            }
            f.RowCount = count;
            if (st.Kind != "TRUNCATE") R.StatementDone(f.InProc, curCmd, count);
        }

        // ----- variables -----

        void Declare(SimpleStmt st, Frame f)
        {
            int i = 1;
            while (i < st.Count)
            {
                if (st[i].Kind != Tk.Var) throw TsqlException.Syntax(st[i].Value);
                string name = st[i].Value;
                i++;
                if (st[i].Is("AS")) i++;
                if (st[i].IsAny("TABLE", "CURSOR")) throw TsqlException.NotSupported("DECLARE ... " + st[i].Upper);
                int typeStart = i;
                i = SkipType(st.T, i);
                var type = SqlType.Parse(Rewriter.Join(st.T, typeStart, i))
                    ?? throw new TsqlException(2715, 16, $"Column, parameter, or variable #1: Cannot find data type {st[typeStart].Value}.");
                if (f.Vars.ContainsKey(name)) throw new TsqlException(134, 15, $"The variable name '{name}' has already been declared. Variable names must be unique within a query batch or stored procedure.");
                var v = new Variable { Type = type };
                f.Vars[name] = v;
                if (st[i].IsSym("="))
                {
                    int end = NextComma(st.T, i + 1, st.Count);
                    v.Value = type.Coerce(Eval(st.T, i + 1, end, f));
                    i = end;
                }
                if (st[i].IsSym(",")) i++;
                else if (i < st.Count) throw TsqlException.Syntax(st[i].Value);
            }
        }

        /// <summary>Skips a type name such as int, varchar(10), decimal(19, 2), double precision.</summary>
        public static int SkipType(IList<Tok> t, int i)
        {
            if (i >= t.Count || !t[i].IsName) throw TsqlException.Syntax(i < t.Count ? t[i].Value : "");
            i++;
            while (i < t.Count && t[i].Kind == Tk.Word && t[i].IsAny("PRECISION", "VARYING")) i++;
            if (i < t.Count && t[i].IsSym("(")) i = Rewriter.MatchParen(t, i, t.Count) + 1;
            return i;
        }

        static int NextComma(IList<Tok> t, int from, int to)
        {
            int d = 0;
            for (int i = from; i < to; i++)
            {
                if (t[i].IsSym("(")) d++;
                else if (t[i].IsSym(")")) d--;
                else if (d == 0 && t[i].IsSym(",")) return i;
            }
            return to;
        }

        void Set(SimpleStmt st, Frame f)
        {
            if (st[1].Kind == Tk.Var)
            {
                string name = st[1].Value;
                string op = st[2].Value;
                if (st[2].Kind != Tk.Sym || !(op == "=" || op == "+=" || op == "-=" || op == "*=" || op == "/=")) throw TsqlException.Syntax(st[2].Value);
                if (!f.Vars.TryGetValue(name, out var v)) throw new TsqlException(137, 15, $"Must declare the scalar variable \"{name}\".");
                object value;
                if (op == "=") value = Eval(st.T, 3, st.Count, f);
                else
                {
                    var rw = new Rewriter(this, f);
                    string expr = rw.Expression(st.T, 3, st.Count);
                    string self = rw.Expression(st.T, 1, 2);
                    string sqlOp = op == "+=" && v.Type.IsString ? "||" : op.Substring(0, 1);
                    value = Scalar("SELECT " + self + " " + sqlOp + " (" + expr + ")", rw.Binds);
                }
                Assign(f, name, value);
                return;
            }
            // SET options: NOCOUNT and FMTONLY change what is sent; the others are accepted and have no effect here.
            string option = st[1].Upper;
            bool on = st[st.Count - 1].Is("ON");
            if (option == "NOCOUNT") Session.NoCount = on;
            else if (option == "FMTONLY") Session.FmtOnly = on;
        }

        public void Assign(Frame f, string name, object value)
        {
            if (!f.Vars.TryGetValue(name, out var v)) throw new TsqlException(137, 15, $"Must declare the scalar variable \"{name}\".");
            v.Value = v.Type.Coerce(value);
        }

        /// <summary>The value of an expression: SELECT expr on SQLite.</summary>
        public object Eval(IList<Tok> t, int from, int to, Frame f)
        {
            if (to <= from) throw TsqlException.Syntax("");
            if (to - from == 1 && t[from].Kind == Tk.Var)
            {
                if (!f.Vars.TryGetValue(t[from].Value, out var v)) throw new TsqlException(137, 15, $"Must declare the scalar variable \"{t[from].Value}\".");
                return v.Value;
            }
            var rw = new Rewriter(this, f);
            string expr = rw.Expression(t, from, to);
            return Scalar("SELECT " + expr, rw.Binds);
        }

        bool Condition(List<Tok> cond, Frame f)
        {
            var rw = new Rewriter(this, f);
            string expr = rw.Expression(cond, 0, cond.Count);
            return Values.ToBool(Scalar("SELECT CASE WHEN " + expr + " THEN 1 ELSE 0 END", rw.Binds) ?? 0L);
        }

        public object Scalar(string sql, IDictionary<string, object> binds)
        {
            using var cmd = Session.NewCommand(sql, binds);
            var v = cmd.ExecuteScalar();
            return v is DBNull ? null : v;
        }

        public object SystemValue(string name, Frame f)
        {
            if (Server.SystemVariables.TryGetValue(name, out var custom)) return custom(Session, f);
            switch (name.ToUpperInvariant())
            {
                case "@@IDENTITY": return Session.LastIdentity;
                case "@@ROWCOUNT": return f.RowCount;
                case "@@ERROR": return (long)f.LastError;
                case "@@TRANCOUNT": return (long)Session.TranCount;
                case "@@SPID": return (long)Session.Spid;
                case "@@VERSION": return Server.VersionString;
                case "@@SERVERNAME": return Environment.MachineName;
                case "@@LANGUAGE": return Session.Language;
                // @@DATEFIRST is always 7 here. In SQL Server it follows SET DATEFIRST and the
                // session language.
                case "@@DATEFIRST": return 7L;
                case "@@MAX_PRECISION": return 38L;
                case "@@NESTLEVEL": return (long)f.Nesting;
                // @@PROCID is always 0 here. In SQL Server it gives the object ID of the module
                // that is running.
                case "@@PROCID": return 0L;
                case "@@FETCH_STATUS": return -1L;
                default: throw new TsqlException(137, 15, $"Must declare the scalar variable \"{name}\".");
            }
        }

        // ----- EXEC and procedures -----

        void ExecStatement(SimpleStmt st, Frame f, int at = 1)
        {
            int i = at;
            string retVar = null;
            if (st[i].Kind == Tk.Var && st[i + 1].IsSym("=")) { retVar = st[i].Value; i += 2; }
            if (st[i].IsSym("("))
            {
                int close = Rewriter.MatchParen(st.T, i, st.Count);
                string text = Values.ToText(Eval(st.T, i + 1, close, f) ?? "");
                var dynamicFrame = new Frame { InProc = f.InProc, ProcName = f.ProcName, Nesting = f.Nesting };
                RunList(Parser.ParseBatch(text), dynamicFrame);
                return;
            }
            string name;
            if (st[i].Kind == Tk.Var) { name = Values.ToText(Eval(st.T, i, i + 1, f)); i++; }
            else
            {
                int start = i;
                i++;
                while (st[i].IsSym(".") && (st[i + 1].IsName || st[i + 1].IsSym("."))) i += st[i + 1].IsSym(".") ? 1 : 2;
                name = st.Source.Substring(st[start].Start, st[i - 1].End - st[start].Start);
            }
            var args = new List<ProcArg>();
            var outputs = new List<(ProcArg Arg, string Var)>();
            foreach (var (a, b) in Rewriter.SplitCommas(st.T, i, st.Count))
            {
                var arg = new ProcArg { Ordinal = args.Count, Name = "" };
                int from = a, to = b;
                if (to - from >= 3 && st[from].Kind == Tk.Var && st[from + 1].IsSym("=")) { arg.Name = st[from].Value; from += 2; }
                if (to - from >= 2 && st[to - 1].IsAny("OUTPUT", "OUT")) { arg.Output = true; to--; }
                if (to - from == 1 && st[from].Is("DEFAULT")) arg.UseDefault = true;
                else if (to - from == 1 && st[from].Kind == Tk.Var)
                {
                    if (!f.Vars.TryGetValue(st[from].Value, out var v)) throw new TsqlException(137, 15, $"Must declare the scalar variable \"{st[from].Value}\".");
                    arg.Value = v.Value;
                    arg.Type = v.Type;
                    if (arg.Output) outputs.Add((arg, st[from].Value));
                }
                else if (to - from == 1 && st[from].Kind == Tk.Word && !st[from].Is("NULL")) arg.Value = st[from].Value;
                else arg.Value = Eval(st.T, from, to, f);
                args.Add(arg);
            }
            int status = CallProcedure(name, args, f);
            foreach (var (arg, var) in outputs) Assign(f, var, arg.Value);
            if (retVar != null) Assign(f, retVar, (long)status);
            if (!f.InProc)
            {
                R.ReturnStatus(status);
                R.Done(Token.DoneProc, DoneStatus.More, 0xE0, 0);
            }
        }

        /// <summary>Runs a procedure by name: one the server provides, or one stored in the current database. Output arguments get their values.</summary>
        public int CallProcedure(string name, List<ProcArg> args, Frame caller)
        {
            string shortName = Procedures.ShortName(name);
            if (Server.Builtins.TryGetValue(shortName, out var builtin)) return builtin(this, args, caller);
            var def = Procedures.Load(Session, shortName)
                ?? throw new TsqlException(2812, 16, $"Could not find stored procedure '{name}'.");
            if (caller.Nesting >= 32) throw new TsqlException(217, 16, "Maximum stored procedure, function, trigger, or view nesting level exceeded (limit 32).");
            var frame = new Frame { InProc = true, ProcName = def.Name, Nesting = caller.Nesting + 1 };
            BindParameters(def.Name, def.Params, args, frame);
            RunScoped(def.Body, frame);
            foreach (var a in args.Where(a => a.Output))
            {
                var p = MatchParameter(def.Params, a);
                if (p != null && frame.Vars.TryGetValue(p.Name, out var v)) { a.Value = v.Value; a.Type ??= v.Type; }
            }
            return frame.ReturnStatus ?? 0;
        }

        /// <summary>Runs a procedure body: SET options it changes (NOCOUNT, FMTONLY) return to the caller's on exit, as in SQL Server.</summary>
        public void RunScoped(List<Stmt> body, Frame frame)
        {
            bool noCount = Session.NoCount, fmtOnly = Session.FmtOnly;
            try { RunList(body, frame); }
            finally { Session.NoCount = noCount; Session.FmtOnly = fmtOnly; }
        }

        static ProcParam MatchParameter(List<ProcParam> ps, ProcArg a)
        {
            if (!string.IsNullOrEmpty(a.Name))
                return ps.FirstOrDefault(p => string.Equals(p.Name.TrimEnd(), a.Name.TrimEnd(), StringComparison.OrdinalIgnoreCase));
            return a.Ordinal < ps.Count ? ps[a.Ordinal] : null;
        }

        /// <summary>Gives each declared parameter its argument (by name, or by position), or its default.</summary>
        public void BindParameters(string procName, List<ProcParam> ps, List<ProcArg> args, Frame frame)
        {
            var given = new Dictionary<ProcParam, ProcArg>();
            foreach (var a in args)
            {
                var p = MatchParameter(ps, a);
                if (p == null)
                {
                    if (string.IsNullOrEmpty(a.Name))
                        throw new TsqlException(8144, 16, $"Procedure or function {procName} has too many arguments specified.");
                    throw new TsqlException(8145, 16, $"{a.Name} is not a parameter for procedure {procName}.");
                }
                given[p] = a;
            }
            foreach (var p in ps)
            {
                object value;
                if (given.TryGetValue(p, out var a) && !a.UseDefault) value = a.Value;
                else if (p.Default != null) value = Eval(p.Default, 0, p.Default.Count, new Frame());
                else if (a != null && a.Output) value = null;
                else throw new TsqlException(201, 16, $"Procedure '{procName}' expects parameter '{p.Name}', which was not supplied.");
                frame.Vars[p.Name] = new Variable { Type = p.Type, Value = p.Type.Coerce(value) };
            }
        }

        void RaiseError(SimpleStmt st, Frame f)
        {
            int open = st[1].IsSym("(") ? 1 : -1;
            int close = open > 0 ? Rewriter.MatchParen(st.T, open, st.Count) : st.Count;
            var parts = Rewriter.SplitCommas(st.T, open > 0 ? open + 1 : 1, close);
            if (parts.Count < 3) throw TsqlException.Syntax("RAISERROR");
            object first = Eval(st.T, parts[0].From, parts[0].To, f);
            int severity = (int)Values.ToInteger(Eval(st.T, parts[1].From, parts[1].To, f), 0, 25, "int");
            int state = (int)Values.ToInteger(Eval(st.T, parts[2].From, parts[2].To, f), 0, 255, "int");
            var extra = parts.Skip(3).Select(p => Eval(st.T, p.From, p.To, f)).ToList();
            int number = first is long n ? (int)n : 50000;
            // A numeric first argument gives the text "Error n" here. SQL Server takes the message
            // for that number from sys.messages and reports an error of its own when the number
            // has no entry there.
            string message = first is string s ? Procedures.FormatMessage(s, extra) : $"Error {number}";
            // Here every severity only reports the error, and the batch goes on. In SQL Server,
            // severity 19 and above requires WITH LOG, and 20 and above ends the connection.
            var e = new TsqlException(number, severity, message, state) { AbortsBatch = false };
            R.Error(e, f.ProcName);
            if (severity > 10) f.LastError = number;
        }

        // ----- CREATE, DROP, other statements -----

        void Create(SimpleStmt st, Frame f)
        {
            if (st[1].Is("TABLE")) { Tables.Create(this, st, f); return; }
            if (st[1].IsAny("PROC", "PROCEDURE")) { Procedures.Store(Session, st, alter: false); return; }
            if (st[1].Is("DATABASE"))
            {
                if (Session.InTransaction) throw new TsqlException(226, 16, "CREATE DATABASE statement not allowed within multi-statement transaction.");
                string collation = null;
                int i = 3;
                if (st[i].Is("COLLATE")) { collation = st[i + 1].Value; i += 2; }
                if (i < st.Count) throw TsqlException.NotSupported("CREATE DATABASE with " + st[i].Value);
                Server.CreateDatabase(st[2].Value, collation);
                return;
            }
            if (st[1].IsAny("FUNCTION", "TRIGGER")) throw TsqlException.NotSupported("CREATE " + st[1].Upper);
            Generic(st, f);
        }

        void Drop(SimpleStmt st, Frame f)
        {
            if (st[1].Is("TABLE")) { Tables.Drop(this, st, f); return; }
            if (st[1].IsAny("PROC", "PROCEDURE"))
            {
                foreach (var (a, b) in Rewriter.SplitCommas(st.T, 2, st.Count))
                    Procedures.Drop(Session, Procedures.ShortName(st.Source.Substring(st[a].Start, st[b - 1].End - st[a].Start)));
                return;
            }
            if (st[1].Is("DATABASE"))
            {
                if (Session.InTransaction) throw new TsqlException(226, 16, "DROP DATABASE statement not allowed within multi-statement transaction.");
                foreach (var (a, _) in Rewriter.SplitCommas(st.T, 2, st.Count)) Server.DropDatabase(st[a].Value, Session);
                return;
            }
            if (st[1].Is("INDEX"))
            {
                // DROP INDEX table.index: SQLite names the index alone.
                foreach (var (a, b) in Rewriter.SplitCommas(st.T, 2, st.Count))
                {
                    var name = st[b - 1];
                    using var cmd = Session.NewCommand("DROP INDEX " + (name.Kind == Tk.Quoted ? Lexer.QuoteName(name.Value) : name.Value));
                    cmd.ExecuteNonQuery();
                }
                return;
            }
            Generic(st, f);
        }

        /// <summary>Any other statement (CREATE INDEX, CREATE VIEW, ALTER TABLE ...): rewritten and run as it is.</summary>
        void Generic(SimpleStmt st, Frame f)
        {
            var rw = new Rewriter(this, f);
            string sql = rw.Rewrite(st.T, 0, st.Count);
            using var cmd = Session.NewCommand(sql, rw.Binds);
            cmd.ExecuteNonQuery();
        }
    }
}
