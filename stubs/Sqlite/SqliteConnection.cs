// Stand-in for the Mono.Data.Sqlite plug-in: hands on to Microsoft.Data.Sqlite.
using System.Data;

namespace Mono.Data.Sqlite
{
	public class SqliteConnection
	{
		internal readonly Microsoft.Data.Sqlite.SqliteConnection inner;

		// Mono's "URI=file:<path>" form becomes "Data Source=<path>"; other strings pass unchanged.
		public SqliteConnection(string connectionString)
		{
			string cs = connectionString ?? "";
			if (cs.StartsWith("URI=file:", System.StringComparison.OrdinalIgnoreCase)) {
				string path = cs.Substring("URI=file:".Length);
				int end = path.IndexOf(';');
				if (end >= 0) path = path.Substring(0, end);
				cs = new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder { DataSource = path }.ToString();
			}
			inner = new Microsoft.Data.Sqlite.SqliteConnection(cs);
		}

		public ConnectionState State { get { return inner.State; } }
		public void Open() { inner.Open(); }
		public void Close() { inner.Close(); }
		public void Dispose() { inner.Dispose(); }
	}
}
