// The stand-in for SQL Server: SQL Server types and collations, value conversions, and how each type travels in TDS.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    enum SqlKind
    {
        Bit, TinyInt, SmallInt, Int, BigInt, Decimal, Money, SmallMoney, Float, Real,
        Char, VarChar, NChar, NVarChar, Text, NText,
        DateTime, SmallDateTime, Date, Time, DateTime2,
        Binary, VarBinary, Image, UniqueIdentifier
    }

    /// <summary>A SQL Server type as declared (varchar(50), decimal(19,2), ...). Length is in characters or bytes, -1 for max.</summary>
    sealed class SqlType
    {
        public SqlKind Kind;
        public int Length;
        public byte Precision = 18, Scale;
        public Collation Collation;

        public SqlType(SqlKind kind, int length = 0, byte precision = 18, byte scale = 0)
        {
            Kind = kind; Length = length; Precision = precision; Scale = scale;
        }

        public static readonly SqlType Int = new SqlType(SqlKind.Int);
        public static readonly SqlType BigInt = new SqlType(SqlKind.BigInt);
        public static readonly SqlType Float = new SqlType(SqlKind.Float);
        public static readonly SqlType NVarCharDefault = new SqlType(SqlKind.NVarChar, 4000);

        public bool IsString => Kind >= SqlKind.Char && Kind <= SqlKind.NText;
        public bool IsUnicode => Kind == SqlKind.NChar || Kind == SqlKind.NVarChar || Kind == SqlKind.NText;
        public bool IsBinary => Kind == SqlKind.Binary || Kind == SqlKind.VarBinary || Kind == SqlKind.Image;
        public bool IsDate => Kind >= SqlKind.DateTime && Kind <= SqlKind.DateTime2;
        public bool IsInteger => Kind >= SqlKind.TinyInt && Kind <= SqlKind.BigInt;
        public bool IsMax => Length == -1;

        static readonly Regex TypePattern = new Regex(@"^\s*\[?([A-Za-z_ ]+?)\]?\s*(?:\(\s*(max|\d+)\s*(?:,\s*(\d+)\s*)?\))?\s*$", RegexOptions.IgnoreCase);

        /// <summary>Reads a declared type name; null when it is not one the stand-in knows. defaultLength is the length of char types written without one.</summary>
        public static SqlType Parse(string text, int defaultLength = 1)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            var m = TypePattern.Match(text);
            if (!m.Success) return null;
            string name = Regex.Replace(m.Groups[1].Value.Trim().ToLowerInvariant(), @"\s+", " ");
            bool hasLen = m.Groups[2].Success;
            int len = !hasLen ? defaultLength : m.Groups[2].Value.Equals("max", StringComparison.OrdinalIgnoreCase) ? -1 : int.Parse(m.Groups[2].Value);
            int arg2 = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0;
            switch (name)
            {
                case "bit": return new SqlType(SqlKind.Bit);
                case "tinyint": return new SqlType(SqlKind.TinyInt);
                case "smallint": return new SqlType(SqlKind.SmallInt);
                case "int": case "integer": return new SqlType(SqlKind.Int);
                case "bigint": return new SqlType(SqlKind.BigInt);
                case "decimal": case "numeric": case "dec":
                    // Precision outside 1 to 38 is clamped here, and a scale larger than the
                    // precision is taken as given. SQL Server rejects both kinds of declaration
                    // with an error.
                    return new SqlType(SqlKind.Decimal, 0, (byte)(hasLen ? Math.Max(1, Math.Min(38, len)) : 18), (byte)arg2);
                case "money": return new SqlType(SqlKind.Money, 0, 19, 4);
                case "smallmoney": return new SqlType(SqlKind.SmallMoney, 0, 10, 4);
                case "float": case "double precision": return hasLen && len > 0 && len <= 24 ? new SqlType(SqlKind.Real) : new SqlType(SqlKind.Float);
                case "real": return new SqlType(SqlKind.Real);
                case "char": case "character": return new SqlType(SqlKind.Char, len);
                case "varchar": case "char varying": case "character varying": return new SqlType(SqlKind.VarChar, len);
                case "nchar": case "national char": case "national character": return new SqlType(SqlKind.NChar, len);
                case "nvarchar": case "national char varying": case "national character varying": return new SqlType(SqlKind.NVarChar, len);
                case "sysname": return new SqlType(SqlKind.NVarChar, 128);
                case "text": return new SqlType(SqlKind.Text, -1);
                // In this stub xml is read as ntext. SQL Server keeps xml as a type of its own.
                case "ntext": case "xml": return new SqlType(SqlKind.NText, -1);
                case "datetime": return new SqlType(SqlKind.DateTime);
                case "smalldatetime": return new SqlType(SqlKind.SmallDateTime);
                case "date": return new SqlType(SqlKind.Date);
                case "time": return new SqlType(SqlKind.Time);
                case "datetime2": return new SqlType(SqlKind.DateTime2);
                case "binary": return new SqlType(SqlKind.Binary, len);
                case "varbinary": case "binary varying": return new SqlType(SqlKind.VarBinary, len);
                case "image": return new SqlType(SqlKind.Image, -1);
                case "timestamp": case "rowversion": return new SqlType(SqlKind.Binary, 8);
                case "uniqueidentifier": return new SqlType(SqlKind.UniqueIdentifier);
                default: return null;
            }
        }

        public override string ToString()
        {
            string n = Kind.ToString().ToLowerInvariant();
            switch (Kind)
            {
                case SqlKind.Decimal: return $"decimal({Precision},{Scale})";
                case SqlKind.Char: case SqlKind.VarChar: case SqlKind.NChar: case SqlKind.NVarChar:
                case SqlKind.Binary: case SqlKind.VarBinary:
                    return n + "(" + (IsMax ? "max" : Length.ToString()) + ")";
                default: return n;
            }
        }

        /// <summary>Brings any value (from SQLite, a client parameter or a variable) to this type's CLR form: bool, long, decimal, double, string, DateTime, byte[]; null stays null.</summary>
        public object Coerce(object v)
        {
            if (v == null || v is DBNull) return null;
            switch (Kind)
            {
                case SqlKind.Bit: return Values.ToBool(v);
                case SqlKind.TinyInt: return Values.ToInteger(v, 0, 255, "tinyint");
                case SqlKind.SmallInt: return Values.ToInteger(v, short.MinValue, short.MaxValue, "smallint");
                case SqlKind.Int: return Values.ToInteger(v, int.MinValue, int.MaxValue, "int");
                case SqlKind.BigInt: return Values.ToInteger(v, long.MinValue, long.MaxValue, "bigint");
                // Only the scale is applied, rounding half away from zero, so 2.345 becomes 2.35
                // in decimal(5,2). A value with more integer digits than the precision allows is
                // kept here, where SQL Server raises arithmetic overflow error 8115. Money and
                // smallmoney values are not checked against their ranges either.
                case SqlKind.Decimal: return Values.Round(Values.ToDecimal(v), Scale);
                case SqlKind.Money: case SqlKind.SmallMoney: return Values.Round(Values.ToDecimal(v), 4);
                case SqlKind.Float: return Values.ToDouble(v);
                case SqlKind.Real: return (double)(float)Values.ToDouble(v);
                case SqlKind.Char: case SqlKind.NChar: case SqlKind.VarChar: case SqlKind.NVarChar:
                    {
                        string s = Values.ToText(v);
                        // Over-long strings are cut here without an error. SQL Server cuts them
                        // the same way in CAST and CONVERT, but it raises a truncation error when
                        // such a value is inserted into a column.
                        if (Length > 0 && s.Length > Length) s = s.Substring(0, Length);
                        return s;
                    }
                case SqlKind.Text: case SqlKind.NText: return Values.ToText(v);
                // No range check and no 1/300-second rounding happen here. SQL Server's datetime
                // refuses years before 1753. In this stub the value keeps 100-ns ticks until
                // WriteValue rounds it for the wire.
                case SqlKind.DateTime: case SqlKind.DateTime2: return Values.ToDateTime(v);
                case SqlKind.SmallDateTime:
                    {
                        var d = Values.ToDateTime(v);
                        // Math.Round rounds an exact half minute to even, so 10:10:30 becomes
                        // 10:10 while 10:11:30 becomes 10:12. SQL Server always rounds 29.999
                        // seconds or more up. The 1900 to 2079 range of smalldatetime is not
                        // checked here.
                        var minutes = Math.Round(d.TimeOfDay.TotalMinutes);
                        return d.Date.AddMinutes(minutes);
                    }
                case SqlKind.Date: return Values.ToDateTime(v).Date;
                case SqlKind.Time: { var d = Values.ToDateTime(v); return new DateTime(1900, 1, 1) + d.TimeOfDay; }
                case SqlKind.Binary: case SqlKind.VarBinary: case SqlKind.Image:
                    {
                        var b = Values.ToBytes(v);
                        if (Length > 0 && b.Length > Length) Array.Resize(ref b, Length);
                        return b;
                    }
                case SqlKind.UniqueIdentifier:
                    {
                        if (v is byte[] gb && gb.Length == 16) return new Guid(gb).ToString().ToUpperInvariant();
                        if (Guid.TryParse(Values.ToText(v), out var g)) return g.ToString().ToUpperInvariant();
                        throw new TsqlException(8169, 16, "Conversion failed when converting from a character string to uniqueidentifier.");
                    }
            }
            return v;
        }
    }

    /// <summary>A collation: its name as the catalog keeps it and its five bytes on the wire.</summary>
    sealed class Collation
    {
        public string Name;
        public int Lcid;
        public bool CaseSensitive, AccentSensitive, Binary;
        public byte SortId;

        static readonly Dictionary<string, int> Locales = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            ["Polish"] = 0x0415, ["Latin1_General"] = 0x0409, ["Czech"] = 0x0405, ["Hungarian"] = 0x040E,
            ["Slovak"] = 0x041B, ["Slovenian"] = 0x0424, ["Croatian"] = 0x041A, ["Romanian"] = 0x0418,
            ["Cyrillic_General"] = 0x0419, ["Ukrainian"] = 0x0422, ["Lithuanian"] = 0x0427, ["Latvian"] = 0x0426,
            ["Estonian"] = 0x0425, ["Greek"] = 0x0408, ["Turkish"] = 0x041F, ["French"] = 0x040C,
            ["German_PhoneBook"] = 0x10407, ["Modern_Spanish"] = 0x0C0A, ["Finnish_Swedish"] = 0x041D,
            ["Danish_Norwegian"] = 0x0406, ["Hebrew"] = 0x040D, ["Arabic"] = 0x0401,
        };

        public static Collation FromName(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return null;
            name = name.Trim().Trim('[', ']');
            var c = new Collation { Name = name };
            string upper = name.ToUpperInvariant();
            c.CaseSensitive = upper.Contains("_CS");
            c.AccentSensitive = !upper.Contains("_AI");
            c.Binary = upper.Contains("_BIN");
            if (upper.StartsWith("SQL_"))
                c.Lcid = upper.Contains("CP1250") ? 0x0405 : upper.Contains("CP1251") ? 0x0419 : 0x0409;
            else
            {
                int cut = name.IndexOf("_CI", StringComparison.OrdinalIgnoreCase);
                if (cut < 0) cut = name.IndexOf("_CS", StringComparison.OrdinalIgnoreCase);
                if (cut < 0) cut = name.IndexOf("_BIN", StringComparison.OrdinalIgnoreCase);
                if (cut < 0) return null;
                // A locale missing from Locales gives null here, though SQL Server knows many more
                // collations.
                if (!Locales.TryGetValue(name.Substring(0, cut), out c.Lcid)) return null;
            }
            return c;
        }

        public static Collation FromBytes(byte[] b)
        {
            uint info = BitConverter.ToUInt32(b, 0);
            return new Collation
            {
                Lcid = (int)(info & 0xFFFFF),
                CaseSensitive = (info & 0x100000) == 0,
                AccentSensitive = (info & 0x200000) == 0,
                Binary = (info & 0x1000000) != 0,
                SortId = b[4],
            };
        }

        public byte[] ToBytes()
        {
            uint info = (uint)Lcid & 0xFFFFF;
            if (Binary) info |= 0x1000000;
            else
            {
                if (!CaseSensitive) info |= 0x100000;
                if (!AccentSensitive) info |= 0x200000;
                // Width and kana insensitivity are set for every non-binary collation, because _WS
                // and _KS in a name are never read. SQL Server clears those bits for such
                // collations.
                info |= 0x400000 | 0x800000; // width and kana insensitive
            }
            var b = new byte[5];
            BitConverter.GetBytes(info).CopyTo(b, 0);
            b[4] = SortId;
            return b;
        }

        public Encoding Encoding
        {
            get
            {
                int cp = 1252;
                if (SortId == 0)
                {
                    try { cp = CultureInfo.GetCultureInfo(Lcid & 0xFFFF).TextInfo.ANSICodePage; } catch (Exception) { }
                    if (cp <= 0) cp = 1252;
                }
                try { return Encoding.GetEncoding(cp); } catch (Exception) { return Encoding.Latin1; }
            }
        }
    }

    /// <summary>Conversions between value forms, with SQL Server's errors when a value does not fit.</summary>
    static class Values
    {
        public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        public const string StorageDateFormat = "yyyy-MM-dd HH:mm:ss.fff";
        static readonly DateTime BaseDate = new DateTime(1900, 1, 1);

        /// <summary>The form a value is given to SQLite in.</summary>
        public static object ToStorage(object v)
        {
            switch (v)
            {
                case null: return DBNull.Value;
                case DBNull _: return v;
                case bool b: return b ? 1L : 0L;
                case decimal d: return (double)d;
                case DateTime dt: return dt.ToString(StorageDateFormat, Inv);
                case int i: return (long)i;
                case short s: return (long)s;
                case byte by: return (long)by;
                case float f: return (double)f;
                default: return v;
            }
        }

        public static string TypeNameOf(object v) =>
            v is string ? "varchar" : v is double ? "float" : v is decimal ? "numeric" : v is byte[] ? "varbinary" : v is DateTime ? "datetime" : "int";

        static TsqlException ConvertError(object v, string type) =>
            new TsqlException(v is string ? 245 : 8114, 16, v is string
                ? $"Conversion failed when converting the varchar value '{v}' to data type {type}."
                : $"Error converting data type {TypeNameOf(v)} to {type}.");

        static TsqlException Overflow(string type) =>
            new TsqlException(8115, 16, $"Arithmetic overflow error converting expression to data type {type}.");

        public static bool ToBool(object v)
        {
            switch (v)
            {
                case bool b: return b;
                case long l: return l != 0;
                case int i: return i != 0;
                case double d: return d != 0;
                case decimal m: return m != 0;
                case string s:
                    s = s.Trim();
                    if (s.Equals("true", StringComparison.OrdinalIgnoreCase)) return true;
                    if (s.Equals("false", StringComparison.OrdinalIgnoreCase)) return false;
                    if (double.TryParse(s, NumberStyles.Float, Inv, out var x)) return x != 0;
                    throw ConvertError(v, "bit");
                default: return Convert.ToInt64(v, Inv) != 0;
            }
        }

        public static long ToInteger(object v, long min, long max, string type)
        {
            long r;
            switch (v)
            {
                case long l: r = l; break;
                case bool b: r = b ? 1 : 0; break;
                case double d:
                    if (double.IsNaN(d) || d >= 9.3e18 || d <= -9.3e18) throw Overflow(type);
                    r = (long)Math.Truncate(d); break;
                case decimal m:
                    if (m >= 9.2e18m || m <= -9.2e18m) throw Overflow(type);
                    r = (long)decimal.Truncate(m); break;
                case string s:
                    if (!long.TryParse(s.Trim(), NumberStyles.AllowLeadingSign, Inv, out r)) throw ConvertError(v, type);
                    break;
                case DateTime dt: r = (long)Math.Floor((dt - BaseDate).TotalDays + 0.5); break;
                case byte[] bytes:
                    r = 0;
                    foreach (var x in bytes) r = (r << 8) | x;
                    break;
                default: r = Convert.ToInt64(v, Inv); break;
            }
            if (r < min || r > max) throw Overflow(type);
            return r;
        }

        public static decimal ToDecimal(object v)
        {
            try
            {
                switch (v)
                {
                    case decimal m: return m;
                    case long l: return l;
                    case bool b: return b ? 1 : 0;
                    case double d: return (decimal)d;
                    case string s:
                        if (decimal.TryParse(s.Trim(), NumberStyles.Float, Inv, out var r)) return r;
                        throw ConvertError(v, "numeric");
                    default: return Convert.ToDecimal(v, Inv);
                }
            }
            catch (OverflowException) { throw Overflow("numeric"); }
        }

        public static decimal Round(decimal v, int scale) => Math.Round(v, Math.Min(scale, 28), MidpointRounding.AwayFromZero);

        public static double ToDouble(object v)
        {
            switch (v)
            {
                case double d: return d;
                case long l: return l;
                case decimal m: return (double)m;
                case bool b: return b ? 1 : 0;
                case string s:
                    if (double.TryParse(s.Trim(), NumberStyles.Float, Inv, out var r)) return r;
                    throw ConvertError(v, "float");
                case DateTime dt: return (dt - BaseDate).TotalDays;
                default: return Convert.ToDouble(v, Inv);
            }
        }

        public static string ToText(object v)
        {
            switch (v)
            {
                case string s: return s;
                case bool b: return b ? "1" : "0";
                // Floats become round-trip text here, so 123456789.0 gives "123456789". SQL
                // Server's CAST to varchar keeps six significant digits and gives "1.23457e+008".
                case double d: return d.ToString("R", Inv);
                case decimal m: return m.ToString(Inv);
                // SQL Server's CAST of a datetime to varchar uses style 0 instead, as in "Jan  1
                // 1900 12:00AM".
                case DateTime dt: return dt.ToString(StorageDateFormat, Inv);
                // Bytes are read as code page 1252 whatever the collation. SQL Server uses the
                // code page of the target's collation.
                case byte[] bytes: return Encoding.GetEncoding(1252).GetString(bytes);
                default: return Convert.ToString(v, Inv);
            }
        }

        public static DateTime ToDateTime(object v)
        {
            switch (v)
            {
                case DateTime dt: return dt;
                case string s:
                    if (s.Trim().Length == 0) return BaseDate;
                    if (Dates.TryParse(s, out var r)) return r;
                    throw new TsqlException(241, 16, "Conversion failed when converting date and/or time from character string.");
                case long l: return BaseDate.AddDays(l);
                case double d: return BaseDate.AddDays(d);
                case decimal m: return BaseDate.AddDays((double)m);
                default: throw ConvertError(v, "datetime");
            }
        }

        public static byte[] ToBytes(object v)
        {
            switch (v)
            {
                case byte[] b: return b;
                // Text is encoded as code page 1252 with one byte per character, even when it came
                // from nvarchar. SQL Server converts nvarchar to two UTF-16 bytes per character.
                case string s: return Encoding.GetEncoding(1252).GetBytes(s);
                case long l:
                    {
                        // The source type is not known here, so a value that fits in an int gives
                        // 4 big-endian bytes. For example, 5 gives 00 00 00 05 even when it came
                        // from a bigint, for which SQL Server gives eight bytes.
                        var b = BitConverter.GetBytes((int)l);
                        if (l > int.MaxValue || l < int.MinValue) b = BitConverter.GetBytes(l);
                        Array.Reverse(b);
                        return b;
                    }
                case bool bo: return new[] { (byte)(bo ? 1 : 0) };
                default: throw ConvertError(v, "varbinary");
            }
        }
    }

    /// <summary>Reading the date and time strings SQL Server accepts (us_english, month-day-year when the year is not first).</summary>
    static class Dates
    {
        static readonly Regex YearFirst = new Regex(@"^\s*(\d{4})[-./](\d{1,2})[-./](\d{1,2})(?:[ T]+(\d{1,2}):(\d{1,2})(?::(\d{1,2})(?:[.:](\d{1,9}))?)?\s*([AaPp][Mm])?)?\s*$");
        static readonly Regex Compact = new Regex(@"^\s*(\d{4})(\d{2})(\d{2})(?:[ T]+(\d{1,2}):(\d{1,2})(?::(\d{1,2})(?:[.:](\d{1,9}))?)?\s*([AaPp][Mm])?)?\s*$");
        static readonly Regex MonthFirst = new Regex(@"^\s*(\d{1,2})[-./](\d{1,2})[-./](\d{2,4})(?:[ T]+(\d{1,2}):(\d{1,2})(?::(\d{1,2})(?:[.:](\d{1,9}))?)?\s*([AaPp][Mm])?)?\s*$");
        static readonly Regex TimeOnly = new Regex(@"^\s*(\d{1,2}):(\d{1,2})(?::(\d{1,2})(?:[.:](\d{1,9}))?)?\s*([AaPp][Mm])?\s*$");

        /// <summary>True when s is already in the stored form "yyyy-MM-dd HH:mm:ss.fff" or a prefix of it.</summary>
        public static bool IsStorageForm(string s) =>
            s.Length >= 10 && s[4] == '-' && s[7] == '-' && char.IsDigit(s[0]) && char.IsDigit(s[9]) && (s.Length == 10 || s[10] == ' ');

        public static bool TryParse(string s, out DateTime result)
        {
            result = default;
            if (s == null) return false;
            Match m;
            int y, mo, d;
            if ((m = YearFirst.Match(s)).Success || (m = Compact.Match(s)).Success)
            {
                y = int.Parse(m.Groups[1].Value); mo = int.Parse(m.Groups[2].Value); d = int.Parse(m.Groups[3].Value);
            }
            else if ((m = MonthFirst.Match(s)).Success)
            {
                mo = int.Parse(m.Groups[1].Value); d = int.Parse(m.Groups[2].Value); y = int.Parse(m.Groups[3].Value);
                if (y < 100) y += y < 50 ? 2000 : 1900;
            }
            else if ((m = TimeOnly.Match(s)).Success)
            {
                return TryBuild(1900, 1, 1, m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value, m.Groups[4].Value, m.Groups[5].Value, out result);
            }
            else
            {
                // Strings that match none of the patterns go to .NET's invariant-culture parser
                // rather than to SQL Server's own rules. The set of forms accepted here therefore
                // differs from SQL Server's.
                return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out result);
            }
            return TryBuild(y, mo, d, m.Groups[4].Value, m.Groups[5].Value, m.Groups[6].Value, m.Groups[7].Value, m.Groups[8].Value, out result);
        }

        static bool TryBuild(int y, int mo, int d, string h, string mi, string sec, string frac, string ampm, out DateTime result)
        {
            result = default;
            int hour = h.Length > 0 ? int.Parse(h) : 0, minute = mi.Length > 0 ? int.Parse(mi) : 0, second = sec.Length > 0 ? int.Parse(sec) : 0;
            if (ampm.Length > 0)
            {
                bool pm = char.ToUpperInvariant(ampm[0]) == 'P';
                if (hour == 12) hour = pm ? 12 : 0; else if (pm) hour += 12;
            }
            if (y < 1 || y > 9999 || mo < 1 || mo > 12 || d < 1 || d > DateTime.DaysInMonth(y, mo) || hour > 23 || minute > 59 || second > 59) return false;
            result = new DateTime(y, mo, d, hour, minute, second);
            if (frac.Length > 0) result = result.AddTicks((long)(double.Parse("0." + frac, CultureInfo.InvariantCulture) * TimeSpan.TicksPerSecond));
            return true;
        }

        /// <summary>CONVERT(varchar, date, style) for the usual styles.</summary>
        public static string Format(DateTime d, int style)
        {
            var inv = CultureInfo.InvariantCulture;
            switch (style)
            {
                case 1: return d.ToString("MM/dd/yy", inv);
                case 101: return d.ToString("MM/dd/yyyy", inv);
                case 2: return d.ToString("yy.MM.dd", inv);
                case 102: return d.ToString("yyyy.MM.dd", inv);
                case 3: return d.ToString("dd/MM/yy", inv);
                case 103: return d.ToString("dd/MM/yyyy", inv);
                case 4: return d.ToString("dd.MM.yy", inv);
                case 104: return d.ToString("dd.MM.yyyy", inv);
                case 5: return d.ToString("dd-MM-yy", inv);
                case 105: return d.ToString("dd-MM-yyyy", inv);
                case 8: case 108: return d.ToString("HH:mm:ss", inv);
                case 10: return d.ToString("MM-dd-yy", inv);
                case 110: return d.ToString("MM-dd-yyyy", inv);
                case 11: return d.ToString("yy/MM/dd", inv);
                case 111: return d.ToString("yyyy/MM/dd", inv);
                case 12: return d.ToString("yyMMdd", inv);
                case 112: return d.ToString("yyyyMMdd", inv);
                case 20: case 120: return d.ToString("yyyy-MM-dd HH:mm:ss", inv);
                case 21: case 121: return d.ToString("yyyy-MM-dd HH:mm:ss.fff", inv);
                case 23: return d.ToString("yyyy-MM-dd", inv);
                // Milliseconds are always written here. SQL Server's style 126 leaves them out
                // when they are zero.
                case 126: return d.ToString("yyyy-MM-ddTHH:mm:ss.fff", inv);
                default:
                    {
                        // Any unlisted style gives style 100 output here, including styles SQL
                        // Server rejects with an error. The hour is not padded, so 9:05 AM on 1
                        // Jan 2020 gives "Jan  1 2020 9:05AM", where SQL Server writes " 9:05AM".
                        string t = d.ToString("MMM dd yyyy h:mmtt", inv);
                        if (t[4] == '0') t = t.Substring(0, 4) + " " + t.Substring(5);
                        return t;
                    }
            }
        }
    }

    /// <summary>How types and values are written to and read from TDS.</summary>
    static class Wire
    {
        const byte INTN = 0x26, BITN = 0x68, DECIMALN = 0x6A, NUMERICN = 0x6C, FLTN = 0x6D, MONEYN = 0x6E, DATETIMN = 0x6F,
            GUID = 0x24, DATEN = 0x28, TIMEN = 0x29, DATETIME2N = 0x2A, DATETIMEOFFSETN = 0x2B,
            BIGVARBIN = 0xA5, BIGVARCHR = 0xA7, BIGBINARY = 0xAD, BIGCHAR = 0xAF, NVARCHAR = 0xE7, NCHAR = 0xEF,
            IMAGE = 0x22, TEXT = 0x23, NTEXT = 0x63,
            INT1 = 0x30, BIT = 0x32, INT2 = 0x34, INT4 = 0x38, DATETIM4 = 0x3A, FLT4 = 0x3B, MONEY = 0x3C, DATETIME = 0x3D,
            FLT8 = 0x3E, MONEY4 = 0x7A, INT8 = 0x7F, NULLTYPE = 0x1F, VARCHAR = 0x27, CHAR = 0x2F, VARBINARY = 0x25, BINARY = 0x2D,
            DECIMAL = 0x37, NUMERIC = 0x3F;
        static readonly DateTime BaseDate = new DateTime(1900, 1, 1);

        static int DecimalBytes(int precision) => precision <= 9 ? 4 : precision <= 19 ? 8 : precision <= 28 ? 12 : 16;

        /// <summary>The type as it will be sent: char types longer than TDS allows become max types.</summary>
        static bool SentAsPlp(SqlType t) =>
            (t.Kind == SqlKind.VarChar || t.Kind == SqlKind.NVarChar || t.Kind == SqlKind.VarBinary) && t.IsMax;

        public static void WriteTypeInfo(TdsWriter w, SqlType t, Collation collation, string tableName)
        {
            switch (t.Kind)
            {
                case SqlKind.Bit: w.Byte(BITN); w.Byte(1); break;
                case SqlKind.TinyInt: w.Byte(INTN); w.Byte(1); break;
                case SqlKind.SmallInt: w.Byte(INTN); w.Byte(2); break;
                case SqlKind.Int: w.Byte(INTN); w.Byte(4); break;
                case SqlKind.BigInt: w.Byte(INTN); w.Byte(8); break;
                case SqlKind.Decimal: w.Byte(DECIMALN); w.Byte((byte)(1 + DecimalBytes(t.Precision))); w.Byte(t.Precision); w.Byte(t.Scale); break;
                case SqlKind.Money: w.Byte(MONEYN); w.Byte(8); break;
                case SqlKind.SmallMoney: w.Byte(MONEYN); w.Byte(4); break;
                case SqlKind.Float: w.Byte(FLTN); w.Byte(8); break;
                case SqlKind.Real: w.Byte(FLTN); w.Byte(4); break;
                case SqlKind.DateTime: w.Byte(DATETIMN); w.Byte(8); break;
                case SqlKind.SmallDateTime: w.Byte(DATETIMN); w.Byte(4); break;
                case SqlKind.Date: w.Byte(DATEN); break;
                case SqlKind.Time: w.Byte(TIMEN); w.Byte(7); break;
                case SqlKind.DateTime2: w.Byte(DATETIME2N); w.Byte(7); break;
                case SqlKind.UniqueIdentifier: w.Byte(GUID); w.Byte(16); break;
                case SqlKind.Char: w.Byte(BIGCHAR); w.UShort(Math.Max(1, t.Length)); w.Bytes(collation.ToBytes()); break;
                case SqlKind.VarChar: w.Byte(BIGVARCHR); w.UShort(t.IsMax ? 0xFFFF : Math.Max(1, t.Length)); w.Bytes(collation.ToBytes()); break;
                case SqlKind.NChar: w.Byte(NCHAR); w.UShort(Math.Max(1, t.Length) * 2); w.Bytes(collation.ToBytes()); break;
                case SqlKind.NVarChar: w.Byte(NVARCHAR); w.UShort(t.IsMax ? 0xFFFF : Math.Max(1, t.Length) * 2); w.Bytes(collation.ToBytes()); break;
                case SqlKind.Binary: w.Byte(BIGBINARY); w.UShort(Math.Max(1, t.Length)); break;
                case SqlKind.VarBinary: w.Byte(BIGVARBIN); w.UShort(t.IsMax ? 0xFFFF : Math.Max(1, t.Length)); break;
                case SqlKind.Text: case SqlKind.NText: case SqlKind.Image:
                    w.Byte(t.Kind == SqlKind.Text ? TEXT : t.Kind == SqlKind.NText ? NTEXT : IMAGE);
                    w.Int(t.Kind == SqlKind.NText ? 0x7FFFFFFE : 0x7FFFFFFF);
                    if (t.Kind != SqlKind.Image) w.Bytes(collation.ToBytes());
                    if (tableName != null) { w.Byte(1); w.USVarChar(tableName); }
                    break;
            }
        }

        /// <summary>Writes a value in the form its type takes in a ROW or RETURNVALUE token.</summary>
        public static void WriteValue(TdsWriter w, SqlType t, Collation collation, object value)
        {
            object v = t.Coerce(value);
            if (SentAsPlp(t)) { WritePlp(w, v == null ? null : t.IsBinary ? (byte[])v : (t.IsUnicode ? Encoding.Unicode : collation.Encoding).GetBytes((string)v)); return; }
            switch (t.Kind)
            {
                case SqlKind.Bit:
                    if (v == null) { w.Byte(0); break; }
                    w.Byte(1); w.Byte((byte)((bool)v ? 1 : 0)); break;
                case SqlKind.TinyInt: case SqlKind.SmallInt: case SqlKind.Int: case SqlKind.BigInt:
                    {
                        if (v == null) { w.Byte(0); break; }
                        int n = t.Kind == SqlKind.TinyInt ? 1 : t.Kind == SqlKind.SmallInt ? 2 : t.Kind == SqlKind.Int ? 4 : 8;
                        w.Byte((byte)n);
                        w.Bytes(BitConverter.GetBytes((long)v), 0, n);
                        break;
                    }
                case SqlKind.Decimal:
                    {
                        if (v == null) { w.Byte(0); break; }
                        int n = DecimalBytes(t.Precision);
                        decimal m = (decimal)v;
                        var unscaled = BigInteger.Abs(new BigInteger(decimal.Truncate(m * Pow10(t.Scale))));
                        var mag = unscaled.ToByteArray();
                        w.Byte((byte)(n + 1));
                        w.Byte((byte)(m < 0 ? 0 : 1));
                        var buf = new byte[n];
                        Array.Copy(mag, buf, Math.Min(n, mag.Length));
                        w.Bytes(buf);
                        break;
                    }
                case SqlKind.Money: case SqlKind.SmallMoney:
                    {
                        if (v == null) { w.Byte(0); break; }
                        long units = (long)Math.Round((decimal)v * 10000m);
                        if (t.Kind == SqlKind.SmallMoney) { w.Byte(4); w.Int((int)units); }
                        else { w.Byte(8); w.Int((int)(units >> 32)); w.UInt((uint)units); }
                        break;
                    }
                case SqlKind.Float:
                    if (v == null) { w.Byte(0); break; }
                    w.Byte(8); w.Bytes(BitConverter.GetBytes((double)v)); break;
                case SqlKind.Real:
                    if (v == null) { w.Byte(0); break; }
                    w.Byte(4); w.Bytes(BitConverter.GetBytes((float)(double)v)); break;
                case SqlKind.DateTime:
                    {
                        if (v == null) { w.Byte(0); break; }
                        var d = (DateTime)v;
                        int days = (int)Math.Floor((d - BaseDate).TotalDays);
                        long ticks = (long)Math.Round((d - BaseDate.AddDays(days)).Ticks * 300.0 / TimeSpan.TicksPerSecond);
                        if (ticks >= 300L * 86400) { days++; ticks = 0; }
                        w.Byte(8); w.Int(days); w.UInt((uint)ticks);
                        break;
                    }
                case SqlKind.SmallDateTime:
                    {
                        if (v == null) { w.Byte(0); break; }
                        var d = (DateTime)v;
                        w.Byte(4); w.UShort((int)(d.Date - BaseDate).TotalDays); w.UShort((int)d.TimeOfDay.TotalMinutes);
                        break;
                    }
                case SqlKind.Date:
                    {
                        if (v == null) { w.Byte(0); break; }
                        w.Byte(3); WriteDays(w, (DateTime)v);
                        break;
                    }
                case SqlKind.Time:
                    if (v == null) { w.Byte(0); break; }
                    w.Byte(5); w.Bytes(BitConverter.GetBytes(((DateTime)v).TimeOfDay.Ticks), 0, 5); break;
                case SqlKind.DateTime2:
                    {
                        if (v == null) { w.Byte(0); break; }
                        var d = (DateTime)v;
                        w.Byte(8); w.Bytes(BitConverter.GetBytes(d.TimeOfDay.Ticks), 0, 5); WriteDays(w, d);
                        break;
                    }
                case SqlKind.UniqueIdentifier:
                    if (v == null) { w.Byte(0); break; }
                    w.Byte(16); w.Bytes(Guid.Parse((string)v).ToByteArray()); break;
                case SqlKind.Char: case SqlKind.VarChar: case SqlKind.NChar: case SqlKind.NVarChar:
                    {
                        if (v == null) { w.UShort(0xFFFF); break; }
                        string s = (string)v;
                        if ((t.Kind == SqlKind.Char || t.Kind == SqlKind.NChar) && s.Length < t.Length) s = s.PadRight(t.Length);
                        var bytes = (t.IsUnicode ? Encoding.Unicode : collation.Encoding).GetBytes(s);
                        w.UShort(bytes.Length); w.Bytes(bytes);
                        break;
                    }
                case SqlKind.Binary: case SqlKind.VarBinary:
                    {
                        if (v == null) { w.UShort(0xFFFF); break; }
                        var bytes = (byte[])v;
                        if (t.Kind == SqlKind.Binary && bytes.Length < t.Length) Array.Resize(ref bytes, t.Length);
                        w.UShort(bytes.Length); w.Bytes(bytes);
                        break;
                    }
                case SqlKind.Text: case SqlKind.NText: case SqlKind.Image:
                    {
                        if (v == null) { w.Byte(0); break; }
                        var bytes = t.Kind == SqlKind.Image ? (byte[])v : (t.Kind == SqlKind.NText ? Encoding.Unicode : collation.Encoding).GetBytes((string)v);
                        // The text pointer and timestamp are sent as zero bytes. SQL Server sends
                        // a real pointer to the stored value.
                        w.Byte(16); w.Bytes(new byte[16]); w.Bytes(new byte[8]);
                        w.Int(bytes.Length); w.Bytes(bytes);
                        break;
                    }
            }
        }

        static decimal Pow10(int n) { decimal r = 1; for (int i = 0; i < n; i++) r *= 10; return r; }

        static void WriteDays(TdsWriter w, DateTime d)
        {
            int days = (int)(d.Date - DateTime.MinValue).TotalDays;
            w.Byte((byte)days); w.Byte((byte)(days >> 8)); w.Byte((byte)(days >> 16));
        }

        static void WritePlp(TdsWriter w, byte[] data)
        {
            if (data == null) { w.Long(-1); return; }
            w.Long(data.Length);
            if (data.Length > 0) { w.Int(data.Length); w.Bytes(data); }
            w.Int(0);
        }

        /// <summary>The type a value of a RETURNVALUE token is sent as: legacy large types go as their max forms.</summary>
        public static SqlType ForReturnValue(SqlType t)
        {
            switch (t.Kind)
            {
                case SqlKind.Text: return new SqlType(SqlKind.VarChar, -1);
                case SqlKind.NText: return new SqlType(SqlKind.NVarChar, -1);
                case SqlKind.Image: return new SqlType(SqlKind.VarBinary, -1);
                default: return t;
            }
        }

        /// <summary>Reads the TYPE_INFO of an RPC parameter. The returned type remembers how its value is laid out.</summary>
        public static WireType ReadTypeInfo(TdsReader r)
        {
            byte code = r.Byte();
            var wt = new WireType { Code = code };
            switch (code)
            {
                case INT1: wt.Type = new SqlType(SqlKind.TinyInt); wt.Fixed = 1; break;
                case BIT: wt.Type = new SqlType(SqlKind.Bit); wt.Fixed = 1; break;
                case INT2: wt.Type = new SqlType(SqlKind.SmallInt); wt.Fixed = 2; break;
                case INT4: wt.Type = new SqlType(SqlKind.Int); wt.Fixed = 4; break;
                case INT8: wt.Type = new SqlType(SqlKind.BigInt); wt.Fixed = 8; break;
                case DATETIM4: wt.Type = new SqlType(SqlKind.SmallDateTime); wt.Fixed = 4; break;
                case DATETIME: wt.Type = new SqlType(SqlKind.DateTime); wt.Fixed = 8; break;
                case FLT4: wt.Type = new SqlType(SqlKind.Real); wt.Fixed = 4; break;
                case FLT8: wt.Type = new SqlType(SqlKind.Float); wt.Fixed = 8; break;
                case MONEY: wt.Type = new SqlType(SqlKind.Money, 0, 19, 4); wt.Fixed = 8; break;
                case MONEY4: wt.Type = new SqlType(SqlKind.SmallMoney, 0, 10, 4); wt.Fixed = 4; break;
                case NULLTYPE: wt.Type = new SqlType(SqlKind.Int); wt.Fixed = 0; break;
                case INTN:
                    {
                        int n = r.Byte();
                        wt.Type = new SqlType(n == 1 ? SqlKind.TinyInt : n == 2 ? SqlKind.SmallInt : n == 4 ? SqlKind.Int : SqlKind.BigInt);
                        break;
                    }
                case BITN: r.Byte(); wt.Type = new SqlType(SqlKind.Bit); break;
                case FLTN: wt.Type = new SqlType(r.Byte() == 4 ? SqlKind.Real : SqlKind.Float); break;
                case MONEYN: wt.Type = r.Byte() == 4 ? new SqlType(SqlKind.SmallMoney, 0, 10, 4) : new SqlType(SqlKind.Money, 0, 19, 4); break;
                case DATETIMN: wt.Type = new SqlType(r.Byte() == 4 ? SqlKind.SmallDateTime : SqlKind.DateTime); break;
                case DECIMALN: case NUMERICN: case DECIMAL: case NUMERIC:
                    {
                        r.Byte();
                        byte p = r.Byte(), s = r.Byte();
                        wt.Type = new SqlType(SqlKind.Decimal, 0, p, s);
                        break;
                    }
                case GUID: r.Byte(); wt.Type = new SqlType(SqlKind.UniqueIdentifier); break;
                case DATEN: wt.Type = new SqlType(SqlKind.Date); break;
                case TIMEN: wt.Scale = r.Byte(); wt.Type = new SqlType(SqlKind.Time); break;
                case DATETIME2N: wt.Scale = r.Byte(); wt.Type = new SqlType(SqlKind.DateTime2); break;
                // datetimeoffset parameters become datetime2 here. ReadValue skips the two offset
                // bytes, so the UTC date and time the wire carries are kept and the offset is
                // lost. SQL Server keeps the value as datetimeoffset.
                case DATETIMEOFFSETN: wt.Scale = r.Byte(); wt.Type = new SqlType(SqlKind.DateTime2); break;
                case BIGVARCHR: case BIGCHAR: case NVARCHAR: case NCHAR:
                    {
                        int max = r.UShort();
                        var coll = Collation.FromBytes(r.Bytes(5));
                        bool uni = code == NVARCHAR || code == NCHAR;
                        bool fixedLen = code == BIGCHAR || code == NCHAR;
                        int len = max == 0xFFFF ? -1 : uni ? max / 2 : max;
                        wt.Type = new SqlType(uni ? (fixedLen ? SqlKind.NChar : SqlKind.NVarChar) : (fixedLen ? SqlKind.Char : SqlKind.VarChar), len) { Collation = coll };
                        wt.Plp = max == 0xFFFF;
                        wt.UShortLen = true;
                        break;
                    }
                case BIGVARBIN: case BIGBINARY:
                    {
                        int max = r.UShort();
                        wt.Type = new SqlType(code == BIGBINARY ? SqlKind.Binary : SqlKind.VarBinary, max == 0xFFFF ? -1 : max);
                        wt.Plp = max == 0xFFFF;
                        wt.UShortLen = true;
                        break;
                    }
                case VARCHAR: case CHAR: case VARBINARY: case BINARY:
                    {
                        int max = r.Byte();
                        bool bin = code == VARBINARY || code == BINARY;
                        wt.Type = new SqlType(bin ? SqlKind.VarBinary : SqlKind.VarChar, max);
                        if (!bin) wt.Type.Collation = Collation.FromBytes(r.Bytes(5));
                        break;
                    }
                case TEXT: case NTEXT: case IMAGE:
                    {
                        r.Int();
                        Collation coll = code != IMAGE ? Collation.FromBytes(r.Bytes(5)) : null;
                        wt.Type = new SqlType(code == TEXT ? SqlKind.Text : code == NTEXT ? SqlKind.NText : SqlKind.Image, -1) { Collation = coll };
                        wt.LongLen = true;
                        break;
                    }
                default:
                    // Other type codes, such as xml, sql_variant, UDTs or table-valued parameters,
                    // are refused here with error 8009. SQL Server accepts them.
                    throw new TsqlException(8009, 16, $"The incoming tabular data stream (TDS) remote procedure call (RPC) protocol stream is incorrect. Type 0x{code:X2} is not supported by the stand-in.");
            }
            return wt;
        }

        /// <summary>Reads a parameter value laid out as its TYPE_INFO says.</summary>
        public static object ReadValue(TdsReader r, WireType wt)
        {
            var t = wt.Type;
            byte[] data;
            if (wt.Fixed >= 0) data = wt.Fixed == 0 ? null : r.Bytes(wt.Fixed);
            else if (wt.Plp) data = ReadPlp(r);
            else if (wt.UShortLen) { int n = r.UShort(); data = n == 0xFFFF ? null : r.Bytes(n); }
            else if (wt.LongLen) { int n = r.Int(); data = n < 0 ? null : r.Bytes(n); }
            else { int n = r.Byte(); data = n == 0 && !(wt.Code == VARCHAR || wt.Code == CHAR || wt.Code == VARBINARY || wt.Code == BINARY) ? null : r.Bytes(n); }
            if (data == null) return null;
            switch (t.Kind)
            {
                case SqlKind.Bit: return data[0] != 0;
                case SqlKind.TinyInt: return (long)data[0];
                case SqlKind.SmallInt: return (long)BitConverter.ToInt16(data, 0);
                case SqlKind.Int: return (long)BitConverter.ToInt32(data, 0);
                case SqlKind.BigInt: return BitConverter.ToInt64(data, 0);
                case SqlKind.Real: return (double)BitConverter.ToSingle(data, 0);
                case SqlKind.Float: return BitConverter.ToDouble(data, 0);
                case SqlKind.Money: return ((long)BitConverter.ToInt32(data, 0) << 32 | BitConverter.ToUInt32(data, 4)) / 10000m;
                case SqlKind.SmallMoney: return BitConverter.ToInt32(data, 0) / 10000m;
                case SqlKind.Decimal:
                    {
                        var mag = new byte[data.Length];
                        Array.Copy(data, 1, mag, 0, data.Length - 1);
                        var unscaled = new BigInteger(mag);
                        decimal m = (decimal)unscaled / Pow10(t.Scale);
                        return data[0] == 0 ? -m : m;
                    }
                case SqlKind.DateTime:
                    return BaseDate.AddDays(BitConverter.ToInt32(data, 0)).AddTicks((long)Math.Round(BitConverter.ToUInt32(data, 4) * (TimeSpan.TicksPerSecond / 300.0)));
                case SqlKind.SmallDateTime:
                    return BaseDate.AddDays(BitConverter.ToUInt16(data, 0)).AddMinutes(BitConverter.ToUInt16(data, 2));
                case SqlKind.Date: return ReadDays(data, 0);
                case SqlKind.Time: return BaseDate.AddTicks(ReadTime(data, 0, data.Length, wt.Scale));
                case SqlKind.DateTime2:
                    {
                        int timeLen = data.Length - 3 - (wt.Code == DATETIMEOFFSETN ? 2 : 0);
                        return ReadDays(data, timeLen).AddTicks(ReadTime(data, 0, timeLen, wt.Scale));
                    }
                case SqlKind.UniqueIdentifier: return new Guid(data).ToString().ToUpperInvariant();
                case SqlKind.Char: case SqlKind.VarChar: case SqlKind.Text:
                    return (t.Collation ?? Server.Instance.DefaultCollation).Encoding.GetString(data);
                case SqlKind.NChar: case SqlKind.NVarChar: case SqlKind.NText:
                    return Encoding.Unicode.GetString(data);
                default: return data;
            }
        }

        static DateTime ReadDays(byte[] d, int at) => DateTime.MinValue.AddDays(d[at] | d[at + 1] << 8 | d[at + 2] << 16);

        static long ReadTime(byte[] d, int at, int len, int scale)
        {
            long units = 0;
            for (int i = len - 1; i >= 0; i--) units = (units << 8) | d[at + i];
            for (int i = scale; i < 7; i++) units *= 10;
            return units;
        }

        static byte[] ReadPlp(TdsReader r)
        {
            ulong total = r.ULong();
            if (total == ulong.MaxValue) return null;
            var ms = new System.IO.MemoryStream();
            while (true)
            {
                int chunk = r.Int();
                if (chunk == 0) break;
                ms.Write(r.Bytes(chunk), 0, chunk);
            }
            return ms.ToArray();
        }
    }

    /// <summary>A parameter's type as it came in TDS, with how its value is laid out.</summary>
    sealed class WireType
    {
        public byte Code;
        public SqlType Type;
        public int Fixed = -1;
        public bool Plp, UShortLen, LongLen;
        public int Scale = 7;
    }
}
