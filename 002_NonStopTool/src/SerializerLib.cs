/*
 * Turns game data into byte files and back, in two formats. The binary path writes a
 * fileDataHeader and then the Serializer payload through one rtDataEncodeDecode stream. On load it
 * decodes the header first and throws if the header version differs from
 * theManagerData.theVersion_Data. The JSON path stores a SerializerJson as UTF-8 text. Optional
 * encryption wraps the whole finished buffer, so a file saved with the encrypt flag must be loaded
 * with the decrypt flag set. A missing file logs a warning and yields null or false rather than
 * throwing.
 */
using System;
using System.IO;
using System.Text;

using UnityEngine;

using nonstopCommon.Data.Engine;
using SecurityTool;

//	bytes[]로 Load 하는 방식과 Serialzier를 사용한 bytes Load(바이너리)
public class SerializerLib
{
	/// <summary>
	/// EncryptByte, DecryptByte and the byte overload of SaveToBinary all derive their key from
	/// this one constant, so both directions always use the same key.
	/// </summary>
	private const string BINDATA_KEY = "<BINDATA_KEY>";

	//	2014.07.02.
	//	Resource Load Utility 용
	public static byte[]	Load(string strLoadFileName)
	{
		// Returns null when no TextAsset exists at the path, which the next check turns into a
		// logged warning and a null result.
		TextAsset t = (TextAsset)Resources.Load(strLoadFileName, typeof(TextAsset));
		if(t == null)
		{
			Debug.LogWarning(string.Format("File is null - Path :{0}", strLoadFileName));
			return null;
		}

		return t.bytes;
	}

	public static byte[]	LoadPath(string strLoadFileName)
	{
		// A missing file gives a warning and a null result instead of an exception, so callers
		// must null-check.
		if(!File.Exists(strLoadFileName))
		{
			Debug.LogWarning(string.Format("File is null - Path :{0}", strLoadFileName));
			return null;
		}
		
		byte[] BUFFER = File.ReadAllBytes(strLoadFileName);
		
		return BUFFER;
	}

	/// <summary>
	/// False means only that the file was absent. A version mismatch or a decode error surfaces as
	/// an exception from the overload below.
	/// </summary>
	public static bool	LoadToBinary(string strFileName, Serializer data, bool bDecrypt = false)
	{
		if(!File.Exists(strFileName))
		{
			Debug.LogWarning(string.Format("File is null - Path :{0}", strFileName));
			return false;
		}
		
		byte[] BUFFER = File.ReadAllBytes(strFileName);
		
		LoadToBinary(data, BUFFER, bDecrypt);
		return true;
	}

	/// <summary>
	/// Steps run in the same order GetBinaryData wrote them: decrypt the whole buffer, decode the
	/// header, then decode the payload from where the header ended.
	/// </summary>
	public static void	LoadToBinary(Serializer data, byte[] bufferResult, bool bDecrypt = false)
	{
		if(bDecrypt)
		{			
			// The whole buffer, header included, is replaced by its decrypted form; if the file
			// was saved unencrypted this flag must be false.
			bufferResult = DecryptByte(bufferResult);
		}
		
		using(rtDataEncodeDecode d = new rtDataEncodeDecode())
		{
			fileDataHeader fileHeader = new fileDataHeader();
			d.SetDecodeBuffer(bufferResult, bufferResult.Length);
			fileHeader.EncodeDecode(ENCODEDECODE.Decode, d);
			
			//	헤더의 버전 정보가 다르면 예외 발생
			if(fileHeader.m_biVersion != theManagerData.theVersion_Data)
				throw( new Exception(string.Format("file version mismatched!! : file({0}) : engine({1})", fileHeader.m_biVersion, theManagerData.theVersion_Data)) );
			
			// The payload is read only after the header has passed the version check.
			data.EncodeDecode(ENCODEDECODE.Decode, d);
		}
	}

	//	Json Load to binary
	public static bool	LoadToBinaryJson(string strFileName, SerializerJson data, bool bDecrypt = false)
	{
		if(!File.Exists(strFileName))
		{
			Debug.LogWarning(string.Format("File is null - Path :{0}", strFileName));
			return false;
		}

		byte[] BUFFER = File.ReadAllBytes(strFileName);
		// An empty file returns false here, whereas the binary loader would hand an empty buffer
		// to the decoder.
		if(BUFFER.Length == 0)
		{
			return false;
		}

		LoadToBinaryJson(data, BUFFER, bDecrypt);
		return true;
	}
	
	public static void	LoadToBinaryJson(SerializerJson data, byte[] bufferResult, bool bDecrypt = false)
	{
		if(bDecrypt)
		{
			bufferResult = DecryptByte(bufferResult);
		}

		// UTF-8 matches the encoding used by GetBinaryDataJson.
		data.StartJsonDecode(Encoding.UTF8.GetString(bufferResult));
	}
	
	public static byte[]	DecryptByte(byte[] buffer)
	{
		// The key is rebuilt from the constant on every call, so it matches the one EncryptByte
		// produces.
		byte[] key = SecurityTool.Security.MakeMD5Hash(BINDATA_KEY);
		byte[] bufferResult = SecurityTool.Security.Decrypt3DEString(buffer, key);
		return bufferResult;
	}
	
	/// <summary>
	/// Unlike the Serializer overload, this writes the given bytes with no fileDataHeader, only
	/// optionally encrypted.
	/// </summary>
	public static void	SaveToBinary(string strFileName, byte[] bufferSource, bool bEncrypt  = false)
	{
		if(bEncrypt)
		{
			byte[] key = SecurityTool.Security.MakeMD5Hash(BINDATA_KEY);
			bufferSource = SecurityTool.Security.Encrypt3DEString(bufferSource, key);
		}
		
		File.WriteAllBytes(strFileName, bufferSource);
	}
	
	public static void	SaveToBinary(string strFileName, Serializer data, bool bEncrypt = false)
	{
		// The file holds exactly what GetBinaryData returns, so LoadToBinary with a matching flag
		// reads it back.
		File.WriteAllBytes(strFileName, GetBinaryData(data, bEncrypt));
	}

	public static byte[]	GetBinaryData(Serializer data, bool bEncrypt = false)
	{
		using(rtDataEncodeDecode d = new rtDataEncodeDecode())
		{
			fileDataHeader fileHeader = new fileDataHeader();
			// Stamps the current engine data version; LoadToBinary rejects the file once this
			// number no longer matches.
			fileHeader.m_biVersion = theManagerData.theVersion_Data;
			// Only the version is checked on load; the date string, formatted with the current
			// culture, is never compared.
			fileHeader.m_strDate = System.DateTime.Now.ToString();
			fileHeader.EncodeDecode(ENCODEDECODE.Encode, d);
			
			data.EncodeDecode(ENCODEDECODE.Encode, d);
			
			byte[] bufferSource = null;
			Int32 nBufSize = 0;
			
			d.GetEncodeInfo(out bufferSource, out nBufSize);
			
			
			if(bEncrypt)
			{
				// Encryption covers header and payload together, which is why loading must decrypt
				// before decoding the header.
				bufferSource = EncryptByte(bufferSource);
			}

			return bufferSource;
		}
	}

	//	Json 저장
	public static void	SaveToBinaryJson(string strFileName, SerializerJson data, bool bEncrypt = false)
	{
		byte[] bufferSource = GetBinaryDataJson(data, bEncrypt);

		File.WriteAllBytes(strFileName, bufferSource);
	}	
	
	public static byte[]	GetBinaryDataJson(SerializerJson data, bool bEncrypt = false)
	{
		// StartJsonEncode must run before GetJsonString so the string reflects the current data.
		data.StartJsonEncode();		
		byte[] bufferSource = Encoding.UTF8.GetBytes(data.GetJsonString());

		if(bEncrypt)
		{
			bufferSource = EncryptByte(bufferSource);				
		}	
		return bufferSource;
	}

	public static byte[] EncryptByte(byte[] buffer)
	{
		byte[] key = SecurityTool.Security.MakeMD5Hash(BINDATA_KEY);
		byte[] bufferResult = SecurityTool.Security.Encrypt3DEString(buffer, key);
		return bufferResult;
	}
}
