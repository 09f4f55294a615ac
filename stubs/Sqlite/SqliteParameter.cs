// Stand-in for the Mono.Data.Sqlite plug-in: hands on to Microsoft.Data.Sqlite.
namespace Mono.Data.Sqlite
{
	public class SqliteParameter
	{
		internal readonly Microsoft.Data.Sqlite.SqliteParameter inner;

		public SqliteParameter(string parameterName, object value)
		{
			inner = new Microsoft.Data.Sqlite.SqliteParameter(parameterName, value ?? System.DBNull.Value);
		}
	}
}
