namespace BelbeRio.Utility
{
	/// <summary>
	/// Registry access flags.
	/// </summary>
	public static class RegOperations
	{
		/// <summary>
		/// The registry view to open, with the Windows access-flag values.
		/// </summary>
		public enum eRegWow64Options
		{
			KEY_WOW64_64KEY = 0x100,
			KEY_WOW64_32KEY = 0x200
		}
	}
}
