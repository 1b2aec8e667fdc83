// The stand-in for SQL Server: one client connection: PRELOGIN, LOGIN7, requests (batch, RPC, transactions, attention) and the replies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    sealed class Session
    {
        public readonly Server Server;
        readonly TcpClient client;
        public readonly TdsStream Tds;
        public readonly Reply Reply;
        public readonly Executor Executor;
        public readonly int Spid;

        public string Login, Host, App, Language = "us_english";
        public string Database, LoginDatabase;
        public Collation DatabaseCollation;
        public DateTime LoginTime, LastBatch;
        public string Command = "AWAITING COMMAND";

        public SqliteConnection Conn;
        SqliteTransaction tx;
        public int TranCount;
        long txDescriptor;
        static long txCounter;
        readonly HashSet<string> attached = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public bool NoCount, FmtOnly;
        public object LastIdentity;
        volatile bool killed;

        public Session(Server server, TcpClient client)
        {
            Server = server;
            this.client = client;
            Tds = new TdsStream(client.GetStream());
            Spid = server.NextSpid();
            Tds.Spid = Spid;
            Reply = new Reply(this);
            Executor = new Executor(this);
        }

        public void Run()
        {
            try
            {
                var msg = Tds.Read();
                if (msg == null) return;
                if (msg.Type == PacketType.PreLogin)
                {
                    // The client's own PRELOGIN options are never read: every client gets the same
                    // fixed answer, whereas SQL Server answers according to what the client asked
                    // for.
                    PreLogin();
                    msg = Tds.Read();
                    if (msg == null) return;
                }
                if (msg.Type != PacketType.Login7 || !DoLogin(msg)) return;
                Server.Sessions[Spid] = this;
                while (!killed)
                {
                    msg = Tds.Read();
                    if (msg == null) break;
                    LastBatch = DateTime.Now;
                    if (msg.ResetConnection) ResetSession(msg.ResetKeepTransaction);
                    Command = "RUNNING";
                    try
                    {
                        switch (msg.Type)
                        {
                            case PacketType.SqlBatch: HandleBatch(msg); break;
                            case PacketType.Rpc: HandleRpc(msg); break;
                            case PacketType.TransactionManager: HandleTransactionRequest(msg); break;
                            case PacketType.Attention: Reply.Done(Token.Done, DoneStatus.Attention, 0, 0); break;
                            default:
                                Reply.Error(new TsqlException(4014, 20, $"Packet type {msg.Type} is not supported by this SQL Server stand-in."));
                                Reply.Done(Token.Done, DoneStatus.Error, 0, 0);
                                break;
                        }
                    }
                    catch (AttentionException)
                    {
                        // The client gave up on the request (cancel or timeout): what was built is dropped and the attention acknowledged.
                        Reply.W.Clear();
                        Reply.Done(Token.Done, DoneStatus.Attention, 0, 0);
                    }
                    catch (Exception e) when (!(e is IOException || e is SocketException || e is ObjectDisposedException))
                    {
                        // A fault of the stand-in itself: the client gets it as an error and the session goes on.
                        Console.Error.WriteLine($"session {Spid}: {e}");
                        Reply.W.Clear();
                        Reply.Error(new TsqlException(50000, 16, "SQL Server stand-in internal error: " + e.Message));
                        Reply.Done(Token.Done, DoneStatus.Error, 0, 0);
                    }
                    finally { Command = "AWAITING COMMAND"; ReleaseAttached(); }
                    Reply.Flush();
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            catch (Exception e) { Console.Error.WriteLine($"session {Spid}: {e}"); }
            finally
            {
                Server.Sessions.TryRemove(Spid, out _);
                try { tx?.Rollback(); } catch (Exception) { }
                Conn?.Dispose();
                client.Close();
            }
        }

        /// <summary>KILL: ends this session (its connection is closed and its transaction rolled back).</summary>
        public void Kill()
        {
            killed = true;
            try { client.Client.Shutdown(SocketShutdown.Both); } catch (Exception) { }
            client.Close();
        }

        /// <summary>Called between statements: a client sends nothing during a request but an attention (cancel);
        /// a client that gave up (Mono's client closes the connection on a timeout) ends the session.</summary>
        public void CheckAttention()
        {
            if (client.Available == 0)
            {
                if (client.Client.Poll(0, SelectMode.SelectRead)) throw new IOException("the client closed the connection");
                return;
            }
            if (client.Available < 8) return;
            var msg = Tds.Read();
            if (msg == null || msg.Type == PacketType.Attention) throw new AttentionException();
        }

        // ----- login -----

        void PreLogin()
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, MARS (off), terminator; then the data.
            var w = new TdsWriter();
            int dataStart = 4 * 5 + 1;
            void Option(byte token, int offset, int length) { w.Byte(token); w.Byte((byte)(offset >> 8)); w.Byte((byte)offset); w.Byte((byte)(length >> 8)); w.Byte((byte)length); }
            Option(0, dataStart, 6);
            Option(1, dataStart + 6, 1);
            Option(2, dataStart + 7, 1);
            Option(4, dataStart + 8, 1);
            w.Byte(0xFF);
            w.Bytes(Server.VersionBytes); w.Byte(0); w.Byte(0);
            // ENCRYPTION is answered with 2, meaning encryption is not supported, so the login and
            // everything after it travel unencrypted. SQL Server can answer that it supports or
            // requires encryption.
            w.Byte(2);
            w.Byte(0);
            w.Byte(0);
            Tds.Send(PacketType.Reply, w.ToArray());
        }

        bool DoLogin(TdsMessage msg)
        {
            var p = msg.Payload;
            var r = new TdsReader(p);
            r.Int();
            uint tdsVersion = r.UInt();
            int packetSize = r.Int();
            r.Pos = 25;
            byte optionFlags2 = r.Byte();
            string Field(int at, bool password = false)
            {
                int off = BitConverter.ToUInt16(p, at), len = BitConverter.ToUInt16(p, at + 2);
                if (len == 0 || off + len * 2 > p.Length) return "";
                var bytes = new byte[len * 2];
                Buffer.BlockCopy(p, off, bytes, 0, bytes.Length);
                if (password)
                    for (int i = 0; i < bytes.Length; i++) { int b = bytes[i] ^ 0xA5; bytes[i] = (byte)(((b & 0x0F) << 4) | (b >> 4)); }
                return Encoding.Unicode.GetString(bytes);
            }
            Host = Field(36);
            Login = Field(40);
            string password = Field(44, true);
            App = Field(48);
            string database = Field(68);
            LoginTime = LastBatch = DateTime.Now;

            // Any LOGIN7 that asks for integrated (Windows) security is refused here. SQL Server
            // accepts Windows authentication when its authentication mode allows it.
            if ((optionFlags2 & 0x80) != 0)
                return LoginFailed(new TsqlException(18452, 14, "Login failed. The login is from an untrusted domain and cannot be used with Windows authentication."));
            var login = Server.FindLogin(Login);
            if (login == null || login.PasswordHash != Server.HashPassword(password))
                return LoginFailed(new TsqlException(18456, 14, $"Login failed for user '{Login}'."));
            Login = login.Name;
            string dbName = string.IsNullOrEmpty(database) ? login.DefaultDatabase : database;
            var db = Server.FindDatabase(dbName);
            if (db == null)
            {
                Reply.Error(new TsqlException(4060, 11, $"Cannot open database \"{dbName}\" requested by the login. The login failed."));
                return LoginFailed(new TsqlException(18456, 14, $"Login failed for user '{Login}'."));
            }
            if (!Server.AccessChecks.All(check => check(this, db)))
            {
                Reply.Error(new TsqlException(string.IsNullOrEmpty(database) ? 4064 : 4060, 11, string.IsNullOrEmpty(database)
                    ? "Cannot open user default database. Login failed." : $"Cannot open database \"{dbName}\" requested by the login. The login failed."));
                return LoginFailed(new TsqlException(18456, 14, $"Login failed for user '{Login}'."));
            }
            OpenDatabase(db);
            LoginDatabase = Database;

            Reply.W.EnvChange(1, Database, "master");
            Reply.Info(5701, $"Changed database context to '{Database}'.", 2);
            Reply.W.EnvChangeBytes(7, DatabaseCollation.ToBytes(), new byte[0]);
            // The session always stays on us_english and reads neither the login's stored language
            // nor the language named in LOGIN7. SQL Server switches to the requested language or
            // to the login's default one.
            Reply.W.EnvChange(2, Language, "");
            Reply.Info(5703, $"Changed language setting to {Language}.", 1);
            uint version = (tdsVersion >> 24) >= 0x72 && (tdsVersion >> 24) <= 0x74 ? tdsVersion : 0x74000004;
            Reply.W.Sized(Token.LoginAck, w =>
            {
                w.Byte(1);
                w.Byte((byte)(version >> 24)); w.Byte((byte)(version >> 16)); w.Byte((byte)(version >> 8)); w.Byte((byte)version);
                w.BVarChar("Microsoft SQL Server");
                w.Bytes(Server.VersionBytes);
            });
            int size = packetSize <= 0 ? 4096 : Math.Max(512, Math.Min(32767, packetSize));
            Reply.W.EnvChange(4, size.ToString(), "4096");
            Reply.Done(Token.Done, DoneStatus.Final, 0, 0);
            Reply.Flush();
            Tds.PacketSize = size;
            return true;
        }

        bool LoginFailed(TsqlException e)
        {
            Reply.Error(e);
            Reply.Done(Token.Done, DoneStatus.Error, 0, 0);
            Reply.Flush();
            return false;
        }

        void ResetSession(bool keepTransaction)
        {
            if (!keepTransaction && tx != null) { tx.Rollback(); tx.Dispose(); tx = null; TranCount = 0; }
            // A reset here clears only NOCOUNT, FMTONLY and the last identity, rolls back unless
            // told to keep the transaction, and returns to the login database. SQL Server's
            // connection reset also drops the session's temporary tables and restores every SET
            // option.
            NoCount = FmtOnly = false;
            LastIdentity = null;
            if (!string.Equals(Database, LoginDatabase, StringComparison.OrdinalIgnoreCase) && tx == null)
            {
                var db = Server.FindDatabase(LoginDatabase);
                if (db != null) OpenDatabase(db);
            }
        }

        // ----- databases -----

        void OpenDatabase(DatabaseEntry db)
        {
            Conn?.Dispose();
            attached.Clear();
            Conn = Server.Open(db.File, this);
            using (var check = Conn.CreateCommand())
            {
                check.CommandText = "SELECT count(*) FROM sqlite_master WHERE name = '__procedures'";
                if ((long)check.ExecuteScalar() == 0) Server.PrepareDatabaseFile(Conn);
            }
            Database = db.Name;
            DatabaseCollation = Collation.FromName(db.Collation) ?? Server.DefaultCollation;
            if (!db.Name.Equals("master", StringComparison.OrdinalIgnoreCase)) Attach("master", Server.MasterFile);
        }

        void Attach(string name, string file)
        {
            using var cmd = Conn.CreateCommand();
            cmd.CommandText = $"ATTACH DATABASE @f AS {Lexer.QuoteName(name)}";
            cmd.Parameters.AddWithValue("@f", file);
            cmd.ExecuteNonQuery();
            attached.Add(name);
        }

        public bool HasAttached(string name) => attached.Contains(name);

        /// <summary>After each request: databases reached by three-part names are let go (outside a transaction), as SQL Server holds them only while a statement runs.</summary>
        void ReleaseAttached()
        {
            if (tx != null || Conn == null) return;
            foreach (var name in attached.Where(a => !a.Equals("master", StringComparison.OrdinalIgnoreCase)).ToList())
            {
                try
                {
                    using var cmd = Conn.CreateCommand();
                    cmd.CommandText = $"DETACH DATABASE {Lexer.QuoteName(name)}";
                    cmd.ExecuteNonQuery();
                    attached.Remove(name);
                }
                catch (SqliteException) { }
            }
        }

        /// <summary>USE: the session moves to another database; the client is told by ENVCHANGE.</summary>
        public void UseDatabase(string name)
        {
            var db = Server.FindDatabase(name)
                ?? throw new TsqlException(911, 16, $"Could not locate entry in sysdatabases for database '{name}'. No entry found with that name. Make sure that the name is entered correctly.");
            if (db.Name.Equals(Database, StringComparison.OrdinalIgnoreCase)) { Reply.W.EnvChange(1, db.Name, Database); return; }
            // USE inside an open transaction is refused as not supported. SQL Server allows
            // changing the database context within a transaction.
            if (tx != null) throw TsqlException.NotSupported("Changing the database inside a transaction");
            if (!Server.AccessChecks.All(check => check(this, db)))
                throw new TsqlException(916, 14, $"The server principal \"{Login}\" is not able to access the database \"{db.Name}\" under the current security context.");
            string old = Database;
            var oldCollation = DatabaseCollation;
            OpenDatabase(db);
            Reply.W.EnvChange(1, Database, old);
            Reply.Info(5701, $"Changed database context to '{Database}'.", 1);
            if (!oldCollation.ToBytes().SequenceEqual(DatabaseCollation.ToBytes()))
                Reply.W.EnvChangeBytes(7, DatabaseCollation.ToBytes(), oldCollation.ToBytes());
        }

        /// <summary>The SQLite schema for a database named in a three-part name: null for the current one, otherwise it is attached.</summary>
        public string SchemaFor(string dbName)
        {
            if (string.IsNullOrEmpty(dbName) || dbName.Equals(Database, StringComparison.OrdinalIgnoreCase)) return null;
            if (attached.Contains(dbName)) return attached.First(a => a.Equals(dbName, StringComparison.OrdinalIgnoreCase));
            var db = Server.FindDatabase(dbName)
                ?? throw new TsqlException(911, 16, $"Could not locate entry in sysdatabases for database '{dbName}'. No entry found with that name. Make sure that the name is entered correctly.");
            // A database not yet attached cannot be reached by a three-part name while a
            // transaction is open. SQL Server allows cross-database references inside a
            // transaction.
            if (tx != null) throw TsqlException.NotSupported("Reaching a further database inside a transaction");
            Attach(db.Name, db.File);
            return db.Name;
        }

        // ----- commands and transactions -----

        public SqliteCommand NewCommand(string sql, IDictionary<string, object> binds = null)
        {
            var cmd = Conn.CreateCommand();
            cmd.Transaction = tx;
            cmd.CommandText = sql;
            if (binds != null)
                foreach (var kv in binds) cmd.Parameters.AddWithValue(kv.Key, kv.Value ?? DBNull.Value);
            return cmd;
        }

        public bool InTransaction => tx != null;

        public void BeginTransaction()
        {
            if (TranCount == 0)
            {
                tx = Conn.BeginTransaction(deferred: true); // locks are taken per database file on first use, so master (attached) is not locked by every transaction
                txDescriptor = ((long)Spid << 32) | (uint)System.Threading.Interlocked.Increment(ref txCounter);
                Reply.W.EnvChangeBytes(8, BitConverter.GetBytes(txDescriptor), new byte[0]);
            }
            TranCount++;
        }

        public void CommitTransaction(bool all = false)
        {
            if (TranCount == 0) throw new TsqlException(3902, 16, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            TranCount = all ? 0 : TranCount - 1;
            if (TranCount > 0) return;
            tx.Commit();
            tx.Dispose();
            tx = null;
            Reply.W.EnvChangeBytes(9, new byte[0], BitConverter.GetBytes(txDescriptor));
        }

        public void RollbackTransaction()
        {
            if (TranCount == 0) throw new TsqlException(3903, 16, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            tx.Rollback();
            tx.Dispose();
            tx = null;
            TranCount = 0;
            Reply.W.EnvChangeBytes(10, new byte[0], BitConverter.GetBytes(txDescriptor));
        }

        // ----- requests -----

        void HandleBatch(TdsMessage msg)
        {
            var r = new TdsReader(msg.Payload);
            r.AllHeaders();
            string text = r.Unicode((r.Length - r.Pos) / 2);
            bool failed = false;
            try { Executor.RunBatch(text); }
            catch (TsqlException e) { Reply.Error(e); failed = true; }
            catch (SqliteException e) { Reply.Error(SqliteErrors.Map(e, this)); failed = true; }
            Reply.Done(Token.Done, failed ? DoneStatus.Error : DoneStatus.Final, 0, 0);
        }

        static readonly Dictionary<int, string> ProcIds = new Dictionary<int, string>
        {
            [1] = "sp_cursor", [2] = "sp_cursoropen", [3] = "sp_cursorprepare", [4] = "sp_cursorexecute", [5] = "sp_cursorprepexec",
            [6] = "sp_cursorunprepare", [7] = "sp_cursorfetch", [8] = "sp_cursoroption", [9] = "sp_cursorclose",
            [10] = "sp_executesql", [11] = "sp_prepare", [12] = "sp_execute", [13] = "sp_prepexec", [14] = "sp_prepexecrpc", [15] = "sp_unprepare",
        };

        void HandleRpc(TdsMessage msg)
        {
            var r = new TdsReader(msg.Payload);
            r.AllHeaders();
            while (!r.AtEnd)
            {
                int nameLen = r.UShort();
                string name = nameLen == 0xFFFF ? (ProcIds.TryGetValue(r.UShort(), out var n) ? n : "sp_unknown") : r.Unicode(nameLen);
                r.UShort(); // option flags
                var args = new List<ProcArg>();
                bool more = false;
                while (!r.AtEnd)
                {
                    byte next = r.Peek();
                    if (next == 0x80 || next == 0xFF || next == 0xFE) { r.Byte(); more = !r.AtEnd; break; }
                    string pname = r.BVarChar();
                    byte status = r.Byte();
                    var wt = Wire.ReadTypeInfo(r);
                    object value = Wire.ReadValue(r, wt);
                    args.Add(new ProcArg { Name = pname, Value = value, Type = wt.Type, Output = (status & 1) != 0, UseDefault = (status & 2) != 0, Ordinal = args.Count });
                }
                ushort moreFlag = more ? DoneStatus.More : DoneStatus.Final;
                try
                {
                    int returnStatus = Executor.CallRpc(name, args);
                    Reply.ReturnStatus(returnStatus);
                    foreach (var a in args.Where(a => a.Output)) Reply.ReturnValue(a);
                    Reply.Done(Token.DoneProc, moreFlag, 0, 0);
                }
                catch (Exception e) when (e is TsqlException || e is SqliteException)
                {
                    Reply.Error(e as TsqlException ?? SqliteErrors.Map((SqliteException)e, this), name);
                    Reply.Done(Token.DoneProc, DoneStatus.Error, 0, 0);
                    return;
                }
            }
        }

        void HandleTransactionRequest(TdsMessage msg)
        {
            var r = new TdsReader(msg.Payload);
            r.AllHeaders();
            int request = r.UShort();
            try
            {
                switch (request)
                {
                    case 5: // begin
                        r.Byte();
                        r.BVarChar();
                        BeginTransaction();
                        break;
                    case 7: // commit
                    case 8: // rollback
                        {
                            r.BVarChar();
                            byte flags = r.AtEnd ? (byte)0 : r.Byte();
                            if (request == 7) CommitTransaction(all: true); else RollbackTransaction();
                            if ((flags & 1) != 0) BeginTransaction();
                            break;
                        }
                    default:
                        // Only begin (5), commit (7) and rollback (8) are handled; every other
                        // transaction manager request, such as a savepoint, is refused. SQL Server
                        // supports those other requests.
                        throw TsqlException.NotSupported($"Transaction manager request {request}");
                }
                Reply.Done(Token.Done, DoneStatus.Final, 0, 0);
            }
            catch (TsqlException e)
            {
                Reply.Error(e);
                Reply.Done(Token.Done, DoneStatus.Error, 0, 0);
            }
        }

        // ----- what the executor asks of the database -----

        /// <summary>Declared SQL Server types of a table's columns, by column name.</summary>
        public Dictionary<string, string> DeclaredColumns(string schema, string table)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using var cmd = NewCommand($"PRAGMA {(schema == null ? "" : Lexer.QuoteName(schema) + ".")}table_info({Lexer.QuoteName(table)})");
            using var r = cmd.ExecuteReader();
            while (r.Read()) result[r.GetString(1)] = r.IsDBNull(2) ? "" : r.GetString(2);
            return result;
        }

        /// <summary>Column names of a table, in order.</summary>
        public List<string> ColumnNames(string schema, string table)
        {
            var result = new List<string>();
            using var cmd = NewCommand($"PRAGMA {IdentitySchema(schema, table)}table_info({Lexer.QuoteName(table)})");
            using var r = cmd.ExecuteReader();
            while (r.Read()) result.Add(r.GetString(1));
            return result;
        }

        /// <summary>Where a table's identity counter is kept: its own database, or temp for #tables.</summary>
        static string IdentitySchema(string schema, string table) =>
            table.StartsWith("#") ? "temp." : schema == null ? "" : Lexer.QuoteName(schema) + ".";

        /// <summary>The table's identity column, or null.</summary>
        public string IdentityColumn(string schema, string table)
        {
            try
            {
                using var cmd = NewCommand($"SELECT col FROM {IdentitySchema(schema, table)}__identity WHERE tbl = @t", new Dictionary<string, object> { ["@t"] = table });
                return cmd.ExecuteScalar() as string;
            }
            catch (SqliteException) { return null; }
        }

        /// <summary>After an INSERT: @@IDENTITY becomes the table's last identity value, if it has an identity column.</summary>
        public void RefreshIdentity(string schema, string table)
        {
            try
            {
                using var cmd = NewCommand($"SELECT last FROM {IdentitySchema(schema, table)}__identity WHERE tbl = @t", new Dictionary<string, object> { ["@t"] = table });
                var v = cmd.ExecuteScalar();
                if (v != null && !(v is DBNull)) LastIdentity = v;
            }
            catch (SqliteException) { }
        }

        /// <summary>The SQL Server error for a duplicate key: 2601 for a unique index, 2627 for a PRIMARY KEY or UNIQUE constraint, with their names.</summary>
        public TsqlException DuplicateKeyError(string columns)
        {
            var cols = columns.Split(',').Select(c => c.Trim()).Where(c => c.Length > 0).ToList();
            string table = cols.Count > 0 && cols[0].Contains('.') ? cols[0].Substring(0, cols[0].IndexOf('.')) : "?";
            var colNames = new HashSet<string>(cols.Select(c => c.Substring(c.IndexOf('.') + 1)), StringComparer.OrdinalIgnoreCase);
            string indexName = null, origin = "pk";
            try
            {
                using var cmd = NewCommand($"SELECT name, [unique], origin FROM pragma_index_list({Lexer.QuoteString(table)})");
                using var r = cmd.ExecuteReader();
                var candidates = new List<(string, string)>();
                while (r.Read()) if (r.GetInt64(1) == 1) candidates.Add((r.GetString(0), r.GetString(2)));
                r.Close();
                foreach (var (name, org) in candidates)
                {
                    using var ic = NewCommand($"SELECT name FROM pragma_index_info({Lexer.QuoteString(name)})");
                    using var ir = ic.ExecuteReader();
                    var set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    while (ir.Read()) set.Add(ir.GetString(0));
                    if (set.SetEquals(colNames)) { indexName = name; origin = org; break; }
                }
            }
            catch (SqliteException) { }
            TsqlException e;
            if (origin == "c" && indexName != null)
                e = new TsqlException(2601, 14, $"Cannot insert duplicate key row in object 'dbo.{table}' with unique index '{indexName}'.");
            else
            {
                string kind = origin == "u" ? "UNIQUE KEY" : "PRIMARY KEY";
                string constraint = ConstraintName(table, origin == "u" ? "UNIQUE" : "PRIMARY\\s+KEY") ?? (origin == "u" ? "UQ__" : "PK__") + table;
                e = new TsqlException(2627, 14, $"Violation of {kind} constraint '{constraint}'. Cannot insert duplicate key in object 'dbo.{table}'.");
            }
            e.AbortsBatch = false;
            return e;
        }

        string ConstraintName(string table, string kindPattern)
        {
            using var cmd = NewCommand("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @t COLLATE NOCASE", new Dictionary<string, object> { ["@t"] = table });
            var sql = cmd.ExecuteScalar() as string;
            if (sql == null) return null;
            var m = Regex.Match(sql, "CONSTRAINT\\s+\"?([^\"\\s]+)\"?\\s+" + kindPattern, RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value : null;
        }
    }

    /// <summary>The reply being built for the current request.</summary>
    sealed class Reply
    {
        readonly Session s;
        public readonly TdsWriter W = new TdsWriter();
        public Reply(Session s) { this.s = s; }

        public void Flush()
        {
            if (W.Length == 0) return;
            s.Tds.Send(PacketType.Reply, W.ToArray());
            W.Clear();
        }

        public void Error(TsqlException e, string proc = "", int line = 1) =>
            W.Message(e.Severity > 10 ? Token.Error : Token.Info, e.Number, e.State, e.Severity, e.Message, Environment.MachineName, proc ?? "", line);

        public void Info(int number, string text, byte state = 1) =>
            W.Message(Token.Info, number, state, 0, text, Environment.MachineName, "", 1);

        public void Done(byte token, ushort status, ushort curCmd, long count) => W.Done(token, status, curCmd, count);

        /// <summary>A statement's DONE (or DONEINPROC inside a procedure), with its row count unless SET NOCOUNT ON.</summary>
        public void StatementDone(bool inProc, ushort curCmd, long? count, bool error = false)
        {
            ushort status = DoneStatus.More;
            if (count.HasValue && !s.NoCount) status |= DoneStatus.Count;
            if (error) status |= DoneStatus.Error;
            W.Done(inProc ? Token.DoneInProc : Token.Done, status, curCmd, count ?? 0);
        }

        public void ResultSet(List<ResultColumn> columns, List<object[]> rows, bool inProc)
        {
            var coll = s.DatabaseCollation;
            W.Byte(Token.ColMetadata);
            W.UShort(columns.Count);
            foreach (var c in columns)
            {
                W.Int(0);
                W.UShort(0x0009);
                Wire.WriteTypeInfo(W, c.Type, coll, c.Table ?? "t");
                W.BVarChar(c.Name);
            }
            foreach (var row in rows)
            {
                W.Byte(Token.Row);
                for (int i = 0; i < columns.Count; i++) Wire.WriteValue(W, columns[i].Type, coll, row[i]);
            }
            StatementDone(inProc, 0xC1, rows.Count);
        }

        public void ReturnStatus(int value) { W.Byte(Token.ReturnStatus); W.Int(value); }

        public void ReturnValue(ProcArg a)
        {
            var type = Wire.ForReturnValue(a.Type ?? SqlType.NVarCharDefault);
            W.Byte(Token.ReturnValue);
            W.UShort(a.Ordinal);
            W.BVarChar(a.Name);
            W.Byte(1);
            W.Int(0);
            W.UShort(0x0001);
            Wire.WriteTypeInfo(W, type, s.DatabaseCollation, null);
            Wire.WriteValue(W, type, s.DatabaseCollation, a.Value);
        }
    }

    sealed class AttentionException : Exception { }

    sealed class ResultColumn
    {
        public string Name;
        public SqlType Type;
        public string Table;
    }
}
