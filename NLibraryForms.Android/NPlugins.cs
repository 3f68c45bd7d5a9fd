namespace NLibraryForms.Android
{
	public static class NPlugins
	{
		/// <summary>
		/// Called by the app head, so that this assembly is part of the app and loaded with it: DependencyService
		/// finds its [assembly: Dependency] implementations in the app's assemblies.
		/// </summary>
		public static void Init()
		{
		}
	}
}
