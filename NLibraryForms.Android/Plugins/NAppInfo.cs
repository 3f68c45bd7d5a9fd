/*
 * Answers app and screen facts from the Android application context, and fetches the package info
 * anew on every version read.
 */
using Android.Content;
using Android.Content.PM;
using Xamarin.Forms;
using Application = Android.App.Application;

[assembly: Dependency(typeof(NLibraryForms.Android.Plugins.NAppInfo))]
namespace NLibraryForms.Android.Plugins
{
	public class NAppInfo : IAppInfo
	{
		static Context Context => Application.Context;
		static PackageInfo PackageInfo => Context.PackageManager.GetPackageInfo(Context.PackageName, 0);

		public string VersionName => PackageInfo.VersionName;

		public int VersionBuildNum => PackageInfo.VersionCode;

		public string PackageIdentifier => Context.PackageName;

		public string ApplicationName => Context.ApplicationInfo.LoadLabel(Context.PackageManager);

		/// <summary>The status bar's height in dp, or 0 where the system has none.</summary>
		public float StatusBarHeight
		{
			get
			{
				int id = Context.Resources.GetIdentifier("status_bar_height", "dimen", "android");
				// Converts pixels to dp by dividing by density: 63 px at density 2.625 gives 24
				// dp. A missing resource, id 0, gives 0.
				return id > 0 ? Context.Resources.GetDimensionPixelSize(id) / Context.Resources.DisplayMetrics.Density : 0;
			}
		}
	}
}
