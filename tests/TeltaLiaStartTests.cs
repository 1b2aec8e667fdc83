/*
 * Starts TeltaLia's main window twice and reads a button's caption each time. With no language
 * chosen, the first start captions in Polish and writes the Polish file's name into
 * VELMEFENLang.cfg; once that file names the English file, the next start captions in English.
 * Dispose deletes every file a start may leave, so each test begins without them.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace BackendTests
{
	/// <summary>TeltaLia's start: the main window takes its captions from the language files in AlleVan.dll.</summary>
	public class TeltaLiaStartTests : IDisposable
	{
		private static readonly string[] s_written = { "VELMEFENLang.cfg", "VELMEFENStrPl.lng", "VELMEFENStrEn.lng", "Version.txt", "SQLManag.cfg", "GSzefSQL.cfg", "Log.txt" };

		public void Dispose()
		{
			foreach (string name in s_written)
				File.Delete(Path.Combine(Application.StartupPath, name));
		}

		private static string Caption(string button)
		{
			string text = null;
			Dialogs.Answer(() =>
			{
				using (TeltaLia.FrmMain frm = new TeltaLia.FrmMain(new string[0]))
				{
					frm.Show();
					Application.DoEvents();
					// The button is a private field of FrmMain, so it is read by reflection after
					// DoEvents has let the shown window finish loading.
					text = ((Button)typeof(TeltaLia.FrmMain).GetField(button, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm)).Text;
					frm.Close();
				}
			});
			return text;
		}

		[Fact]
		public void TheMainWindowIsCaptionedInPolishThenInTheLanguageChosenLast()
		{
			Assert.Equal("Konfiguracja", Caption("btnKonfiguracja"));
			Assert.Equal("VELMEFENStrPl.lng", File.ReadAllText(Path.Combine(Application.StartupPath, "VELMEFENLang.cfg")).Trim());
			File.WriteAllText(Path.Combine(Application.StartupPath, "VELMEFENLang.cfg"), "VELMEFENStrEn.lng");
			Assert.Equal("Configuration", Caption("btnKonfiguracja"));
		}
	}
}
