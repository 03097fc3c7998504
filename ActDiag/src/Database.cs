namespace ActDiag
{
	/// <summary>
	/// One database of the server, as the database list and the settings panel show it.
	/// </summary>
	public struct Database
	{
		public string Name { get; set; }

		public override string ToString()
		{
			return Name;
		}
	}
}
