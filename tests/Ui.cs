namespace DorvaRo.GarleVia.Tests
{
	using System;
	using System.Reflection;
	using System.Windows.Forms;

	/// <summary>
	/// Answers the program's modal dialogs as a user would: a timer started before the click finds
	/// the dialog among the open forms and presses its buttons.
	/// </summary>
	static class Ui
	{
		public static void WhenShown(string title, Action<Form> answer)
		{
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach(Form form in Application.OpenForms)
				{
					if(form.Text == title && form.Visible)
					{
						timer.Dispose();
						answer(form);
						return;
					}
				}
			};
			timer.Start();
		}

		public static T Find<T>(Control parent, Predicate<T> match) where T : Control
		{
			foreach(Control child in parent.Controls)
			{
				T found = child as T;
				if(found != null && match(found))
					return found;
				found = Find(child, match);
				if(found != null)
					return found;
			}
			return null;
		}

		public static void Press(Form form, string button)
		{
			Find<Button>(form, b => b.Text.Replace("&", "") == button).PerformClick();
		}

		/// <summary>Types the path into a file dialog and presses its Open or Save button.</summary>
		public static void AnswerFileDialog(string title, string path)
		{
			WhenShown(title, form =>
			{
				Find<ComboBox>(form, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
				Press(form, title == "Open" ? "Open" : "Save");
			});
		}

		public static string MessageText(Form messageBox)
		{
			return (string) messageBox.GetType().GetField("msgbox_text",
				BindingFlags.NonPublic | BindingFlags.Instance).GetValue(messageBox);
		}

		public static object Field(object owner, string name)
		{
			return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		public static void Invoke(object owner, string method, params object[] args)
		{
			owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
		}
	}
}
