/*
 * Shows a day picker through IShowDayPicker with one flag per entry in items; the chosen flags are
 * read back from IsChecked.
 */
using System;
using Xamarin.Forms;

namespace NLibraryForms
{
	public class NShowDayPicker
    {
		public static void ShowDayPicker(bool[] items, Action<object, int> positiveHandler = null, Action<object, int> negativeHandler = null)
		{
			DependencyService.Get<IShowDayPicker>().ShowDayPicker(items, positiveHandler, negativeHandler);
		}

		public static bool[] IsChecked
		{
			get { return DependencyService.Get<IShowDayPicker>().IsChecked; }
		}
    }
}
