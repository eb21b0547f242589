// Stands in for the SecurityTool library: an MD5 key hash and 3DES (ECB, PKCS7) over the
// framework's crypto, the encoding of the saves and Info files.
using System.Security.Cryptography;
using System.Text;

namespace SecurityTool
{
	public static class Security
	{
		public static byte[] MakeMD5Hash(string strKey)
		{
			return MD5.HashData(Encoding.UTF8.GetBytes(strKey));
		}

		public static byte[] Encrypt3DEString(byte[] buffer, byte[] key)
		{
			using (TripleDES des = Create(key))
				return des.EncryptEcb(buffer, PaddingMode.PKCS7);
		}

		public static byte[] Decrypt3DEString(byte[] buffer, byte[] key)
		{
			using (TripleDES des = Create(key))
				return des.DecryptEcb(buffer, PaddingMode.PKCS7);
		}

		// A 16-byte key (the MD5 hash) is two-key 3DES: K1 K2 K1.
		static TripleDES Create(byte[] key)
		{
			TripleDES des = TripleDES.Create();
			des.Key = key.Length == 16 ? [.. key, .. key[..8]] : key;
			return des;
		}
	}
}
