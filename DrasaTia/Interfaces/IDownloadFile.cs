/*
 * Declares one call that returns a download location as a string.
 */
namespace DrasaTia.Interfaces
{
    public interface IDownloadFile
    {
        string DownloadFileLocatoin();
    }
}
