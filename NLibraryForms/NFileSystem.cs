/*
 * Saves and loads app data as files through the registered IFileSystem service, optionally as JSON
 * objects. SaveFile serializes with Json.NET, AES-encrypts the text using
 * NEncrypt.EncryptionPrefix as key, then writes it through SaveData. LoadFile reverses this
 * through LoadData, DecryptStringAES and deserialization, so a file must be read by the loader
 * that matches how it was written. The Unencrypted variants skip the encryption step, and the
 * Debug_ methods forward to the implementation's download-folder routines.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NLibraryForms
{
	public class NFileSystem
	{
        /// <summary>
        /// Deprecated. Please use Plugin.GarroliaLib.Extensions.CrossWriteDataAsync instead
        /// </summary>
        [Obsolete("Deprecated. Please use Plugin.GarroliaLib.Extensions.CrossWriteDataAsync instead")]
        public static void SaveData(string data, string filename)
		{
			DependencyService.Get<IFileSystem>().SaveData(data, filename);
		}

        /// <summary>
        /// Deprecated. Please use Plugin.GarroliaLib.Extensions.ReadDataAsync instead
        /// </summary>
        [Obsolete("Deprecated. Please use Plugin.GarroliaLib.Extensions.ReadDataAsync instead")]
        public static string LoadData(string filename)
		{
			return DependencyService.Get<IFileSystem>().LoadData(filename);
		}

        public static string Debug_LoadDataFromDownloadFolder(string filename)
        {
            return DependencyService.Get<IFileSystem>().Debug_LoadDataFromDownloadFolder(filename);
        }

        public static void Debug_WriteDataToDownloadFolder(string data, string filename)
        {
            DependencyService.Get<IFileSystem>().Debug_WriteDataToDownloadFolder(data, filename);
        }

        /// <summary>
        /// Deprecated. Please use Plugin.GarroliaLib.Extensions.ReadFileAsync instead
        /// </summary>
        [Obsolete("Deprecated. Please use Plugin.GarroliaLib.Extensions.ReadFileAsync instead")]
        public static object LoadFile(string filename)
		{
			// LoadData sits outside the try, so a failure reading the file propagates to the
			// caller; only decryption or JSON errors become null.
			string str = LoadData(filename);
			try
			{
				// Without a target type, Json.NET returns a JObject or JArray for JSON objects and
				// arrays, not the type that was originally saved.
				return JsonConvert.DeserializeObject(NEncrypt.DecryptStringAES(str, NEncrypt.EncryptionPrefix));
			}
			catch (Exception)
			{
				return null;
			}
		}

        /// <summary>
        /// Deprecated. Please use Plugin.GarroliaLib.Extensions.ReadFileAsync instead
        /// </summary>
        [Obsolete("Deprecated. Please use Plugin.GarroliaLib.Extensions.ReadFileAsync instead")]
        public static TObject LoadFile<TObject>(string filename)
		{
			string str = LoadData(filename);
			try
			{
				return JsonConvert.DeserializeObject<TObject>(NEncrypt.DecryptStringAES(str, NEncrypt.EncryptionPrefix));
			}
			catch (Exception)
			{
				// This fallback reads and decrypts the file a second time untyped and keeps the
				// result only if it already is a TObject. For example, with TObject int and stored
				// JSON "abc", the typed call throws, the untyped one yields the string abc, and 0
				// is returned.
				return LoadFile(filename) is TObject obj ? obj : default(TObject);
			}
		}

        /// <summary>
        /// Deprecated. Please use Plugin.GarroliaLib.Extensions.ReadFileAsync instead
        /// </summary>
        [Obsolete("Deprecated. Please use Plugin.GarroliaLib.Extensions.ReadFileAsync instead")]
        public static object LoadFileUnencrypted(string filename)
		{
			string str = LoadData(filename);
			try
			{
				// Any parse failure, including stored text that is not JSON, becomes null.
				return JsonConvert.DeserializeObject(str);
			}
			catch (Exception)
			{
				return null;
			}
		}

        /// <summary>
        /// Deprecated. Please use Plugin.GarroliaLib.Extensions.ReadFileAsync instead
        /// </summary>
        [Obsolete("Deprecated. Please use Plugin.GarroliaLib.Extensions.ReadFileAsync instead")]
        public static TObject LoadFileUnencrypted<TObject>(string filename)
		{
			string str = LoadData(filename);
			try
			{
				return JsonConvert.DeserializeObject<TObject>(str);
			}
			catch (Exception)
			{
				// Same fallback as the encrypted generic LoadFile: the file is read again untyped,
				// and default(TObject) is returned unless the result is already a TObject.
				return LoadFileUnencrypted(filename) is TObject obj ? obj : default(TObject);
			}
		}

        /// <summary>
        /// Deprecated. Please use Plugin.GarroliaLib.Extensions.WriteFileAsync instead
        /// </summary>
        [Obsolete("Deprecated. Please use Plugin.GarroliaLib.Extensions.WriteFileAsync instead")]
        public static void SaveFile(object data, string filename)
		{
			// str stays null if serializing or encrypting throws, so the finally block skips the
			// write and the existing file is left as it was. There is no catch, so the exception
			// still reaches the caller after finally runs.
			string str = null;
			try
			{
				str = NEncrypt.EncryptStringAES(JsonConvert.SerializeObject(data), NEncrypt.EncryptionPrefix);
			}
			finally
			{
				if (str != null)
					SaveData(str, filename);
			}
		}

        /// <summary>
        /// Deprecated. Please use Plugin.GarroliaLib.Extensions.WriteFileAsync instead
        /// </summary>
        [Obsolete("Deprecated. Please use Plugin.GarroliaLib.Extensions.WriteFileAsync instead")]
        public static void SaveFileUnencrypted(object data, string filename)
		{
			string str = null;
			try
			{
				// Json.NET serializes a null data argument to the text null, which is still
				// written.
				str = JsonConvert.SerializeObject(data);
			}
			finally
			{
				if (str != null)
					SaveData(str, filename);
			}
		}
	}
}
