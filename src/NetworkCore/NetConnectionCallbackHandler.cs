/*
 * Callback signature for network connection events, given a sender and event arguments.
 */
namespace NetworkCore
{
	public delegate void NetConnectionCallbackHandler(object sender, NetConnectionCallbackEventArgs e);
}
