/*
 * Connects through File's second item, whose modal "SQL Server" dialog Connect answers by timer.
 * The tests cover the default settings, a wrong password, and cancelling. Cancel must list the
 * current source again: nothing when no source is open, the sample's tables after an .mdb. A table
 * named with ']' checks that the name is quoted with ']]' in the SELECT and still reads back.
 */
namespace DorvaRo.GarleVia.Tests
{
	using System.Windows.Forms;
	using Xunit;

	/// <summary>Needs the MariaDB server that stands in for SQL Server, loaded with data/northwind.sql.</summary>
	public class SqlServerTests
	{
		/// <summary>Returns the dialog's password box.</summary>
		static TextBox Connect(MainWindow window, string password, string button)
		{
			TextBox box = null;
			// The handler is queued before the click at the end, and the box it captures is set
			// once PerformClick returns.
			Ui.WhenShown("SQL Server", form =>
			{
				box = Ui.Find<TextBox>(form, t => t.Name == "password");
				// With null, the dialog's default password is kept.
				if(password != null)
					box.Text = password;
				Ui.Press(form, button);
			});
			window.Menu.MenuItems[0].MenuItems[1].PerformClick();
			return box;
		}

		[Fact]
		public void DefaultsListTheTablesAndDoubleClickShowsOne()
		{
			using(MainWindow window = new MainWindow())
			{
				window.Show();
				Connect(window, null, "OK");
				// The ']' in this name has to survive the [name] quoting, written as ']]', and be
				// read back under sql_mode MSSQL.
				Assert.Equal(new[] { "Odd]Name", "Shippers" }, Ui.ListedTables(window));
				using(Form result = Ui.OpenTable(window, "Odd]Name"))
				{
					DataGrid grid = Ui.Find<DataGrid>(result, g => true);
					Assert.Equal("first", grid[0, 1]);
					Assert.Equal("second", grid[1, 1]);
				}
			}
		}

		[Fact]
		public void AWrongPasswordShowsTheErrorBox()
		{
			using(MainWindow window = new MainWindow())
			{
				window.Show();
				string text = null;
				Ui.WhenShown("GarleVia 1.1", box => { text = Ui.MessageText(box); Ui.Press(box, "OK"); });
				// The password box is checked after the dialog closes; it masks its text with '*'.
				Assert.Equal('*', Connect(window, "wrong", "OK").PasswordChar);
				Assert.Equal("Unable to access database", text);
			}
		}

		[Fact]
		public void CancelListsTheCurrentSourceAgain()
		{
			using(MainWindow window = new MainWindow())
			{
				window.Show();
				Connect(window, null, "Cancel");
				// Before any source is opened, Cancel leaves the list empty.
				Assert.Empty(Ui.ListedTables(window));
				Ui.OpenFile(window, Ui.SampleMdb);
				Connect(window, null, "Cancel");
				Assert.Equal(new[] { "Customers", "Order Details" }, Ui.ListedTables(window));
			}
		}
	}
}
