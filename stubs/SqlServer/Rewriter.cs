// The stand-in for SQL Server: the small rewrite of T-SQL into SQLite's SQL (names, ISNULL, CONVERT/CAST, GETDATE, TOP, COLLATE, N'', variables).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>One entry of a SELECT list.</summary>
    sealed class SelectItem
    {
        public int From, To;          // the expression's tokens
        public string Alias;          // AS name, name = expr, expr name
        public string Var;            // SELECT @v = expr
        public bool Star;
        public string ColumnName;     // last part of a plain column reference
    }

    sealed class Rewriter
    {
        readonly Executor ex;
        readonly Frame frame;
        /// <summary>Values to bind, by the parameter names written into the SQL.</summary>
        public readonly Dictionary<string, object> Binds = new Dictionary<string, object>();
        /// <summary>Tables the statement names, as (schema, table): used to find column types.</summary>
        public readonly List<(string Schema, string Table)> Tables = new List<(string, string)>();
        readonly Dictionary<int, string> limits = new Dictionary<int, string>();
        int depth;
        IList<Tok> toks;

        static readonly HashSet<string> TableHints = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "NOLOCK", "READUNCOMMITTED", "READCOMMITTED", "REPEATABLEREAD", "SERIALIZABLE", "UPDLOCK", "ROWLOCK", "PAGLOCK",
            "TABLOCK", "TABLOCKX", "HOLDLOCK", "READPAST", "XLOCK", "NOWAIT", "INDEX", "FASTFIRSTROW",
            "PAD_INDEX", "STATISTICS_NORECOMPUTE", "IGNORE_DUP_KEY", "ALLOW_ROW_LOCKS", "ALLOW_PAGE_LOCKS", "FILLFACTOR",
            "SORT_IN_TEMPDB", "DROP_EXISTING", "ONLINE", "DATA_COMPRESSION",
        };

        static readonly HashSet<string> ClauseWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "FROM", "INTO", "WHERE", "GROUP", "HAVING", "ORDER", "UNION", "EXCEPT", "INTERSECT", "FOR", "OPTION", "COMPUTE",
        };

        static readonly HashSet<string> NotAlias = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "END", "NULL", "AND", "OR", "NOT", "IS", "LIKE", "IN", "THEN", "ELSE", "WHEN", "DISTINCT", "BY", "AS", "ALL", "CASE", "BETWEEN", "EXISTS",
        };

        public Rewriter(Executor ex, Frame frame) { this.ex = ex; this.frame = frame; }

        /// <summary>Rewrites tokens [from, to) as one SQLite statement.</summary>
        public string Rewrite(IList<Tok> t, int from, int to)
        {
            toks = t;
            var sb = new StringBuilder();
            Emit(sb, from, to);
            Finish(sb);
            return sb.ToString();
        }

        /// <summary>Rewrites a SELECT whose list has been cut into items: aliases become AS, SELECT @v = expr keeps only expr.</summary>
        public string RewriteSelect(IList<Tok> t, int from, int to, int listStart, int listEnd, List<SelectItem> items)
        {
            toks = t;
            var sb = new StringBuilder();
            Emit(sb, from, listStart);
            for (int k = 0; k < items.Count; k++)
            {
                if (k > 0) sb.Append(", ");
                Emit(sb, items[k].From, items[k].To);
                if (items[k].Alias != null && items[k].Var == null) sb.Append(" AS ").Append(Lexer.QuoteName(items[k].Alias));
            }
            Emit(sb, listEnd, to);
            Finish(sb);
            return sb.ToString();
        }

        /// <summary>An expression alone, e.g. for SET @x = expr or an IF condition.</summary>
        public string Expression(IList<Tok> t, int from, int to) => Rewrite(t, from, to);

        void Finish(StringBuilder sb)
        {
            if (limits.TryGetValue(depth, out var l)) { sb.Append(" LIMIT ").Append(l); limits.Remove(depth); }
        }

        Tok At(int i) => i >= 0 && i < toks.Count ? toks[i] : new Tok { Kind = Tk.End, Value = "" };

        public static int MatchParen(IList<Tok> t, int open, int limit)
        {
            int d = 0;
            for (int i = open; i < limit; i++)
            {
                if (t[i].IsSym("(")) d++;
                else if (t[i].IsSym(")")) { d--; if (d == 0) return i; }
            }
            throw TsqlException.Syntax("(");
        }

        /// <summary>Splits [from, to) at commas outside parentheses.</summary>
        public static List<(int From, int To)> SplitCommas(IList<Tok> t, int from, int to)
        {
            var parts = new List<(int, int)>();
            int d = 0, start = from;
            for (int i = from; i < to; i++)
            {
                if (t[i].IsSym("(")) d++;
                else if (t[i].IsSym(")")) d--;
                else if (d == 0 && t[i].IsSym(",")) { parts.Add((start, i)); start = i + 1; }
            }
            if (to > start) parts.Add((start, to));
            return parts;
        }

        public static string Join(IList<Tok> t, int from, int to)
        {
            var sb = new StringBuilder();
            for (int i = from; i < to; i++) { if (i > from) sb.Append(' '); sb.Append(t[i].Kind == Tk.Str ? Lexer.QuoteString(t[i].Value) : t[i].Value); }
            return sb.ToString();
        }

        /// <summary>The SQLite parameter name standing for a T-SQL variable (variables are case-insensitive).</summary>
        public static string ParamName(string var)
        {
            var sb = new StringBuilder("@");
            foreach (char c in var.TrimStart('@').ToLowerInvariant()) sb.Append(char.IsLetterOrDigit(c) || c == '_' ? c : '_');
            return sb.ToString();
        }

        void Emit(StringBuilder sb, int from, int to)
        {
            int i = from;
            while (i < to)
            {
                var tok = toks[i];
                if (sb.Length > 0 && !tok.IsSym(")") && !tok.IsSym(",") && !tok.IsSym(".")) sb.Append(' ');
                switch (tok.Kind)
                {
                    case Tk.Str: case Tk.NStr: sb.Append(Lexer.QuoteString(tok.Value)); i++; continue;
                    case Tk.Hex: sb.Append("X'").Append(tok.Value.Length % 2 == 1 ? "0" + tok.Value : tok.Value).Append('\''); i++; continue;
                    case Tk.Num: sb.Append(tok.Value); i++; continue;
                    case Tk.Var: sb.Append(BindVariable(tok.Value)); i++; continue;
                    case Tk.SysVar: sb.Append(BindSystem(tok.Value)); i++; continue;
                    case Tk.Sym:
                        switch (tok.Value)
                        {
                            case "(": depth++; sb.Append('('); break;
                            case ")":
                                if (limits.TryGetValue(depth, out var l)) { sb.Append(" LIMIT ").Append(l).Append(' '); limits.Remove(depth); }
                                depth--; sb.Append(')'); break;
                            case "!<": sb.Append(">="); break;
                            case "!>": sb.Append("<="); break;
                            // The + sign becomes SQLite's || only when a neighbouring token is a
                            // string literal or a string variable, so two string columns joined
                            // with + stay numeric addition in SQLite, while SQL Server
                            // concatenates them.
                            case "+": sb.Append(IsStringOperand(i - 1, from) || IsStringOperand(i + 1, to) ? "||" : "+"); break;
                            default: sb.Append(tok.Value); break;
                        }
                        i++;
                        continue;
                }
                // A word or a quoted name.
                if (tok.Kind == Tk.Word)
                {
                    string u = tok.Upper;
                    // The COLLATE keyword and its collation name are dropped, so comparisons
                    // follow SQLite's rules rather than the named collation as in SQL Server.
                    if (u == "COLLATE") { i += 2; continue; }
                    if (u == "CLUSTERED" || u == "NONCLUSTERED") { i++; continue; }
                    if (u == "TOP" && i > from && toks[i - 1].IsAny("SELECT", "DISTINCT", "ALL"))
                    {
                        i = ReadTop(i);
                        continue;
                    }
                    // Table and index hints in WITH (...) are dropped and take no effect, while
                    // SQL Server applies their locking and index choices.
                    if (u == "WITH" && At(i + 1).IsSym("(") && At(i + 2).Kind == Tk.Word && TableHints.Contains(At(i + 2).Value))
                    {
                        i = MatchParen(toks, i + 1, to) + 1;
                        continue;
                    }
                    if (u == "WITH" && At(i + 1).Is("FILLFACTOR")) { i += 4; continue; }
                    // Filegroup placement with ON PRIMARY, and TEXTIMAGE_ON below, is dropped, as
                    // storage placement has no counterpart here.
                    if (u == "ON" && (At(i + 1).Is("PRIMARY") || (At(i + 1).Kind == Tk.Quoted && At(i + 1).Value.Equals("PRIMARY", StringComparison.OrdinalIgnoreCase))) && !At(i + 2).Is("KEY"))
                    {
                        i += 2;
                        continue;
                    }
                    if (u == "TEXTIMAGE_ON") { i += 2; continue; }
                    if (u == "CURRENT_TIMESTAMP") { sb.Append(Now); i++; continue; }
                    if (At(i + 1).IsSym("(") && !At(i - 1).IsSym("."))
                    {
                        int next = Function(sb, i, to);
                        if (next >= 0) { i = next; continue; }
                    }
                }
                i = Name(sb, i, to);
            }
        }

        const string Now = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";

        bool IsStringOperand(int i, int limit)
        {
            if (i < 0 || i >= toks.Count) return false;
            var t = toks[i];
            if (t.Kind == Tk.Str || t.Kind == Tk.NStr) return true;
            if (t.Kind == Tk.Var && frame.Vars.TryGetValue(t.Value, out var v)) return v.Type.IsString;
            return false;
        }

        int ReadTop(int i)
        {
            i++;
            string n;
            if (At(i).IsSym("("))
            {
                int close = MatchParen(toks, i, toks.Count);
                var inner = new Rewriter(ex, frame);
                n = "(" + inner.Expression(toks, i + 1, close) + ")";
                foreach (var kv in inner.Binds) Binds[kv.Key] = kv.Value;
                i = close + 1;
            }
            else if (At(i).Kind == Tk.Var) { n = BindVariable(At(i).Value); i++; }
            else { n = At(i).Value; i++; }
            // TOP n PERCENT sets no limit, so every row comes back, while SQL Server returns only
            // that share of the rows.
            if (At(i).Is("PERCENT")) return i + 1;
            // WITH TIES is passed over and the limit stays at n rows, so rows tied with the last
            // one are cut off, unlike SQL Server, which returns them too.
            if (At(i).Is("WITH") && At(i + 1).Is("TIES")) i += 2;
            limits[depth] = n;
            return i;
        }

        /// <summary>Rewrites a call of a T-SQL function that SQLite lacks; returns -1 when the name is left as it is.</summary>
        int Function(StringBuilder sb, int i, int to)
        {
            string u = toks[i].Upper;
            int open = i + 1;
            switch (u)
            {
                // ISNULL becomes ifnull, whose result is not cut to the type of the first argument
                // as the result of SQL Server's ISNULL is.
                case "ISNULL": sb.Append("ifnull"); return i + 1;
                case "GETDATE": sb.Append(Now); return MatchParen(toks, open, to) + 1;
                case "GETUTCDATE": sb.Append("strftime('%Y-%m-%d %H:%M:%f','now')"); return MatchParen(toks, open, to) + 1;
                // SCOPE_IDENTITY() reads the same system value as @@IDENTITY here, while in SQL
                // Server the two differ when an insert in another scope, such as a trigger,
                // creates an identity.
                case "SCOPE_IDENTITY": sb.Append(BindSystem("@@IDENTITY")); return MatchParen(toks, open, to) + 1;
                case "CONVERT":
                    {
                        int close = MatchParen(toks, open, to);
                        var args = SplitCommas(toks, open + 1, close);
                        if (args.Count < 2) throw TsqlException.Syntax("CONVERT");
                        sb.Append("__convert(").Append(Lexer.QuoteString(Join(toks, args[0].From, args[0].To))).Append(',');
                        depth++;
                        Emit(sb, args[1].From, args[1].To);
                        if (args.Count > 2) { sb.Append(','); Emit(sb, args[2].From, args[2].To); }
                        depth--;
                        sb.Append(')');
                        return close + 1;
                    }
                case "CAST":
                    {
                        int close = MatchParen(toks, open, to);
                        int asAt = -1, d = 0;
                        for (int k = open + 1; k < close; k++)
                        {
                            if (toks[k].IsSym("(")) d++;
                            else if (toks[k].IsSym(")")) d--;
                            else if (d == 0 && toks[k].Is("AS")) asAt = k;
                        }
                        if (asAt < 0) throw TsqlException.Syntax("CAST");
                        sb.Append("__convert(").Append(Lexer.QuoteString(Join(toks, asAt + 1, close))).Append(',');
                        depth++;
                        Emit(sb, open + 1, asAt);
                        depth--;
                        sb.Append(')');
                        return close + 1;
                    }
                default:
                    if (ex.Server.FunctionRewrites.TryGetValue(u, out var rewrite))
                    {
                        int close = MatchParen(toks, open, to);
                        var args = SplitCommas(toks, open + 1, close).Select(a => { var s = new StringBuilder(); depth++; Emit(s, a.From, a.To); depth--; return s.ToString(); }).ToList();
                        sb.Append(rewrite(ex.Session, args));
                        return close + 1;
                    }
                    return -1;
            }
        }

        /// <summary>A one- to four-part name: dbo and the current database fall away, another database is attached and named by its alias.</summary>
        int Name(StringBuilder sb, int i, int to)
        {
            var parts = new List<Tok> { toks[i] };
            int j = i + 1;
            while (j < to && toks[j].IsSym("."))
            {
                if (At(j + 1).IsSym(".")) { parts.Add(null); j++; continue; }
                if (At(j + 1).IsName || At(j + 1).IsSym("*")) { parts.Add(toks[j + 1]); j += 2; continue; }
                break;
            }
            sb.Append(ResolveName(parts));
            return j;
        }

        static string Part(Tok t) => t == null ? "" : t.Kind == Tk.Quoted || t.Value.Any(ch => ch == '#' || ch == '$' || ch == '@') ? Lexer.QuoteName(t.Value) : t.Value;
        static bool IsSchema(Tok t) => t == null || t.Value.Equals("dbo", StringComparison.OrdinalIgnoreCase);

        string ResolveName(List<Tok> parts)
        {
            if (parts.Count == 1) return Part(parts[0]);
            if (parts.Count == 4) parts.RemoveAt(0);
            if (parts.Count == 2)
            {
                if (IsSchema(parts[0]) && parts[0] != null) return Part(parts[1]);
                return Part(parts[0]) + "." + Part(parts[1]);
            }
            // Three parts: database.schema.object, or schema.table.column.
            if (IsSchema(parts[1]))
            {
                string schema = ex.Session.SchemaFor(parts[0].Value);
                return schema == null ? Part(parts[2]) : Lexer.QuoteName(schema) + "." + Part(parts[2]);
            }
            if (IsSchema(parts[0])) return Part(parts[1]) + "." + Part(parts[2]);
            return string.Join(".", parts.Select(Part));
        }

        string BindVariable(string name)
        {
            if (!frame.Vars.TryGetValue(name, out var v))
                throw new TsqlException(137, 15, $"Must declare the scalar variable \"{name}\".");
            string p = ParamName(name);
            Binds[p] = Values.ToStorage(v.Value);
            return p;
        }

        string BindSystem(string name)
        {
            string p = "@__" + name.TrimStart('@').ToLowerInvariant();
            Binds[p] = Values.ToStorage(ex.SystemValue(name, frame));
            return p;
        }

        // ----- SELECT lists and the types of their columns -----

        /// <summary>Finds the outermost SELECT list of tokens [from, to) (from at SELECT) and cuts it into items.</summary>
        public static List<SelectItem> SelectList(IList<Tok> t, int from, int to, out int listStart, out int listEnd)
        {
            int i = from + 1;
            if (i < to && t[i].IsAny("ALL", "DISTINCT")) i++;
            if (i < to && t[i].Is("TOP"))
            {
                i++;
                if (i < to && t[i].IsSym("(")) i = MatchParen(t, i, to) + 1; else i++;
                if (i < to && t[i].Is("PERCENT")) i++;
                if (i < to && t[i].Is("WITH") && i + 1 < to && t[i + 1].Is("TIES")) i += 2;
            }
            listStart = i;
            int d = 0, caseDepth = 0;
            for (; i < to; i++)
            {
                if (t[i].IsSym("(")) d++;
                else if (t[i].IsSym(")")) d--;
                else if (t[i].Is("CASE")) caseDepth++;
                else if (t[i].Is("END") && caseDepth > 0) caseDepth--;
                else if (d == 0 && caseDepth == 0 && t[i].Kind == Tk.Word && ClauseWords.Contains(t[i].Value)) break;
            }
            listEnd = i;
            var items = new List<SelectItem>();
            foreach (var (a, b) in SplitCommas(t, listStart, listEnd))
            {
                var item = new SelectItem { From = a, To = b };
                if (b - a >= 3 && t[a].Kind == Tk.Var && t[a + 1].IsSym("=")) { item.Var = t[a].Value; item.From = a + 2; }
                else if (b - a >= 3 && t[a].IsName && t[a + 1].IsSym("=")) { item.Alias = t[a].Value; item.From = a + 2; }
                else if (b - a >= 3 && t[b - 2].Is("AS") && (t[b - 1].IsName || t[b - 1].Kind == Tk.Str)) { item.Alias = t[b - 1].Value; item.To = b - 2; }
                else if (b - a >= 2 && (t[b - 1].Kind == Tk.Quoted || (t[b - 1].Kind == Tk.Word && !NotAlias.Contains(t[b - 1].Value)))
                    && !t[b - 2].IsSym(".") && (t[b - 2].IsName || t[b - 2].IsSym(")") || t[b - 2].Kind == Tk.Str || t[b - 2].Kind == Tk.NStr || t[b - 2].Kind == Tk.Num || t[b - 2].Kind == Tk.Var)
                    && !(t[b - 2].Kind == Tk.Word && NotAlias.Contains(t[b - 2].Value)))
                { item.Alias = t[b - 1].Value; item.To = b - 1; }
                if (item.To - item.From == 1 && t[item.From].IsSym("*")) item.Star = true;
                else if (item.To - item.From >= 3 && t[item.To - 1].IsSym("*") && t[item.To - 2].IsSym(".")) item.Star = true;
                else if (IsColumnRef(t, item.From, item.To)) item.ColumnName = t[item.To - 1].Value;
                items.Add(item);
            }
            return items;
        }

        static bool IsColumnRef(IList<Tok> t, int from, int to)
        {
            if (to <= from) return false;
            for (int i = from; i < to; i++)
            {
                bool namePos = (i - from) % 2 == 0;
                if (namePos && !t[i].IsName) return false;
                if (!namePos && !t[i].IsSym(".")) return false;
            }
            return (to - from) % 2 == 1 && !(t[from].Kind == Tk.Word && NotAlias.Contains(t[from].Value));
        }

        /// <summary>Notes the tables a statement reads or writes (after FROM, JOIN, UPDATE, INTO), for looking up column types.</summary>
        public void CollectTables(IList<Tok> t, int from, int to)
        {
            for (int i = from; i < to - 1; i++)
            {
                if (!t[i].IsAny("FROM", "JOIN", "UPDATE", "INTO") || !t[i + 1].IsName) continue;
                var parts = new List<Tok> { t[i + 1] };
                int j = i + 2;
                while (j < to && t[j].IsSym("."))
                {
                    if (j + 1 < to && t[j + 1].IsSym(".")) { parts.Add(null); j++; continue; }
                    if (j + 1 < to && t[j + 1].IsName) { parts.Add(t[j + 1]); j += 2; continue; }
                    break;
                }
                string table = parts[parts.Count - 1].Value;
                string schema = parts.Count >= 3 && parts[parts.Count - 3] != null ? ex.Session.SchemaFor(parts[parts.Count - 3].Value) : null;
                Tables.Add((schema, table));
            }
        }

        /// <summary>The SQL Server type an expression has, where it can be told from its form; null otherwise.</summary>
        public SqlType Hint(IList<Tok> t, int from, int to)
        {
            if (to <= from) return null;
            if (t[from].IsSym("(") && MatchParen(t, from, to) == to - 1) return Hint(t, from + 1, to - 1);
            if (t[from].IsSym("-") && to - from == 2) return Hint(t, from + 1, to);
            var first = t[from];
            if (to - from == 1)
            {
                switch (first.Kind)
                {
                    case Tk.Str: return new SqlType(SqlKind.VarChar, Math.Max(1, first.Value.Length));
                    case Tk.NStr: return new SqlType(SqlKind.NVarChar, Math.Max(1, first.Value.Length));
                    case Tk.Num:
                        {
                            string v = first.Value;
                            if (v.IndexOfAny(new[] { 'e', 'E' }) >= 0) return SqlType.Float;
                            int dot = v.IndexOf('.');
                            if (dot >= 0) { int scale = v.Length - dot - 1; return new SqlType(SqlKind.Decimal, 0, (byte)Math.Max(1, v.Length - 1), (byte)scale); }
                            if (long.TryParse(v, out var n) && n <= int.MaxValue) return SqlType.Int;
                            return new SqlType(SqlKind.Decimal, 0, (byte)Math.Min(38, v.Length), 0);
                        }
                    case Tk.Var: return frame.Vars.TryGetValue(first.Value, out var var) ? var.Type : null;
                    case Tk.SysVar:
                        return first.Value.Equals("@@IDENTITY", StringComparison.OrdinalIgnoreCase) ? new SqlType(SqlKind.Decimal, 0, 38, 0)
                            : first.Value.Equals("@@VERSION", StringComparison.OrdinalIgnoreCase) || first.Value.Equals("@@SERVERNAME", StringComparison.OrdinalIgnoreCase) ? new SqlType(SqlKind.NVarChar, 300)
                            : SqlType.Int;
                }
                if (first.Is("NULL")) return null;
            }
            if (IsColumnRef(t, from, to)) return ex.ColumnType(this, t[to - 1].Value);
            if (first.Kind == Tk.Word && from + 1 < to && t[from + 1].IsSym("(") && MatchParen(t, from + 1, to) == to - 1)
            {
                var args = SplitCommas(t, from + 2, to - 1);
                SqlType Arg(int k) => k < args.Count ? Hint(t, args[k].From, args[k].To) : null;
                switch (first.Upper)
                {
                    case "CONVERT": return args.Count > 0 ? SqlType.Parse(Join(t, args[0].From, args[0].To), 30) : null;
                    case "CAST":
                        for (int k = to - 2; k > from + 1; k--) if (t[k].Is("AS")) return SqlType.Parse(Join(t, k + 1, to - 1), 30);
                        return null;
                    case "ISNULL": case "COALESCE": return Arg(0) ?? Arg(1);
                    case "MAX": case "MIN": case "ABS": case "ROUND": case "FLOOR": case "CEILING":
                    case "UPPER": case "LOWER": case "LTRIM": case "RTRIM": case "REPLACE": case "SUBSTRING": case "LEFT": case "RIGHT":
                        return Arg(0);
                    case "SUM": case "AVG":
                        {
                            var a = Arg(0);
                            if (a == null) return null;
                            // A bit argument gives int here, though SQL Server rejects SUM and AVG
                            // over bit.
                            if (a.Kind == SqlKind.TinyInt || a.Kind == SqlKind.SmallInt || a.Kind == SqlKind.Bit) return SqlType.Int;
                            // AVG over decimal keeps the argument's scale here, while SQL Server
                            // raises the scale of its result to at least 6.
                            if (a.Kind == SqlKind.Decimal) return new SqlType(SqlKind.Decimal, 0, 38, a.Scale);
                            if (a.Kind == SqlKind.Real) return SqlType.Float;
                            return a;
                        }
                    case "COUNT": case "LEN": case "DATALENGTH": case "CHARINDEX": return SqlType.Int;
                    case "COUNT_BIG": return SqlType.BigInt;
                    case "GETDATE": case "GETUTCDATE": return new SqlType(SqlKind.DateTime);
                    case "SCOPE_IDENTITY": return new SqlType(SqlKind.Decimal, 0, 38, 0);
                }
                if (ex.Server.FunctionTypes.TryGetValue(first.Value, out var declared)) return SqlType.Parse(declared);
            }
            return null;
        }
    }
}
