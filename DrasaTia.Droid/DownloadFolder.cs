/*
 * Gives shared code, through the DependencyService, the Download folder path on Android external
 * storage, with a trailing slash so a file name can be appended directly.
 */
using Android.OS;
using DrasaTia;
using DrasaTia.Droid;
using DrasaTia.Interfaces;
using Xamarin.Forms;
[assembly: Dependency(typeof(DownloadFolder))]
namespace DrasaTia.Droid
{
    public class DownloadFolder : IDownloadFile
    {
        public DownloadFolder()
        {
        }

        public string DownloadFileLocatoin()
        {
            return Android.OS.Environment.ExternalStorageDirectory.Path+"/Download/";
        }
    }
}
