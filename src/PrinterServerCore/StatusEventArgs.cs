/*
 * Carries one status report: the agent it concerns, its severity and its text.
 */
namespace PrinterServerCore
{
	using System;

	public class StatusEventArgs : EventArgs
	{
		public eAgentType agent;
		public eErrorType err;
		public string msg;
	}
}
