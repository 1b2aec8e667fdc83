// The stand-in for SQL Server: BACKUP DATABASE / LOG to a backup file (sets appended, or INIT), RESTORE HEADERONLY, FILELISTONLY and DATABASE with FILE, MOVE and REPLACE.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>One backup set in a backup file: its header, its file list and (for a database backup) a copy of the database file.</summary>
    sealed class BackupSet
    {
        public string BackupName, BackupDescription, DatabaseName, ServerName, MachineName, UserName, Collation;
        public int BackupType, Position;
        public DateTime DatabaseCreationDate, BackupStartDate, BackupFinishDate;
        public long BackupSize;
        public List<BackupFileEntry> Files = new List<BackupFileEntry>();
    }

    sealed class BackupFileEntry
    {
        public string LogicalName, PhysicalName, Type, FileGroupName, MaxSizeText, Growth;
        public long Size;
    }

    /// <summary>The backup file: a line "SQL Server stand-in backup" and then the sets, each a header (JSON) and the data, both with their lengths.</summary>
    static class BackupFile
    {
        static readonly byte[] Magic = Encoding.ASCII.GetBytes("SQL Server stand-in backup\n");
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };

        public static List<(BackupSet Set, long DataAt, long DataLength)> Read(string path, string device)
        {
            if (!File.Exists(path)) throw new TsqlException(3201, 16, $"Cannot open backup device '{device}'. Device error or device off-line. See the SQL Server error log for more details.");
            using var fs = File.OpenRead(path);
            var r = new BinaryReader(fs);
            var list = new List<(BackupSet, long, long)>();
            try
            {
                // A backup file written by SQL Server itself does not begin with this line, so
                // this stub reports it as error 3241, whereas SQL Server reads its own backup
                // files.
                if (!r.ReadBytes(Magic.Length).SequenceEqual(Magic)) throw new InvalidDataException();
                while (fs.Position < fs.Length)
                {
                    int headerLength = r.ReadInt32();
                    var set = JsonSerializer.Deserialize<BackupSet>(r.ReadBytes(headerLength), Json);
                    long dataLength = r.ReadInt64();
                    list.Add((set, fs.Position, dataLength));
                    fs.Seek(dataLength, SeekOrigin.Current);
                }
            }
            catch (Exception e) when (e is InvalidDataException || e is EndOfStreamException || e is JsonException)
            {
                throw new TsqlException(3241, 16, $"The media family on device '{device}' is incorrectly formed. SQL Server cannot process this media family.");
            }
            return list;
        }

        public static byte[] Data(string path, long at, long length)
        {
            using var fs = File.OpenRead(path);
            fs.Seek(at, SeekOrigin.Begin);
            var data = new byte[length];
            fs.ReadExactly(data);
            return data;
        }

        /// <summary>Writes a set: a new file with INIT (or when there is none), otherwise appended after the sets already there.</summary>
        public static void Write(string path, BackupSet set, byte[] data, bool init)
        {
            bool append = !init && File.Exists(path) && new FileInfo(path).Length > 0;
            using var fs = new FileStream(path, append ? FileMode.Append : FileMode.Create, FileAccess.Write);
            var w = new BinaryWriter(fs);
            if (!append) w.Write(Magic);
            var header = JsonSerializer.SerializeToUtf8Bytes(set, Json);
            w.Write(header.Length);
            w.Write(header);
            w.Write((long)data.Length);
            w.Write(data);
        }
    }

    sealed class BackupAndRestore : IServerExtension
    {
        Server server;

        public void Register(Server s)
        {
            server = s;
            s.StatementHandlers.Add(Statement);
        }

        bool Statement(Executor ex, SimpleStmt st, Frame f)
        {
            if (st.Kind != "BACKUP" && st.Kind != "RESTORE") return false;
            string what = st.Kind + " " + st[1].Upper;
            try
            {
                if (ex.Session.InTransaction) throw new TsqlException(3021, 16, "Cannot perform a backup or restore operation within a transaction.");
                Admin.RequireSysAdmin(ex.Session, st.Kind);
                var c = Parse(ex, st, f);
                switch (what)
                {
                    case "BACKUP DATABASE": Backup(ex, c, false); break;
                    case "BACKUP LOG": Backup(ex, c, true); break;
                    case "RESTORE HEADERONLY": HeaderOnly(ex, c, f); break;
                    case "RESTORE FILELISTONLY": FileListOnly(ex, c, f); break;
                    case "RESTORE DATABASE": Restore(ex, c); break;
                    default: throw TsqlException.NotSupported(what);
                }
            }
            catch (TsqlException e) when (e.Number != 40000 && e.Number != 102)
            {
                // SQL Server follows the error with "... is terminating abnormally."
                ex.Session.Reply.Error(e, f.ProcName);
                throw new TsqlException(3013, 16, $"{what} is terminating abnormally.");
            }
            return true;
        }

        sealed class Command
        {
            public string Database, Device, DeviceText;
            public readonly Dictionary<string, string> Options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public readonly List<(string Logical, string Physical)> Moves = new List<(string, string)>();
        }

        /// <summary>Reads BACKUP|RESTORE kind [db] {TO|FROM} DISK = x [WITH a [= v], MOVE l TO p, ...].</summary>
        static Command Parse(Executor ex, SimpleStmt st, Frame f)
        {
            var c = new Command();
            int i = 2;
            if (st[1].IsAny("DATABASE", "LOG")) c.Database = Admin.TokenText(ex, st, i++, f);
            if (st[i].IsAny("TO", "FROM"))
            {
                // Only a single DISK device is accepted here; SQL Server also takes other device
                // kinds and can spread one backup over several devices, both of which this stub
                // refuses as not supported.
                if (!st[i + 1].Is("DISK") || !st[i + 2].IsSym("=")) throw TsqlException.NotSupported($"{st.Kind} to a device other than DISK");
                c.DeviceText = Admin.TokenText(ex, st, i + 3, f);
                c.Device = Disks.ToHost(c.DeviceText);
                i += 4;
                if (st[i].IsSym(",")) throw TsqlException.NotSupported($"{st.Kind} on more than one device");
            }
            if (st[i].Is("WITH"))
            {
                // Each WITH option is only stored by name, so any option the later steps never
                // read, such as STATS, is accepted and ignored here, while SQL Server prints
                // progress messages for STATS.
                foreach (var (a, b) in Rewriter.SplitCommas(st.T, i + 1, st.Count))
                {
                    if (st[a].Is("MOVE") && b - a == 4 && st[a + 2].Is("TO"))
                        c.Moves.Add((Admin.TokenText(ex, st, a + 1, f), Admin.TokenText(ex, st, a + 3, f)));
                    else if (b - a == 1) c.Options[st[a].Value] = "";
                    else if (b - a == 3 && st[a + 1].IsSym("=")) c.Options[st[a].Value] = Admin.TokenText(ex, st, a + 2, f);
                    else throw TsqlException.Syntax(st[a].Value);
                }
                i = st.Count;
            }
            if (i < st.Count) throw TsqlException.Syntax(st[i].Value);
            return c;
        }

        // ----- BACKUP -----

        void Backup(Executor ex, Command c, bool log)
        {
            var db = server.FindDatabase(c.Database) ?? throw new TsqlException(911, 16, $"Could not locate entry in sysdatabases for database '{c.Database}'. No entry found with that name. Make sure that the name is entered correctly.");
            var options = Admin.Options(server, db);
            if (log && (c.Options.ContainsKey("TRUNCATE_ONLY") || c.Options.ContainsKey("NO_LOG")))
                return; // SQLite keeps no log past a commit, so there is nothing to truncate
            if (c.Device == null) throw TsqlException.Syntax(c.Database);
            if (log && options.Get("RECOVERY", "FULL") == "SIMPLE")
                throw new TsqlException(4208, 16, "The statement BACKUP LOG is not allowed while the recovery model is SIMPLE. Use BACKUP DATABASE or change the recovery model using ALTER DATABASE.");
            if (!Directory.Exists(Path.GetDirectoryName(c.Device)))
                throw new TsqlException(3201, 16, $"Cannot open backup device '{c.DeviceText}'. Device error or device off-line. See the SQL Server error log for more details.");
            var watch = Stopwatch.StartNew();
            bool init = c.Options.ContainsKey("INIT") || c.Options.ContainsKey("FORMAT");
            var existing = !init && File.Exists(c.Device) && new FileInfo(c.Device).Length > 0 ? BackupFile.Read(c.Device, c.DeviceText) : new List<(BackupSet, long, long)>();
            var start = DateTime.Now;
            // A log backup holds no data here, unlike SQL Server, whose log backups carry the log
            // records that RESTORE LOG applies; RESTORE LOG itself falls to the not-supported case
            // in this stub.
            byte[] data = log ? new byte[0] : Snapshot(db);
            var files = Admin.Files(server, db);
            var set = new BackupSet
            {
                BackupName = c.Options.TryGetValue("NAME", out var n) ? n : null,
                BackupDescription = c.Options.TryGetValue("DESCRIPTION", out var d) ? d : null,
                BackupType = log ? 2 : 1,
                Position = existing.Count + 1,
                DatabaseName = db.Name,
                ServerName = Environment.MachineName,
                MachineName = Environment.MachineName,
                UserName = ex.Session.Login,
                Collation = db.Collation,
                DatabaseCreationDate = Values.ToDateTime(db.Created),
                BackupStartDate = start,
                BackupFinishDate = DateTime.Now,
                BackupSize = data.Length,
                Files = files.Select(x => new BackupFileEntry
                {
                    LogicalName = x.Name, PhysicalName = x.Path, Type = x.IsLog ? "L" : "D", FileGroupName = x.IsLog ? null : x.FileGroup ?? "PRIMARY",
                    Size = x.SizeKb * 1024, MaxSizeText = x.MaxSize, Growth = x.Growth,
                }).ToList(),
            };
            BackupFile.Write(c.Device, set, data, init);
            long pages = (data.Length + 8191) / 8192;
            var data1 = files.First(x => !x.IsLog);
            // Only the first data file is reported; SQL Server also prints a 4035 line for the log
            // file it backs up.
            if (!log) ex.Session.Reply.Info(4035, $"Processed {pages} pages for database '{db.Name}', file '{data1.Name}' on file {set.Position}.");
            double seconds = Math.Max(0.001, watch.Elapsed.TotalSeconds);
            ex.Session.Reply.Info(3014, $"BACKUP {(log ? "LOG" : "DATABASE")} successfully processed {pages} pages in {seconds.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture)} seconds ({(pages * 8192 / 1048576.0 / seconds).ToString("0.000", System.Globalization.CultureInfo.InvariantCulture)} MB/sec).");
        }

        /// <summary>A consistent copy of the database file, through SQLite's backup.</summary>
        byte[] Snapshot(DatabaseEntry db)
        {
            string temp = Path.Combine(server.DataDir, $"__backup_{Guid.NewGuid():N}.tmp");
            try
            {
                using (var source = Admin.OpenFile(server, db.File))
                using (var target = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = temp, Pooling = false }.ToString()))
                {
                    target.Open();
                    source.BackupDatabase(target);
                }
                return File.ReadAllBytes(temp);
            }
            finally { if (File.Exists(temp)) File.Delete(temp); }
        }

        // ----- RESTORE HEADERONLY, FILELISTONLY -----

        void HeaderOnly(Executor ex, Command c, Frame f)
        {
            var sets = BackupFile.Read(c.Device, c.DeviceText);
            Admin.Send(ex, f.InProc, new[]
            {
                "BackupName nvarchar(128)", "BackupDescription nvarchar(255)", "BackupType smallint", "ExpirationDate datetime", "Compressed tinyint", "Position smallint",
                "DeviceType tinyint", "UserName nvarchar(128)", "ServerName nvarchar(128)", "DatabaseName nvarchar(128)", "DatabaseVersion int", "DatabaseCreationDate datetime",
                "BackupSize numeric(20,0)", "BackupStartDate datetime", "BackupFinishDate datetime", "SortOrder smallint", "CodePage smallint", "UnicodeLocaleId int",
                "CompatibilityLevel tinyint", "SoftwareVersionMajor int", "SoftwareVersionMinor int", "SoftwareVersionBuild int", "MachineName nvarchar(128)", "Collation nvarchar(128)",
            }, sets.Select(x =>
            {
                var s = x.Set;
                var coll = Collation.FromName(s.Collation ?? "");
                return new object[] { s.BackupName, s.BackupDescription, (long)s.BackupType, null, 0L, (long)s.Position, 2L, s.UserName, s.ServerName, s.DatabaseName, 539L,
                    s.DatabaseCreationDate, (decimal)s.BackupSize, s.BackupStartDate, s.BackupFinishDate, 0L, (long)(coll?.Encoding.CodePage ?? 0), (long)(coll?.Lcid ?? 0),
                    80L, 8L, 0L, 2039L, s.MachineName, s.Collation };
            }).ToList());
        }

        static BackupSet PickSet(List<(BackupSet Set, long DataAt, long DataLength)> sets, Command c, out long at, out long length)
        {
            int file = c.Options.TryGetValue("FILE", out var v) ? int.Parse(v.Trim()) : 1;
            var found = sets.FirstOrDefault(x => x.Set.Position == file);
            if (found.Set == null) throw new TsqlException(4038, 16, $"Cannot find file ID {file} on device '{c.DeviceText}'.");
            at = found.DataAt;
            length = found.DataLength;
            return found.Set;
        }

        void FileListOnly(Executor ex, Command c, Frame f)
        {
            var set = PickSet(BackupFile.Read(c.Device, c.DeviceText), c, out _, out _);
            Admin.Send(ex, f.InProc, new[] { "LogicalName nvarchar(128)", "PhysicalName nvarchar(260)", "Type char(1)", "FileGroupName nvarchar(128)", "Size numeric(20,0)", "MaxSize numeric(20,0)" },
                set.Files.Select(x => new object[] { x.LogicalName, x.PhysicalName, x.Type, x.FileGroupName, (decimal)x.Size,
                    x.MaxSizeText == "Unlimited" || x.MaxSizeText == null ? 35184372080640m : (decimal)(Admin.SizeTextKb(x.MaxSizeText) * 1024) }).ToList());
        }

        // ----- RESTORE DATABASE -----

        void Restore(Executor ex, Command c)
        {
            var watch = Stopwatch.StartNew();
            var set = PickSet(BackupFile.Read(c.Device, c.DeviceText), c, out long at, out long length);
            if (set.BackupType != 1) throw TsqlException.NotSupported("RESTORE from a log backup");
            // Options such as NORECOVERY and STANDBY are ignored, so the database is registered
            // and usable at the end, whereas SQL Server leaves it restoring under NORECOVERY so
            // that further backups can be applied.
            bool replace = c.Options.ContainsKey("REPLACE");
            foreach (var (logical, _) in c.Moves)
                if (!set.Files.Any(x => x.LogicalName.Equals(logical, StringComparison.OrdinalIgnoreCase)))
                    throw new TsqlException(3234, 16, $"Logical file '{logical}' is not part of database '{set.DatabaseName}'. Use RESTORE FILELISTONLY to list the logical file names.");
            var files = set.Files.Select((x, k) => new DbFile
            {
                Id = k + 1, Name = x.LogicalName, IsLog = x.Type == "L", FileGroup = x.FileGroupName, SizeKb = x.Size / 1024, MaxSize = x.MaxSizeText ?? "Unlimited", Growth = x.Growth ?? "10%",
                Path = c.Moves.Where(m => m.Logical.Equals(x.LogicalName, StringComparison.OrdinalIgnoreCase)).Select(m => m.Physical).DefaultIfEmpty(x.PhysicalName).Last(),
            }).ToList();
            lock (server.CatalogLock)
            {
                var existing = server.FindDatabase(c.Database);
                if (existing != null)
                {
                    if (existing.Id <= 4) throw new TsqlException(3108, 16, "RESTORE DATABASE must be used in single user mode when trying to restore the master database.");
                    if (!replace && !existing.Name.Equals(set.DatabaseName, StringComparison.OrdinalIgnoreCase))
                        throw new TsqlException(3154, 16, $"The backup set holds a backup of a database other than the existing '{existing.Name}' database.");
                    if (Admin.InUse(server, existing)) throw new TsqlException(3101, 16, "Exclusive access could not be obtained because the database is in use.");
                }
                var oldFiles = existing == null ? new List<DbFile>() : Admin.Files(server, existing);
                foreach (var file in files)
                {
                    string host = Path.GetFullPath(file.HostPath);
                    var owner = server.Databases().FirstOrDefault(d => d != null && (existing == null || d.Id != existing.Id) &&
                        (d.Id <= 4 ? Path.GetFullPath(d.File) == host : Admin.Files(server, d).Any(x => Path.GetFullPath(x.HostPath) == host)));
                    if (owner != null) throw new TsqlException(1834, 16, $"The file '{file.Path}' cannot be overwritten.  It is being used by database '{owner.Name}'.");
                    if (!Directory.Exists(Path.GetDirectoryName(host)))
                        throw new TsqlException(5133, 16, $"Directory lookup for the file \"{file.Path}\" failed with the operating system error 3(The system cannot find the path specified.).");
                    if (existing == null && !replace && File.Exists(host))
                        throw new TsqlException(3142, 16, $"File \"{file.Name}\" cannot be restored over the existing \"{file.Path}\". Reissue the RESTORE statement using WITH REPLACE to overwrite pre-existing files, or WITH MOVE to identify an alternate location.");
                }
                SqliteConnection.ClearAllPools();
                var data1 = files.First(x => !x.IsLog);
                string dataHost = Path.GetFullPath(data1.HostPath);
                foreach (var old in oldFiles)
                    if (!files.Any(x => Path.GetFullPath(x.HostPath) == Path.GetFullPath(old.HostPath)) && File.Exists(old.HostPath)) File.Delete(old.HostPath);
                if (existing != null && Path.GetFullPath(existing.File) != dataHost && File.Exists(existing.File)) File.Delete(existing.File);
                foreach (var extra in new[] { "-journal", "-wal", "-shm" }) if (File.Exists(dataHost + extra)) File.Delete(dataHost + extra);
                File.WriteAllBytes(dataHost, BackupFile.Data(c.Device, at, length));
                foreach (var file in files.Where(x => x.IsLog)) File.WriteAllBytes(file.HostPath, new byte[0]);
                using (var db = Admin.OpenFile(server, dataHost))
                {
                    Server.PrepareDatabaseFile(db);
                    Admin.SaveFiles(db, files);
                    Admin.SetOption(db, "COLLATION", set.Collation);
                }
                if (existing != null)
                    using (var m = server.Open(server.MasterFile, null))
                        Server.Exec(m, "UPDATE __databases SET file = @f, collation = @c WHERE dbid = @i", ("@f", dataHost), ("@c", set.Collation ?? server.DefaultCollation.Name), ("@i", (long)existing.Id));
                else DatabaseAdministration.Register(c.Database, dataHost, set.Collation);
                long pages = (length + 8191) / 8192;
                ex.Session.Reply.Info(4035, $"Processed {pages} pages for database '{c.Database}', file '{data1.Name}' on file {set.Position}.");
                double seconds = Math.Max(0.001, watch.Elapsed.TotalSeconds);
                ex.Session.Reply.Info(3014, $"RESTORE DATABASE successfully processed {pages} pages in {seconds.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture)} seconds ({(pages * 8192 / 1048576.0 / seconds).ToString("0.000", System.Globalization.CultureInfo.InvariantCulture)} MB/sec).");
            }
        }
    }
}
