using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace BelbeRio.Base
{
	/// <summary>
	/// Writes objects to files and reads them back (GlobalObjects.SERIALIZE_DATA): the Bin methods
	/// in plain binary form, the Enc methods in binary form encrypted with AES, the XML methods as
	/// XML.
	/// </summary>
	public class cSerializeData
	{
		public bool SerializeBinData<T>(List<T> lsData, string sPath)
		{
			return Write(lsData, sPath, false);
		}

		public bool DeserializeBinData<T>(ref T oData, string sPath)
		{
			return Read(ref oData, sPath, false);
		}

		public bool SerializeDataEnc<T>(ref T oData, string sPath)
		{
			return Write(oData, sPath, true);
		}

		public bool DeserializeDataEnc<T>(ref T oData, string sPath)
		{
			return Read(ref oData, sPath, true);
		}

		/// <summary>
		/// Writes the object as XML, indented on separate lines when bIndent is set.
		/// </summary>
		public bool SerializeObjToXML<T>(T oData, string sPath, bool bIndent)
		{
			try
			{
				using (XmlWriter oWriter = XmlWriter.Create(sPath, new XmlWriterSettings { Indent = bIndent }))
				{
					new XmlSerializer(typeof(T)).Serialize(oWriter, oData);
				}
				return true;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cSerializeData.SerializeObjToXML " + sPath, ex);
				return false;
			}
		}

		public bool SerializeObjToXML2<T>(List<T> lsData, string sPath, bool bIndent)
		{
			return SerializeObjToXML(lsData, sPath, bIndent);
		}

		/// <summary>
		/// The list that SerializeObjToXML2 wrote; empty when the file can't be read.
		/// </summary>
		public List<T> DeserializeObjectFromXMLColl<T>(string sPath)
		{
			try
			{
				using (XmlReader oReader = XmlReader.Create(sPath))
				{
					return (List<T>)new XmlSerializer(typeof(List<T>)).Deserialize(oReader);
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cSerializeData.DeserializeObjectFromXMLColl " + sPath, ex);
				return new List<T>();
			}
		}

		private bool Write(object oData, string sPath, bool bEncrypt)
		{
			try
			{
				using (SymmetricAlgorithm oCipher = CreateCipher())
				using (FileStream oFile = File.Create(sPath))
				using (Stream oStream = bEncrypt ? new CryptoStream(oFile, oCipher.CreateEncryptor(), CryptoStreamMode.Write) : (Stream)oFile)
				{
					new BinaryFormatter().Serialize(oStream, oData);
				}
				return true;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cSerializeData.Write " + sPath, ex);
				return false;
			}
		}

		private bool Read<T>(ref T oData, string sPath, bool bEncrypted)
		{
			try
			{
				using (SymmetricAlgorithm oCipher = CreateCipher())
				using (FileStream oFile = File.OpenRead(sPath))
				using (Stream oStream = bEncrypted ? new CryptoStream(oFile, oCipher.CreateDecryptor(), CryptoStreamMode.Read) : (Stream)oFile)
				{
					oData = (T)new BinaryFormatter().Deserialize(oStream);
				}
				return true;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cSerializeData.Read " + sPath, ex);
				return false;
			}
		}

		/// <summary>
		/// The one key and IV of the encrypted files, derived from fixed text.
		/// </summary>
		private static SymmetricAlgorithm CreateCipher()
		{
			Aes oAes = Aes.Create();
			using (Rfc2898DeriveBytes oKey = new Rfc2898DeriveBytes("TALREVIK definitions", Encoding.ASCII.GetBytes("TALREVIK")))
			{
				oAes.Key = oKey.GetBytes(32);
				oAes.IV = oKey.GetBytes(16);
			}
			return oAes;
		}
	}
}
