/*
 * Read-only application facts (version name, build number, package identifier, app name and
 * status-bar height), fetched from the registered IAppInfo implementation on every property read
 * with nothing cached here.
 */
using Xamarin.Forms;

namespace NLibraryForms
{
	public static class NAppInfo
	{
		public static string VersionName
		{
			get { return DependencyService.Get<IAppInfo>().VersionName; }
		}

		public static int VersionBuildNum
		{
			get { return DependencyService.Get<IAppInfo>().VersionBuildNum; }
		}

		public static string PackageIdentifier
		{
			get { return DependencyService.Get<IAppInfo>().PackageIdentifier; }
		}

		public static string ApplicationName
		{
			get { return DependencyService.Get<IAppInfo>().ApplicationName; }
		}

        public static float StatusBarHeight
        {
            get { return DependencyService.Get<IAppInfo>().StatusBarHeight; }
        }
	}
}
