/*
 * Shows a non-cancellable horizontal progress dialog on the activity passed to Init, the same
 * activity the library's other dialogs use. Init must run before ShowProgress, and each show
 * replaces the previous dialog.
 */
using Android.App;
using Xamarin.Forms;

[assembly: Dependency(typeof(NLibraryForms.Android.Plugins.NProgressView))]
namespace NLibraryForms.Android.Plugins
{
	public class NProgressView : IProgressView
	{
		ProgressDialog dialog;

		/// <summary>The activity that the library's dialogs are shown on.</summary>
		internal static Activity Activity { get; private set; }

		public static void Init(Activity activity)
		{
			Activity = activity;
		}

		public void ShowProgress(decimal progress, decimal max, string title)
		{
			HideProgress();
			dialog = new ProgressDialog(Activity);
			dialog.SetProgressStyle(ProgressDialogStyle.Horizontal);
			dialog.SetTitle(title);
			dialog.SetCancelable(false);
			// The casts truncate, so progress 2.7 of max 10 shows as 2.
			dialog.Max = (int)max;
			dialog.Progress = (int)progress;
			dialog.Show();
		}

		public void UpdateProgress(decimal value, bool isAnimated)
		{
			if (dialog != null)
				dialog.Progress = (int)value;
		}

		public void UpdateText(string text)
		{
			dialog?.SetMessage(text);
		}

		public void HideProgress()
		{
			dialog?.Dismiss();
			dialog = null;
		}
	}
}
