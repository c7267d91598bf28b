/*
 * Turns a byte array into text by decoding it as UTF-8.
 */
using System.Text;

namespace BelbeRio.Utility
{
	public static class frHelper
	{
		public static string ConvertBytes(byte[] arrData, eTranslationType oType)
		{
			return Encoding.UTF8.GetString(arrData);
		}
	}
}
