/*
 * Shows a short Android toast with the given text, using the application context.
 */
using Android.Widget;
using Xamarin.Forms;
using Application = Android.App.Application;

[assembly: Dependency(typeof(NLibraryForms.Android.Plugins.NToast))]
namespace NLibraryForms.Android.Plugins
{
	public class NToast : IToast
	{
		public void ShowToast(string text)
		{
			Toast.MakeText(Application.Context, text, ToastLength.Short).Show();
		}
	}
}
