/*
 * Shows the player's hit window as a sprite whose height is the window length times note speed and
 * whose depth follows the song timing, and removes itself when the hit-window setting is off.
 */
using UnityEngine;

public class VisibleHitWindow : MonoBehaviour
{
	private Transform cachedTransform;

	public float ZOffset;

	private BasePlayer player;

	private GameManager gameManager;

	private int noteSpeed;

	private void Start()
	{
		cachedTransform = base.transform;
		player = cachedTransform.parent.GetComponent<BasePlayer>();
		noteSpeed = player.profile.noteSpeed.CurrentValue;
		gameManager = player.gameManager;
		if (!(bool)GameSettings.ShowHitWindow)
		{
			Object.Destroy(base.gameObject);
		}
		else
		{
			GetComponent<SpriteRenderer>().enabled = true;
			// Runs once here so the sprite is sized and placed as soon as it is enabled.
			Update();
		}
	}

	private void Update()
	{
		cachedTransform.localScale = new Vector3(cachedTransform.localScale.x, player.HitWindowLength * noteSpeed);
		// Seconds become distance through noteSpeed: offset 0.1 plus start time 2 at speed 5 gives
		// z = -10.5 + ZOffset.
		float num = -(gameManager.AudioOffsetSeconds + gameManager.SongStartTime);
		cachedTransform.localPosition = new Vector3(0f, 0f, num * noteSpeed + ZOffset);
	}
}
