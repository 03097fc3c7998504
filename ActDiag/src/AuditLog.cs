using System;
using System.Data;
using System.Data.SqlClient;

namespace ActDiag
{
	/// <summary>
	/// Writes the event log of a database: one CTL_EVENTLOG row per action, CTL_EVENTLOGDETAIL rows for its
	/// steps (status 0 started, 1 done, 2 failed). A failed write is printed and never stops the action.
	/// </summary>
	internal class AuditLog : IDisposable
	{
		private SqlCommand command;

		internal AuditLog(SqlConnection connection)
		{
			command = connection.CreateCommand();
		}

		/// <summary>Starts an entry; returns its EVENTLOGID, 0 when none was written.</summary>
		internal int BeginEntry(string database, int eventType, string source, string details)
		{
			object id = Run("INSERT INTO " + Quote(database) + ".dbo.CTL_EVENTLOG (EVENTTYPENUM, SOURCE, DETAILS, MACHINENAME, CREATEDATE) VALUES (@type, @source, @details, @machine, GETDATE()); SELECT @@IDENTITY;",
				"@type", eventType, "@source", source, "@details", details, "@machine", Environment.MachineName);
			return id == null || id is DBNull ? 0 : Convert.ToInt32(id);
		}

		internal void WriteEntry(string database, int eventLogId, int status, string message, string oldValue, string newValue)
		{
			Run("INSERT INTO " + Quote(database) + ".dbo.CTL_EVENTLOGDETAIL (EVENTLOGID, STATUSNUM, MESSAGE, OLDVALUE, NEWVALUE, CREATEDATE) VALUES (@id, @status, @message, @old, @new, GETDATE());",
				"@id", eventLogId, "@status", status, "@message", message, "@old", oldValue, "@new", newValue);
		}

		private object Run(string sql, params object[] parameters)
		{
			try
			{
				if (command.Connection.State == ConnectionState.Closed)
					command.Connection.Open();
				command.CommandText = sql;
				command.Parameters.Clear();
				for (int i = 0; i < parameters.Length; i += 2)
					command.Parameters.AddWithValue((string)parameters[i], parameters[i + 1] ?? DBNull.Value);
				return command.ExecuteScalar();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
				return null;
			}
		}

		private static string Quote(string name)
		{
			return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
		}

		public void Dispose()
		{
			command.Dispose();
		}
	}
}
