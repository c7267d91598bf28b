namespace BelbeRio.Base
{
	/// <summary>
	/// A language of the program's texts.
	/// </summary>
	public class cLanguage
	{
		/// <summary>
		/// The language's code, such as "en".
		/// </summary>
		public string ShortNameAbv { get; set; }
	}
}
