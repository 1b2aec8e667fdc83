// The stand-in for SQL Server: the server's own catalog (databases, logins), SQLite connections and the TCP listener.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    sealed class DatabaseEntry
    {
        public int Id;
        public string Name, File, Collation, Created;
    }

    sealed class LoginEntry
    {
        public string Name, PasswordHash, DefaultDatabase, Language;
        public bool SysAdmin;
    }

    /// <summary>A procedure the server itself provides (sp_executesql; parts for administration add more).</summary>
    delegate int BuiltinProcedure(Executor ex, List<ProcArg> args, Frame caller);

    /// <summary>Further files add to the server through this: each such class is found and registered at start.</summary>
    interface IServerExtension
    {
        void Register(Server server);
    }

    sealed class Server
    {
        public static Server Instance;
        public const string ProductVersion = "8.00.2039";
        public static readonly byte[] VersionBytes = { 8, 0, 0x07, 0xF7 }; // 8.0 build 2039
        public string VersionString => $"Microsoft SQL Server  2000 - {ProductVersion} (stand-in on SQLite {SQLitePCL.raw.sqlite3_libversion().utf8_to_string()})";

        public readonly string DataDir;
        public readonly int Port;
        public readonly string SaPassword;
        public readonly Collation DefaultCollation;
        public readonly object CatalogLock = new object();
        public readonly ConcurrentDictionary<int, Session> Sessions = new ConcurrentDictionary<int, Session>();
        int lastSpid = 50;

        // Hooks for further files (administration, schema catalogs).
        public readonly List<Func<Executor, SimpleStmt, Frame, bool>> StatementHandlers = new List<Func<Executor, SimpleStmt, Frame, bool>>();
        public readonly Dictionary<string, BuiltinProcedure> Builtins = new Dictionary<string, BuiltinProcedure>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, Func<Session, List<string>, string>> FunctionRewrites = new Dictionary<string, Func<Session, List<string>, string>>(StringComparer.OrdinalIgnoreCase);
        public readonly List<Action<SqliteConnection, Session>> ConnectionSetup = new List<Action<SqliteConnection, Session>>();
        public readonly Dictionary<string, Func<Session, Frame, object>> SystemVariables = new Dictionary<string, Func<Session, Frame, object>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Run on master at start, after its own tables: catalog views and the system databases.</summary>
        public readonly List<Action<SqliteConnection>> CatalogSetup = new List<Action<SqliteConnection>>();
        /// <summary>The SQL Server types of catalog views' columns (view, column, type name), which SQLite cannot keep for a view.</summary>
        public readonly Dictionary<string, Dictionary<string, string>> CatalogTypes = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Whether a session's login may use a database (at login and USE); every check must agree.</summary>
        public readonly List<Func<Session, DatabaseEntry, bool>> AccessChecks = new List<Func<Session, DatabaseEntry, bool>>();
        /// <summary>The SQL Server result types of functions further files provide (OBJECT_NAME, IDENT_SEED, ...), by name.</summary>
        public readonly Dictionary<string, string> FunctionTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Server(string dataDir, int port, string saPassword, string collation)
        {
            DataDir = Path.GetFullPath(dataDir);
            Port = port;
            SaPassword = saPassword ?? "";
            DefaultCollation = Collation.FromName(collation) ?? throw new ArgumentException("unknown collation " + collation);
            Instance = this;
            foreach (var type in typeof(Server).Assembly.GetTypes())
                if (typeof(IServerExtension).IsAssignableFrom(type) && !type.IsInterface && !type.IsAbstract)
                    ((IServerExtension)Activator.CreateInstance(type)).Register(this);
        }

        public int NextSpid() => Interlocked.Increment(ref lastSpid);

        public string MasterFile => Path.Combine(DataDir, "master.mdf");

        // ----- the catalog, kept in master -----

        public void InitCatalog()
        {
            Directory.CreateDirectory(DataDir);
            lock (CatalogLock)
            {
                using var c = Open(MasterFile, null);
                Exec(c, @"CREATE TABLE IF NOT EXISTS __databases(dbid INTEGER PRIMARY KEY, name TEXT NOT NULL UNIQUE COLLATE NOCASE, file TEXT NOT NULL, collation TEXT NOT NULL, created TEXT NOT NULL);
                          CREATE TABLE IF NOT EXISTS __logins(name TEXT PRIMARY KEY COLLATE NOCASE, password TEXT, default_db TEXT NOT NULL, language TEXT NOT NULL, sysadmin INTEGER NOT NULL, created TEXT NOT NULL);");
                PrepareDatabaseFile(c);
                Exec(c, "INSERT OR IGNORE INTO __databases(dbid, name, file, collation, created) VALUES(1, 'master', @f, @c, @d)",
                    ("@f", MasterFile), ("@c", DefaultCollation.Name), ("@d", Now()));
                Exec(c, "INSERT OR IGNORE INTO __logins(name, password, default_db, language, sysadmin, created) VALUES('sa', '', 'master', 'us_english', 1, @d)", ("@d", Now()));
                Exec(c, "UPDATE __logins SET password = @p WHERE name = 'sa'", ("@p", HashPassword(SaPassword)));
                foreach (var setup in CatalogSetup) setup(c);
            }
        }

        static string Now() => DateTime.Now.ToString(Values.StorageDateFormat, CultureInfo.InvariantCulture);

        public static string HashPassword(string password)
        {
            using var sha = SHA256.Create();
            return Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? "")));
        }

        public static void Exec(SqliteConnection c, string sql, params (string, object)[] args)
        {
            using var cmd = c.CreateCommand();
            cmd.CommandText = sql;
            foreach (var (n, v) in args) cmd.Parameters.AddWithValue(n, v ?? DBNull.Value);
            cmd.ExecuteNonQuery();
        }

        /// <summary>The tables every database file keeps for the server: procedure texts, identity counters, users.</summary>
        public static void PrepareDatabaseFile(SqliteConnection c)
        {
            Exec(c, @"CREATE TABLE IF NOT EXISTS __procedures(name TEXT PRIMARY KEY COLLATE NOCASE, definition TEXT NOT NULL, created TEXT NOT NULL);
                      CREATE TABLE IF NOT EXISTS __identity(tbl TEXT PRIMARY KEY COLLATE NOCASE, col TEXT NOT NULL, seed INTEGER NOT NULL, incr INTEGER NOT NULL, last INTEGER);
                      CREATE TABLE IF NOT EXISTS __users(name TEXT PRIMARY KEY COLLATE NOCASE, login TEXT COLLATE NOCASE, roles TEXT NOT NULL DEFAULT '');
                      INSERT OR IGNORE INTO __users(name, login, roles) VALUES('dbo', 'sa', 'db_owner');");
        }

        public List<DatabaseEntry> Databases()
        {
            lock (CatalogLock)
            {
                using var c = Open(MasterFile, null);
                using var cmd = c.CreateCommand();
                cmd.CommandText = "SELECT dbid, name, file, collation, created FROM __databases ORDER BY dbid";
                using var r = cmd.ExecuteReader();
                var list = new List<DatabaseEntry>();
                while (r.Read())
                    list.Add(new DatabaseEntry { Id = r.GetInt32(0), Name = r.GetString(1), File = r.GetString(2), Collation = r.GetString(3), Created = r.GetString(4) });
                return list;
            }
        }

        public DatabaseEntry FindDatabase(string name) =>
            Databases().FirstOrDefault(d => string.Equals(d.Name, name?.Trim(), StringComparison.OrdinalIgnoreCase));

        public LoginEntry FindLogin(string name)
        {
            lock (CatalogLock)
            {
                using var c = Open(MasterFile, null);
                using var cmd = c.CreateCommand();
                cmd.CommandText = "SELECT name, password, default_db, language, sysadmin FROM __logins WHERE name = @n";
                cmd.Parameters.AddWithValue("@n", name ?? "");
                using var r = cmd.ExecuteReader();
                if (!r.Read()) return null;
                return new LoginEntry { Name = r.GetString(0), PasswordHash = r.IsDBNull(1) ? "" : r.GetString(1), DefaultDatabase = r.GetString(2), Language = r.GetString(3), SysAdmin = r.GetInt64(4) != 0 };
            }
        }

        /// <summary>CREATE DATABASE in its plain form: a new SQLite file in the data folder (or the file given).</summary>
        public DatabaseEntry CreateDatabase(string name, string collationName, string file = null)
        {
            if (string.IsNullOrWhiteSpace(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                throw new TsqlException(102, 15, $"Incorrect syntax near '{name}'.");
            var collation = collationName == null ? DefaultCollation : Collation.FromName(collationName)
                ?? throw new TsqlException(448, 16, $"Invalid collation '{collationName}'.");
            file ??= Path.Combine(DataDir, name + ".mdf");
            lock (CatalogLock)
            {
                if (FindDatabase(name) != null)
                    throw new TsqlException(1801, 16, $"Database '{name}' already exists.");
                if (File.Exists(file))
                    throw new TsqlException(5170, 16, $"Cannot create file '{file}' because it already exists.");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                using (var db = Open(file, null)) PrepareDatabaseFile(db);
                using var c = Open(MasterFile, null);
                Exec(c, "INSERT INTO __databases(dbid, name, file, collation, created) VALUES((SELECT max(max(dbid) + 1, 5) FROM __databases), @n, @f, @c, @d)",
                    ("@n", name), ("@f", file), ("@c", collation.Name), ("@d", Now()));
                return FindDatabase(name);
            }
        }

        /// <summary>DROP DATABASE in its plain form: forgets the database and deletes its file.</summary>
        public void DropDatabase(string name, Session dropping)
        {
            lock (CatalogLock)
            {
                var db = FindDatabase(name) ?? throw new TsqlException(3701, 11, $"Cannot drop the database '{name}', because it does not exist or you do not have permission.");
                if (db.Id == 1) throw new TsqlException(3708, 16, $"Cannot drop the database '{db.Name}' because it is a system database.");
                if (Sessions.Values.Any(s => string.Equals(s.Database, db.Name, StringComparison.OrdinalIgnoreCase) || s.HasAttached(db.Name)))
                    throw new TsqlException(3702, 16, $"Cannot drop database \"{db.Name}\" because it is currently in use.");
                using (var c = Open(MasterFile, null)) Exec(c, "DELETE FROM __databases WHERE dbid = @i", ("@i", db.Id));
                SqliteConnection.ClearAllPools();
                File.Delete(db.File);
                foreach (var extra in new[] { "-journal", "-wal", "-shm" }) if (File.Exists(db.File + extra)) File.Delete(db.File + extra);
            }
        }

        // ----- SQLite connections -----

        /// <summary>Opens a database file with the collations and functions T-SQL needs.</summary>
        public SqliteConnection Open(string file, Session session)
        {
            var c = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false, DefaultTimeout = 30 }.ToString());
            c.Open();
            SqliteFunctions.Register(c);
            foreach (var setup in ConnectionSetup) setup(c, session);
            return c;
        }

        // ----- the listener -----

        public void Run()
        {
            // Only the loopback address is bound, so only clients on the same machine can connect.
            // SQL Server instead accepts connections on whatever addresses and port it is
            // configured for.
            var listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{Port}, data in {DataDir}");
            while (true)
            {
                var client = listener.AcceptTcpClient();
                client.NoDelay = true;
                var session = new Session(this, client);
                new Thread(session.Run) { IsBackground = true, Name = "session" }.Start();
            }
        }
    }

    /// <summary>T-SQL's comparison rules and CONVERT as SQLite collations and functions.</summary>
    static class SqliteFunctions
    {
        static readonly CompareInfo Invariant = CultureInfo.InvariantCulture.CompareInfo;

        public static void Register(SqliteConnection c)
        {
            // Case-insensitive, trailing spaces ignored: the comparison of a _CI_ collation.
            c.CreateCollation("TSQLCI", (a, b) => Invariant.Compare(a.TrimEnd(' '), b.TrimEnd(' '), CompareOptions.IgnoreCase));
            // Case-sensitive comparison here is ordinal on UTF-16 code units after trailing spaces
            // are trimmed, so 'B' sorts before 'a'. SQL Server's _CS_ Windows collations compare
            // linguistically and put 'a' before 'B'; only its binary collations order by code
            // point.
            c.CreateCollation("TSQLCS", (a, b) => string.CompareOrdinal(a.TrimEnd(' '), b.TrimEnd(' ')));
            // Datetime columns: text compared as dates, so that '2024.05.01 10:00' finds '2024-05-01 10:00:00.000'.
            c.CreateCollation("TSQLDATE", CompareDates);
            c.CreateFunction<object>("__convert", (object[] args) => Guard(() => Convert(args)), true);
        }

        static object Guard(Func<object> f)
        {
            try { return f(); }
            catch (TsqlException e) { throw new Exception($"TSQL{e.Number}:{e.Severity}:{e.Message}"); }
        }

        static int CompareDates(string a, string b)
        {
            if (Dates.IsStorageForm(a) && Dates.IsStorageForm(b)) return string.CompareOrdinal(a, b);
            bool okA = Dates.TryParse(a, out var da), okB = Dates.TryParse(b, out var db);
            if (okA && okB) return da.CompareTo(db);
            return string.CompareOrdinal(a, b);
        }

        /// <summary>__convert('type', value [, style]): CONVERT and CAST.</summary>
        static object Convert(object[] args)
        {
            var type = SqlType.Parse((string)args[0], 30) ?? throw new TsqlException(243, 16, $"Type {args[0]} is not a defined system type.");
            object v = args.Length > 1 ? args[1] : null;
            if (v == null) return null;
            int style = args.Length > 2 && args[2] != null ? (int)Values.ToInteger(args[2], 0, 1000, "int") : -1;
            if (type.IsString && v is string s && style >= 0 && Dates.TryParse(s, out var d))
                v = Dates.Format(d, style);
            else if (type.IsString && v is double dbl && style < 0)
                v = dbl.ToString(Math.Abs(dbl) >= 1e6 || (dbl != 0 && Math.Abs(dbl) < 1e-4) ? "0.#####e+000" : "0.######", CultureInfo.InvariantCulture);
            var result = type.Coerce(v);
            if ((type.Kind == SqlKind.Char || type.Kind == SqlKind.NChar) && result is string str && str.Length < type.Length)
                result = str.PadRight(type.Length);
            return Values.ToStorage(result);
        }
    }
}
