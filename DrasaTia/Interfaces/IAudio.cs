/*
 * Declares playing an MP3 or WAV file by name, each returning a bool.
 */
namespace DrasaTia.Interfaces
{
    public interface IAudio
    {
        bool PlayMp3File(string fileName);
        bool PlayWavFile(string fileName);
    }
}
