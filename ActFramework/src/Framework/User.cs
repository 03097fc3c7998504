using System;
using System.Data.SqlClient;

namespace Act.Framework
{
	/// <summary>A user of the database the program is logged on to.</summary>
	public class User
	{
		private Guid id;
		private string name;

		public User(Guid id, string name)
		{
			this.id = id;
			this.name = name;
		}

		public Guid ID { get { return id; } }
		public string Name { get { return name; } }

		/// <summary>Turns the accounting link on or off for this user (stored in the database).</summary>
		public void SetUseAccountingLink(UserManager users, bool use)
		{
			users.SetUseAccountingLink(this, use);
		}
	}

	/// <summary>The users of the database the program is logged on to.</summary>
	public class UserManager
	{
		private ActFramework framework;

		internal UserManager(ActFramework framework)
		{
			this.framework = framework;
		}

		public void SetUseAccountingLink(User user, bool use)
		{
			using (SqlConnection conn = framework.OpenConnection(framework.DatabaseName))
			{
				SqlCommand cmd = new SqlCommand("IF NOT EXISTS (SELECT 1 FROM TBL_AL_USERCONFIG WHERE USERID = @id) " +
					"INSERT INTO TBL_AL_USERCONFIG (USERID, USEACCOUNTINGLINK) VALUES (@id, @use) " +
					"ELSE UPDATE TBL_AL_USERCONFIG SET USEACCOUNTINGLINK = @use WHERE USERID = @id", conn);
				cmd.Parameters.AddWithValue("@id", user.ID.ToString());
				cmd.Parameters.AddWithValue("@use", use);
				cmd.ExecuteNonQuery();
			}
		}
	}
}
