/*
 * Declares adding and removing a long-press callback on a Forms button.
 */
using System;
using Xamarin.Forms;

namespace NLibraryForms
{
	public interface IButtonExtension
	{
		void AddLongClickEvent(Button button, EventHandler callback);
		void RemoveLongCLickEvent(Button button, EventHandler callback);
	}
}
