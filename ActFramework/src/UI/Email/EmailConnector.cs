namespace Act.UI.Email
{
	/// <summary>
	/// Link to the e-mail programs; a launch from one of them asks for a notice after logon.
	/// </summary>
	public sealed class EmailConnector
	{
		private EmailConnector() {}

		public static bool NotifyEmailWhenLoggedOn;
	}
}
