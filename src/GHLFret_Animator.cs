/*
 * Drives a fret striker's look with two stacked sprite renderers: the fret itself and a child
 * overlay that Awake creates. ApplyCutoutFrame reads flag bits to pick a sprite pair, hands the
 * overlay's texture to the fret material as its cutout, and tints both renderers from a color
 * profile. ApplyState turns the rest state into those flags. Awake has to run first, because it
 * creates overlayRenderer and records baseColor.
 */
using System;
using UnityEngine;

public class GHLFret_Animator : BaseFretAnimator
{
	public override void Release()
	{
		this.FretRenderer.sprite = null;
		this.overlayRenderer.sprite = null;
	}

	public void ApplyCutoutFrame(ColorProfile colors, int colorIndex, ushort noteFlags)
	{
		// Bit 4 picks the alternate overlay, bits 1 and 2 together mean body, and bit 1 alone
		// means sustain.
		bool useAltOverlay = (noteFlags & 4) > 0;
		bool isBody = (noteFlags & 3) == 3;
		bool isSustain = (noteFlags & 1) > 0;
		int index = colorIndex;
		if (useAltOverlay)
		{
			// The alternate bit flips sustain: flags 4 give a sustain frame, while flags 5 fall
			// through to the no-part frame.
			isSustain = !isSustain;
		}
		// Zero flags clear both sprites before any overlay texture is read.
		if (noteFlags == 0)
		{
			this.FretRenderer.sprite = null;
			this.overlayRenderer.sprite = null;
			return;
		}
		if (isBody)
		{
			this.FretRenderer.sprite = this.BodySprite;
			this.overlayRenderer.sprite = (useAltOverlay ? this.AltBodyOverlaySprite : this.BodyOverlaySprite);
			this.fretMaterial.SetTexture("_CutoutTexture", this.overlayRenderer.sprite.texture);
			this.FretRenderer.color = colors.StrikerBaseColors[index] * this.baseColor;
			// The second tint is read three entries further on, so colorIndex 1 uses entries 1 and
			// 4.
			this.overlayRenderer.color = colors.StrikerBaseColors[index + 3] * this.baseColor;
			return;
		}
		if (isSustain)
		{
			this.FretRenderer.sprite = this.SustainSprite;
			this.overlayRenderer.sprite = this.SustainOverlaySprite;
			this.fretMaterial.SetTexture("_CutoutTexture", this.overlayRenderer.sprite.texture);
			this.FretRenderer.color = colors.StrikerBaseColors[index] * this.baseColor;
			this.overlayRenderer.color = colors.StrikerBaseColors[index + 3] * this.baseColor;
			return;
		}
		this.FretRenderer.sprite = this.NoPartSprite;
		this.overlayRenderer.sprite = this.NoPartOverlaySprite;
		this.fretMaterial.SetTexture("_CutoutTexture", this.overlayRenderer.sprite.texture);
		// The no-part frame swaps the two tints that the other frames use.
		this.FretRenderer.color = colors.StrikerBaseColors[index + 3] * this.baseColor;
		this.overlayRenderer.color = colors.StrikerBaseColors[index] * this.baseColor;
	}

	/// <summary>
	/// A struck striker (atRest false) shows the body cut-out of both rows; at rest it shows none.
	/// </summary>
	public override void ApplyState(bool locked, bool atRest)
	{
		this.IsLocked = locked;
		this.IsHighlighted = !atRest;
		// A struck striker sends 3, which lands in the body branch; at rest it sends 0, which
		// clears both sprites.
		this.ApplyCutoutFrame(this.Config, this.StringNumber, (ushort)(atRest ? 0 : 3));
	}

	public override void PrepareFrets()
	{
	}

	private void Awake()
	{
		// Both materials are copied only when no fret material was assigned; otherwise the
		// assigned materials are kept.
		if (this.fretMaterial == null)
		{
			this.fretMaterial = new Material(this.FretRenderer.material);
			this.overlayMaterial = new Material(this.FretRenderer.material);
			this.FretRenderer.sharedMaterial = this.fretMaterial;
			this.fretMaterial.EnableKeyword("TEXTURE_CUTOUT");
		}
		GameObject gameObject = new GameObject("CatcherOverlay", new Type[]
		{
			typeof(SpriteRenderer)
		});
		gameObject.transform.SetParent(base.transform);
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localScale = Vector3.one;
		gameObject.layer = base.gameObject.layer;
		this.overlayRenderer = gameObject.GetComponent<SpriteRenderer>();
		this.overlayRenderer.color = this.FretRenderer.color;
		this.overlayRenderer.sortingLayerName = this.FretRenderer.sortingLayerName;
		// One sorting order higher draws the overlay above the fret.
		this.overlayRenderer.sortingOrder = this.FretRenderer.sortingOrder + 1;
		this.overlayRenderer.sharedMaterial = this.overlayMaterial;
		// The fret's starting color becomes the multiplier for every later tint.
		this.baseColor = this.FretRenderer.color;
	}

	public SpriteRenderer FretRenderer;

	private SpriteRenderer overlayRenderer;

	public Sprite NoPartSprite;

	public Sprite SustainSprite;

	public Sprite BodySprite;

	public Sprite SustainOverlaySprite;

	public Sprite NoPartOverlaySprite;

	public Sprite AltBodyOverlaySprite;

	public Sprite BodyOverlaySprite;

	public bool IsHighlighted;

	private Color baseColor;

	public Material fretMaterial;

	public Material overlayMaterial;
}
