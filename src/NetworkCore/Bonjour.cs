namespace NetworkCore
{
	using System;
	using System.Runtime.InteropServices;
	/// <summary>
	/// 实现 Bonjour 服务注册发布
	/// </summary>
	public class Bonjour
	{
		[DllImport("Bonjourhelper.dll")]
		static extern bool  RegisterService(IntPtr name, IntPtr type, IntPtr domain, uint port);

		public static void Register(string domain, string type, string name, uint port)
		{
			// Each string is copied to unmanaged ANSI memory before the call, and the returned
			// result is ignored.
			RegisterService(Marshal.StringToHGlobalAnsi(name), Marshal.StringToHGlobalAnsi(type), Marshal.StringToHGlobalAnsi(domain), port);
		}
	}
}
