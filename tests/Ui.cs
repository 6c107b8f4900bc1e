namespace DorvaRo.GarleVia.Tests
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Windows.Forms;

	/// <summary>
	/// Drives the program as a user would. A modal dialog is answered by a timer, started before
	/// the click, that finds the dialog among the open forms and presses its buttons.
	/// </summary>
	static class Ui
	{
		public static readonly string SampleMdb = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sample.mdb");

		/// <summary>File > Open File..., the dialog answered with path, as a user would.</summary>
		public static void OpenFile(MainWindow window, string path)
		{
			AnswerFileDialog("Open", path);
			window.Menu.MenuItems[0].MenuItems[0].PerformClick();
		}

		public static string[] ListedTables(MainWindow window)
		{
			return ((ListView) window.Controls[0]).Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
		}

		/// <summary>Double-clicks the named table and returns the ResultForm that opens.</summary>
		public static Form OpenTable(MainWindow window, string name)
		{
			ListView list = (ListView) window.Controls[0];
			list.Items.Cast<ListViewItem>().First(item => item.Text == name).Selected = true;
			Invoke(list, "OnDoubleClick", EventArgs.Empty);
			return Application.OpenForms.OfType<ResultForm>().Last();
		}

		public static void WhenShown(string title, Action<Form> answer)
		{
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach(Form form in Application.OpenForms)
				{
					if(form.Text == title && form.Visible && form.Modal)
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

		public static void Invoke(object owner, string method, params object[] args)
		{
			owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
		}
	}
}
