/*
 * Declares a day-choice dialog whose checked days IsChecked reports back.
 */
using System;

namespace NLibraryForms
{
	public interface IShowDayPicker
	{
		void ShowDayPicker(bool[] items, Action<object, int> positiveHandler, Action<object, int> negativeHandler);
		bool[] IsChecked { get; }
	}
}
