/*
 * Removes this component from its GameObject when it starts.
 */
using UnityEngine;

public class SoftMaskable : MonoBehaviour
{
	private void Start()
	{
		Object.Destroy(this);
	}
}
