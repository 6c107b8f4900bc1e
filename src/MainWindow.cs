/*
 * Lists the tables of an Access file or SQL Server database and opens any of them in a result
 * window. Both menu paths store an OLE DB connection string in connectionString, then showTables
 * fills the list view from it. Double-clicking a name passes it to showTable, which reads the
 * whole table and hands it to a new ResultForm.
 */
namespace DorvaRo.GarleVia
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.OleDb;

	public class MainWindow : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ListView tableListView;
		private System.Windows.Forms.ColumnHeader TableName;
		private System.Windows.Forms.MenuItem fileMenu;
		private System.Windows.Forms.MenuItem openFileMenu;
		private System.Windows.Forms.MenuItem connectToSqlMenu;
		private System.Windows.Forms.MenuItem hyphenMenu;
		private System.Windows.Forms.MenuItem exitMenu;
		private System.Windows.Forms.MenuItem helpMenu;
		private System.Windows.Forms.MenuItem aboutMenu;
		private System.Windows.Forms.MenuItem onTheWebMenu;

		/// <summary>
		/// Null until a source is chosen; each query opens a fresh connection from it.
		/// </summary>
		string connectionString;

		public string ConnectionString
		{
			get{ return connectionString;}
			set{ connectionString = value;}
		}


		private System.ComponentModel.IContainer components;

		public MainWindow()
		{
			InitializeComponent();
		}


		private void openFileMenu_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog1 = new OpenFileDialog();

			openFileDialog1.Filter = "Microsoft Access Files (*.mdb)|*.mdb|All Files (*.*)|*.*" ;
			
			if(openFileDialog1.ShowDialog() == DialogResult.OK )
			{
				// The Jet provider opens the chosen .mdb file directly.
				connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" +
					openFileDialog1.FileName;
			
				showTables();
			}
		}
		private void connectToSqlServerMenu_Click(object sender, System.EventArgs e)
		{
			using( SQLServerForm form = new SQLServerForm(this))
			{
				form.ShowDialog();
				// Runs whether the dialog closed by OK or Cancel. Cancel leaves connectionString
				// as it was, so the current source, if there is one, is listed again.
				if( connectionString != null )
					showTables();
			}
		}

		private void showTables()
		{
			DataTable dt;

			OleDbConnection Connection = new OleDbConnection(connectionString);

			try
			{
				// Open sits inside the try, so a source that cannot be opened reaches the message box
				// below.
				Connection.Open();

				// Of the four restrictions (catalog, schema, table name, type) only type is set,
				// so views and system tables are left out; column 2 of each returned row is the
				// table name.
				dt = Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, 
					new Object[] { null,null, null,"TABLE"});

				// Cleared only after the schema read succeeds, so a failed connection keeps the
				// previous list on screen.
				this.tableListView.Items.Clear();

				foreach(DataRow dr in dt.Rows)
				{
					ListViewItem lvi = new ListViewItem(dr.ItemArray[2].ToString(),0);
					this.tableListView.Items.Add(lvi);
				}
			}
			catch( System.Data.OleDb.OleDbException )
			{
				MessageBox.Show("Unable to access database", this.Text,
					MessageBoxButtons.OK, MessageBoxIcon.Error) ;
			} 

			Connection.Close();
		}

		private void showTable(string tableName)
		{
			DataSet ds = new DataSet();

			OleDbConnection Connection = new OleDbConnection(connectionString);
			// The name is bracketed with any ']' doubled, so a table called a]b becomes [a]]b] and
			// still names one object.
			OleDbDataAdapter da = new OleDbDataAdapter("SELECT * FROM [" + tableName.Replace("]", "]]") + "]", Connection);

			// Fill opens and closes the connection itself; the table name Result must match what
			// ResultForm binds to.
			da.Fill(ds, "Result");		
			
			Connection.Close();

			Form resultForm = new ResultForm(ds, tableName);

			// Shown modeless, so several tables can be open at once.
			resultForm.Show();

		}

		private void tableListView_DoubleClick(object sender, System.EventArgs e)
		{
			// MultiSelect is off, so at most one item is selected.
			showTable(this.tableListView.SelectedItems[0].Text);
		}

		private void resizeForm(object sender, System.EventArgs e)
		{
			// A window 560 wide gives a list 551 wide and a column 547 wide.
			tableListView.Width = this.Width-9; 
			tableListView.Height = this.Height-55;
			tableListView.Columns[0].Width = tableListView.Width-4; // - scrollbar

		}

		private void aboutMenu_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show("GarleVia is a small tool to view tables in MS Access "+
				"files or SQL Server databases.\n\nby Alex R. Porter", 
				"About GarleVia", 
				MessageBoxButtons.OK, MessageBoxIcon.Information) ;

		}

		private void exitMenu_Click(object sender, System.EventArgs e)
		{
			Close() ;
	
		}
		private void onTheWebMenu_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start(@"http://www.tools.example/viewer");
		
	
		}

		/// <summary>
		/// Windows Forms dialogs such as OpenFileDialog need a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new MainWindow());
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainWindow));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.fileMenu = new System.Windows.Forms.MenuItem();
			this.openFileMenu = new System.Windows.Forms.MenuItem();
			this.connectToSqlMenu = new System.Windows.Forms.MenuItem();
			this.hyphenMenu = new System.Windows.Forms.MenuItem();
			this.exitMenu = new System.Windows.Forms.MenuItem();
			this.helpMenu = new System.Windows.Forms.MenuItem();
			this.aboutMenu = new System.Windows.Forms.MenuItem();
			this.onTheWebMenu = new System.Windows.Forms.MenuItem();
			this.tableListView = new System.Windows.Forms.ListView();
			this.TableName = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(19, 19);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.fileMenu,
																					  this.helpMenu});
			// 
			// fileMenu
			// 
			this.fileMenu.Index = 0;
			this.fileMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.openFileMenu,
																					 this.connectToSqlMenu,
																					 this.hyphenMenu,
																					 this.exitMenu});
			this.fileMenu.Text = "&File";
			// 
			// openFileMenu
			// 
			this.openFileMenu.Index = 0;
			this.openFileMenu.Text = "&Open File...";
			this.openFileMenu.Click += new System.EventHandler(this.openFileMenu_Click);
			// 
			// connectToSqlMenu
			// 
			this.connectToSqlMenu.Index = 1;
			this.connectToSqlMenu.Text = "Connect to &SQL Server...";
			this.connectToSqlMenu.Click += new System.EventHandler(this.connectToSqlServerMenu_Click);
			// 
			// hyphenMenu
			// 
			this.hyphenMenu.Index = 2;
			this.hyphenMenu.Text = "-";
			// 
			// exitMenu
			// 
			this.exitMenu.Index = 3;
			this.exitMenu.Text = "E&xit";
			this.exitMenu.Click += new System.EventHandler(this.exitMenu_Click);
			// 
			// helpMenu
			// 
			this.helpMenu.Index = 1;
			this.helpMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.aboutMenu,
																					 this.onTheWebMenu});
			this.helpMenu.Text = "&Help";
			// 
			// aboutMenu
			// 
			this.aboutMenu.Index = 0;
			this.aboutMenu.Text = "&About...";
			this.aboutMenu.Click += new System.EventHandler(this.aboutMenu_Click);
			// 
			// onTheWebMenu
			// 
			this.onTheWebMenu.Index = 1;
			this.onTheWebMenu.Text = "On the &Web...";
			this.onTheWebMenu.Click += new System.EventHandler(this.onTheWebMenu_Click);
			// 
			// tableListView
			// 
			this.tableListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.TableName});
			this.tableListView.FullRowSelect = true;
			this.tableListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.tableListView.HoverSelection = true;
			this.tableListView.LargeImageList = this.imageList1;
			this.tableListView.Location = new System.Drawing.Point(0, 0);
			this.tableListView.MultiSelect = false;
			this.tableListView.Name = "tableListView";
			this.tableListView.Size = new System.Drawing.Size(544, 416);
			this.tableListView.SmallImageList = this.imageList1;
			this.tableListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.tableListView.StateImageList = this.imageList1;
			this.tableListView.TabIndex = 0;
			this.tableListView.View = System.Windows.Forms.View.Details;
			this.tableListView.DoubleClick += new System.EventHandler(this.tableListView_DoubleClick);
			// 
			// TableName
			// 
			this.TableName.Text = "Table";
			this.TableName.Width = 536;
			// 
			// MainWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(544, 417);
			this.Controls.Add(this.tableListView);
			this.Menu = this.mainMenu1;
			this.Name = "MainWindow";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "GarleVia 1.1";
			this.Resize += new System.EventHandler(this.resizeForm);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
