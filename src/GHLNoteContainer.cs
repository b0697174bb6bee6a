/*
 * Draws one note on a two-row, three-column fret layout by stacking six sprite renderers: body,
 * second body, overlay, HOPO marker, star-power rim and bolt. Colors must be set, directly or
 * through either interface, before drawing, because every tint is read from it. ShowHoldNote folds
 * a lane into a column and passes it to ApplyNoteLayersWide, which resets the layers and then
 * picks sprites and colors by which rows hold that column.
 */
using Strike.Scripts.Engine;
using UnityEngine;

public class GHLNoteContainer : MonoBehaviour, INoteRenderer, IColorCombo
{
	[SerializeField]
	private SpriteRenderer Body;

	[SerializeField]
	private SpriteRenderer Body2;

	[SerializeField]
	private SpriteRenderer Overlay;

	[SerializeField]
	private SpriteRenderer HOPO;

	[SerializeField]
	private SpriteRenderer SP_Rim;

	[SerializeField]
	private SpriteRenderer SP_Bolt;

	/// <summary>
	/// Default rim and HOPO tints at quarter and half alpha, restored on every draw before any
	/// branch overrides them.
	/// </summary>
	private Color rimColor = new Color(1f, 1f, 1f, 0.25f);

	private Color hopoColor = new Color(1f, 1f, 1f, 0.5f);

	public Sprite BoltSprite;

	public Sprite BodyAltSprite;

	public Sprite BodyFlatSprite;

	public Sprite BodyBarSprite;

	public Sprite OverlayFlatSprite;

	public Sprite OverlayAltSprite;

	public Sprite OverlayBarSprite;

	public Sprite OverlayBarAltSprite;

	public Sprite OverlayEndSprite;

	public Sprite OverlayFlatEndSprite;

	public Sprite HopoBarSprite;

	public Sprite OverlayBarEndSprite;

	public Sprite OverlayBarAltEndSprite;

	public Sprite HopoFlatSprite;

	public Sprite HopoAltSprite;

	public Sprite HopoBarAltSprite;

	public Sprite RimFlatSprite;

	public Sprite RimAltSprite;

	public Sprite RimBarSprite;

	public Sprite BoltTapSprite;

	public Sprite BodyDefaultSprite;

	public Sprite HopoStrumSprite;

	public Sprite HopoTapSprite;

	public Sprite BodyMainSprite;

	private Vector3 offset;

	private ColorProfile colors;

	public Vector3 Offset
	{
		get
		{
			return offset;
		}
		set
		{
			offset = value;
		}
	}

	public ColorProfile Colors
	{
		get
		{
			return colors;
		}
		set
		{
			colors = value;
		}
	}

	/// <summary>
	/// Both interfaces write the same colors field that ApplyNoteLayersWide reads.
	/// </summary>
	ColorProfile IColorCombo.Palette { get => Colors; set => Colors = value; }

	ColorProfile INoteRenderer.Colors
	{
		set => Colors = value;
	}

	Vector3 INoteRenderer.ʸˀʿʾʿʹʾʳʺʿʷ
	{
		set => Offset = value;
	}

	/// <summary>
	/// The lane is a fret's bit (B1-B3 are 0 to 2, W1-W3 3 to 5), shown in its column; the flag
	/// picks the primary bar overlay.
	/// </summary>
	void INoteRenderer.ShowHoldNote(Vector3 position, int lane, ChartNote note, bool spActive, bool flag)
	{
		// Example: lane 4 gives column 1. Which rows are lit comes from note.Buttons, not from the
		// lane.
		ApplyNoteLayersWide(position, lane % 3, note, spActive, flag);
	}

	public void FlipBody()
	{
		// Together the two flips turn the body sprite by half a turn. ApplyNoteLayersWide never
		// clears them, so the flip stays on later draws.
		Body.flipY = true;
		Body.flipX = true;
	}

	public void ApplyNoteLayersWide(Vector3 position, int fret, ChartNote note, bool spActive, bool primaryBar)
	{
		// Bits 3-5 of Buttons form the upper row and bits 0-2 the lower row, each masked to this
		// column. Example: Buttons 9 (0b001001) with fret 0 gives upper 1 and lower 1, so
		// bothRows.
		byte upperRow = (byte)((note.Buttons >> 3) & (1 << fret));
		byte lowerRow = (byte)((note.Buttons & 7) & (1 << fret));
		bool bothRows = lowerRow != 0 && upperRow != 0;
		bool upperOnly = lowerRow == 0 && upperRow != 0;
		bool lowerOnly = lowerRow != 0 && upperRow == 0;
		base.transform.localPosition = position;
		// All layers are reset so nothing carries over from the previous note. Body.sprite is not
		// cleared, so a value that matches no branch keeps its old body sprite, tinted white.
		Body.color = (SP_Bolt.color = Color.white);
		SP_Rim.color = rimColor;
		HOPO.color = hopoColor;
		Body.sortingOrder = 0;
		Overlay.sortingOrder = 1;
		HOPO.sortingOrder = 2;
		SP_Rim.sortingOrder = 3;
		SP_Bolt.sortingOrder = 4;
		Body2.sprite = null;
		Overlay.sprite = null;
		SP_Rim.sprite = null;
		HOPO.sprite = null;
		SP_Bolt.sprite = null;
		// Value 64 is bit 6, outside both rows, so it is handled before the row tests. It reads
		// TapNoteColors[6], so that array needs seven entries.
		if (note.Buttons == 64)
		{
			if (note.IsTap)
			{
				HOPO.sprite = HopoTapSprite;
				HOPO.color = Colors.TapNoteColors[6];
			}
			else if (note.IsHopo)
			{
				HOPO.sprite = HopoStrumSprite;
				HOPO.color = Colors.SixFretGuitarNoteHopo;
			}
			if (spActive)
			{
				Body.sprite = BodyMainSprite;
				Body.color = (note.HasStarPower ? Colors.SixFretGuitarNoteSpPhraseActive : Colors.SixFretGuitarNoteSpActive);
			}
			else
			{
				Body.sprite = BodyDefaultSprite;
				Body.color = Colors.SixFretGuitarNoteOpen;
			}
			if (note.HasStarPower)
			{
				SP_Bolt.sprite = BoltTapSprite;
				SP_Bolt.color = Colors.SixFretGuitarNoteSpPhrase;
			}
		}
		else if (lowerOnly)
		{
			if (note.IsHopo)
			{
				HOPO.sprite = HopoFlatSprite;
				HOPO.color = Colors.SixFretGuitarNoteHopo;
			}
			if (spActive)
			{
				SP_Rim.sprite = RimFlatSprite;
				SP_Rim.color = Colors.SixFretGuitarNoteSpActive;
			}
			if (note.HasStarPower)
			{
				SP_Bolt.sprite = BoltSprite;
				SP_Bolt.color = (spActive ? Colors.SixFretGuitarNoteSpPhraseActive : Colors.SixFretGuitarNoteSpPhrase);
			}
			Body.sprite = BodyFlatSprite;
			Overlay.sprite = OverlayFlatSprite;
			// A tap splits the colors: Body2 draws the flat overlay shape in the upper-row color.
			// Overlay switches to the end sprite, whose tap tint has its alpha scaled by 0.7
			// through the component-wise multiply.
			if (note.IsTap)
			{
				Body2.sprite = OverlayFlatSprite;
				Body2.color = Colors.NoteColors[fret + 3];
				Body.color = Colors.NoteColors[fret];
				Overlay.sprite = OverlayFlatEndSprite;
				Overlay.color = Colors.TapNoteColors[fret + 3] * new Color(1f, 1f, 1f, 0.7f);
			}
			else
			{
				Body.color = Colors.NoteColors[fret];
				Overlay.color = Colors.NoteColors[fret + 3];
			}
		}
		else if (upperOnly)
		{
			if (note.IsHopo)
			{
				HOPO.sprite = HopoAltSprite;
				HOPO.color = Colors.SixFretGuitarNoteHopo;
			}
			if (spActive)
			{
				SP_Rim.sprite = RimAltSprite;
				SP_Rim.color = Colors.SixFretGuitarNoteSpActive;
			}
			if (note.HasStarPower)
			{
				SP_Bolt.sprite = BoltSprite;
				SP_Bolt.color = (spActive ? Colors.SixFretGuitarNoteSpPhraseActive : Colors.SixFretGuitarNoteSpPhrase);
			}
			// This mirrors the lower-only branch with the alt sprites, and the upper color (fret +
			// 3) goes on the body.
			Body.sprite = BodyAltSprite;
			Overlay.sprite = OverlayAltSprite;
			if (note.IsTap)
			{
				Body2.sprite = OverlayAltSprite;
				Body2.color = Colors.NoteColors[fret];
				Body.color = Colors.NoteColors[fret + 3];
				Overlay.sprite = OverlayEndSprite;
				Overlay.color = Colors.TapNoteColors[fret] * new Color(1f, 1f, 1f, 0.7f);
			}
			else
			{
				Body.color = Colors.NoteColors[fret + 3];
				Overlay.color = Colors.NoteColors[fret];
			}
		}
		else if (bothRows)
		{
			// On bars the tap marker takes the HOPO layer in the upper-row tap color, so a tap
			// never also shows the HOPO sprite.
			if (note.IsTap)
			{
				HOPO.sprite = HopoBarSprite;
				HOPO.color = Colors.TapNoteColors[fret + 3];
			}
			else if (note.IsHopo)
			{
				HOPO.sprite = HopoBarAltSprite;
				HOPO.color = Colors.SixFretGuitarNoteHopo;
			}
			if (spActive)
			{
				SP_Rim.sprite = RimBarSprite;
				SP_Rim.color = Colors.SixFretGuitarNoteSpActive;
			}
			if (note.HasStarPower)
			{
				SP_Bolt.sprite = BoltSprite;
				SP_Bolt.color = (spActive ? Colors.SixFretGuitarNoteSpPhraseActive : Colors.SixFretGuitarNoteSpPhrase);
			}
			Body.sprite = BodyBarSprite;
			// primaryBar picks one bar sprite set, and the tap path uses the end sprite from that
			// same set.
			Overlay.sprite = (primaryBar ? OverlayBarSprite : OverlayBarAltSprite);
			if (note.IsTap)
			{
				Body2.sprite = (primaryBar ? OverlayBarSprite : OverlayBarAltSprite);
				Body2.color = Colors.TapNoteColors[fret + 3];
				Overlay.sprite = (primaryBar ? OverlayBarEndSprite : OverlayBarAltEndSprite);
				Body.color = Colors.NoteColors[fret];
				Overlay.color = Colors.TapNoteColors[fret + 3] * new Color(1f, 1f, 1f, 0.7f);
			}
			else
			{
				Body.color = Colors.NoteColors[fret];
				Overlay.color = Colors.NoteColors[fret + 3];
			}
		}
	}
}
