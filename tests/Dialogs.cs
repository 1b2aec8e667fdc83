using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace BackendTests
{
	/// <summary>
	/// Runs a piece of the programs' code and answers every message box it shows (as a user
	/// would), keeping the texts shown.
	/// </summary>
	public static class Dialogs
	{
		public static List<string> Answer(Action action, DialogResult answer = DialogResult.OK)
		{
			List<string> shown = new List<string>();
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				foreach (Form form in new List<Form>(Application.OpenForms.Cast()))
					if (form.GetType().Name == "MessageBoxForm")
					{
						shown.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
						form.DialogResult = answer;
					}
			};
			timer.Start();
			try { action(); }
			finally { timer.Stop(); timer.Dispose(); }
			return shown;
		}

		private static IEnumerable<Form> Cast(this FormCollection forms)
		{
			foreach (Form form in forms) yield return form;
		}
	}
}
