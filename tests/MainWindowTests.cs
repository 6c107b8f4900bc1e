/*
 * Turns off parallel tests for the whole assembly. All tests share Application.OpenForms, and Ui's
 * timers find modal dialogs by title, so two tests running at once could answer each other's
 * dialogs.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DorvaRo.GarleVia.Tests
{
	using System.Windows.Forms;
	using Xunit;

	public class MainWindowTests
	{
		[Fact]
		public void StartShowsTheWindowWithItsMenusAndImages()
		{
			using(MainWindow window = new MainWindow())
			{
				window.Show();
				Assert.Equal("GarleVia 1.1", window.Text);
				Assert.Equal("&File", window.Menu.MenuItems[0].Text);
				Assert.Equal("&Help", window.Menu.MenuItems[1].Text);
				Assert.Single(((ListView) window.Controls[0]).SmallImageList.Images);
			}
		}

		[Fact]
		public void AboutShowsItsMessageBox()
		{
			using(MainWindow window = new MainWindow())
			{
				window.Show();
				string text = null;
				// The handler is queued before the click because the About box is modal and blocks
				// PerformClick until it is answered.
				Ui.WhenShown("About GarleVia", box => { text = Ui.MessageText(box); Ui.Press(box, "OK"); });
				window.Menu.MenuItems[1].MenuItems[0].PerformClick();
				Assert.StartsWith("GarleVia is a small tool to view tables", text);
			}
		}

		[Fact]
		public void ExitClosesTheWindow()
		{
			MainWindow window = new MainWindow();
			window.Show();
			// Exit is the fourth File item; the window is not in a using because this click
			// disposes it.
			window.Menu.MenuItems[0].MenuItems[3].PerformClick();
			Assert.True(window.IsDisposed);
		}

		[Fact]
		public void ResizingKeepsTheListFillingTheWindow()
		{
			using(MainWindow window = new MainWindow())
			{
				window.Show();
				window.Width = 552;
				ListView list = (ListView) window.Controls[0];
				// For a window 552 wide, the list is 9 pixels narrower and its first column 4
				// narrower than the list.
				Assert.Equal(543, list.Width);
				Assert.Equal(539, list.Columns[0].Width);
			}
		}
	}
}
