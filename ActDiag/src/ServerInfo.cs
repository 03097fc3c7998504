/*
 * Holds descriptive details of one server as plain string fields. They are filled either one by
 * one after the empty constructor or all at once through the six-argument constructor.
 */
namespace ActDiag
{
	internal class ServerInfo
	{
		internal string Name;
		internal string ProductVersion;
		internal string Edition;
		internal string Collation;
		internal string ServiceAccount;
		internal string ConnectionType;

		internal ServerInfo()
		{
		}

		internal ServerInfo(string Name, string ProductVersion, string Edition, string Collation, string ServiceAccount, string ConnectionType)
		{
			this.Name = Name;
			this.ProductVersion = ProductVersion;
			this.Edition = Edition;
			this.Collation = Collation;
			this.ServiceAccount = ServiceAccount;
			this.ConnectionType = ConnectionType;
		}
	}
}
