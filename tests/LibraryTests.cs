/*
 * Calls the NLibraryForms static facades the way the app's shared code does, once the shared
 * fixture has launched the app: dialogs, encryption, file storage, UDP broadcast, TCP and TLS
 * sockets, app and device facts, and long-click events. Dialog tests read Phone.Dialogs, whose
 * last entry is the dialog just opened, and drive that dialog through its buttons or list. Network
 * tests talk to loopback peers on ports the system picks. Echo reads until the client closes and
 * then returns everything it got, so awaiting it after a disconnect checks what crossed the wire.
 * The facades keep static state such as the open dialog, UDP client, TCP client and SSL stream, so
 * each test closes what it opens and restores any Phone values it changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Newtonsoft.Json;
using NLibraryForms;
using StandIn;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Tests
{
	/// <summary>The library's facades, called as the app's shared code calls them once the app is launched.</summary>
	[Collection("app")]
	public class LibraryTests
	{
		/// <summary>
		/// Takes the newest dialog and fails the test unless it is a T; Last throws if no dialog is
		/// open.
		/// </summary>
		static T Dialog<T>() where T : Dialog => Assert.IsAssignableFrom<T>(Phone.Dialogs.Last());
		/// <summary>
		/// GetButton takes the button type as its int value.
		/// </summary>
		static void Press(DialogButtonType button) => Dialog<AlertDialog>().GetButton((int)button).PerformClick();

		/// <summary>
		/// Decrypting with the wrong key may either throw or return other text; mapping a throw to
		/// null lets one NotEqual cover both outcomes.
		/// </summary>
		static string OrNull(Func<string> decrypt)
		{
			try { return decrypt(); }
			catch (Exception) { return null; }
		}

		[Fact]
		public void Toast_ShowsTheText()
		{
			NToast.ShowToast("Saved");
			Assert.Equal("toast: Saved", Phone.Shown.Last());
		}

		[Fact]
		public void Loading_ShowsChangesCancelsAndHides()
		{
			bool cancelled = false;
			NLoading.ShowLoading("Connecting", () => cancelled = true);
			NLoading.ChangeText("Still connecting");
			Assert.Equal("Still connecting", NLoading.DialogText);
			// The new text is kept by the facade and also pushed into the open dialog.
			Assert.Equal("Still connecting", Dialog<ProgressDialog>().Message);
			Dialog<ProgressDialog>().Cancel();
			// Cancelling calls the given callback and removes the dialog from Phone.Dialogs.
			Assert.True(cancelled);
			Assert.Empty(Phone.Dialogs);

			NLoading.ShowLoading();
			Dialog<ProgressDialog>().Cancel();
			// Without a callback, cancelling leaves the dialog listed; only HideLoading removes
			// it.
			Assert.Single(Phone.Dialogs);
			NLoading.HideLoading();
			Assert.Empty(Phone.Dialogs);
		}

		[Fact]
		public void Progress_ShowsUpdatesAndHides()
		{
			NProgressView.ShowProgress(2, 10, "Upload");
			NProgressView.UpdateProgress(7, true);
			NProgressView.UpdateText("7 of 10");
			var dialog = Dialog<ProgressDialog>();
			// Title and maximum come from ShowProgress, the progress from UpdateProgress and the
			// message from UpdateText.
			Assert.Equal(("Upload", 10, 7, "7 of 10"), (dialog.Title, dialog.Max, dialog.Progress, dialog.Message));
			NProgressView.HideProgress();
			// The dialog object stays reachable after hiding; only IsShowing changes.
			Assert.False(dialog.IsShowing);
		}

		[Fact]
		public void DayPicker_TicksDaysAndCallsTheButtonsHandler()
		{
			int? pressed = null;
			// Starts with the second and last days ticked, matched with CurrentCulture's DayNames,
			// which begin with Sunday.
			NShowDayPicker.ShowDayPicker(new[] { false, true, false, false, false, false, true }, (dialog, which) => pressed = which, (dialog, which) => pressed = which);
			// The dialog text before " | " lists each day as "[x] " or "[ ] " in order, so the
			// rendered ticks must match IsChecked.
			Assert.Equal(CultureInfo.CurrentCulture.DateTimeFormat.DayNames.Zip(NShowDayPicker.IsChecked, (day, on) => (on ? "[x] " : "[ ] ") + day),
				Dialog<AlertDialog>().ToString().Split(" | ")[0].Split(", "));
			Dialog<AlertDialog>().ListView.PerformItemClick(null, 0, 0);
			// Item 0 toggles the first day on and item 6 toggles the last off, so
			// false,true,false,false,false,false,true becomes
			// true,true,false,false,false,false,false.
			Dialog<AlertDialog>().ListView.PerformItemClick(null, 6, 6);
			Press(DialogButtonType.Positive);
			// The handler receives the pressed button's int value as which.
			Assert.Equal((int)DialogButtonType.Positive, pressed);
			Assert.Equal(new[] { true, true, false, false, false, false, false }, NShowDayPicker.IsChecked);

			// A null positive handler is accepted and the negative one still runs.
			NShowDayPicker.ShowDayPicker(new bool[7], null, (dialog, which) => pressed = which);
			Press(DialogButtonType.Negative);
			Assert.Equal((int)DialogButtonType.Negative, pressed);
		}

		[Fact]
		public void TimePicker_OkTakesTheChosenTimeAndCancelKeepsIt()
		{
			NShowTimePicker.ShowTimePicker(new TimeSpan(9, 30, 0), true);
			// The dialog opens on the time passed in.
			Assert.StartsWith("time 09:30", Dialog<TimePickerDialog>().ToString());
			Dialog<TimePickerDialog>().UpdateTime(18, 45);
			Press(DialogButtonType.Positive);
			// OK stores the time picked in the dialog.
			Assert.Equal(new TimeSpan(18, 45, 0), NShowTimePicker.Time);

			NShowTimePicker.ShowTimePicker(new TimeSpan(7, 5, 0));
			Dialog<TimePickerDialog>().UpdateTime(8, 0);
			Press(DialogButtonType.Negative);
			// Cancel leaves Time at the value passed in, not the 08:00 picked.
			Assert.Equal(new TimeSpan(7, 5, 0), NShowTimePicker.Time);
		}

		[Fact]
		public void Encryption_RoundTripsOnlyWithTheSharedKey()
		{
			// The non-ASCII ü checks that the text survives encoding in both directions.
			const string text = "Tür auf: 1234";
			string aes = NEncrypt.EncryptStringAES(text, "key");
			// Two encryptions of the same text with the same key differ, so the output is not
			// fixed by text and key alone.
			Assert.NotEqual(aes, NEncrypt.EncryptStringAES(text, "key"));
			Assert.Equal(text, NEncrypt.DecryptStringAES(aes, "key"));
			Assert.NotEqual(text, OrNull(() => NEncrypt.DecryptStringAES(aes, "other")));
			string twofish = NEncrypt.EncryptStringTwoFish(text, "key");
			Assert.Equal(text, NEncrypt.DecryptStringTwoFish(twofish, "key"));
			Assert.NotEqual(text, OrNull(() => NEncrypt.DecryptStringTwoFish(twofish, "other")));

			string plain = Path.Combine(LaunchedApp.Folder, "plain.bin"), sealedFile = plain + ".enc", opened = plain + ".dec";
			// 1000 bytes counting 0 to 255 and wrapping around.
			File.WriteAllBytes(plain, Enumerable.Range(0, 1000).Select(i => (byte)i).ToArray());
			NEncrypt.EncryptFileTwoFish(plain, sealedFile, "key");
			// Skips the sealed file's first 16 bytes and checks that the body after that prefix is
			// not the plain bytes in place.
			Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(sealedFile).Skip(16).Take(1000));
			NEncrypt.DecryptFileTwoFish(sealedFile, opened, "key");
			Assert.Equal(File.ReadAllBytes(plain), File.ReadAllBytes(opened));

			string random = NEncrypt.RandomString(40);
			Assert.Matches("^[A-Za-z0-9]{40}$", random);
			// Two random strings of the same length differ.
			Assert.NotEqual(random, NEncrypt.RandomString(40));
			// The FIPS 202 test vector for SHA3-256.
			Assert.Equal("3a985da74fe225b2045c172d6bd390bd855f086e3e9d525b46bfe24511431532", NEncrypt.GetSHA3Keys("abc"));
		}

		/// <summary>
		/// Serialised by the file-system test; Name shows whether a stored file is readable text.
		/// </summary>
		public class Settings
		{
			public string Name { get; set; }
			public int Volume { get; set; }
		}

		[Fact]
		public void FileSystem_KeepsTextAndObjectsPlainOrEncrypted()
		{
			string personal = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			NFileSystem.SaveData("hello", "data.txt");
			// SaveData writes the text unchanged into the personal folder.
			Assert.Equal("hello", File.ReadAllText(Path.Combine(personal, "data.txt")));
			Assert.Equal("hello", NFileSystem.LoadData("data.txt"));

			NFileSystem.SaveFile(new Settings { Name = "hall", Volume = 3 }, "settings.dat");
			// SaveFile stores the object so that its values cannot be read in the file.
			Assert.DoesNotContain("hall", File.ReadAllText(Path.Combine(personal, "settings.dat")));
			Assert.Equal("hall", NFileSystem.LoadFile<Settings>("settings.dat").Name);
			// The untyped LoadFile yields an object whose members are reached dynamically.
			Assert.Equal(3, (int)((dynamic)NFileSystem.LoadFile("settings.dat")).Volume);
			NFileSystem.SaveFileUnencrypted(new Settings { Name = "porch" }, "plain.json");
			Assert.Equal("porch", NFileSystem.LoadFileUnencrypted<Settings>("plain.json").Name);
			// The unencrypted form is readable text, so LoadData returns the JSON itself.
			Assert.Contains("porch", NFileSystem.LoadData("plain.json"));
			var loop = new List<object>();
			// A list containing itself makes serialisation throw a JsonException.
			loop.Add(loop);
			Assert.ThrowsAny<JsonException>(() => NFileSystem.SaveFile(loop, "settings.dat"));
			Assert.ThrowsAny<JsonException>(() => NFileSystem.SaveFileUnencrypted(loop, "plain.json"));
			// The failed saves left the earlier files intact.
			Assert.Equal("hall", NFileSystem.LoadFile<Settings>("settings.dat").Name);
			Assert.Equal("porch", NFileSystem.LoadFileUnencrypted<Settings>("plain.json").Name);

			// A missing file, a plain file read as encrypted, and text that is not JSON all load
			// as null rather than throwing.
			Assert.Null(NFileSystem.LoadFile("missing.dat"));
			Assert.Null(NFileSystem.LoadFile<Settings>("plain.json"));
			Assert.Null(NFileSystem.LoadFileUnencrypted<Settings>("data.txt"));

			NFileSystem.Debug_WriteDataToDownloadFolder("log", "debug.txt");
			// The debug helpers use the Download folder under Phone.ExternalStorage, which the
			// fixture set.
			Assert.Equal("log", File.ReadAllText(Path.Combine(Phone.ExternalStorage, "Download", "debug.txt")));
			Assert.Equal("log", NFileSystem.Debug_LoadDataFromDownloadFolder("debug.txt"));
		}

		[Fact]
		public void Broadcast_SendsAndReceivesOverUdp()
		{
			// Port 0 lets the system pick a free loopback port; the 5 s receive timeout makes a
			// lost datagram fail the test instead of hanging it.
			using var peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
			int peerPort = ((IPEndPoint)peer.Client.LocalEndPoint).Port;
			peer.Client.ReceiveTimeout = 5000;
			NBroadcast.InitClient(true, 5000);
			Assert.True(NBroadcast.IsUdpClientValid);
			// Nothing has arrived yet.
			Assert.False(NBroadcast.IsAvailable());

			NBroadcast.Send(Encoding.ASCII.GetBytes("who?"), 4, "127.0.0.1", peerPort);
			IPEndPoint from = null;
			// Receive fills from with the facade's sending endpoint, and the reply goes back
			// there.
			Assert.Equal("who?", Encoding.ASCII.GetString(peer.Receive(ref from)));
			peer.Send(Encoding.ASCII.GetBytes("me"), 2, from);
			string address = null;
			int port = 0;
			Assert.Equal("me", Encoding.ASCII.GetString(NBroadcast.Receive(ref address, ref port)));
			// Receive reports the sender's address and port through its ref arguments.
			Assert.Equal(("127.0.0.1", peerPort), (address, port));

			NBroadcast.EndSend(NBroadcast.BeginSend(Encoding.ASCII.GetBytes("again"), 5, "127.0.0.1", peerPort, null));
			Assert.Equal("again", Encoding.ASCII.GetString(peer.Receive(ref from)));
			peer.Send(Encoding.ASCII.GetBytes("here"), 4, from);
			// Waits up to 5 s for the reply so the receive has data waiting.
			SpinWait.SpinUntil(NBroadcast.IsAvailable, 5000);
			Assert.Equal(("here", "127.0.0.1", peerPort), (Encoding.ASCII.GetString(NBroadcast.EndReceive(NBroadcast.BeginReceive(null), ref address, ref port)), address, port));
			NBroadcast.Close();
			Assert.False(NBroadcast.IsUdpClientValid);

			Assert.Equal("192.168.1.255", NBroadcast.GetBroadcastAddress("192.168.1.23", "255.255.255.0"));
			var first = NetworkInterface.GetAllNetworkInterfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses)
				.First(a => a.Address.ToString() == NBroadcast.LocalIPList[0]);
			// SubnetMask is the mask of the interface address that matches the first entry of
			// LocalIPList.
			Assert.Equal(first.IPv4Mask.ToString(), NBroadcast.SubnetMask);
			Assert.Contains("127.0.0.1", NBroadcast.LocalIPList);
			// The SSID is set with its quotes and comes back unchanged.
			Phone.Ssid = "\"home\"";
			Phone.NetworkOperator = "Telco";
			Assert.Equal(("\"home\"", "Telco"), (NBroadcast.SSID, NBroadcast.NetworkOperator));
		}

		/// <summary>A loopback peer that echoes what it reads, over TLS when given a certificate.</summary>
		static async Task<string> Echo(TcpListener listener, X509Certificate2 certificate = null)
		{
			using TcpClient client = await listener.AcceptTcpClientAsync();
			Stream stream = client.GetStream();
			// With a certificate, the stream is wrapped and the TLS handshake finishes before any
			// data is read.
			if (certificate != null)
			{
				var tls = new SslStream(stream);
				await tls.AuthenticateAsServerAsync(certificate);
				stream = tls;
			}
			var buffer = new byte[64];
			var all = new StringBuilder();
			// Reads until ReadAsync returns 0, which happens once the client closes its side,
			// echoing each chunk of up to 64 bytes as it arrives.
			for (int n; (n = await stream.ReadAsync(buffer)) > 0;)
			{
				all.Append(Encoding.ASCII.GetString(buffer, 0, n));
				await stream.WriteAsync(buffer.AsMemory(0, n));
			}
			return all.ToString();
		}

		static TcpListener Listen()
		{
			// Port 0 lets the system pick a free port, which callers read back from LocalEndpoint.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			return listener;
		}

		static string ReadExactly(Func<byte[], int, int, int> read, int count)
		{
			var buffer = new byte[count];
			// A read may return fewer bytes than asked, so the loop advances the offset, for
			// example 3 and then 1 for a count of 4.
			for (int got = 0; got < count;) got += read(buffer, got, count - got);
			return Encoding.ASCII.GetString(buffer);
		}

		[Fact]
		public async Task Socket_ExchangesBytesOverTcp()
		{
			var listener = Listen();
			// Echo starts before the connect so the accept is already waiting.
			var peer = Echo(listener);
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Assert.False(NSocket.IsTcpClientValid);
			NSocket.Connect("127.0.0.1", port);
			Assert.True(NSocket.IsTcpClientValid && NSocket.IsSocketConnected && NSocket.SocketStillValid());
			// The endpoint text ends with the bracketed address and the port.
			Assert.EndsWith("127.0.0.1]:" + port, NSocket.ClientRemoteEndPoint);

			NSocket.Write(Encoding.ASCII.GetBytes("ping"), 0, 4);
			// Each write is read back from the echo before the next write, so the three exchanges
			// cannot interleave.
			Assert.Equal("ping", ReadExactly(NSocket.Read, 4));
			NSocket.EndWrite(NSocket.BeginWrite(Encoding.ASCII.GetBytes("pong"), 0, 4, null));
			Assert.Equal("pong", ReadExactly((b, o, c) => NSocket.EndRead(NSocket.BeginRead(b, o, c, null)), 4));
			await NSocket.WriteAsync(Encoding.ASCII.GetBytes("zing"), 0, 4);
			Assert.Equal("zing", ReadExactly((b, o, c) => NSocket.ReadAsync(b, o, c).Result, 4));
			NSocket.Disconnect();
			// After Disconnect the peer's read loop ends and it returns all it received, in order.
			Assert.Equal("pingpongzing", await peer);
			Assert.False(NSocket.IsTcpClientValid || NSocket.IsSocketConnected || NSocket.IsAlive() || NSocket.SocketStillValid());
			Assert.Null(NSocket.ClientRemoteEndPoint);

			peer = Echo(listener);
			// ConnectAsync returns before the connection is made, so the test polls
			// IsSocketConnected for up to 5 s.
			NSocket.ConnectAsync("localhost", port);
			Assert.True(SpinWait.SpinUntil(() => NSocket.IsSocketConnected, 5000));
			NSocket.Write(Encoding.ASCII.GetBytes("ping"), 0, 4);
			Assert.Equal("ping", ReadExactly(NSocket.Read, 4));
			// Closing the stream and then the socket also ends the peer's read loop.
			NSocket.CloseStream();
			NSocket.CloseSocket();
			Assert.Equal("ping", await peer);
			Assert.False(NSocket.IsTcpClientValid);

			peer = Echo(listener);
			NSocket.Connect("127.0.0.1", port);
			NSocket.DisconnectAsync();
			Assert.True(SpinWait.SpinUntil(() => !NSocket.IsTcpClientValid, 5000));
			// Nothing was written, so the peer returns an empty string once the asynchronous
			// disconnect closes the connection.
			Assert.Equal("", await peer);
			listener.Stop();
		}

		[Fact]
		public async Task Socket_ExchangesBytesOverTls()
		{
			using var key = RSA.Create(2048);
			// A self-signed localhost certificate with a matching subject alternative name, valid
			// from a day ago to a day ahead.
			var request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
			var names = new SubjectAlternativeNameBuilder();
			names.AddDnsName("localhost");
			request.CertificateExtensions.Add(names.Build());
			using var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
			// Exported to PFX and loaded back for the server side of the handshake.
			using var server = X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pfx), null);
			using var trusted = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
			trusted.Open(OpenFlags.ReadWrite);
			// Trusting it in the current user's root store lets the client accept the server; the
			// finally block removes it again.
			trusted.Add(certificate);
			try
			{
				var listener = Listen();
				var peer = Echo(listener, server);
				// TLS runs over an existing TCP connection, so Connect comes first and no SSL
				// stream exists yet.
				NSocket.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
				Assert.False(NSocket.IsSslStreamValid);
				NSocket.ConnectToSSL("localhost", 5000, 5000);
				Assert.True(NSocket.IsSslStreamValid);

				NSocket.WriteSSL(Encoding.ASCII.GetBytes("ping"), 0, 4);
				Assert.Equal("ping", ReadExactly(NSocket.ReadSSL, 4));
				// BeginWriteSSL completes through its callback; the TaskCompletionSource lets the
				// test await that.
				var written = new TaskCompletionSource();
				NSocket.BeginWriteSSL(Encoding.ASCII.GetBytes("pong"), 0, 4, ar => { NSocket.EndWriteSSL(ar); written.SetResult(); });
				await written.Task;
				Assert.Equal("pong", ReadExactly((b, o, c) => NSocket.EndReadSSL(NSocket.BeginReadSSL(b, o, c, null)), 4));
				await NSocket.WriteSSLAsync(Encoding.ASCII.GetBytes("zing"), 0, 4);
				Assert.Equal("zing", ReadExactly((b, o, c) => NSocket.ReadSSLAsync(b, o, c).Result, 4));
				// Ending TLS clears the SSL stream, after which the peer's loop returns all three
				// words.
				NSocket.DisconnectFromSSL();
				Assert.False(NSocket.IsSslStreamValid);
				Assert.Equal("pingpongzing", await peer);
				NSocket.Disconnect();

				peer = Echo(listener, server);
				NSocket.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
				// The certificate names localhost, so a handshake expecting example.invalid throws
				// and no SSL stream is kept.
				Assert.ThrowsAny<Exception>(() => NSocket.ConnectToSSL("example.invalid", 5000, 5000));
				Assert.False(NSocket.IsSslStreamValid);
				NSocket.Disconnect();
				listener.Stop();
			}
			finally
			{
				trusted.Remove(certificate);
			}
		}

		[Fact]
		public void AppInfo_ComesFromTheManifestAndTheSystem()
		{
			Assert.Equal(("1.0", 1, "com.drasatia.droid", "Calvonex Pro"), (NAppInfo.VersionName, NAppInfo.VersionBuildNum, NAppInfo.PackageIdentifier, NAppInfo.ApplicationName));
			Assert.Equal(24f, NAppInfo.StatusBarHeight);
		}

		[Fact]
		public void Device_TellsApiLevelDisplayAndType()
		{
			// The launch values: API 30, which BelowApi26_NoChannelIsMadeAndPushIsStillSetUp
			// restores, and a 1080 by 1920 display.
			Assert.Equal((30, 1080, 1920, EDeviceType.Phone), (NDevice.Version, NDevice.DeviceWidth, NDevice.DeviceHeight, NDevice.DeviceType));
			Phone.WidthPixels = 1600;
			Phone.HeightPixels = 2560;
			Phone.Density = 2;
			// A 1600 by 2560 display at density 2 counts as a tablet.
			Assert.Equal(EDeviceType.Tablet, NDevice.DeviceType);
			// Restores the launch display for the other tests.
			Phone.WidthPixels = 1080;
			Phone.HeightPixels = 1920;
			Phone.Density = 2.625f;
		}

		[Fact]
		public void LongClick_CallsTheCallbackUntilRemoved()
		{
			var button = new Button { Text = "Door" };
			// The renderer's native view is the one that receives the long click.
			var view = Platform.CreateRendererWithContext(button, LaunchedApp.Main).View;
			object clicked = null;
			EventHandler callback = (sender, e) => clicked = sender;
			button.AddLongClickEvent(callback);
			Assert.True(view.PerformLongClick());
			// The sender passed to the callback is the Forms button, not the native view.
			Assert.Same(button, clicked);

			clicked = null;
			button.RemoveLongClickEvent(callback);
			// Once removed, the callback is no longer called.
			view.PerformLongClick();
			Assert.Null(clicked);
		}
	}
}
