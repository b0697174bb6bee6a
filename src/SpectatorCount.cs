/*
 * Shows the live spectator count in a text label, rewriting it only when the lobby's count
 * changes.
 */
using UnityEngine;
using TMPro;

public class SpectatorCount : MonoBehaviour
{
    private TextMeshProUGUI countText;
    private int lastCount;

    void Start()
    {
        // Offline, or with nobody watching, the label disables itself and FixedUpdate never runs.
        if (!CHNetManager.Instance.IsConnected || NetworkLobbyController.Instance.Spectators == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        countText = GetComponent<TextMeshProUGUI>();
    }

    void FixedUpdate()
    {
        // lastCount starts at zero, so a nonzero count is written on the first step.
        if (NetworkLobbyController.Instance.Spectators == lastCount)
            return;

        lastCount = NetworkLobbyController.Instance.Spectators;
        countText.text = lastCount + "";
    }

}
