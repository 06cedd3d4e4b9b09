/*
 * Event arguments that hand one socket to an event handler.
 */
namespace NetworkCore
{
	using System;
	using System.Net.Sockets;

	public class SocketCallbackEventArgs : EventArgs
	{
		public Socket socket;
	}
}
