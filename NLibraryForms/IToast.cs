/*
 * Declares showing a short text message to the user.
 */
namespace NLibraryForms
{
	public interface IToast
	{
		void ShowToast(string text);
	}
}
