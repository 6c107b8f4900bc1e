/*
 * Shows a DataSet's Result table in a read-only grid and exports it to a file. The grid and
 * buttons are laid out from the form size when the form is built and again on every resize. Export
 * picks the format from the file extension: XML with an inline schema, comma-separated or
 * tab-separated text.
 */
namespace DorvaRo.GarleVia
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;

	public class ResultForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGrid resultGrid;
		private System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.Button exportButton;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ResultForm(DataSet ds, string title)
		{
			InitializeComponent();
			this.Text = title;
			// Runs before the form is shown so the controls fit its starting size.
			resize();
			this.resultGrid.SetDataBinding(ds,"Result");
		}

		private void exportButton_Click(object sender, System.EventArgs e)
		{
			// The default file name is the title, which MainWindow sets to the table name.
			saveFileDialog1.FileName = this.Text; 

			if (saveFileDialog1.ShowDialog() == DialogResult.OK) 
			{
				// Case is ignored, so .XML also writes XML; WriteSchema puts the column types in
				// the file so it can be read back with them.
				if( System.IO.Path.GetExtension(saveFileDialog1.FileName).ToLower()==".xml" )
				{
					( (DataSet) resultGrid.DataSource).WriteXml(saveFileDialog1.FileName, XmlWriteMode.WriteSchema);
				}
				else
				{
					char separator;
					// Only .csv gets commas; .tab and any other extension get tabs.
					if( System.IO.Path.GetExtension(saveFileDialog1.FileName).ToLower()==".csv" )
					{
						separator = ',';
					}
					else
					{
						separator = '\t';
					}
			
					// Overwrites any existing file and writes the text as UTF-16.
					using( System.IO.StreamWriter sw = new System.IO.StreamWriter(
						saveFileDialog1.FileName, false, System.Text.Encoding.Unicode ))
					{
						DataTable table = ((DataSet) resultGrid.DataSource).Tables[0];
				
						// column headers
						foreach(DataColumn c in table.Columns)
						{
							// A separator stands between fields, not after the last one.
							sw.Write((c.Ordinal > 0 ? separator.ToString() : "") + quote(c.ColumnName, separator));
						}
						sw.WriteLine();
				
				
						// rows
						foreach(DataRow r in table.Rows)
						{
							foreach(DataColumn c in table.Columns)
							{
								sw.Write((c.Ordinal > 0 ? separator.ToString() : "") + quote(r[c.ColumnName].ToString(), separator));
							}
					
							sw.WriteLine();
						}
					}
				}
			}
		}

		// A value that holds the separator, a double quote or a line break goes in double quotes,
		// its quotes doubled.
		private static string quote(string value, char separator)
		{
			// With separator ',', a,b becomes "a,b" and say "hi" becomes "say ""hi"""; a value
			// with none of these characters is returned unchanged.
			if( value.IndexOfAny(new char[] {separator, '"', '\r', '\n'}) < 0 )
				return value;
			return "\"" + value.Replace("\"", "\"\"") + "\"";
		}

		private void OKButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		private void resize()
		{
			resultGrid.Width = this.Width-25; // A little more room for grid on Win2000
			resultGrid.Height = this.Height-90;

			// A form 624 wide puts OK at x 534 and Export 80 pixels to its left.
			OKButton.Location = new System.Drawing.Point(this.Width-90,this.Height-70);
			exportButton.Location = new System.Drawing.Point(this.Width-170,this.Height-70);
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

		private void InitializeComponent()
		{
			this.OKButton = new System.Windows.Forms.Button();
			this.resultGrid = new System.Windows.Forms.DataGrid();
			this.exportButton = new System.Windows.Forms.Button();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.resultGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// OKButton
			// 
			this.OKButton.Location = new System.Drawing.Point(534, 440);
			this.OKButton.Name = "OKButton";
			this.OKButton.TabIndex = 1;
			this.OKButton.Text = "OK";
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// resultGrid
			// 
			this.resultGrid.CaptionVisible = false;
			this.resultGrid.CausesValidation = false;
			this.resultGrid.DataMember = "";
			this.resultGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.resultGrid.Location = new System.Drawing.Point(8, 8);
			this.resultGrid.Name = "resultGrid";
			this.resultGrid.ReadOnly = true;
			this.resultGrid.RowHeadersVisible = false;
			this.resultGrid.Size = new System.Drawing.Size(600, 424);
			this.resultGrid.TabIndex = 0;
			// 
			// exportButton
			// 
			this.exportButton.Location = new System.Drawing.Point(454, 440);
			this.exportButton.Name = "exportButton";
			this.exportButton.TabIndex = 2;
			this.exportButton.Text = "E&xport";
			this.exportButton.Click += new System.EventHandler(this.exportButton_Click);
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.Filter = "XML File (*.xml)|*.xml|Comma-delimited file (*.csv)|*.csv|Tab-delimited file (*.ta" +
				"b)|*.tab";
			// 
			// ResultForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(616, 477);
			this.Controls.Add(this.exportButton);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.resultGrid);
			this.Name = "ResultForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Resize += new System.EventHandler(this.ResultForm_Resize);
			((System.ComponentModel.ISupportInitialize)(this.resultGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void ResultForm_Resize(object sender, System.EventArgs e)
		{
			resize();
		}
	}
}
