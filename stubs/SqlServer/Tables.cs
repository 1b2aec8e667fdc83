// The stand-in for SQL Server: CREATE TABLE and DROP TABLE, keeping the declared SQL Server types, with IDENTITY columns and T-SQL collations.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// Turns T-SQL CREATE TABLE and DROP TABLE into SQLite statements. Create rewrites each column
    /// definition, keeps the declared type text, wraps defaults in parentheses and tags string and
    /// date columns with a TSQL collation. For an IDENTITY column, AddIdentity stores the seed and
    /// increment in __identity and adds triggers that number rows after they are inserted. Drop
    /// removes each listed table and its __identity row, and turns SQLite's missing-table error
    /// into T-SQL error 3701.
    /// </summary>
    static class Tables
    {
        /// <summary>Reads a table name at st[at]: (SQLite schema or null, table, index after the name).</summary>
        public static (string Schema, string Table, int End) ReadName(Executor ex, SimpleStmt st, int at)
        {
            if (!st[at].IsName) throw TsqlException.Syntax(st[at].Value);
            var parts = new List<string> { st[at].Value };
            int k = at + 1;
            while (st[k].IsSym("."))
            {
                if (st[k + 1].IsSym(".")) { parts.Add(""); k++; continue; }
                if (st[k + 1].IsName) { parts.Add(st[k + 1].Value); k += 2; continue; }
                break;
            }
            // Only a name of three or more parts gives a schema, taken through SchemaFor from the
            // part third from the end. The schema part of a name such as dbo.T is ignored, so
            // unlike SQL Server, tables whose names differ only in schema are the same table here.
            string schema = parts.Count >= 3 ? ex.Session.SchemaFor(parts[parts.Count - 3]) : null;
            return (schema, parts[parts.Count - 1], k);
        }

        static string Qualified(string schema, string name) => (schema == null ? "" : Lexer.QuoteName(schema) + ".") + Lexer.QuoteName(name);

        public static void Create(Executor ex, SimpleStmt st, Frame f)
        {
            var (schema, table, i) = ReadName(ex, st, 2);
            if (!st[i].IsSym("(")) throw TsqlException.Syntax(st[i].Value);
            int close = Rewriter.MatchParen(st.T, i, st.Count);
            bool temp = table.StartsWith("#");
            var rw = new Rewriter(ex, f);
            var defs = new List<string>();
            (string Column, long Seed, long Increment)? identity = null;
            foreach (var (a, b) in Rewriter.SplitCommas(st.T, i + 1, close))
            {
                if (st[a].IsAny("CONSTRAINT", "PRIMARY", "UNIQUE", "FOREIGN", "CHECK"))
                {
                    defs.Add(rw.Rewrite(st.T, a, b));
                    continue;
                }
                string column = st[a].Value;
                int typeEnd = Executor.SkipType(st.T, a + 1);
                string typeText = Rewriter.Join(st.T, a + 1, typeEnd);
                var type = SqlType.Parse(typeText);
                // A size that is neither a number nor MAX (such as -1) is not T-SQL.
                if (type == null && typeText.Contains("(")) throw TsqlException.Syntax(typeText);
                bool isIdentity = Enumerable.Range(typeEnd, b - typeEnd).Any(k => st[k].Is("IDENTITY"));
                string collate = null;
                var attrs = new List<string>();
                int seg = typeEnd, k2 = typeEnd;
                void Flush(int upTo) { if (upTo > seg) attrs.Add(rw.Rewrite(st.T, seg, upTo)); }
                while (k2 < b)
                {
                    if (st[k2].Is("IDENTITY"))
                    {
                        Flush(k2);
                        long seed = 1, incr = 1;
                        k2++;
                        if (st[k2].IsSym("("))
                        {
                            int c2 = Rewriter.MatchParen(st.T, k2, b);
                            var args = Rewriter.SplitCommas(st.T, k2 + 1, c2);
                            if (args.Count > 0) seed = Values.ToInteger(Rewriter.Join(st.T, args[0].From, args[0].To).Replace(" ", ""), long.MinValue, long.MaxValue, "bigint");
                            if (args.Count > 1) incr = Values.ToInteger(Rewriter.Join(st.T, args[1].From, args[1].To).Replace(" ", ""), long.MinValue, long.MaxValue, "bigint");
                            k2 = c2 + 1;
                        }
                        // A later IDENTITY column in the same table replaces an earlier one here,
                        // whereas SQL Server rejects a table with more than one identity column.
                        identity = (column, seed, incr);
                        seg = k2;
                        continue;
                    }
                    if (st[k2].Is("NOT") && st[k2 + 1].Is("FOR") && st[k2 + 2].Is("REPLICATION")) { Flush(k2); k2 += 3; seg = k2; continue; }
                    if (st[k2].Is("ROWGUIDCOL")) { Flush(k2); k2++; seg = k2; continue; }
                    if (st[k2].Is("COLLATE")) { Flush(k2); collate = st[k2 + 1].Value; k2 += 2; seg = k2; continue; }
                    if (st[k2].Is("DEFAULT"))
                    {
                        // SQLite wants a default that is not a plain literal in parentheses: DEFAULT GETDATE() becomes DEFAULT (...).
                        Flush(k2 + 1);
                        int e = k2 + 1, d = 0;
                        while (e < b && !(d == 0 && st[e].IsAny("NOT", "NULL", "CONSTRAINT", "PRIMARY", "UNIQUE", "CHECK", "REFERENCES", "COLLATE", "IDENTITY", "ROWGUIDCOL")))
                        {
                            if (st[e].IsSym("(")) d++; else if (st[e].IsSym(")")) d--;
                            e++;
                        }
                        attrs.Add("(" + rw.Rewrite(st.T, k2 + 1, e) + ")");
                        k2 = seg = e;
                        continue;
                    }
                    // An identity column gets its value from a trigger just after the row is inserted, so SQLite must let it be NULL first.
                    if (isIdentity && st[k2].Is("NOT") && st[k2 + 1].Is("NULL")) { Flush(k2); k2 += 2; seg = k2; continue; }
                    k2++;
                }
                Flush(b);
                // SQLite takes only a number for a size, so a type of MAX length goes in as one quoted name, which table_info gives back as declared.
                string def = Lexer.QuoteName(column) + " " + (type != null && type.IsMax && typeText.Contains("(") ? Lexer.QuoteName(typeText) : typeText) + (attrs.Count > 0 ? " " + string.Join(" ", attrs) : "");
                if (type != null && type.IsString)
                {
                    bool caseSensitive = collate != null
                        ? (collate.IndexOf("_CS", StringComparison.OrdinalIgnoreCase) >= 0 || collate.IndexOf("_BIN", StringComparison.OrdinalIgnoreCase) >= 0)
                        : ex.Session.DatabaseCollation.CaseSensitive || ex.Session.DatabaseCollation.Binary;
                    def += caseSensitive ? " COLLATE TSQLCS" : " COLLATE TSQLCI";
                }
                else if (type != null && type.IsDate) def += " COLLATE TSQLDATE";
                defs.Add(def);
            }
            string sql = "CREATE " + (temp ? "TEMP " : "") + "TABLE " + Qualified(schema, table) + " (" + string.Join(", ", defs) + ")";
            using (var cmd = ex.Session.NewCommand(sql)) cmd.ExecuteNonQuery();
            if (identity != null) AddIdentity(ex.Session, temp ? "temp" : schema, table, identity.Value.Column, identity.Value.Seed, identity.Value.Increment);
        }

        /// <summary>IDENTITY(seed, increment): a counter in __identity and triggers that number rows inserted without a value.</summary>
        static void AddIdentity(Session s, string schema, string table, string column, long seed, long incr)
        {
            string prefix = schema == null ? "" : Lexer.QuoteName(schema) + ".";
            string t = Lexer.QuoteString(table), tn = Lexer.QuoteName(table), c = Lexer.QuoteName(column);
            string sql = (schema == "temp" ? "CREATE TEMP TABLE IF NOT EXISTS __identity(tbl TEXT PRIMARY KEY COLLATE NOCASE, col TEXT NOT NULL, seed INTEGER NOT NULL, incr INTEGER NOT NULL, last INTEGER);" : "") + $@"
INSERT OR REPLACE INTO {prefix}__identity(tbl, col, seed, incr, last) VALUES({t}, {Lexer.QuoteString(column)}, {seed}, {incr}, NULL);
CREATE TRIGGER {prefix}{Lexer.QuoteName("__identity_" + table)} AFTER INSERT ON {tn} FOR EACH ROW WHEN NEW.{c} IS NULL
BEGIN
  UPDATE __identity SET last = CASE WHEN last IS NULL THEN seed ELSE last + incr END WHERE tbl = {t};
  UPDATE {tn} SET {c} = (SELECT last FROM __identity WHERE tbl = {t}) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER {prefix}{Lexer.QuoteName("__identity_given_" + table)} AFTER INSERT ON {tn} FOR EACH ROW WHEN NEW.{c} IS NOT NULL
BEGIN
  UPDATE __identity SET last = NEW.{c} WHERE tbl = {t} AND (last IS NULL OR (incr > 0 AND NEW.{c} > last) OR (incr < 0 AND NEW.{c} < last));
END;";
            using var cmd = s.NewCommand(sql);
            cmd.ExecuteNonQuery();
        }

        public static void Drop(Executor ex, SimpleStmt st, Frame f)
        {
            foreach (var (a, _) in Rewriter.SplitCommas(st.T, 2, st.Count))
            {
                var (schema, table, _) = ReadName(ex, st, a);
                string prefix = table.StartsWith("#") ? "temp." : schema == null ? "" : Lexer.QuoteName(schema) + ".";
                try
                {
                    using var cmd = ex.Session.NewCommand($"DROP TABLE {Qualified(schema, table)}");
                    cmd.ExecuteNonQuery();
                }
                catch (SqliteException e) when (e.Message.Contains("no such table"))
                {
                    throw new TsqlException(3701, 11, $"Cannot drop the table '{table}', because it does not exist or you do not have permission.");
                }
                if (ex.Session.IdentityColumn(schema, table) != null)
                {
                    using var cmd = ex.Session.NewCommand($"DELETE FROM {prefix}__identity WHERE tbl = @t", new Dictionary<string, object> { ["@t"] = table });
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
