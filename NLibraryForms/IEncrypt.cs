/*
 * Declares encryption of strings and files with a shared key, by AES or Twofish, plus random
 * strings and SHA-3 hashing as hex text.
 */
namespace NLibraryForms
{
	public interface IEncrypt
	{
		string EncryptStringAES(string plainText, string sharedKey);
		string DecryptStringAES(string cipherText, string sharedKey);
		string EncryptStringTwoFish(string plainText, string sharedKey);
		string DecryptStringTwoFish(string cipherText, string sharedKey);
		void EncryptFileTwoFish(string inputFileName, string outputFileName, string sharedKey);
		void DecryptFileTwoFish(string inputFileName, string outputFileName, string sharedKey);
		string RandomString(int size);
		string GetSHA3Keys(string plainText);
	}
}
