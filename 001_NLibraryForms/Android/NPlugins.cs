namespace NLibraryForms.Android
{
	public static class NPlugins
	{
		/// <summary>
		/// Called by the app head after Forms.Init: it loads this assembly, whose [assembly: Dependency]
		/// implementations DependencyService then finds.
		/// </summary>
		public static void Init()
		{
		}
	}
}
