/*
 * Declares saving and loading text by file name, plus a Debug_ pair for a second folder.
 */
namespace NLibraryForms
{
	public interface IFileSystem
	{
		void SaveData(string data, string filename);
		string LoadData(string filename);
		string Debug_LoadDataFromDownloadFolder(string filename);
		void Debug_WriteDataToDownloadFolder(string data, string filename);
	}
}
