namespace BelbeRio.Upgrader
{
	/// <summary>
	/// The users an offer is shown to.
	/// </summary>
	public enum eNotifyType
	{
		ShowInAll,
		ShowInTrialOnly,
		ShowInRegisterOnly
	}
}
