using System;
using System.Text;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
	public static class StringExtensions
	{
		/// <summary>
		/// The CRC-64 (ECMA-182 polynomial, reflected, as in xz) of the text's UTF-8 bytes: the
		/// same text always gives the same number.
		/// </summary>
		public static ulong GetCrcUInt64(this string sText)
		{
			try
			{
				ulong nCrc = ulong.MaxValue;
				foreach (byte nByte in Encoding.UTF8.GetBytes(sText))
				{
					nCrc ^= nByte;
					for (int nBit = 0; nBit < 8; nBit++)
						nCrc = (nCrc & 1) != 0 ? (nCrc >> 1) ^ 0xC96C5795D7870F42UL : nCrc >> 1;
				}
				return ~nCrc;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("StringExtensions.GetCrcUInt64", ex);
				return 0;
			}
		}
	}
}
