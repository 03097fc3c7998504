using System.Data.SqlClient;

namespace ActDiag
{
	/// <summary>
	/// Runs queries on the server panel's connection.
	/// </summary>
	public class SqlQueryRunner
	{
		private SqlConnection connection;

		public SqlQueryRunner(SqlConnection connection)
		{
			this.connection = connection;
		}
	}
}
