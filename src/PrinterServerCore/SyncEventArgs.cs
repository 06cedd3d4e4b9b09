/*
 * Carries transfer progress for one job: its id, name and percent sent.
 */
namespace PrinterServerCore
{
	using System;

	public class SyncEventArgs : EventArgs
	{
		public uint jobId;
		public string file;
		public int percent;
	}
}
