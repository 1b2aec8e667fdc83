// The stand-in for SQL Server: SQL Server errors (number, severity, state, text) and how SQLite's failures are reported as them.
using System;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>An error as SQL Server reports it. Severity above 10 is an error for the client.</summary>
    class TsqlException : Exception
    {
        public readonly int Number;
        public readonly byte Severity;
        public readonly byte State;
        /// <summary>Set when the error ends the whole batch rather than the statement.</summary>
        public bool AbortsBatch = true;

        public TsqlException(int number, int severity, string message, int state = 1) : base(message)
        {
            Number = number; Severity = (byte)severity; State = (byte)state;
        }

        public static TsqlException Syntax(string near) =>
            new TsqlException(102, 15, $"Incorrect syntax near '{near}'.");

        public static TsqlException NotSupported(string what) =>
            new TsqlException(40000, 16, $"{what} is not supported by this SQL Server stand-in.");
    }

    static class SqliteErrors
    {
        /// <summary>Turns a SQLite failure into the SQL Server error the same mistake gives there.</summary>
        public static TsqlException Map(SqliteException e, Session session)
        {
            var mapped = MapMessage(e, session);
            // Constraint violations end the statement only; the batch goes on, as in SQL Server.
            if (mapped.Number == 515 || mapped.Number == 547 || mapped.Number == 2601 || mapped.Number == 2627) mapped.AbortsBatch = false;
            return mapped;
        }

        static TsqlException MapMessage(SqliteException e, Session session)
        {
            string msg = e.Message;
            Match m = Regex.Match(msg, @"^SQLite Error \d+: '(.*)'\.$", RegexOptions.Singleline);
            if (m.Success) msg = m.Groups[1].Value;
            if (e.InnerException is TsqlException inner) return inner;
            if ((m = Regex.Match(msg, @"TSQL(\d+):(\d+):(.*)$", RegexOptions.Singleline)).Success)
                return new TsqlException(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), m.Groups[3].Value);
            if ((m = Regex.Match(msg, @"no such table: (?:\w+\.)?(.+)$")).Success)
                return new TsqlException(208, 16, $"Invalid object name '{m.Groups[1].Value}'.");
            if ((m = Regex.Match(msg, @"no such column: (.+)$")).Success)
                return new TsqlException(207, 16, $"Invalid column name '{m.Groups[1].Value}'.");
            if ((m = Regex.Match(msg, @"(?:table|index|view|trigger) (.+) already exists")).Success)
                return new TsqlException(2714, 16, $"There is already an object named '{m.Groups[1].Value.Trim('"')}' in the database.");
            if ((m = Regex.Match(msg, @"no such function: (.+)$")).Success)
                return new TsqlException(195, 15, $"'{m.Groups[1].Value}' is not a recognized built-in function name.");
            if ((m = Regex.Match(msg, @"near ""(.*?)"": syntax error")).Success)
                return TsqlException.Syntax(m.Groups[1].Value);
            if ((m = Regex.Match(msg, @"NOT NULL constraint failed: (\w+)\.(\w+)")).Success)
                return new TsqlException(515, 16, $"Cannot insert the value NULL into column '{m.Groups[2].Value}', table '{session?.Database}.dbo.{m.Groups[1].Value}'; column does not allow nulls. INSERT fails.", 2);
            if ((m = Regex.Match(msg, @"UNIQUE constraint failed: ([\w.,\s]+)")).Success)
                return session != null ? session.DuplicateKeyError(m.Groups[1].Value) : new TsqlException(2627, 14, msg);
            if (msg.Contains("FOREIGN KEY constraint failed"))
                return new TsqlException(547, 16, "The statement conflicted with a FOREIGN KEY constraint.");
            // SQL Server raises 1205 only for the process it picks as a deadlock victim, and 1222
            // only when a LOCK_TIMEOUT has been set. Here any SQLite lock failure becomes 1205
            // inside a transaction and 1222 outside one.
            if (msg.Contains("database is locked") || msg.Contains("database table is locked"))
                return session != null && session.InTransaction
                    ? new TsqlException(1205, 13, $"Transaction (Process ID {session.Spid}) was deadlocked on lock resources with another process and has been chosen as the deadlock victim. Rerun the transaction.")
                    : new TsqlException(1222, 16, "Lock request time out period exceeded.");
            // A SQLite message that matches none of the patterns above reaches the client as error
            // 50000 with SQLite's own wording, which SQL Server itself would not send.
            return new TsqlException(50000, 16, msg);
        }
    }
}
