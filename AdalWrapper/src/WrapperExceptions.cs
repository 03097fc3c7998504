using System;


namespace AdalWrapper
{
	/// <summary>
	/// Raised for index problems in the native data layer.
	/// </summary>
	public class IndexException : Exception
	{    // thrown when an index problem arises
		public IndexException(String msg) : base(msg)
		{
		}
		public IndexException() : base()
		{
		}
	}
	
	public class MissingFilesException : Exception
	{    // thrown when a required file is missing
		public MissingFilesException(String msg) : base(msg)
		{
		}
		public MissingFilesException() : base()
		{
		}
	}
	
	public class DiskSpaceException : Exception
	{    // thrown when the disk space is insufficient
		public DiskSpaceException(String msg) : base(msg)
		{
		}
		public DiskSpaceException() : base()
		{
		}
	}
		
	/// <summary>
	/// Raised when a login fails because of a wrong password.
	/// </summary>
	public class InvalidLoginException : Exception
	{    // thrown when the password is wrong
		public InvalidLoginException(String msg) : base(msg)
		{
		}
		public InvalidLoginException() : base()
		{
		}
	}
	
	/// <summary>
	/// Callback that reports whether a user should be allowed in.
	/// </summary>
	public delegate bool FnValidateUser();
}
