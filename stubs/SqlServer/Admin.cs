// The stand-in for SQL Server: databases as the administration sees them (CREATE/ALTER/DROP DATABASE, sysdatabases, sp_helpdb, sp_spaceused, DATABASEPROPERTYEX, SERVERPROPERTY, DB_ID, sp_attach_db, sp_detach_db, DBCC SHRINKFILE).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>One file of a database, as sp_helpdb and the backups list it. Sizes in KB; the path as the client named it.</summary>
    sealed class DbFile
    {
        public int Id;
        public string Name, Path, FileGroup, MaxSize = "Unlimited", Growth = "10%";
        public long SizeKb;
        public bool IsLog;
        public string HostPath => Disks.ToHost(Path);
    }

    /// <summary>Small helpers shared by the administration files.</summary>
    static class Admin
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>A procedure argument by name, or else by its place among the unnamed ones.</summary>
        public static object Arg(List<ProcArg> args, string name, int position)
        {
            var a = args.FirstOrDefault(x => !string.IsNullOrEmpty(x.Name) && x.Name.TrimEnd().Equals(name, StringComparison.OrdinalIgnoreCase))
                ?? (position < args.Count && string.IsNullOrEmpty(args[position].Name) ? args[position] : null);
            return a == null || a.UseDefault ? null : a.Value;
        }

        public static string Text(List<ProcArg> args, string name, int position)
        {
            var v = Arg(args, name, position);
            return v == null ? null : Values.ToText(v).TrimEnd();
        }

        /// <summary>Sends a result set built here; columns as "name type".</summary>
        public static void Send(Executor ex, bool inProc, string[] columns, IEnumerable<object[]> rows)
        {
            var cols = columns.Select(c =>
            {
                int sp = c.LastIndexOf(' ');
                return new ResultColumn { Name = c.Substring(0, sp), Type = SqlType.Parse(c.Substring(sp + 1)) ?? throw new ArgumentException(c) };
            }).ToList();
            var list = ex.Session.FmtOnly ? new List<object[]>() : rows.ToList();
            ex.Session.Reply.ResultSet(cols, list, inProc);
        }

        /// <summary>A value from a statement's token: a variable's value, a string, or a name.</summary>
        public static string TokenText(Executor ex, SimpleStmt st, int i, Frame f) =>
            st[i].Kind == Tk.Var ? Values.ToText(ex.Eval(st.T, i, i + 1, f) ?? "") : st[i].Value;

        public static bool IsSysAdmin(Session s) => s.Server.FindLogin(s.Login)?.SysAdmin == true;

        public static void RequireSysAdmin(Session s, string what)
        {
            if (!IsSysAdmin(s)) throw new TsqlException(15247, 16, $"User does not have permission to perform this action ({what}).");
        }

        public static DatabaseEntry Database(Server server, string name) =>
            server.FindDatabase(name) ?? throw new TsqlException(15010, 16, $"The database '{name}' does not exist. Use sp_helpdb to show available databases.");

        public static bool InUse(Server server, DatabaseEntry db, Session except = null) =>
            server.Sessions.Values.Any(s => s != except && (string.Equals(s.Database, db.Name, StringComparison.OrdinalIgnoreCase) || s.HasAttached(db.Name)));

        // ----- what each database file keeps about itself: its files and its options -----

        /// <summary>Opens a database file for the administration, with its __files and __options tables.</summary>
        public static SqliteConnection OpenFile(Server server, string file)
        {
            var c = server.Open(file, null);
            Server.Exec(c, @"CREATE TABLE IF NOT EXISTS __files(fileid INTEGER PRIMARY KEY, name TEXT NOT NULL COLLATE NOCASE, filename TEXT NOT NULL, filegroup TEXT, size_kb INTEGER NOT NULL, maxsize TEXT NOT NULL, growth TEXT NOT NULL);
                             CREATE TABLE IF NOT EXISTS __options(name TEXT PRIMARY KEY COLLATE NOCASE, value TEXT)");
            return c;
        }

        public static List<DbFile> Files(Server server, DatabaseEntry db)
        {
            using var c = OpenFile(server, db.File);
            return Files(c, db);
        }

        /// <summary>The database's files as recorded at CREATE, attach or restore; a database made without a file list has its data file and a log beside it.</summary>
        public static List<DbFile> Files(SqliteConnection c, DatabaseEntry db)
        {
            var list = new List<DbFile>();
            using (var cmd = c.CreateCommand())
            {
                cmd.CommandText = "SELECT fileid, name, filename, filegroup, size_kb, maxsize, growth FROM __files ORDER BY fileid";
                using var r = cmd.ExecuteReader();
                while (r.Read())
                    list.Add(new DbFile { Id = r.GetInt32(0), Name = r.GetString(1), Path = r.GetString(2), FileGroup = r.IsDBNull(3) ? null : r.GetString(3),
                        SizeKb = r.GetInt64(4), MaxSize = r.GetString(5), Growth = r.GetString(6), IsLog = r.IsDBNull(3) });
            }
            if (list.Count == 0) list = DefaultFiles(db.Name, db.File);
            foreach (var f in list)
            {
                var info = new FileInfo(f.HostPath);
                if (info.Exists) f.SizeKb = Math.Max(f.SizeKb, (info.Length + 1023) / 1024);
            }
            return list;
        }

        public static List<DbFile> DefaultFiles(string name, string hostFile) => new List<DbFile>
        {
            new DbFile { Id = 1, Name = name, Path = Disks.ToWindows(hostFile), FileGroup = "PRIMARY" },
            new DbFile { Id = 2, Name = name + "_log", Path = Disks.ToWindows(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(hostFile), System.IO.Path.GetFileNameWithoutExtension(hostFile) + "_log.ldf")), IsLog = true },
        };

        public static void SaveFiles(SqliteConnection c, List<DbFile> files)
        {
            Server.Exec(c, "DELETE FROM __files");
            foreach (var f in files)
                Server.Exec(c, "INSERT INTO __files(fileid, name, filename, filegroup, size_kb, maxsize, growth) VALUES(@i, @n, @f, @g, @s, @m, @r)",
                    ("@i", (long)f.Id), ("@n", f.Name), ("@f", f.Path), ("@g", f.IsLog ? null : f.FileGroup ?? "PRIMARY"), ("@s", f.SizeKb), ("@m", f.MaxSize), ("@r", f.Growth));
        }

        public static Dictionary<string, string> Options(SqliteConnection c)
        {
            var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using var cmd = c.CreateCommand();
            cmd.CommandText = "SELECT name, value FROM __options";
            using var r = cmd.ExecuteReader();
            while (r.Read()) d[r.GetString(0)] = r.IsDBNull(1) ? null : r.GetString(1);
            return d;
        }

        public static Dictionary<string, string> Options(Server server, DatabaseEntry db)
        {
            using var c = OpenFile(server, db.File);
            return Options(c);
        }

        public static void SetOption(SqliteConnection c, string name, string value) =>
            Server.Exec(c, "INSERT OR REPLACE INTO __options(name, value) VALUES(@n, @v)", ("@n", name), ("@v", value));

        public static string Get(this Dictionary<string, string> d, string key, string otherwise) => d.TryGetValue(key, out var v) && v != null ? v : otherwise;

        public static long SizeTextKb(string text) { SizeText(text, out long kb); return kb; }

        public static string Kb(long kb) => kb.ToString(Inv) + " KB";
        public static string Mb(double mb) => mb.ToString("0.00", Inv) + " MB";

        /// <summary>A size as CREATE DATABASE writes it (20MB, 1024KB, 1GB, 10%), in KB; a percentage stays as it is.</summary>
        public static string SizeText(string text, out long kb)
        {
            kb = 0;
            string t = text.Replace(" ", "").ToUpperInvariant();
            if (t == "UNLIMITED") return "Unlimited";
            if (t.EndsWith("%")) return t;
            long mult = 1024;
            foreach (var (unit, m) in new[] { ("KB", 1L), ("MB", 1024L), ("GB", 1024L * 1024), ("TB", 1024L * 1024 * 1024) })
                if (t.EndsWith(unit)) { mult = m; t = t.Substring(0, t.Length - unit.Length); break; }
            if (!decimal.TryParse(t, NumberStyles.Number, Inv, out var n)) throw TsqlException.Syntax(text);
            kb = (long)(n * mult);
            return Kb(kb);
        }
    }

    /// <summary>CREATE/ALTER/DROP DATABASE and what reports on databases.</summary>
    sealed class DatabaseAdministration : IServerExtension
    {
        Server server;

        public void Register(Server s)
        {
            server = s;
            s.StatementHandlers.Add(Statement);
            s.Builtins["sp_helpdb"] = HelpDb;
            s.Builtins["sp_spaceused"] = SpaceUsed;
            s.Builtins["sp_attach_db"] = AttachDb;
            s.Builtins["sp_detach_db"] = DetachDb;
            s.ConnectionSetup.Add(Functions);
            s.CatalogSetup.Add(Catalog);
            s.CatalogTypes["sysdatabases"] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                ["name"] = "nvarchar(128)", ["dbid"] = "smallint", ["sid"] = "varbinary(85)", ["mode"] = "smallint", ["status"] = "int", ["status2"] = "int",
                ["crdate"] = "datetime", ["reserved"] = "datetime", ["category"] = "int", ["cmptlevel"] = "tinyint", ["filename"] = "nvarchar(260)", ["version"] = "smallint",
            };
        }

        /// <summary>At start: master's sysdatabases view, the system databases SQL Server always has, and drive C.</summary>
        void Catalog(SqliteConnection master)
        {
            Server.Exec(master, @"DROP VIEW IF EXISTS sysdatabases; CREATE VIEW sysdatabases AS
                SELECT name || '' AS name, dbid + 0 AS dbid, X'01' AS sid, 0 AS mode, 0 AS status, 0 AS status2, created || '' AS crdate, created || '' AS reserved,
                       0 AS category, 80 AS cmptlevel, __windows_path(file) AS filename, 539 AS version FROM __databases");
            foreach (var (id, name) in new[] { (2, "tempdb"), (3, "model"), (4, "msdb") })
            {
                string file = Path.Combine(server.DataDir, name + ".mdf");
                using (var c = Admin.OpenFile(server, file)) { Server.PrepareDatabaseFile(c); if (name != "model") Server.Exec(c, "INSERT OR IGNORE INTO __users(name, login, roles) VALUES('guest', NULL, '')"); }
                Server.Exec(master, "INSERT OR IGNORE INTO __databases(dbid, name, file, collation, created) VALUES(@i, @n, @f, @c, @d)",
                    ("@i", (long)id), ("@n", name), ("@f", file), ("@c", server.DefaultCollation.Name), ("@d", DateTime.Now.ToString(Values.StorageDateFormat, CultureInfo.InvariantCulture)));
            }
            Server.Exec(master, "INSERT OR IGNORE INTO __users(name, login, roles) VALUES('guest', NULL, '')");
            Directory.CreateDirectory(Disks.DriveFolder("C"));
        }

        // ----- functions: DB_ID, DB_NAME, DATABASEPROPERTYEX, SERVERPROPERTY -----

        void Functions(SqliteConnection c, Session session)
        {
            c.CreateFunction("db_id", () => (object)server.FindDatabase(session?.Database)?.Id);
            c.CreateFunction("db_id", (string name) => (object)server.FindDatabase(name)?.Id);
            c.CreateFunction("db_name", () => session?.Database);
            c.CreateFunction("db_name", (long id) => server.Databases().FirstOrDefault(d => d.Id == id)?.Name);
            c.CreateFunction("databasepropertyex", (string db, string property) => DatabaseProperty(db, property));
            c.CreateFunction("serverproperty", (string property) => ServerProperty(property));
            c.CreateFunction("__windows_path", (string file) => file == null ? null : Disks.ToWindows(file));
        }

        object DatabaseProperty(string name, string property)
        {
            var db = server.FindDatabase(name);
            if (db == null || property == null) return null;
            var o = Admin.Options(server, db);
            switch (property.Trim().ToUpperInvariant())
            {
                case "COLLATION": return db.Collation;
                case "RECOVERY": return o.Get("RECOVERY", "FULL");
                case "USERACCESS": return o.Get("USERACCESS", "MULTI_USER");
                case "STATUS": return "ONLINE";
                case "UPDATEABILITY": return o.Get("READ_ONLY", "OFF") == "ON" ? "READ_ONLY" : "READ_WRITE";
                case "ISAUTOSHRINK": return o.Get("AUTO_SHRINK", "OFF") == "ON" ? 1L : 0L;
                case "ISAUTOCLOSE": return o.Get("AUTO_CLOSE", "OFF") == "ON" ? 1L : 0L;
                case "ISAUTOCREATESTATISTICS": return o.Get("AUTO_CREATE_STATISTICS", "ON") == "ON" ? 1L : 0L;
                case "ISAUTOUPDATESTATISTICS": return o.Get("AUTO_UPDATE_STATISTICS", "ON") == "ON" ? 1L : 0L;
                case "VERSION": return 539L;
                case "SQLSORTORDER": return 0L;
                case "LCID": return (long)(Collation.FromName(db.Collation)?.Lcid ?? 0);
                default: return null;
            }
        }

        object ServerProperty(string property)
        {
            switch (property?.Trim().ToUpperInvariant())
            {
                case "SERVERNAME": case "MACHINENAME": return Environment.MachineName;
                case "INSTANCENAME": return null;
                // Edition, engine edition, product level and license type are fixed values here,
                // whatever the host. SQL Server reports those of the running instance.
                case "EDITION": return "Developer Edition";
                case "ENGINEEDITION": return 3L;
                case "PRODUCTLEVEL": return "SP4";
                case "PRODUCTVERSION": return Server.ProductVersion;
                case "COLLATION": return server.DefaultCollation.Name;
                case "LCID": return (long)server.DefaultCollation.Lcid;
                case "ISINTEGRATEDSECURITYONLY": return 0L;
                case "ISCLUSTERED": return 0L;
                case "ISSINGLEUSER": return 0L;
                case "LICENSETYPE": return "DISABLED";
                default: return null;
            }
        }

        // ----- statements -----

        bool Statement(Executor ex, SimpleStmt st, Frame f)
        {
            if (st.Kind == "CREATE" && st[1].Is("DATABASE")) { Create(ex, st, f); return true; }
            if (st.Kind == "ALTER" && st[1].Is("DATABASE")) { Alter(ex, st, f); return true; }
            if (st.Kind == "DROP" && st[1].Is("DATABASE")) { Drop(ex, st); return true; }
            if (st.Kind == "DBCC" && st[1].Is("SHRINKFILE")) { ShrinkFile(ex, st, f); return true; }
            if (st.Kind == "DBCC" && st[1].Is("SHRINKDATABASE")) { ShrinkDatabase(ex, st, f); return true; }
            return false;
        }

        /// <summary>CREATE DATABASE name [ON [PRIMARY] (NAME=, FILENAME=, SIZE=, MAXSIZE=, FILEGROWTH=), ...] [LOG ON (...), ...] [COLLATE name]</summary>
        void Create(Executor ex, SimpleStmt st, Frame f)
        {
            if (ex.Session.InTransaction) throw new TsqlException(226, 16, "CREATE DATABASE statement not allowed within multi-statement transaction.");
            Admin.RequireSysAdmin(ex.Session, "CREATE DATABASE");
            string name = Admin.TokenText(ex, st, 2, f), collation = null;
            var files = new List<DbFile>();
            int i = 3;
            void Specs(bool log)
            {
                if (st[i].Is("PRIMARY")) i++;
                while (st[i].IsSym("("))
                {
                    int close = Rewriter.MatchParen(st.T, i, st.Count);
                    var file = new DbFile { Id = files.Count + 1, IsLog = log, FileGroup = log ? null : "PRIMARY" };
                    foreach (var (a, b) in Rewriter.SplitCommas(st.T, i + 1, close))
                    {
                        if (!st[a + 1].IsSym("=") || b - a < 3) throw TsqlException.Syntax(st[a].Value);
                        string value = b - a == 3 ? Admin.TokenText(ex, st, a + 2, f) : string.Concat(st.T.Skip(a + 2).Take(b - a - 2).Select(t => t.Value));
                        switch (st[a].Upper)
                        {
                            case "NAME": file.Name = value; break;
                            case "FILENAME": file.Path = value; break;
                            case "SIZE": Admin.SizeText(value, out file.SizeKb); break;
                            case "MAXSIZE": file.MaxSize = Admin.SizeText(value, out _); break;
                            case "FILEGROWTH": file.Growth = Admin.SizeText(value, out _); break;
                            default: throw TsqlException.Syntax(st[a].Value);
                        }
                    }
                    // Both NAME and FILENAME are demanded for every file specification, and only
                    // NAME, FILENAME, SIZE, MAXSIZE and FILEGROWTH are understood. Any other file
                    // option raises a syntax error rather than being applied.
                    if (file.Name == null || file.Path == null) throw new TsqlException(1803, 16, "A file specification needs NAME and FILENAME in this SQL Server stand-in.");
                    files.Add(file);
                    i = close + 1;
                    if (st[i].IsSym(",")) i++;
                }
            }
            if (st[i].Is("ON")) { i++; Specs(false); }
            if (st[i].Is("LOG") && st[i + 1].Is("ON")) { i += 2; Specs(true); }
            if (st[i].Is("COLLATE")) { collation = st[i + 1].Value; i += 2; }
            if (i < st.Count) throw TsqlException.NotSupported("CREATE DATABASE with " + st[i].Value);
            if (files.Count > 0 && files.All(x => x.IsLog)) throw TsqlException.Syntax("LOG");
            if (server.FindDatabase(name) != null) throw new TsqlException(1801, 16, $"Database '{name}' already exists.");

            string dataHost = files.Count > 0 ? files.First(x => !x.IsLog).HostPath : Path.Combine(server.DataDir, name + ".mdf");
            if (files.Count == 0) files = Admin.DefaultFiles(name, dataHost);
            if (!files.Any(x => x.IsLog))
                files.Add(new DbFile { Id = files.Count + 1, Name = name + "_log", IsLog = true, Path = Disks.ToWindows(Path.ChangeExtension(dataHost, null) + "_log.ldf") });
            foreach (var file in files)
            {
                string host = file.HostPath, dir = Path.GetDirectoryName(host);
                if (files.Count(x => x.Name.Equals(file.Name, StringComparison.OrdinalIgnoreCase)) > 1)
                    throw new TsqlException(1828, 16, $"The logical file name \"{file.Name}\" is already in use. Choose a different name.");
                if (!Directory.Exists(dir))
                    throw new TsqlException(5123, 16, $"CREATE FILE encountered operating system error 3(The system cannot find the path specified.) while attempting to open or create the physical file '{file.Path}'.");
                if (File.Exists(host))
                    throw new TsqlException(5170, 16, $"Cannot create file '{file.Path}' because it already exists.");
            }
            var db = server.CreateDatabase(name, collation, dataHost);
            foreach (var file in files.Where(x => x.IsLog)) File.WriteAllBytes(file.HostPath, new byte[0]);
            using var c = Admin.OpenFile(server, db.File);
            Admin.SaveFiles(c, files);
            Admin.SetOption(c, "COLLATION", db.Collation);
            foreach (var file in files)
                ex.Session.Reply.Info(1802, $"The CREATE DATABASE process is allocating {file.SizeKb / 1024.0:0.00} MB on disk '{file.Name}'.".Replace(',', '.'));
        }

        /// <summary>ALTER DATABASE name SET option [, option] [WITH ROLLBACK ...] | COLLATE name | MODIFY NAME = new</summary>
        void Alter(Executor ex, SimpleStmt st, Frame f)
        {
            Admin.RequireSysAdmin(ex.Session, "ALTER DATABASE");
            var db = server.FindDatabase(Admin.TokenText(ex, st, 2, f))
                ?? throw new TsqlException(5011, 14, $"User does not have permission to alter database '{Admin.TokenText(ex, st, 2, f)}', the database does not exist, or the database is not in a state that allows access checks.");
            using var c = Admin.OpenFile(server, db.File);
            if (st[3].Is("COLLATE"))
            {
                var coll = Collation.FromName(st[4].Value) ?? throw new TsqlException(448, 16, $"Invalid collation '{st[4].Value}'.");
                lock (server.CatalogLock)
                    using (var m = server.Open(server.MasterFile, null)) Server.Exec(m, "UPDATE __databases SET collation = @c WHERE dbid = @i", ("@c", coll.Name), ("@i", (long)db.Id));
                return;
            }
            if (!st[3].Is("SET")) throw TsqlException.NotSupported("ALTER DATABASE " + st[3].Value);
            int end = st.Count;
            // The WITH clause, such as WITH ROLLBACK IMMEDIATE, only marks where the option list
            // ends and is otherwise skipped. SQL Server uses it to roll back other sessions'
            // transactions before the change.
            for (int k = 4; k < st.Count; k++) if (st[k].Is("WITH")) { end = k; break; }
            foreach (var (a, b) in Rewriter.SplitCommas(st.T, 4, end))
            {
                string option = st[a].Upper;
                if (option == "SINGLE_USER" || option == "RESTRICTED_USER" || option == "MULTI_USER") { Admin.SetOption(c, "USERACCESS", option); continue; }
                if (option == "READ_ONLY" || option == "READ_WRITE") { Admin.SetOption(c, "READ_ONLY", option == "READ_ONLY" ? "ON" : "OFF"); continue; }
                // ONLINE and OFFLINE are accepted and ignored here, so the database stays usable
                // and DATABASEPROPERTYEX still reports Status ONLINE. SQL Server takes a database
                // set OFFLINE out of use.
                if (option == "ONLINE" || option == "OFFLINE") continue;
                if (b - a < 2) throw TsqlException.Syntax(st[a].Value);
                Admin.SetOption(c, option, string.Join(" ", st.T.Skip(a + 1).Take(b - a - 1).Select(t => t.Upper)));
            }
        }

        /// <summary>DROP DATABASE: as part 1, and the database's other files (the log) are deleted too.</summary>
        void Drop(Executor ex, SimpleStmt st)
        {
            if (ex.Session.InTransaction) throw new TsqlException(226, 16, "DROP DATABASE statement not allowed within multi-statement transaction.");
            foreach (var (a, _) in Rewriter.SplitCommas(st.T, 2, st.Count))
            {
                var db = server.FindDatabase(st[a].Value);
                var files = db == null || db.Id <= 4 ? new List<DbFile>() : Admin.Files(server, db);
                server.DropDatabase(st[a].Value, ex.Session);
                foreach (var file in files)
                {
                    if (File.Exists(file.HostPath)) File.Delete(file.HostPath);
                    ex.Session.Reply.Info(3738, $"Deleting database file '{file.Path}'.");
                }
            }
        }

        /// <summary>DBCC SHRINKFILE (name | id [, target | EMPTYFILE | TRUNCATEONLY | NOTRUNCATE]) in the current database: the log file is emptied, the data file vacuumed; EMPTYFILE needs another file of the same kind to move the contents to.</summary>
        void ShrinkFile(Executor ex, SimpleStmt st, Frame f)
        {
            if (!st[2].IsSym("(")) throw TsqlException.Syntax(st[2].Value);
            int close = Rewriter.MatchParen(st.T, 2, st.Count);
            var parts = Rewriter.SplitCommas(st.T, 3, close);
            string which = Admin.TokenText(ex, st, parts[0].From, f);
            var db = server.FindDatabase(ex.Session.Database);
            var files = Admin.Files(server, db);
            var file = files.FirstOrDefault(x => x.Name.Equals(which, StringComparison.OrdinalIgnoreCase) || x.Id.ToString() == which)
                ?? throw new TsqlException(8985, 16, $"Could not locate file '{which}' in sysfiles.");
            // A target size, TRUNCATEONLY and NOTRUNCATE have no effect here; EMPTYFILE is only
            // checked for a second file of the same kind. The log is cut to zero bytes and a data
            // file is vacuumed whole, whereas SQL Server shrinks toward the given target.
            if (parts.Count > 1 && st[parts[1].From].Is("EMPTYFILE") && !files.Any(x => x != file && x.IsLog == file.IsLog))
                throw new TsqlException(2555, 16, $"Cannot move all contents of file \"{file.Name}\" to other places to complete the emptyfile operation.");
            // The log file is truncated to an empty file, whatever its contents.
            if (file.IsLog) File.WriteAllBytes(file.HostPath, new byte[0]);
            else if (!ex.Session.InTransaction) using (var cmd = ex.Session.NewCommand("VACUUM")) cmd.ExecuteNonQuery();
            ShrinkResult(ex, f, db, new[] { file });
        }

        void ShrinkDatabase(Executor ex, SimpleStmt st, Frame f)
        {
            int close = Rewriter.MatchParen(st.T, 2, st.Count);
            var db = Admin.Database(server, Admin.TokenText(ex, st, 3, f));
            // Only the current database can be shrunk here. SQL Server accepts any database name
            // in DBCC SHRINKDATABASE.
            if (!db.Name.Equals(ex.Session.Database, StringComparison.OrdinalIgnoreCase)) throw TsqlException.NotSupported("DBCC SHRINKDATABASE of another database");
            var files = Admin.Files(server, db);
            foreach (var file in files.Where(x => x.IsLog)) File.WriteAllBytes(file.HostPath, new byte[0]);
            if (!ex.Session.InTransaction) using (var cmd = ex.Session.NewCommand("VACUUM")) cmd.ExecuteNonQuery();
            ShrinkResult(ex, f, db, files);
        }

        void ShrinkResult(Executor ex, Frame f, DatabaseEntry db, IEnumerable<DbFile> files)
        {
            var rows = files.Select(x =>
            {
                long pages = File.Exists(x.HostPath) ? (new FileInfo(x.HostPath).Length + 8191) / 8192 : 0;
                // MinimumSize is always 0, and UsedPages and EstimatedPages both repeat the
                // current size in 8 KB pages. SQL Server reports measured values for each of these
                // columns.
                return new object[] { (long)db.Id, (long)x.Id, pages, 0L, pages, pages };
            }).ToList();
            Admin.Send(ex, f.InProc, new[] { "DbId smallint", "FileId smallint", "CurrentSize int", "MinimumSize int", "UsedPages int", "EstimatedPages int" }, rows);
            ex.Session.Reply.Info(2528, "DBCC execution completed. If DBCC printed error messages, contact your system administrator.");
        }

        // ----- sp_helpdb, sp_spaceused -----

        object[] Summary(DatabaseEntry db)
        {
            using var c = Admin.OpenFile(server, db.File);
            var files = Admin.Files(c, db);
            var o = Admin.Options(c);
            // IsAutoCreateStatistics and IsAutoUpdateStatistics are always appended, even after
            // ALTER DATABASE sets those options OFF. SQL Server lists them in sp_helpdb's status
            // only while they are on.
            string status = $"Status=ONLINE, Updateability={(o.Get("READ_ONLY", "OFF") == "ON" ? "READ_ONLY" : "READ_WRITE")}, UserAccess={o.Get("USERACCESS", "MULTI_USER")}, " +
                $"Recovery={o.Get("RECOVERY", "FULL")}, Version=539, Collation={db.Collation}, SQLSortOrder=0" +
                (o.Get("AUTO_SHRINK", "OFF") == "ON" ? ", IsAutoShrink" : "") + (o.Get("AUTO_CLOSE", "OFF") == "ON" ? ", IsAutoClose" : "") +
                ", IsAutoCreateStatistics, IsAutoUpdateStatistics";
            var created = Values.ToDateTime(db.Created);
            // The owner column is always "sa". SQL Server shows the login that owns each database.
            return new object[] { db.Name, Admin.Mb(files.Sum(x => x.SizeKb) / 1024.0).PadLeft(13), "sa", (long)db.Id,
                created.ToString("MMM dd yyyy", CultureInfo.InvariantCulture), status, 80L };
        }

        static readonly string[] SummaryColumns = { "name nvarchar(128)", "db_size nvarchar(13)", "owner nvarchar(128)", "dbid smallint", "created nvarchar(11)", "status nvarchar(600)", "compatibility_level tinyint" };

        /// <summary>sp_helpdb [@dbname]: every database, or one database and its files.</summary>
        int HelpDb(Executor ex, List<ProcArg> args, Frame caller)
        {
            string name = Admin.Text(args, "@dbname", 0);
            if (string.IsNullOrEmpty(name))
            {
                Admin.Send(ex, true, SummaryColumns, server.Databases().OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase).Select(Summary).ToList());
                return 0;
            }
            var db = Admin.Database(server, name);
            Admin.Send(ex, true, SummaryColumns, new[] { Summary(db) });
            Admin.Send(ex, true, new[] { "name nchar(128)", "fileid smallint", "filename nchar(260)", "filegroup nvarchar(128)", "size nvarchar(18)", "maxsize nvarchar(18)", "growth nvarchar(18)", "usage varchar(9)" },
                Admin.Files(server, db).Select(x => new object[] { x.Name, (long)x.Id, x.Path, x.FileGroup, Admin.Kb(x.SizeKb), x.MaxSize == "Unlimited" ? "Unlimited" : x.MaxSize, x.Growth, x.IsLog ? "log only" : "data only" }).ToList());
            return 0;
        }

        /// <summary>sp_spaceused for the current database: its size and free space, then reserved, data, index and unused space.</summary>
        int SpaceUsed(Executor ex, List<ProcArg> args, Frame caller)
        {
            // Passing @objname is rejected here. SQL Server's sp_spaceused reports rows and space
            // for that one table.
            if (Admin.Text(args, "@objname", 0) != null) throw TsqlException.NotSupported("sp_spaceused for one object");
            var db = server.FindDatabase(ex.Session.Database);
            var files = Admin.Files(server, db);
            long Pragma(string p) => Convert.ToInt64(ex.Scalar("PRAGMA " + p, null));
            long pageSize = Pragma("page_size"), pages = Pragma("page_count"), free = Pragma("freelist_count");
            long indexBytes = 0;
            try { indexBytes = Convert.ToInt64(ex.Scalar("SELECT ifnull(sum(pgsize), 0) FROM dbstat WHERE name IN (SELECT name FROM sqlite_master WHERE type = 'index')", null) ?? 0L); }
            catch (SqliteException) { }
            long usedKb = (pages - free) * pageSize / 1024, indexKb = indexBytes / 1024;
            Admin.Send(ex, true, new[] { "database_name nvarchar(128)", "database_size varchar(18)", "unallocated space varchar(18)" },
                new[] { new object[] { db.Name, Admin.Mb(files.Sum(x => x.SizeKb) / 1024.0), Admin.Mb(Math.Max(0, files.Where(x => !x.IsLog).Sum(x => x.SizeKb) - usedKb) / 1024.0) } });
            Admin.Send(ex, true, new[] { "reserved varchar(18)", "data varchar(18)", "index_size varchar(18)", "unused varchar(18)" },
                new[] { new object[] { Admin.Kb(usedKb), Admin.Kb(usedKb - indexKb), Admin.Kb(indexKb), Admin.Kb(0) } });
            return 0;
        }

        // ----- sp_attach_db, sp_detach_db -----

        /// <summary>sp_attach_db @dbname, @filename1 [, ... @filename16]: the data file (the first) is registered as the database; the others are recorded as its files.</summary>
        int AttachDb(Executor ex, List<ProcArg> args, Frame caller)
        {
            Admin.RequireSysAdmin(ex.Session, "sp_attach_db");
            string name = Admin.Text(args, "@dbname", 0);
            var paths = Enumerable.Range(1, 16).Select(k => Admin.Text(args, "@filename" + k, k)).Where(p => !string.IsNullOrEmpty(p)).ToList();
            if (string.IsNullOrEmpty(name) || paths.Count == 0) throw new TsqlException(201, 16, "Procedure 'sp_attach_db' expects parameter '@filename1', which was not supplied.");
            if (server.FindDatabase(name) != null) throw new TsqlException(1801, 16, $"Database '{name}' already exists.");
            foreach (var p in paths)
                if (!File.Exists(Disks.ToHost(p)))
                    throw new TsqlException(5120, 16, $"Unable to open the physical file \"{p}\". Operating system error 2: \"2(The system cannot find the file specified.)\".");
            string dataHost = Path.GetFullPath(Disks.ToHost(paths[0]));
            var used = server.Databases().FirstOrDefault(d => Path.GetFullPath(d.File) == dataHost);
            if (used != null) throw new TsqlException(1834, 16, $"The file '{paths[0]}' cannot be overwritten.  It is being used by database '{used.Name}'.");
            string collation;
            try
            {
                using var c = Admin.OpenFile(server, dataHost);
                using (var check = c.CreateCommand()) { check.CommandText = "SELECT count(*) FROM sqlite_master"; check.ExecuteScalar(); }
                Server.PrepareDatabaseFile(c);
                var files = Admin.Files(c, new DatabaseEntry { Name = name, File = dataHost });
                for (int k = 0; k < paths.Count && k < files.Count; k++) files[k].Path = paths[k];
                Admin.SaveFiles(c, files);
                collation = Admin.Options(c).Get("COLLATION", null);
            }
            catch (SqliteException)
            {
                throw new TsqlException(5172, 16, $"The header for file '{paths[0]}' is not a valid database file header.");
            }
            Register(name, dataHost, collation);
            return 0;
        }

        public static void Register(string name, string file, string collation)
        {
            var server = Server.Instance;
            lock (server.CatalogLock)
            {
                using var m = server.Open(server.MasterFile, null);
                Server.Exec(m, "INSERT INTO __databases(dbid, name, file, collation, created) VALUES((SELECT max(max(dbid) + 1, 5) FROM __databases), @n, @f, @c, @d)",
                    ("@n", name), ("@f", file), ("@c", Collation.FromName(collation ?? "")?.Name ?? server.DefaultCollation.Name), ("@d", DateTime.Now.ToString(Values.StorageDateFormat, CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>sp_detach_db @dbname [, @skipchecks]: the database is forgotten; its files stay where they are.</summary>
        int DetachDb(Executor ex, List<ProcArg> args, Frame caller)
        {
            Admin.RequireSysAdmin(ex.Session, "sp_detach_db");
            var db = Admin.Database(server, Admin.Text(args, "@dbname", 0));
            if (db.Id <= 4) throw new TsqlException(7940, 16, $"System databases master, model, msdb, and tempdb cannot be detached.");
            lock (server.CatalogLock)
            {
                if (Admin.InUse(server, db)) throw new TsqlException(3703, 16, $"Cannot detach the database '{db.Name}' because it is currently in use.");
                using (var c = Admin.OpenFile(server, db.File))
                {
                    var files = Admin.Files(c, db);
                    Admin.SaveFiles(c, files);
                    Admin.SetOption(c, "COLLATION", db.Collation);
                }
                using var m = server.Open(server.MasterFile, null);
                Server.Exec(m, "DELETE FROM __databases WHERE dbid = @i", ("@i", (long)db.Id));
            }
            SqliteConnection.ClearAllPools();
            return 0;
        }
    }
}
