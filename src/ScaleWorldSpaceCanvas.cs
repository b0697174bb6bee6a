/*
 * Fits a root world-space Canvas to a camera's view at a fixed distance, scaled from a reference
 * resolution. Each LateUpdate, also in edit mode, RefreshWorldSpace locks the RectTransform
 * through the tracker and calls ApplyCameraFitScale, which sets the canvas scale factor and pixels
 * per unit, then size, scale, pivot and position. OnEnable must cache canvas and rect first, and
 * OnDisable restores scale 1 and 100 pixels per unit.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Canvas))]
[DisallowMultipleComponent]
public class ScaleWorldSpaceCanvas : UnityEngine.EventSystems.UIBehaviour
{
	public float planeDistance = 100f;

	public Vector2 referenceResolution = new Vector2(1920f, 1080f);

	public int pixelsPerUnit = 100;

	[System.NonSerialized]
	private float prevScaleFactor = 1f;

	[System.NonSerialized]
	private float prevReferencePixelsPerUnit = 100f;

	private Canvas canvas;

	private Object driver;

	private DrivenRectTransformTracker tracker;

	private RectTransform rect;

	public Camera renderCamera;

	protected void SetReferencePixelsPerUnitChecked(float pixelsPerUnitValue)
	{
		if (pixelsPerUnitValue == prevReferencePixelsPerUnit)
		{
			return;
		}
		canvas.referencePixelsPerUnit = pixelsPerUnitValue;
		prevReferencePixelsPerUnit = pixelsPerUnitValue;
	}

	protected void SetScaleFactorSafe(float scaleFactor)
	{
		if (scaleFactor == prevScaleFactor)
		{
			return;
		}
		// Zero or negative factors fall back to 1, and the cached value is the one actually
		// applied.
		canvas.scaleFactor = ((!(scaleFactor < float.Epsilon)) ? scaleFactor : 1f);
		prevScaleFactor = canvas.scaleFactor;
	}

	protected virtual void LateUpdate()
	{
		RefreshWorldSpace();
	}

	public virtual void RefreshWorldSpace()
	{
		driver = this;
		if (!(canvas == null) && canvas.isRootCanvas)
		{
			if (canvas.renderMode != RenderMode.WorldSpace)
			{
				// Outside world space the drive is released, so the RectTransform becomes editable
				// again.
				tracker.Clear();
			}
			else
			{
				tracker.Add(driver, base.transform as RectTransform, DrivenTransformProperties.All);
				ApplyCameraFitScale();
			}
		}
	}

	protected override void OnDisable()
	{
		SetScaleFactorSafe(1f);
		SetReferencePixelsPerUnitChecked(100f);
		base.OnDisable();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		rect = GetComponent<RectTransform>();
		canvas = GetComponent<Canvas>();
	}

	protected virtual void ApplyCameraFitScale()
	{
		Camera main = Camera.main;
		Vector2 screenSize = new Vector2(Screen.width, Screen.height);
		if (main.targetTexture != null)
		{
			screenSize = new Vector2(main.targetTexture.width, main.targetTexture.height);
		}
		// A 1280x720 target against 1920x1080 gives min(0.667, 0.667) = 0.667.
		float scaleFactor = Mathf.Min(screenSize.x / referenceResolution.x, screenSize.y / referenceResolution.y);
		SetScaleFactorSafe(scaleFactor);
		SetReferencePixelsPerUnitChecked(pixelsPerUnit);
		float screenAspect = screenSize.x / screenSize.y;
		float referenceAspect = referenceResolution.x / referenceResolution.y;
		// A 2560x1080 screen (aspect 2.37 > 1.78) keeps height 1080 and widens to 2560.
		if (screenAspect > referenceAspect)
		{
			rect.sizeDelta = new Vector2(referenceResolution.y * screenAspect, referenceResolution.y);
		}
		else
		{
			rect.sizeDelta = new Vector2(referenceResolution.x, referenceResolution.x * (1f / screenAspect));
		}
		// Frustum height at planeDistance: 60° field of view at 100 units gives 115.47, so scale
		// is 115.47 / 1080 ≈ 0.107.
		float viewHeight = 2f * planeDistance * Mathf.Tan(renderCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
		rect.localScale = Vector3.one * (viewHeight / rect.sizeDelta.y);
		rect.pivot = new Vector2(0.5f, 0.5f);
		rect.localPosition = Vector3.forward * planeDistance;
	}
}
