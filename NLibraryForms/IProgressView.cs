/*
 * Declares showing, updating, retexting and hiding a progress dialog with a maximum.
 */
namespace NLibraryForms
{
	public interface IProgressView
	{
		void ShowProgress(decimal progress, decimal max, string title);
		void UpdateProgress(decimal value, bool isAnimated);
		void UpdateText(string text);
		void HideProgress();
	}
}
