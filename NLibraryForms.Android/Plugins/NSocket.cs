/*
 * Holds one TCP client with its network stream, and optionally a TLS stream layered on that same
 * stream. Connect or ConnectAsync must come first. Plain reads and writes go straight to the
 * network stream, while the SSL variants need a successful ConnectToSSL. Disconnect tears down
 * TLS, then the stream, then the socket, and each step nulls its field, so the validity checks
 * read false afterwards.
 */
using System;
using System.Net.Security;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Dependency(typeof(NLibraryForms.Android.Plugins.NSocket))]
namespace NLibraryForms.Android.Plugins
{
	/// <summary>
	/// One TCP connection, and the TLS stream over it once ConnectToSSL has authenticated the server.
	/// </summary>
	public class NSocket : ISocket
	{
		TcpClient client;
		NetworkStream stream;
		SslStream sslStream;

		public void Connect(string hostNameOrAddress, int port)
		{
			client = new TcpClient();
			client.Connect(hostNameOrAddress, port);
			stream = client.GetStream();
		}

		/// <summary>The client is kept only once its stream is ready, so IsSocketConnected never shows a socket without a stream.</summary>
		public async void ConnectAsync(string hostNameOrAddress, int port)
		{
			var connecting = new TcpClient();
			// The method returns to its caller at this await, before any connection exists, so
			// callers must check IsTcpClientValid to know when it is ready.
			await connecting.ConnectAsync(hostNameOrAddress, port);
			stream = connecting.GetStream();
			client = connecting;
		}

		public void Disconnect()
		{
			// TLS goes first because it sits on the network stream. Closing it also closes that
			// stream, and the later CloseStream then finds it already closed.
			DisconnectFromSSL();
			CloseStream();
			CloseSocket();
		}

		public async void DisconnectAsync()
		{
			// Runs the teardown on a thread-pool thread, and this void method cannot be awaited.
			await Task.Run(Disconnect);
		}

		public int Read(byte[] buffer, int offset, int count)
		{
			return stream.Read(buffer, offset, count);
		}

		public IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback)
		{
			return stream.BeginRead(buffer, offset, count, callback, null);
		}

		public int EndRead(IAsyncResult ar)
		{
			return stream.EndRead(ar);
		}

		public Task<int> ReadAsync(byte[] buffer, int offset, int count)
		{
			return stream.ReadAsync(buffer, offset, count);
		}

		public void Write(byte[] buffer, int offset, int count)
		{
			stream.Write(buffer, offset, count);
		}

		public IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback)
		{
			return stream.BeginWrite(buffer, offset, count, callback, null);
		}

		public void EndWrite(IAsyncResult ar)
		{
			stream.EndWrite(ar);
		}

		public Task WriteAsync(byte[] buffer, int offset, int count)
		{
			return stream.WriteAsync(buffer, offset, count);
		}

		public bool IsTcpClientValid => client != null;

		public bool IsSslStreamValid => sslStream != null;

		/// <summary>False once the peer has closed: the socket reads as ready with no data waiting.</summary>
		public bool IsAlive()
		{
			Socket socket = client?.Client;
			try
			{
				// Poll with 0 microseconds returns at once. Readable with 0 bytes waiting means
				// the peer has closed, while readable with data waiting still counts as alive.
				return socket != null && !(socket.Poll(0, SelectMode.SelectRead) && socket.Available == 0);
			}
			catch (ObjectDisposedException)
			{
				return false;
			}
		}

		/// <summary>
		/// Connected reflects the last send or receive rather than the live link, so
		/// SocketStillValid also calls IsAlive.
		/// </summary>
		public bool IsSocketConnected => client?.Client != null && client.Connected;

		public string ClientRemoteEndPoint => IsSocketConnected ? client.Client.RemoteEndPoint.ToString() : null;

		public bool SocketStillValid()
		{
			return IsTcpClientValid && IsSocketConnected && IsAlive();
		}

		public void DisconnectFromSSL()
		{
			sslStream?.Close();
			sslStream = null;
		}

		/// <summary>Authenticates the server as targetHost over the connected socket.</summary>
		public void ConnectToSSL(string targetHost, int readTimeout, int writeTimeout)
		{
			// false means closing the TLS stream also closes the network stream under it. Both
			// timeouts are in milliseconds.
			var ssl = new SslStream(stream, false) { ReadTimeout = readTimeout, WriteTimeout = writeTimeout };
			// Checks the server certificate against targetHost and throws on failure. sslStream is
			// set only after success, so IsSslStreamValid never shows a half-made session.
			ssl.AuthenticateAsClient(targetHost);
			sslStream = ssl;
		}

		public int ReadSSL(byte[] buffer, int offset, int count)
		{
			return sslStream.Read(buffer, offset, count);
		}

		public IAsyncResult BeginReadSSL(byte[] buffer, int offset, int count, AsyncCallback beginReadCallback)
		{
			return sslStream.BeginRead(buffer, offset, count, beginReadCallback, null);
		}

		public int EndReadSSL(IAsyncResult ar)
		{
			return sslStream.EndRead(ar);
		}

		public Task<int> ReadSSLAsync(byte[] buffer, int offset, int count)
		{
			return sslStream.ReadAsync(buffer, offset, count);
		}

		public void WriteSSL(byte[] buffer, int offset, int count)
		{
			sslStream.Write(buffer, offset, count);
		}

		public void BeginWriteSSL(byte[] buffer, int offset, int count, AsyncCallback callback)
		{
			sslStream.BeginWrite(buffer, offset, count, callback, null);
		}

		public void EndWriteSSL(IAsyncResult ar)
		{
			sslStream.EndWrite(ar);
		}

		public Task WriteSSLAsync(byte[] buffer, int offset, int count)
		{
			return sslStream.WriteAsync(buffer, offset, count);
		}

		public void CloseStream()
		{
			stream?.Close();
			stream = null;
		}

		public void CloseSocket()
		{
			client?.Close();
			client = null;
		}
	}
}
