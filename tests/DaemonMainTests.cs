namespace Tests
{
	using System;
	using System.Collections.Concurrent;
	using System.IO;
	using System.Linq;
	using System.Threading;
	using PrinterServerCore;
	using Xunit;

	public class DaemonMainTests
	{
		private string mSpool = Environment.GetEnvironmentVariable("PHPNT_SPOOL");
		private ConcurrentQueue<string> mSeen = new ConcurrentQueue<string>();

		private DaemonMain Start()
		{
			DaemonMain daemon = new DaemonMain();
			daemon.StatusEvent += (sender, e) => mSeen.Enqueue(e.err + ": " + e.msg);
			daemon.Start();
			return daemon;
		}

		[Fact]
		public void PrintedFileIsReported()
		{
			Directory.CreateDirectory(mSpool);
			DaemonMain daemon = Start();
			File.WriteAllText(mSpool + "/a.txt", "page");
			Assert.True(SpinWait.SpinUntil(() => mSeen.Contains("eGenenal: a.txt printed"), 5000));
			daemon.Stop();
		}

		[Fact]
		public void MissingSpoolIsFatal()
		{
			if (Directory.Exists(mSpool))
				Directory.Delete(mSpool, true);
			Start().Stop();
			Assert.StartsWith("eFatal: ", mSeen.Single());
		}
	}
}
