/*
 * Declares showing, retexting and hiding a loading dialog, and reading its text.
 */
using System;

namespace NLibraryForms
{
	public interface ILoading
	{
		void ShowLoading(string text, Action cancelAction);
		string DialogText { get; }
		void HideLoading();
		void ChangeText(string text);
	}
}
