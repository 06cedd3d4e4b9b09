/*
 * Streams queued print jobs, in order, to one connected TCP client at a time, and reports status
 * and progress through events. PushPrintJob adds a job to the queue and releases a semaphore. A
 * background accept thread waits on that semaphore, peeks at the head job, writes its header and
 * bytes, and dequeues it only after the whole file is sent. Stop cancels a token, which ends that
 * wait and lets the thread exit.
 */
namespace PrinterServerCore
{
	using System;
	using System.Collections.Concurrent;
	using System.IO;
	using System.Net;
	using System.Net.Sockets;
	using System.Threading;
	using NetworkCore;

	public class DaemonMain
	{
		public event StatusEventHandler StatusEvent;
		public event SyncEventHandler SyncEvent;
		public int Port;

		private AgentPrintCore mPrintCore;
		private TcpListener mListener;
		/// <summary>
		/// The head job stays queued until its send finishes, so a failed send does not lose it.
		/// </summary>
		private ConcurrentQueue<(uint jobId, string path, string docName, ulong fileSize)> mQueue = new();
		/// <summary>
		/// Counts the jobs that are ready for the sender; each Wait consumes one.
		/// </summary>
		private SemaphoreSlim mQueued = new(0);
		private CancellationTokenSource mStopping = new();

		public DaemonMain(int port)
		{
			Port = port;
		}

		public void Start()
		{
			mListener = new TcpListener(IPAddress.Any, Port);
			mListener.Start();
			// With port 0 the OS chooses a free port, so the bound port is read back for
			// advertising and for callers.
			Port = ((IPEndPoint)mListener.LocalEndpoint).Port;
			Bonjour.Register("local.", "_appprinter._tcp", Dns.GetHostName(), (uint)Port);
			ReportError(eAgentType.eSelf, eErrorType.eGenenal, "listening on port " + Port);
			new Thread(SyncToIPhone) { IsBackground = true }.Start();
			mPrintCore = new AgentPrintCore(this);
			mPrintCore.Start();
		}

		public void Stop()
		{
			// Cancels before closing the listener, so the exception from the blocked accept
			// matches the filter and is swallowed.
			mStopping.Cancel();
			mListener.Stop();
			mPrintCore.Stop();
		}

		public void PushPrintJob(uint jobId, string path, string docName, ulong fileSize)
		{
			mQueue.Enqueue((jobId, path, docName, fileSize));
			mQueued.Release();
		}

		public void ReportError(eAgentType agent, eErrorType err, string msg)
		{
			StatusEvent?.Invoke(this, new StatusEventArgs { agent = agent, err = err, msg = msg });
		}

		private void SyncToIPhone()
		{
			// Exceptions raised after Stop end the thread quietly; other exceptions are not caught
			// here.
			try
			{
				while (true)
				{
					using (TcpClient iPhone = mListener.AcceptTcpClient())
					{
						ReportError(eAgentType.eIPhone, eErrorType.eGenenal, "iPhone connected");
						try
						{
							while (true)
								Send(iPhone);
						}
						catch (IOException e)
						{
							// Wait consumed a count but the job was not dequeued, so restoring the
							// count lets the next client resend the same job.
							mQueued.Release();
							ReportError(eAgentType.eIPhone, eErrorType.eWarning, e.Message);
						}
					}
				}
			}
			catch (Exception) when (mStopping.IsCancellationRequested)
			{
			}
		}

		private void Send(TcpClient iPhone)
		{
			// After Stop this throws OperationCanceledException instead of waiting forever.
			mQueued.Wait(mStopping.Token);
			mQueue.TryPeek(out var job);
			BinaryWriter writer = new BinaryWriter(iPhone.GetStream());
			writer.Write(job.jobId);
			writer.Write(job.docName);
			// Wire format: uint32 id, length-prefixed string name, uint64 size, then the raw file
			// bytes.
			writer.Write(job.fileSize);
			using FileStream file = File.OpenRead(job.path);
			byte[] chunk = new byte[65536];
			for (int n; (n = file.Read(chunk, 0, chunk.Length)) > 0;)
			{
				writer.Write(chunk, 0, n);
				// Example: for a 5-byte file, a single read leaves Position at 5, so 5*100/5
				// reports 100 percent.
				SyncEvent?.Invoke(this, new SyncEventArgs { jobId = job.jobId, file = job.docName, percent = (int)((ulong)file.Position * 100 / job.fileSize) });
			}
			mQueue.TryDequeue(out job);
		}
	}
}
