/*
 * Shows a short text message through the registered IToast implementation.
 */
using Xamarin.Forms;

namespace NLibraryForms
{
	public static class NToast
	{
		public static void ShowToast(string text)
		{
			DependencyService.Get<IToast>().ShowToast(text);
		}
	}
}
