// Stand-in for the Mono.Data.Sqlite plug-in: hands on to Microsoft.Data.Sqlite.
namespace Mono.Data.Sqlite
{
	/// <summary>
	/// Unlike the Mono class, which derives from DbCommand, this only implements IDisposable.
	/// </summary>
	public class SqliteCommand : System.IDisposable
	{
		readonly Microsoft.Data.Sqlite.SqliteCommand inner;

		public SqliteCommand(string commandText, SqliteConnection connection)
		{
			inner = new Microsoft.Data.Sqlite.SqliteCommand(commandText, connection.inner);
			Parameters = new SqliteParameterCollection(inner.Parameters);
		}

		public SqliteParameterCollection Parameters { get; private set; }
		public int ExecuteNonQuery() { return inner.ExecuteNonQuery(); }
		public SqliteDataReader ExecuteReader() { return new SqliteDataReader(inner.ExecuteReader()); }
		public void Dispose() { inner.Dispose(); }
	}
}
