/*
 * Bridges a native print server to DaemonMain. Start allocates a GCHandle to this instance and
 * passes it, along with a static callback, to the native library, which then calls back with
 * document status messages. Ready documents are pushed to the daemon as print jobs, and any
 * message text is reported as a fatal or general error. Stop closes the native server and frees
 * the handle, so it must only follow Start.
 */
namespace PrinterServerCore
{
	using System;
	using System.Runtime.InteropServices;

	internal class AgentPrintCore
	{
		[DllImport("phpntcore.dll")]
		private static extern IntPtr CreatePrintServer(DocStatusDelegate callback, IntPtr param);

		[DllImport("phpntcore.dll")]
		private static extern void ClosePrintServer(IntPtr hPrint);

		private IntPtr mPrint = IntPtr.Zero;
		private GCHandle mHandle;
		
		public DaemonMain mDaemon;
		/// <summary>
		/// Kept in a field so the delegate handed to native code stays reachable while the server
		/// runs.
		/// </summary>
		private DocStatusDelegate mCallback = new DocStatusDelegate(AgentPrintCore.DocStatusCallback);

		public AgentPrintCore(DaemonMain dm)
		{
			mDaemon = dm;
		}

		public void Start()
		{
			mHandle = GCHandle.Alloc(this);
			mPrint = AgentPrintCore.CreatePrintServer(mCallback, GCHandle.ToIntPtr(mHandle));
		}

		public void Stop()
		{
			if (mPrint != IntPtr.Zero)
			{
				AgentPrintCore.ClosePrintServer(mPrint);
			}
			mHandle.Free();
		}

		protected enum eMsgType
		{
			eGenenal,
			eDocReady,
			eFatal,
		}
		
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		protected delegate void DocStatusDelegate(ref DocStatusMsg msg, IntPtr param);

		protected struct DocStatusMsg
		{
			public eMsgType	msgType;

		    [MarshalAs(UnmanagedType.LPWStr)]
			public string	msgText;

			public uint		jobId;

			[MarshalAs(UnmanagedType.LPWStr)]
			public string	path;

			[MarshalAs(UnmanagedType.LPWStr)]
			public string	docName;

			public ulong	fileSize;
		}


		/// <summary>
		/// DocStatus 回调函数
		/// </summary>
		protected static void DocStatusCallback(ref DocStatusMsg msg,  IntPtr param)
		{
			// Recovers the instance from the handle pointer given to CreatePrintServer.
			GCHandle   gch = GCHandle.FromIntPtr(param);
			AgentPrintCore pCore = (AgentPrintCore) gch.Target;

			eErrorType err = eErrorType.eGenenal;
			switch (msg.msgType)
			{
				case eMsgType.eDocReady:
					pCore.mDaemon.PushPrintJob(msg.jobId, msg.path, msg.docName, msg.fileSize);
					break;
				case eMsgType.eFatal:
					err = eErrorType.eFatal;
					break;
			}

			if (msg.msgText != null)
			{
				pCore.mDaemon.ReportError(eAgentType.ePrinterServer, err, msg.msgText);
			}
		}
	}
}
