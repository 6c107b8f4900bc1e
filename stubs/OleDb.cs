// Stand-in for the OLE DB providers, compiled into GarleVia.exe when the build is not on Windows:
// Mono's System.Data.OleDb throws NotImplementedException, and Linux has no Jet provider. It holds
// only the System.Data.OleDb members that src/ calls. Provider=Microsoft.Jet.OLEDB.4.0 reads the
// .mdb named by Data Source with mdbtools (mdb-tables, mdb-export). Provider=SQLOLEDB is handed on
// through ODBC to a MariaDB server standing in for SQL Server, in sql_mode MSSQL.
namespace System.Data.OleDb
{
	using System.Data.Common;
	using System.Data.Odbc;
	using System.Diagnostics;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Threading.Tasks;

	public sealed class OleDbException : DbException
	{
		internal OleDbException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	public sealed class OleDbSchemaGuid
	{
		public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
	}

	public sealed class OleDbConnectionStringBuilder : DbConnectionStringBuilder
	{
		public string Provider
		{
			get{ return Get("Provider");}
			set{ this["Provider"] = value;}
		}

		public string DataSource
		{
			get{ return Get("Data Source");}
			set{ this["Data Source"] = value;}
		}

		internal string Get(string keyword)
		{
			object value;
			return TryGetValue(keyword, out value) ? (string) value : "";
		}
	}

	public sealed class OleDbConnection
	{
		// mdb-export separates fields and rows with these; table data never holds them.
		const char FieldEnd = '\x1f', RowEnd = '\x1e';

		readonly string connectionString;
		OleDbConnectionStringBuilder settings;
		string[] tableNames;
		OdbcConnection server;

		public OleDbConnection(string connectionString)
		{
			this.connectionString = connectionString;
		}

		internal bool IsOpen
		{
			get{ return settings != null;}
		}

		public void Open()
		{
			OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder();
			builder.ConnectionString = connectionString;
			switch( builder.Provider.ToUpperInvariant() )
			{
				case "MICROSOFT.JET.OLEDB.4.0":
					// Fails with mdbtools' message on a missing or non-Access file.
					tableNames = Run("mdb-tables", "-1", builder.DataSource).Split(
						new char[] {'\n'}, StringSplitOptions.RemoveEmptyEntries);
					break;
				case "SQLOLEDB":
					OdbcConnectionStringBuilder odbc = new OdbcConnectionStringBuilder();
					odbc.Driver = "MariaDB Unicode";
					odbc["Server"] = builder.DataSource == "(local)" ? "localhost" : builder.DataSource;
					odbc["UID"] = builder.Get("uid");
					odbc["PWD"] = builder.Get("pwd");
					odbc["Database"] = builder.Get("database");
					server = new OdbcConnection(odbc.ConnectionString);
					try
					{
						server.Open();
						// Reads SQL Server's [name] quoting, with ']]' for ']'.
						Command("SET sql_mode = ?", "MSSQL").ExecuteNonQuery();
						OdbcDataAdapter tables = new OdbcDataAdapter(Command("SELECT TABLE_NAME FROM " +
							"information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND TABLE_TYPE = ?", "BASE TABLE"));
						DataTable names = new DataTable();
						tables.Fill(names);
						tableNames = Array.ConvertAll(names.Select(), row => (string) row[0]);
					}
					catch( OdbcException e )
					{
						server.Close();
						throw new OleDbException(e.Message, e);
					}
					break;
				default:
					throw new InvalidOperationException("The '" + builder.Provider +
						"' provider is not registered on the local machine.");
			}
			settings = builder;
		}

		public void Close()
		{
			if( server != null )
				server.Close();
			settings = null;
		}

		OdbcCommand Command(string text, string value)
		{
			OdbcCommand command = new OdbcCommand(text, server);
			command.Parameters.AddWithValue("value", value);
			return command;
		}

		/// <summary>
		/// The user tables, as the Tables schema rowset lists them for the restriction type "TABLE".
		/// </summary>
		public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
		{
			DataTable table = new DataTable("Tables");
			foreach( string column in new string[] {"TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE"} )
				table.Columns.Add(column);
			foreach( string name in tableNames )
				table.Rows.Add(null, null, name, "TABLE");
			return table;
		}

		internal int Fill(DataSet dataSet, string srcTable, string selectCommandText)
		{
			if( server != null )
			{
				try
				{
					return new OdbcDataAdapter(selectCommandText, server).Fill(dataSet, srcTable);
				}
				catch( OdbcException e )
				{
					throw new OleDbException(e.Message, e);
				}
			}

			Match select = Regex.Match(selectCommandText, @"^SELECT \* FROM \[(.*)\]$");
			if( !select.Success )
				throw new OleDbException("Only SELECT * FROM [table] is understood: " + selectCommandText, null);
			string name = select.Groups[1].Value.Replace("]]", "]");
			string[] rows = Run("mdb-export", "-Q", "-d", FieldEnd.ToString(), "-R", RowEnd.ToString(),
				settings.DataSource, name).Split(RowEnd);
			DataTable table = dataSet.Tables.Add(srcTable);
			foreach( string column in rows[0].Split(FieldEnd) )
				table.Columns.Add(column);
			// The last row delimiter leaves an empty piece behind it.
			for( int i = 1; i < rows.Length - 1; i++ )
			{
				string[] values = rows[i].Split(FieldEnd);
				DataRow row = table.NewRow();
				for( int c = 0; c < values.Length; c++ )
					row[c] = values[c].Length == 0 ? (object) DBNull.Value : values[c];
				table.Rows.Add(row);
			}
			return table.Rows.Count;
		}

		static string Run(string tool, params string[] arguments)
		{
			ProcessStartInfo start = new ProcessStartInfo(tool, string.Join(" ", Array.ConvertAll(arguments,
				argument => "\"" + argument.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"")));
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			start.StandardOutputEncoding = Encoding.UTF8;
			using( Process process = Process.Start(start) )
			{
				Task<string> error = process.StandardError.ReadToEndAsync();
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				if( process.ExitCode != 0 )
					throw new OleDbException(error.Result.Trim(), null);
				return output;
			}
		}
	}

	public sealed class OleDbDataAdapter
	{
		readonly string selectCommandText;
		readonly OleDbConnection selectConnection;

		public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
		{
			this.selectCommandText = selectCommandText;
			this.selectConnection = selectConnection;
		}

		/// <summary>Opens a closed connection for the read and closes it again, as DbDataAdapter does.</summary>
		public int Fill(DataSet dataSet, string srcTable)
		{
			bool wasClosed = !selectConnection.IsOpen;
			if( wasClosed )
				selectConnection.Open();
			try
			{
				return selectConnection.Fill(dataSet, srcTable, selectCommandText);
			}
			finally
			{
				if( wasClosed )
					selectConnection.Close();
			}
		}
	}
}
