/*
 * These tests drive GASTROEX's entry point and its ZIP helper inside a fresh temporary folder that
 * each test makes the current directory, so files the program writes by relative name land there
 * and are deleted afterwards. Main reaches the non-public static Main by reflection.
 * Dialogs.Answer runs each call, and its result is compared with the messages the program is
 * expected to show.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace BackendTests
{
	/// <summary>GASTROEX's start: the argument checks that stop a run before any connection.</summary>
	public class GastroExStartTests : IDisposable
	{
		private readonly string m_dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
		private readonly string m_oldDir = Environment.CurrentDirectory;

		public GastroExStartTests()
		{
			// Relative names such as gastroex.run and Stany.XML resolve against this folder from
			// here on.
			Environment.CurrentDirectory = m_dir;
		}

		public void Dispose()
		{
			// The old directory is restored first, so the folder is no longer the working
			// directory when it is deleted.
			Environment.CurrentDirectory = m_oldDir;
			Directory.Delete(m_dir, true);
		}

		private static void Main(params string[] args)
		{
			// Wrapping args in an object array makes Invoke pass it as Main's single string[]
			// parameter rather than spreading it across parameters.
			typeof(GASTROEX.Form1).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
		}

		[Fact]
		public void FewerThanElevenArgumentsStopWithTheCountAndMaskThePasswordInTheRunFile()
		{
			var shown = Dialogs.Answer(() => Main("srv", "sa", "tajne", "baza"));
			Assert.Equal(new[] { "Błędna ilość parametrów 4" }, shown);
			// The third argument, the password, is written as *** while the other arguments are
			// kept as given.
			Assert.Equal(new[] { "srv", "sa", "***", "baza" }, File.ReadAllLines(Path.Combine(m_dir, "gastroex.run")));
		}

		[Fact]
		public void AnOutletNumberThatIsNoShortStopsBeforeConnecting()
		{
			var shown = Dialogs.Answer(() => Main("srv", "sa", "-", "baza", "ZAPIS", "FULL", "70000", "T", "T", "a.zip", "b.zip"));
			Assert.Single(shown);
			// 70000 is above short's maximum of 32767, so converting it throws OverflowException,
			// and only the conversion message is shown.
			Assert.StartsWith("Błąd konwersji srv 70000 System.OverflowException", shown[0]);
		}

		[Fact]
		public void ZippingStopsAtTheUnlockCheckWhenTheComponentIsNotUnlocked()
		{
			File.WriteAllText("Stany.XML", "<x/>");
			bool zipped = true;
			var shown = Dialogs.Answer(() => zipped = GASTROEX.Form1.ZIP(".\\*.xml", "A.ZIP"));
			Assert.False(zipped);
			Assert.Equal(new[] { "UNLOCK ZIP ERROR " }, shown);
			Assert.False(File.Exists("A.ZIP"));
		}
	}
}
