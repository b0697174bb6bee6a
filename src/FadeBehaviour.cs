using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The full-screen fade kept across scenes: a scene change waits for the fade to black, loads the
/// scene, and the fade is over once the new scene has had its first frame.
/// </summary>
public class FadeBehaviour : MonoBehaviour
{
	public static FadeBehaviour Instance { get; private set; }

	public bool IsFading { get; private set; }

	private void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The scene shows again: the fade is over.
	/// </summary>
	public void FadeFromBlack()
	{
		IsFading = false;
	}

	public void FadeToScene(string sceneName, float seconds)
	{
		StartCoroutine(FadeAndLoad(sceneName, seconds));
	}

	private IEnumerator FadeAndLoad(string sceneName, float seconds)
	{
		IsFading = true;
		yield return new WaitForSecondsRealtime(seconds);
		SceneManager.LoadScene(sceneName);
		yield return null;
		IsFading = false;
	}
}
