/*
 * Animates one fret's stack of sprites each frame. ApplyState lifts the target height,
 * PrepareFrets and Release move the goal between a pressed height and a rest height, and Update
 * eases the target down toward that goal. Update works out the target y, picks the sorting order
 * and visibility from it, writes it to the root transform, and then switches masking from the new
 * position. Colors come from per-string arrays in Config, indexed by StringNumber.
 */
using UnityEngine;

public class Fret_Animator : BaseFretAnimator
{
	private float raisedY;

	private float restY;

	private float pressedY;

	protected bool IsAtRest;

	protected Transform CachedTransform;

	public SpriteRenderer RootRenderer;

	public SpriteRenderer SecondRenderer;

	public SpriteRenderer TopRenderer;

	public SpriteRenderer ThirdRenderer;

	public SpriteRenderer BottomRenderer;

	public SpriteRenderer StateRenderer;

	public SpriteRenderer HighlightRenderer;

	public SpriteMask FretMask;

	public Sprite ActiveSprite;

	public Sprite IdleSprite;

	public Sprite PressedSprite;

	public Sprite DisabledSprite;

	public Color TintColor;

	protected Vector3 TargetPosition;

	protected float GoalY;

	/// <summary>
	/// Top, root and second renderers take the string's fret color, while third and bottom take its
	/// base color. StringNumber must be a valid index into every Config array used here.
	/// </summary>
	protected virtual void SetInitialColors()
	{
		TopRenderer.color = Config.FretColors[StringNumber];
		RootRenderer.color = Config.FretColors[StringNumber];
		SecondRenderer.color = Config.FretColors[StringNumber];
		ThirdRenderer.color = Config.FretBaseColors[StringNumber];
		BottomRenderer.color = Config.FretBaseColors[StringNumber];
		StateRenderer.color = Config.StateColors[StringNumber];
		HighlightRenderer.color = Config.HighlightColors[StringNumber];
	}

	/// <summary>
	/// Moves the target to raisedY. Unless the fret is locked, UpdateTargetY then lowers it a
	/// little each frame, so the fret pops up and settles.
	/// </summary>
	public override void ApplyState(bool locked, bool atRest)
	{
		IsLocked = locked;
		TargetPosition.y = raisedY;
		IsAtRest = atRest;
	}

	/// <summary>
	/// Descent speed in local units per second. Example: going from raised 1.0375 to rest 1.0 takes
	/// 0.0375 / 0.275, about 0.14 s.
	/// </summary>
	private float fallSpeed = 0.275f;

	/// <summary>
	/// With IsMuted cleared, restY becomes the goal. A target sitting at pressedY is below that
	/// goal, so it snaps straight up.
	/// </summary>
	public override void Release()
	{
		IsMuted = false;
	}

	protected virtual void ApplyVisibility()
	{
		if (IsAtRest)
		{
			StateRenderer.enabled = false;
			StateRenderer.color = Config.ActiveColor;
			HighlightRenderer.color = Config.ActiveColor;
			return;
		}
		HighlightRenderer.enabled = false;
		StateRenderer.color = Config.StateColors[StringNumber];
		HighlightRenderer.color = Config.HighlightColors[StringNumber];
	}

	/// <summary>
	/// Top draws lowest and bottom highest, with second and third sharing an order. The front order
	/// is this same stack shifted by 20999.
	/// </summary>
	private void SetBackSortingOrder()
	{
		TopRenderer.sortingOrder = -999;
		SecondRenderer.sortingOrder = -998;
		ThirdRenderer.sortingOrder = -998;
		RootRenderer.sortingOrder = -997;
		HighlightRenderer.sortingOrder = -996;
		StateRenderer.sortingOrder = -995;
		BottomRenderer.sortingOrder = -994;
	}

	protected virtual void ShowFret()
	{
		if (IsAtRest)
		{
			StateRenderer.enabled = true;
			StateRenderer.color = Config.ActiveColor;
			HighlightRenderer.color = Config.ActiveColor;
			return;
		}
		HighlightRenderer.enabled = true;
		StateRenderer.color = Config.StateColors[StringNumber];
		HighlightRenderer.color = Config.HighlightColors[StringNumber];
	}

	private void SetFrontSortingOrder()
	{
		TopRenderer.sortingOrder = 20000;
		SecondRenderer.sortingOrder = 20001;
		ThirdRenderer.sortingOrder = 20001;
		RootRenderer.sortingOrder = 20002;
		HighlightRenderer.sortingOrder = 20003;
		StateRenderer.sortingOrder = 20004;
		BottomRenderer.sortingOrder = 20005;
	}

	private void UpdateTargetY()
	{
		if (IsLocked)
		{
			return;
		}
		// Muted frets aim for pressedY, and all others aim for restY.
		GoalY = ((!IsMuted) ? restY : pressedY);
		if (TargetPosition.y > GoalY)
		{
			if (IsLocked)
			{
				return;
			}
			float num = 1f;
			// The target only drops below restY on its way to pressedY, and the speed doubles
			// there. Example: the 0.0175 drop at 0.55 per second takes about 0.03 s.
			if (TargetPosition.y < restY)
			{
				num = 2f;
			}
			TargetPosition.y -= Time.deltaTime * fallSpeed * num;
		}
		else
		{
			// At or below the goal the target jumps straight to it, so rising is instant and only
			// falling is eased.
			TargetPosition.y = GoalY;
		}
	}

	/// <summary>
	/// The order matters: layering reads this frame's target, and UpdateMask reads the transform
	/// only after ApplyTargetPosition has written it.
	/// </summary>
	private void Update()
	{
		UpdateTargetY();
		UpdateLayering();
		ApplyTargetPosition();
		UpdateMask();
	}

	protected virtual void HideFret()
	{
		if (IsAtRest)
		{
			StateRenderer.enabled = false;
			StateRenderer.color = Config.ActiveColor;
			HighlightRenderer.color = Config.ActiveColor;
			return;
		}
		HighlightRenderer.enabled = false;
		StateRenderer.color = Config.StateColors[StringNumber];
		HighlightRenderer.color = Config.HighlightColors[StringNumber];
	}

	private void Start()
	{
		CachedTransform = RootRenderer.transform;
		// Heights are taken from the root's local y at start, as later code compares and writes
		// localPosition. Example: a start y of 1.0 gives raised 1.0375, rest 1.0 and pressed 0.9825.
		raisedY = CachedTransform.localPosition.y + 0.0375f;
		restY = CachedTransform.localPosition.y;
		pressedY = CachedTransform.localPosition.y - 0.0175f;
		SetInitialColors();
		SetBackSortingOrder();
	}

	protected virtual void ResetColors()
	{
		TopRenderer.color = Config.FretColors[StringNumber];
		RootRenderer.color = Config.FretColors[StringNumber];
		SecondRenderer.color = Config.FretColors[StringNumber];
		ThirdRenderer.color = Config.FretBaseColors[StringNumber];
		BottomRenderer.color = Config.FretBaseColors[StringNumber];
		StateRenderer.color = Config.StateColors[StringNumber];
		HighlightRenderer.color = Config.HighlightColors[StringNumber];
	}

	public override void PrepareFrets()
	{
		// With IsMuted set, pressedY becomes the goal, and the target eases down to it.
		IsMuted = true;
	}

	private void UpdateMask()
	{
		// Below rest, the second renderer is hidden and the root, highlight and state renderers
		// are clipped to FretMask.
		if (CachedTransform.localPosition.y < restY)
		{
			SecondRenderer.enabled = false;
			SpriteRenderer spriteRenderer = StateRenderer;
			SpriteMaskInteraction maskInteraction = (HighlightRenderer.maskInteraction = (RootRenderer.maskInteraction = SpriteMaskInteraction.VisibleInsideMask));
			spriteRenderer.maskInteraction = maskInteraction;
			FretMask.enabled = true;
			return;
		}
		SecondRenderer.enabled = true;
		SpriteRenderer spriteRenderer2 = StateRenderer;
		SpriteMaskInteraction maskInteraction2 = (HighlightRenderer.maskInteraction = (RootRenderer.maskInteraction = SpriteMaskInteraction.None));
		spriteRenderer2.maskInteraction = maskInteraction2;
		FretMask.enabled = false;
	}

	protected virtual void HideFretPreview()
	{
		if (IsAtRest)
		{
			StateRenderer.enabled = false;
			StateRenderer.color = Config.ActiveColor;
			HighlightRenderer.color = Config.ActiveColor;
			return;
		}
		HighlightRenderer.enabled = false;
		StateRenderer.color = Config.StateColors[StringNumber];
		HighlightRenderer.color = Config.HighlightColors[StringNumber];
	}

	public virtual void SnapToTarget()
	{
		CachedTransform.localPosition = TargetPosition;
	}

	/// <summary>
	/// Writes the whole vector to localPosition, although this class only ever assigns its y.
	/// </summary>
	public virtual void ApplyTargetPosition()
	{
		CachedTransform.localPosition = TargetPosition;
	}

	private void UpdateLayering()
	{
		// A target above rest draws in front, while one at or below rest loses the at-rest flag.
		if (TargetPosition.y > restY)
		{
			SetFrontSortingOrder();
		}
		else
		{
			IsAtRest = false;
			SetBackSortingOrder();
		}
		if (IsMuted)
		{
			IsAtRest = false;
			StateRenderer.enabled = true;
		}
		else
		{
			StateRenderer.enabled = false;
		}
		// Called last, so an at-rest fret turns StateRenderer back on with the active color even
		// after it was disabled above.
		ShowFret();
	}

	public virtual void PushTargetPosition()
	{
		CachedTransform.localPosition = TargetPosition;
	}
}
