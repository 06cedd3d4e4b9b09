namespace AppPrinterServer
{
	using PrinterServerCore;

	/// <summary>
	/// 状态事件的回调函数接口
	/// </summary>
	public delegate void DelegateStatusEvent(string msg, eErrorType err);
	/// <summary>
	/// 打印同步事件的回调函数接口
	/// </summary>
	public delegate void DelegateSyncEvent(uint jobId, string file, int percent);

}
