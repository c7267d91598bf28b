namespace BelbeRio.Utility
{
	public enum eTranslationType
	{
		/// <summary>
		/// Bytes to text, as UTF-8.
		/// </summary>
		Byte202UTF
	}
}
