namespace BelbeRio.CrmScan
{
	/// <summary>
	/// An extension installed in a browser profile.
	/// </summary>
	public class cExtensionItem
	{
		public string sExtensionId;

		public string sFilePath;
	}
}
