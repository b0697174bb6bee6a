// Stands in for the engine's UnityEngine.RemoteSettings (values fetched from the remote-config service; there is no service here, so none has been fetched).
namespace UnityEngine
{
	public static class RemoteSettings
	{
		// With no fetched value for the key, the default is the answer, as in the engine.
		public static bool GetBool(string key, bool defaultValue) => defaultValue;
	}
}
