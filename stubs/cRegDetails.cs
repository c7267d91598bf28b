// Stand-in for the licence details that the licence server would give (see cLicManager.cs): the
// status is Trial; only a test's own call sets another one (the setter is internal).
namespace BelbeRio.Base
{
	public class cRegDetails
	{
		public eRegStats RegStatus { get; internal set; } = eRegStats.Trial;
	}
}
