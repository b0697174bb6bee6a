using System.Collections;
using UnityEngine;

/// <summary>
/// The fade works only through the CanvasGroup alpha, so one must be present.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class CanvasFader : MonoBehaviour
{

	private CanvasGroup canvasGroup;

	[SerializeField] bool startHidden;
	
	/// <summary>
	/// Should the game object be disabled when the canvas is hidden?
	/// </summary>
	public bool deactivateOnHide = true;
	
	/// <summary>
	/// Approximate time the transition takes to complete in seconds
	/// </summary>
	[SerializeField] float fadeTime;

	/// <summary>
	/// The wait is realtime so the hidden period passes during pause. It is one shared instance, so
	/// Reset lengthens the current wait.
	/// </summary>
	private WaitForSecondsRealtime hiddenWait = new WaitForSecondsRealtime(0.3f);

	float targetAlpha; // Value being smoothdamped towards

	bool applyFade = false; // Are we SmoothDamping().
	bool deactivateAfterRoutine; // deactivateOnHide as set before FadeRoutine cleared it.
	Coroutine fadeRoutine; // The running FadeRoutine.
	float waitTime; // time to wait before starting transition.
	float velocity; // SmoothDamps time derivative.


	/// <summary>
	/// Whether the hide/show transition coroutine is running
	/// </summary>
	public bool IsTransitioning {
		get; private set;
	}

	/// <summary>
	/// Whether the canvas is (being made) visible
	/// </summary>
	public bool IsShown {
		get; private set;
	}

	/// <summary>
	/// Fades the canvas out, waits, and fades it back in.
	/// If that is already running, the wait is restarted.
	/// </summary>
	public void BeginHide()
	{
        if (IsTransitioning == false)
        {
			IsTransitioning = true;

            fadeRoutine = StartCoroutine(FadeRoutine());
        }
        else
        {
			// Reset wait.
            hiddenWait.Reset();
        }
    }

	/// <summary>
	/// Restarts the wait of the running transition.
	/// </summary>
	public void ResetWait()
	{
		hiddenWait.Reset();
	}

	/// <summary>
	/// Shows or hides the canvas immediately without playing a transition.
	/// </summary>
	public void SnapVisible(bool visible)
	{
        // This may run before Awake, for instance on an object that has never been active.
        if (canvasGroup == null)
            canvasGroup = GetComponent<CanvasGroup>();

		// Clearing the pending fade stops Update from overwriting the snapped alpha, and stopping the
		// running hide routine stops it from fading the canvas back in.
		if (IsTransitioning)
		{
			StopCoroutine(fadeRoutine);
			deactivateOnHide = deactivateAfterRoutine;
		}
		IsTransitioning = false;
		applyFade = false;
		waitTime = 0;
		if (visible)
		{
			if (deactivateOnHide)
			{
				gameObject.SetActive(true);
			}
			canvasGroup.alpha = 1f;
			IsShown = true;
		}
		else
		{
			canvasGroup.alpha = 0f;
			if (deactivateOnHide)
			{
				gameObject.SetActive(false);
			}
			IsShown = false;
		}
	}

	/// <summary>
	/// Fades the canvas in.
	/// </summary>
	/// <param name="a_afterTime">How long do we wait until starting the transition</param>
	public void StartFadeIn(float a_afterTime)
	{
		if (deactivateOnHide)
		{
			// Switching an active object off first makes the activation below run OnEnable again.
			// An inactive object is just switched on so Update can drive the fade.
			if (gameObject.activeInHierarchy)
				gameObject.SetActive(false);

			// HACK
			gameObject.SetActive(true);
		}
		targetAlpha = 1f;
		waitTime = a_afterTime;
		applyFade = true;
		IsShown = true;
	}

	/// <summary>
	/// Fades the canvas out.
	/// </summary>
	/// <param name="a_afterTime">How long do we wait until starting the transition</param>
	public void StartFadeOut(float a_afterTime)
	{
        if (deactivateOnHide)
		{
			if (gameObject.activeInHierarchy)
				gameObject.SetActive(false);

			// HACK
			gameObject.SetActive(true);
		}
		targetAlpha = 0f;
		waitTime = a_afterTime;
		applyFade = true;
		IsShown = false;
	}

	private void Awake()
	{
        canvasGroup = GetComponent<CanvasGroup>();

        if (startHidden)
            canvasGroup.alpha = 0f;
        else
            canvasGroup.alpha = 1f;
    }
	
	private void Update()
	{
		if (!applyFade)
		{
			return;
		}

		// Wait before starting the transition.
		if (waitTime > 0)
		{
			waitTime -= Time.unscaledDeltaTime; 	// Use unscaled so that our UI works when paused too.
			return;
		}

		// Within 1/256 of the target counts as arrived. fadeTime is the SmoothDamp smooth time, so
		// 0.3 settles in roughly 0.3 seconds.
		if (Mathf.Abs(canvasGroup.alpha - targetAlpha) > 0.00390625f)
		{
			// Move the current alpha towards the target alpha.
			canvasGroup.alpha = Mathf.SmoothDamp(canvasGroup.alpha, targetAlpha, ref velocity, fadeTime, Mathf.Infinity, Time.unscaledDeltaTime);
		}
		else if (canvasGroup.alpha > targetAlpha)
		{
			// Close to the target while fading out: shrink the rest quickly.
			canvasGroup.alpha *= 0.05f;
		}
		else
		{
			// Swap to pure values.
			canvasGroup.alpha = targetAlpha;
			applyFade = false;

			// Disable the object to reduce renderer.
			if (deactivateOnHide)
			{
				// Only a finished fade-out switches the object off.
				gameObject.SetActive(targetAlpha > 0f);
			}
			velocity = 0f;
		}
	}


    /// Fades out, waits, then fades back in.
    private IEnumerator FadeRoutine()
    {
        // Deactivating the object would stop this coroutine, so it stays active while hidden; the
        // configured choice comes back at the end.
        deactivateAfterRoutine = deactivateOnHide;
        deactivateOnHide = false;
        IsTransitioning = true;

        StartFadeOut(0);
        
        yield return hiddenWait;

        StartFadeIn(0);

        IsTransitioning = false;
        deactivateOnHide = deactivateAfterRoutine;
    }

    public bool IsWaiting { get { return hiddenWait.keepWaiting; } }

    public bool IsFadingOut 
	{ 
		get 
		{
			// targetAlpha is only ever set to exactly 0 or 1, so exact comparison holds.
			return targetAlpha == 0f && applyFade;
		} 
	}

	public bool IsFadingIn
	{
		get
		{
			return targetAlpha == 1f && applyFade;
		}
	}
}
