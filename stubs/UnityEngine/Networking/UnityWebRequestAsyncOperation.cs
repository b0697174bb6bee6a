// Stands in for the engine's UnityEngine.Networking.UnityWebRequestAsyncOperation (what SendWebRequest returns; done when the request ends).
namespace UnityEngine.Networking
{
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal UnityWebRequestAsyncOperation(UnityWebRequest request)
		{
			webRequest = request;
		}

		public UnityWebRequest webRequest { get; }
	}
}
