/*
 * Reads a whole text file asynchronously in the encoding given.
 */
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace BelbeRio.Utility
{
	public static class PathEx
	{
		public static async Task<string> ReadTextAsync(string sPath, Encoding oEncoding)
		{
			// A byte order mark in the file overrides the encoding given.
			using (StreamReader oReader = new StreamReader(sPath, oEncoding))
			{
				return await oReader.ReadToEndAsync();
			}
		}
	}
}
