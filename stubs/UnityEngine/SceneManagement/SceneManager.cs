// Stands in for the engine's UnityEngine.SceneManagement.SceneManager: loads a scene the start defined, at the end of the frame.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			StandIn.Engine.RequestScene(sceneName);
		}
	}
}
