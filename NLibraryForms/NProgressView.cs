/*
 * Drives a progress display kept by the registered IProgressView implementation. ShowProgress
 * takes a current value and a maximum as decimals, UpdateProgress and UpdateText change it, and
 * HideProgress removes it.
 */
using Xamarin.Forms;

namespace NLibraryForms
{
	public static class NProgressView
	{
		public static void ShowProgress(decimal progress, decimal max, string title="")
		{
			DependencyService.Get<IProgressView>().ShowProgress(progress, max, title);
		}

		public static void UpdateProgress(decimal value, bool isAnimated)
        {
            DependencyService.Get<IProgressView>().UpdateProgress(value, isAnimated);
        }

		public static void UpdateText(string text)
		{
			DependencyService.Get<IProgressView>().UpdateText(text);
		}

		public static void HideProgress()
		{
			DependencyService.Get<IProgressView>().HideProgress();
		}
	}
}
