/*
 * Holds the controls of the main window and sends status text to three places: a rich text box
 * that scrolls to its last line, an optional message box, and an appended log file. Wrapper
 * methods build event args and invoke three delegate fields, which the constructor binds to the
 * matching On... handlers once InitializeComponent has created the controls. Each handler catches
 * its own exceptions and writes them to debug output, so a failed display or file write never
 * reaches the caller. StartFileLog writes a header block to the same log file that later
 * LogMessage calls append to.
 */
using AlleVan;
using System;
using System.Data;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TeltaLia
{
    /// <summary>
    /// Klasa okna głównego aplikacji
    /// </summary>
    public partial class FrmMain : System.Windows.Forms.Form
    {
        
            #region Dane prywatne klasy
        /// <summary>
        /// Zmienna przechowywująca stan komponentu
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.StatusBar sbStatus;
        /// <summary>
        /// Główny panel z zakładkami
        /// </summary>
        private System.Windows.Forms.TabControl tcZakladki;
        private System.Windows.Forms.ProgressBar pbProgress;
        private System.Windows.Forms.TabPage tpSerwer;
        private System.Windows.Forms.TabPage tpInstalacja;
        private System.Windows.Forms.TabPage tpArchiwizacja;
        private System.Windows.Forms.Button btnKoniec;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Button btnKonfiguracja;
        private System.Windows.Forms.Label lKoniec;
        private System.Windows.Forms.Label lTest;
        private System.Windows.Forms.Label lKonfiguracja;
        private System.Windows.Forms.Label lUpgrade;
        private System.Windows.Forms.Label lInstalacja;
        private System.Windows.Forms.Button btnUpgrade;
        private System.Windows.Forms.Button btnInstalacja;
        private System.Windows.Forms.Label lAttach;
        private System.Windows.Forms.Label lDetach;
        private System.Windows.Forms.Label lRestore;
        private System.Windows.Forms.Label lBackup;
        private System.Windows.Forms.Button btnAttach;
        private System.Windows.Forms.Button btnDetach;
        private System.Windows.Forms.Button btnRestore;
        private System.Windows.Forms.Button btnBackup;
        private OpenFileDialog cfgOpenFileDialog;
        /// <summary>
        /// Every screen message ends up here: both screen handlers append to this box and then
        /// scroll it to the bottom.
        /// </summary>
        private RichTextBox rtbKomunikaty;
        /// <summary>
        /// These three delegates stay null until the constructor assigns them, and every wrapper
        /// method checks for null, so a message sent before that is dropped without error.
        /// </summary>
        protected MessageEvent LogMessageEvent; /// Zdarzenie odpowiedzialne za zapis komunikatów bieżących w pliku logu upgradu
        protected MessageEvent ShortScreenMessageEvent; /// Zdarzenie odpowiedzialne za zapis komunikatów bieżących na ekranie.
        protected UserMessageEvent ScreenMessageEvent; /// Zdarzenie odpowiedzialne za zapis komunikatów bieżących
        // na ekranie, te dotyczyć będą akcji zleconej przez użytkownika
        #endregion

        #region Prywatne zarządzanie oknami
        /// <summary>
        /// Obsługa funkcji z poziomu Windows API
        /// </summary>
        [DllImport("User32.dll")]
        private static extern int SendMessage(IntPtr hWnd, uint msg, int wparam, int lparam);
        /// <summary>
        /// Sending WM_VSCROLL (0x115) with SB_BOTTOM as wParam scrolls the control's vertical bar
        /// to its end, which keeps the newest appended line in view.
        /// </summary>
        private const int WM_VSCROLL = 277;
        private const int SB_BOTTOM = 7;
        #endregion
        #region Dane prywatne klasy

        private DSObiekty dsObiekty;
        private System.Windows.Forms.Label lDeleteFrom;
        private System.Windows.Forms.Label lUsunBaze;
        private System.Windows.Forms.Button btnUsunBaze;
        private System.Windows.Forms.Button btnRevokeAccess;
        private System.Windows.Forms.Button btnKillProc;
        private System.Windows.Forms.TabPage tpInne;
        private System.Windows.Forms.Button btnQueryByHand;
        private System.Windows.Forms.Label lTruncateLog;
        private System.Windows.Forms.Button btnTruncateLog;
        private System.Windows.Forms.Timer tWierszPolecen;
        private System.Windows.Forms.StatusBarPanel sbpTekst;
        private System.Windows.Forms.StatusBarPanel sbpServer;
        private System.Windows.Forms.StatusBarPanel sbpDatabase;
        private System.Windows.Forms.StatusBarPanel sbpUser;
        private System.Windows.Forms.Button btnProfil;
        private System.Windows.Forms.StatusBarPanel sbpProfil;
        private System.Windows.Forms.Button btnJezyk;
        private System.Windows.Forms.Label lJezyk;
        private System.Windows.Forms.Label lProfil;
        private System.Windows.Forms.Label lKillProc;
        private System.Windows.Forms.Label lRevokeAccess;
        private System.Windows.Forms.Label lQueryByHand;
        private System.Windows.Forms.Label lAktualizujProgram;
        private System.Windows.Forms.Button btnAktualizujProgram;
        private DSSkrypty dsSkrypty;

        protected VELMEFENStatus m_VELMEFENStatus = null;
        /// <summary>
        /// This runs as a field initializer, before the constructor body, with the GSzefSQL
        /// settings.
        /// </summary>
        protected VELMEFENConfig m_Config = VELMEFENConfig.GetConfig(ERodzajBazy.GSzefSQL);
        protected bool m_bParametryWskazanoUzytkownika = false;
        protected string[] m_strParams = null;
        protected bool m_bTrybWsadowy = false;
        protected int m_iTabelNieSkopiowano = 0;
        protected bool[,] m_bTableRelations = null;
        #endregion

        #region Implementacja funkcji FrmMain
        /// <summary>
        /// Konstruktor klasy zawierającej implementację okna aplikacji
        /// </summary>
        public FrmMain(string[] strParams)
		{
            // The delegates are bound after this call because their handlers use rtbKomunikaty,
            // which InitializeComponent creates.
            InitializeComponent();
            this.Text = " TeltaLia v. 3.03";
            LogMessageEvent = new MessageEvent(OnLogMessageEvent);
            ScreenMessageEvent = new UserMessageEvent(OnScreenMessageEvent);
            ShortScreenMessageEvent = new MessageEvent(OnShortScreenMessageEvent);
            // Only the array reference is stored, so later changes the caller makes to its array
            // are seen here.
            m_strParams = strParams;
		}
        /// <summary>
        /// Ta metoda przeznaczona jest aktualizacji komunikatów w oknie podglądu informacji
        /// </summary>
        /// <param name="sender">Obiekt z którego przychodzi komunikat.</param>
        /// <param name="msg">Argument komunikatu</param>
        protected void OnScreenMessageEvent(object sender, UserMessageEventArgs msg)
        {
            try
            {
                // Each message becomes its own line because endl is appended after it.
                rtbKomunikaty.AppendText(msg.Message+endl);
                SendMessage(rtbKomunikaty.Handle, WM_VSCROLL, SB_BOTTOM, 0);
            }
            catch (Exception ex)
            {
                // A failure here is only written to debug output, and the method still goes on to
                // the message box check below.
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
            // This sits outside the try, so the box still appears when appending to the text box
            // threw; the caption and icon come from the event args.
            if (msg.ShowToUser) MessageBox.Show(msg.Message, msg.Caption, MessageBoxButtons.OK, msg.Icon);
        }
        protected void OnShortScreenMessageEvent(object sender, MessageEventArgs msg)
        {
            try
            {
                // The line break is optional, so ShortScreenMessage("Copying...") followed by
                // ShortScreenLineMessage("OK") builds the single line "Copying...OK".
                rtbKomunikaty.AppendText(msg.Message);
                if (msg.AddEndl) rtbKomunikaty.AppendText(endl);
                SendMessage(rtbKomunikaty.Handle, WM_VSCROLL, SB_BOTTOM, 0);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
            // This processes pending window messages so the appended text is painted even while
            // the caller keeps the UI thread busy with long work; it runs after a failure too.
            System.Windows.Forms.Application.DoEvents();
        }
        /// <summary>
        /// Zapis komunikatu do pliku LOGa
        /// </summary>
        /// <param name="sender">Obiekt z którego pochodzi komunikat</param>
        /// <param name="msg">Argument komunikatu</param>
        protected void OnLogMessageEvent(object sender, MessageEventArgs msg)
        {
            try
            {
                // The file is opened in append mode and closed again for every message, so it is
                // not held open between messages. Because the encoding is ASCII, characters that
                // ReplacePolishChars leaves outside ASCII are written as '?'.
                StreamWriter sw = new StreamWriter(m_strPlikLogu, true, System.Text.Encoding.ASCII);
                // Each entry is one line laid out as short date, long time and then the text,
                // separated by single spaces.
                sw.WriteLine("{0} {1} {2}", System.DateTime.Now.ToShortDateString(), System.DateTime.Now.ToLongTimeString(), VELMEFENStrings.ReplacePolishChars(msg.Message));
                sw.Close();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
            // As in the short screen handler, this lets the window repaint between log writes
            // during long work.
            System.Windows.Forms.Application.DoEvents();
        }
        /// <summary>
        /// Funkcja wyświetlająca informację użytkownikowi.
        /// </summary>
        /// <param name="msg"></param>
        protected void ScreenMessage(string msg)
        {
            // This overload passes only the text. The three-argument overload below also passes a
            // caption and an icon, which the handler uses if it shows a message box.
            if (ScreenMessageEvent!=null) ScreenMessageEvent(this,new UserMessageEventArgs(msg));
        }

        protected void ScreenMessage(string msg, string caption, System.Windows.Forms.MessageBoxIcon mbiIcon)
        {
            if (ScreenMessageEvent != null) ScreenMessageEvent(this, new UserMessageEventArgs(msg, caption, mbiIcon));
        }
        protected void ShortScreenMessage(string msg)
        {
            // Passing false means no line break is added, so the next short message continues on
            // the same line.
            if (ShortScreenMessageEvent != null) ShortScreenMessageEvent(this, new MessageEventArgs(msg,false));
        }
        protected void ShortScreenLineMessage(string msg)
        {
            // Passing true makes the handler end the line after this text.
            if (ShortScreenMessageEvent != null) ShortScreenMessageEvent(this, new MessageEventArgs(msg, true));
        }
        /// <summary>
        /// Funkcja do zapisywania komunikatów w logu upgradu.
        /// </summary>
        /// <param name="msg"></param>
        protected void LogMessage(string msg)
        {
            // Going through the delegate, not calling OnLogMessageEvent directly, means nothing is
            // logged until the constructor has bound it.
            if (LogMessageEvent != null) LogMessageEvent(this, new MessageEventArgs(msg));
        }
        protected void StartFileLog()
        {
            try
            {
                // The header is appended to the same file and in the same ASCII encoding as the
                // entries OnLogMessageEvent writes.
                StreamWriter sw = new StreamWriter(m_strPlikLogu, true, System.Text.Encoding.ASCII);
                // The leading blank line separates this header from whatever an earlier run left
                // in the file.
                sw.WriteLine();
                sw.WriteLine(VELMEFENStrings.ReplacePolishChars(VELMEFENStrings.GetString(100)));
                // A 76-character dashed rule separates the header lines.
                for (int i = 0; i < 76; i++) sw.Write("-");
                sw.WriteLine("");
                sw.WriteLine(VELMEFENStrings.ReplacePolishChars(VELMEFENStrings.GetString(101)));
                for (int i = 0; i < 76; i++) sw.Write("-");
                sw.WriteLine("");
                // Only the last header line has a timestamp, in the same date, time and text
                // layout that log entries use.
                sw.WriteLine("{0} {1} {2}", System.DateTime.Now.ToShortDateString(), System.DateTime.Now.ToLongTimeString(), VELMEFENStrings.ReplacePolishChars(VELMEFENStrings.GetString(102)));
                sw.Close();
            }
            catch (Exception ex)
            {
                // If the header cannot be written, later LogMessage calls still try to append on
                // their own.
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Funkcja wywoływana podczas zamykania okna aplikacji
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Child components are released only for an explicit dispose, while the base class is
            // disposed in both cases.
            if (disposing)
            {
                
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion Implementacja funkcji FrmMain

    }
}
