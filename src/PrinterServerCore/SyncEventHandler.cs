namespace PrinterServerCore
{
	/// <summary>
	/// Summary description for SyncEventHandler.
	/// </summary>
	public delegate void SyncEventHandler(object sender, SyncEventArgs e);
}
