/*
 * Console host that starts the print daemon on port 9400, prints its status and transfer-progress
 * events, and stops it when Enter is pressed.
 */
namespace AppPrinterServer
{
	using System;
	using PrinterServerCore;

	public class Program
	{
		public static void Main()
		{
			DaemonMain daemon = new DaemonMain(9400);
			DelegateStatusEvent status = (msg, err) => Console.WriteLine(err + ": " + msg);
			DelegateSyncEvent sync = (jobId, file, percent) => Console.WriteLine(jobId + " " + file + " " + percent + "%");
			daemon.StatusEvent += (sender, e) => status(e.msg, e.err);
			daemon.SyncEvent += (sender, e) => sync(e.jobId, e.file, e.percent);
			daemon.Start();
			// Blocks the main thread; the daemon keeps working on its own threads until a line is
			// read.
			Console.ReadLine();
			daemon.Stop();
		}
	}
}
