using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace BackendTests
{
	/// <summary>
	/// TeltaLia's main window as its user has it: started from bin/ (its StartupPath, where it
	/// keeps its files), pointed at the stand-in through its settings (server, sa, database,
	/// application user), its buttons clicked, message boxes answered and modal forms handed to
	/// the test to fill in. Disposing closes the window and removes what TeltaLia wrote beside
	/// itself, and puts its shared (static) settings back.
	/// </summary>
	public sealed class TeltaLiaWindow : IDisposable
	{
		private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		private static readonly string[] s_written = { "VELMEFENLang.cfg", "VELMEFENStrPl.lng", "VELMEFENStrEn.lng", "Version.txt", "SQLManag.cfg", "Log.txt",
			"GSzefSQL.cfg", "ChartSQL.cfg", "ChartnetSQL.cfg", "KantorSQL.cfg", "DrararaSQL.cfg", "SupportSQL.cfg" };

		public TeltaLia.FrmMain Main { get; private set; }

		/// <summary>The message boxes shown while TeltaLia started.</summary>
		public List<string> Started { get; private set; }

		/// <summary>Starts TeltaLia with these arguments (none: as from the Start menu).</summary>
		public TeltaLiaWindow(params string[] args)
		{
			Started = Dialogs.Answer(() =>
			{
				Main = new TeltaLia.FrmMain(args);
				Main.Show();
				Application.DoEvents();
			});
		}

		/// <summary>Starts TeltaLia and points it at the stand-in, as its Konfiguracja would have.</summary>
		public TeltaLiaWindow(SqlServerStandIn server, string database, string user = "", string password = "") : this()
		{
			TeltaLia.FrmMain.m_strSerwer = server.Server;
			TeltaLia.FrmMain.m_strSA = "sa";
			TeltaLia.FrmMain.m_strSAPWD = SqlServerStandIn.Password;
			TeltaLia.FrmMain.m_strNazwaBazy = database;
			TeltaLia.FrmMain.m_strUzytkownik = user;
			TeltaLia.FrmMain.m_strUzytkownikPWD = password;
		}

		/// <summary>
		/// Clicks a button of the main window (its Click handlers run, whichever tab it is on),
		/// answering message boxes (Yes unless <paramref name="answer"/> says otherwise) and
		/// handing each modal form that comes up to <paramref name="forms"/>; returns the message
		/// boxes' texts.
		/// </summary>
		public List<string> Click(string button, Action<Form> forms = null, Func<string, DialogResult> answer = null)
		{
			Control control = Get<Control>(Main, button);
			return Dialogs.Answer(() => Press(control), answer ?? (text => DialogResult.Yes), forms);
		}

		/// <summary>Text of the main window's message pane.</summary>
		public string Pane => Get<RichTextBox>(Main, "rtbKomunikaty").Text;

		public string LogFile => File.ReadAllText(Path.Combine(Application.StartupPath, "Log.txt"));

		/// <summary>A control or other member of a form, by its name in the code.</summary>
		public static T Get<T>(object form, string name)
		{
			for (Type type = form.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, Any | BindingFlags.DeclaredOnly);
				if (field != null) return (T)field.GetValue(form);
				PropertyInfo property = type.GetProperty(name, Any | BindingFlags.DeclaredOnly);
				if (property != null) return (T)property.GetValue(form);
			}
			throw new MissingMemberException(form.GetType().Name, name);
		}

		/// <summary>The first control inside <paramref name="parent"/> (at any depth) that matches.</summary>
		public static T Find<T>(Control parent, Func<T, bool> match) where T : Control
		{
			foreach (Control child in parent.Controls)
			{
				if (child is T && match((T)child)) return (T)child;
				T inner = Find(child, match);
				if (inner != null) return inner;
			}
			return null;
		}

		/// <summary>Clicks a control as the user does (a button also sets its form's DialogResult).</summary>
		public static void Press(Control control)
		{
			typeof(Control).GetMethod("OnClick", Any).Invoke(control, new object[] { EventArgs.Empty });
		}

		/// <summary>Clicks a form's button by its name in the code.</summary>
		public static void Press(Form form, string button)
		{
			Press(Get<Control>(form, button));
		}

		/// <summary>Types into a form's text box or combo box.</summary>
		public static void Type(Form form, string control, string text)
		{
			Get<Control>(form, control).Text = text;
		}

		/// <summary>Ticks or unticks a form's check box or radio button.</summary>
		public static void Tick(Form form, string control, bool on = true)
		{
			Control box = Get<Control>(form, control);
			if (box is CheckBox) ((CheckBox)box).Checked = on;
			else ((RadioButton)box).Checked = on;
		}

		/// <summary>
		/// In the server's file browser (FrmPrzegladajSerwer) opened by a form's button: the path
		/// typed into its box, then OK. The forms after it go to <paramref name="then"/>.
		/// </summary>
		public static Action<Form> Browse(string path, Action<Form> then)
		{
			return form =>
			{
				if (form is TeltaLia.FrmPrzegladajSerwer)
				{
					Type(form, "tbPlik", path);
					Press(form, "btnOK");
				}
				else then(form);
			};
		}

		public void Dispose()
		{
			if (Main != null && !Main.IsDisposed)
				Dialogs.Answer(() =>
				{
					Main.Close();
					Main.Dispose();
					Application.DoEvents();
				});
			foreach (string name in s_written)
				File.Delete(Path.Combine(Application.StartupPath, name));
			foreach (FieldInfo field in typeof(TeltaLia.FrmMain).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.Name.StartsWith("m_")))
				field.SetValue(null, field.FieldType == typeof(bool) ? (object)false : "");
		}
	}
}
