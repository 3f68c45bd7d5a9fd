/*
 * Declares UDP broadcast sending and receiving around one client that InitClient creates and Close
 * drops, with Begin/End pairs for asynchronous calls, plus local network facts.
 */
using System;
using System.Collections.Generic;

namespace NLibraryForms
{
	public interface IBroadcast
	{
		string SubnetMask { get; }
		List<string> LocalIPList { get; }
		void InitClient(bool enable, int autoDiscoveryTimeout);
		string GetBroadcastAddress(string address, string subnetMask);
		void Send(byte[] buffer, int length, string broadcastAddress, int port);
		IAsyncResult BeginSend(byte[] buffer, int length, string broadcastAddress, int port, AsyncCallback callback);
		void EndSend(IAsyncResult ar);
		bool IsUdpClientValid { get; }
		bool IsAvailable();
		void Close();
		/// <summary>
		/// The ref parameters come back holding the sender's address and port.
		/// </summary>
		byte[] Receive(ref string receiveAddress, ref int receivePort);
		IAsyncResult BeginReceive(AsyncCallback callback);
		byte[] EndReceive(IAsyncResult ar, ref string receiveAddress, ref int receivePort);
		string SSID { get; }
		string NetworkOperator { get; }
	}
}
