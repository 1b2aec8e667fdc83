// The stand-in for SQL Server: logins and database users (sp_addlogin, sp_password, sp_defaultdb, sp_helplogins, sp_grantdbaccess, sp_revokedbaccess, sp_helpuser, sp_addrolemember), the access check at login and USE, sysprocesses and KILL.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    sealed class UserEntry
    {
        public long Id;
        public string Name, Login;
        public List<string> Roles;
    }

    sealed class Security : IServerExtension
    {
        static readonly string[] FixedRoles = { "db_owner", "db_accessadmin", "db_securityadmin", "db_ddladmin", "db_backupoperator", "db_datareader", "db_datawriter", "db_denydatareader", "db_denydatawriter" };
        Server server;

        public void Register(Server s)
        {
            server = s;
            s.Builtins["sp_addlogin"] = AddLogin;
            s.Builtins["sp_password"] = Password;
            s.Builtins["sp_defaultdb"] = DefaultDb;
            s.Builtins["sp_helplogins"] = HelpLogins;
            s.Builtins["sp_grantdbaccess"] = GrantDbAccess;
            s.Builtins["sp_revokedbaccess"] = RevokeDbAccess;
            s.Builtins["sp_helpuser"] = HelpUser;
            s.Builtins["sp_addrolemember"] = AddRoleMember;
            s.AccessChecks.Add(CanUse);
            s.StatementHandlers.Add(Kill);
            s.ConnectionSetup.Add((c, session) => c.CreateFunction("__sysprocesses", () => Processes()));
            s.CatalogSetup.Add(master => Server.Exec(master, @"DROP VIEW IF EXISTS sysprocesses; CREATE VIEW sysprocesses AS SELECT " +
                string.Join(", ", ProcessColumns.Keys.Select(k => $"json_extract(value, '$.{k}') AS {k}")) + " FROM json_each(__sysprocesses())"));
            s.CatalogTypes["sysprocesses"] = ProcessColumns;
        }

        static readonly Dictionary<string, string> ProcessColumns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["spid"] = "smallint", ["kpid"] = "smallint", ["blocked"] = "smallint", ["waittime"] = "int", ["dbid"] = "smallint", ["uid"] = "smallint",
            ["cpu"] = "int", ["physical_io"] = "bigint", ["memusage"] = "int", ["login_time"] = "datetime", ["last_batch"] = "datetime", ["ecid"] = "smallint",
            ["open_tran"] = "smallint", ["status"] = "nchar(30)", ["hostname"] = "nchar(128)", ["program_name"] = "nchar(128)", ["hostprocess"] = "nchar(10)",
            ["cmd"] = "nchar(16)", ["net_library"] = "nchar(12)", ["loginame"] = "nchar(128)",
        };

        // ----- the users of a database, kept in its __users -----

        static List<UserEntry> Users(SqliteConnection c)
        {
            var list = new List<UserEntry>();
            using var cmd = c.CreateCommand();
            cmd.CommandText = "SELECT rowid, name, login, roles FROM __users ORDER BY rowid";
            using var r = cmd.ExecuteReader();
            while (r.Read())
            {
                string name = r.GetString(1);
                long id = name.Equals("dbo", StringComparison.OrdinalIgnoreCase) ? 1 : name.Equals("guest", StringComparison.OrdinalIgnoreCase) ? 2 : r.GetInt64(0) + 4;
                list.Add(new UserEntry { Id = id, Name = name, Login = r.IsDBNull(2) ? null : r.GetString(2),
                    Roles = r.GetString(3).Split(',', StringSplitOptions.RemoveEmptyEntries).ToList() });
            }
            return list;
        }

        List<UserEntry> Users(DatabaseEntry db)
        {
            using var c = server.Open(db.File, null);
            try { return Users(c); }
            catch (SqliteException) { return new List<UserEntry>(); } // a file without the server's tables has no users
        }

        /// <summary>Login or USE: sysadmin logins reach every database; others need a user there (theirs, or guest).</summary>
        bool CanUse(Session s, DatabaseEntry db)
        {
            var login = server.FindLogin(s.Login);
            if (login == null || login.SysAdmin) return true;
            var users = Users(db);
            return users.Any(u => u.Name.Equals("guest", StringComparison.OrdinalIgnoreCase) || (u.Login != null && u.Login.Equals(login.Name, StringComparison.OrdinalIgnoreCase)));
        }

        static TsqlException NotLogin(string name) => new TsqlException(15007, 16, $"'{name}' is not a valid login or you do not have permission.");

        // ----- logins -----

        int AddLogin(Executor ex, List<ProcArg> args, Frame caller)
        {
            Admin.RequireSysAdmin(ex.Session, "sp_addlogin");
            string name = Admin.Text(args, "@loginame", 0), password = Admin.Text(args, "@passwd", 1), defdb = Admin.Text(args, "@defdb", 2) ?? "master",
                language = Admin.Text(args, "@deflanguage", 3) ?? "us_english";
            if (string.IsNullOrWhiteSpace(name) || name.Contains('\\')) throw new TsqlException(15006, 16, $"'{name}' is not a valid name because it contains invalid characters.");
            password = Values.ToText(Admin.Arg(args, "@passwd", 1) ?? "");
            if (server.FindLogin(name) != null) throw new TsqlException(15025, 16, $"The login '{name}' already exists.");
            Admin.Database(server, defdb);
            lock (server.CatalogLock)
                using (var m = server.Open(server.MasterFile, null))
                    Server.Exec(m, "INSERT INTO __logins(name, password, default_db, language, sysadmin, created) VALUES(@n, @p, @d, @l, 0, @c)",
                        ("@n", name), ("@p", Server.HashPassword(password)), ("@d", server.FindDatabase(defdb).Name), ("@l", language), ("@c", DateTime.Now.ToString(Values.StorageDateFormat, CultureInfo.InvariantCulture)));
            ex.Session.Reply.Info(15298, "New login created.");
            return 0;
        }

        /// <summary>sp_password [@old], @new [, @loginame]: a login changes its own password knowing the old one; sysadmin changes any.</summary>
        int Password(Executor ex, List<ProcArg> args, Frame caller)
        {
            object old = Admin.Arg(args, "@old", 0), fresh = Admin.Arg(args, "@new", 1);
            string name = Admin.Text(args, "@loginame", 2) ?? ex.Session.Login;
            var login = server.FindLogin(name) ?? throw NotLogin(name);
            bool admin = Admin.IsSysAdmin(ex.Session);
            if (!admin && !login.Name.Equals(ex.Session.Login, StringComparison.OrdinalIgnoreCase)) throw NotLogin(name);
            if (!admin && login.PasswordHash != Server.HashPassword(old == null ? "" : Values.ToText(old)))
                throw new TsqlException(15211, 16, "Old (current) password incorrect for user. The password was not changed.");
            // Changing the sa password is refused here with a not-supported error, whereas SQL
            // Server lets a sysadmin change the sa password through sp_password.
            if (login.Name.Equals("sa", StringComparison.OrdinalIgnoreCase))
                throw TsqlException.NotSupported("Changing the sa password (it is the stand-in's --sa-password)");
            lock (server.CatalogLock)
                using (var m = server.Open(server.MasterFile, null))
                    Server.Exec(m, "UPDATE __logins SET password = @p WHERE name = @n", ("@p", Server.HashPassword(fresh == null ? "" : Values.ToText(fresh))), ("@n", login.Name));
            ex.Session.Reply.Info(15478, "Password changed.");
            return 0;
        }

        int DefaultDb(Executor ex, List<ProcArg> args, Frame caller)
        {
            string name = Admin.Text(args, "@loginame", 0), defdb = Admin.Text(args, "@defdb", 1);
            var login = server.FindLogin(name) ?? throw NotLogin(name);
            if (!Admin.IsSysAdmin(ex.Session) && !login.Name.Equals(ex.Session.Login, StringComparison.OrdinalIgnoreCase)) throw NotLogin(name);
            var db = Admin.Database(server, defdb);
            lock (server.CatalogLock)
                using (var m = server.Open(server.MasterFile, null))
                    Server.Exec(m, "UPDATE __logins SET default_db = @d WHERE name = @n", ("@d", db.Name), ("@n", login.Name));
            ex.Session.Reply.Info(15297, $"Default database changed.");
            return 0;
        }

        /// <summary>sp_helplogins [@LoginNamePattern]: the logins (LIKE the pattern), then their users and roles in every database.</summary>
        int HelpLogins(Executor ex, List<ProcArg> args, Frame caller)
        {
            string pattern = Admin.Text(args, "@LoginNamePattern", 0) ?? "%";
            var logins = new List<(string Name, string Db, string Language)>();
            lock (server.CatalogLock)
                using (var m = server.Open(server.MasterFile, null))
                using (var cmd = m.CreateCommand())
                {
                    cmd.CommandText = "SELECT name, default_db, language FROM __logins WHERE name LIKE @p ORDER BY name";
                    cmd.Parameters.AddWithValue("@p", pattern);
                    using var r = cmd.ExecuteReader();
                    while (r.Read()) logins.Add((r.GetString(0), r.GetString(1), r.GetString(2)));
                }
            var access = new List<object[]>();
            foreach (var db in server.Databases())
                foreach (var u in Users(db))
                {
                    string login = u.Name.Equals("dbo", StringComparison.OrdinalIgnoreCase) ? "sa" : u.Login;
                    var l = logins.FirstOrDefault(x => x.Name.Equals(login ?? "", StringComparison.OrdinalIgnoreCase));
                    if (l.Name == null) continue;
                    access.Add(new object[] { l.Name, db.Name, u.Name, "User" });
                    foreach (var role in u.Roles) access.Add(new object[] { l.Name, db.Name, role, "MemberOf" });
                }
            // The SID column is only the UTF-8 bytes of the login name, and ARemote is always no
            // in this stub; SQL Server reports the login's real security identifier and its
            // remote-user state.
            Admin.Send(ex, true, new[] { "LoginName nvarchar(128)", "SID varbinary(85)", "DefDBName nvarchar(128)", "DefLangName nvarchar(128)", "AUser char(5)", "ARemote char(7)" },
                logins.Select(l => new object[] { l.Name, System.Text.Encoding.UTF8.GetBytes(l.Name), l.Db, l.Language, access.Any(a => (string)a[0] == l.Name) ? "yes" : "no", "no" }).ToList());
            Admin.Send(ex, true, new[] { "LoginName nvarchar(128)", "DBName nvarchar(128)", "UserName nvarchar(128)", "UserOrAlias char(8)" },
                access.OrderBy(a => (string)a[0]).ThenBy(a => (string)a[1]).ToList());
            return 0;
        }

        // ----- users of the current database -----

        int GrantDbAccess(Executor ex, List<ProcArg> args, Frame caller)
        {
            // No role check is made, so any session can grant access here; SQL Server requires
            // membership in db_owner or db_accessadmin for sp_grantdbaccess.
            string name = Admin.Text(args, "@loginame", 0);
            var login = server.FindLogin(name) ?? throw NotLogin(name);
            string user = Admin.Text(args, "@name_in_db", 1) ?? login.Name;
            var users = Users(ex.Session.Conn);
            if (login.Name.Equals("sa", StringComparison.OrdinalIgnoreCase) || users.Any(u => u.Login != null && u.Login.Equals(login.Name, StringComparison.OrdinalIgnoreCase)))
                throw new TsqlException(15063, 16, "The login already has an account under a different user name.");
            if (users.Any(u => u.Name.Equals(user, StringComparison.OrdinalIgnoreCase)) || FixedRoles.Contains(user, StringComparer.OrdinalIgnoreCase) || user.Equals("public", StringComparison.OrdinalIgnoreCase))
                throw new TsqlException(15023, 16, $"User or role '{user}' already exists in the current database.");
            using (var cmd = ex.Session.NewCommand("INSERT INTO __users(name, login, roles) VALUES(@n, @l, '')", new Dictionary<string, object> { ["@n"] = user, ["@l"] = login.Name }))
                cmd.ExecuteNonQuery();
            ex.Session.Reply.Info(15341, $"Granted database access to '{login.Name}'.");
            return 0;
        }

        int RevokeDbAccess(Executor ex, List<ProcArg> args, Frame caller)
        {
            // As with sp_grantdbaccess in this stub, no role membership is needed to revoke
            // access, unlike SQL Server, which requires db_owner or db_accessadmin.
            string name = Admin.Text(args, "@name_in_db", 0);
            var user = Users(ex.Session.Conn).FirstOrDefault(u => u.Name.Equals(name ?? "", StringComparison.OrdinalIgnoreCase))
                ?? throw new TsqlException(15008, 16, $"User '{name}' does not exist in the current database.");
            if (user.Id == 1) throw new TsqlException(15150, 16, "Cannot drop the 'dbo' user.");
            using (var cmd = ex.Session.NewCommand("DELETE FROM __users WHERE name = @n", new Dictionary<string, object> { ["@n"] = user.Name }))
                cmd.ExecuteNonQuery();
            ex.Session.Reply.Info(15491, "User has been dropped from current database.");
            return 0;
        }

        int AddRoleMember(Executor ex, List<ProcArg> args, Frame caller)
        {
            string role = Admin.Text(args, "@rolename", 0), member = Admin.Text(args, "@membername", 1);
            // Only the fixed database roles are accepted, the member must be a user rather than a
            // role, and the caller's permission is not checked. SQL Server also accepts
            // user-defined roles and roles as members, and it checks that the caller may add
            // members to the role.
            string fixedRole = FixedRoles.FirstOrDefault(r => r.Equals(role ?? "", StringComparison.OrdinalIgnoreCase))
                ?? throw new TsqlException(15014, 16, $"The role '{role}' does not exist in the current database.");
            var user = Users(ex.Session.Conn).FirstOrDefault(u => u.Name.Equals(member ?? "", StringComparison.OrdinalIgnoreCase))
                ?? throw new TsqlException(15410, 11, $"User or role '{member}' does not exist in this database.");
            if (user.Id == 1) throw new TsqlException(15405, 11, "Cannot use the reserved user or role name 'dbo'.");
            if (!user.Roles.Contains(fixedRole, StringComparer.OrdinalIgnoreCase))
            {
                user.Roles.Add(fixedRole);
                using var cmd = ex.Session.NewCommand("UPDATE __users SET roles = @r WHERE name = @n", new Dictionary<string, object> { ["@r"] = string.Join(",", user.Roles), ["@n"] = user.Name });
                cmd.ExecuteNonQuery();
            }
            ex.Session.Reply.Info(15488, $"'{user.Name}' added to role '{fixedRole}'.");
            return 0;
        }

        /// <summary>sp_helpuser [@name_in_db]: a user (one row per role, public when none), every user, or a role's members; 15198 for any other name.</summary>
        int HelpUser(Executor ex, List<ProcArg> args, Frame caller)
        {
            string name = Admin.Text(args, "@name_in_db", 0);
            var users = Users(ex.Session.Conn);
            string role = name == null ? null : FixedRoles.Concat(new[] { "public" }).FirstOrDefault(r => r.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (role != null)
            {
                var members = users.Where(u => role == "public" || u.Roles.Contains(role, StringComparer.OrdinalIgnoreCase) || (role == "db_owner" && u.Id == 1)).ToList();
                long roleId = role == "public" ? 0 : 16384 + Array.IndexOf(FixedRoles, role);
                Admin.Send(ex, true, new[] { "Group_name nvarchar(128)", "Group_id smallint", "Users_in_group nvarchar(128)", "Userid smallint" },
                    members.Select(u => new object[] { role, roleId, u.Name, u.Id }).ToList());
                return 0;
            }
            var chosen = name == null ? users : users.Where(u => u.Name.Equals(name, StringComparison.OrdinalIgnoreCase)).ToList();
            if (name != null && chosen.Count == 0)
                throw new TsqlException(15198, 16, $"The name supplied ({name}) is not a user, role, or aliased login.");
            var rows = new List<object[]>();
            foreach (var u in chosen)
            {
                string loginName = u.Id == 1 ? "sa" : u.Login;
                var login = loginName == null ? null : server.FindLogin(loginName);
                var roles = u.Id == 1 ? new List<string> { "db_owner" } : u.Roles.Count > 0 ? u.Roles : new List<string> { "public" };
                foreach (var r in roles)
                    rows.Add(new object[] { u.Name, r, login?.Name, login?.DefaultDatabase, u.Id, login == null ? null : System.Text.Encoding.UTF8.GetBytes(login.Name) });
            }
            Admin.Send(ex, true, new[] { "UserName nvarchar(128)", "GroupName nvarchar(128)", "LoginName nvarchar(128)", "DefDBName nvarchar(128)", "UserID smallint", "SID varbinary(85)" }, rows);
            return 0;
        }

        // ----- sessions: sysprocesses and KILL -----

        string Processes()
        {
            // Many columns are fixed in this stub. Kpid, blocked, waittime, cpu, physical_io,
            // memusage and ecid are 0, uid is 1, net_library is TCP/IP and hostprocess is empty.
            // Status is only runnable or sleeping. SQL Server fills these from the actual process.
            var list = server.Sessions.Values.OrderBy(s => s.Spid).Select(s => new Dictionary<string, object>
            {
                ["spid"] = s.Spid, ["kpid"] = 0, ["blocked"] = 0, ["waittime"] = 0, ["dbid"] = server.FindDatabase(s.Database)?.Id ?? 0, ["uid"] = 1,
                ["cpu"] = 0, ["physical_io"] = 0, ["memusage"] = 0,
                ["login_time"] = s.LoginTime.ToString(Values.StorageDateFormat, CultureInfo.InvariantCulture),
                ["last_batch"] = s.LastBatch.ToString(Values.StorageDateFormat, CultureInfo.InvariantCulture),
                ["ecid"] = 0, ["open_tran"] = s.TranCount, ["status"] = s.Command == "RUNNING" ? "runnable" : "sleeping",
                ["hostname"] = s.Host, ["program_name"] = s.App, ["hostprocess"] = "", ["cmd"] = s.Command, ["net_library"] = "TCP/IP", ["loginame"] = s.Login,
            }).ToList();
            return JsonSerializer.Serialize(list);
        }

        bool Kill(Executor ex, SimpleStmt st, Frame f)
        {
            if (st.Kind != "KILL") return false;
            // Only sysadmin may use KILL here, while SQL Server also grants it to members of
            // processadmin.
            if (!Admin.IsSysAdmin(ex.Session)) throw new TsqlException(6102, 14, "User does not have permission to use the KILL statement.");
            var v = ex.Eval(st.T, 1, st.Count, f);
            int spid = (int)Values.ToInteger(v, int.MinValue, int.MaxValue, "int");
            if (spid == ex.Session.Spid) throw new TsqlException(6104, 16, "Cannot use KILL to kill your own process.");
            if (!server.Sessions.TryRemove(spid, out var target)) throw new TsqlException(6106, 16, $"Process ID {spid} is not an active process ID.");
            target.Kill();
            return true;
        }
    }
}
