/*
 * Checks that exporting the Customers table writes XML, comma-separated or tab-separated text
 * depending on the file extension. Each test gets a new window with the sample .mdb already open
 * and its own empty temp folder, and Dispose removes both. Export opens the table's result form
 * and answers the Save As dialog that its Export button raises.
 */
namespace DorvaRo.GarleVia.Tests
{
	using System;
	using System.Data;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;
	using Xunit;

	public class ExportTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for every test, so each test gets its own random folder.
		/// </summary>
		readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		readonly MainWindow window = new MainWindow();

		public ExportTests()
		{
			Directory.CreateDirectory(folder);
			window.Show();
			Ui.OpenFile(window, Ui.SampleMdb);
		}

		public void Dispose()
		{
			window.Dispose();
			Directory.Delete(folder, true);
		}

		/// <summary>Opens Customers and exports it through the Export button and its dialog.</summary>
		string Export(string fileName)
		{
			string path = Path.Combine(folder, fileName);
			using(Form result = Ui.OpenTable(window, "Customers"))
			{
				// The answer must be queued before the press, because the modal Save As dialog
				// keeps Press from returning until the timer answers it.
				Ui.AnswerFileDialog("Save As", path);
				Ui.Press(result, "Export");
			}
			return path;
		}

		[Fact]
		public void XmlInAnyCaseReadsBackAsTheSameRows()
		{
			DataSet read = new DataSet();
			// The upper-case extension still gives XML, and ReadXml finds the rows under the table
			// name Result.
			read.ReadXml(Export("customers.XML"));
			DataTable table = read.Tables["Result"];
			Assert.Equal(3, table.Rows.Count);
			Assert.Equal("Arlington, VA", table.Rows[1]["City"]);
			Assert.Equal("Tab\tUser", table.Rows[2]["Name"]);
		}

		[Fact]
		public void CsvSeparatesFieldsWithCommasAndQuotesAValueHoldingOne()
		{
			string path = Export("customers.csv");
			byte[] bytes = File.ReadAllBytes(path);
			// FF FE is the UTF-16 little-endian byte order mark, which is why the lines are read
			// back with Encoding.Unicode.
			Assert.Equal(new byte[] { 0xFF, 0xFE }, new[] { bytes[0], bytes[1] });
			string[] lines = File.ReadAllLines(path, Encoding.Unicode);
			Assert.Equal("ID,Name,City,Balance,Joined", lines[0]);
			// Only "Arlington, VA" holds a comma, so only it is quoted; Balance shows four
			// decimals.
			Assert.Equal("2,Grace Hopper,\"Arlington, VA\",-3.2500,06/30/21 00:00:00", lines[2]);
		}

		[Fact]
		public void OtherExtensionsSeparateFieldsWithTabs()
		{
			string[] lines = File.ReadAllLines(Export("customers.tab"), Encoding.Unicode);
			Assert.Equal("ID\tName\tCity\tBalance\tJoined", lines[0]);
			Assert.Equal("2\tGrace Hopper\tArlington, VA\t-3.2500\t06/30/21 00:00:00", lines[2]);
			// Here the comma value stays bare and the value holding a tab is quoted instead.
			Assert.Equal("3\t\"Tab\tUser\"\tOslo\t0.0000\t12/31/22 00:00:00", lines[3]);
		}

		[Fact]
		public void OKClosesTheResultForm()
		{
			Form result = Ui.OpenTable(window, "Customers");
			Ui.Press(result, "OK");
			Assert.True(result.IsDisposed);
		}
	}
}
