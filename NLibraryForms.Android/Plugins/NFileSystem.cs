using System.IO;
using Xamarin.Forms;
using AndroidEnvironment = Android.OS.Environment;

[assembly: Dependency(typeof(NLibraryForms.Android.Plugins.NFileSystem))]
namespace NLibraryForms.Android.Plugins
{
	/// <summary>
	/// Files live in the app's personal folder; the Debug_ pair uses the Download folder of external
	/// storage. Loading a file that isn't there gives null.
	/// </summary>
	public class NFileSystem : IFileSystem
	{
		static string PersonalFolder => System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
		static string DownloadFolder => AndroidEnvironment.GetExternalStoragePublicDirectory(AndroidEnvironment.DirectoryDownloads).AbsolutePath;

		public void SaveData(string data, string filename)
		{
			Write(PersonalFolder, filename, data);
		}

		public string LoadData(string filename)
		{
			return Read(PersonalFolder, filename);
		}

		public string Debug_LoadDataFromDownloadFolder(string filename)
		{
			return Read(DownloadFolder, filename);
		}

		public void Debug_WriteDataToDownloadFolder(string data, string filename)
		{
			Write(DownloadFolder, filename, data);
		}

		static void Write(string folder, string filename, string data)
		{
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, filename), data);
		}

		static string Read(string folder, string filename)
		{
			string path = Path.Combine(folder, filename);
			return File.Exists(path) ? File.ReadAllText(path) : null;
		}
	}
}
