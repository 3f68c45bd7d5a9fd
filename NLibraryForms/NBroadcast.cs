/*
 * Static facade over the registered IBroadcast service for UDP broadcast work: network facts such
 * as subnet mask, local addresses, SSID and operator, client setup, sending and receiving. Every
 * member resolves the service again and forwards its arguments unchanged. Any client state
 * therefore lives in the implementation, and the order InitClient, Send or Receive, then Close is
 * whatever that implementation requires. Begin calls pair with their End calls through the
 * IAsyncResult that Begin returns or that the callback receives.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace NLibraryForms
{
	public static class NBroadcast
	{
		public static string SubnetMask
		{
			get { return DependencyService.Get<IBroadcast>().SubnetMask; }
		}

		public static List<string> LocalIPList
		{
			get { return DependencyService.Get<IBroadcast>().LocalIPList; }
		}

		public static void InitClient(bool enable, int autoDiscoveryTimeout)
		{
			DependencyService.Get<IBroadcast>().InitClient(enable, autoDiscoveryTimeout);
		}

		public static string GetBroadcastAddress(string address, string subnetMask)
		{
			return DependencyService.Get<IBroadcast>().GetBroadcastAddress(address, subnetMask);
		}

		public static void Send(byte[] buffer, int length, string broadcastAddress, int port)
		{
			DependencyService.Get<IBroadcast>().Send(buffer, length, broadcastAddress, port);
		}

		/// <summary>
		/// Hand the returned IAsyncResult, or the one the callback receives, to EndSend to complete
		/// the send.
		/// </summary>
		public static IAsyncResult BeginSend(byte[] buffer, int length, string broadcastAddress, int port, AsyncCallback callback)
		{
			return DependencyService.Get<IBroadcast>().BeginSend(buffer, length, broadcastAddress, port, callback);
		}

		public static void EndSend(IAsyncResult ar)
		{
			DependencyService.Get<IBroadcast>().EndSend(ar);
		}

		public static bool IsUdpClientValid
		{
			get { return DependencyService.Get<IBroadcast>().IsUdpClientValid; }
		}

		public static bool IsAvailable()
		{
			return DependencyService.Get<IBroadcast>().IsAvailable();
		}

		public static void Close()
		{
			DependencyService.Get<IBroadcast>().Close();
		}

		/// <summary>
		/// The ref parameters let the implementation write back an address and a port alongside the
		/// returned bytes, so callers pass variables rather than values.
		/// </summary>
		public static byte[] Receive(ref string receiveAddress, ref int receivePort)
		{
			return DependencyService.Get<IBroadcast>().Receive(ref receiveAddress, ref receivePort);
		}

		public static IAsyncResult BeginReceive(AsyncCallback callback)
		{
			return DependencyService.Get<IBroadcast>().BeginReceive(callback);
		}

		/// <summary>
		/// Pass the IAsyncResult from BeginReceive; as with Receive, the address and port come back
		/// through the ref parameters.
		/// </summary>
		public static byte[] EndReceive(IAsyncResult ar, ref string receiveAddress, ref int receivePort)
		{
			return DependencyService.Get<IBroadcast>().EndReceive(ar, ref receiveAddress, ref receivePort);
		}

		public static string SSID
		{
			get { return DependencyService.Get<IBroadcast>().SSID; }
		}

		public static string NetworkOperator
		{
			get { return DependencyService.Get<IBroadcast>().NetworkOperator; }
		}
	}
}
