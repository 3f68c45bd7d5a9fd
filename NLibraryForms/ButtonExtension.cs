/*
 * Extension methods that attach or detach a long-press handler on a Button by passing the button
 * and handler to the registered IButtonExtension implementation.
 */
using System;
using Xamarin.Forms;

namespace NLibraryForms
{
	public static class ButtonExtension
	{
		public static void AddLongClickEvent(this Button button, EventHandler callback)
		{
			DependencyService.Get<IButtonExtension>().AddLongClickEvent(button, callback);
		}

		public static void RemoveLongClickEvent(this Button button, EventHandler callback)
		{
			DependencyService.Get<IButtonExtension>().RemoveLongCLickEvent(button, callback);
		}
	}
}
