namespace BelbeRio.Base
{
	/// <summary>
	/// Registry roots. The member names are the roots' full names, as in a key's Name.
	/// </summary>
	public class cRegMainLight
	{
		public enum ROOT_KEY
		{
			HKEY_CLASSES_ROOT,
			HKEY_CURRENT_USER,
			HKEY_LOCAL_MACHINE
		}
	}
}
