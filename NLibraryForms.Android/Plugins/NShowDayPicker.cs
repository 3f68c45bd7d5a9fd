using System;
using System.Globalization;
using Android.App;
using Xamarin.Forms;

[assembly: Dependency(typeof(NLibraryForms.Android.Plugins.NShowDayPicker))]
namespace NLibraryForms.Android.Plugins
{
	public class NShowDayPicker : IShowDayPicker
	{
		public bool[] IsChecked { get; private set; }

		/// <summary>
		/// Lists the days of the week from Sunday, each checked as items says; the handlers get the dialog
		/// and the button pressed.
		/// </summary>
		public void ShowDayPicker(bool[] items, Action<object, int> positiveHandler, Action<object, int> negativeHandler)
		{
			IsChecked = (bool[])items.Clone();
			new AlertDialog.Builder(NProgressView.Activity)
				.SetMultiChoiceItems(CultureInfo.CurrentCulture.DateTimeFormat.DayNames, items, (sender, e) => IsChecked[e.Which] = e.IsChecked)
				.SetPositiveButton("OK", (sender, e) => positiveHandler?.Invoke(sender, e.Which))
				.SetNegativeButton("Cancel", (sender, e) => negativeHandler?.Invoke(sender, e.Which))
				.Show();
		}
	}
}
