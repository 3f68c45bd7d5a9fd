/*
 * Declares a time dialog whose chosen time the Time property reports.
 */
using System;

namespace NLibraryForms
{
	public interface IShowTimePicker
	{
		void ShowTimePicker(TimeSpan time, bool is24HourView);
		TimeSpan Time { get; }
	}
}
