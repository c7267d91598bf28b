using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
	/// <summary>
	/// Shell folders, shortcuts and command lines.
	/// </summary>
	public static class Utils
	{
		/// <summary>
		/// The folder of a shell folder id (CSIDL); the ids are the values of Environment.SpecialFolder.
		/// </summary>
		public static string GetSpecialFolderPath(int csidl)
		{
			try
			{
				return Environment.GetFolderPath((Environment.SpecialFolder)csidl);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Utils.GetSpecialFolderPath", ex);
				return string.Empty;
			}
		}

		public static bool FileExists(string sPath)
		{
			return cFileSystemHelper.FileExists(sPath);
		}

		/// <summary>
		/// Splits a command line whose program is in quotes: "program" arguments.
		/// </summary>
		public static bool ExtractArguments(string sData, out string sPath, out string sArgs)
		{
			sPath = sArgs = string.Empty;
			try
			{
				string sText = sData.Trim();
				int nEnd = sText.StartsWith("\"") ? sText.IndexOf('"', 1) : -1;
				if (nEnd < 0)
					return false;
				sPath = sText.Substring(1, nEnd - 1);
				sArgs = sText.Substring(nEnd + 1).Trim();
				return true;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Utils.ExtractArguments", ex);
				return false;
			}
		}

		/// <summary>
		/// Splits a command line without quotes at the first blank where the text before it names
		/// an existing file or ends in .exe.
		/// </summary>
		public static bool ExtractArguments2(string sData, out string sPath, out string sArgs)
		{
			sPath = sArgs = string.Empty;
			try
			{
				for (int nBlank = sData.IndexOf(' '); nBlank > 0; nBlank = sData.IndexOf(' ', nBlank + 1))
				{
					string sPrefix = sData.Substring(0, nBlank);
					if (File.Exists(sPrefix) || sPrefix.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
					{
						sPath = sPrefix;
						sArgs = sData.Substring(nBlank + 1).Trim();
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Utils.ExtractArguments2", ex);
			}
			return false;
		}

		/// <summary>
		/// Reads a shell link (.lnk) file: the target from its link info and the arguments from its
		/// string data. False when the file is no shell link or names no local target.
		/// </summary>
		public static bool ResolveShortcut(string sLinkPath, out string sTargetPath, out string sArguments)
		{
			sTargetPath = sArguments = string.Empty;
			try
			{
				using (BinaryReader oReader = new BinaryReader(File.OpenRead(sLinkPath)))
				{
					Stream oStream = oReader.BaseStream;
					if (oReader.ReadInt32() != 0x4C)
						return false;
					oStream.Position = 0x14;
					int nLinkFlags = oReader.ReadInt32();
					oStream.Position = 0x4C;
					// HasLinkTargetIDList: the item id list is skipped.
					if ((nLinkFlags & 0x1) != 0)
					{
						int nIdListSize = oReader.ReadUInt16();
						oStream.Position += nIdListSize;
					}
					// HasLinkInfo: local base path plus common path suffix.
					if ((nLinkFlags & 0x2) != 0)
					{
						long nStart = oStream.Position;
						int nInfoSize = oReader.ReadInt32();
						oReader.ReadInt32(); // header size
						int nInfoFlags = oReader.ReadInt32();
						oReader.ReadInt32(); // volume id offset
						int nBasePathOffset = oReader.ReadInt32();
						oReader.ReadInt32(); // network link offset
						int nSuffixOffset = oReader.ReadInt32();
						if ((nInfoFlags & 0x1) != 0)
							sTargetPath = ReadAnsiString(oReader, nStart + nBasePathOffset) + ReadAnsiString(oReader, nStart + nSuffixOffset);
						oStream.Position = nStart + nInfoSize;
					}
					// Name, relative path, working directory, then the arguments.
					bool bUnicode = (nLinkFlags & 0x80) != 0;
					for (int nFlag = 0x4; nFlag <= 0x20; nFlag <<= 1)
					{
						if ((nLinkFlags & nFlag) == 0)
							continue;
						int nChars = oReader.ReadUInt16();
						string sValue = bUnicode ? Encoding.Unicode.GetString(oReader.ReadBytes(nChars * 2)) : Encoding.Default.GetString(oReader.ReadBytes(nChars));
						if (nFlag == 0x20)
							sArguments = sValue;
					}
				}
				return !string.IsNullOrEmpty(sTargetPath);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Utils.ResolveShortcut", ex);
				return false;
			}
		}

		private static string ReadAnsiString(BinaryReader oReader, long nPosition)
		{
			oReader.BaseStream.Position = nPosition;
			List<byte> lsBytes = new List<byte>();
			for (byte nByte = oReader.ReadByte(); nByte != 0; nByte = oReader.ReadByte())
				lsBytes.Add(nByte);
			return Encoding.Default.GetString(lsBytes.ToArray());
		}
	}
}
