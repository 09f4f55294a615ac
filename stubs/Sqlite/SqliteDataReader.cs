// Stand-in for the Mono.Data.Sqlite plug-in: hands on to Microsoft.Data.Sqlite.
namespace Mono.Data.Sqlite
{
	public class SqliteDataReader
	{
		readonly Microsoft.Data.Sqlite.SqliteDataReader inner;

		internal SqliteDataReader(Microsoft.Data.Sqlite.SqliteDataReader reader) { inner = reader; }

		// A NULL column gives DBNull.Value, as in Mono.Data.Sqlite.
		public object this[int i] { get { return inner.GetValue(i); } }
		public bool Read() { return inner.Read(); }
		public int GetInt32(int i) { return inner.GetInt32(i); }
		public float GetFloat(int i) { return inner.GetFloat(i); }
		public string GetString(int i) { return inner.GetString(i); }
		public void Close() { inner.Close(); }
	}
}
