/*
 * Encrypts strings and files with a shared key, by AES-256 or Twofish in CBC mode, and makes
 * random alphanumeric strings and SHA3-256 hex digests. Each encryption draws a fresh random IV,
 * and for AES also a fresh salt, and writes it ahead of the ciphertext, so decryption needs only
 * the key and reads the rest from the leading bytes. Strings go through UTF-8 and base64, and
 * files are read and written whole. Both Twofish directions share one helper, so the layout one
 * writes is the layout the other reads.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Utilities.Encoders;
using Xamarin.Forms;

[assembly: Dependency(typeof(NLibraryForms.Android.Plugins.NEncrypt))]
namespace NLibraryForms.Android.Plugins
{
	/// <summary>
	/// AES: base64 of salt, IV and ciphertext, the key derived from the shared key with PBKDF2.
	/// TwoFish: IV and ciphertext, the key the SHA-256 of the shared key; strings in base64.
	/// </summary>
	public class NEncrypt : IEncrypt
	{
		/// <summary>
		/// Salt and IV are 16 bytes each, so AES data starts with a 32-byte header and Twofish data
		/// with a 16-byte IV.
		/// </summary>
		const int SaltSize = 16, BlockSize = 16, Iterations = 10000;
		const string RandomCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

		public string EncryptStringAES(string plainText, string sharedKey)
		{
			byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
			using (Aes aes = Aes.Create())
			{
				// PBKDF2 with SHA-256 stretches the shared key over 10000 rounds into a 32-byte
				// key. The same salt yields the same key on decryption.
				aes.Key = Rfc2898DeriveBytes.Pbkdf2(sharedKey, salt, Iterations, HashAlgorithmName.SHA256, 32);
				// EncryptCbc pads with PKCS7. The 9-byte "door open" fills one 16-byte block, so
				// the output is 48 bytes, 64 base64 characters.
				byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
				return Convert.ToBase64String(salt.Concat(aes.IV).Concat(cipher).ToArray());
			}
		}

		public string DecryptStringAES(string cipherText, string sharedKey)
		{
			byte[] data = Convert.FromBase64String(cipherText);
			using (Aes aes = Aes.Create())
			{
				aes.Key = Rfc2898DeriveBytes.Pbkdf2(sharedKey, data.AsSpan(0, SaltSize).ToArray(), Iterations, HashAlgorithmName.SHA256, 32);
				// Slices the data into salt, IV and then ciphertext. A wrong key usually fails the
				// padding check and throws.
				return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(SaltSize + BlockSize), data.AsSpan(SaltSize, BlockSize)));
			}
		}

		public string EncryptStringTwoFish(string plainText, string sharedKey)
		{
			return Convert.ToBase64String(TwoFish(true, Encoding.UTF8.GetBytes(plainText), sharedKey));
		}

		public string DecryptStringTwoFish(string cipherText, string sharedKey)
		{
			return Encoding.UTF8.GetString(TwoFish(false, Convert.FromBase64String(cipherText), sharedKey));
		}

		public void EncryptFileTwoFish(string inputFileName, string outputFileName, string sharedKey)
		{
			File.WriteAllBytes(outputFileName, TwoFish(true, File.ReadAllBytes(inputFileName), sharedKey));
		}

		public void DecryptFileTwoFish(string inputFileName, string outputFileName, string sharedKey)
		{
			File.WriteAllBytes(outputFileName, TwoFish(false, File.ReadAllBytes(inputFileName), sharedKey));
		}

		public string RandomString(int size)
		{
			// Each character is drawn on its own from 62 letters and digits by a cryptographic
			// generator, so size 16 gives about 95 bits.
			return new string(Enumerable.Range(0, size).Select(i => RandomCharacters[RandomNumberGenerator.GetInt32(RandomCharacters.Length)]).ToArray());
		}

		public string GetSHA3Keys(string plainText)
		{
			var digest = new Sha3Digest(256);
			byte[] input = Encoding.UTF8.GetBytes(plainText), hash = new byte[digest.GetDigestSize()];
			digest.BlockUpdate(input, 0, input.Length);
			digest.DoFinal(hash, 0);
			return Hex.ToHexString(hash);
		}

		static byte[] TwoFish(bool encrypt, byte[] data, string sharedKey)
		{
			byte[] iv = encrypt ? RandomNumberGenerator.GetBytes(BlockSize) : data.Take(BlockSize).ToArray();
			var cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new TwofishEngine()), new Pkcs7Padding());
			// The Twofish key is the 32-byte SHA-256 of the shared key's UTF-8 bytes, unsalted, so
			// one shared key always gives the same cipher key.
			cipher.Init(encrypt, new ParametersWithIV(new KeyParameter(SHA256.HashData(Encoding.UTF8.GetBytes(sharedKey))), iv));
			// Decryption skips the leading IV, and PKCS7 padding is stripped from the result.
			byte[] result = encrypt ? cipher.DoFinal(data) : cipher.DoFinal(data, BlockSize, data.Length - BlockSize);
			return encrypt ? iv.Concat(result).ToArray() : result;
		}
	}
}
