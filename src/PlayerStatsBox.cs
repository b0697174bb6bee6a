using StrikeCore;
using TMPro;
using UnityEngine;

/// <summary>
/// One seat's box on the results screen; online it also shows the player's part and state (ready,
/// or gone from the room).
/// </summary>
public class PlayerStatsBox : MonoBehaviour
{
	public int playerID;

	public TextMeshProUGUI roleText;

	public TextMeshProUGUI stateText;

	public void SetState(string state)
	{
		stateText.text = LanguageManager.Instance.Translate(state);
	}

	public void UpdateRole(byte role)
	{
		roleText.text = ((Instrument)role).ToString();
	}
}
