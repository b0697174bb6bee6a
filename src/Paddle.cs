/*
 * Moves a paddle up and down each frame, clamped between MinY and MaxY. Start caches the transform
 * and start position and picks a player slot. Update then uses one of three modes: following the
 * ball automatically, reading the slot player's buttons, or reading the arrow keys. The reset
 * methods restore the cached start position, so they rely on Start having run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Paddle : MonoBehaviour
{
	public bool IsLeftSide;
	public Transform BallTransform;
	public float MoveSpeed;
	public float AutoFollowSpeed;
	public float MaxY;
	public float MinY;
	private Transform cachedTransform;
	private Vector2 startPosition;
	public Camera ViewCamera;
	private PlayerSlot assignedSlot;
	private bool isAutoControlled;
	private void Start()
	{
		cachedTransform = base.transform;
		startPosition = cachedTransform.localPosition;
		PlayerSlot firstSlot = null;
		PlayerSlot secondSlot = null;
		if (GlobalVariables.Instance)
		{
			// Takes the first two occupied slots among indices 0–3 in order; the left paddle gets
			// the first and the right the second.
			for (int i = 0; i < 4; i++)
			{
				PlayerSlot slot = GlobalVariables.Instance.PlayerSlots[i];
				if (slot != null && slot.HasPlayer)
				{
					if (firstSlot == null)
					{
						firstSlot = slot;
					}
					else if (secondSlot == null)
					{
						secondSlot = slot;
					}
				}
			}
		}
		if (IsLeftSide)
		{
			assignedSlot = firstSlot;
			return;
		}
		assignedSlot = secondSlot;
		// Only the right paddle switches to automatic play when there is no second player. The
		// left paddle returns early, so a left paddle without a slot uses the keyboard instead.
		isAutoControlled = secondSlot == null;
	}
	private void Update()
	{
		Vector2 localPosition = cachedTransform.localPosition;
		if (isAutoControlled)
		{
			if (!BallTransform)
			{
				// The paddle stays still until a ball is found by name, including on the frame it
				// is found.
				GameObject gameObject = GameObject.Find("Ball(Clone)");
				if (gameObject)
				{
					BallTransform = gameObject.transform;
				}
			}
			else if (BallTransform.localPosition.y > localPosition.y)
			{
				// Each step is scaled by a random factor from 0.7 to 1. With a speed of 10 and
				// deltaTime of 0.02, the paddle moves 0.14 to 0.2 units.
				localPosition.y = Mathf.Clamp(localPosition.y + AutoFollowSpeed * Time.deltaTime * Random.Range(0.7f, 1f), MinY, MaxY);
			}
			else if (BallTransform.localPosition.y < localPosition.y)
			{
				localPosition.y = Mathf.Clamp(localPosition.y - AutoFollowSpeed * Time.deltaTime * Random.Range(0.7f, 1f), MinY, MaxY);
			}
		}
		else if (assignedSlot != null)
		{
			if (assignedSlot.RewiredPlayer.GetButtonDown(1))
			{
				SceneManager.LoadScene("Main Menu");
				return;
			}
			if (assignedSlot.RewiredPlayer.GetButtonDown(2))
			{
				// The early return skips the position write, so the paddle does not move on this
				// frame.
				ViewCamera.clearFlags = ((ViewCamera.clearFlags == CameraClearFlags.SolidColor) ? CameraClearFlags.Nothing : CameraClearFlags.SolidColor);
				return;
			}
			if (assignedSlot.RewiredPlayer.GetButton(5))
			{
				localPosition.y = Mathf.Clamp(localPosition.y + MoveSpeed * Time.deltaTime * Random.Range(0.7f, 1f), MinY, MaxY);
			}
			else if (assignedSlot.RewiredPlayer.GetButton(14))
			{
				localPosition.y = Mathf.Clamp(localPosition.y - MoveSpeed * Time.deltaTime * Random.Range(0.7f, 1f), MinY, MaxY);
			}
		}
		else
		{
			if (Input.GetKey(KeyCode.UpArrow))
			{
				localPosition.y = Mathf.Clamp(localPosition.y + MoveSpeed * Time.deltaTime * Random.Range(0.7f, 1f), MinY, MaxY);
			}
			else if (Input.GetKey(KeyCode.DownArrow))
			{
				localPosition.y = Mathf.Clamp(localPosition.y - MoveSpeed * Time.deltaTime * Random.Range(0.7f, 1f), MinY, MaxY);
			}
			// Space is checked after the arrow keys, so the return throws away the move already
			// computed for this frame.
			if (Input.GetKeyDown(KeyCode.Space))
			{
				ViewCamera.clearFlags = ((ViewCamera.clearFlags == CameraClearFlags.SolidColor) ? CameraClearFlags.Nothing : CameraClearFlags.SolidColor);
				return;
			}
		}
		cachedTransform.localPosition = localPosition;
	}
	public void ResetPosition()
	{
		cachedTransform.localPosition = startPosition;
	}
	public void RestoreStartPosition()
	{
		cachedTransform.localPosition = startPosition;
	}
	public void ReturnToStart()
	{
		cachedTransform.localPosition = startPosition;
	}
	public void Reset()
	{
		cachedTransform.localPosition = startPosition;
	}
}
