/*
 * Shows and hides a star power glow on the extra sprite renderers of a child StarPowerController.
 * Each handler sets starPowerActive and hands a SoundEffect to ChannelRegistry; some, when a
 * GameSettings flag is on, start StarPowerRoutine. The routine pulses alpha while starPowerActive
 * stays true, fades to zero once a handler clears it, then deactivates the controller's object.
 * Only OnStarPowerDeployed stops an earlier routine; the others start a new one without stopping
 * any running one.
 */
using System.Collections;
using UnityEngine;

public class SpNeckRenderer : MonoBehaviour {
	private bool starPowerActive;
	[SerializeField]
	private StarPowerController spController;
	private Coroutine deployRoutine;
    public Vector2 FlashAlphaRange = new Vector2(0.35f, 1);
    public float FlashSpeed = 1;

    private IEnumerator StarPowerRoutine(bool activate) {
		float alpha = 0f;
		float phase = 0f;
		if (activate) {
			alpha = 1f;
			spController.gameObject.SetActive(true);
			spController.EnableStarPower();
		}
		while (starPowerActive) {
			// The cosine maps to 0..1, so alpha swings between FlashAlphaRange.x and .y, starting
			// at .y. Phase grows by 2π per second, so with FlashSpeed 1 a full pulse takes one
			// second.
			alpha = Mathf.Lerp(FlashAlphaRange.x, FlashAlphaRange.y, Mathf.Cos(phase * FlashSpeed) * 0.5f + 0.5f);
			foreach (SpriteRenderer sp_renderer in spController.ExtraRenderers) {
				sp_renderer.color = new Color(sp_renderer.color.r, sp_renderer.color.g, sp_renderer.color.b, alpha);
			}
			phase += Time.deltaTime * 2f * Mathf.PI;
			yield return new WaitForEndOfFrame();
		}
		while (alpha > float.Epsilon) {
			// Fades at 3 alpha units per second, so a glow at 1 fades out in about a third of a
			// second.
			alpha = Mathf.MoveTowards(alpha, 0f, Time.deltaTime * 3f);
			foreach (SpriteRenderer sp_renderer in spController.ExtraRenderers) {
				sp_renderer.color = new Color(sp_renderer.color.r, sp_renderer.color.g, sp_renderer.color.b, alpha);
			}
			yield return new WaitForEndOfFrame();
		}
		foreach (SpriteRenderer sp_renderer in spController.ExtraRenderers) {
			sp_renderer.color = new Color(sp_renderer.color.r, sp_renderer.color.g, sp_renderer.color.b, 0);
		}
		spController.gameObject.SetActive(false);
	}

    public void OnStarPowerRelease() {
		starPowerActive = false;
		ChannelRegistry.ʾˁʶʵʺʸʽʾˀʸʸ(SoundEffect.StarPowerRelease);
	}

	public void OnOverStrum2() {
		starPowerActive = false;
		ChannelRegistry.ʾˁʶʵʺʸʽʾˀʸʸ(SoundEffect.OverStrum2);
		if (GameSettings.ˁʳʺʹʴʳʻʶʼʼʻ) {
			// With activate false, alpha starts at 0 and starPowerActive is already false, so both
			// loops are skipped and the routine only zeroes alpha and deactivates the object.
			StartCoroutine(StarPowerRoutine(false));
		}
	}

	public void OnOverStrum1() {
		starPowerActive = true;
		ChannelRegistry.ʾˁʶʵʺʸʽʾˀʸʸ(SoundEffect.OverStrum1);
	}

	public void OnStarPowerReleaseWithFade() {
		starPowerActive = false;
		ChannelRegistry.ʾˁʶʵʺʸʽʾˀʸʸ(SoundEffect.StarPowerRelease);
		if (GameSettings.ˁʳʺʹʴʳʻʶʼʼʻ) {
			StartCoroutine(StarPowerRoutine(true));
		}
	}

	private void Awake() {
		// Replaces the serialized reference with the first StarPowerController found on this
		// object or its children.
		spController = GetComponentInChildren<StarPowerController>();
	}

	public void OnStarPowerDeployed() {
		starPowerActive = true;
		ChannelRegistry.ʾˁʶʵʺʸʽʾˀʸʸ(SoundEffect.StarPowerDeployed);
		if (GameSettings.ˁʳʺʹʴʳʻʶʼʼʻ) {
			// The last deployment's routine may still be fading out; it would hide the glow.
			if (deployRoutine != null) {
				StopCoroutine(deployRoutine);
			}
			deployRoutine = StartCoroutine(StarPowerRoutine(true));
		}
	}

	public void OnOverStrum1Ended() {
		starPowerActive = false;
		ChannelRegistry.ʾˁʶʵʺʸʽʾˀʸʸ(SoundEffect.OverStrum1);
	}

	public void OnOverStrum1Held() {
		starPowerActive = true;
		ChannelRegistry.ʾˁʶʵʺʸʽʾˀʸʸ(SoundEffect.OverStrum1);
	}

	public void OnBeginning() {
		starPowerActive = true;
		ChannelRegistry.ʾˁʶʵʺʸʽʾˀʸʸ(SoundEffect.Beginning);
		if (GameSettings.ˁʳʺʹʴʳʻʶʼʼʻ) {
			StartCoroutine(StarPowerRoutine(true));
		}
	}
}
