/*
 * Declares read-only facts about the app and its status bar height.
 */
namespace NLibraryForms
{
	public interface IAppInfo
	{
		string VersionName { get; }
		int VersionBuildNum { get; }
		string PackageIdentifier { get; }
		string ApplicationName { get; }
		float StatusBarHeight { get; }
	}
}
