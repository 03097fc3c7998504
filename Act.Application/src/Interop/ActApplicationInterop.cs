namespace Act.Application.Interop
{
	/// <summary>
	/// The running program as other programs reach it; made once at start.
	/// </summary>
	public class ActApplicationInterop
	{
	}
}
