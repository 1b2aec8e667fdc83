// The stand-in for SQL Server: cuts a T-SQL batch or procedure body into statements (IF/ELSE, BEGIN...END, WHILE and simple statements).
using System;
using System.Collections.Generic;

namespace SqlServerStandIn
{
    abstract class Stmt { }

    /// <summary>One statement: its tokens (without a closing semicolon) and its source text.</summary>
    sealed class SimpleStmt : Stmt
    {
        public List<Tok> T;
        public string Source;
        public string Text => T.Count == 0 ? "" : Source.Substring(T[0].Start, T[T.Count - 1].End - T[0].Start);
        public Tok this[int i] => i < T.Count ? T[i] : EndTok;
        public int Count => T.Count;
        static readonly Tok EndTok = new Tok { Kind = Tk.End, Value = "" };
        public string Kind => T.Count > 0 ? T[0].Upper : "";
    }

    sealed class IfStmt : Stmt { public List<Tok> Cond; public Stmt Then, Else; }
    sealed class WhileStmt : Stmt { public List<Tok> Cond; public Stmt Body; }
    sealed class BlockStmt : Stmt { public List<Stmt> Body = new List<Stmt>(); }

    sealed class Parser
    {
        static readonly HashSet<string> StartWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "DROP", "ALTER", "DECLARE", "SET", "IF", "ELSE", "BEGIN", "END",
            "RETURN", "EXEC", "EXECUTE", "USE", "PRINT", "WHILE", "TRUNCATE", "COMMIT", "ROLLBACK", "SAVE", "RAISERROR",
            "GRANT", "REVOKE", "DENY", "BACKUP", "RESTORE", "DBCC", "KILL", "BREAK", "CONTINUE", "GOTO", "WAITFOR", "CHECKPOINT", "RECONFIGURE",
        };

        public static bool IsStartWord(string word) => StartWords.Contains(word);

        readonly List<Tok> t;
        readonly string src;
        int p;

        Parser(string text) { src = text; t = Lexer.Tokenize(text); }

        public static List<Stmt> ParseBatch(string text) => ParseBody(text, 0);

        /// <summary>Parses a sequence of tokens already cut out (a procedure body) as statements.</summary>
        public static List<Stmt> ParseBody(string text, int start)
        {
            var parser = new Parser(text);
            while (parser.t[parser.p].Kind != Tk.End && parser.t[parser.p].Start < start) parser.p++;
            var list = new List<Stmt>();
            while (true)
            {
                parser.SkipSemicolons();
                if (parser.t[parser.p].Kind == Tk.End) break;
                list.Add(parser.ParseStatement());
            }
            return list;
        }

        void SkipSemicolons() { while (t[p].IsSym(";")) p++; }

        Tok Peek(int k = 0) => p + k < t.Count ? t[p + k] : t[t.Count - 1];

        Stmt ParseStatement()
        {
            SkipSemicolons();
            var tok = t[p];
            if (tok.Is("IF"))
            {
                p++;
                var s = new IfStmt { Cond = ReadClause("IF") };
                if (s.Cond.Count == 0) throw TsqlException.Syntax(t[p].Value);
                s.Then = ParseStatement();
                int save = p;
                SkipSemicolons();
                if (t[p].Is("ELSE")) { p++; s.Else = ParseStatement(); }
                else p = save;
                return s;
            }
            if (tok.Is("WHILE"))
            {
                p++;
                // An empty WHILE condition is accepted here, whereas the IF branch above and SQL
                // Server reject it as a syntax error.
                var s = new WhileStmt { Cond = ReadClause("WHILE") };
                s.Body = ParseStatement();
                return s;
            }
            // BEGIN TRY and BEGIN CATCH are read as plain blocks, so TRY and CATCH become
            // statements of their own here, while SQL Server treats them as error handling.
            if (tok.Is("BEGIN") && !Peek(1).IsAny("TRAN", "TRANSACTION", "DISTRIBUTED"))
            {
                p++;
                var b = new BlockStmt();
                while (true)
                {
                    SkipSemicolons();
                    if (t[p].Kind == Tk.End) throw TsqlException.Syntax("END");
                    if (t[p].Is("END")) { p++; break; }
                    b.Body.Add(ParseStatement());
                }
                return b;
            }
            if (tok.Is("ELSE") || tok.Is("END")) throw TsqlException.Syntax(tok.Value);
            // A procedure, function, trigger or view definition is taken wherever it appears in
            // the batch, while SQL Server accepts one only as the first statement of its batch and
            // gives an error otherwise.
            if ((tok.Is("CREATE") || tok.Is("ALTER")) && Peek(1).IsAny("PROC", "PROCEDURE", "FUNCTION", "TRIGGER", "VIEW"))
            {
                // The definition runs to the end of the batch, as in SQL Server.
                var all = new List<Tok>();
                while (t[p].Kind != Tk.End) all.Add(t[p++]);
                while (all.Count > 0 && all[all.Count - 1].IsSym(";")) all.RemoveAt(all.Count - 1);
                return new SimpleStmt { T = all, Source = src };
            }
            var first = t[p++];
            var rest = ReadClause(first.Upper, first);
            rest.Insert(0, first);
            return new SimpleStmt { T = rest, Source = src };
        }

        /// <summary>Reads tokens up to where the next statement starts (a statement word outside parentheses and CASE).</summary>
        List<Tok> ReadClause(string kind, Tok first = null)
        {
            var list = new List<Tok>();
            int depth = 0, caseDepth = 0;
            bool sawSelect = false, sawValues = false, sawSet = false, sawTo = false;
            Tok prev = first;
            while (true)
            {
                var tok = t[p];
                if (tok.Kind == Tk.End) break;
                if (depth == 0 && caseDepth == 0 && tok.IsSym(";")) break;
                if (tok.IsSym("(")) depth++;
                else if (tok.IsSym(")")) { if (depth == 0) break; depth--; }
                else if (tok.Is("CASE")) caseDepth++;
                else if (tok.Is("END") && caseDepth > 0) { caseDepth--; list.Add(tok); p++; prev = tok; continue; }
                else if (depth == 0 && caseDepth == 0 && tok.Kind == Tk.Word)
                {
                    if (tok.Is("VALUES")) sawValues = true;
                    if (tok.Is("TO")) sawTo = true;
                    if (StartWords.Contains(tok.Value) && !Continues(kind, tok, prev, ref sawSelect, sawValues, ref sawSet, sawTo))
                        break;
                }
                list.Add(tok);
                prev = tok;
                p++;
            }
            return list;
        }

        bool Continues(string kind, Tok tok, Tok prev, ref bool sawSelect, bool sawValues, ref bool sawSet, bool sawTo)
        {
            if (prev != null && tok.Is("SELECT") && prev.IsAny("UNION", "ALL", "EXCEPT", "INTERSECT", "FOR")) return true;
            if (prev != null && prev.Is("ON") && tok.IsAny("DELETE", "UPDATE")) return true;
            switch (kind)
            {
                case "INSERT":
                    if (!sawSelect && !sawValues && tok.IsAny("SELECT", "EXEC", "EXECUTE")) { sawSelect = true; return true; }
                    return false;
                case "UPDATE":
                    if (!sawSet && tok.Is("SET")) { sawSet = true; return true; }
                    return false;
                case "ALTER":
                    if (tok.Is("SET")) return true;
                    if (tok.Is("DROP") && Peek(1).IsAny("CONSTRAINT", "COLUMN")) return true;
                    if (tok.Is("ALTER") && Peek(1).Is("COLUMN")) return true;
                    return false;
                case "GRANT": case "REVOKE": case "DENY":
                    return !sawTo;
                default:
                    return false;
            }
        }
    }
}
