using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TalmeRia.Util.Cryptography
{
	/// <summary>
	/// Encrypts files with the user's file key (AES, its key the SHA-256 of the file key, a random
	/// IV at the head of the file) and short texts with the RSA key of a key container.
	/// </summary>
	public static class Encryption
	{
		private const int IvLength = 16;

		/// <summary>
		/// Writes a new IV to inner and returns the stream that encrypts into it. Flushing it
		/// flushes inner, so every whole block written so far reaches the file; closing it writes
		/// the last block and closes inner.
		/// </summary>
		public static Stream CreateEncryptionStream(Stream inner, byte[] key)
		{
			Rijndael aes = CreateCipher(key);
			aes.GenerateIV();
			inner.Write(aes.IV, 0, aes.IV.Length);
			return new FlushingCryptoStream(inner, aes.CreateEncryptor());
		}

		/// <summary>
		/// CryptoStream's own Flush leaves the inner stream's buffer unwritten.
		/// </summary>
		private class FlushingCryptoStream : CryptoStream
		{
			private readonly Stream inner;

			public FlushingCryptoStream(Stream inner, ICryptoTransform transform)
				: base(inner, transform, CryptoStreamMode.Write)
			{
				this.inner = inner;
			}

			public override void Flush()
			{
				inner.Flush();
			}
		}

		public static Stream CreateDecryptionStream(Stream inner, byte[] key)
		{
			return CreateDecryptionStream(inner, key, IvLength);
		}

		/// <summary>
		/// Reads the ivLength bytes of IV from inner and returns the stream that decrypts the rest;
		/// null when inner ends before the IV.
		/// </summary>
		public static Stream CreateDecryptionStream(Stream inner, byte[] key, int ivLength)
		{
			byte[] iv = ReadBytes(inner, ivLength);
			if (iv == null)
				return null;
			Rijndael aes = CreateCipher(key);
			return new ReadingCryptoStream(inner, aes.CreateDecryptor(aes.Key, iv));
		}

		/// <summary>
		/// Closing it before the end is read drops the rest, as closing a file does, where
		/// CryptoStream would throw on the unread last block and hide the caller's own exception.
		/// </summary>
		private class ReadingCryptoStream : CryptoStream
		{
			private readonly Stream inner;

			public ReadingCryptoStream(Stream inner, ICryptoTransform transform)
				: base(inner, transform, CryptoStreamMode.Read)
			{
				this.inner = inner;
			}

			protected override void Dispose(bool disposing)
			{
				try
				{
					base.Dispose(disposing);
				}
				catch (CryptographicException)
				{
					inner.Dispose();
				}
			}
		}

		/// <summary>
		/// For a file that starts with its file key encrypted with the container's RSA key,
		/// followed by what CreateEncryptionStream writes with that file key.
		/// </summary>
		public static Stream CreateDecryptionStream(Stream inner, string keyContainer)
		{
			using (RSACryptoServiceProvider rsa = CreateRSA(keyContainer))
				return CreateDecryptionStream(inner, rsa.Decrypt(ReadBytes(inner, rsa.KeySize / 8), false));
		}

		public static byte[] EncryptRSA(string plain, string keyContainer)
		{
			using (RSACryptoServiceProvider rsa = CreateRSA(keyContainer))
				return rsa.Encrypt(Encoding.UTF8.GetBytes(plain), false);
		}

		public static string DecryptRSAString(byte[] cipher, string keyContainer)
		{
			using (RSACryptoServiceProvider rsa = CreateRSA(keyContainer))
				return Encoding.UTF8.GetString(rsa.Decrypt(cipher, false));
		}

		private static Rijndael CreateCipher(byte[] key)
		{
			Rijndael aes = new RijndaelManaged();
			using (SHA256 sha = new SHA256Managed())
				aes.Key = sha.ComputeHash(key);
			return aes;
		}

		/// <summary>
		/// The key is made in the named container the first time and kept there.
		/// </summary>
		private static RSACryptoServiceProvider CreateRSA(string keyContainer)
		{
			CspParameters parameters = new CspParameters();
			parameters.KeyContainerName = keyContainer;
			return new RSACryptoServiceProvider(parameters);
		}

		private static byte[] ReadBytes(Stream inner, int count)
		{
			byte[] bytes = new byte[count];
			int read = 0;
			int n;
			while (read < count && (n = inner.Read(bytes, read, count - read)) > 0)
				read += n;
			return read == count ? bytes : null;
		}
	}
}
