/*
 * Declares one TCP connection with an optional TLS layer: connecting, plain reads and writes,
 * their SSL twins, liveness checks and teardown. Each read and write comes as a blocking call, a
 * Begin/End pair and a Task form. The SSL forms need ConnectToSSL to have succeeded first.
 */
using System;
using System.Threading.Tasks;

namespace NLibraryForms
{
	public interface ISocket
	{
		void Connect(string hostNameOrAddress, int port);
		/// <summary>
		/// Returns void, so callers cannot await the connection itself.
		/// </summary>
		void ConnectAsync(string hostNameOrAddress, int port);
		void Disconnect();
		void DisconnectAsync();
		int Read(byte[] buffer, int offset, int count);
		IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback);
		int EndRead(IAsyncResult ar);
		Task<int> ReadAsync(byte[] buffer, int offset, int count);
		void Write(byte[] buffer, int offset, int count);
		IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback);
		void EndWrite(IAsyncResult ar);
		Task WriteAsync(byte[] buffer, int offset, int count);
		bool IsTcpClientValid { get; }
		bool IsSslStreamValid { get; }
		bool IsAlive();
		bool IsSocketConnected { get; }
		string ClientRemoteEndPoint { get; }
		bool SocketStillValid();
		void DisconnectFromSSL();
		void ConnectToSSL(string targetHost, int readTimeout, int writeTimeout);
		int ReadSSL(byte[] buffer, int offset, int count);
		IAsyncResult BeginReadSSL(byte[] buffer, int offset, int count, AsyncCallback beginReadCallback);
		int EndReadSSL(IAsyncResult ar);
		Task<int> ReadSSLAsync(byte[] buffer, int offset, int count);
		void WriteSSL(byte[] buffer, int offset, int count);
		/// <summary>
		/// Unlike BeginWrite, this returns nothing, so callers get the IAsyncResult only through
		/// the callback.
		/// </summary>
		void BeginWriteSSL(byte[] buffer, int offset, int count, AsyncCallback callback);
		void EndWriteSSL(IAsyncResult ar);
		Task WriteSSLAsync(byte[] buffer, int offset, int count);
		void CloseStream();
		void CloseSocket();
	}
}
