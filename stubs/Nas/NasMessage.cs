// Stand-in for the AppJJang (NAS) plugin's common part: the format of the messages the plugin sends its handler object.
namespace Nas.Common
{
	public static class NasMessage
	{
		public static string Join(params object[] parts) { return string.Join("|", parts); }

		public static string[] Split(string msg) { return msg.Split('|'); }
	}
}
