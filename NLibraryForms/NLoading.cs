/*
 * Shows, relabels and hides a loading dialog through the registered ILoading implementation;
 * cancelAction is passed through unchanged, and DialogText reads the current text back.
 */
using System;
using Xamarin.Forms;

namespace NLibraryForms
{
	public static class NLoading
	{
		public static void ShowLoading(string text = "", Action cancelAction = null)
		{
			DependencyService.Get<ILoading>().ShowLoading(text, cancelAction);
		}

		public static string DialogText
		{
			get { return DependencyService.Get<ILoading>().DialogText; }
		}

		public static void HideLoading()
		{
			DependencyService.Get<ILoading>().HideLoading();
		}

		public static void ChangeText(string text)
		{
			DependencyService.Get<ILoading>().ChangeText(text);
		}
	}
}
