namespace PrinterServerCore
{
	using System.Collections.Concurrent;

	public class DaemonMain
	{
		public event StatusEventHandler StatusEvent;
		public event SyncEventHandler SyncEvent;

		private AgentPrintCore mPrintCore;
		private ConcurrentQueue<(uint jobId, string path, string docName, ulong fileSize)> mQueue = new ConcurrentQueue<(uint, string, string, ulong)>();

		public void Start()
		{
			mPrintCore = new AgentPrintCore(this);
			mPrintCore.Start();
		}

		public void Stop()
		{
			mPrintCore.Stop();
		}

		public void PushPrintJob(uint jobId, string path, string docName, ulong fileSize)
		{
			mQueue.Enqueue((jobId, path, docName, fileSize));
		}

		public void ReportError(eAgentType agent, eErrorType err, string msg)
		{
			StatusEvent?.Invoke(this, new StatusEventArgs { agent = agent, err = err, msg = msg });
		}
	}
}
