// The library's example: launches the app on the stand-in device as the launcher does, then calls the
// NLibraryForms facades that need no peer and no press, as the app's shared code would.
using System;
using System.Linq;
using NLibraryForms;
using StandIn;

namespace NLibraryExample
{
	static class Program
	{
		static void Main()
		{
			Phone.Launch(typeof(DrasaTia.Droid.MainActivity).Assembly);

			NToast.ShowToast("Hello from NLibraryForms");
			// Shown.Last() is the most recently recorded line, so it is the toast only if nothing
			// was recorded after it.
			Console.WriteLine("Toast: " + Phone.Shown.Last());
			NLoading.ShowLoading("Loading devices");
			// The text is read back while the dialog is up, and the dialog is hidden right after
			// so nothing stays open.
			Console.WriteLine("Loading dialog text: " + NLoading.DialogText);
			NLoading.HideLoading();

			// One random key serves both ciphers. The cipher text changes on every run, but each
			// decryption should print "door open" again.
			string key = NEncrypt.RandomString(16);
			string cipher = NEncrypt.EncryptStringAES("door open", key);
			Console.WriteLine($"AES: {cipher} -> {NEncrypt.DecryptStringAES(cipher, key)}");
			cipher = NEncrypt.EncryptStringTwoFish("door open", key);
			Console.WriteLine($"TwoFish: {cipher} -> {NEncrypt.DecryptStringTwoFish(cipher, key)}");
			// The input is fixed, so the printed hex is the same on every run and can be compared
			// with known SHA3-256 values.
			Console.WriteLine("SHA3 of 'abc': " + NEncrypt.GetSHA3Keys("abc"));

			NFileSystem.SaveFile(new[] { "hall", "porch" }, "rooms.dat");
			Console.WriteLine("Saved and loaded: " + string.Join(", ", NFileSystem.LoadFile<string[]>("rooms.dat")));

			// Falls back to the loopback address when no IPv4 address is listed.
			string address = NBroadcast.LocalIPList.FirstOrDefault() ?? "127.0.0.1";
			Console.WriteLine($"Broadcast address of {address}/{NBroadcast.SubnetMask}: {NBroadcast.GetBroadcastAddress(address, NBroadcast.SubnetMask)}");

			Console.WriteLine($"App: {NAppInfo.ApplicationName} ({NAppInfo.PackageIdentifier}) {NAppInfo.VersionName} build {NAppInfo.VersionBuildNum}, status bar {NAppInfo.StatusBarHeight} dp");
			Console.WriteLine($"Device: API {NDevice.Version}, {NDevice.DeviceWidth}x{NDevice.DeviceHeight}, {NDevice.DeviceType}");
		}
	}
}
