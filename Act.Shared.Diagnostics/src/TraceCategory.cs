namespace Act.Shared.Diagnostics
{
    /// <summary>
    /// Part of the program an entry of the log comes from; its name is the Category attribute
    /// of the entry.
    /// </summary>
    public enum TraceCategory
    {
        Application
    }
}
