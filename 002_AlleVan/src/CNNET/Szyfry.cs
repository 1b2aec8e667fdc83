/*
 * Provides tolerant converters for database values, a tab-separated text encoding of a DataSet
 * with its parser, in-memory compression through the Chilkat Zip component, byte-array helpers,
 * and TripleDES encryption and MD5 hashing. KonwDataSetByte2 writes a DataSet as UTF-8 bytes that
 * KonwByteDataSet reads back, so both must agree on cSeparator and on the text form of each type.
 * The crypto methods take the key and IV either as hex strings or, when the key argument is "*",
 * from kluczmain and wektormain, which both constructors fill. Most crypto failures are reported
 * through SzBlad and OpisBledu rather than thrown, so callers check those fields after each call.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Data;
using System.IO;
using Chilkat;
using System.Threading;

namespace CNNET
{
    /// <summary>
    /// Static members need no instance. The instance members share kluczmain, wektormain, SzBlad
    /// and OpisBledu, and each crypto call reads or overwrites them.
    /// </summary>
    public class Szyfry
    {
        /// <summary>
        /// Raw TripleDES key bytes, used whenever a crypto method gets "*" as its key. Either
        /// constructor fills this field.
        /// </summary>
        public byte[] kluczmain;
        /// <summary>
        /// IV bytes paired with kluczmain and used under the same "*" rule.
        /// </summary>
        public byte[] wektormain;
        /// <summary>
        /// Each szyfruj, md5 and decrypt call resets this to false at its start and sets it to true
        /// if it fails, so it reflects only the latest call.
        /// </summary>
        public bool SzBlad = false;
        public static char TAB = Convert.ToChar(9);
        /// <summary>
        /// TAB and cSeparator both hold character 9, the tab. cSeparator ends every field in the
        /// DataSet text format. It is a mutable static, so changing it changes both the writer and
        /// the reader, and bytes written under one value can't be parsed under another.
        /// </summary>
        public static char cSeparator = Convert.ToChar(9);

        //////////////////////////////////////////
        // KONWERTERY DANYCH
        //////////////////////////////////////////

        public static long KonwLon(object wejscie)
        {
            // DBNull maps to 0, and so does any conversion failure, such as unparsable text or
            // overflow, so a result of 0 doesn't tell a real zero from bad input.
            if (Convert.IsDBNull(wejscie)) return 0;
            else
            {
                try
                {
                    return Convert.ToInt64(wejscie);
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// DBNull and failures give false. Convert.ToBoolean treats any nonzero number as true and
        /// accepts only "True"/"False" text in any case, so KonwBoo(2) is true and KonwBoo("yes")
        /// fails and returns false.
        /// </summary>
        public static bool KonwBoo(object wejscie)
        {
            if (Convert.IsDBNull(wejscie)) return false;
            else
            {
                try
                {
                    return Convert.ToBoolean(wejscie);
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// DBNull and failures give 0. Strings are parsed with the current culture, so the same
        /// text can give different numbers on machines set to different cultures.
        /// </summary>
        public static double KonwDou(object wejscie)
        {
            if (Convert.IsDBNull(wejscie)) return 0;
            else
            {
                try
                {
                    return Convert.ToDouble(wejscie);
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Convert.ToInt32 rounds fractional values to the nearest even integer, so 2.5 gives 2 and
        /// 3.5 gives 4. Values outside the Int32 range throw OverflowException and come back as 0.
        /// </summary>
        public static int KonwInt(object wejscie)
        {
            if (Convert.IsDBNull(wejscie)) return 0;
            else
            {
                try
                {
                    return Convert.ToInt32(wejscie);
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// DBNull and failed conversions give the empty string. A plain null also gives it, because
        /// Convert.ToString(object) returns the empty string for null.
        /// </summary>
        public static string KonwStr(object wejscie)
        {
            if (Convert.IsDBNull(wejscie)) return "";
            else
            {
                try
                {
                    return Convert.ToString(wejscie);
                }
                catch
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// DBNull, or a value that can't be converted, gives the same fallback DateTime, parsed
        /// from the literal with the current culture on each call.
        /// </summary>
        public static DateTime KonwDat(object wejscie)
        {
            if (Convert.IsDBNull(wejscie)) return DateTime.Parse("2001.01.01");
            else
            {
                try
                {
                    return Convert.ToDateTime(wejscie);
                }
                catch
                {
                    return DateTime.Parse("2001.01.01");
                }
            }
        }


        /// <summary>
        /// Values outside -32768..32767 overflow and return 0, so KonwSho(40000) is 0.
        /// </summary>
        public static short KonwSho(object wejscie)
        {
            if (Convert.IsDBNull(wejscie)) return 0;
            else
            {
                try
                {
                    return Convert.ToInt16(wejscie);
                }
                catch
                {
                    return 0;
                }
            }
        }


        /// <summary>
        /// Only 0..255 convert; KonwByt(300) and KonwByt(-1) overflow and return 0.
        /// </summary>
        public static byte KonwByt(object wejscie)
        {
            if (Convert.IsDBNull(wejscie)) return 0;
            else
            {
                try
                {
                    return Convert.ToByte(wejscie);
                }
                catch
                {
                    return 0;
                }
            }
        }


        ///////////////////////////////////////////////////////
        // OBSLUGA KAWALKOW DANYCH
        // KONWERSJA
        ///////////////////////////////////////////////////////

        public static int KonwDataSetByte2(ref DataSet ds, ref byte[] Wyjscie)
        {
            // Passing false writes every row of every table and ignores any Zmiana column.
            return KonwDataSetByte2(ref ds, ref Wyjscie, false);
        }

        /// <summary>
        /// Serialises ds as UTF-8 text fields, each ended by cSeparator: the table count, then for
        /// each table its name, column count and row count, each column's name and type name, and
        /// then the values row by row. Returns the byte count in Wyjscie, or 0 with Wyjscie null
        /// when anything throws. With Wywalac true, a table that has a Zmiana column keeps only
        /// rows whose Zmiana is DBNull or nonzero. For example, table T with Id Int32 and Nazwa
        /// String holding (5, "ab") gives 1 T 2 1 Id System.Int32 Nazwa System.String 5 'ab', each
        /// followed by a tab.
        /// </summary>
        public static int KonwDataSetByte2(ref DataSet ds, ref byte[] Wyjscie, bool Wywalac)
        {
            MemoryStream memoryStream = null;
            StreamWriter w = null;
            int i = 0, j;
            bool WszystkiePola = true;
            int IloscWiersyDoZapisu = 0;
            DateTime dt = DateTime.Now;
            string wynikstring = "";

            try
            {
                memoryStream = new MemoryStream();
                // Encoding.UTF8 makes the writer emit a byte order mark first. The UTF-8
                // StreamReader in KonwByteDataSet skips it when reading back.
                w = new StreamWriter(memoryStream, System.Text.Encoding.UTF8);
                w.Write(ds.Tables.Count);
                w.Write(cSeparator);
                for (i = 0; i < ds.Tables.Count; i++)
                {
                    // WszystkiePola true keeps every row. It is false only when filtering was
                    // asked for and this table has a Zmiana column, so the Zmiana lookups below,
                    // which the || short-circuits, never run on tables without that column.
                    if (Wywalac && ds.Tables[i].Columns.Contains("Zmiana"))
                    {
                        WszystkiePola = false;
                    }
                    else
                    {
                        WszystkiePola = true;
                    }
                    IloscWiersyDoZapisu = 0;
                    // Kept rows are counted in a first pass because the header must carry the row
                    // count before any row data is written.
                    for (j = 0; j < ds.Tables[i].Rows.Count; j++)
                    {
                        if (WszystkiePola || Convert.IsDBNull(ds.Tables[i].Rows[j]["Zmiana"]) || (Convert.ToInt32(ds.Tables[i].Rows[j]["Zmiana"]) != 0))
                            IloscWiersyDoZapisu++;
                    }
                    w.Write(ds.Tables[i].TableName);
                    w.Write(cSeparator);
                    w.Write(ds.Tables[i].Columns.Count);
                    w.Write(cSeparator);
                    w.Write(IloscWiersyDoZapisu);
                    w.Write(cSeparator);
                    for (j = 0; j < ds.Tables[i].Columns.Count; j++)
                    {
                        w.Write(ds.Tables[i].Columns[j].ColumnName);
                        w.Write(cSeparator);
                        // Writing a Type writes its full name, such as System.Int32, which the
                        // reader later passes to TypKolumny and switches on.
                        w.Write(ds.Tables[i].Columns[j].DataType);
                        w.Write(cSeparator);
                    }
                    for (j = 0; j < ds.Tables[i].Rows.Count; j++)
                    {
                        // This keep test must match the counting loop above, or the row count in
                        // the header won't equal the number of rows actually written.
                        if (WszystkiePola || Convert.IsDBNull(ds.Tables[i].Rows[j]["Zmiana"]) || (Convert.ToInt32(ds.Tables[i].Rows[j]["Zmiana"]) != 0))
                        {
                            for (int k = 0; k < ds.Tables[i].Columns.Count; k++)
                            {
                                switch (ds.Tables[i].Columns[k].DataType.Name)
                                {
                                    case "String":
                                        // Strings are wrapped in single quotes, so even an empty
                                        // string writes two characters. Tabs inside a string
                                        // become spaces, because a tab would end the field. A
                                        // DBNull string writes '' and so reads back as an empty
                                        // string, not DBNull.
                                        w.Write("'");
                                        if (!Convert.IsDBNull(ds.Tables[i].Rows[j][k]))
                                            w.Write(Convert.ToString(ds.Tables[i].Rows[j][k]).Replace(cSeparator, ' '));
                                        w.Write("'");
                                        break;
                                    case "Decimal":
                                        if (!Convert.IsDBNull(ds.Tables[i].Rows[j][k]))
                                        {
                                            wynikstring = Convert.ToString(ds.Tables[i].Rows[j][k]);
                                            // The current culture's currency group separators are
                                            // removed and its currency decimal separator becomes a
                                            // dot, so 1234,5 under a comma culture is sent as
                                            // 1234.5. The reader reverses this step.
                                            wynikstring = wynikstring.Replace(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyGroupSeparator, "");
                                            wynikstring = wynikstring.Replace(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator, ".");
                                            w.Write(wynikstring);
                                        }
                                        break;
                                    case "DateTime":
                                        if (!Convert.IsDBNull(ds.Tables[i].Rows[j][k]))
                                        {
                                            dt = Convert.ToDateTime(ds.Tables[i].Rows[j][k]);
                                            // A DateTime becomes seven unpadded integers separated
                                            // by colons (year, month, day, hour, minute, second,
                                            // millisecond), so a time of 13:05:00.250 ends in
                                            // 13:5:0:250. The Kind is not written.
                                            w.Write(String.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}", dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond));
                                        }
                                        break;
                                    default:
                                        // Other types use their default text, which for double and
                                        // float follows the current culture; booleans become True
                                        // or False. DBNull writes nothing, and the reader turns
                                        // the empty field back into DBNull.
                                        if (!Convert.IsDBNull(ds.Tables[i].Rows[j][k]))
                                            w.Write(ds.Tables[i].Rows[j][k]);
                                        break;
                                }
                                // Every value, including the last one in a row, is followed by a
                                // separator, so the format needs no row delimiter.
                                w.Write(cSeparator);
                            }
                        }
                    }
                }
                w.Flush();
                memoryStream.Flush();
                // GetBuffer returns the whole internal buffer, which can be longer than the data
                // written, so only Length bytes are copied.
                Wyjscie = new byte[memoryStream.Length];
                i = (int) memoryStream.Length;
                Array.Copy(memoryStream.GetBuffer(), 0, Wyjscie, 0, i);
            }
            catch (Exception ee)
            {
                // Any failure is swallowed here: the exception goes to debug output, and the
                // caller gets a null array and 0.
                System.Diagnostics.Debug.WriteLine(ee.ToString());
                Wyjscie = null;
                i = 0;
            }
            finally
            {
                if (w != null) w.Close();
                if (memoryStream != null) memoryStream.Close();
            }
            return i;
        }

        /// <summary>
        /// Parses text written by KonwByteDataSet's counterpart, KonwDataSetByte2, into a new
        /// DataSet in dsWynik and returns true only if every field parsed. Parsing is one cursor
        /// walk: i scans to the next cSeparator and a marks the start of the current field, so each
        /// field is sss[a..i). Once Err is set every later step is skipped, but tables and rows
        /// already added stay in dsWynik, so a false result can leave a partial DataSet.
        /// </summary>
        public static bool KonwByteDataSet(ref byte[] b, ref DataSet dsWynik)
        {
            MemoryStream memoryStream = null;
            StreamReader w = null;

            int i = 0, a = 0, c = 0, d = 0, k = 0, TabCount = 0;
            string[] cName, cType;
            string nazwatab = "", wsk = "";
            bool Err = false;
            DataTable dt = null;
            DataRow row = null;

            char[] sss = null;
            int br = 0;

            try
            {
                memoryStream = new MemoryStream(b);
                w = new StreamReader(memoryStream, System.Text.Encoding.UTF8);
                // The char buffer is sized by byte count, which is never smaller than the number
                // of chars UTF-8 decodes from those bytes. The reader drops a leading byte order
                // mark.
                sss = new char[memoryStream.Length];
                br = w.Read(sss, 0, sss.Length);

            }
            catch
            {
                // After a read failure sss may still be null. Err then skips all parsing, TabCount
                // stays 0, and the method returns false.
                Err = true;
            }
            finally
            {
                if (w != null) w.Close();
                if (memoryStream != null) memoryStream.Close();
            }

            try
            {

                if (!Err)
                {
                    while (i < sss.Length && sss[i] != cSeparator) i++;

                    // An empty first field means there is no table count, so Err is set and
                    // dsWynik stays as the caller passed it. A non-numeric count makes Int32.Parse
                    // throw, and the outer handler catches it.
                    if (i != a)
                    {
                        TabCount = Int32.Parse(new String(sss, a, i - a));
                        i++;
                        a = i;
                        dsWynik = new DataSet();
                    }
                    else
                        Err = true;
                }

                for (int r = 0; r < TabCount; r++)
                {
                    c = 0;
                    d = 0;
                    cName = null;
                    cType = null;

                    if (!Err)
                    {
                        while (i < sss.Length && sss[i] != cSeparator) i++;

                        // Running off the end of the buffer without finding a separator is an
                        // error, just like an empty table name.
                        if (i < sss.Length && i != a)
                        {
                            nazwatab = new String(sss, a, i - a);
                            i++;
                            a = i;
                        }
                        else
                            Err = true;
                    }

                    if (!Err)
                    {
                        while (i < sss.Length && sss[i] != cSeparator) i++;

                        if (i < sss.Length && i != a)
                        {
                            try
                            {
                                c = Int32.Parse(new String(sss, a, i - a));
                                // Each column needs at least a name field and a type field, so a
                                // count above half the remaining characters is rejected before any
                                // arrays are allocated. With 100 characters left, at most 50
                                // columns pass.
                                if (c > (sss.Length - i) / 2)
                                    Err = true;
                                else
                                {
                                    cName = new string[c];
                                    cType = new string[c];
                                }
                            }
                            catch (Exception ee)
                            {
                                Err = true;
                                Console.WriteLine(ee.ToString());
                            }
                            // The cursor still moves past the separator when parsing failed, but
                            // Err stops any further reads.
                            i++;
                            a = i;
                        }
                        else
                            Err = true;
                    }

                    if (!Err)
                    {
                        while (i < sss.Length && sss[i] != cSeparator) i++;

                        if (i < sss.Length && i != a)
                        {
                            try
                            {
                                d = Int32.Parse(new String(sss, a, i - a));
                                // Each row has c fields, each ended by a separator, so the row
                                // count can't exceed the remaining characters divided by c. With
                                // 30 characters left and 3 columns, any d above 10 is rejected.
                                // When c is 0 the check is skipped.
                                if (c > 0 && d > (sss.Length - i) / c)
                                    Err = true;
                            }
                            catch (Exception ee)
                            {
                                Err = true;
                                Console.WriteLine(ee.ToString());
                            }
                            i++;
                            a = i;
                        }
                        else
                            Err = true;
                    }

                    // Column names and type names alternate, one pair per column, in the order the
                    // writer produced them.
                    for (k = 0; k < c; k++)
                    {
                        if (!Err)
                        {
                            while (i < sss.Length && sss[i] != cSeparator) i++;

                            if (i < sss.Length && i != a)
                            {
                                cName[k] = new String(sss, a, i - a);
                                i++;
                                a = i;
                            }
                            else
                                Err = true;
                        }

                        if (!Err)
                        {
                            while (i < sss.Length && sss[i] != cSeparator) i++;

                            if (i < sss.Length && i != a)
                            {
                                cType[k] = new String(sss, a, i - a);
                                i++;
                                a = i;
                            }
                            else
                                Err = true;
                        }
                    }

                    if (!Err)
                    {
                        dt = new DataTable(nazwatab);
                        for (k = 0; k < c; k++)
                        {
                            // A type name that doesn't resolve aborts the whole parse rather than
                            // leaving a column untyped.
                            Type typKolumny = TypKolumny(cType[k]);
                            if (typKolumny == null)
                            {
                                Err = true;
                                break;
                            }
                            dt.Columns.Add(cName[k], typKolumny);
                        }

                        // A table is added only when all its columns resolved. This keeps
                        // Tables[r] equal to the r-th table, which the row loop below indexes.
                        if (!Err)
                            dsWynik.Tables.Add(dt);
                    }

                    for (int j = 0; j < d; j++)
                    {
                        if (!Err)
                        {
                            // Tables[r] exists here because Err is still false, which means every
                            // table up to r was added.
                            row = dsWynik.Tables[r].NewRow();

                            for (k = 0; k < c; k++)
                            {
                                if (!Err)
                                {
                                    while (i < sss.Length && sss[i] != cSeparator) i++;

                                    // An empty field is the writer's form of DBNull for non-string
                                    // columns. A string column never arrives empty, because the
                                    // writer always quotes it.
                                    if (i != a)
                                    {
                                        try
                                        {
                                            switch (cType[k])
                                            {
                                                // Each case reverses the writer's text form for that
                                                // type name; booleans round-trip as True/False.
                                                case "System.Boolean":
                                                    row[k] = Boolean.Parse(new String(sss, a, i - a));
                                                    break;
                                                case "System.Byte":
                                                    row[k] = Byte.Parse(new String(sss, a, i - a));
                                                    break;
                                                case "System.Char":
                                                    row[k] = Char.Parse(new String(sss, a, i - a));
                                                    break;
                                                case "System.DateTime":
                                                    string strDate = new String(sss, a, i - a);
                                                    string[] strings = strDate.Split(':');
                                                    // The seven colon-separated parts are read in the
                                                    // writer's order. Fewer parts or out-of-range values
                                                    // throw and set Err. The resulting DateTime has Kind
                                                    // Unspecified.
                                                    row[k] = new DateTime(Int32.Parse(strings[0]),
                                                                          Int32.Parse(strings[1]),
                                                                          Int32.Parse(strings[2]),
                                                                          Int32.Parse(strings[3]),
                                                                          Int32.Parse(strings[4]),
                                                                          Int32.Parse(strings[5]),
                                                                          Int32.Parse(strings[6]));
                                                    break;
                                                case "System.Decimal":
                                                    try
                                                    {
                                                        wsk = new String(sss, a, i - a);
                                                        // The dot the writer sent is turned back into this
                                                        // culture's currency decimal separator before
                                                        // parsing.
                                                        wsk = wsk.Replace(".", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                                                        row[k] = Decimal.Parse(wsk);
                                                    }
                                                    catch
                                                    {
                                                        // If that parse throws, dots and commas are swapped
                                                        // once and the parse is tried again, for text
                                                        // written under another culture. A second failure
                                                        // throws to the field's catch and sets Err.
                                                        if (wsk.IndexOf('.') != -1)
                                                            wsk = wsk.Replace('.', ',');
                                                        else
                                                        {
                                                            if (wsk.IndexOf(',') != -1)
                                                                wsk = wsk.Replace(',', '.');
                                                        }
                                                        row[k] = Decimal.Parse(wsk);
                                                    }
                                                    break;
                                                case "System.Double":
                                                    try
                                                    {
                                                        wsk = new String(sss, a, i - a);
                                                        // Doubles are parsed directly with the current
                                                        // culture, matching the writer's culture-dependent
                                                        // default text. On failure the dot/comma swap below
                                                        // is tried once.
                                                        row[k] = Double.Parse(wsk);
                                                    }
                                                    catch
                                                    {
                                                        if (wsk.IndexOf('.') != -1)
                                                            wsk = wsk.Replace('.', ',');
                                                        else
                                                        {
                                                            if (wsk.IndexOf(',') != -1)
                                                                wsk = wsk.Replace(',', '.');
                                                        }
                                                        row[k] = Double.Parse(wsk);
                                                    }
                                                    break;
                                                case "System.Int16":
                                                    row[k] = Int16.Parse(new String(sss, a, i - a));
                                                    break;
                                                case "System.Int32":
                                                    row[k] = Int32.Parse(new String(sss, a, i - a));
                                                    break;
                                                case "System.Int64":
                                                    row[k] = Int64.Parse(new String(sss, a, i - a));
                                                    break;
                                                case "System.SByte":
                                                    row[k] = SByte.Parse(new String(sss, a, i - a));
                                                    break;
                                                case "System.Single":
                                                    try
                                                    {
                                                        wsk = new String(sss, a, i - a);
                                                        // Uses the same two-step parse as Double, for float
                                                        // columns.
                                                        row[k] = Single.Parse(wsk);
                                                    }
                                                    catch
                                                    {
                                                        if (wsk.IndexOf('.') != -1)
                                                            wsk = wsk.Replace('.', ',');
                                                        else
                                                        {
                                                            if (wsk.IndexOf(',') != -1)
                                                                wsk = wsk.Replace(',', '.');
                                                        }
                                                        row[k] = Single.Parse(wsk);
                                                    }
                                                    break;
                                                case "System.String":
                                                    wsk = new String(sss, a, i - a);
                                                    // Strips the single quotes the writer added, so 'ab'
                                                    // becomes ab and '' becomes the empty string. A
                                                    // one-character field also becomes empty.
                                                    if (wsk.Length > 1)
                                                        row[k] = wsk.Substring(1, wsk.Length - 2);
                                                    else
                                                        row[k] = "";
                                                    break;
                                                case "System.UInt16":
                                                    row[k] = System.UInt16.Parse(new String(sss, a, i - a));
                                                    break;
                                                case "System.UInt32":
                                                    row[k] = System.UInt32.Parse(new String(sss, a, i - a));
                                                    break;
                                                case "System.UInt64":
                                                    row[k] = System.UInt64.Parse(new String(sss, a, i - a));
                                                    break;
                                                default:
                                                    // A type that TypKolumny resolved but this switch
                                                    // doesn't list, such as System.Guid, is loaded as
                                                    // DBNull.
                                                    row[k] = Convert.DBNull;
                                                    break;
                                            }
                                        }

                                        catch (Exception dd)
                                        {
                                            // A bad value sets Err, which stops the rest of this
                                            // row and all later rows and tables. This row isn't
                                            // added.
                                            Err = true;
                                            Console.WriteLine(dd.ToString());
                                        }
                                    }
                                    else
                                        row[k] = Convert.DBNull;
                                    i++;
                                    a = i;
                                }
                            }

                            if (!Err)
                                dsWynik.Tables[r].Rows.Add(row);
                        }
                    }
                }
            }
            catch (Exception dd)
            {
                // Errors outside the per-field handlers, such as a non-numeric table count, end up
                // here and make the result false.
                Err = true;
                Console.WriteLine(dd.ToString());
            }

            return !Err;
        }

        /// <summary>
        /// Resolves a writer type name such as System.Int32 to a Type, or returns null. A name
        /// containing a comma is assembly-qualified and is refused, so only types that Type.GetType
        /// finds from a plain name can load. Passing false makes GetType return null instead of
        /// throwing for an unknown type.
        /// </summary>
        private static Type TypKolumny(string nazwa)
        {
            if (nazwa == null || nazwa.IndexOf(',') != -1)
                return null;
            return Type.GetType(nazwa, false);
        }

        //////////////////////////////////////////
        // ZIP
        //////////////////////////////////////////

        public bool ZIP(ref byte[] w) 
        {
            // Compresses w in place with the Zip component and returns true on success. An empty
            // array is left as it is and counts as success. A null array throws inside the try, so
            // the method returns false.
            bool Blad = false;
            Zip zm = null;
            ZipEntry zr = null;

            try
            {
                if (w.Length == 0) { }
                else
                {
                    zm = new Zip();
                    // The component must be unlocked before use. If unlocking fails, nothing is
                    // compressed, w keeps its input and the method returns false.
                    bool success = zm.UnlockComponent("CHILKAT_UNLOCK_CODE");
                    if (!success)
                    {
                        Blad = true;
                    }

                    if (!Blad)
                    {
                        // The data goes in as a single entry named after the current tick count.
                        // The name only labels this in-memory entry.
                        zm.AppendData(System.DateTime.Now.Ticks.ToString(), w);
                        zr = zm.FirstEntry();
                        // Copy returns the entry's compressed bytes, not a whole archive. That is
                        // the form UNZIP and UNZIPSRV read back through AppendCompressed.
                        w = zr.Copy();
                    }
                }
            }

            catch (Exception e)
            {
                Blad = true;
                Console.WriteLine("Blad zipowania, wyjatek: " + e.ToString());
            }

            return !Blad;
        }

        public bool UNZIP(ref byte[] w) 
        {
            // Reverses ZIP: replaces w with the inflated form of compressed bytes made by ZIP or
            // ZIPSRV. Empty input stays empty and returns true; unlock or inflate failures return
            // false.
            bool Blad = false;
            Zip zm = null;
            ZipEntry zr = null;

            try
            {
                if (w.Length == 0) { }
                else
                {
                    zm = new Zip();
                    bool success = zm.UnlockComponent("CHILKAT_UNLOCK_CODE");
                    if (!success)
                    {
                        Blad = true;
                    }

                    if (!Blad)
                    {
                        // AppendCompressed treats w as already-compressed entry data, so Inflate
                        // yields the original bytes.
                        zm.AppendCompressed(System.DateTime.Now.Ticks.ToString(), w);
                        zr = zm.FirstEntry();
                        w = zr.Inflate();
                    }
                }
            }

            catch (Exception e)
            {
                Blad = true;
                Console.WriteLine("Blad zipowania, wyjatek: " + e.ToString());
            }

            return !Blad;
        }

        public bool UNZIPSRV(ref byte[] w, int Numer, string[] komunikaty)
        {
            // Works like UNZIP, but the entry name starts with Numer. If there is no first entry,
            // w is left as it was and the method still returns true.
            Zip zm = null;
            ZipEntry zr = null;
            bool Blad = false;

            try
            {
                if (w.Length == 0) { }
                else
                {
                    zm = new Zip();
                    bool success = zm.UnlockComponent("CHILKAT_UNLOCK_CODE");
                    if (!success)
                    {
                        Blad = true;
                    }

                    if (!Blad)
                    {
                        zm.AppendCompressed(Numer.ToString()+System.DateTime.Now.Ticks.ToString(), w);
                        zr = zm.FirstEntry();
                        if (zr != null) w = zr.Inflate();
                    }
                }
            }

            catch (Exception e)
            {
                Blad = true;
                Console.WriteLine("Blad odzipowania, wyjatek: " + e.ToString());
            }

            return !Blad;
        }

        public bool ZIPSRV(ref byte[] w)
        {
            // Uses the same steps as ZIP; only the message written on failure differs.
            Zip zm = null;
            ZipEntry zr = null;
            bool Blad = false;

            try
            {
                if (w.Length == 0) { }
                else
                {
                    zm = new Zip();
                    bool success = zm.UnlockComponent("CHILKAT_UNLOCK_CODE");
                    if (!success)
                    {
                        Blad = true;
                    }

                    if (!Blad)
                    {
                        zm.AppendData(System.DateTime.Now.Ticks.ToString(), w);
                        zr = zm.FirstEntry();
                        w = zr.Copy();
                    }
                }
            }

            catch (Exception e)
            {
                Blad = true;
                Console.WriteLine("Blad odzipowania, wyjatek: " + e.ToString());
            }

            return !Blad;
        }

        //////////////////////////////////////////
        // KAWALEK TABLIC
        //////////////////////////////////////////

        public static bool TablicaEnter(byte[] wejscie1)
        {
            // Returns true at the first byte that is a carriage return (13) or line feed (10). An
            // empty array gives false.
            for (int j = 0; j < wejscie1.Length; j++)
                if ((wejscie1[j] == 13) | wejscie1[j] == 10) return true;

            return false;
        }

        public static bool TablicaRowne(byte[] wejscie1, byte[] wejscie2)
        {
            // Compares byte by byte: arrays of different lengths are unequal, and two empty arrays
            // are equal.
            if (wejscie1.Length != wejscie2.Length)
                return false;
            else
            {
                for (int j = 0; j < wejscie1.Length; j++)
                    if (wejscie1[j] != wejscie2[j]) return false;
            }

            return true;
        }

        public static byte[] TablicaKawalek(byte[] wejscie, int pozycja)
        {
            // Returns the first pozycja bytes as a new array. When pozycja reaches or passes the
            // length, the input array itself is returned, not a copy, so writing to the result
            // also changes the input. A negative pozycja gives an empty array.
            if (pozycja >= wejscie.Length) return wejscie;
            else
            {
                if (pozycja < 0) pozycja = 0;
                byte[] o = new byte[pozycja];

                for (int j = 0; j < pozycja; j++) o[j] = wejscie[j];

                return o;
            }
        }

        public static byte[] TablicaCiecie(byte[] wejscie, int pozycja)
        {
            // Returns the bytes from pozycja to the end, so [1,2,3,4] with pozycja 1 gives
            // [2,3,4]. pozycja must not exceed the length, because the result's size is the length
            // minus pozycja.
            if (pozycja < 0) pozycja = 0;
            byte[] o = new byte[wejscie.Length - pozycja];
            Array.Copy(wejscie, pozycja, o, 0, wejscie.Length - pozycja);
            return o;
        }

        public static byte[] TablicaSuma(byte[] wejscie1, byte[] wejscie2, int Ilosc)
        {
            // Appends the first Ilosc bytes of wejscie2 to a copy of wejscie1, with Ilosc clamped
            // to 0..wejscie2.Length. [1,2] and [7,8,9] with Ilosc 2 give [1,2,7,8]; Ilosc 10 takes
            // all three bytes.
            if (Ilosc < 0) Ilosc = 0;
            if (Ilosc > wejscie2.Length) Ilosc = wejscie2.Length;
            byte[] o = new byte[wejscie1.Length + Ilosc];

            for (int j = 0; j < wejscie1.Length; j++) o[j] = wejscie1[j];

            for (int j = wejscie1.Length; j < wejscie1.Length + Ilosc; j++)
                o[j] = wejscie2[j - wejscie1.Length];

            return o;
        }


        //////////////////////////////////////////
        // MISZMASZ MIESZANYCH KONWERSJI
        //////////////////////////////////////////

        public static string KonwHex(byte weszlo)
        {
            // Splits the byte into its high and low nibbles and maps each to an uppercase hex
            // digit, always giving two characters. 171 gives a = 10 and b = 11, so "AB"; 5 gives
            // "05".
            byte a = (byte)Math.Floor((double)(weszlo / 16));
            byte b = (byte)(weszlo - 16 * a);

            string o = "";

            switch (a)
            {
                case 0:
                    o = "0";
                    break;
                case 1:
                    o = "1";
                    break;
                case 2:
                    o = "2";
                    break;
                case 3:
                    o = "3";
                    break;
                case 4:
                    o = "4";
                    break;
                case 5:
                    o = "5";
                    break;
                case 6:
                    o = "6";
                    break;
                case 7:
                    o = "7";
                    break;
                case 8:
                    o = "8";
                    break;
                case 9:
                    o = "9";
                    break;
                case 10:
                    o = "A";
                    break;
                case 11:
                    o = "B";
                    break;
                case 12:
                    o = "C";
                    break;
                case 13:
                    o = "D";
                    break;
                case 14:
                    o = "E";
                    break;
                case 15:
                    o = "F";
                    break;
            }

            switch (b)
            {
                case 0:
                    o += "0";
                    break;
                case 1:
                    o += "1";
                    break;
                case 2:
                    o += "2";
                    break;
                case 3:
                    o += "3";
                    break;
                case 4:
                    o += "4";
                    break;
                case 5:
                    o += "5";
                    break;
                case 6:
                    o += "6";
                    break;
                case 7:
                    o += "7";
                    break;
                case 8:
                    o += "8";
                    break;
                case 9:
                    o += "9";
                    break;
                case 10:
                    o += "A";
                    break;
                case 11:
                    o += "B";
                    break;
                case 12:
                    o += "C";
                    break;
                case 13:
                    o += "D";
                    break;
                case 14:
                    o += "E";
                    break;
                case 15:
                    o += "F";
                    break;
            }
            return o;
        }

        //////////////////////////////////////////
        // SZYFROWANIE I ODSZYFROWANIE
        //////////////////////////////////////////

        public string KluczeOrg()
        {
            // Generates a fresh random TripleDES key and IV, stores them in kluczmain and
            // wektormain, and returns both in uppercase hex as key:IV: with a trailing colon. With
            // the provider's default 192-bit key that is 48 hex digits, followed by 16 for the
            // 8-byte IV.
            TripleDESCryptoServiceProvider tCSP = new TripleDESCryptoServiceProvider();
            byte[] klucz;
            string wynik = "";
            tCSP.GenerateKey();
            tCSP.GenerateIV();

            klucz = tCSP.Key;
            // A byte loop counter is enough here because the key has 24 bytes and the IV 8.
            for (byte j = 0; j < klucz.Length; j++) wynik = wynik + KonwHex(klucz[j]);

            kluczmain = klucz;
            wynik = wynik + ":";

            klucz = tCSP.IV;
            wektormain = klucz;
            for (byte j = 0; j < klucz.Length; j++)
            {
                wynik = wynik + KonwHex(klucz[j]);
            }
            wynik = wynik + ":";
            return wynik;
        }

        public static int hextoint(string wejscie)
        {
            // Reads the string from its last character backwards, adding each digit times the
            // running power of 16: "1F" gives 15*1 + 1*16 = 31. It expects uppercase digits, the
            // form KonwHex writes.
            short j = Convert.ToInt16(wejscie.Length - 1), exp = 0;
            int liczba = 0, liczpow = 1;

            while (j >= 0)
            {
                switch (wejscie.Substring(j, 1))
                {
                    case "0":
                        exp = 0;
                        break;
                    case "1":
                        exp = 1;
                        break;
                    case "2":
                        exp = 2;
                        break;
                    case "3":
                        exp = 3;
                        break;
                    case "4":
                        exp = 4;
                        break;
                    case "5":
                        exp = 5;
                        break;
                    case "6":
                        exp = 6;
                        break;
                    case "7":
                        exp = 7;
                        break;
                    case "8":
                        exp = 8;
                        break;
                    case "9":
                        exp = 9;
                        break;
                    case "A":
                        exp = 10;
                        break;
                    case "B":
                        exp = 11;
                        break;
                    case "C":
                        exp = 12;
                        break;
                    case "D":
                        exp = 13;
                        break;
                    case "E":
                        exp = 14;
                        break;
                    case "F":
                        exp = 15;
                        break;
                }
                liczba += exp * liczpow;
                liczpow *= 16;
                j--;
            }
            return liczba;
        }

        public static byte[] string2byte(string wejscie)
        {
            // Turns each pair of hex characters into one byte, so "0AFF" gives [10, 255]. Each
            // step takes two characters, so the input is expected to have even length; it reverses
            // KluczeOrg's hex halves without their colons.
            byte[] wynik = new byte[wejscie.Length / 2];
            int j, k = 0;

            for (j = 0; j < wejscie.Length; j += 2)
            {
                wynik[k] = Convert.ToByte(hextoint(wejscie.Substring(j, 2)));
                k++;
            }

            return wynik;
        }


        public byte[] szyfruj(string baWejscie, string klucz, string wektor)
        {
            // Encrypts the text's UTF-8 bytes with TripleDES in the provider's default CBC mode
            // with PKCS7 padding. A klucz of "*" selects kluczmain and wektormain; otherwise klucz
            // and wektor are hex strings. A bad key or IV throws to the caller here, while a
            // failure during encryption sets SzBlad and returns an empty array.
            SzBlad = false;
            byte[] wynik;
            TripleDESCryptoServiceProvider td = new TripleDESCryptoServiceProvider();

            if (klucz != "*")
            {
                td.Key = string2byte(klucz);
                td.IV = string2byte(wektor);
            }
            else
            {
                td.Key = kluczmain;
                td.IV = wektormain;
            }

            ICryptoTransform IC = td.CreateEncryptor();

            try
            {
                byte[] dane = System.Text.Encoding.UTF8.GetBytes(baWejscie); // odszyfruj reads the text back as UTF-8
                wynik = IC.TransformFinalBlock(dane, 0, dane.Length);
            }
            catch
            {
                SzBlad = true;
                wynik = new byte[0];
            }

            return wynik;
        }

        public byte[] szyfruj(byte[] baWejscie, string klucz, string wektor)
        {
            // Uses the same key choice and cipher as the string overload, but a bad hex key or IV
            // is also caught: it sets SzBlad and returns an empty array.
            SzBlad = false;
            byte[] wynik;
            TripleDESCryptoServiceProvider td = new TripleDESCryptoServiceProvider();

            if (klucz != "*")
            {
                try
                {
                    td.Key = string2byte(klucz);
                    td.IV = string2byte(wektor);
                }
                catch
                {
                    SzBlad = true;
                    return new byte[0];
                }
            }
            else
            {
                try
                {
                    td.Key = kluczmain;
                    td.IV = wektormain;
                }
                catch
                {
                    SzBlad = true;
                    return new byte[0];
                }                
            }

            ICryptoTransform IC = td.CreateEncryptor();

            try
            {
                wynik = IC.TransformFinalBlock(baWejscie, 0, baWejscie.Length);
            }
            catch
            {
                SzBlad = true;
                wynik = new byte[0];
            }

            return wynik;
        }

        public byte[] md5(byte[] wejscie)
        {
            // Returns the 16-byte MD5 hash of the bytes. A failure, such as null input, sets
            // SzBlad and returns an empty array.
            SzBlad = false;
            byte[] wynik;
            
            MD5 md5 = new MD5CryptoServiceProvider();

            try
            {
                wynik = md5.ComputeHash(wejscie);
            }
            catch
            {
                SzBlad = true;
                wynik = new byte[0];
            }

            return wynik;
        }

        public byte[] md5(string wejscie1)
        {
            SzBlad = false;
            byte[] wynik;
            // The text is encoded as ASCII, so any character outside ASCII becomes '?' before
            // hashing.
            byte[] wejscie = System.Text.Encoding.ASCII.GetBytes(wejscie1);

            MD5 md5 = new MD5CryptoServiceProvider();

            try
            {
                wynik = md5.ComputeHash(wejscie);
            }
            catch
            {
                SzBlad = true;
                wynik = new byte[0];
            }

            return wynik;
        }

        /// <summary>
        /// Funkcja odszyfrowuje plik wejsciowy.
        /// </summary>
        /// <param name="baWejscie">Tablica plik wejsciowy do odszyfrowania.</param>
        /// <param name="klucz">Klucz zapisany szesnastkowo; "*" oznacza klucz i wektor obiektu.</param>
        /// <param name="wektor">Wektor inicjalizujący zapisany szesnastkowo.</param>
        /// <returns>Odszyfrowany tekst (UTF8) lub pusty ciąg przy błędzie.</returns>
        public string odszyfruj(byte[] baWejscie, string klucz, string wektor)
        {
            // Also clears OpisBledu. A decrypt failure, such as a wrong key or bad padding, stores
            // its text with the prefix ODSZ.01. Problems with the hex key or IV, which come before
            // the try, throw to the caller.
            SzBlad = false;
            OpisBledu = "";
            string wynik;
            TripleDESCryptoServiceProvider td = new TripleDESCryptoServiceProvider();

            if (klucz != "*")
            {
                td.Key = string2byte(klucz);
                td.IV = string2byte(wektor);
            }
            else
            {
                td.Key = kluczmain;
                td.IV = wektormain;
            }

            ICryptoTransform IC = td.CreateDecryptor();
            try
            {
                wynik = System.Text.Encoding.UTF8.GetString(IC.TransformFinalBlock(baWejscie, 0, baWejscie.Length));
            }
            catch (Exception ee)
            {
                SzBlad = true;
                wynik = "";
                OpisBledu = "ODSZ.01 " + ee.ToString();
            }
            return wynik;
        }

        /// <summary>
        /// Returns line i, counted from 1, where each line ends at byte 10. Each byte becomes the
        /// char with the same code, so multi-byte UTF-8 isn't decoded and a carriage return stays
        /// at the end of the line. For "ab\ncd", i = 2 gives "cd"; an i of 0 or less, or past the
        /// last line, gives an empty string.
        /// </summary>
        public string tekst(byte[] we, int i)
        {
            string w = "";
            int l = 1;

            for (int j = 0; j < we.Length; j++)
            {
                if (we[j] == 10) l++;
                if (i == l && we[j] != 10) w += Convert.ToChar(we[j]);
                if (l > i) break;
            }

            return w;
        }

        public byte[] odszyfrujb(byte[] baWejscie, string klucz, string wektor)
        {
            // Decrypts with the same key choice as odszyfruj but returns the raw plaintext bytes.
            // Every failure is caught, sets SzBlad and returns an empty array: ODSZB.01 marks a
            // bad hex key or IV, ODSZB.02 a bad stored pair, and ODSZB.03 a failed decrypt.
            SzBlad = false;
            OpisBledu = "";
            byte[] wynik;
            TripleDESCryptoServiceProvider td = new TripleDESCryptoServiceProvider();

            if (klucz != "*")
            {
                try
                {
                    td.Key = string2byte(klucz);
                    td.IV = string2byte(wektor);
                }
                catch (Exception ee)
                {
                    SzBlad = true;
                    OpisBledu = "ODSZB.01 " + ee.ToString();
                    return new byte[0];
                }
            }
            else
            {
                try
                {
                    td.Key = kluczmain;
                    td.IV = wektormain;
                }
                catch (Exception ee)
                {
                    SzBlad = true;
                    OpisBledu = "ODSZB.02 " + ee.ToString();
                    return new byte[0];
                }
            }

            ICryptoTransform IC = td.CreateDecryptor();
            try
            {
                wynik = (IC.TransformFinalBlock(baWejscie, 0, baWejscie.Length));
            }
            catch (Exception ee)
            {
                SzBlad = true;
                wynik = new byte[0];
                OpisBledu = "ODSZB.03 " + ee.ToString();
            }

            return wynik;
        }

        /// <summary>
        /// Holds the text of the last decrypt error. odszyfruj and odszyfrujb reset it at their
        /// start; the encrypt and hash methods leave it unchanged.
        /// </summary>
        public string OpisBledu = "";

        /// <summary>
        /// Uses the given hex key and IV as the "*" pair. Their lengths aren't checked here; a
        /// wrong size shows up only when a crypto call assigns them to the provider.
        /// </summary>
        public Szyfry(string klucz, string wektor)
        {
            kluczmain = string2byte(klucz);
            wektormain = string2byte(wektor);
            SzBlad = false;
        }

        /// <summary>
        /// Starts with a freshly generated random pair, so data encrypted with "*" by this instance
        /// needs the same kluczmain and wektormain to be decrypted.
        /// </summary>
        public Szyfry()
        {
            KluczeOrg();
            SzBlad = false;
        }
    }
}
