using System;
using Android.App;
using Xamarin.Forms;

[assembly: Dependency(typeof(NLibraryForms.Android.Plugins.NLoading))]
namespace NLibraryForms.Android.Plugins
{
	public class NLoading : ILoading
	{
		ProgressDialog dialog;

		public string DialogText { get; private set; }

		/// <summary>
		/// The dialog can be cancelled by the user only when there is a cancelAction to run.
		/// </summary>
		public void ShowLoading(string text, Action cancelAction)
		{
			HideLoading();
			dialog = new ProgressDialog(NProgressView.Activity);
			ChangeText(text);
			dialog.SetCancelable(cancelAction != null);
			dialog.CancelEvent += (sender, e) => cancelAction?.Invoke();
			dialog.Show();
		}

		public void HideLoading()
		{
			dialog?.Dismiss();
			dialog = null;
		}

		public void ChangeText(string text)
		{
			DialogText = text;
			dialog?.SetMessage(text);
		}
	}
}
