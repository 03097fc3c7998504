using System;

namespace Act.Framework
{
	/// <summary>
	/// The program's data framework: the database the user is logged on to.
	/// </summary>
	public partial class ActFramework
	{
	}
}
