/*
 * Opens the sample .mdb through File > Open and checks the listed tables and the form that a
 * double-click opens. A cancelled second Open must leave the list as it was. A file that is not an
 * Access database must bring up an error box titled like the main window.
 */
namespace DorvaRo.GarleVia.Tests
{
	using System;
	using System.IO;
	using System.Windows.Forms;
	using Xunit;

	public class OpenFileTests
	{
		[Fact]
		public void OpenFileListsTheTablesAndDoubleClickShowsOne()
		{
			using(MainWindow window = new MainWindow())
			{
				window.Show();
				Ui.OpenFile(window, Ui.SampleMdb);
				Assert.Equal(new[] { "Customers", "Order Details" }, Ui.ListedTables(window));

				using(Form result = Ui.OpenTable(window, "Order Details"))
				{
					Assert.Equal("Order Details", result.Text);
					DataGrid grid = Ui.Find<DataGrid>(result, g => true);
					// Rows are counted through the grid's CurrencyManager for its source and
					// member.
					Assert.Equal(2, grid.BindingContext[grid.DataSource, grid.DataMember].Count);
					// The indexer is grid[row, column], so [0, 1] is the first row's second field.
					Assert.Equal("10", grid[0, 0].ToString());
					Assert.Equal("Widget", grid[0, 1].ToString());
					Assert.Equal("1", grid[1, 2].ToString());
				}
			}
		}

		[Fact]
		public void CancelLeavesTheListAsItWas()
		{
			using(MainWindow window = new MainWindow())
			{
				window.Show();
				Ui.OpenFile(window, Ui.SampleMdb);
				// The sample is already listed, so cancelling this second Open must keep its two
				// tables.
				Ui.WhenShown("Open", dialog => Ui.Press(dialog, "Cancel"));
				window.Menu.MenuItems[0].MenuItems[0].PerformClick();
				Assert.Equal(new[] { "Customers", "Order Details" }, Ui.ListedTables(window));
			}
		}

		[Fact]
		public void AFileThatIsNotAnAccessFileShowsTheErrorBox()
		{
			string notMdb = Path.GetTempFileName();
			File.WriteAllText(notMdb, "not an Access file");
			using(MainWindow window = new MainWindow())
			{
				window.Show();
				string text = null;
				Ui.WhenShown("GarleVia 1.1", box =>
				{
					text = Ui.MessageText(box);
					Ui.Press(box, "OK");
				});
				Ui.OpenFile(window, notMdb);
				// The box shows this fixed text rather than the tool's own error message.
				Assert.Equal("Unable to access database", text);
			}
			File.Delete(notMdb);
		}
	}
}
