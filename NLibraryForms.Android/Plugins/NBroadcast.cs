/*
 * Wraps one UdpClient for broadcast datagrams, plus lookups of local IPv4 addresses, the subnet
 * mask, the Wi-Fi SSID and the carrier name. InitClient must come first: it closes any earlier
 * client and makes the new one that Send, Receive and their Begin/End pairs all use. Close drops
 * the client, after which IsUdpClientValid and IsAvailable both read false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Android.Content;
using Android.Net.Wifi;
using Android.Telephony;
using Xamarin.Forms;
using Application = Android.App.Application;

[assembly: Dependency(typeof(NLibraryForms.Android.Plugins.NBroadcast))]
namespace NLibraryForms.Android.Plugins
{
	public class NBroadcast : IBroadcast
	{
		UdpClient client;

		/// <summary>The IPv4 addresses of the interfaces that are up, those other than loopback first.</summary>
		static IEnumerable<UnicastIPAddressInformation> Addresses => NetworkInterface.GetAllNetworkInterfaces()
			.Where(n => n.OperationalStatus == OperationalStatus.Up || n.NetworkInterfaceType == NetworkInterfaceType.Loopback)
			.OrderBy(n => n.NetworkInterfaceType == NetworkInterfaceType.Loopback)
			.SelectMany(n => n.GetIPProperties().UnicastAddresses)
			.Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork);

		/// <summary>
		/// Takes the mask of the first address, so a non-loopback interface wins when one is up.
		/// With no IPv4 address at all it gives null.
		/// </summary>
		public string SubnetMask => Addresses.FirstOrDefault()?.IPv4Mask.ToString();

		public List<string> LocalIPList => Addresses.Select(a => a.Address.ToString()).ToList();

		public void InitClient(bool enable, int autoDiscoveryTimeout)
		{
			Close();
			client = new UdpClient();
			client.EnableBroadcast = enable;
			// In milliseconds, this bounds how long Receive blocks for a datagram, and 0 waits
			// without limit.
			client.Client.ReceiveTimeout = autoDiscoveryTimeout;
		}

		public string GetBroadcastAddress(string address, string subnetMask)
		{
			byte[] ip = IPAddress.Parse(address).GetAddressBytes(), mask = IPAddress.Parse(subnetMask).GetAddressBytes();
			return new IPAddress(ip.Select((b, i) => (byte)(b | ~mask[i])).ToArray()).ToString();
		}

		public void Send(byte[] buffer, int length, string broadcastAddress, int port)
		{
			client.Send(buffer, length, broadcastAddress, port);
		}

		public IAsyncResult BeginSend(byte[] buffer, int length, string broadcastAddress, int port, AsyncCallback callback)
		{
			return client.BeginSend(buffer, length, broadcastAddress, port, callback, null);
		}

		public void EndSend(IAsyncResult ar)
		{
			client.EndSend(ar);
		}

		public bool IsUdpClientValid => client != null;

		public bool IsAvailable()
		{
			return client != null && client.Available > 0;
		}

		public void Close()
		{
			client?.Close();
			client = null;
		}

		public byte[] Receive(ref string receiveAddress, ref int receivePort)
		{
			IPEndPoint sender = null;
			// Blocks until a datagram arrives, or throws once the InitClient timeout passes.
			byte[] data = client.Receive(ref sender);
			receiveAddress = sender.Address.ToString();
			receivePort = sender.Port;
			return data;
		}

		public IAsyncResult BeginReceive(AsyncCallback callback)
		{
			return client.BeginReceive(callback, null);
		}

		public byte[] EndReceive(IAsyncResult ar, ref string receiveAddress, ref int receivePort)
		{
			IPEndPoint sender = null;
			byte[] data = client.EndReceive(ar, ref sender);
			receiveAddress = sender.Address.ToString();
			receivePort = sender.Port;
			return data;
		}

		public string SSID => ((WifiManager)Application.Context.GetSystemService(Context.WifiService)).ConnectionInfo.SSID;

		public string NetworkOperator => ((TelephonyManager)Application.Context.GetSystemService(Context.TelephonyService)).NetworkOperatorName;
	}
}
