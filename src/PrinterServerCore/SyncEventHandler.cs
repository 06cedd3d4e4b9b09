namespace PrinterServerCore
{
	/// <summary>
	/// Summary description for SyncHandler.
	/// </summary>
	public delegate void SyncEventHandler(object sender, SyncEventArgs e);
}
