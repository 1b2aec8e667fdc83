// The stand-in for SQL Server: stored procedures (kept as their CREATE text in each database file) and sp_executesql.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    sealed class ProcParam
    {
        public string Name;
        public SqlType Type;
        public List<Tok> Default;
        public bool Output;
    }

    sealed class ProcDef
    {
        public string Name;
        public readonly List<ProcParam> Params = new List<ProcParam>();
        public List<Stmt> Body;
    }

    /// <summary>An argument of a procedure call, from an RPC request or an EXEC statement. Output arguments receive the final value.</summary>
    sealed class ProcArg
    {
        public string Name;
        public object Value;
        public SqlType Type;
        public bool Output, UseDefault;
        public int Ordinal;
    }

    static class Procedures
    {
        static readonly ConcurrentDictionary<string, ProcDef> parsed = new ConcurrentDictionary<string, ProcDef>();

        /// <summary>The procedure's own name from a possibly qualified one: [db].[dbo].[name] gives name.</summary>
        public static string ShortName(string name)
        {
            var toks = Lexer.Tokenize(name.Trim());
            var names = toks.Where(t => t.IsName).ToList();
            if (names.Count == 0) return name.Trim();
            string last = names[names.Count - 1].Value;
            int semi = last.IndexOf(';');
            return semi >= 0 ? last.Substring(0, semi) : last;
        }

        public static ProcDef Load(Session s, string name)
        {
            using var cmd = s.NewCommand("SELECT definition FROM __procedures WHERE name = @n", new Dictionary<string, object> { ["@n"] = name });
            if (!(cmd.ExecuteScalar() is string text)) return null;
            return parsed.GetOrAdd(text, Parse);
        }

        /// <summary>CREATE PROCEDURE / ALTER PROCEDURE: the text is checked by parsing it and kept.</summary>
        public static void Store(Session s, SimpleStmt st, bool alter)
        {
            string text = st.Text;
            var def = Parse(text);
            using var exists = s.NewCommand("SELECT count(*) FROM __procedures WHERE name = @n", new Dictionary<string, object> { ["@n"] = def.Name });
            bool found = (long)exists.ExecuteScalar() > 0;
            if (found && !alter) throw new TsqlException(2714, 16, $"There is already an object named '{def.Name}' in the database.");
            if (!found && alter) throw new TsqlException(208, 16, $"Invalid object name '{def.Name}'.");
            if (alter) text = "CREATE" + text.Substring(text.IndexOf("ALTER", StringComparison.OrdinalIgnoreCase) + 5);
            using var cmd = s.NewCommand("INSERT OR REPLACE INTO __procedures(name, definition, created) VALUES(@n, @d, @c)",
                new Dictionary<string, object> { ["@n"] = def.Name, ["@d"] = text, ["@c"] = DateTime.Now.ToString(Values.StorageDateFormat) });
            cmd.ExecuteNonQuery();
        }

        public static void Drop(Session s, string name)
        {
            using var cmd = s.NewCommand("DELETE FROM __procedures WHERE name = @n", new Dictionary<string, object> { ["@n"] = name });
            if (cmd.ExecuteNonQuery() == 0)
                throw new TsqlException(3701, 11, $"Cannot drop the procedure '{name}', because it does not exist or you do not have permission.");
        }

        /// <summary>Reads CREATE PROC[EDURE] name [(] @p type [= default] [OUTPUT], ... [)] [WITH ...] AS body.</summary>
        public static ProcDef Parse(string text)
        {
            var t = Lexer.Tokenize(text);
            int i = 0;
            if (!t[i].IsAny("CREATE", "ALTER")) throw TsqlException.Syntax(t[i].Value);
            i++;
            if (!t[i].IsAny("PROC", "PROCEDURE")) throw TsqlException.Syntax(t[i].Value);
            i++;
            var def = new ProcDef();
            if (!t[i].IsName) throw TsqlException.Syntax(t[i].Value);
            def.Name = t[i++].Value;
            // Only the last part of a qualified name is kept, so procedures of the same name in
            // two schemas share one entry here, unlike SQL Server, where each schema has its own.
            while (t[i].IsSym(".") && t[i + 1].IsName) { def.Name = t[i + 1].Value; i += 2; }
            // A group number after a semicolon is skipped, so creating name;2 beside name;1
            // reports an existing object here, while SQL Server keeps numbered procedures of one
            // group side by side.
            if (t[i].IsSym(";") && t[i + 1].Kind == Tk.Num) i += 2;
            bool paren = t[i].IsSym("(");
            if (paren) i++;
            def.Params.AddRange(ParseParameters(t, ref i, stopAtParen: paren));
            if (paren) { if (!t[i].IsSym(")")) throw TsqlException.Syntax(t[i].Value); i++; }
            // Procedure options after WITH, such as RECOMPILE or EXECUTE AS, and FOR REPLICATION
            // below, are skipped without effect, while SQL Server applies them.
            if (t[i].Is("WITH"))
            {
                i++;
                while (t[i].Kind != Tk.End && !(t[i].Is("AS") && !t[i - 1].IsAny("EXEC", "EXECUTE"))) i++;
            }
            if (t[i].Is("FOR") && t[i + 1].Is("REPLICATION")) i += 2;
            if (!t[i].Is("AS")) throw TsqlException.Syntax(t[i].Value);
            i++;
            def.Body = Parser.ParseBody(text, t[i].Start);
            return def;
        }

        /// <summary>Parameter declarations: of a procedure, or the second argument of sp_executesql.</summary>
        public static List<ProcParam> ParseParameters(List<Tok> t, ref int i, bool stopAtParen)
        {
            var list = new List<ProcParam>();
            while (t[i].Kind == Tk.Var)
            {
                var p = new ProcParam { Name = t[i].Value };
                i++;
                if (t[i].Is("AS")) i++;
                int typeStart = i;
                i = Executor.SkipType(t, i);
                p.Type = SqlType.Parse(Rewriter.Join(t, typeStart, i))
                    ?? throw new TsqlException(2715, 16, $"Column, parameter, or variable #{list.Count + 1}: Cannot find data type {t[typeStart].Value}.");
                if (t[i].Is("VARYING")) i++;
                if (t[i].IsSym("="))
                {
                    i++;
                    int start = i, depth = 0;
                    while (t[i].Kind != Tk.End)
                    {
                        if (t[i].IsSym("(")) depth++;
                        else if (t[i].IsSym(")")) { if (depth == 0) break; depth--; }
                        else if (depth == 0 && (t[i].IsSym(",") || t[i].IsAny("OUTPUT", "OUT", "READONLY", "AS", "WITH", "FOR"))) break;
                        i++;
                    }
                    p.Default = t.GetRange(start, i - start);
                }
                if (t[i].IsAny("OUTPUT", "OUT")) { p.Output = true; i++; }
                if (t[i].Is("READONLY")) i++;
                list.Add(p);
                if (t[i].IsSym(",")) i++;
                else break;
            }
            return list;
        }

        /// <summary>RAISERROR's message with %s, %d, %i and %u filled in.</summary>
        public static string FormatMessage(string format, List<object> args)
        {
            var sb = new StringBuilder();
            int k = 0;
            for (int i = 0; i < format.Length; i++)
            {
                if (format[i] == '%' && i + 1 < format.Length)
                {
                    int j = i + 1;
                    while (j < format.Length && "-+ #0123456789.".IndexOf(format[j]) >= 0) j++;
                    // Flags, width and precision are read past and dropped, and x, X and o write
                    // the argument as plain text, while SQL Server's RAISERROR applies width and
                    // precision and writes those three in hexadecimal or octal.
                    if (j < format.Length && "sdiuxXo".IndexOf(format[j]) >= 0)
                    {
                        sb.Append(k < args.Count ? Values.ToText(args[k++] ?? "(null)") : "(null)");
                        i = j;
                        continue;
                    }
                    if (format[i + 1] == '%') { sb.Append('%'); i++; continue; }
                }
                sb.Append(format[i]);
            }
            return sb.ToString();
        }
    }

    /// <summary>The procedures part 1 provides itself.</summary>
    sealed class CoreProcedures : IServerExtension
    {
        public void Register(Server server)
        {
            server.Builtins["sp_executesql"] = ExecuteSql;
        }

        /// <summary>sp_executesql @stmt, @params, @p1 = ..., ...: the statement runs with its declared parameters as variables.</summary>
        static int ExecuteSql(Executor ex, List<ProcArg> args, Frame caller)
        {
            if (args.Count == 0) throw new TsqlException(201, 16, "Procedure 'sp_executesql' expects parameter '@statement', which was not supplied.");
            string statement = Values.ToText(args[0].Value ?? "");
            string declarations = args.Count > 1 && (string.IsNullOrEmpty(args[1].Name) || args[1].Name.Equals("@params", StringComparison.OrdinalIgnoreCase))
                ? Values.ToText(args[1].Value ?? "") : "";
            int first = declarations.Length > 0 || (args.Count > 1 && args[1].Name.Equals("@params", StringComparison.OrdinalIgnoreCase)) ? 2 : 1;
            var toks = Lexer.Tokenize(declarations);
            int i = 0;
            var ps = Procedures.ParseParameters(toks, ref i, false);
            if (toks[i].Kind != Tk.End) throw TsqlException.Syntax(toks[i].Value);
            var rest = args.Skip(first).Select((a, k) => new ProcArg { Name = a.Name, Value = a.Value, Type = a.Type, Output = a.Output, UseDefault = a.UseDefault, Ordinal = k }).ToList();
            var frame = new Frame { InProc = true, ProcName = "", Nesting = caller.Nesting + 1 };
            ex.BindParameters("sp_executesql", ps, rest, frame);
            ex.RunScoped(Parser.ParseBatch(statement), frame);
            for (int k = 0; k < rest.Count; k++)
            {
                if (!rest[k].Output) continue;
                var p = string.IsNullOrEmpty(rest[k].Name) ? (k < ps.Count ? ps[k] : null)
                    : ps.FirstOrDefault(x => x.Name.Equals(rest[k].Name.TrimEnd(), StringComparison.OrdinalIgnoreCase));
                if (p != null) { args[first + k].Value = frame.Vars[p.Name].Value; args[first + k].Type ??= p.Type; }
            }
            return frame.ReturnStatus ?? 0;
        }
    }
}
