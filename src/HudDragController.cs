/*
 * Drags the HUD with the left mouse button from a handle rectangle. The cursor is projected onto
 * the handle's plane, and this object moves by the world-space delta. The new local position is
 * saved to GameSettings and copied to hud. A right click resets to the game manager's layout
 * position.
 */
using UnityEngine;

public class HudDragController : MonoBehaviour
{
	[SerializeField]
	private RectTransform dragHandleRect;

	[SerializeField]
	private Transform hud;

	[SerializeField]
	private Camera hudCamera;

	[SerializeField]
	private GameManager gameManager;

	private bool wasMouseHeld;

	private bool isDragging;

	private Vector3 lastDragPosition = Vector3.zero;

	/// <summary>
	/// Waits frame by frame until players spawn, then either disables itself when SpawnCount
	/// exceeds one or starts at hud's position.
	/// </summary>
	private System.Collections.IEnumerator Start()
	{
		while (!gameManager.IsPlayersSpawned)
		{
			yield return null;
		}
		if (gameManager.SpawnCount > 1)
		{
			base.enabled = false;
		}
		else
		{
			base.transform.localPosition = hud.localPosition;
		}
	}

	private void Update()
	{
		bool isMouseHeld = Input.GetMouseButton(0);
		bool dragging = false;
		bool syncHud = false;
		if (isMouseHeld)
		{
			Vector3 handlePoint = Vector3.zero;
			if (!wasMouseHeld || isDragging)
			{
				handlePoint = ScreenToHandlePlane(Input.mousePosition);
			}
			// A drag starts only if the press lands inside the handle rect, and later frames keep
			// that state until release.
			dragging = ((!wasMouseHeld) ? dragHandleRect.rect.Contains(handlePoint) : isDragging);
			if (dragging)
			{
				Vector3 worldPosition = dragHandleRect.localToWorldMatrix.MultiplyPoint(handlePoint);
				// The first drag frame only records the anchor, so the HUD never jumps on press.
				if (isDragging)
				{
					Vector3 delta = worldPosition - lastDragPosition;
					syncHud = true;
					base.transform.position += delta;
					GameSettings.HudLayout.Value = base.transform.localPosition;
				}
				lastDragPosition = worldPosition;
			}
		}
		else if (Input.GetMouseButtonDown(1))
		{
			GameSettings.HudLayout.Reset();
			base.transform.localPosition = gameManager.GetPlayerLayoutPosition();
			syncHud = true;
		}
		isDragging = dragging;
		wasMouseHeld = isMouseHeld;
		if (syncHud)
		{
			hud.localPosition = base.transform.localPosition;
		}
	}

	private Vector3 ScreenToHandlePlane(Vector3 screenPosition)
	{
		Ray ray = hudCamera.ScreenPointToRay(screenPosition);
		Matrix4x4 worldToLocalMatrix = dragHandleRect.worldToLocalMatrix;
		Vector3 origin = worldToLocalMatrix.MultiplyPoint(ray.origin);
		Vector3 direction = worldToLocalMatrix.MultiplyVector(ray.direction);
		float z = origin.z;
		// Meets the local ray with plane z = 0: an origin z of 10 and a direction z of -2 give
		// origin plus five directions.
		return origin - z / direction.z * direction;
	}
}
