/*
 * Reads, decodes and builds licence data, and writes licence order files. A licence comes in as
 * bytes from a file, an array or a sized copy. Decode turns those bytes into public fields:
 * licence number, NIP, validity and upgrade dates, a packed permission number that yields the
 * m_cUprawnienia flags and the m_iIleKas and m_iIleBonownikow counts, and optional trailing lines
 * for the sodex values, klucz, wektor and NumerUnikatowy. UtworzPusta fills the same fields
 * directly for a 30-day licence and builds matching bytes with zapset, which is the inverse of
 * odset. ZamowLicencjeSzef writes an order as a DBF-style file: the header from the Fields table
 * first, then one appended record.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

namespace CNNET
{
    /// <summary>
    /// Holds the decoded values as public fields, which callers read after a CzytajLicencje or
    /// UstawLicencje call, or after UtworzPusta.
    /// </summary>
    public class CzytnikLicencji
    {


        /// <summary>
        /// Indexes into Fields, used by ZapiszZamowienieSzef to look up each column's width. They
        /// must follow the array order: c_byWydany = 28 is the entry after REZ1–REZ10 at 18–27.
        /// </summary>
        private const byte c_byNazwa = 0;
        private const byte c_byDealer = 1;
        private const byte c_byUlica = 2;
        private const byte c_byMiasto = 3;
        private const byte c_byNip = 4;
        private const byte c_byNrLicencji = 5;
        private const byte c_byNipCyfra = 6;
        private const byte c_byUpgrade = 7;
        private const byte c_byWazna = 8;
        private const byte c_byIleKas = 9;
        private const byte c_byWydany = 28;
        private const byte c_byJProgram = 29;
        private const byte c_byFaktura = 30;

        /// <summary>
        /// Starts as Brak. The read methods set it to Odczytana and UtworzPusta sets it to
        /// Trzydziestodniowa.
        /// </summary>
        private EnumLicencjaStan m_lsStatus;

        public EnumLicencjaStan Status
        {
            get { return m_lsStatus; }
        }

        /// <summary>
        /// Filled through odset, so these doubles hold whole numbers.
        /// </summary>
        public double m_dNumerLicencji;
        public double m_dNip;
        /// <summary>
        /// Packed permission number. Each of the six lowest decimal digits carries three flags with
        /// weights 4, 2 and 1, and the digits above the seventh give m_iIleKas.
        /// </summary>
        public double m_dLiczbaInterfejsow;
        public int m_iIleKas;
        public int m_iIleBonownikow;
        /// <summary>
        /// 'T'/'N' flags. Decode replaces the array with 21 entries and UtworzPusta with 18, and
        /// only indexes 0–17 are ever set from the packed number.
        /// </summary>
        public char[] m_cUprawnienia = new char[18];
        public DateTime m_dtWazna;
        public DateTime m_dtUpgrade;
        /// <summary>
        /// Either the raw bytes or, after Decode, the hex-decoded bytes. m_iRozmiar is set by the
        /// file read, UstawLicencje and UtworzPusta, but not by CzytajLicencje(byte[]).
        /// </summary>
        public byte[] m_byLicencja;
        public int m_iRozmiar;
        /// <summary>
        /// Set by Decode from the second optional trailing line through Szyfry.string2byte. They
        /// stay null when the licence ends before that line.
        /// </summary>
        public byte[] wektor;
        public byte[] klucz;
        /// <summary>
        /// Optional trailing values. Each stays 0 when the licence has no line for it.
        /// </summary>
        public int sodex1 = 0;
        public int sodex2 = 0;
        public int sodex3 = 0;
        public int zamki = 0;
        public int zasoby = 0;
        public int chartnetFull = 0;
        public long NumerUnikatowy = 0;

        /// <summary>
        /// Column layout of the order record. Each Offset is the previous Offset plus its width
        /// (1+50=51 for DEALER, up to 304+30=334 where FA ends). Offsets start at 1 because the
        /// record written by ZapiszZamowienieSzef opens with one byte before NAZWA. The order must
        /// match the c_by constants and the write order in ZapiszZamowienieSzef.
        /// </summary>
        private FieldInfo[] Fields =
        {
            new FieldInfo("NAZWA", 67, 1, 50),
            new FieldInfo("DEALER", 67, 51, 50),
            new FieldInfo("ULICA", 67, 101, 40),
            new FieldInfo("MIASTO", 67, 141, 40),
            new FieldInfo("NIP", 67, 181, 40),
            new FieldInfo("NRLICENCJI", 78, 221, 14),
            new FieldInfo("NIPCYFRA", 78, 235, 15),
            new FieldInfo("UPGRADE", 68, 250, 8),
            new FieldInfo("WAZNA", 68, 258, 8),
            new FieldInfo("ILEKAS", 78, 266, 2),
            new FieldInfo("DOZOWNIKI", 76, 268, 1),
            new FieldInfo("WAGA", 76, 269, 1),
            new FieldInfo("POLCARD", 76, 270, 1),
            new FieldInfo("HOTEL", 76, 271, 1),
            new FieldInfo("FK", 76, 272, 1),
            new FieldInfo("SHARP", 76, 273, 1),
            new FieldInfo("OPTIMUS", 76, 274, 1),
            new FieldInfo("ELZAB", 76, 275, 1),
            new FieldInfo("REZ1", 76, 276, 1),
            new FieldInfo("REZ2", 76, 277, 1),
            new FieldInfo("REZ3", 76, 278, 1),
            new FieldInfo("REZ4", 76, 279, 1),
            new FieldInfo("REZ5", 76, 280, 1),
            new FieldInfo("REZ6", 76, 281, 1),
            new FieldInfo("REZ7", 76, 282, 1),
            new FieldInfo("REZ8", 76, 283, 1),
            new FieldInfo("REZ9", 76, 284, 1),
            new FieldInfo("REZ10", 76, 285, 1),
            new FieldInfo("WYDANY", 68, 286, 8),
            new FieldInfo("JPROGRAM", 67, 294, 10),
            new FieldInfo("FA", 67, 304, 30)
        };


        /// <summary>
        /// Both dates start at 2001-01-01, the same base to which Decode adds its day counts.
        /// </summary>
        public CzytnikLicencji()
        {
            m_dtWazna = new DateTime(2001, 1, 1);
            m_dtUpgrade = new DateTime(2001, 1, 1);
            m_lsStatus = EnumLicencjaStan.Brak;
        }


        // Czytanie licencji z pliku
        public void CzytajLicencje(string strFileName)
        {
            FileStream fsLicencje;

            // If the file cannot be opened, the method returns with every field and Status
            // unchanged.
            try
            {
                fsLicencje = new FileStream(strFileName, FileMode.Open, FileAccess.Read);
            }
            catch
            {
                return;
            }
            try
            {
                // Sizes the buffer to the whole file and reads it with one Read call.
                m_iRozmiar = (int) fsLicencje.Length;
                m_byLicencja = new byte[m_iRozmiar];
                fsLicencje.Read(m_byLicencja, 0, m_iRozmiar);
            }
            finally
            {
                // Closing in finally releases the file even if reading throws. That exception
                // still propagates, so Decode and the status change are skipped.
                fsLicencje.Close();
            }
            // Status becomes Odczytana whether or not Decode got values out, because Decode
            // catches its own exceptions.
            Decode();
            m_lsStatus = EnumLicencjaStan.Odczytana;
        }


        // Czytanie licencji z tablicy
        public void CzytajLicencje(byte[] byLicencja)
        {
            // Keeps the caller's array by reference. On the hex path Decode replaces it with a new
            // array, and on the line path the caller's array itself stays as m_byLicencja.
            m_byLicencja = byLicencja;
            Decode();
            m_lsStatus = EnumLicencjaStan.Odczytana;
        }


        public void UstawLicencje(int iSize, byte[] byLicencja)
        {
            if (m_byLicencja != null)
                m_byLicencja = null;
            m_iRozmiar = iSize;
            m_byLicencja = new byte[iSize];
            // Copies into a fresh array of iSize bytes. A longer byLicencja makes CopyTo throw,
            // and a shorter one leaves trailing zero bytes.
            byLicencja.CopyTo(m_byLicencja, 0);
            Decode();
            m_lsStatus = EnumLicencjaStan.Odczytana;
        }


        /// <summary>
        /// Maps an ASCII hex digit to 0–15: '0'..'9' minus 0x30 and 'A'..'F' minus 0x37 ('A' 0x41 →
        /// 10). Lowercase letters and any other byte give 0.
        /// </summary>
        private byte PrzekodujBajt(byte Weszlo)
        {
            switch (Weszlo)
            {
                case 0x30:
                case 0x31:
                case 0x32:
                case 0x33:
                case 0x34:
                case 0x35:
                case 0x36:
                case 0x37:
                case 0x38:
                case 0x39:
                    return (byte) (Weszlo - 0x30);
                case 0x41:
                case 0x42:
                case 0x43:
                case 0x44:
                case 0x45:
                case 0x46:
                    return (byte) (Weszlo - 0x37);
                default:
                    return 0;
            }
        }


        // Dekodowanie licencji szefa
        private void Decode()
        {
            // Decoding runs in one try block. Any failure, such as a short buffer, an index past
            // cByte or a Substring out of range, stops decoding silently, and fields set before it
            // keep their new values.
            try
            {
                // A line-feed byte anywhere means the buffer is already in line form. Without one,
                // the buffer is treated as hex text.
                bool b_szyfrowana = false;
                int i1;
                for (i1 = 0; i1 < m_byLicencja.Length; i1++)
                    if (m_byLicencja[i1] == 10)
                    {
                        b_szyfrowana = true;
                        break;
                    }

                int i0 = 0;
                if (!b_szyfrowana)
                {
                    byte[] dest = new byte[m_byLicencja.Length];

                    // Each pair of hex characters becomes one byte, high nibble first: "8F" →
                    // 8*16+15 = 143. With an odd length, the final character is a high nibble with
                    // a low nibble of 0.
                    for (int i2 = 0; i2 < m_byLicencja.Length; i2 += 2)
                    {
                        dest[i0] = (byte) (16*PrzekodujBajt(m_byLicencja[i2]) +
                                           ((i2 >= m_byLicencja.Length - 1) ? 0 : PrzekodujBajt(m_byLicencja[i2 + 1])));
                        i0++;
                    }
                    // Keeps i0-1 bytes, so the last decoded byte is dropped. For example, 10 hex
                    // characters decode to 5 bytes and 4 are kept.
                    m_byLicencja = new byte[i0 - 1];
                    Array.Copy(dest, m_byLicencja, i0 - 1);
                }

                string c_s = "";
                byte[] cByte = new byte[m_byLicencja.Length + 1];
                int i5 = 0;
                int i10 = 0;
                int i3 = 0;
                // All 21 flags are reset to 'N' first, so any flag the packed number does not set
                // reads as 'N'.
                m_cUprawnienia = new char[21];
                for (i1 = 0; i1 < 21; i1++)
                    m_cUprawnienia[i1] = 'N';
                // Empty input ends Decode through the catch at the bottom. On the hex path it
                // fails earlier, when the empty buffer gives a negative array size.
                if (m_byLicencja == null || m_byLicencja.Length == 0) throw new Exception("Brak licencji lub licencja pusta.");
                // Copies bytes into cByte from index 0 and restarts at 0 after each CR LF, until
                // 12 lines have ended. cByte then starts with the twelfth line, where UtworzPusta
                // puts the plain values after one header line, nine text lines and one other
                // encoded line. Bytes beyond that line's length keep older content. A CR LF in the
                // first two bytes is not counted because of i5 > 1.
                do
                {
                    cByte[i10] = m_byLicencja[i5];
                    if (i5 > 1)
                    {
                        if (m_byLicencja[i5] == 10 && m_byLicencja[i5 - 1] == 13)
                        {
                            i10 = -1;
                            i3++;
                        }
                    }
                    i10++;
                    i5++;
                } while (!((i3 == 12) || (i10 >= cByte.Length) || (i5 >= m_byLicencja.Length)));
                // The twelfth line holds five 8-byte odset groups: licence number, validity days,
                // upgrade days, NIP and packed permissions.
                for (i1 = 0; i1 < 8; i1++)
                    c_s += (char) cByte[i1];

                m_dNumerLicencji = odset(c_s);
                c_s = "";

                for (i1 = 8; i1 < 16; i1++)
                    c_s += (char)cByte[i1];
                m_dtWazna = new DateTime(2001,1,1);
                // Adds the day count to 2001-01-01, so a count of 30 gives 2001-01-31.
                m_dtWazna = m_dtWazna.AddDays(odset(c_s));

                c_s = "";

                for (i1 = 16; i1 < 24; i1++)
                    c_s += (char) cByte[i1];
                m_dtUpgrade = new DateTime(2001, 1, 1);
                m_dtUpgrade = m_dtUpgrade.AddDays(odset(c_s));

                c_s = "";

                for (i1 = 24; i1 < 32; i1++)
                    c_s += (char) cByte[i1];

               
                m_dNip = odset(c_s);
                c_s = "";

                for (i1 = 32; i1 < 40; i1++)
                    c_s += (char) cByte[i1];

                m_dLiczbaInterfejsow = odset(c_s);
                int sum1 = (int) m_dLiczbaInterfejsow;
                int inInt;
                int mnoznik = 1; //(10**i)
                // Walks the triples from i1 = 5 (units digit) down to 0 (10^5 digit). Each digit
                // is split into flags i1*3 (weight 4), i1*3+1 (weight 2) and i1*3+2 (weight 1),
                // and every set bit is subtracted from sum1. For 30777774, the digit 4 sets flag
                // 15 only and each 7 sets a full triple.
                for (i1 = 5; i1 >= 0; i1--)
                {
                    inInt = (int) ((sum1%(mnoznik*10))/mnoznik);
                    if ((inInt/4) != 0)
                    {
                        m_cUprawnienia[i1*3] = 'T';
                        inInt -= 4;
                        sum1 -= 4*mnoznik;
                    }
                    if (((inInt)/2)!=0)
                    {
                        m_cUprawnienia[i1*3 + 1] = 'T';
                        inInt -= 2;
                        sum1 -= 2*mnoznik;
                    }
                    if (inInt != 0)
                    {
                        m_cUprawnienia[i1*3 + 2] = 'T';
                        sum1 -= mnoznik;
                    }
                    mnoznik *=  10;
                }
                // After the loop mnoznik is 10^6 and sum1 holds only the higher digits, so
                // dividing by 10^7 skips the seventh digit, matching UtworzPusta's m_iIleKas * i2
                // * 10. Example: 30000000 / 10^7 = 3.
                m_iIleKas = (int)(sum1/(mnoznik*10));
                mnoznik = 1;
                m_iIleBonownikow = 0;
                // Reads flags 11–15 as a 5-bit binary number with flag 15 as the lowest bit,
                // matching Bity's most-significant-first layout. All five 'T' give 31.
                for (i1 = 15; i1 > 10; i1--)
                {
                    if (m_cUprawnienia[i1] == 'T') m_iIleBonownikow += mnoznik;
                    mnoznik *= 2;
                }
                // First optional block. It reads six more lines and uses the first 24 bytes of the
                // sixth line as three odset groups for sodex1–sodex3. If the data ends sooner they
                // are left unchanged, which is what happens with UtworzPusta's output, since it
                // has only five lines after the twelfth.
                if (i5 < m_byLicencja.Length)
                {
                    i3 = 0;
                    i10 = 0;
                    do
                    {
                        cByte[i10] = m_byLicencja[i5];
                        if (i5 > 1 && m_byLicencja[i5] == 10 && m_byLicencja[i5 - 1] == 13)
                        {
                            i10 = -1;
                            i3++;
                        }
                        i10++;
                        i5++;
                    } while (!((i3 == 6) || (i5 >= m_byLicencja.Length)));
                    if (i3 == 6)
                    {
                        c_s = "";
                        for (i1 = 0; i1 < 8; i1++)
                            c_s += (char) cByte[i1];
                        sodex1 = Convert.ToInt32(odset(c_s));
                        c_s = "";
                        for (i1 = 8; i1 < 16; i1++)
                            c_s += (char) cByte[i1];
                        sodex2 = Convert.ToInt32(odset(c_s));
                        c_s = "";
                        for (i1 = 16; i1 < 24; i1++)
                            c_s += (char) cByte[i1];
                        sodex3 = Convert.ToInt32(odset(c_s));
                    }                 
                }
                if (i5 < m_byLicencja.Length)
                {
                    i3 = 0;
                    i10 = 0;
                    do
                    {
                        cByte[i10] = m_byLicencja[i5];
                        if (i5 > 1 && m_byLicencja[i5] == 10 && m_byLicencja[i5 - 1] == 13)
                        {
                            i10 = -1;
                            i3++;
                        }
                        i10++;
                        i5++;
                    } while (!((i3 == 1) || (i5 >= m_byLicencja.Length)));
                    // Each 8-byte group in cByte, across the whole buffer and not only the current
                    // line, is odset-decoded to a character code. The first 48 characters become
                    // klucz and characters 49–64 become wektor, so character 48 is not used. Fewer
                    // than 65 characters makes Substring throw, which ends Decode.
                    int j = 0;
                    string codes = "";
                    while (j + 7 < cByte.Length)
                    {
                        c_s = "";
                        for (int i = j; i < j + 8; i++)
                            c_s += (char) cByte[i];
                        codes = codes + Convert.ToChar(Convert.ToInt32(odset(c_s)));
                        j += 8;
                    }
                    klucz = Szyfry.string2byte(codes.Substring(0, 48));
                    wektor = Szyfry.string2byte(codes.Substring(49, 16));
                }
                // The next line gives three odset groups: zamki, zasoby and chartnetFull.
                if (i5 < m_byLicencja.Length)
                {
                    i3 = 0;
                    i10 = 0;
                    do
                    {
                        cByte[i10] = m_byLicencja[i5];
                        if (i5 > 1 && m_byLicencja[i5] == 10 && m_byLicencja[i5 - 1] == 13)
                        {
                            i10 = -1;
                            i3++;
                        }
                        i10++;
                        i5++;
                    } while (!((i3 == 1) || (i5 >= m_byLicencja.Length)));
                    c_s = "";
                    for (i1 = 0; i1 < 8; i1++)
                        c_s += (char) cByte[i1];
                    zamki = Convert.ToInt32(odset(c_s));
                    c_s = "";
                    for (i1 = 8; i1 < 16; i1++)
                        c_s += (char) cByte[i1];
                    zasoby = Convert.ToInt32(odset(c_s));
                    c_s = "";
                    for (i1 = 16; i1 < 24; i1++)
                        c_s += (char) cByte[i1];
                    chartnetFull = Convert.ToInt32(odset(c_s));
                }
                // The last line read gives NumerUnikatowy from its first odset group, as a long.
                if (i5 < m_byLicencja.Length)
                {
                    i3 = 0;
                    i10 = 0;
                    do
                    {
                        cByte[i10] = m_byLicencja[i5];
                        if (i5 > 1 && m_byLicencja[i5] == 10 && m_byLicencja[i5 - 1] == 13)
                        {
                            i10 = -1;
                            i3++;
                        }
                        i10++;
                        i5++;
                    } while (!((i3 == 1) || (i5 >= m_byLicencja.Length)));
                    c_s = "";
                    for (i1 = 0; i1 < 8; i1++)
                        c_s += (char) cByte[i1];
                    NumerUnikatowy = Convert.ToInt64(odset(c_s));
                }
            }
            catch (Exception)
            {

            }
        }
  
        /// <summary>
        /// Reads up to 8 characters as a base-100 number. Each character is a digit worth its code
        /// minus 143 (0x8F), and codes below 143 count as 0. Shorter input is left-padded with
        /// 0x8F, and the rightmost character is the units digit. Example: six 0x8F characters, then
        /// 0x90 and 0x91, give 1*100 + 2 = 102. For longer input only the first 8 characters count.
        /// </summary>
        private double odset(string xxwe)
        {
            double xsume;
            double xwykladnik;
            int xk;
            int xtmp;
            string xs1 = "";
            xk = 7;
            for (int i1 = xxwe.Length - 1; i1 >= 0; i1--)
            {
                xs1 = xxwe[i1] + xs1;
                xk--;
            }
            while (xk >= 0)
            {
                xs1 = '\x8F' + xs1;
                xk--;
            }
            xk = 7;
            xsume = 0;
            xwykladnik = 1;
            while (xk >= 0)
            {
                xtmp = (xs1[xk]) ;
                if (xtmp < 0)
                   xtmp += 256;
               xsume += (xwykladnik) * Math.Max(0,(xtmp - 143));
                xwykladnik = 100*xwykladnik;
                xk--;
            }
            return xsume;
        }

        /// <summary>
        /// Inverse of odset. Takes the integer part in decimal, makes one character (0x8F plus the
        /// value) from each two digits starting at the right, and left-pads to 8 with 0x8E, which
        /// odset reads as 0. Example: 19999999 → groups 99, 99, 99, 19 → codes 242, 242, 242, 162
        /// after four 0x8E characters; odset returns 19999999.
        /// </summary>
        private string zapset(double dValue)
        {
            char b;
            string cs1;

            string c_s = ((int)dValue).ToString();
            c_s = c_s.TrimEnd(new char[] { ' ' });
            c_s = c_s.TrimStart(new char[] { ' ' });
            string xs = "";
            for (int i = c_s.Length - 1; i >= 0; i -= 2)
            {
                cs1 = c_s.Substring((Math.Max(0, i - 1)), ((i > 0 ? 2 : 1)));
                b = '\x8F';
                b += (char)(Convert.ToInt16(cs1));
                xs = b + xs;
            }
            while (xs.Length < 8)
                xs = '\x8E' + xs;
            return xs;
        }

        /// <summary>
        /// Writes the binary digits as 'T'/'N', most significant first, left-padded with 'N' to at
        /// least five. Examples: 31 → TTTTT, 5 → NNTNT, 0 → NNNNN. Values above 31 give longer
        /// strings.
        /// </summary>
        private string Bity(int iLiczba)
        {
            string liczba = "";

            while (iLiczba > 0)
            {
                if (iLiczba % 2 == 0) liczba = 'N' + liczba;
                else liczba = 'T' + liczba;
                iLiczba = iLiczba / 2;
            }
            while (liczba.Length < 5) liczba = 'N' + liczba;
            return liczba;
        }

        /// <summary>
        /// Builds a 30-day licence from fixed sample company data and sets the fields directly,
        /// without Decode. The bytes follow the line layout Decode reads: a header line, nine text
        /// lines, then seven lines of five zapset groups. Only the second of those seven lines, the
        /// twelfth overall, holds the plain values counted from 2001-01-01.
        /// </summary>
        public void UtworzPusta()
        {

            string sNazwa = "Firma Testowa";
            string sDealer = "Firma Gastronomiczna 'Kucharek 6'";
            string sUlica = "Ul. Centralna 7";
            string sMiasto = "Warszawa";
            string sFaktura = "";
            string sJProgram = "SZEF";
            string sIleBonownikow;
            int i1, i2, i3;
            DateTime dt1;
            TimeSpan ts1;

            // Both dates are 30 days from now, time of day included. zapset later truncates the
            // day counts to whole days.
            m_dtWazna = DateTime.Now.AddDays(30);
            m_dtUpgrade = DateTime.Now.AddDays(30);
            m_dNumerLicencji = 19999999;
            m_dNip = Convert.ToDouble(1234567890);

            // Sets 18 flags: 0–10 'T', 11–15 from Bity(31) (all 'T'), and 16–17 'N'.
            m_cUprawnienia = new char[18];
            m_iIleKas = 3; 
            m_iIleBonownikow = 31;
            sIleBonownikow = Bity(m_iIleBonownikow);
            m_cUprawnienia[0] = m_cUprawnienia[1] = m_cUprawnienia[2] = m_cUprawnienia[3] = 'T'; //dozowniki
            m_cUprawnienia[4] = 'T'; //waga
            m_cUprawnienia[5] = 'T'; //polcard, hotel
            m_cUprawnienia[6] = 'T'; //fiskalne
            m_cUprawnienia[7] = 'T'; //fiskalne
            m_cUprawnienia[8] = 'T'; //fiskalne
            m_cUprawnienia[9] = 'T'; //fiskalne
            m_cUprawnienia[10] = 'T'; //rezerwowe
            for (i1 = 0; i1 < sIleBonownikow.Length; i1++) //bonownicy
                m_cUprawnienia[11 + i1] = sIleBonownikow[i1];
            m_cUprawnienia[10 + 6] = 'N';
            m_cUprawnienia[10 + 7] = 'N';
            i2 = 1;
            i2 = 1;
            m_dLiczbaInterfejsow = 0;
            // Packs the flags from i1 = 17 down. (i1+1)%3 gives weight 1 for 17, 2 for 16 and 4
            // for 15, after which i2 is multiplied by 10, so each triple forms one decimal digit
            // with 15–17 the lowest. Here triples 0–4 give 7 each and 15–17 give 4, so the sum is
            // 777774 and i2 ends at 10^6.
            for (i1 = 17; i1 >= 0; i1--)
            {
                switch ((i1+1)%3)
                {
                    case 0: i3 = 1; break;
                    case 2: i3 = 2; break;
                    default: i3 = 4; break;
                }
                m_dLiczbaInterfejsow += ((m_cUprawnienia[i1] == 'T') ? 1 : 0) * i3 * i2;
                if (i3 == 4) i2 *= 10;
            }
            // Places the till count one digit above the flags: 3 * 10^6 * 10 + 777774 = 30777774,
            // which Decode divides back by 10^7.
            m_dLiczbaInterfejsow += m_iIleKas * i2 * 10;
            StringBuilder c1 = new StringBuilder();
            // Plain header line: the number right-aligned in 10 characters, both dates as
            // yyyy.MM.dd, the 18 flag characters, then the count in 2 characters.
            c1.Append(string.Format("{0,10}", m_dNumerLicencji));
            c1.Append((m_dtWazna).ToString("yyyy.MM.dd"));
            c1.Append((m_dtUpgrade).ToString("yyyy.MM.dd"));
            foreach (char c in m_cUprawnienia) c1.Append(c);
            c1.Append(string.Format("{0,2}\r\n", m_iIleBonownikow));

            c1.Append(sNazwa + '\r' + '\n');
            c1.Append(sDealer + '\r' + '\n');
            c1.Append(sUlica + '\r' + '\n');
            c1.Append(sMiasto + '\r' + '\n');
            c1.Append(string.Format("{0,15}\r\n", m_dNip));
            c1.Append((DateTime.Now).ToString("yyyy.MM.dd") + '\r' + '\n');
            c1.Append(sFaktura + '\r' + '\n');
            c1.Append(sJProgram + '\r' + '\n');
            c1.Append(string.Format("{0,2}\r\n", m_iIleKas));
            {
                // Eleventh line, with shifted values (number+1, days from 2000-01-01, NIP+3,
                // packed number minus 5). Decode reads past it.
                c1.Append(zapset(m_dNumerLicencji + 1));
                dt1 = new DateTime(2000, 1, 1);
                ts1 = m_dtWazna.Subtract(dt1);
                c1.Append(zapset(ts1.TotalDays));
                ts1 = m_dtUpgrade.Subtract(dt1);
                c1.Append(zapset(ts1.TotalDays));
                c1.Append(zapset(m_dNip + 3));
                c1.Append(zapset(m_dLiczbaInterfejsow - 5)); c1.Append('\r'); c1.Append('\n');

                // Twelfth line, the one Decode's first block reads: the plain number, day counts
                // since 2001-01-01, the NIP and the packed number.
                c1.Append(zapset(m_dNumerLicencji));
                dt1 = new DateTime(2001, 1, 1);
                ts1 = m_dtWazna.Subtract(dt1);
                c1.Append(zapset(ts1.TotalDays));
                ts1 = m_dtUpgrade.Subtract(dt1);
                c1.Append(zapset(ts1.TotalDays));
                c1.Append(zapset(m_dNip));
                c1.Append(zapset(m_dLiczbaInterfejsow)); c1.Append('\r'); c1.Append('\n');

                // The five remaining lines use other shifts and base dates. Decode needs six lines
                // after the twelfth for the sodex values, so those fields keep their defaults.
                c1.Append(zapset(m_dNumerLicencji + 11));
                dt1 = new DateTime(2001, 2, 1);
                ts1 = m_dtWazna.Subtract(dt1);
                c1.Append(zapset(ts1.TotalDays));
                ts1 = m_dtUpgrade.Subtract(dt1);
                c1.Append(zapset(ts1.TotalDays));
                c1.Append(zapset(m_dNip + 5));
                c1.Append(zapset(m_dLiczbaInterfejsow)); c1.Append('\r'); c1.Append('\n');

                c1.Append(zapset(m_dNumerLicencji));
                dt1 = new DateTime(2001, 3, 1);
                ts1 = m_dtWazna.Subtract(dt1);
                c1.Append(zapset(ts1.TotalDays));
                dt1 = new DateTime(2001, 1, 1);
                ts1 = m_dtUpgrade.Subtract(dt1);
                c1.Append(zapset(ts1.TotalDays));
                c1.Append(zapset(m_dNip));
                c1.Append(zapset(m_dLiczbaInterfejsow + 6)); c1.Append('\r'); c1.Append('\n');

                c1.Append(zapset(m_dNumerLicencji * 10));
                dt1 = new DateTime(2000, 1, 1);
                ts1 = m_dtWazna.Subtract(dt1);
                c1.Append(zapset(ts1.TotalDays));
                dt1 = new DateTime(2001, 1, 1);
                ts1 = m_dtUpgrade.Subtract(dt1);
                c1.Append(zapset(ts1.TotalDays));
                c1.Append(zapset(m_dNip + 77));
                c1.Append(zapset(m_dLiczbaInterfejsow * 2)); c1.Append('\r'); c1.Append('\n');

                c1.Append(zapset(m_dNumerLicencji));
                dt1 = new DateTime(2001, 6, 1);
                ts1 = m_dtWazna.Subtract(dt1);
                c1.Append(zapset(ts1.TotalDays));
                dt1 = new DateTime(2001, 1, 1);
                ts1 = m_dtUpgrade.Subtract(dt1);
                c1.Append(zapset(ts1.TotalDays));
                c1.Append(zapset(m_dNip * 4));
                c1.Append(zapset(m_dLiczbaInterfejsow)); c1.Append('\r'); c1.Append('\n');

                c1.Append(zapset(m_dNumerLicencji + 4));
                dt1 = new DateTime(2001, 1, 1);
                ts1 = m_dtWazna.Subtract(dt1);
                c1.Append(zapset(ts1.TotalDays));
                dt1 = new DateTime(2001, 5, 1);
                ts1 = m_dtUpgrade.Subtract(dt1);
                c1.Append(zapset(ts1.TotalDays));
                c1.Append(zapset(m_dNip));
                c1.Append(zapset(m_dLiczbaInterfejsow * 4)); c1.Append('\r'); c1.Append('\n');
            }
            // Stores each character's low byte. The encoded codes (0x8E–0xF2) fit, and the buffer
            // contains line feeds, so Decode would treat it as line form.
            m_iRozmiar = c1.Length;
            m_byLicencja = new byte[m_iRozmiar];
            string s1 = c1.ToString();
            for (i1 = 0; i1 < m_iRozmiar; i1++)
                m_byLicencja[i1] = (byte)((s1)[i1]);
            m_lsStatus = EnumLicencjaStan.Trzydziestodniowa;
        }

        /// <summary>
        /// Creates or overwrites the file with a DBF header. It starts with fixed bytes, including
        /// today's year modulo 100, month and day, with multi-byte constants written low byte
        /// first. It must run before ZapiszZamowienieSzef, which appends.
        /// </summary>
        private void ZapiszNaglowekZamowienia(string strFileName)
        {
            FileStream fsZamow = new FileStream(strFileName, FileMode.Create, FileAccess.Write);
            int i0, i1;

            fsZamow.WriteByte(0x30);
            fsZamow.WriteByte((byte)(DateTime.Now.Year % 100));
            fsZamow.WriteByte((byte)(DateTime.Now.Month));
            fsZamow.WriteByte((byte)(DateTime.Now.Day));
            uint z1 = 1;
            fsZamow.WriteByte((byte)(z1));
            fsZamow.WriteByte((byte)(z1 >> 8));
            fsZamow.WriteByte((byte)(z1 >> 16));
            fsZamow.WriteByte((byte)(z1 >> 24));
            ushort z2 = 1288;
            fsZamow.WriteByte((byte)(z2));
            fsZamow.WriteByte((byte)(z2 >> 8));
            ushort z3 = 334;
            fsZamow.WriteByte((byte)(z3));
            fsZamow.WriteByte((byte)(z3 >> 8));
            fsZamow.WriteByte(0x00);
            fsZamow.WriteByte(0x00);
            fsZamow.WriteByte(0x00);
            fsZamow.WriteByte(0x00);
            for (i1 = 0; i1 < 4; i1++)
                fsZamow.WriteByte(0x00);
            for (i1 = 0; i1 < 8; i1++)
                fsZamow.WriteByte(0x00);
            fsZamow.WriteByte(0x00);
            fsZamow.WriteByte(0xC8);
            fsZamow.WriteByte(0x00);
            fsZamow.WriteByte(0x00);
			//NAGLOWEK DBF
            FieldInfo fInfo;
            char[] cbs0;

            // Writes one 32-byte descriptor per Fields entry: the name zero-padded to 11 bytes,
            // the type byte, the Offset as two bytes low first, two zeros, the width byte and 15
            // zeros. The longest name, NRLICENCJI, is 10 characters.
            for (i1 = 1; i1 <= Fields.Length; i1++)
            {
                fInfo = (FieldInfo)Fields[i1 - 1];
                cbs0 = fInfo.Nazwa.ToCharArray();
                for (i0 = 0; i0 < cbs0.Length; i0++)
                    fsZamow.WriteByte((byte)(cbs0[i0]));
                for (i0 = cbs0.Length; i0 < 11; i0++)
                    fsZamow.WriteByte(0x00);
                fsZamow.WriteByte(fInfo.Typ);
                fsZamow.WriteByte((byte)(fInfo.Offset));
                fsZamow.WriteByte((byte)(fInfo.Offset >> 8));
                fsZamow.WriteByte(0);
                fsZamow.WriteByte(0);
                fsZamow.WriteByte(fInfo.Dlugosc);
                fsZamow.WriteByte(0);
                fsZamow.WriteByte(0);
                fsZamow.WriteByte(0);
                fsZamow.WriteByte(0);
                fsZamow.WriteByte(0);
                fsZamow.WriteByte(0);
                fsZamow.WriteByte(0);
                for (i0 = 0; i0 < 7; i0++)
                    fsZamow.WriteByte(0x00);
                fsZamow.WriteByte((byte)(0));
            }

            // 0x0D ends the descriptor list, followed by 263 zero bytes.
            fsZamow.WriteByte(0x0D);
            for (i1 = 0; i1 < 263; i1++)
                fsZamow.WriteByte(0x00);

            fsZamow.Close();

        }

        /// <summary>
        /// Appends one record: a leading space byte, every column in Fields order padded to its
        /// Dlugosc, then 0x1A. Text uses code page 1250, a single-byte encoding, so string length
        /// equals byte count in the padding loops.
        /// </summary>
        private void ZapiszZamowienieSzef(string strFileName, string strDealer, string strNazwa, string strUlica, string strMiasto, string strNip, string strFaktura, string strIleKas, bool bFK, bool bSharp, bool bOptimus, bool bElzab)
        {
            FileStream fsZamow = new FileStream(strFileName, FileMode.Append, FileAccess.Write);
            Encoding coder = Encoding.GetEncoding(1250);
            byte[] bytes = new byte[256];
            fsZamow.WriteByte(0x20);
            // Left-aligned text columns. GetBytes fills from index 0, the rest up to the width is
            // set to spaces, and Write cuts longer text to the column width.
            coder.GetBytes(strNazwa, 0, strNazwa.Length, bytes, 0);
            int i1;
            for (i1 = strNazwa.Length; i1 < Fields[c_byNazwa].Dlugosc; i1++)
                bytes[i1] = (byte)' ';
            fsZamow.Write(bytes, 0, (int)Fields[c_byNazwa].Dlugosc);
            coder.GetBytes(strDealer, 0, strDealer.Length, bytes, 0);
            for (i1 = strDealer.Length; i1 < Fields[c_byDealer].Dlugosc; i1++)
                bytes[i1] = (byte)' ';
            fsZamow.Write(bytes, 0, (int)Fields[c_byDealer].Dlugosc);
            coder.GetBytes(strUlica, 0, strUlica.Length, bytes, 0);
            for (i1 = strUlica.Length; i1 < Fields[c_byUlica].Dlugosc; i1++)
                bytes[i1] = (byte)' ';
            fsZamow.Write(bytes, 0, (int)Fields[c_byUlica].Dlugosc);
            coder.GetBytes(strMiasto, 0, strMiasto.Length, bytes, 0);
            for (i1 = strMiasto.Length; i1 < Fields[c_byMiasto].Dlugosc; i1++)
                bytes[i1] = (byte)' ';
            fsZamow.Write(bytes, 0, (int)Fields[c_byMiasto].Dlugosc);
            coder.GetBytes(strNip, 0, strNip.Length, bytes, 0);
            for (i1 = strNip.Length; i1 < Fields[c_byNip].Dlugosc; i1++)
                bytes[i1] = (byte)' ';
            fsZamow.Write(bytes, 0, (int)Fields[c_byNip].Dlugosc);
            // NRLICENCJI is always "0", right-aligned: 13 spaces then '0'.
            for (i1 = 0; i1 < Fields[c_byNrLicencji].Dlugosc - "0".Length; i1++)
                bytes[i1] = (byte)' ';
            coder.GetBytes("0", 0, "0".Length, bytes, (int)Fields[c_byNrLicencji].Dlugosc - "0".Length);
            fsZamow.Write(bytes, 0, (int)Fields[c_byNrLicencji].Dlugosc);
            // NIPCYFRA is the NIP with '-', '.' and spaces removed, right-aligned in 15:
            // "123-456-78-90" → 5 spaces then "1234567890".
            string s1 = strNip;
            s1 = s1.Replace("-",null);
            s1 = s1.Replace(".",null);
            s1 = s1.Replace(" ",null);
            for (i1 = 0; i1 < Fields[c_byNipCyfra].Dlugosc - s1.Length; i1++)
                bytes[i1] = (byte)' ';
            coder.GetBytes(s1, 0, s1.Length, bytes, (int)Fields[c_byNipCyfra].Dlugosc - s1.Length);
            fsZamow.Write(bytes, 0, (int)Fields[c_byNipCyfra].Dlugosc);
            // UPGRADE and WAZNA are written as blanks.
            for (i1 = 0; i1 < Fields[c_byUpgrade].Dlugosc; i1++)
                fsZamow.WriteByte(0x20);
            for (i1 = 0; i1 < Fields[c_byWazna].Dlugosc; i1++)
                fsZamow.WriteByte(0x20);
            // Maps the till count: ≤0 → 3, 3 → 2, ≥4 → 3, with 1 and 2 kept, so "5" → 3. A
            // non-numeric strIleKas makes Convert.ToInt32 throw.
            int i2 = Convert.ToInt32(strIleKas);
            if (i2 <= 0) i2 = 3;
            else if (i2 == 3) i2 = 2;
            else if (i2 >= 4) i2 = 3;
            s1 = i2.ToString();
            for (i1 = 0; i1 < Fields[c_byIleKas].Dlugosc - s1.Length; i1++)
                bytes[i1] = (byte)' ';
            coder.GetBytes(s1, 0, s1.Length, bytes, (int)Fields[c_byIleKas].Dlugosc - s1.Length);
            fsZamow.Write(bytes, 0, (int)Fields[c_byIleKas].Dlugosc);
            // Writes 18 one-byte flags for Fields 10–27: four 'F', then FK, SHARP, OPTIMUS and
            // ELZAB from the arguments, then ten 'F' for REZ1–REZ10.
            fsZamow.WriteByte((byte)'F');
            fsZamow.WriteByte((byte)'F');
            fsZamow.WriteByte((byte)'F');
            fsZamow.WriteByte((byte)'F');
            fsZamow.WriteByte((byte)(bFK ? 'T' : 'F'));
            fsZamow.WriteByte((byte)(bSharp ? 'T' : 'F'));
            fsZamow.WriteByte((byte)(bOptimus ? 'T' : 'F'));
            fsZamow.WriteByte((byte)(bElzab ? 'T' : 'F'));
            fsZamow.WriteByte((byte)'F');
            fsZamow.WriteByte((byte)'F');
            fsZamow.WriteByte((byte)'F');
            fsZamow.WriteByte((byte)'F');
            fsZamow.WriteByte((byte)'F');
            fsZamow.WriteByte((byte)'F');
            fsZamow.WriteByte((byte)'F');
            fsZamow.WriteByte((byte)'F');
            fsZamow.WriteByte((byte)'F');
            fsZamow.WriteByte((byte)'F');
            // WYDANY is today as yyyyMMdd with month and day zero-padded (5 March → "0305"), 8
            // bytes in all.
            s1 = DateTime.Now.Year.ToString();
            if (DateTime.Now.Month.ToString().Length == 1)
                s1 = s1 + "0" + DateTime.Now.Month.ToString();
            else s1 = s1 + DateTime.Now.Month.ToString();
            if (DateTime.Now.Day.ToString().Length == 1)
                s1 = s1 + "0" + DateTime.Now.Day.ToString();
            else s1 = s1 + DateTime.Now.Day.ToString();
            coder.GetBytes(s1, 0, s1.Length, bytes, 0);
            fsZamow.Write(bytes, 0, (int)Fields[c_byWydany].Dlugosc);
            // JPROGRAM is "SZEF" padded to 10, and FA is the invoice text padded to 30.
            coder.GetBytes("SZEF", 0, "SZEF".Length, bytes, 0);
            for (i1 = "SZEF".Length; i1 < Fields[c_byJProgram].Dlugosc; i1++)
                bytes[i1] = (byte)' ';
            fsZamow.Write(bytes, 0, (int)Fields[c_byJProgram].Dlugosc);
            coder.GetBytes(strFaktura, 0, strFaktura.Length, bytes, 0);
            for (i1 = strFaktura.Length; i1 < Fields[c_byFaktura].Dlugosc; i1++)
                bytes[i1] = (byte)' ';
            fsZamow.Write(bytes, 0, (int)Fields[c_byFaktura].Dlugosc);
            fsZamow.WriteByte(0x1A);
            fsZamow.Close();
        }

        /// <summary>
        /// Names the file with 8 random digits, each 0–8 because Next(9) excludes 9, plus ".zam".
        /// It deletes every *.zam in the current directory first, writes the header and then the
        /// record, and returns the name relative to that directory.
        /// </summary>
        public string ZamowLicencjeSzef(string strDealer, string strNazwa, string strUlica, string strMiasto, string strNip, string strFaktura, string strIleKas, bool bFK, bool bSharp, bool bOptimus, bool bElzab)
        {
            Random random = new Random(DateTime.Now.Millisecond);
            StringBuilder s1 = new StringBuilder();
            int i1;
            for (i1 = 0; i1 < 8; i1++)
                s1.Append((char)(0x30 + (random.Next(9))));
            s1.Append(".zam");
            DirectoryInfo di1 = new DirectoryInfo(".");
            FileInfo[] fi1 = di1.GetFiles("*.zam");
            foreach (FileInfo fi2 in fi1)
                fi2.Delete();
            ZapiszNaglowekZamowienia(s1.ToString());
            ZapiszZamowienieSzef(s1.ToString(), strDealer, strNazwa, strUlica, strMiasto, strNip, strFaktura, strIleKas, bFK, bSharp, bOptimus, bElzab);
            return s1.ToString();
        }

        /// <summary>
        /// Removes '-' and spaces, parses the rest as a double and compares it with the decoded
        /// m_dNip within 0.001, so "123-456-78-90" matches 1234567890. Input that fails to parse is
        /// logged and compared as 0.
        /// </summary>
        public bool SprawdzNIP(string strNIP)
        {
            strNIP = strNIP.Replace("-", "").Replace(" ", "");
            double d11 = 0;
            try
            {
                d11 = Convert.ToDouble(strNIP);
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
            }
            return (Math.Abs(d11 - m_dNip) < 0.001);
        }
    }
    /// <summary>
    /// One column of the order record. Nazwa and Typ go into the header, Offset is the column's
    /// start in the record, and Dlugosc is the width used both in the header and for padding record
    /// values.
    /// </summary>
    struct FieldInfo
    {
        public string Nazwa;
        public byte Typ;
        public uint Offset;
        public byte Dlugosc;
        public FieldInfo(string strNazwa, byte byTyp, uint uiOffset, byte byDlugosc)
        {
            Nazwa = strNazwa;
            Typ = byTyp;
            Offset = uiOffset;
            Dlugosc = byDlugosc;
        }
    }
}
