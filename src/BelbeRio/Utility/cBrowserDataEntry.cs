namespace BelbeRio.Utility
{
	/// <summary>
	/// One named value of a browser's settings or data.
	/// </summary>
	public class cBrowserDataEntry
	{
		public string ItemName { get; set; }

		public string Value { get; set; }
	}
}
