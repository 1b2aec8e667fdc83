using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace BackendTests
{
	/// <summary>
	/// Runs a piece of the programs' code and answers every message box it shows (as a user
	/// would), keeping the texts shown; other modal forms, when a callback is given, are handed to
	/// it each time one comes up (it fills their controls and clicks as the user would).
	/// </summary>
	public static class Dialogs
	{
		public static List<string> Answer(Action action, DialogResult answer = DialogResult.OK)
		{
			return Answer(action, text => answer, null);
		}

		/// <summary>
		/// As above, with the answer chosen by the message box's text, and <paramref name="form"/>
		/// called (posted to the form, outside the timer) once each time another modal form shows.
		/// </summary>
		public static List<string> Answer(Action action, Func<string, DialogResult> answer, Action<Form> form)
		{
			List<string> shown = new List<string>();
			HashSet<Form> handled = new HashSet<Form>();
			Exception failed = null;
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				List<Form> open = new List<Form>(Application.OpenForms.Cast());
				handled.RemoveWhere(f => !open.Contains(f) || !f.Visible);
				foreach (Form f in open)
					if (f.GetType().Name == "MessageBoxForm")
					{
						string text = (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
						shown.Add(text);
						f.DialogResult = answer(text);
					}
					else if (form != null && f.Modal && f.Visible && handled.Add(f))
					{
						// A form shown again (the same instance) is handed over again.
						EventHandler hidden = null;
						hidden = (o, a) => { if (!f.Visible) { handled.Remove(f); f.VisibleChanged -= hidden; } };
						f.VisibleChanged += hidden;
						f.BeginInvoke((Action)(() =>
						{
							// a callback that fails closes its form, so that the test fails rather than hangs
							try { form(f); }
							catch (Exception error) { failed = failed ?? error; f.DialogResult = DialogResult.Cancel; }
						}));
					}
			};
			timer.Start();
			try { action(); }
			finally { timer.Stop(); timer.Dispose(); }
			if (failed != null) throw new InvalidOperationException("A form's callback failed: " + failed.Message, failed);
			return shown;
		}

		private static IEnumerable<Form> Cast(this FormCollection forms)
		{
			foreach (Form form in forms) yield return form;
		}
	}
}
