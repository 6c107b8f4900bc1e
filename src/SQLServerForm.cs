/*
 * Collects SQL Server connection details and, on OK, turns them into an OLE DB connection string
 * stored in the owning MainWindow. Cancel just closes. The caller reads the result after
 * ShowDialog returns.
 */
namespace DorvaRo.GarleVia
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data.OleDb;

	public class SQLServerForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox SQLdatasource;
		private System.Windows.Forms.Label dataSourceLabel;
		private System.Windows.Forms.Label userIDLabel;
		private System.Windows.Forms.TextBox userID;
		private System.Windows.Forms.Label passwordLabel;
		private System.Windows.Forms.TextBox password;
		private System.Windows.Forms.Label databaseLabel;
		private System.Windows.Forms.TextBox database;
		private System.Windows.Forms.Button ok;
		private System.Windows.Forms.Button cancel;

		/// <summary>
		/// The window whose ConnectionString the OK button overwrites.
		/// </summary>
		private MainWindow mainWindow = null;


		private System.ComponentModel.Container components = null;

		public SQLServerForm(MainWindow mainWindow)
		{
			InitializeComponent();
			this.mainWindow = mainWindow;
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void OKButton_Click(object sender, System.EventArgs e)
		{
			// The builder quotes values holding ';' or '=' where needed, so each typed field stays
			// one value.
			OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder();
			builder.Provider = "SQLOLEDB";
			builder.DataSource = SQLdatasource.Text;
			// uid, pwd and database are passed as raw SQLOLEDB keywords.
			builder["uid"] = userID.Text;
			builder["pwd"] = password.Text;
			builder["database"] = database.Text;
			mainWindow.ConnectionString = builder.ConnectionString;
		
			// Closing ends ShowDialog in MainWindow, which then lists the new source's tables.
			Close();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.dataSourceLabel = new System.Windows.Forms.Label();
			this.userIDLabel = new System.Windows.Forms.Label();
			this.SQLdatasource = new System.Windows.Forms.TextBox();
			this.userID = new System.Windows.Forms.TextBox();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.password = new System.Windows.Forms.TextBox();
			this.databaseLabel = new System.Windows.Forms.Label();
			this.database = new System.Windows.Forms.TextBox();
			this.ok = new System.Windows.Forms.Button();
			this.cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// dataSourceLabel
			// 
			this.dataSourceLabel.Location = new System.Drawing.Point(8, 16);
			this.dataSourceLabel.Name = "dataSourceLabel";
			this.dataSourceLabel.Size = new System.Drawing.Size(72, 23);
			this.dataSourceLabel.TabIndex = 0;
			this.dataSourceLabel.Text = "Data Source";
			// 
			// userIDLabel
			// 
			this.userIDLabel.Location = new System.Drawing.Point(8, 48);
			this.userIDLabel.Name = "userIDLabel";
			this.userIDLabel.Size = new System.Drawing.Size(72, 23);
			this.userIDLabel.TabIndex = 1;
			this.userIDLabel.Text = "UserID";
			// 
			// SQLdatasource
			// 
			this.SQLdatasource.Location = new System.Drawing.Point(96, 16);
			this.SQLdatasource.Name = "SQLdatasource";
			this.SQLdatasource.TabIndex = 2;
			this.SQLdatasource.Text = "(local)";
			// 
			// userID
			// 
			this.userID.Location = new System.Drawing.Point(96, 48);
			this.userID.Name = "userID";
			this.userID.TabIndex = 3;
			this.userID.Text = "sa";
			// 
			// passwordLabel
			// 
			this.passwordLabel.Location = new System.Drawing.Point(8, 80);
			this.passwordLabel.Name = "passwordLabel";
			this.passwordLabel.TabIndex = 4;
			this.passwordLabel.Text = "Password";
			// 
			// password
			// 
			this.password.Location = new System.Drawing.Point(96, 80);
			this.password.Name = "password";
			this.password.PasswordChar = '*';
			this.password.TabIndex = 5;
			this.password.Text = "";
			// 
			// databaseLabel
			// 
			this.databaseLabel.Location = new System.Drawing.Point(8, 112);
			this.databaseLabel.Name = "databaseLabel";
			this.databaseLabel.TabIndex = 6;
			this.databaseLabel.Text = "Database";
			// 
			// database
			// 
			this.database.Location = new System.Drawing.Point(96, 112);
			this.database.Name = "database";
			this.database.TabIndex = 7;
			this.database.Text = "northwind";
			// 
			// ok
			// 
			this.ok.Location = new System.Drawing.Point(24, 152);
			this.ok.Name = "ok";
			this.ok.TabIndex = 8;
			this.ok.Text = "&OK";
			this.ok.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// cancel
			// 
			this.cancel.Location = new System.Drawing.Point(112, 152);
			this.cancel.Name = "cancel";
			this.cancel.TabIndex = 9;
			this.cancel.Text = "&Cancel";
			this.cancel.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// SQLServerForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(208, 190);
			this.Controls.Add(this.cancel);
			this.Controls.Add(this.ok);
			this.Controls.Add(this.database);
			this.Controls.Add(this.password);
			this.Controls.Add(this.userID);
			this.Controls.Add(this.SQLdatasource);
			this.Controls.Add(this.databaseLabel);
			this.Controls.Add(this.passwordLabel);
			this.Controls.Add(this.userIDLabel);
			this.Controls.Add(this.dataSourceLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SQLServerForm";
			this.Text = "SQL Server";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
