namespace BelbeRio.Utility
{
	/// <summary>
	/// Formats of the names of the files the program writes.
	/// </summary>
	public static class PathFormatTypes
	{
		/// <summary>
		/// The name of a scan item's log of found paths, without its extension: {0} the trace type,
		/// {1} the checksum of the item.
		/// </summary>
		public const string ApplReportDetailsFile = "{0}_{1}";
	}
}
