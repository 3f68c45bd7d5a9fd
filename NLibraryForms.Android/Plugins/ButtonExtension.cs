/*
 * Turns Android long clicks on a Forms button into calls of a plain EventHandler, with the button
 * as sender and empty args. Each wrapper delegate is stored under its (button, callback) pair, so
 * removal can unhook the exact delegate that was added.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

[assembly: Dependency(typeof(NLibraryForms.Android.Plugins.ButtonExtension))]
namespace NLibraryForms.Android.Plugins
{
	public class ButtonExtension : IButtonExtension
	{
		readonly Dictionary<(Button, EventHandler), EventHandler<AView.LongClickEventArgs>> handlers = new Dictionary<(Button, EventHandler), EventHandler<AView.LongClickEventArgs>>();

		/// <summary>
		/// Listens on the Android view of the button's renderer, so the button must have been rendered.
		/// </summary>
		public void AddLongClickEvent(Button button, EventHandler callback)
		{
			EventHandler<AView.LongClickEventArgs> handler = (sender, e) => callback(button, EventArgs.Empty);
			handlers[(button, callback)] = handler;
			Platform.GetRenderer(button).View.LongClick += handler;
		}

		public void RemoveLongCLickEvent(Button button, EventHandler callback)
		{
			// An unknown pair is removed from nothing and leaves the renderer untouched.
			if (handlers.Remove((button, callback), out var handler))
				Platform.GetRenderer(button).View.LongClick -= handler;
		}
	}
}
