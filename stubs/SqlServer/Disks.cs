// The stand-in for SQL Server: the server's disks (Windows paths such as C:\ChartSQL\x.mdf kept under <data>/drives/C/...), xp_fileexist, xp_dirtree, xp_availablemedia and the mkdir of xp_cmdshell.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    static class Disks
    {
        static readonly Regex Drive = new Regex(@"^([A-Za-z]):(?:[\\/](.*))?$", RegexOptions.Singleline);

        static string Root => Path.Combine(Server.Instance.DataDir, "drives");

        public static string DriveFolder(string letter) => Path.Combine(Root, letter.ToUpperInvariant());

        public static bool IsWindowsPath(string path) => path != null && Drive.IsMatch(path);

        /// <summary>Where a path the client sends lives here: X:\a\b is &lt;data&gt;/drives/X/a/b (names matched without regard to case, as Windows does); an absolute path here stays as it is; a relative one is taken in the data folder.</summary>
        public static string ToHost(string path)
        {
            path = (path ?? "").Trim();
            var m = Drive.Match(path);
            string root, rest;
            if (m.Success) { root = DriveFolder(m.Groups[1].Value); rest = m.Groups[2].Value; }
            else if (path.StartsWith("/")) { root = "/"; rest = path.Substring(1); }
            else { root = Server.Instance.DataDir; rest = path; }
            bool trailing = rest.EndsWith("\\") || rest.EndsWith("/");
            string current = root;
            foreach (var part in rest.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string next = Path.Combine(current, part);
                if (!Directory.Exists(next) && !File.Exists(next) && Directory.Exists(current))
                {
                    var match = Directory.EnumerateFileSystemEntries(current).FirstOrDefault(e => Path.GetFileName(e).Equals(part, StringComparison.OrdinalIgnoreCase));
                    if (match != null) next = match;
                }
                current = next;
            }
            return trailing ? current + Path.DirectorySeparatorChar : current;
        }

        /// <summary>The path the client knows for a file here: under the drives folder X:\..., elsewhere the path itself.</summary>
        public static string ToWindows(string host)
        {
            string full = Path.GetFullPath(host), root = Path.GetFullPath(Root) + Path.DirectorySeparatorChar;
            if (!full.StartsWith(root)) return full;
            string rest = full.Substring(root.Length);
            int slash = rest.IndexOf(Path.DirectorySeparatorChar);
            string letter = slash < 0 ? rest : rest.Substring(0, slash);
            return letter + ":\\" + (slash < 0 ? "" : rest.Substring(slash + 1).Replace(Path.DirectorySeparatorChar, '\\'));
        }
    }

    sealed class DiskProcedures : IServerExtension
    {
        public void Register(Server server)
        {
            server.Builtins["xp_fileexist"] = FileExist;
            server.Builtins["xp_dirtree"] = DirTree;
            server.Builtins["xp_availablemedia"] = AvailableMedia;
            server.Builtins["xp_cmdshell"] = CmdShell;
        }

        /// <summary>xp_fileexist @path [, @exists OUTPUT]: whether the file exists, whether it is a folder, whether its parent folder exists.</summary>
        static int FileExist(Executor ex, List<ProcArg> args, Frame caller)
        {
            Admin.RequireSysAdmin(ex.Session, "xp_fileexist");
            string path = Admin.Text(args, "@filename", 0) ?? "";
            string host = Disks.ToHost(path).TrimEnd(Path.DirectorySeparatorChar);
            bool file = File.Exists(host), dir = Directory.Exists(host);
            string parent = Path.GetDirectoryName(host);
            bool parentExists = parent != null && Directory.Exists(parent);
            var output = args.Count > 1 ? args[1] : null;
            if (output != null && output.Output) { output.Value = file ? 1L : 0L; return 0; }
            Admin.Send(ex, true, new[] { "File Exists tinyint", "File is a Directory tinyint", "Parent Directory Exists tinyint" },
                new[] { new object[] { file ? 1L : 0L, dir ? 1L : 0L, parentExists ? 1L : 0L } });
            return 0;
        }

        /// <summary>xp_dirtree @path [, @depth [, @file]]: the folders (and files) below a folder, depth first; depth 0 is every level.</summary>
        static int DirTree(Executor ex, List<ProcArg> args, Frame caller)
        {
            Admin.RequireSysAdmin(ex.Session, "xp_dirtree");
            string host = Disks.ToHost(Admin.Text(args, "@directory", 0) ?? "");
            int depth = Convert.ToInt32(Admin.Arg(args, "@depth", 1) ?? 0L);
            bool files = Convert.ToInt32(Admin.Arg(args, "@file", 2) ?? 0L) != 0;
            var rows = new List<object[]>();
            void Walk(string dir, int level)
            {
                if (!Directory.Exists(dir)) return;
                foreach (var e in Directory.EnumerateFileSystemEntries(dir).OrderBy(Path.GetFileName, StringComparer.OrdinalIgnoreCase))
                {
                    bool isDir = Directory.Exists(e);
                    if (!isDir && !files) continue;
                    rows.Add(files ? new object[] { Path.GetFileName(e), (long)level, isDir ? 0L : 1L } : new object[] { Path.GetFileName(e), (long)level });
                    if (isDir && (depth == 0 || level < depth)) Walk(e, level + 1);
                }
            }
            Walk(host, 1);
            Admin.Send(ex, true, files ? new[] { "subdirectory nvarchar(512)", "depth int", "file int" } : new[] { "subdirectory nvarchar(512)", "depth int" }, rows);
            return 0;
        }

        /// <summary>xp_availablemedia [@type]: the drives under the data folder's drives/, each a fixed disk (type 2) with the free space there.</summary>
        static int AvailableMedia(Executor ex, List<ProcArg> args, Frame caller)
        {
            Admin.RequireSysAdmin(ex.Session, "xp_availablemedia");
            int type = Convert.ToInt32(Admin.Arg(args, "@type", 0) ?? 0L);
            var rows = new List<object[]>();
            string root = Path.Combine(ex.Server.DataDir, "drives");
            // Unlike SQL Server, which lists the machine's real drives, this stub lists only the
            // one-letter folders under the data folder's drives folder. Each is reported as a
            // fixed disk, type 2. Its free space is that of the host volume holding the folder.
            if ((type == 0 || (type & 2) != 0) && Directory.Exists(root))
                foreach (var d in Directory.GetDirectories(root).Select(Path.GetFileName).Where(n => n.Length == 1 && char.IsLetter(n[0])).OrderBy(n => n))
                {
                    long free = new DriveInfo(Path.GetFullPath(Path.Combine(root, d))).AvailableFreeSpace;
                    rows.Add(new object[] { d.ToUpperInvariant() + ":\\", (long)unchecked((int)(free & 0xFFFFFFFF)), free >> 32, 2L });
                }
            Admin.Send(ex, true, new[] { "name nvarchar(128)", "low free int", "high free int", "media type smallint" }, rows);
            return 0;
        }

        static readonly Regex MkDir = new Regex(@"^\s*(?:mkdir|md)\s+(?:""([^""]*)""|(\S+))\s*$", RegexOptions.IgnoreCase);

        /// <summary>xp_cmdshell @command: only mkdir (md) "folder", which TeltaLia sends; its output comes back as rows.</summary>
        static int CmdShell(Executor ex, List<ProcArg> args, Frame caller)
        {
            Admin.RequireSysAdmin(ex.Session, "xp_cmdshell");
            string command = Admin.Text(args, "@command_string", 0) ?? "";
            var m = MkDir.Match(command);
            // Unlike SQL Server, whose xp_cmdshell hands any command to the Windows command shell,
            // this stub accepts only a single mkdir or md of one folder, quoted or unquoted, and
            // throws for any other command.
            if (!m.Success) throw TsqlException.NotSupported("xp_cmdshell with a command other than mkdir");
            string path = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
            string host = Disks.ToHost(path).TrimEnd(Path.DirectorySeparatorChar);
            bool noOutput = Admin.Text(args, "@no_output", 1)?.Equals("no_output", StringComparison.OrdinalIgnoreCase) == true;
            string output = null;
            int status = 0;
            // Like the Windows shell, an existing file or folder gives the message row and status
            // 1. Otherwise the folder is created along with any missing parents, and a single null
            // row comes back.
            if (Directory.Exists(host) || File.Exists(host)) { output = $"A subdirectory or file {path} already exists."; status = 1; }
            else Directory.CreateDirectory(host);
            if (!noOutput) Admin.Send(ex, true, new[] { "output nvarchar(255)" }, new[] { new object[] { output } });
            return status;
        }
    }
}
