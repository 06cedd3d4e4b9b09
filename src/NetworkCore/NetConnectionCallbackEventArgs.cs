/*
 * Event arguments that hand one socket to an event handler.
 */
namespace NetworkCore
{
	using System;
	using System.Net.Sockets;

	public class NetConnectionCallbackEventArgs : EventArgs
	{
		public Socket socket;
	}
}
