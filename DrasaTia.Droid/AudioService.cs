/*
 * Android implementation of the shared IAudio interface, registered with the Xamarin.Forms
 * DependencyService so shared code can play a sound. It keeps one MediaPlayer field, and each play
 * call replaces it.
 */
using System;
using Android.Media;
using Android.OS;
using Android.App;
using Android.Content;
using DrasaTia;
using DrasaTia.Droid;
using DrasaTia.Interfaces;
using Xamarin.Forms;
[assembly: Dependency(typeof(AudioService))]
namespace DrasaTia.Droid
{
    public class AudioService : IAudio
    {
         MediaPlayer _mediaPlayer;
        public AudioService()
        {

        }

        public bool PlayMp3File(string fileName)
        {
            // Exceptions from creating or starting the player are caught here, so the method
            // returns true either way.
            try
            {
                // A new player is created on each call and replaces the stored one, which is released.
                _mediaPlayer?.Release();
                // Plays the bundled beep raw resource through the application context.
                _mediaPlayer = MediaPlayer.Create(Android.App.Application.Context, Resource.Raw.beep);
                _mediaPlayer.Start();
            }
            catch (Exception)
            {
            }
           

            return true;
        }

        public bool PlayWavFile(string fileName)
        {
            return true;
        }  
    }
}
