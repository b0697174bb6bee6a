/*
 * Turns a needle image to show which of the two versus players has the larger Distance, and by how
 * much. Start waits one frame at a time until the game manager has players, then keeps the first
 * two non-null ones. FixedUpdate does nothing until both slots are filled. Awake hides the HUD
 * outside VS mode or when the popup settings don't match.
 */
using UnityEngine;
using UnityEngine.UI;
using StrikeCore;
using System.Collections;

public class VersusHUD : MonoBehaviour { //Main class of HUD for Versus

    private BasePlayer[] players;
    public Image NeedleImage;
    public float RotationScale;

    public int MaxDistance = 20000;

    private Vector3 needleRotation;

    IEnumerator Start() {
        GameManager gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
        while (gameManager.Players == null || gameManager.Players.Length == 0) {
            yield return null;
        } //wait until we find the players
        players = new BasePlayer[2];
        int count = 0; //counter
        
        for (int i = 0; i < gameManager.Players.Length; i++)
        {
            if (gameManager.Players[i] != null && count < players.Length) { //we found players; the HUD weighs the first two
                players[count++] = gameManager.Players[i];
            }
        }
    }

    private void Awake() {
        if (GlobalVariables.Instance.CurrentGameMode != GameMode.VS || GlobalVariables.Instance.transceiverForPopup || GlobalVariables.Instance.PopupType != 2) {
            gameObject.SetActive(false);
        }
    }

    private void FixedUpdate() {
        if (players == null || players[0] == null || players[1] == null) {
            return;
        }
        // With MaxDistance 20000, distances 15000 and 5000 give a gap of 0.5, so the needle turns
        // by RotationScale * 0.5. A gap of 20000 or more clamps to 1.
        float gap = Mathf.Clamp((float)Mathf.Abs(players[0].Distance - players[1].Distance) / (float)MaxDistance, 0f, 1f);
        needleRotation.z = RotationScale * gap; //based on gap

        if (players[1].Distance > players[0].Distance) { //P2 is winning
            needleRotation.z *= -1f;
        }
        NeedleImage.transform.rotation = Quaternion.Euler(0f, 0f, needleRotation.z);
    }

}
