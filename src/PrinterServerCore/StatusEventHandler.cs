namespace PrinterServerCore
{
	/// <summary>
	/// Summary description for StatusEventHandler.
	/// </summary>
	public delegate void StatusEventHandler(object sender, StatusEventArgs e);
}
