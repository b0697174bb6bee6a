// Stands in for the engine's UnityEngine.Networking.UnityWebRequestAsyncOperation (what SendWebRequest returns; done when the request ends).
namespace UnityEngine.Networking
{
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
	}
}
