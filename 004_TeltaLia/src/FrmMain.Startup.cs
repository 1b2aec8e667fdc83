/*
 * Builds the main administration window and starts it, then prepares its runtime files and
 * settings on load. InitializeComponent lays out four tab pages of buttons, a progress bar, a
 * read-only message box and a status bar, and wires every click, timer and load handler. Main
 * keeps a flag file in place while the form runs. FrmMain_Load unpacks resources from AlleVan.dll
 * beside the executable and builds the log, profile and language paths. It then reads the strings,
 * opens the log and picks the configuration from the command-line arguments.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Globalization;
using System.Security.Cryptography;
using System.Reflection;
using System.Threading;

using AlleVan;


namespace TeltaLia
{
	public partial class FrmMain : Form
	{
		/// <summary>
		/// The form's Controls order matters for docking: the fill-docked message box comes first,
		/// so it gets only the space left after the status bar, the top-docked tabs and the
		/// progress bar are placed.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.sbStatus = new System.Windows.Forms.StatusBar();
			this.sbpProfil = new System.Windows.Forms.StatusBarPanel();
			this.sbpServer = new System.Windows.Forms.StatusBarPanel();
			this.sbpDatabase = new System.Windows.Forms.StatusBarPanel();
			this.sbpUser = new System.Windows.Forms.StatusBarPanel();
			this.sbpTekst = new System.Windows.Forms.StatusBarPanel();
			this.tcZakladki = new System.Windows.Forms.TabControl();
			this.tpSerwer = new System.Windows.Forms.TabPage();
			this.lProfil = new System.Windows.Forms.Label();
			this.btnProfil = new System.Windows.Forms.Button();
			this.lKillProc = new System.Windows.Forms.Label();
			this.lRevokeAccess = new System.Windows.Forms.Label();
			this.btnKillProc = new System.Windows.Forms.Button();
			this.btnRevokeAccess = new System.Windows.Forms.Button();
			this.lKoniec = new System.Windows.Forms.Label();
			this.lTest = new System.Windows.Forms.Label();
			this.lKonfiguracja = new System.Windows.Forms.Label();
			this.btnKoniec = new System.Windows.Forms.Button();
			this.btnTest = new System.Windows.Forms.Button();
			this.btnKonfiguracja = new System.Windows.Forms.Button();
			this.tpInstalacja = new System.Windows.Forms.TabPage();
			this.lAktualizujProgram = new System.Windows.Forms.Label();
			this.btnAktualizujProgram = new System.Windows.Forms.Button();
			this.lUsunBaze = new System.Windows.Forms.Label();
			this.lUpgrade = new System.Windows.Forms.Label();
			this.lInstalacja = new System.Windows.Forms.Label();
			this.btnUsunBaze = new System.Windows.Forms.Button();
			this.btnUpgrade = new System.Windows.Forms.Button();
			this.btnInstalacja = new System.Windows.Forms.Button();
			this.tpArchiwizacja = new System.Windows.Forms.TabPage();
			this.lTruncateLog = new System.Windows.Forms.Label();
			this.btnTruncateLog = new System.Windows.Forms.Button();
			this.lDeleteFrom = new System.Windows.Forms.Label();
			this.lAttach = new System.Windows.Forms.Label();
			this.lDetach = new System.Windows.Forms.Label();
			this.lRestore = new System.Windows.Forms.Label();
			this.lBackup = new System.Windows.Forms.Label();
			this.btnAttach = new System.Windows.Forms.Button();
			this.btnDetach = new System.Windows.Forms.Button();
			this.btnRestore = new System.Windows.Forms.Button();
			this.btnBackup = new System.Windows.Forms.Button();
			this.tpInne = new System.Windows.Forms.TabPage();
			this.lJezyk = new System.Windows.Forms.Label();
			this.btnJezyk = new System.Windows.Forms.Button();
			this.lQueryByHand = new System.Windows.Forms.Label();
			this.btnQueryByHand = new System.Windows.Forms.Button();
			this.pbProgress = new System.Windows.Forms.ProgressBar();
			this.cfgOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.rtbKomunikaty = new System.Windows.Forms.RichTextBox();
			this.dsObiekty = new AlleVan.DSObiekty();
			this.dsSkrypty = new AlleVan.DSSkrypty();
			this.tWierszPolecen = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.sbpProfil)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpServer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpDatabase)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpUser)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpTekst)).BeginInit();
			this.tcZakladki.SuspendLayout();
			this.tpSerwer.SuspendLayout();
			this.tpInstalacja.SuspendLayout();
			this.tpArchiwizacja.SuspendLayout();
			this.tpInne.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dsObiekty)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dsSkrypty)).BeginInit();
			this.SuspendLayout();
			// 
			// sbStatus
			// 
			this.sbStatus.Location = new System.Drawing.Point(0, 431);
			this.sbStatus.Name = "sbStatus";
			this.sbStatus.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						 this.sbpProfil,
																						 this.sbpServer,
																						 this.sbpDatabase,
																						 this.sbpUser,
																						 this.sbpTekst});
			this.sbStatus.ShowPanels = true;
			this.sbStatus.Size = new System.Drawing.Size(632, 22);
			this.sbStatus.TabIndex = 0;
			// 
			// sbpProfil
			// 
			this.sbpProfil.MinWidth = 100;
			// 
			// sbpServer
			// 
			this.sbpServer.MinWidth = 120;
			this.sbpServer.Width = 120;
			// 
			// sbpDatabase
			// 
			this.sbpDatabase.MinWidth = 100;
			// 
			// sbpUser
			// 
			this.sbpUser.MinWidth = 100;
			// 
			// sbpTekst
			// 
			this.sbpTekst.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.sbpTekst.Width = 196;
			// 
			// tcZakladki
			// 
			this.tcZakladki.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.tpSerwer,
																					 this.tpInstalacja,
																					 this.tpArchiwizacja,
																					 this.tpInne});
			this.tcZakladki.Dock = System.Windows.Forms.DockStyle.Top;
			this.tcZakladki.Location = new System.Drawing.Point(0, 0);
			this.tcZakladki.Name = "tcZakladki";
			this.tcZakladki.SelectedIndex = 0;
			this.tcZakladki.Size = new System.Drawing.Size(632, 280);
			this.tcZakladki.TabIndex = 0;
			// 
			// tpSerwer
			// 
			this.tpSerwer.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.lProfil,
																					   this.btnProfil,
																					   this.lKillProc,
																					   this.lRevokeAccess,
																					   this.btnKillProc,
																					   this.btnRevokeAccess,
																					   this.lKoniec,
																					   this.lTest,
																					   this.lKonfiguracja,
																					   this.btnKoniec,
																					   this.btnTest,
																					   this.btnKonfiguracja});
			this.tpSerwer.Location = new System.Drawing.Point(4, 22);
			this.tpSerwer.Name = "tpSerwer";
			this.tpSerwer.Size = new System.Drawing.Size(624, 254);
			this.tpSerwer.TabIndex = 0;
			this.tpSerwer.Text = "Serwer";
			// 
			// lProfil
			// 
			this.lProfil.Location = new System.Drawing.Point(145, 16);
			this.lProfil.Name = "lProfil";
			this.lProfil.Size = new System.Drawing.Size(461, 23);
			this.lProfil.TabIndex = 1;
			this.lProfil.Text = "Przełącza pomiędzy dostępnymi schematami działania (Gastro Szef SQL, Chart SQL).";
			// 
			// btnProfil
			// 
			this.btnProfil.Location = new System.Drawing.Point(16, 16);
			this.btnProfil.Name = "btnProfil";
			this.btnProfil.Size = new System.Drawing.Size(100, 23);
			this.btnProfil.TabIndex = 0;
			this.btnProfil.Text = "&Profil aplikacji";
			this.btnProfil.Click += new System.EventHandler(this.btnProfil_Click);
			// 
			// lKillProc
			// 
			this.lKillProc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lKillProc.Location = new System.Drawing.Point(145, 176);
			this.lKillProc.Name = "lKillProc";
			this.lKillProc.Size = new System.Drawing.Size(461, 32);
			this.lKillProc.TabIndex = 9;
			this.lKillProc.Text = "Przerywa działanie procesów, operujących na bazie danych.";
			// 
			// lRevokeAccess
			// 
			this.lRevokeAccess.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lRevokeAccess.Location = new System.Drawing.Point(145, 136);
			this.lRevokeAccess.Name = "lRevokeAccess";
			this.lRevokeAccess.Size = new System.Drawing.Size(461, 32);
			this.lRevokeAccess.TabIndex = 7;
			this.lRevokeAccess.Text = "Odbiera prawo dostępu do bazy dla zdefiniowanego wcześniej użytkownika.";
			// 
			// btnKillProc
			// 
			this.btnKillProc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnKillProc.Location = new System.Drawing.Point(16, 176);
			this.btnKillProc.Name = "btnKillProc";
			this.btnKillProc.Size = new System.Drawing.Size(100, 23);
			this.btnKillProc.TabIndex = 8;
			this.btnKillProc.Text = "Zakończ &proc.";
			this.btnKillProc.Click += new System.EventHandler(this.btnKillProc_Click);
			// 
			// btnRevokeAccess
			// 
			this.btnRevokeAccess.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnRevokeAccess.Location = new System.Drawing.Point(16, 136);
			this.btnRevokeAccess.Name = "btnRevokeAccess";
			this.btnRevokeAccess.Size = new System.Drawing.Size(100, 23);
			this.btnRevokeAccess.TabIndex = 6;
			this.btnRevokeAccess.Text = "&Odbierz dostęp";
			this.btnRevokeAccess.Click += new System.EventHandler(this.btnRevokeAccess_Click);
			// 
			// lKoniec
			// 
			this.lKoniec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lKoniec.Location = new System.Drawing.Point(145, 216);
			this.lKoniec.Name = "lKoniec";
			this.lKoniec.Size = new System.Drawing.Size(461, 32);
			this.lKoniec.TabIndex = 11;
			this.lKoniec.Text = "Kończy działanie programu.";
			// 
			// lTest
			// 
			this.lTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lTest.Location = new System.Drawing.Point(145, 96);
			this.lTest.Name = "lTest";
			this.lTest.Size = new System.Drawing.Size(461, 32);
			this.lTest.TabIndex = 5;
			this.lTest.Text = "Test poprawności zdefiniowanego połączenia z serwerem SQL.";
			// 
			// lKonfiguracja
			// 
			this.lKonfiguracja.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lKonfiguracja.Location = new System.Drawing.Point(145, 56);
			this.lKonfiguracja.Name = "lKonfiguracja";
			this.lKonfiguracja.Size = new System.Drawing.Size(461, 32);
			this.lKonfiguracja.TabIndex = 3;
			this.lKonfiguracja.Text = "Konfiguracja połączenia z serwerem SQL, definiowanie użytkownika roboczego, uprawn" +
				"ionego do operowania na danych.";
			// 
			// btnKoniec
			// 
			this.btnKoniec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnKoniec.Location = new System.Drawing.Point(16, 216);
			this.btnKoniec.Name = "btnKoniec";
			this.btnKoniec.Size = new System.Drawing.Size(100, 23);
			this.btnKoniec.TabIndex = 10;
			this.btnKoniec.Text = "&Koniec";
			this.btnKoniec.Click += new System.EventHandler(this.btnKoniec_Click);
			// 
			// btnTest
			// 
			this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnTest.Location = new System.Drawing.Point(16, 96);
			this.btnTest.Name = "btnTest";
			this.btnTest.Size = new System.Drawing.Size(100, 23);
			this.btnTest.TabIndex = 4;
			this.btnTest.Text = "&Test połączenia";
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			// 
			// btnKonfiguracja
			// 
			this.btnKonfiguracja.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnKonfiguracja.Location = new System.Drawing.Point(16, 56);
			this.btnKonfiguracja.Name = "btnKonfiguracja";
			this.btnKonfiguracja.Size = new System.Drawing.Size(100, 23);
			this.btnKonfiguracja.TabIndex = 2;
			this.btnKonfiguracja.Text = "Kon&figuracja";
			this.btnKonfiguracja.Click += new System.EventHandler(this.btnKonfiguracja_Click);
			// 
			// tpInstalacja
			// 
			this.tpInstalacja.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.lAktualizujProgram,
																						this.btnAktualizujProgram,
																						this.lUsunBaze,
																						this.lUpgrade,
																						this.lInstalacja,
																						this.btnUsunBaze,
																						this.btnUpgrade,
																						this.btnInstalacja});
			this.tpInstalacja.Location = new System.Drawing.Point(4, 22);
			this.tpInstalacja.Name = "tpInstalacja";
			this.tpInstalacja.Size = new System.Drawing.Size(624, 254);
			this.tpInstalacja.TabIndex = 1;
			this.tpInstalacja.Text = "Instalacja/Aktualizacja";
			// 
			// lAktualizujProgram
			// 
			this.lAktualizujProgram.Location = new System.Drawing.Point(145, 56);
			this.lAktualizujProgram.Name = "lAktualizujProgram";
			this.lAktualizujProgram.Size = new System.Drawing.Size(461, 32);
			this.lAktualizujProgram.TabIndex = 3;
			this.lAktualizujProgram.Text = "Aktualizuje strukturę bazy oraz instaluje aktualne wersje plików wykonywalnych.";
			// 
			// btnAktualizujProgram
			// 
			this.btnAktualizujProgram.Location = new System.Drawing.Point(16, 56);
			this.btnAktualizujProgram.Name = "btnAktualizujProgram";
			this.btnAktualizujProgram.Size = new System.Drawing.Size(100, 23);
			this.btnAktualizujProgram.TabIndex = 2;
			this.btnAktualizujProgram.Text = "Aktualizuj &progr.";
			this.btnAktualizujProgram.Click += new System.EventHandler(this.btnAktualizujProgram_Click);
			// 
			// lUsunBaze
			// 
			this.lUsunBaze.Location = new System.Drawing.Point(145, 136);
			this.lUsunBaze.Name = "lUsunBaze";
			this.lUsunBaze.Size = new System.Drawing.Size(461, 32);
			this.lUsunBaze.TabIndex = 7;
			this.lUsunBaze.Text = "Usuwa istniejąca bazę.";
			// 
			// lUpgrade
			// 
			this.lUpgrade.Location = new System.Drawing.Point(145, 96);
			this.lUpgrade.Name = "lUpgrade";
			this.lUpgrade.Size = new System.Drawing.Size(461, 32);
			this.lUpgrade.TabIndex = 5;
			this.lUpgrade.Text = "Aktualizuje strukturę i obiekty bazy danych do najnowszej wersji (zgodnie z posiad" +
				"anymi skryptami).";
			// 
			// lInstalacja
			// 
			this.lInstalacja.Location = new System.Drawing.Point(145, 16);
			this.lInstalacja.Name = "lInstalacja";
			this.lInstalacja.Size = new System.Drawing.Size(461, 32);
			this.lInstalacja.TabIndex = 1;
			this.lInstalacja.Text = "Tworzy pustą bazę danych. Po zakończeniu wymaga wywołania funkcji \'Upgrade\'.";
			// 
			// btnUsunBaze
			// 
			this.btnUsunBaze.Location = new System.Drawing.Point(16, 136);
			this.btnUsunBaze.Name = "btnUsunBaze";
			this.btnUsunBaze.Size = new System.Drawing.Size(100, 23);
			this.btnUsunBaze.TabIndex = 6;
			this.btnUsunBaze.Text = "&Usuń bazę";
			this.btnUsunBaze.Click += new System.EventHandler(this.btnUsunBaze_Click);
			// 
			// btnUpgrade
			// 
			this.btnUpgrade.Location = new System.Drawing.Point(16, 96);
			this.btnUpgrade.Name = "btnUpgrade";
			this.btnUpgrade.Size = new System.Drawing.Size(100, 23);
			this.btnUpgrade.TabIndex = 4;
			this.btnUpgrade.Text = "&Aktualizuj bazę";
			this.btnUpgrade.Click += new System.EventHandler(this.btnUpgrade_Click);
			// 
			// btnInstalacja
			// 
			this.btnInstalacja.Location = new System.Drawing.Point(16, 16);
			this.btnInstalacja.Name = "btnInstalacja";
			this.btnInstalacja.Size = new System.Drawing.Size(100, 23);
			this.btnInstalacja.TabIndex = 0;
			this.btnInstalacja.Text = "&Utwórz bazę";
			this.btnInstalacja.Click += new System.EventHandler(this.btnInstalacja_Click);
			// 
			// tpArchiwizacja
			// 
			this.tpArchiwizacja.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.lTruncateLog,
																						 this.btnTruncateLog,
																						 this.lDeleteFrom,
																						 this.lAttach,
																						 this.lDetach,
																						 this.lRestore,
																						 this.lBackup,
																						 this.btnAttach,
																						 this.btnDetach,
																						 this.btnRestore,
																						 this.btnBackup});
			this.tpArchiwizacja.Location = new System.Drawing.Point(4, 22);
			this.tpArchiwizacja.Name = "tpArchiwizacja";
			this.tpArchiwizacja.Size = new System.Drawing.Size(624, 254);
			this.tpArchiwizacja.TabIndex = 3;
			this.tpArchiwizacja.Text = "Archiwizacja";
			// 
			// lTruncateLog
			// 
			this.lTruncateLog.Location = new System.Drawing.Point(146, 176);
			this.lTruncateLog.Name = "lTruncateLog";
			this.lTruncateLog.Size = new System.Drawing.Size(461, 32);
			this.lTruncateLog.TabIndex = 10;
			this.lTruncateLog.Text = "Porządkuje plik logu bazy i odzyskuje miejsce na dysku. Przed wykonaniem operacji" +
				" zalecamy wykonanie kopii archiwalnej bazy.";
			// 
			// btnTruncateLog
			// 
			this.btnTruncateLog.Location = new System.Drawing.Point(17, 176);
			this.btnTruncateLog.Name = "btnTruncateLog";
			this.btnTruncateLog.Size = new System.Drawing.Size(100, 23);
			this.btnTruncateLog.TabIndex = 9;
			this.btnTruncateLog.Text = "&Obetnij log";
			this.btnTruncateLog.Click += new System.EventHandler(this.btnTruncateLog_Click);
			// 
			// lDeleteFrom
			// 
			this.lDeleteFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lDeleteFrom.Location = new System.Drawing.Point(562, 225);
			this.lDeleteFrom.Name = "lDeleteFrom";
			this.lDeleteFrom.Size = new System.Drawing.Size(60, 24);
			this.lDeleteFrom.TabIndex = 8;
			// 
			// lAttach
			// 
			this.lAttach.Location = new System.Drawing.Point(145, 136);
			this.lAttach.Name = "lAttach";
			this.lAttach.Size = new System.Drawing.Size(461, 32);
			this.lAttach.TabIndex = 7;
			this.lAttach.Text = "Przyłącza istniejące pliki bazy danych.";
			// 
			// lDetach
			// 
			this.lDetach.Location = new System.Drawing.Point(145, 96);
			this.lDetach.Name = "lDetach";
			this.lDetach.Size = new System.Drawing.Size(461, 32);
			this.lDetach.TabIndex = 6;
			this.lDetach.Text = "Odłącza pliki bazy (na przykład w celu ich przeniesienia).";
			// 
			// lRestore
			// 
			this.lRestore.Location = new System.Drawing.Point(145, 56);
			this.lRestore.Name = "lRestore";
			this.lRestore.Size = new System.Drawing.Size(461, 32);
			this.lRestore.TabIndex = 5;
			this.lRestore.Text = "Odtwarza bazę ze wskazanego archiwum.";
			// 
			// lBackup
			// 
			this.lBackup.Location = new System.Drawing.Point(145, 16);
			this.lBackup.Name = "lBackup";
			this.lBackup.Size = new System.Drawing.Size(461, 32);
			this.lBackup.TabIndex = 4;
			this.lBackup.Text = "Tworzy kopię archiwalną bazy danych.";
			// 
			// btnAttach
			// 
			this.btnAttach.Location = new System.Drawing.Point(16, 136);
			this.btnAttach.Name = "btnAttach";
			this.btnAttach.Size = new System.Drawing.Size(100, 23);
			this.btnAttach.TabIndex = 3;
			this.btnAttach.Text = "&Przyłącz bazę";
			this.btnAttach.Click += new System.EventHandler(this.btnAttach_Click);
			// 
			// btnDetach
			// 
			this.btnDetach.Location = new System.Drawing.Point(16, 96);
			this.btnDetach.Name = "btnDetach";
			this.btnDetach.Size = new System.Drawing.Size(100, 23);
			this.btnDetach.TabIndex = 2;
			this.btnDetach.Text = "&Odłącz bazę";
			this.btnDetach.Click += new System.EventHandler(this.btnDetach_Click);
			// 
			// btnRestore
			// 
			this.btnRestore.Location = new System.Drawing.Point(16, 56);
			this.btnRestore.Name = "btnRestore";
			this.btnRestore.Size = new System.Drawing.Size(100, 23);
			this.btnRestore.TabIndex = 1;
			this.btnRestore.Text = "&Odtwórz arch.";
			this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
			// 
			// btnBackup
			// 
			this.btnBackup.Location = new System.Drawing.Point(16, 16);
			this.btnBackup.Name = "btnBackup";
			this.btnBackup.Size = new System.Drawing.Size(100, 23);
			this.btnBackup.TabIndex = 0;
			this.btnBackup.Text = "&Archiwizacja";
			this.btnBackup.Click += new System.EventHandler(this.btnBackup_Click);
			// 
			// tpInne
			// 
			this.tpInne.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.lJezyk,
																				 this.btnJezyk,
																				 this.lQueryByHand,
																				 this.btnQueryByHand});
			this.tpInne.Location = new System.Drawing.Point(4, 22);
			this.tpInne.Name = "tpInne";
			this.tpInne.Size = new System.Drawing.Size(624, 254);
			this.tpInne.TabIndex = 4;
			this.tpInne.Text = "Inne";
			// 
			// lJezyk
			// 
			this.lJezyk.Location = new System.Drawing.Point(145, 56);
			this.lJezyk.Name = "lJezyk";
			this.lJezyk.Size = new System.Drawing.Size(461, 32);
			this.lJezyk.TabIndex = 5;
			this.lJezyk.Text = "Umożliwia zmianę wersji językowej aplikacji.";
			// 
			// btnJezyk
			// 
			this.btnJezyk.Location = new System.Drawing.Point(16, 56);
			this.btnJezyk.Name = "btnJezyk";
			this.btnJezyk.Size = new System.Drawing.Size(100, 23);
			this.btnJezyk.TabIndex = 4;
			this.btnJezyk.Text = "Wybierz &język";
			this.btnJezyk.Click += new System.EventHandler(this.btnJezyk_Click);
			// 
			// lQueryByHand
			// 
			this.lQueryByHand.Location = new System.Drawing.Point(145, 16);
			this.lQueryByHand.Name = "lQueryByHand";
			this.lQueryByHand.Size = new System.Drawing.Size(461, 32);
			this.lQueryByHand.TabIndex = 3;
			this.lQueryByHand.Text = "Umożliwia tworzenie własnych zapytań do bazy. Łączy się z serwerem jako zdefiniowa" +
				"ny użytkownik administracyjny, do roboczej bazy danych.";
			// 
			// btnQueryByHand
			// 
			this.btnQueryByHand.Location = new System.Drawing.Point(16, 16);
			this.btnQueryByHand.Name = "btnQueryByHand";
			this.btnQueryByHand.Size = new System.Drawing.Size(100, 23);
			this.btnQueryByHand.TabIndex = 2;
			this.btnQueryByHand.Text = "&Dowolne zapyt.";
			this.btnQueryByHand.Click += new System.EventHandler(this.btnQueryByHand_Click);
			// 
			// pbProgress
			// 
			this.pbProgress.Dock = System.Windows.Forms.DockStyle.Top;
			this.pbProgress.Location = new System.Drawing.Point(0, 280);
			this.pbProgress.Name = "pbProgress";
			this.pbProgress.Size = new System.Drawing.Size(632, 23);
			this.pbProgress.TabIndex = 2;
			// 
			// cfgOpenFileDialog
			// 
			this.cfgOpenFileDialog.Filter = "ini files|*.ini";
			this.cfgOpenFileDialog.RestoreDirectory = true;
			// 
			// rtbKomunikaty
			// 
			this.rtbKomunikaty.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rtbKomunikaty.Location = new System.Drawing.Point(0, 303);
			this.rtbKomunikaty.Name = "rtbKomunikaty";
			this.rtbKomunikaty.ReadOnly = true;
			this.rtbKomunikaty.Size = new System.Drawing.Size(632, 128);
			this.rtbKomunikaty.TabIndex = 3;
			this.rtbKomunikaty.Text = "";
			// 
			// dsObiekty
			// 
			this.dsObiekty.DataSetName = "DSObiekty";
			this.dsObiekty.Locale = new System.Globalization.CultureInfo("en-US");
			// 
			// dsSkrypty
			// 
			this.dsSkrypty.DataSetName = "DSSkrypty";
			this.dsSkrypty.Locale = new System.Globalization.CultureInfo("en-US");
			// 
			// tWierszPolecen
			// 
			this.tWierszPolecen.Tick += new System.EventHandler(this.tWierszPolecen_Tick);
			// 
			// FrmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(632, 453);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.rtbKomunikaty,
																		  this.pbProgress,
																		  this.tcZakladki,
																		  this.sbStatus});
			this.Name = "FrmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "VELMEFEN Update v.2.8.x.x";
			this.Load += new System.EventHandler(this.FrmMain_Load);
			((System.ComponentModel.ISupportInitialize)(this.sbpProfil)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpServer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpDatabase)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpUser)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpTekst)).EndInit();
			this.tcZakladki.ResumeLayout(false);
			this.tpSerwer.ResumeLayout(false);
			this.tpInstalacja.ResumeLayout(false);
			this.tpArchiwizacja.ResumeLayout(false);
			this.tpInne.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dsObiekty)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dsSkrypty)).EndInit();
			this.ResumeLayout(false);

		}

		[STAThread]
		static void Main(string[] strParams)
		{
			// The flag path is relative to the current working directory, not the startup folder.
			// The finally block removes the file even when Run throws.
			string strPlikFlagi = "running.txt";

			try
			{
				FileStream fsFlaga = File.Create(strPlikFlagi);
				fsFlaga.Close();

				Application.Run(new FrmMain(strParams));
			}
			finally
			{
				if (File.Exists(strPlikFlagi))
					File.Delete(strPlikFlagi);
			}
		}

		private void FrmMain_Load(object sender, System.EventArgs e)
		{
			// The ternary adds a backslash only when StartupPath lacks a trailing one; every path
			// built below uses the same join.
			Assembly assembly = Assembly.LoadFrom(Application.StartupPath +
				(Application.StartupPath[Application.StartupPath.Length - 1] != '\\' ? "\\" : "") +
				"AlleVan.dll");

			Stream streamReader = null;
			StreamReader reader = null;
			StreamWriter writer = null;
			String strReadString = "";
			String strTargetFile = "";
			int intLang;

			for (intLang = 0; intLang < VELMEFENStrings.LiczbaPlikowJezyka; intLang++)
			{
				try
				{
					// Each language resource embedded in AlleVan.dll is written out beside the
					// executable on every start, overwriting any copy already there, encoded as
					// UTF-16.
					streamReader = assembly.GetManifestResourceStream("AlleVan." + VELMEFENStrings.GetPlikJezyka(intLang));
					reader = new StreamReader(streamReader);
					strReadString = reader.ReadToEnd();

					strTargetFile = Application.StartupPath +
						(Application.StartupPath[Application.StartupPath.Length - 1] != '\\' ? "\\" : "") +
						VELMEFENStrings.GetPlikJezyka(intLang);

					writer = new StreamWriter(strTargetFile, false, System.Text.Encoding.Unicode);
					writer.Write(strReadString);
				}
				finally
				{
					if (reader != null)
						reader.Close();
				
					if (streamReader != null)
						streamReader.Close();

					if (writer != null)
						writer.Close();
				}
			}

			// Wersja
			try
			{
				streamReader = assembly.GetManifestResourceStream("AlleVan.Version.txt");
				reader = new StreamReader(streamReader);
				strReadString = reader.ReadToEnd();

				strTargetFile = Application.StartupPath +
					(Application.StartupPath[Application.StartupPath.Length - 1] != '\\' ? "\\" : "") +
					"Version.txt";

				// Unlike the language files, Version.txt is written with StreamWriter's default
				// UTF-8 encoding.
				writer = new StreamWriter(strTargetFile, false);
				writer.Write(strReadString);
			}
			finally
			{
				if (reader != null)
					reader.Close();
				
				if (streamReader != null)
					streamReader.Close();

				if (writer != null)
					writer.Close();
			}
			
			m_strPlikLogu = Application.StartupPath +
				(Application.StartupPath[Application.StartupPath.Length - 1] != '\\' ? "\\" : "") +
				c_strPlikLogu;

			m_strPlikProfilu = Application.StartupPath +
				(Application.StartupPath[Application.StartupPath.Length - 1] != '\\' ? "\\" : "") +
				c_strPlikProfilu;

			m_strPlikJezyka = Application.StartupPath +
				(Application.StartupPath[Application.StartupPath.Length - 1] != '\\' ? "\\" : "") +
				c_strPlikJezyka;
			
			// The string table must be read before any message is shown or logged, since every
			// user text comes from VELMEFENStrings.GetString.
			CzytajNapisy();
			StartFileLog();

			// With no arguments, the profile file decides the configuration. One argument names it
			// directly and skips the profile read. With two or more arguments, no configuration
			// step runs here.
			if (m_strParams == null || m_strParams.Length == 0)
			{
				CzytajProfil();
				SetDefaults(m_Config);
				CzytajKonfiguracje();
			}
			else
				switch (m_strParams.Length)
				{
					case 1:
						switch (m_strParams[0].ToUpper().Trim())
						{
							case "/CHARTSQL":
								m_Config = VELMEFENConfig.GetConfig(ERodzajBazy.ChartSQL);
								btnAktualizujProgram.Enabled = true;
								SetDefaults(m_Config);
								CzytajKonfiguracje();
								break;

							case "/GSZEFSQL":
								m_Config = VELMEFENConfig.GetConfig(ERodzajBazy.GSzefSQL);
								btnAktualizujProgram.Enabled = false;
								SetDefaults(m_Config);
								CzytajKonfiguracje();
								break;

							// An unrecognised single argument shows an error naming it and
							// returns. The status object is then never created, nothing further is
							// logged, and the timer stays off.
							default:
								MessageBox.Show(
									String.Format(
									VELMEFENStrings.GetString(103) + endl +
									VELMEFENStrings.GetString(104),
									m_strParams[0]),
									VELMEFENStrings.GetString(105),
									MessageBoxButtons.OK,
									MessageBoxIcon.Error);
								return;
						}
						break;
				}

			m_VELMEFENStatus = new VELMEFENStatus();

			string strTmp = VELMEFENStrings.GetString(106);
			LogMessage(strTmp);
			ShortScreenLineMessage(strTmp);

			// Only two or more arguments start the timer, whose Tick handler was wired in
			// InitializeComponent.
			if (m_strParams != null && m_strParams.Length > 1)
				tWierszPolecen.Enabled = true;
		}
	}
}
