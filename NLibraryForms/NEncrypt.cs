/*
 * Text and file encryption with AES and TwoFish, random strings and SHA3 hashing, all performed by
 * the registered IEncrypt implementation, to which each method forwards its arguments. Pairs must
 * match: text from EncryptStringAES is read back with DecryptStringAES and the same shared key,
 * and likewise for the TwoFish text and file methods.
 */
using Xamarin.Forms;

namespace NLibraryForms
{
    public static class NEncrypt
    {
        /// <summary>
        /// NFileSystem's SaveFile and LoadFile use this as the AES shared key. If it changes, files
        /// saved under the old value no longer decrypt, and LoadFile turns that failure into null
        /// or default.
        /// </summary>
        public const string EncryptionPrefix = "YOUR_ENCRYPTION_KEY";

        public static string EncryptStringAES(string plainText, string sharedKey)
        {
            return DependencyService.Get<IEncrypt>().EncryptStringAES(plainText, sharedKey);
        }

        public static string DecryptStringAES(string cipherText, string sharedKey)
        {
            return DependencyService.Get<IEncrypt>().DecryptStringAES(cipherText, sharedKey);
        }

        public static string EncryptStringTwoFish(string plainText, string sharedKey)
        {
            return DependencyService.Get<IEncrypt>().EncryptStringTwoFish(plainText, sharedKey);
        }

        public static string DecryptStringTwoFish(string cipherText, string sharedKey)
        {
            return DependencyService.Get<IEncrypt>().DecryptStringTwoFish(cipherText, sharedKey);
        }

        public static void EncryptFileTwoFish(string inputFileName, string outputFileName, string sharedKey)
        {
            DependencyService.Get<IEncrypt>().EncryptFileTwoFish(inputFileName, outputFileName, sharedKey);
        }

        public static void DecryptFileTwoFish(string inputFileName, string outputFileName, string sharedKey)
        {
            DependencyService.Get<IEncrypt>().DecryptFileTwoFish(inputFileName, outputFileName, sharedKey);
        }

        public static string RandomString(int size)
        {
            return DependencyService.Get<IEncrypt>().RandomString(size);
        }

        public static string GetSHA3Keys(string plainText)
        {
            return DependencyService.Get<IEncrypt>().GetSHA3Keys(plainText);
        }
    }
}
