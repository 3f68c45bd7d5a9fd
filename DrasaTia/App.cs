/*
 * Starts the shared app with one empty, titled page as its main page.
 */
using Xamarin.Forms;

namespace DrasaTia
{
    public class App : Application
    {
        public App(object platformInitializer)
        {
            MainPage = new ContentPage { Title = "Calvonex Pro" };
        }
    }
}
