/*
 * Opens a time dialog on the library's activity. Time holds the starting value until the user sets
 * a new hour and minute, with seconds set to zero.
 */
using System;
using Android.App;
using Xamarin.Forms;

[assembly: Dependency(typeof(NLibraryForms.Android.Plugins.NShowTimePicker))]
namespace NLibraryForms.Android.Plugins
{
	public class NShowTimePicker : IShowTimePicker
	{
		public TimeSpan Time { get; private set; }

		public void ShowTimePicker(TimeSpan time, bool is24HourView)
		{
			Time = time;
			new TimePickerDialog(NProgressView.Activity, (sender, e) => Time = new TimeSpan(e.HourOfDay, e.Minute, 0), time.Hours, time.Minutes, is24HourView).Show();
		}
	}
}
