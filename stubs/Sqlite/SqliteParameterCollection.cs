// Stand-in for the Mono.Data.Sqlite plug-in: hands on to Microsoft.Data.Sqlite.
namespace Mono.Data.Sqlite
{
	public class SqliteParameterCollection
	{
		readonly Microsoft.Data.Sqlite.SqliteParameterCollection inner;

		internal SqliteParameterCollection(Microsoft.Data.Sqlite.SqliteParameterCollection parameters) { inner = parameters; }

		// Returns the parameter's index, as the ADO.NET Add(object) does.
		public int Add(SqliteParameter parameter)
		{
			inner.Add(parameter.inner);
			return inner.Count - 1;
		}
	}
}
