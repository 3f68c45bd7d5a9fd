/*
 * Shows a time picker at the given TimeSpan through IShowTimePicker; the Time property reads the
 * selected time back.
 */
using System;
using Xamarin.Forms;

namespace NLibraryForms
{
	public class NShowTimePicker
    {
		public static void ShowTimePicker(TimeSpan time,bool is24HourView = false)
		{
			DependencyService.Get<IShowTimePicker>().ShowTimePicker(time, is24HourView);
		}

		public static TimeSpan Time
		{
			get { return DependencyService.Get<IShowTimePicker>().Time; }
		}
    }
}
