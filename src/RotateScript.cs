using UnityEngine;

/// <summary>
/// Spins its object by rotationSpeed degrees a second; once GoOrNot is set, the object stands
/// upright and stays so.
/// </summary>
public class RotateScript : MonoBehaviour
{
	public float rotationSpeed;

	public bool GoOrNot;

	private void Update()
	{
		if (GoOrNot)
		{
			transform.localRotation = Quaternion.identity;
			return;
		}
		transform.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);
	}
}
