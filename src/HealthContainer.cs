/*
 * Drives a gauge from a health value between 0 and 1 by switching three icons, tinting an
 * indicator and sliding a needle. SetHealth compares the new value with the stored lastHealth, so
 * icons and color change only when the value crosses into a different band, while the needle moves
 * on every change. Start sets the band thresholds.
 */
using UnityEngine;

public class HealthContainer : MonoBehaviour
{
	public GameObject MidIcon;

	public GameObject LowIcon;

	public GameObject HighIcon;

	public Transform Needle;

	public SpriteRenderer IndicatorRenderer;

	public float MinAngle;

	public float MaxAngle;

	public float MidAngle;

	public float AngleOffset;

	private float lastHealth;

	private float lowThreshold;

	private float highThreshold;

	private Vector3 needlePosition;

	public Color CriticalColor;

	public Color WarningColor;

	public Color HealthyColor;

	public Vector3 FullPosition;

	public Vector3 CenterPosition;

	public Vector3 EmptyPosition;

	public void SetHealth(float health)
	{
		// An unchanged value returns early, leaving icons, color and needle as they are.
		if (health == lastHealth)
		{
			return;
		}
		if (health > highThreshold)
		{
			if (lastHealth <= highThreshold)
			{
				HighIcon.SetActive(value: true);
				LowIcon.SetActive(value: false);
				MidIcon.SetActive(value: false);
				IndicatorRenderer.color = CriticalColor;
			}
		}
		else if (health > lowThreshold)
		{
			if (lastHealth > highThreshold)
			{
				HighIcon.SetActive(value: false);
				LowIcon.SetActive(value: true);
				IndicatorRenderer.color = WarningColor;
			}
			else if (lastHealth <= lowThreshold)
			{
				LowIcon.SetActive(value: true);
				MidIcon.SetActive(value: false);
				IndicatorRenderer.color = WarningColor;
			}
		}
		else if (lastHealth > lowThreshold)
		{
			HighIcon.SetActive(value: false);
			LowIcon.SetActive(value: false);
			MidIcon.SetActive(value: true);
			IndicatorRenderer.color = HealthyColor;
		}
		// The needle path is two linear segments meeting at CenterPosition: 0.75 gives t = 0.5
		// toward FullPosition, and 0.25 gives t = 0.5 from EmptyPosition. Lerp clamps t, so values
		// outside 0 to 1 stop at the end positions.
		if (health >= 0.5f)
		{
			needlePosition = Vector3.Lerp(CenterPosition, FullPosition, (health - 0.5f) * 2f);
		}
		else
		{
			needlePosition = Vector3.Lerp(EmptyPosition, CenterPosition, health * 2f);
		}
		lastHealth = health;
		Needle.localPosition = needlePosition;
	}

	private void Start()
	{
		// Values above 0.72 fall in the top band, values above one third up to 0.72 in the middle
		// band, and the rest in the bottom band.
		lowThreshold = 0.33333334f;
		highThreshold = 0.72f;
		needlePosition = Needle.position;
		MidIcon.SetActive(value: false);
		HighIcon.SetActive(value: false);
	}
}
