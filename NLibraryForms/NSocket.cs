/*
 * Static facade over the registered ISocket implementation for a TCP connection with an optional
 * SSL layer. Every member resolves the service anew and forwards its arguments unchanged.
 * DependencyService hands out one global instance by default, so the connection, stream and their
 * state live in the implementation and are shared by all callers. Plain reads and writes come in
 * blocking, Begin/End and Task forms, and the SSL members mirror that set.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NLibraryForms
{
    public static class NSocket
    {
        public static void Connect(string hostNameOrAddress, int port)
        {
            DependencyService.Get<ISocket>().Connect(hostNameOrAddress, port);
        }

        /// <summary>
        /// Returns void, so any completion or failure of the implementation's call is not passed
        /// back here; connection state can only be checked afterwards through members such as
        /// IsSocketConnected or IsAlive.
        /// </summary>
        public static void ConnectAsync(string hostNameOrAddress, int port)
        {
            DependencyService.Get<ISocket>().ConnectAsync(hostNameOrAddress, port);
        }

        public static void Disconnect()
        {
            DependencyService.Get<ISocket>().Disconnect();
        }

        public static void DisconnectAsync()
        {
            // As with ConnectAsync, nothing is returned that a caller could await or inspect for
            // errors.
            DependencyService.Get<ISocket>().DisconnectAsync();
        }

        public static int Read(byte[] buffer, int offset, int count)
        {
            return DependencyService.Get<ISocket>().Read(buffer, offset, count);
        }

        public static IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback)
        {
            return DependencyService.Get<ISocket>().BeginRead(buffer, offset, count, callback);
        }

        /// <summary>
        /// Takes the IAsyncResult returned by BeginRead or handed to its callback, and returns that
        /// read's byte count.
        /// </summary>
        public static int EndRead(IAsyncResult ar)
        {
            return DependencyService.Get<ISocket>().EndRead(ar);
        }

        public static async Task<int> ReadAsync(byte[] buffer, int offset, int count)
        {
            // Awaiting here passes on the implementation's int result, and any exception from the
            // read is rethrown at this await.
            return await DependencyService.Get<ISocket>().ReadAsync(buffer, offset, count);
        }

        public static void Write(byte[] buffer, int offset, int count)
        {
            DependencyService.Get<ISocket>().Write(buffer, offset, count);
        }

        public static IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback)
        {
            return DependencyService.Get<ISocket>().BeginWrite(buffer, offset, count, callback);
        }

        public static void EndWrite(IAsyncResult ar)
        {
            DependencyService.Get<ISocket>().EndWrite(ar);
        }

        public static async Task WriteAsync(byte[] buffer, int offset, int count)
        {
            await DependencyService.Get<ISocket>().WriteAsync(buffer, offset, count);
        }

        /// <summary>
        /// The TCP client and the SSL stream each have their own validity flag, so plain and SSL
        /// paths can be checked separately.
        /// </summary>
        public static bool IsTcpClientValid
        {
            get { return DependencyService.Get<ISocket>().IsTcpClientValid; }
        }

        public static bool IsSslStreamValid
        {
            get { return DependencyService.Get<ISocket>().IsSslStreamValid; }
        }

        public static bool IsAlive()
        {
            return DependencyService.Get<ISocket>().IsAlive();
        }

        public static bool IsSocketConnected
        {
            get { return DependencyService.Get<ISocket>().IsSocketConnected; }
        }

        public static string ClientRemoteEndPoint
        {
            get { return DependencyService.Get<ISocket>().ClientRemoteEndPoint; }
        }

        public static bool SocketStillValid()
        {
            return DependencyService.Get<ISocket>().SocketStillValid();
        }

        public static void DisconnectFromSSL()
        {
            DependencyService.Get<ISocket>().DisconnectFromSSL();
        }

        /// <summary>
        /// Both timeouts default to -1, the value System.Threading.Timeout.Infinite uses for no
        /// time limit, which applies if the implementation sets them as stream timeouts.
        /// </summary>
        public static void ConnectToSSL(string targetHost, int readTimeout = -1, int writeTimeout = -1)
        {
            DependencyService.Get<ISocket>().ConnectToSSL(targetHost, readTimeout, writeTimeout);
        }

        public static int ReadSSL(byte[] buffer, int offset, int count)
        {
            return DependencyService.Get<ISocket>().ReadSSL(buffer, offset, count);
        }

        public static IAsyncResult BeginReadSSL(byte[] buffer, int offset, int count, AsyncCallback beginReadCallback)
        {
            // Pass the returned IAsyncResult to EndReadSSL to obtain the number of bytes read.
            return DependencyService.Get<ISocket>().BeginReadSSL(buffer, offset, count, beginReadCallback);
        }

        public static int EndReadSSL(IAsyncResult ar)
        {
            return DependencyService.Get<ISocket>().EndReadSSL(ar);
        }

        public static async Task<int> ReadSSLAsync(byte[] buffer, int offset, int count)
        {
            return await DependencyService.Get<ISocket>().ReadSSLAsync(buffer, offset, count);
        }

        public static void WriteSSL(byte[] buffer, int offset, int count)
        {
            DependencyService.Get<ISocket>().WriteSSL(buffer, offset, count);
        }

        /// <summary>
        /// Unlike BeginWrite this returns nothing, so the IAsyncResult for EndWriteSSL has to be
        /// taken from the argument the callback receives.
        /// </summary>
        public static void BeginWriteSSL(byte[] buffer, int offset, int count, AsyncCallback callback)
        {
            DependencyService.Get<ISocket>().BeginWriteSSL(buffer, offset, count, callback);
        }

        public static void EndWriteSSL(IAsyncResult ar)
        {
            DependencyService.Get<ISocket>().EndWriteSSL(ar);
        }

        public static async Task WriteSSLAsync(byte[] buffer, int offset, int count)
        {
            // Exceptions from the implementation's write task are rethrown at this await.
            await DependencyService.Get<ISocket>().WriteSSLAsync(buffer, offset, count);
        }

        public static void CloseStream()
        {
            DependencyService.Get<ISocket>().CloseStream();
        }

        public static void CloseSocket()
        {
            DependencyService.Get<ISocket>().CloseSocket();
        }
    }
}
