using UnityEngine;

/// <summary>
/// The versus score display: one entry for each seat's score.
/// </summary>
public class ScoreManager_Versus : MonoBehaviour
{
	public GameObject[] scoreEntries;

	/// <summary>
	/// The seat's player left: its entry goes from the display.
	/// </summary>
	public void RemovePlayer(int playerIndex)
	{
		if (playerIndex < scoreEntries.Length)
		{
			scoreEntries[playerIndex].SetActive(false);
		}
	}
}
