/*
 * Button and timer handlers for the main form that talk to SQL Server using the administrator
 * login held in m_strSA and m_strSAPWD. The status check connects to master and fills a status
 * dialog section by section: server properties, target database properties and file list, versions
 * read from the log table and the XML script file, user rights and assembly versions. It then
 * shows the dialog modally. The other handlers open a manual query window with the same
 * credentials, back up and shrink the target database's transaction log, and run command-line
 * batch mode once from a timer before closing the form. The handlers share m_strSerwer,
 * m_strNazwaBazy and the m_VELMEFENStatus flag set, which SprawdzBaze and SprawdzPrawaUzytkownika
 * refresh and the handlers then read to choose their branches.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Resources;
using AlleVan;
using System.IO;
using System.Reflection;
using System.Xml;

namespace TeltaLia
{
    public partial class FrmMain : Form
    {
        #region #btnTest  -  Sprawdz Status                           ALL
        /// <summary>
        /// Each block after connecting has its own try, so a failure in one block logs the error
        /// and leaves that block's fields at their defaults while the next block still runs. The
        /// dialog is shown with whatever was gathered. The outer catches handle only failures
        /// outside those blocks, such as building or showing the form.
        /// </summary>
        private void btnTest_Click(object sender, EventArgs e)
        {
            // Declared outside the try so the finally block can dispose the dialog on every exit
            // path, including the early return when there is no connection.
            FrmStatusAplikacji frmStatusAplikacji= null;
            //---
            SqlConnection msSQLConnection = null;
            // One command, one reader variable and one result slot are reused for every query on
            // the single connection.
            SqlCommand msSQLCommand = null;
            // Kept at method scope so the finally block can close a reader left open when a query
            // throws.
            SqlDataReader msSQLReader = null;
            // Holds each ExecuteScalar result. It is null when the query returns no row; a SQL
            // NULL arrives as DBNull instead.
            Object msSQLResult;

            // Caption for the message boxes raised by this handler.
            string Caption = VELMEFENStrings.GetString(472);
            //--------------------------------------
            string strMessage = "";
            //--------dla odczytu wersji
            string strVersion = "";

            //---------
            DSObiekty dsObiekty = null;
            // Typed dataset that collects the per-file rows from sp_helpdb and is handed to the
            // dialog.
            DSDBFiles dsDBFiles = null;
            // Reused for every file row read from the second sp_helpdb result set.
            DSDBFiles.DBFilesRow rowDBFiles = null;
            //---------
            FileInfo fPlikXML = null;
            // Stays empty when neither configured XML file exists. The XML catch block also uses
            // it in its message.
            string strNPlikuXML = "";

            // Result of SprawdzBaze or SprawdzPrawaUzytkownika. It is merged into m_VELMEFENStatus
            // only when it is not null.
            VELMEFENStatus velmefenStatus = null;

            //---------
            Assembly _AlleVanAssembly = null;
            // Assemblies are loaded from the startup folder only to read their version numbers.
            Assembly _TeltaLiaAssembly = null;

            // The connection opens against master, so server-level queries can run even when the
            // target database is missing.
            try
            {
                //Ustawienie połączenia
                msSQLConnection = ConnectAs(m_strSerwer, 
                                            m_strSA, 
                                            m_strSAPWD, 
                                            "master");
                // ConnectAs yields null when it cannot connect. The handler then reports the
                // problem and returns before any dialog exists, and the finally block has nothing
                // to clean up.
                if (msSQLConnection == null)
				{
					// Two resource strings joined by endl form the error text.
					strMessage = VELMEFENStrings.GetString(232) + endl +
                        VELMEFENStrings.GetString(473);
					// Shown as a modal error box; the return below ends the status check.
					ScreenMessage(strMessage, Caption, MessageBoxIcon.Error);
					return;
				}
                //----------------------------------------------------------------
                frmStatusAplikacji = new FrmStatusAplikacji();
                //----------------------------------------------------------------
                frmStatusAplikacji.ProfilAplikacji = m_Config.RodzajBazy;
                //----------------------------------------------------------------
                msSQLCommand = new SqlCommand();
                // The same command is reused for every query. Parameters added to it later stay
                // attached while only CommandText changes.
                msSQLCommand.Connection = msSQLConnection;
                //----------------------------------------------------------------
                try
                {
                    // Placeholders so the dialog shows --- for any server field whose query throws
                    // before it is assigned.
                    frmStatusAplikacji.SerwerCollation = "---";
                    frmStatusAplikacji.SerwerNazwa = "---";
                    frmStatusAplikacji.SerwerWersja = "---";
                    //----------------------------------------------------------------

                    LogMessage(String.Format(VELMEFENStrings.GetString(474), m_strSerwer));

                    //----------------------------------------------------------------
                    msSQLCommand.CommandText = "SELECT SERVERPROPERTY('ServerName')";
                    // ExecuteScalar returns the first column of the first row. A NULL property
                    // comes back as DBNull, which passes the null test, and Convert.ToString turns
                    // it into an empty string.
                    msSQLResult = msSQLCommand.ExecuteScalar();
                    if (msSQLResult != null)
                    {
                        // The name is wrapped in single quotes for display. For example, a server
                        // named SRV01 shows as 'SRV01'.
                        frmStatusAplikacji.SerwerNazwa = "'" + Convert.ToString(msSQLResult) + "'";
                        LogMessage(String.Format(VELMEFENStrings.GetString(475), m_strSerwer, frmStatusAplikacji.SerwerNazwa));
                    }
                    else
                        LogMessage(String.Format(VELMEFENStrings.GetString(476), m_strSerwer));

                    //----------------------------------------------------------------
                    strVersion = "MS SQL SERVER 2000 ";
                    // The version text starts from a fixed prefix, and each property appends its
                    // value plus a space. With Edition "Standard Edition", ProductLevel "SP4" and
                    // ProductVersion "8.00.2039", the result is "MS SQL SERVER 2000 Standard
                    // Edition SP4 (8.00.2039) ".
                    LogMessage(String.Format(VELMEFENStrings.GetString(477), m_strSerwer));

                    //----------------------------------------------------------------
                    msSQLCommand.CommandText = "SELECT SERVERPROPERTY('Edition')";
                    // A missing edition adds nothing, and the prefix stays.
                    msSQLResult = msSQLCommand.ExecuteScalar();
                    if(msSQLResult != null)
                        strVersion += Convert.ToString(msSQLResult) + " ";
                    
                    //----------------------------------------------------------------
                    msSQLCommand.CommandText = "SELECT SERVERPROPERTY('ProductLevel')";
                    // Service pack or release level, appended after the edition.
                    msSQLResult = msSQLCommand.ExecuteScalar();
                    if (msSQLResult != null)
                        strVersion += Convert.ToString(msSQLResult) + " ";

                    //----------------------------------------------------------------
                    msSQLCommand.CommandText = "SELECT SERVERPROPERTY('ProductVersion')";
                    // The build number is appended in parentheses after the level.
                    msSQLResult = msSQLCommand.ExecuteScalar();
                    if (msSQLResult != null)
                        strVersion += "(" + Convert.ToString(msSQLResult) + ") ";

                    //----------------------------------------------------------------
                    LogMessage(String.Format(VELMEFENStrings.GetString(478), m_strSerwer, strVersion));
                    // Assigned only after all three parts, so an exception in any of them leaves
                    // --- in the dialog.
                    frmStatusAplikacji.SerwerWersja = strVersion;

                    //----------------------------------------------------------------
                    LogMessage(String.Format(VELMEFENStrings.GetString(479), m_strSerwer));

                    //----------------------------------------------------------------
                    msSQLCommand.CommandText = "SELECT SERVERPROPERTY('Collation')";
                    // Server default collation, queried last in this block.
                    msSQLResult = msSQLCommand.ExecuteScalar();
                    if (msSQLResult != null)
                    {
                        // Shown without quotes, unlike the server name.
                        frmStatusAplikacji.SerwerCollation = Convert.ToString( msSQLResult );
                        LogMessage(String.Format(VELMEFENStrings.GetString(480), m_strSerwer, frmStatusAplikacji.SerwerCollation));
                    }
                    else
                        LogMessage(String.Format(VELMEFENStrings.GetString(481), m_strSerwer));
                }
                catch (Exception e1)
                {
                    //----------------------------------------------------------------
                    strMessage = VELMEFENStrings.GetString(482);
                    // The full exception with stack trace goes to the log, while the screen line
                    // below shows only the message.
                    LogMessage(strMessage);
                    // Resource string 123 prefixes the exception text in every catch block of this
                    // file.
                    LogMessage(VELMEFENStrings.GetString(123) + e1.ToString());
                    //----------------------------------------------------------------
                    strMessage = strMessage + endl +
                        VELMEFENStrings.GetString(123) + e1.Message + endl +
                        VELMEFENStrings.GetString(483);
                    // A short non-blocking line is shown instead of a message box, and the handler
                    // goes on to the database section.
                    ShortScreenLineMessage(strMessage);
                }
                
                //----------------------------------------------------------------
                try
                {
                    //----------------------------------------------------------------             
                    m_VELMEFENStatus.Del(EnumVELMEFENStatus.DB_exists | 
                                    EnumVELMEFENStatus.DB_singleMode);
                    //----------------------------------------------------------------
                    velmefenStatus = SprawdzBaze( msSQLConnection, m_strNazwaBazy );
                    // DB_exists and DB_singleMode are cleared just before this call, so only this
                    // call's result decides the branch below. A null result leaves both flags
                    // cleared, and the else branch fills every database field with ---.
                    if ( velmefenStatus != null ) 
                        m_VELMEFENStatus.Add(velmefenStatus);
                    //----------------------------------------------------------------
                    if (m_VELMEFENStatus.IsSet( EnumVELMEFENStatus.DB_exists ))
                    {
                        // The connection is switched to the target database after this line. Later
                        // context-dependent commands such as sp_spaceused therefore report on that
                        // database rather than on master.
                        frmStatusAplikacji.BazaNazwa = "'" + m_strNazwaBazy + "'";
                        //------------------------------------
                        msSQLConnection.ChangeDatabase(m_strNazwaBazy);
                        // Each database property is logged before and after its query, so the log
                        // shows which property was being read if one of them throws.
                        LogMessage(String.Format(VELMEFENStrings.GetString(484), m_strNazwaBazy));
                        //------------------------------------
                        msSQLCommand.Parameters.AddWithValue("@NazwaBazy", m_strNazwaBazy);
                        // The @NazwaBazy parameter added just above stays on the command and is
                        // used again by each DATABASEPROPERTYEX query below and by sp_helpdb.
                        msSQLCommand.CommandText = "SELECT DATABASEPROPERTYEX(@NazwaBazy, 'Collation')";
                        msSQLResult = msSQLCommand.ExecuteScalar();
                        // Only this property is also tested for DBNull. A DBNull result takes the
                        // fallback text instead of an empty string.
                        if (msSQLResult != null && !Convert.IsDBNull(msSQLResult))
                        {
                            // Collation name as reported for the database.
                            frmStatusAplikacji.BazaCollation = Convert.ToString(msSQLResult);
                            LogMessage(String.Format(VELMEFENStrings.GetString(485), m_strNazwaBazy, frmStatusAplikacji.BazaCollation));
                        }
                        else
                        {
                            // Fallback text taken from resource 486 when no collation is returned.
                            frmStatusAplikacji.BazaCollation = VELMEFENStrings.GetString(486);
                            LogMessage(String.Format(VELMEFENStrings.GetString(487), m_strNazwaBazy));
                        }
                        //------------------------------------
                        LogMessage(String.Format(VELMEFENStrings.GetString(488), m_strNazwaBazy));
                        //------------------------------------
                        msSQLCommand.CommandText = "SELECT DATABASEPROPERTYEX(@NazwaBazy, 'Recovery')";
                        // Recovery model of the target database.
                        msSQLResult = msSQLCommand.ExecuteScalar();
                        if (msSQLResult != null)
                        {
                            // Stored as returned, with no reformatting.
                            frmStatusAplikacji.TrybOdzyskiwania = Convert.ToString(msSQLResult);
                            LogMessage(String.Format(VELMEFENStrings.GetString(489), m_strNazwaBazy, frmStatusAplikacji.TrybOdzyskiwania));
                        }
                        else
                        {
                            // Recovery, UserAccess, Status and AutoShrink all share resource 490
                            // as their fallback text.
                            frmStatusAplikacji.TrybOdzyskiwania = VELMEFENStrings.GetString(490);
                            LogMessage(String.Format(VELMEFENStrings.GetString(491), m_strNazwaBazy));
                        }

                        //------------------------------------
                        LogMessage(String.Format(VELMEFENStrings.GetString(492), m_strNazwaBazy));
                        //------------------------------------
                        msSQLCommand.CommandText = "SELECT DATABASEPROPERTYEX(@NazwaBazy, 'UserAccess')";
                        // User access mode of the target database.
                        msSQLResult = msSQLCommand.ExecuteScalar();
                        if (msSQLResult != null)
                        {
                            // Stored as returned, with no reformatting.
                            frmStatusAplikacji.TrybDostepu = Convert.ToString(msSQLResult);
                            LogMessage(String.Format(VELMEFENStrings.GetString(493), m_strNazwaBazy, frmStatusAplikacji.TrybDostepu));
                        }
                        else
                        {
                            // Same fallback text as the recovery model.
                            frmStatusAplikacji.TrybDostepu = VELMEFENStrings.GetString(490);
                            LogMessage(String.Format(VELMEFENStrings.GetString(494), m_strNazwaBazy));
                        }
                        //------------------------------------
                        LogMessage(String.Format(VELMEFENStrings.GetString(495), m_strNazwaBazy));
                        //------------------------------------
                        msSQLCommand.CommandText = "SELECT DATABASEPROPERTYEX(@NazwaBazy, 'Status')";
                        // Database state as reported by DATABASEPROPERTYEX.
                        msSQLResult = msSQLCommand.ExecuteScalar();
                        if (msSQLResult != null)
                        {
                            // Stored as returned, with no reformatting.
                            frmStatusAplikacji.Status = Convert.ToString(msSQLResult);
                            LogMessage(String.Format(VELMEFENStrings.GetString(496), m_strNazwaBazy, frmStatusAplikacji.Status));
                        }
                        else
                        {
                            // Same fallback text as the other properties.
                            frmStatusAplikacji.Status = VELMEFENStrings.GetString(490);
                            LogMessage(String.Format(VELMEFENStrings.GetString(497), m_strNazwaBazy));
                        }
                        //------------------------------------
                        LogMessage(String.Format(VELMEFENStrings.GetString(498), m_strNazwaBazy));
                        //------------------------------------
                        msSQLCommand.CommandText = "SELECT DATABASEPROPERTYEX(@NazwaBazy, 'IsAutoShrink')";
                        // Auto-shrink is returned as a number rather than text.
                        msSQLResult = msSQLCommand.ExecuteScalar();
                        if (msSQLResult != null)
                        {
                            // Only the value 1 maps to ON. Any other number, including 0, shows as
                            // OFF.
                            if (Convert.ToInt32(msSQLResult) == 1)
                                frmStatusAplikacji.AutoShrink = "ON";
                            else
                                frmStatusAplikacji.AutoShrink = "OFF";
                            //------
                            LogMessage(String.Format(VELMEFENStrings.GetString(499), m_strNazwaBazy, frmStatusAplikacji.AutoShrink));
                        }
                        else
                        {
                            // Same fallback text as the other properties.
                            frmStatusAplikacji.AutoShrink = VELMEFENStrings.GetString(490);
                            LogMessage(String.Format(VELMEFENStrings.GetString(500), m_strNazwaBazy));
                        }

                        //------------------------------------
                        Create_LogTable(msSQLConnection);
                        //------------------------------------
                        LogMessage(String.Format(VELMEFENStrings.GetString(501), m_strNazwaBazy));
                        //------------------------------------
                        frmStatusAplikacji.BazaWersja = "00000000000000";
                        //---------
                        msSQLCommand.CommandText = "SELECT Wersja " + endl +
                                                   "FROM [dbo].[" + c_strTabelaLogu + "] " + endl +
                                                   "WHERE TypObiektu = N'DB' " + endl +
                                                   "\tAND Zdarzenie = '" + c_strInstalacjaZakonczona + "' " + endl +
                                                   "\tAND IDZapisu = (SELECT MAX(IDZapisu) " + endl +
                                                   "\t\tFROM [dbo].[" + c_strTabelaLogu + "] " + endl +
                                                   "\t\tWHERE TypObiektu = N'DB' " + endl +
                                                   "\t\t\tAND Zdarzenie = '" + c_strInstalacjaZakonczona + "' ) ";
                        // Create_LogTable runs just above so the table named by c_strTabelaLogu
                        // exists before it is read. The query returns Wersja from the DB-type row
                        // with the highest IDZapisu among rows whose Zdarzenie equals
                        // c_strInstalacjaZakonczona, which is the newest completed installation.
                        // With no such row ExecuteScalar gives null, and the zero placeholder set
                        // above is kept.
                        msSQLResult = msSQLCommand.ExecuteScalar();
                        if (msSQLResult != null)
                            frmStatusAplikacji.BazaWersja = Convert.ToString(msSQLResult);
                        //--------
                        LogMessage(String.Format(VELMEFENStrings.GetString(502), m_strNazwaBazy, frmStatusAplikacji.BazaWersja));
                        //------------------------------------
                        LogMessage(String.Format(VELMEFENStrings.GetString(503), m_strNazwaBazy));
                        //------------------------------------
                        frmStatusAplikacji.BazaWersjaOstatnia = "00000000000000";
                        //---------
                        msSQLCommand.CommandText = "SELECT Wersja " + endl +
                                                   "FROM [dbo].[" + c_strTabelaLogu + "] " + endl +
                                                   "WHERE TypObiektu = N'DB' " + endl +
                                                   "\tAND IDZapisu = (SELECT MAX(IDZapisu) " + endl +
                                                   "\t\tFROM [dbo].[" + c_strTabelaLogu + "] " + endl +
                                                   "\t\tWHERE TypObiektu = N'DB' ) ";
                        // Unlike the previous query, this one ignores Zdarzenie and returns Wersja
                        // from the newest DB-type row of any event. The two values can therefore
                        // differ when the latest entry is not a completed installation.
                        msSQLResult = msSQLCommand.ExecuteScalar();
                        if (msSQLResult != null)
                            frmStatusAplikacji.BazaWersjaOstatnia = Convert.ToString(msSQLResult);
                        //--------
                        LogMessage(String.Format(VELMEFENStrings.GetString(504), m_strNazwaBazy, frmStatusAplikacji.BazaWersjaOstatnia));
                        //------------------------------------
                        LogMessage(String.Format(VELMEFENStrings.GetString(505), m_strNazwaBazy));
                        //------------------------------------
                        msSQLCommand.CommandText = "EXEC sp_spaceused";
                        // The first result set of sp_spaceused has the database name, its size and
                        // its unallocated space, so ordinals 1 and 2 give size and free space as
                        // text.
                        msSQLReader = msSQLCommand.ExecuteReader();
                        //-------
                        if (msSQLReader.Read())
                        {
                            //-------
                            frmStatusAplikacji.BazaRozmiar = msSQLReader.GetString(1);
                            frmStatusAplikacji.BazaDostepne = msSQLReader.GetString(2);
      
                        }//---------if (msSQLReader.Read())
                        // The reader is closed before the next command runs, because the
                        // connection cannot execute another command while a reader is open on it.
                        msSQLReader.Close();
                        //--------
                        LogMessage(String.Format(VELMEFENStrings.GetString(506), m_strNazwaBazy, frmStatusAplikacji.BazaRozmiar, frmStatusAplikacji.BazaDostepne));
                        //------------------------------------
                        LogMessage(String.Format(VELMEFENStrings.GetString(507), m_strNazwaBazy));
                        //------------------------------------
                        dsDBFiles = new DSDBFiles();
                        //-------
                        msSQLCommand.CommandText = "EXEC sp_helpdb @NazwaBazy";
                        // When sp_helpdb is called with a database name, it returns a database
                        // summary first and then one row per file. NextResult skips the summary,
                        // and the loop reads the file rows.
                        msSQLReader = msSQLCommand.ExecuteReader();
                        //---------
                        msSQLReader.NextResult();
                        //---------

                        while (msSQLReader.Read())
                        {
                            // File row columns in order are name, fileid, filename, filegroup,
                            // size, maxsize, growth and usage, and they are read here by ordinal.
                            rowDBFiles = dsDBFiles.DBFiles.NewDBFilesRow();
                            // Text columns are trimmed because sp_helpdb pads some values with
                            // spaces.
                            rowDBFiles.name = msSQLReader.GetString(0).Trim();
                            // fileid is read as a 16-bit integer.
                            rowDBFiles.fileid = msSQLReader.GetInt16(1);
                            rowDBFiles.filename = msSQLReader.GetString(2).Trim();
                            // filegroup can be NULL, for example for a log file, so it is set only
                            // when present. Other columns are read without a null test.
                            if (!msSQLReader.IsDBNull(3))
                                rowDBFiles.filegroup = msSQLReader.GetString(3).Trim();
                            // Size, maximum size and growth are kept as the display text that
                            // sp_helpdb returns, for example "1024 KB".
                            rowDBFiles.size = msSQLReader.GetString(4).Trim();
                            rowDBFiles.maxsize = msSQLReader.GetString(5).Trim();
                            rowDBFiles.growth = msSQLReader.GetString(6).Trim();
                            rowDBFiles.usage = msSQLReader.GetString(7).Trim();
                            // The row is added to the DBFiles table only after all its columns are
                            // filled.
                            dsDBFiles.DBFiles.AddDBFilesRow(rowDBFiles);
                        }
                        // Closing here releases the connection before the rows are handed on.
                        msSQLReader.Close();
                        // Marks every added row as unchanged, so the dialog receives a table with
                        // no pending changes.
                        dsDBFiles.AcceptChanges();
                        //----------
                        frmStatusAplikacji.PlikiBazy = dsDBFiles.DBFiles;

                        // Logs one line per file, numbered from 1 through n+1. For example, a data
                        // file and a log file give entries 1 and 2.
                        for (int n = 0; n < dsDBFiles.DBFiles.Count; n++)
                            LogMessage(String.Format(VELMEFENStrings.GetString(508), m_strNazwaBazy, n+1, dsDBFiles.DBFiles[n].name, dsDBFiles.DBFiles[n].filename, dsDBFiles.DBFiles[n].size, dsDBFiles.DBFiles[n].maxsize, dsDBFiles.DBFiles[n].growth));
                        //------------------------------------
                        LogMessage(String.Format(VELMEFENStrings.GetString(509), m_strNazwaBazy));
                        //------------------------------------
                    }
                    else
                    {
                        //-------
                        frmStatusAplikacji.BazaNazwa = "---";
                        // The database was not found, so every database field shows --- in the
                        // dialog.
                        frmStatusAplikacji.BazaCollation = "---";
                        frmStatusAplikacji.BazaDostepne = "---";
                        frmStatusAplikacji.BazaRozmiar = "---";
                        frmStatusAplikacji.BazaWersja = "---";
                        frmStatusAplikacji.BazaWersjaOstatnia = "---";
                        frmStatusAplikacji.TrybDostepu = "---"; 
                        frmStatusAplikacji.TrybOdzyskiwania = "---";
                        frmStatusAplikacji.AutoShrink = "---";
                        frmStatusAplikacji.Status = "---";
                    }

                }
                catch (VELMEFENGeneralException ecg)
                {
                    //----------------------------------------------------------------
                    strMessage = String.Format(VELMEFENStrings.GetString(510), m_strNazwaBazy) + endl + 
                        ecg.Message + endl;
                    // Adds the inner exception message on its own line when one exists.
                    if (ecg.InnerException != null)
                        strMessage = strMessage +  ecg.InnerException.Message + endl;
                    // The same closing resource string is appended to each short status-line error
                    // in this handler.
                    strMessage += VELMEFENStrings.GetString(493);
                    // Non-blocking, so the XML and user checks still run.
                    ShortScreenLineMessage(strMessage);
                }
                catch (Exception e2)
                {
                    //----------------------------------------------------------------
                    strMessage = String.Format(VELMEFENStrings.GetString(511), m_strNazwaBazy);
                    // The full exception goes to the log, and only its message goes to the screen.
                    LogMessage(strMessage);
                    LogMessage(VELMEFENStrings.GetString(123) + e2.ToString());
                    //----------------------------------------------------------------
                    strMessage = strMessage + endl +
                        VELMEFENStrings.GetString(123) + e2.Message + endl +
                        VELMEFENStrings.GetString(493);
                    ShortScreenLineMessage(strMessage);
                }

                //---------------------------------------------------
                try
                {
                    // The primary XML path is tried first. The second path is tried only when the
                    // first file is missing and DrugiXML is not empty.
                    fPlikXML = new FileInfo(m_Config.XML);

                    // Only the file name, without its folder, is kept for messages.
                    if (fPlikXML.Exists)
                        strNPlikuXML = fPlikXML.Name;
                    else
                    {
                        // An empty DrugiXML means no fallback file is configured.
                        if (m_Config.DrugiXML != "")
                        {
                            // fPlikXML is replaced, so the read below uses whichever file was
                            // found.
                            fPlikXML = new FileInfo(m_Config.DrugiXML);
                            // Only the file name, without its folder, is kept for messages.
                            if (fPlikXML.Exists)
                                strNPlikuXML = fPlikXML.Name;
                        }//------------
                    }//-------------------
                    // Neither file was found, so only a log entry is written and SkryptWersja is
                    // not assigned. The message names one or both paths, depending on whether a
                    // second file is configured.
                    if (strNPlikuXML == "")
                    {
                        //----------------
                        if (m_Config.DrugiXML != "")
                            strMessage = String.Format(VELMEFENStrings.GetString(512), m_Config.XML, m_Config.DrugiXML);
                        else
                            strMessage = String.Format(VELMEFENStrings.GetString(513), m_Config.XML);

                        // Logged only; nothing is shown on screen for a missing XML file.
                        LogMessage(strMessage);
                    }
                    else
                    {
                        //----------------
                        LogMessage(String.Format(VELMEFENStrings.GetString(514), strNPlikuXML));
                        //---------
                        dsObiekty = new DSObiekty();
                        // DTDs are ignored and the resolver is null, so reading the file does not
                        // fetch anything referenced from outside it.
                        XmlReaderSettings xmlSettings = new XmlReaderSettings();
                        xmlSettings.DtdProcessing = DtdProcessing.Ignore;
                        // IgnoreSchema makes ReadXml fill only the tables already defined in
                        // DSObiekty and skip any inline schema.
                        xmlSettings.XmlResolver = null;
                        // The using block closes the reader as soon as the dataset is filled.
                        using (XmlReader xmlReader = XmlReader.Create(fPlikXML.FullName, xmlSettings))
                            dsObiekty.ReadXml(xmlReader, XmlReadMode.IgnoreSchema);
                        // The script version is Wersja from the first row of the Wersje table. If
                        // that table has no rows, the index throws, and the catch below sets the
                        // zero placeholder.
                        frmStatusAplikacji.SkryptWersja = dsObiekty.Wersje[0].Wersja.ToString();
                        // Only the version is needed, so the loaded data is cleared right after it
                        // is read.
                        dsObiekty.Clear();
                        //--------
                        LogMessage(String.Format(VELMEFENStrings.GetString(515), frmStatusAplikacji.SkryptWersja));
                    }


                }//-----try ... 
                catch (Exception ex)
                {
                    //----------------------------------------------------------------
                    strMessage = String.Format(VELMEFENStrings.GetString(516), strNPlikuXML);
                    // The name in the message is empty when the failure came from the path lookup
                    // itself.
                    LogMessage(strMessage);
                    // The full exception and stack trace go to the log.
                    LogMessage(VELMEFENStrings.GetString(123) + ex.ToString());
                    //----------------------------------------------------------------
                    frmStatusAplikacji.SkryptWersja = "00000000000000";
                }

                //---------------------
                if (m_strUzytkownik != "")
                {
                    // The user section runs only when a user name is configured. An empty name
                    // takes the else branch, which reports the user as absent.
                    frmStatusAplikacji.UzytkownikNazwa = "'" + m_strUzytkownik + "'";

                    // All user-related flags are cleared first, so a previous check cannot leave a
                    // flag set after this run.
                    try
                    {
                        //------------------------------------
                        m_VELMEFENStatus.Del( EnumVELMEFENStatus.User_OK | 
                                        EnumVELMEFENStatus.Login_exists | EnumVELMEFENStatus.User_exists | EnumVELMEFENStatus.User_dropuser | 
                                        EnumVELMEFENStatus.User_public | EnumVELMEFENStatus.User_db_owner | EnumVELMEFENStatus.User_default_db );
                        //------------------------------------
                        velmefenStatus = SprawdzPrawaUzytkownika(msSQLConnection, 
                                        m_strUzytkownik, 
                                        m_strNazwaBazy);
                        // A null result leaves all user flags cleared.
                        if (velmefenStatus != null)
                            m_VELMEFENStatus.Add(velmefenStatus);
                        //------------------------------------
                    }
                    catch (VELMEFENGeneralException egc)
                    {
                        //----------------------------------------------------------------
                        strMessage = String.Format(VELMEFENStrings.GetString(517), m_strUzytkownik) + endl +
                            egc.Message + endl;
                        if (egc.InnerException != null)
                            strMessage = strMessage + egc.InnerException.Message + endl;
                        strMessage += VELMEFENStrings.GetString(493);
                        // Non-blocking, so the assembly versions are still read.
                        ShortScreenLineMessage(strMessage);
                    }
                    catch (Exception e3)
                    {
                        //----------------------------------------------------------------
                        strMessage = String.Format(VELMEFENStrings.GetString(518), m_strUzytkownik);
                        // The full exception goes to the log, and only its message goes to the
                        // screen.
                        LogMessage(strMessage);
                        LogMessage(VELMEFENStrings.GetString(123) + e3.ToString());
                        //----------------------------------------------------------------
                        strMessage = strMessage + endl +
                            VELMEFENStrings.GetString(123) + e3.Message + endl +
                            VELMEFENStrings.GetString(493);
                        // Shown as a short status line, like the other section errors.
                        ShortScreenLineMessage(strMessage);
                    }

                    //-------
                    if (m_strUzytkownikBazaDomyslna.Length != 0)
                        frmStatusAplikacji.UzytkownikBazaDomyslna = "'" + m_strUzytkownikBazaDomyslna + "'";
                    else
                        frmStatusAplikacji.UzytkownikBazaDomyslna = "---";

                    //-------
                    frmStatusAplikacji.UzytkownikIstnieje = m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.Login_exists);
                    // Both values come from the flags. If SprawdzPrawaUzytkownika threw after the
                    // flags were cleared, both show false.
                    frmStatusAplikacji.UzytkownikUprawnienia = m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.User_db_owner);

                }
                else
                {
                    // No user is configured, so the user fields show --- or false.
                    frmStatusAplikacji.UzytkownikNazwa = "---";
                    frmStatusAplikacji.UzytkownikBazaDomyslna = "---";
                    // Shown as false when there is no user name to check.
                    frmStatusAplikacji.UzytkownikIstnieje = false;
                    // Shown as false when there is no user name to check.
                    frmStatusAplikacji.UzytkownikUprawnienia = false;
                }

                try
                {
                    //----------------------------------------------------------------
                    LogMessage(VELMEFENStrings.GetString(519));
                    //----------------------------------------------------------------
                    _TeltaLiaAssembly = Assembly.LoadFrom(Path.Combine(Application.StartupPath, "TeltaLia.exe"));
                    // The application and library files are loaded from the startup folder, and
                    // their versions are read from the assembly names.
                    frmStatusAplikacji.AplikacjaWersja = _TeltaLiaAssembly.GetName().Version.ToString();
                    //-------
                    _AlleVanAssembly = Assembly.LoadFrom(Path.Combine(Application.StartupPath, "AlleVan.dll"));
                    // A missing AlleVan.dll throws and sends both version fields to ---.
                    frmStatusAplikacji.BibliotekaWersja = _AlleVanAssembly.GetName().Version.ToString();

                    //----------------------------------------------------------------
                    LogMessage(String.Format(VELMEFENStrings.GetString(520), 
                                frmStatusAplikacji.AplikacjaWersja,
                                frmStatusAplikacji.BibliotekaWersja));

                }
                catch (Exception e4)
                {
                    // Both versions are reset even if the first one had been read.
                    frmStatusAplikacji.AplikacjaWersja = "---";
                    // Reset together with the application version so the dialog shows a matching
                    // pair.
                    frmStatusAplikacji.BibliotekaWersja = "---";
                    //----------------------------------------------------------------
                    strMessage = String.Format(VELMEFENStrings.GetString(521), m_strUzytkownik);
                    // The full exception goes to the log.
                    LogMessage(strMessage);
                    LogMessage(VELMEFENStrings.GetString(123) + e4.ToString());
                    //----------------------------------------------------------------
                    strMessage = strMessage + endl +
                        VELMEFENStrings.GetString(123) + e4.Message + endl +
                        VELMEFENStrings.GetString(493);
                    // Non-blocking, so the dialog below still opens.
                    ShortScreenLineMessage(strMessage);
                }

                // Modal, so execution pauses here until the user closes the status dialog.
                frmStatusAplikacji.ShowDialog();

                // Lets the main form process pending window messages after the dialog closes.
                Application.DoEvents();
            }//-------try
            catch (VELMEFENGeneralException egc)
            {
                //----------------------------------------------------------------
                strMessage = VELMEFENStrings.GetString(522) + endl +
                    egc.Message + endl;
                // Appends the inner exception message when present.
                if (egc.InnerException != null)
                    strMessage = strMessage + egc.InnerException.Message + endl;
                // Errors that reach the outer catches end with resource 125, while section errors
                // end with resource 493.
                strMessage += VELMEFENStrings.GetString(125);

                // A blocking error box, unlike the status lines used inside the sections.
                ScreenMessage(strMessage, Caption, MessageBoxIcon.Error);
            }
            catch (Exception e5)
            {
                //----------------------------------------------------------------
                strMessage = VELMEFENStrings.GetString(523);
                // The full exception goes to the log, and a message box shows its summary.
                LogMessage(strMessage);
                LogMessage(VELMEFENStrings.GetString(123) + e5.ToString());
                //----------------------------------------------------------------
                strMessage = strMessage + endl +
                    VELMEFENStrings.GetString(123) + e5.Message + endl +
                    VELMEFENStrings.GetString(125);
                //----------------------------------------------------------------
                ScreenMessage(strMessage, Caption, MessageBoxIcon.Error);
            }
            finally
            {
                // The connection is closed on every exit path, including a return or an exception.
                if (msSQLConnection != null)
                {
                    if(msSQLConnection.State != ConnectionState.Closed)
                        msSQLConnection.Close();
                }

                // Closes a reader left open by a query that threw while reading.
                if (msSQLReader != null)
                {
                    // Closes the reader only when it is still open.
                    if (msSQLReader.IsClosed == false)
                        msSQLReader.Close();
                }

                // The dialog is disposed only if it was created, which did not happen when
                // ConnectAs returned null.
                if (frmStatusAplikacji != null)
                    frmStatusAplikacji.Dispose();

            }//-----------
        }
        #endregion
        #region #btnQueryByHand  -  Zapytanie                          ALL
        /// <summary>
        /// Opens the manual query window with the administrator credentials and the target
        /// database. While the window is open, its log messages are forwarded to this form's
        /// handler.
        /// </summary>
        private void btnQueryByHand_Click(object sender, EventArgs e)
        {
            // Declared outside the try so the finally block can unsubscribe from and dispose the
            // window.
            FrmQueryByHand frmQueryByHand = null;

            try
            {
                // No connection is made here; the query window receives only the server,
                // credentials and database name.
                frmQueryByHand = new FrmQueryByHand();
                // Routes the window's log messages into this form's log.
                frmQueryByHand.LogMessageEvent += new MessageEvent(OnLogMessageEvent);
                //---------
                frmQueryByHand.Serwer = m_strSerwer;
                // The window gets the same administrator login and password used by the other
                // handlers.
                frmQueryByHand.User = m_strSA;
                frmQueryByHand.UserPwd = m_strSAPWD;
                // The target database name is handed over as well.
                frmQueryByHand.Database = m_strNazwaBazy;
                //--------------------
                frmQueryByHand.ShowDialog();
            }
            finally
            {
                // Runs even when ShowDialog throws, so the handler reference is always removed.
                if (frmQueryByHand != null)
                {
                    // Removal works with a new delegate instance because delegates compare equal
                    // when their target and method match.
                    frmQueryByHand.LogMessageEvent -= new MessageEvent(OnLogMessageEvent);
                    // Disposed only after the handler has been removed.
                    frmQueryByHand.Dispose();
                }
            }//----------
        }
        #endregion
        #region #btnTruncateLog  -  Wyczyść Log                      RDBMS
        /// <summary>
        /// Backs up the target database log WITH TRUNCATE_ONLY and then shrinks the log file. The
        /// handler first finds the logical log file name from sp_helpdb and asks for confirmation
        /// when the database is known to exist.
        /// </summary>
        private void btnTruncateLog_Click(object sender, EventArgs e)
        {
            //-----
            SqlConnection msSQLConnection = null;
            // Three commands share one connection: one lists files, one truncates the log and one
            // shrinks it.
            SqlCommand msSQLCommandTruncate = null;
            SqlCommand msSQLCommandFiles = null;
            SqlCommand msSQLCommandShrink = null;
            // Kept at method scope so the inner finally block can close it.
            SqlDataReader msSQLReader = null;
            //--------------------------------------
            VELMEFENStatus velmefenStatus = null;
            //---------------------------
            string strLogName = "";
            //------------------
            string strMessage = "";
            //--------------------------------------
            string Caption = VELMEFENStrings.GetString(524);
            // The connection starts in master, and the database is switched just before the log
            // commands run.
            try
            {   //Ustawienie połączenia
                msSQLConnection = ConnectAs(m_strSerwer, 
                                            m_strSA, 
                                            m_strSAPWD, 
                                            "master");
                // A null connection means ConnectAs failed, so an error is shown and the handler
                // returns.
                if (msSQLConnection == null)
                {
                    strMessage = VELMEFENStrings.GetString(232) + endl +
                        VELMEFENStrings.GetString(525);
                    // The error box is shown before the handler returns.
                    ScreenMessage(strMessage, Caption, MessageBoxIcon.Error);
                    return;
                }
                //--------------------------------------
                if (m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.DB_exists) == false)
                {
                    // SprawdzBaze runs only when DB_exists is not already set, so a flag left set
                    // by an earlier check is trusted without querying again.
                    velmefenStatus = SprawdzBaze(msSQLConnection, m_strNazwaBazy);
                    if (velmefenStatus != null)
                        m_VELMEFENStatus.Add(velmefenStatus);
                }
                //--------------------------------------------------------------------
                if (m_VELMEFENStatus.IsSet(EnumVELMEFENStatus.DB_exists) == true)
                {
                    //--------------------------------------
                    strMessage = VELMEFENStrings.GetString(526);
                    // The Yes/No prompt appears only when the database is known to exist. Any
                    // answer other than Yes returns before any log command runs, and the finally
                    // block still closes the connection.
                    if (MessageBox.Show(strMessage, Caption,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question
                        ) != DialogResult.Yes)
                    {
                        //--------------------------------------
                        return;
                    }
                }//-------if(DB_exists)
                //--------------------------------------------------------------------
				
				Application.DoEvents();
				//---------------------
				msSQLCommandFiles = new SqlCommand();
				// Lists the database files so the logical name of the log file can be found.
				msSQLCommandFiles.CommandText = "EXEC sp_helpdb @NazwaBazy ";
				msSQLCommandFiles.Parameters.AddWithValue("@NazwaBazy", m_strNazwaBazy);
				// Runs on the same connection, still in master.
				msSQLCommandFiles.Connection = msSQLConnection;
				//---------
				try
				{					
					// The loop skips the summary result set and scans file rows until the usage
					// column, trimmed and upper-cased, reads LOG ONLY. The first match supplies
					// the logical name. With no match, strLogName stays empty, and the code after
					// the finally uses the database name plus _Log, so database Sklep gives
					// Sklep_Log.
					msSQLReader = msSQLCommandFiles.ExecuteReader();
					//-------
					msSQLReader.NextResult();
					//---------

					while (msSQLReader.Read())
					{
						//---------
						if(msSQLReader.GetString(7).Trim().ToUpper() == "LOG ONLY")
						{
							//---------
							strLogName = msSQLReader.GetString(0).Trim();
							//---------
							break;
							//---------
						}//------
					}//-----while (msSQLReader.Read())
                }
				finally
				{
					// Closed before msSQLCommandTruncate and msSQLCommandShrink run on the same
					// connection, since an open reader would block them.
					if (msSQLReader != null)
						msSQLReader.Close();
				}//-------					
				//--------
				if(strLogName == "")
					strLogName = m_strNazwaBazy + "_Log";
				//---------

                msSQLCommandTruncate = new SqlCommand();
                // CommandTimeout is in seconds, so 3600 allows each log command up to one hour.
                msSQLCommandTruncate.CommandTimeout = 3600;
                // Each ] in the name is doubled so the name stays inside the bracketed identifier.
                // For example, a database called a]b is written as [a]]b].
                msSQLCommandTruncate.CommandText = "BACKUP LOG [" + m_strNazwaBazy.Replace("]", "]]") + "] " + endl +
                                            "WITH TRUNCATE_ONLY ";
                // Uses the same connection, whose current database is changed just before
                // execution.
                msSQLCommandTruncate.Connection = msSQLConnection;
                //------
                msSQLCommandShrink = new SqlCommand();
                // The same one-hour limit applies to the shrink.
                msSQLCommandShrink.CommandTimeout = 3600;
                // The logical file name is escaped the same way as the database name. With no
                // target size the log file is shrunk to the size it was created with.
                msSQLCommandShrink.CommandText = "DBCC SHRINKFILE( [" + strLogName.Replace("]", "]]") + "]) ";
                // Uses the same connection as the truncation.
                msSQLCommandShrink.Connection = msSQLConnection;
                //------
                LogMessage(String.Format(VELMEFENStrings.GetString(527), m_strNazwaBazy));
                //------
                msSQLConnection.ChangeDatabase(m_strNazwaBazy);
                // The connection switches to the target database just before this, because DBCC
                // SHRINKFILE works on files of the current database. The truncation runs first so
                // the log space it frees can then be released by the shrink.
                msSQLCommandTruncate.ExecuteNonQuery();
                //------
                LogMessage(String.Format(VELMEFENStrings.GetString(528), m_strNazwaBazy));
                //------
                LogMessage(String.Format(VELMEFENStrings.GetString(529), m_strNazwaBazy));
                //------
                msSQLCommandShrink.ExecuteNonQuery();
                //------
                LogMessage(String.Format(VELMEFENStrings.GetString(530), m_strNazwaBazy));
                //------
                //----------------------------------------------------------------
                strMessage = VELMEFENStrings.GetString(531);
                // The success message goes to both the log and a message box.
                LogMessage(strMessage);
                // An information box is shown on success.
                ScreenMessage(strMessage, Caption, MessageBoxIcon.Information);
                //----------------------------------------------------------------

            }//-------try
            catch (Exception e1)
            {
                //-----
                //----------------------------------------------------------------
                strMessage = VELMEFENStrings.GetString(532);
                // Any failure in connecting, listing files, truncating or shrinking ends here, and
                // the operations after the failing one do not run.
                LogMessage(strMessage);
                // The full exception is logged, and the message box shows a summary.
                LogMessage(VELMEFENStrings.GetString(123) + e1.ToString());
                //----------------------------------------------------------------
                strMessage = strMessage + VELMEFENStrings.GetString(123) + e1.Message + endl +
                    VELMEFENStrings.GetString(125);
                //----------------------------------------------------------------
                ScreenMessage(strMessage, Caption, MessageBoxIcon.Error);
            }
            finally
            {
                // The connection is closed whether the handler succeeds, fails or returns early.
                if (msSQLConnection != null)
                {
                    if (msSQLConnection.State != ConnectionState.Closed)
                        msSQLConnection.Close();
                }
            }//----------
        }
        #endregion
        #region #tWierszPolecen  -  Wiersz polecen                     ALL
        /// <summary>
        /// The timer tick does its work once, because it disables the timer first. It also disables
        /// every action button so nothing can start while batch mode runs. The finally block closes
        /// the form whether or not command-line arguments were found.
        /// </summary>
        private void tWierszPolecen_Tick(object sender, EventArgs e)
        {
            // Used for the error message when batch processing fails.
            string strMessage = "";
            //--------------------------------------
            string Caption = VELMEFENStrings.GetString(533);
            //--------------------------------------
            FileInfo fPlikKonfiguracji = null;
            // Disabling the timer first stops a second tick from starting the work again while it
            // runs.
            try
            {
                //--------
                tWierszPolecen.Enabled = false;
                //--------
                btnAttach.Enabled = false;
                // All action buttons are disabled one by one, so no manual operation can run
                // alongside the command-line work.
                btnBackup.Enabled = false;
                btnDetach.Enabled = false;
                btnInstalacja.Enabled = false;
                btnKillProc.Enabled = false;
                btnKonfiguracja.Enabled = false;
                btnQueryByHand.Enabled = false;
                btnRestore.Enabled = false;
                btnRevokeAccess.Enabled = false;
                btnTest.Enabled = false;
                btnTruncateLog.Enabled = false;
                btnUpgrade.Enabled = false;
                btnAktualizujProgram.Enabled = false;
                btnUsunBaze.Enabled = false;
                btnProfil.Enabled = false;
                //--------
                if (CzytajWierszPolecen())
                {
                    // Batch mode is switched on only when CzytajWierszPolecen returns true, before
                    // the commands run, so code that checks m_bTrybWsadowy sees it during
                    // WykonajWierszPolecen.
                    m_bTrybWsadowy = true;
                    //--------
                    WykonajWierszPolecen();
                    //--------
                    fPlikKonfiguracji = new FileInfo(m_strPlikKonfiguracji);
                    // The configuration is saved only when no configuration file exists yet, so an
                    // existing file is never overwritten here.
                    if (fPlikKonfiguracji.Exists == false)
                        ZapiszKonfiguracje();
                }//--------
            }//-------try
            catch (Exception e1)
            {
                //----------------------------------------------------------------
                strMessage = VELMEFENStrings.GetString(534);
                // The full exception goes to the log before the error box is shown.
                LogMessage(strMessage);
                LogMessage(VELMEFENStrings.GetString(123) + e1.ToString());
                //----------------------------------------------------------------
                strMessage = strMessage + endl +
                    VELMEFENStrings.GetString(123) + e1.Message + endl +
                    VELMEFENStrings.GetString(535);
                //----------------------------------------------------------------
                ScreenMessage(strMessage, Caption, MessageBoxIcon.Error);
            }
            finally
            {
                // The form closes after every tick, whether the batch work succeeded, failed or
                // had nothing to do.
                Close();
            }//----------
        }
        #endregion
    }//-------
}
