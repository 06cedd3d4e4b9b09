/*
 * Integration tests that start a daemon on an OS-chosen port, collect its events, and check both
 * the bytes a client receives and the reported statuses.
 */
namespace Tests
{
	using System;
	using System.Collections.Concurrent;
	using System.IO;
	using System.Net.Sockets;
	using PrinterServerCore;
	using Xunit;

	public class DaemonMainTests
	{
		/// <summary>
		/// The spool directory path comes from the environment, so both tests share it.
		/// </summary>
		private string mSpool = Environment.GetEnvironmentVariable("PHPNT_SPOOL");
		private ConcurrentQueue<string> mSeen = new();

		private DaemonMain Start()
		{
			DaemonMain daemon = new DaemonMain(0);
			daemon.StatusEvent += (sender, e) => mSeen.Enqueue(e.err + ": " + e.msg);
			daemon.SyncEvent += (sender, e) => mSeen.Enqueue(e.jobId + " " + e.percent);
			daemon.Start();
			return daemon;
		}

		[Fact]
		public void PrintedFilesReachTheNextIPhoneInOrder()
		{
			Directory.CreateDirectory(mSpool);
			DaemonMain daemon = Start();
			// Opens and closes a connection first, so job 1 must survive a failed send and reach
			// the next client.
			new TcpClient("localhost", daemon.Port).Close();
			using TcpClient iPhone = new TcpClient("localhost", daemon.Port) { ReceiveTimeout = 5000 };
			BinaryReader reader = new BinaryReader(iPhone.GetStream());
			for (uint jobId = 1; jobId <= 2; jobId++)
			{
				string name = jobId + ".txt";
				// Writes the file beside the spool and then moves it in, so it appears there
				// already complete.
				File.WriteAllText(mSpool + ".tmp", name);
				File.Move(mSpool + ".tmp", mSpool + "/" + name);
				// Reads id, name, size 5 and the five content characters, matching the daemon's
				// wire format.
				Assert.Equal(jobId + " " + name + " 5 " + name, reader.ReadUInt32() + " " + reader.ReadString() + " " + reader.ReadUInt64() + " " + new string(reader.ReadChars(5)));
			}
			daemon.Stop();
			Assert.Contains("eGenenal: 1.txt printed", mSeen);
			Assert.Contains("1 100", mSeen);
		}

		[Fact]
		public void MissingSpoolIsFatal()
		{
			// Removing the spool directory should make startup report a fatal status.
			if (Directory.Exists(mSpool))
				Directory.Delete(mSpool, true);
			Start().Stop();
			Assert.Contains(mSeen, status => status.StartsWith("eFatal: "));
		}
	}
}
