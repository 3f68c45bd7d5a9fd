/*
 * Names the two device classes. Phone is 0, so an unset value reads as Phone.
 */
namespace NLibraryForms
{
	public enum EDeviceType
	{
		Phone,
		Tablet
	}
}
