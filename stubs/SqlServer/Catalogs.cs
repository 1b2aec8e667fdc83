// The stand-in for SQL Server: each database's schema catalogs (sysobjects, syscolumns, sysindexes, sysindexkeys, sysfilegroups, sysforeignkeys, syscomments) and the functions that read them, computed from what the database file holds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>A declared column type (the text kept in the SQLite table) as the catalogs show it.</summary>
    static class TypeInfo
    {
        static readonly Regex Pattern = new Regex(@"^\s*\[?([A-Za-z_ ]+?)\]?\s*(?:\(\s*(max|\d+)\s*(?:,\s*(\d+)\s*)?\))?\s*$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Type names missing from this table, such as xml, give a null id, so TYPE_ID and
        /// syscolumns.xtype show NULL for them, whereas SQL Server gives every built-in type an id.
        /// </summary>
        static readonly Dictionary<string, int> Ids = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            ["image"] = 34, ["text"] = 35, ["uniqueidentifier"] = 36, ["tinyint"] = 48, ["smallint"] = 52, ["int"] = 56, ["smalldatetime"] = 58,
            ["real"] = 59, ["money"] = 60, ["datetime"] = 61, ["float"] = 62, ["sql_variant"] = 98, ["ntext"] = 99, ["bit"] = 104, ["decimal"] = 106,
            ["numeric"] = 108, ["smallmoney"] = 122, ["bigint"] = 127, ["varbinary"] = 165, ["varchar"] = 167, ["binary"] = 173, ["char"] = 175,
            ["timestamp"] = 189, ["nvarchar"] = 231, ["nchar"] = 239, ["sysname"] = 256,
        };

        static readonly Dictionary<string, string> Synonyms = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["integer"] = "int", ["dec"] = "decimal", ["double precision"] = "float", ["character"] = "char", ["char varying"] = "varchar",
            ["character varying"] = "varchar", ["national char"] = "nchar", ["national character"] = "nchar", ["national char varying"] = "nvarchar",
            ["national character varying"] = "nvarchar", ["binary varying"] = "varbinary", ["rowversion"] = "timestamp",
        };

        /// <summary>(type name, length or precision as written, -1 for max, null when none; scale as written).</summary>
        public static (string Name, int? Size, int? Scale) Parse(string decl)
        {
            var m = Pattern.Match(decl ?? "");
            if (!m.Success) return ((decl ?? "").Trim().ToLowerInvariant(), null, null);
            string name = Regex.Replace(m.Groups[1].Value.Trim().ToLowerInvariant(), @"\s+", " ");
            if (Synonyms.TryGetValue(name, out var s)) name = s;
            int? size = m.Groups[2].Success ? (m.Groups[2].Value.Equals("max", StringComparison.OrdinalIgnoreCase) ? -1 : int.Parse(m.Groups[2].Value)) : (int?)null;
            int? scale = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : (int?)null;
            if (name == "float" && size != null) { if (size <= 24) name = "real"; size = null; }
            return (name, size, scale);
        }

        public static long? Id(string decl) => Ids.TryGetValue(Parse(decl).Name, out var id) ? id : (long?)null;

        public static string NameOf(long id) => Ids.FirstOrDefault(kv => kv.Value == id).Key;

        public static bool IsString(string decl) => Parse(decl).Name is "char" or "varchar" or "nchar" or "nvarchar" or "text" or "ntext" or "sysname";

        /// <summary>Characters or digits: what COLUMNPROPERTY 'Precision' and syscolumns.prec give.</summary>
        public static long? Precision(string decl)
        {
            var (name, size, _) = Parse(decl);
            switch (name)
            {
                case "bit": return 1; case "tinyint": return 3; case "smallint": return 5; case "int": return 10; case "bigint": return 19;
                case "decimal": case "numeric": return size ?? 18;
                case "money": return 19; case "smallmoney": return 10; case "float": return 53; case "real": return 24;
                case "datetime": return 23; case "smalldatetime": return 16; case "uniqueidentifier": return 36; case "timestamp": return 8;
                case "char": case "varchar": case "nchar": case "nvarchar": case "binary": case "varbinary": return size ?? 1;
                case "sysname": return 128;
                case "text": case "image": return int.MaxValue; case "ntext": return int.MaxValue / 2;
                default: return null;
            }
        }

        public static long Scale(string decl)
        {
            var (name, _, scale) = Parse(decl);
            switch (name)
            {
                case "decimal": case "numeric": return scale ?? 0;
                case "bit": case "tinyint": case "smallint": case "int": case "bigint": case "smalldatetime": return 0;
                case "money": case "smallmoney": return 4;
                case "datetime": return 3;
                default: return 0; // COLUMNPROPERTY gives NULL only for a column that is not there

            }
        }

        /// <summary>Bytes: syscolumns.length.</summary>
        public static long? Length(string decl)
        {
            var (name, size, _) = Parse(decl);
            switch (name)
            {
                case "bit": case "tinyint": return 1; case "smallint": return 2; case "int": case "real": case "smallmoney": case "smalldatetime": return 4;
                case "bigint": case "money": case "float": case "datetime": case "timestamp": return 8;
                case "decimal": case "numeric": { int p = size ?? 18; return p <= 9 ? 5 : p <= 19 ? 9 : p <= 28 ? 13 : 17; }
                case "uniqueidentifier": return 16;
                case "char": case "varchar": case "binary": case "varbinary": return size == -1 ? -1 : size ?? 1;
                case "nchar": case "nvarchar": return size == -1 ? -1 : 2 * (size ?? 1);
                case "sysname": return 256;
                case "text": case "ntext": case "image": return 16;
                default: return null;
            }
        }
    }

    /// <summary>The catalogs: stored in each database as __objects (every table, view, procedure, function, trigger and constraint, with its id and text),
    /// __columns (what SQLite does not keep of a column), __indexes/__indexkeys and __fkeys; shown through per-connection views.</summary>
    sealed class SchemaCatalogs : IServerExtension
    {
        public const string StorageSql = @"
CREATE TABLE IF NOT EXISTS __objects(id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT NOT NULL COLLATE NOCASE, xtype TEXT NOT NULL, parent_obj INTEGER NOT NULL DEFAULT 0, crdate TEXT NOT NULL, info TEXT COLLATE NOCASE);
CREATE TABLE IF NOT EXISTS __comments(id INTEGER NOT NULL, number INTEGER NOT NULL, colid INTEGER NOT NULL, text TEXT NOT NULL, PRIMARY KEY(id, number, colid));
CREATE TABLE IF NOT EXISTS __columns(tbl INTEGER NOT NULL, name TEXT NOT NULL COLLATE NOCASE, collation TEXT, notforrepl INTEGER NOT NULL DEFAULT 0, PRIMARY KEY(tbl, name));
CREATE TABLE IF NOT EXISTS __indexes(id INTEGER NOT NULL, indid INTEGER NOT NULL, name TEXT NOT NULL COLLATE NOCASE, status INTEGER NOT NULL, fillfactor INTEGER NOT NULL DEFAULT 0, groupid INTEGER NOT NULL DEFAULT 1, constid INTEGER NOT NULL DEFAULT 0, sqlite_name TEXT, PRIMARY KEY(id, indid));
CREATE TABLE IF NOT EXISTS __indexkeys(id INTEGER NOT NULL, indid INTEGER NOT NULL, keyno INTEGER NOT NULL, col TEXT NOT NULL COLLATE NOCASE, descending INTEGER NOT NULL DEFAULT 0, PRIMARY KEY(id, indid, keyno));
CREATE INDEX IF NOT EXISTS __objects_name ON __objects(name);
CREATE INDEX IF NOT EXISTS __objects_parent ON __objects(parent_obj);
CREATE TABLE IF NOT EXISTS __fkeys(constid INTEGER NOT NULL, keyno INTEGER NOT NULL, fkeyid INTEGER NOT NULL, fcol TEXT NOT NULL COLLATE NOCASE, rkeyid INTEGER NOT NULL, rcol TEXT NOT NULL COLLATE NOCASE, PRIMARY KEY(constid, keyno));
INSERT INTO sqlite_sequence(name, seq) SELECT '__objects', 100 WHERE NOT EXISTS (SELECT 1 FROM sqlite_sequence WHERE name = '__objects');";

        // Tables and procedures that exist without an entry (made before these catalogs, or by a path that bypassed them) get one; entries whose table or procedure is gone are dropped.
        const string SyncSql = @"
INSERT INTO __objects(name, xtype, parent_obj, crdate) SELECT m.name, 'U', 0, strftime('%Y-%m-%d %H:%M:%f','now','localtime') FROM sqlite_master m
 WHERE m.type = 'table' AND m.name NOT LIKE '\_\_%' ESCAPE '\' AND m.name NOT LIKE 'sqlite\_%' ESCAPE '\' AND NOT EXISTS (SELECT 1 FROM __objects o WHERE o.xtype = 'U' AND o.name = m.name);
INSERT INTO __objects(name, xtype, parent_obj, crdate) SELECT p.name, 'P', 0, p.created FROM __procedures p WHERE NOT EXISTS (SELECT 1 FROM __objects o WHERE o.xtype = 'P' AND o.name = p.name);
INSERT INTO __comments(id, number, colid, text) SELECT o.id, 1, 1, p.definition FROM __objects o JOIN __procedures p ON p.name = o.name WHERE o.xtype = 'P' AND NOT EXISTS (SELECT 1 FROM __comments c WHERE c.id = o.id);
DELETE FROM __objects WHERE (xtype = 'U' AND NOT EXISTS (SELECT 1 FROM sqlite_master m WHERE m.type = 'table' AND m.name = __objects.name COLLATE NOCASE))
                         OR (xtype = 'P' AND NOT EXISTS (SELECT 1 FROM __procedures p WHERE p.name = __objects.name));
DELETE FROM __objects WHERE parent_obj <> 0 AND parent_obj NOT IN (SELECT id FROM __objects);
DELETE FROM __columns WHERE tbl NOT IN (SELECT id FROM __objects);
DELETE FROM __indexes WHERE id NOT IN (SELECT id FROM __objects);
DELETE FROM __indexkeys WHERE id NOT IN (SELECT id FROM __objects);
DELETE FROM __fkeys WHERE constid NOT IN (SELECT id FROM __objects);
DELETE FROM __comments WHERE id NOT IN (SELECT id FROM __objects);";

        const string SyncNeededSql = @"
SELECT EXISTS (SELECT 1 FROM sqlite_master m WHERE m.type = 'table' AND m.name NOT LIKE '\_\_%' ESCAPE '\' AND m.name NOT LIKE 'sqlite\_%' ESCAPE '\' AND NOT EXISTS (SELECT 1 FROM __objects o WHERE o.xtype = 'U' AND o.name = m.name))
    OR EXISTS (SELECT 1 FROM __procedures p WHERE NOT EXISTS (SELECT 1 FROM __objects o WHERE o.xtype = 'P' AND o.name = p.name))
    OR EXISTS (SELECT 1 FROM __objects o WHERE (o.xtype = 'U' AND NOT EXISTS (SELECT 1 FROM sqlite_master m WHERE m.type = 'table' AND m.name = o.name COLLATE NOCASE))
                                          OR (o.xtype = 'P' AND NOT EXISTS (SELECT 1 FROM __procedures p WHERE p.name = o.name)))";

        const string ViewsSql = @"
CREATE TEMP VIEW __columninfo AS
SELECT o.id AS id, o.name AS tbl, p.name AS name, p.cid + 1 AS colid, p.type AS decl,
       CASE WHEN i.col IS NULL THEN 0 ELSE 1 END AS isidentity,
       CASE WHEN p.""notnull"" = 1 OR i.col IS NOT NULL OR p.pk > 0 THEN 0 ELSE 1 END AS allowsnull,
       ifnull(c.notforrepl, 0) AS notforrepl,
       CASE WHEN __type_isstring(p.type) THEN ifnull(c.collation, __db_collation()) END AS collation,
       ifnull((SELECT d.id FROM __objects d WHERE d.xtype = 'D' AND d.parent_obj = o.id AND d.info = p.name), 0) AS cdefault
  FROM __objects o JOIN pragma_table_info(o.name) p
       LEFT JOIN __identity i ON i.tbl = o.name AND i.col = p.name COLLATE NOCASE
       LEFT JOIN __columns c ON c.tbl = o.id AND c.name = p.name
 WHERE o.xtype = 'U';
CREATE TEMP VIEW sysobjects AS
SELECT name || '' COLLATE TSQLCI AS name, id, xtype || '' AS xtype, 1 AS uid, 0 AS info, 0 AS status, parent_obj,
       crdate || '' AS crdate, CASE WHEN xtype IN ('PK', 'UQ') THEN 'K' ELSE xtype END || '' AS type, 0 AS category
  FROM __objects;
CREATE TEMP VIEW syscolumns AS
SELECT name || '' COLLATE TSQLCI AS name, id, __type_id(decl) AS xtype, __type_id(decl) AS xusertype, __type_length(decl) AS length,
       colid + 0 AS colid, colid + 0 AS colorder, cdefault + 0 AS cdefault, 0 AS domain, 0 AS number,
       __type_precision(decl) AS prec, __type_scale(decl) AS scale, 0 AS iscomputed, 0 AS isoutparam, allowsnull + 0 AS isnullable,
       collation || '' AS collation, CASE WHEN isidentity = 1 THEN 128 ELSE 0 END + CASE WHEN allowsnull = 1 THEN 8 ELSE 0 END AS status,
       __type_id(decl) AS type, __type_id(decl) AS usertype
  FROM __columninfo;
CREATE TEMP VIEW sysindexes AS
SELECT o.id AS id, 0 AS indid, o.name || '' COLLATE TSQLCI AS name, 0 AS status, 1 AS groupid, 0 AS OrigFillFactor, 0 AS keycnt
  FROM __objects o WHERE o.xtype = 'U' AND NOT EXISTS (SELECT 1 FROM __indexes x WHERE x.id = o.id AND x.indid = 1)
UNION ALL
SELECT x.id, x.indid + 0, x.name || '' COLLATE TSQLCI, x.status + 0, x.groupid + 0, x.fillfactor + 0,
       (SELECT count(*) FROM __indexkeys k WHERE k.id = x.id AND k.indid = x.indid)
  FROM __indexes x;
CREATE TEMP VIEW sysindexkeys AS
SELECT k.id AS id, k.indid + 0 AS indid, ifnull((SELECT c.colid FROM __columninfo c WHERE c.id = k.id AND c.name = k.col COLLATE NOCASE), 0) AS colid, k.keyno + 0 AS keyno
  FROM __indexkeys k;
CREATE TEMP VIEW sysfilegroups AS SELECT 1 AS groupid, 0 AS allocpolicy, 16 AS status, 'PRIMARY' || '' COLLATE TSQLCI AS groupname;
CREATE TEMP VIEW sysforeignkeys AS
SELECT f.constid AS constid, f.fkeyid AS fkeyid, f.rkeyid AS rkeyid,
       ifnull((SELECT c.colid FROM __columninfo c WHERE c.id = f.fkeyid AND c.name = f.fcol COLLATE NOCASE), 0) AS fkey,
       ifnull((SELECT c.colid FROM __columninfo c WHERE c.id = f.rkeyid AND c.name = f.rcol COLLATE NOCASE), 0) AS rkey,
       f.keyno + 0 AS keyno
  FROM __fkeys f;
CREATE TEMP VIEW syscomments AS
SELECT id, number + 0 AS number, colid + 0 AS colid, 0 AS status, 2 AS texttype, 0 AS language, 0 AS encrypted, 0 AS compressed, text || '' AS text
  FROM __comments;";

        static Dictionary<string, string> Types(params string[] pairs)
        {
            var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < pairs.Length; i += 2) d[pairs[i]] = pairs[i + 1];
            return d;
        }

        public void Register(Server s)
        {
            s.ConnectionSetup.Add(Setup);
            s.CatalogTypes["sysobjects"] = Types("name", "nvarchar(128)", "id", "int", "xtype", "char(2)", "uid", "smallint", "info", "smallint", "status", "int",
                "parent_obj", "int", "crdate", "datetime", "type", "char(2)", "category", "int");
            s.CatalogTypes["syscolumns"] = Types("name", "nvarchar(128)", "id", "int", "xtype", "tinyint", "xusertype", "smallint", "length", "smallint", "colid", "smallint",
                "colorder", "smallint", "cdefault", "int", "domain", "int", "number", "smallint", "prec", "smallint", "scale", "int", "iscomputed", "int",
                "isoutparam", "int", "isnullable", "int", "collation", "nvarchar(128)", "status", "tinyint", "type", "tinyint", "usertype", "smallint");
            // This sysindexes has only these columns; columns of SQL Server's sysindexes such as
            // rows, dpages and keys are not there, so a query naming them fails.
            s.CatalogTypes["sysindexes"] = Types("id", "int", "indid", "smallint", "name", "nvarchar(128)", "status", "int", "groupid", "smallint", "OrigFillFactor", "tinyint", "keycnt", "smallint");
            s.CatalogTypes["sysindexkeys"] = Types("id", "int", "indid", "smallint", "colid", "smallint", "keyno", "smallint");
            s.CatalogTypes["sysfilegroups"] = Types("groupid", "smallint", "allocpolicy", "smallint", "status", "int", "groupname", "nvarchar(128)");
            s.CatalogTypes["sysforeignkeys"] = Types("constid", "int", "fkeyid", "int", "rkeyid", "int", "fkey", "smallint", "rkey", "smallint", "keyno", "smallint");
            // The sync step stores a procedure's whole definition in one syscomments row with
            // colid 1, while SQL Server splits text longer than 4000 characters over several rows.
            s.CatalogTypes["syscomments"] = Types("id", "int", "number", "smallint", "colid", "smallint", "status", "smallint", "texttype", "smallint",
                "language", "smallint", "encrypted", "bit", "compressed", "bit", "text", "nvarchar(4000)");

            // The catalog functions, written as subqueries on the catalogs so that they read the statement's own transaction. The arguments are
            // taken in a FROM subquery of their own (__args), so that a column the caller names (keyno, name, id) cannot be taken for the catalogs' own.
            static string Sub(List<string> a, string select, string from, string where) =>
                $"(SELECT {select} FROM (SELECT {string.Join(", ", a.Select((x, k) => $"({x}) AS a{k}"))}) AS __args, {from} WHERE {where})";
            s.FunctionRewrites["OBJECT_ID"] = (_, a) => Sub(a, "o.id + 0", "__objects o",
                "o.name = __object_name(__args.a0) AND __object_db(__args.a0)" + (a.Count > 1 ? " AND o.xtype = trim(__args.a1)" : ""));
            s.FunctionRewrites["OBJECT_NAME"] = (_, a) => Sub(a, "o.name || ''", "__objects o", "o.id = __args.a0");
            s.FunctionRewrites["OBJECTPROPERTY"] = (_, a) => $"__object_property({Sub(a, "o.xtype", "__objects o", "o.id = __args.a0")}, {a[1]})";
            s.FunctionRewrites["USER_ID"] = (session, a) => a.Count == 0 || a[0].Trim() == ""
                ? $"(SELECT CASE WHEN u.name = 'dbo' THEN 1 WHEN u.name = 'guest' THEN 2 ELSE u.rowid + 4 END FROM __users u WHERE u.login = {Lexer.QuoteString(session.Login ?? "")} OR (u.name = 'dbo' AND {(session.Server.FindLogin(session.Login)?.SysAdmin == true ? 1 : 0)}) ORDER BY u.name = 'dbo' DESC LIMIT 1)"
                : Sub(a, "CASE WHEN u.name = 'dbo' THEN 1 WHEN u.name = 'guest' THEN 2 ELSE u.rowid + 4 END", "__users u", "u.name = __args.a0");
            // ISCOMPUTED is always 0 and USESANSITRIM always 1 here, whereas SQL Server reports
            // each column's own setting.
            s.FunctionRewrites["COLUMNPROPERTY"] = (_, a) => Sub(a, @"CASE upper(__args.a2) WHEN 'PRECISION' THEN __type_precision(c.decl) WHEN 'SCALE' THEN __type_scale(c.decl)
                WHEN 'ISCOMPUTED' THEN 0 WHEN 'ALLOWSNULL' THEN c.allowsnull WHEN 'ISIDENTITY' THEN c.isidentity WHEN 'ISIDNOTFORREPL' THEN c.isidentity * c.notforrepl
                WHEN 'COLUMNID' THEN c.colid WHEN 'ISROWGUIDCOL' THEN 0 WHEN 'USESANSITRIM' THEN 1 END", "__columninfo c", "c.id = __args.a0 AND c.name = __args.a1 COLLATE NOCASE");
            // INDEXDEPTH is fixed at 1 and the statistics, padding and full-text properties at 0
            // for every index, whereas SQL Server reports each index's real depth and settings.
            s.FunctionRewrites["INDEXPROPERTY"] = (_, a) => Sub(a, @"CASE upper(__args.a2) WHEN 'ISUNIQUE' THEN (x.status & 2) <> 0 WHEN 'ISCLUSTERED' THEN x.indid = 1
                WHEN 'INDEXFILLFACTOR' THEN x.fillfactor + 0 WHEN 'ISSTATISTICS' THEN 0 WHEN 'ISAUTOSTATISTICS' THEN 0 WHEN 'ISPADINDEX' THEN 0
                WHEN 'ISFULLTEXTKEY' THEN 0 WHEN 'ISHYPOTHETICAL' THEN 0 WHEN 'INDEXDEPTH' THEN 1 END", "__indexes x", "x.id = __args.a0 AND x.name = __args.a1");
            s.FunctionRewrites["INDEX_COL"] = (_, a) => Sub(a, "c.name || ''", "__objects o, __indexkeys k, __columninfo c",
                "o.name = __object_name(__args.a0) AND o.xtype = 'U' AND k.id = o.id AND k.indid = __args.a1 AND k.keyno = __args.a2 AND c.id = k.id AND c.name = k.col COLLATE NOCASE");
            s.FunctionRewrites["INDEXKEY_PROPERTY"] = (_, a) => Sub(a, @"CASE upper(__args.a3) WHEN 'ISDESCENDING' THEN k.descending + 0
                WHEN 'COLUMNID' THEN (SELECT c.colid FROM __columninfo c WHERE c.id = k.id AND c.name = k.col COLLATE NOCASE) END",
                "__indexkeys k", "k.id = __args.a0 AND k.indid = __args.a1 AND k.keyno = __args.a2");
            s.FunctionRewrites["TYPE_NAME"] = (_, a) => $"__type_name({a[0]})";
            s.FunctionRewrites["TYPE_ID"] = (_, a) => $"__type_id({a[0]})";
            s.FunctionRewrites["IDENT_SEED"] = (_, a) => Sub(a, "i.seed + 0", "__identity i", "i.tbl = __object_name(__args.a0)");
            s.FunctionRewrites["IDENT_INCR"] = (_, a) => Sub(a, "i.incr + 0", "__identity i", "i.tbl = __object_name(__args.a0)");
            s.FunctionRewrites["IDENT_CURRENT"] = (_, a) => Sub(a, "ifnull(i.last, i.seed) + 0", "__identity i", "i.tbl = __object_name(__args.a0)");
            foreach (var (name, type) in new[] { ("OBJECT_ID", "int"), ("OBJECT_NAME", "nvarchar(128)"), ("OBJECTPROPERTY", "int"), ("USER_ID", "int"),
                ("COLUMNPROPERTY", "int"), ("INDEXPROPERTY", "int"), ("INDEX_COL", "nvarchar(128)"), ("INDEXKEY_PROPERTY", "int"), ("TYPE_NAME", "nvarchar(128)"),
                ("TYPE_ID", "int"), ("IDENT_SEED", "numeric(38,0)"), ("IDENT_INCR", "numeric(38,0)"), ("IDENT_CURRENT", "numeric(38,0)") })
                s.FunctionTypes[name] = type;
        }

        /// <summary>Per connection: the pure helper functions and the catalog views; for a session's database also its catalog tables, brought up to date.</summary>
        static void Setup(SqliteConnection c, Session session)
        {
            c.CreateFunction("__type_id", (string d) => TypeInfo.Id(d), true);
            c.CreateFunction("__type_name", (long? id) => id == null ? null : TypeInfo.NameOf(id.Value), true);
            c.CreateFunction("__type_length", (string d) => TypeInfo.Length(d), true);
            c.CreateFunction("__type_precision", (string d) => TypeInfo.Precision(d), true);
            c.CreateFunction("__type_scale", (string d) => TypeInfo.Scale(d), true);
            c.CreateFunction("__type_isstring", (string d) => TypeInfo.IsString(d), true);
            c.CreateFunction("__db_collation", () => session?.DatabaseCollation?.Name ?? Server.Instance.DefaultCollation.Name);
            c.CreateFunction("__object_name", (string n) => n == null ? null : Procedures.ShortName(n), true);
            c.CreateFunction("__object_db", (string n) => n == null || ObjectIsHere(n, session));
            c.CreateFunction("__object_property", (string xtype, string p) => ObjectProperty(xtype, p), true);
            if (session == null) return;
            using (var probe = c.CreateCommand())
            {
                probe.CommandText = "SELECT count(*) FROM sqlite_master WHERE name IN ('__objects', '__procedures', '__identity')";
                long have = (long)probe.ExecuteScalar();
                if (have < 3) Server.PrepareDatabaseFile(c);
                if (have < 3 || !Exists(c, "__comments")) Server.Exec(c, StorageSql);
                probe.CommandText = SyncNeededSql;
                if ((long)probe.ExecuteScalar() != 0) Server.Exec(c, SyncSql);
            }
            Server.Exec(c, ViewsSql);
        }

        static bool Exists(SqliteConnection c, string table)
        {
            using var cmd = c.CreateCommand();
            cmd.CommandText = "SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = @n";
            cmd.Parameters.AddWithValue("@n", table);
            return (long)cmd.ExecuteScalar() > 0;
        }

        /// <summary>A name with a database part (db.dbo.x, db..x) names an object here only when that database is the current one.</summary>
        static bool ObjectIsHere(string name, Session session)
        {
            var parts = Lexer.Tokenize(name.Trim()).Where(t => t.Kind != Tk.End).ToList();
            int dots = parts.Count(t => t.IsSym("."));
            if (dots < 2 || session == null) return !name.TrimStart().StartsWith("#");
            // A name with a database part counts only when that database is the current one, so
            // OBJECT_ID on another database's object gives NULL here, whereas SQL Server looks it
            // up in that database; tempdb..#name is treated the same way.
            return parts[0].IsName && parts[0].Value.Equals(session.Database, StringComparison.OrdinalIgnoreCase);
        }

        static object ObjectProperty(string xtype, string property)
        {
            if (xtype == null || property == null) return null;
            bool Is(params string[] types) => types.Contains(xtype.Trim().ToUpperInvariant());
            switch (property.Trim().ToUpperInvariant())
            {
                case "ISMSSHIPPED": case "ISSYSTEMTABLE": return 0L;
                case "OWNERID": return 1L;
                case "ISUSERTABLE": case "ISTABLE": return Is("U") ? 1L : 0L;
                case "ISVIEW": return Is("V") ? 1L : 0L;
                case "ISPROCEDURE": return Is("P") ? 1L : 0L;
                case "ISTRIGGER": return Is("TR") ? 1L : 0L;
                case "ISSCALARFUNCTION": return Is("FN") ? 1L : 0L;
                case "ISTABLEFUNCTION": return Is("IF", "TF") ? 1L : 0L;
                case "ISINLINEFUNCTION": return Is("IF") ? 1L : 0L;
                case "ISCONSTRAINT": return Is("C", "D", "F", "PK", "UQ") ? 1L : 0L;
                case "ISPRIMARYKEY": return Is("PK") ? 1L : 0L;
                case "ISFOREIGNKEY": return Is("F") ? 1L : 0L;
                case "ISCHECKCNST": return Is("C") ? 1L : 0L;
                case "ISDEFAULTCNST": return Is("D") ? 1L : 0L;
                case "ISUNIQUECNST": return Is("UQ") ? 1L : 0L;
                default: return null;
            }
        }
    }
}
