// Stand-in for the licence manager and its licence server, which can't be had here: it always
// refuses, so a fresh install reads Trial and nothing the program does makes it Registered.
namespace BelbeRio.Base
{
	public class cLicManager
	{
		public cRegDetails regDetails = new cRegDetails();
	}
}
