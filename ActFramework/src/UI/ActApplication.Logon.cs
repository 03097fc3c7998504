namespace Act.UI
{
	public partial class ActApplication
	{
		/// <summary>Logs the user on to the database on the server, then raises AfterLogon.</summary>
		public void LogOn(string databaseName, string userName, string password)
		{
			actFramework.LogOn(databaseName, userName, password);
			OnAfterLogon();
		}
	}
}
