/*
 * Callback signature for socket events, given a sender and event arguments.
 */
namespace NetworkCore
{

	public delegate void SocketCallbackHandler(object sender, SocketCallbackEventArgs e);
}
