/*
 * Moves the camera's local position out to an offset and back, turning it each frame toward a
 * point 16 units ahead of where it started. Shake sets the target and speed, and Update runs the
 * outward leg, then the return leg to the rest position from Start.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	private void Start()
	{
		this.cachedTransform = base.transform;
		this.originalPosition = this.cachedTransform.localPosition;
		// Read only once, so a later change to the screen shake setting does not reach this
		// instance.
		this.shakeDisabled = !(bool)GameSettings.ScreenShake;
		this.lookTarget = base.gameObject.transform.position + base.gameObject.transform.forward * 16f;
	}

	private void Update()
	{
		if (!this.isShaking)
		{
			return;
		}
		if (!this.isReturning)
		{
			if (this.MoveTowardsTarget(this.cachedTransform.localPosition, this.shakeTarget) < 0.001f)
			{
				// The return leg runs at 80% of the outward speed, e.g. 0.25 out and 0.2 back.
				this.moveSpeed *= 0.8f;
				this.isReturning = true;
			}
		}
		else if (this.MoveTowardsTarget(this.cachedTransform.localPosition, this.originalPosition) < 0.001f)
		{
			this.cachedTransform.localPosition = this.originalPosition;
			this.isShaking = false;
			this.isReturning = false;
		}
	}

	public void Shake(Vector3 offset, float speed = 0.25f)
	{
		if (this.shakeDisabled)
		{
			return;
		}
		this.shakeTarget = this.GetWorldOffset(offset);
		this.isShaking = true;
		this.moveSpeed = speed;
		// A new Shake during the return leg starts a fresh outward leg from the current position.
		if (this.isReturning)
		{
			this.isReturning = false;
		}
	}

	public Vector3 GetWorldOffset(Vector3 offset)
	{
		return this.originalPosition + offset;
	}

	private float MoveTowardsTarget(Vector3 from, Vector3 to)
	{
		this.cachedTransform.localPosition = Vector3.MoveTowards(from, to, this.moveSpeed * Time.deltaTime);
		this.cachedTransform.LookAt(this.lookTarget);
		// Distance is measured before the step, so a leg ends one frame after arriving within
		// 0.001.
		return Vector3.Distance(from, to);
	}

	private void OnDrawGizmosSelected()
	{
		Gizmos.DrawLine(base.gameObject.transform.position, base.gameObject.transform.position + base.gameObject.transform.forward * 16f);
	}

	private UnityEngine.Transform cachedTransform;

	private UnityEngine.Coroutine shakeRoutine;

	private Vector3 originalPosition;

	private Vector3 shakeTarget;

	private Vector3 lookTarget;

	private bool shakeDisabled;

	public Vector3 ShakeAmount = new Vector3(0.02f, 0f, 0f);

	private UnityEngine.WaitForSeconds frameWait = new UnityEngine.WaitForSeconds(0.016f);

	private bool isShaking;

	private bool isReturning;

	private float moveSpeed = 12.5f;
}
