namespace NetworkCore
{
	using System.Runtime.InteropServices;
	/// <summary>
	/// 实现 Bonjour 服务注册发布
	/// </summary>
	public class Bonjour
	{
		[DllImport("Bonjourhelper.dll")]
		static extern bool  RegisterService(string name, string type, string domain, uint port);

		public static void Register(string domain, string type, string name, uint port)
		{
			// Each string is copied to unmanaged ANSI memory for the call and freed after it, and
			// the returned result is ignored.
			RegisterService(name, type, domain, port);
		}
	}
}
