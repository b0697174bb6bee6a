/*
 * Scrolls a TextMeshProUGUI label sideways when its measured text is wider than its RectTransform.
 * Update runs a cycle: wait waitTime seconds, slide left at scrollSpeed per second until _endPos,
 * wait again, then Reset snaps back and the cycle repeats. SetText and SetTextAndColor measure
 * with Overflow and then call Reset. SetScrollingText and SetScrollingTextDefault measure with
 * OverflowRendered and then call Reset2. Measuring has to come first, because both resets read
 * _overflow and _textWidth. Awake caches the components and the starting anchoredPosition that
 * every later position is based on.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
public class ScrollingText : MonoBehaviour
{
	[SerializeField] private bool autoScroll;
	[SerializeField] private float scrollSpeed;
	[SerializeField] private float waitTime;
	[SerializeField] private bool alignToRight;
	private TextMeshProUGUI _text;
	private Vector2 _originalPosition;

	private float _endPos;
	private float _textWidth;
	private float _waitTimer;
	private bool _waitingToReset;
	private bool _overflow;
	private RectTransform _rectTransform;

	private void Update()
	{
		// Text that fits never moves, and the timer stays frozen.
		if (!_overflow) return;
		_waitTimer += Time.deltaTime;
		
		// This is the pause at the end of a scroll; once it reaches waitTime, Reset returns the
		// text to its start and clears this flag.
		if (_waitingToReset)
		{
			if (_waitTimer >= waitTime) Reset();
			return;
		}

		if (_waitTimer < waitTime) return;
		
		// Only x changes and y stays pinned; with scrollSpeed 50 and deltaTime 0.02 the text moves
		// 1 unit left per frame.
		_rectTransform.anchoredPosition = new Vector2(_rectTransform.anchoredPosition.x - scrollSpeed * Time.deltaTime, _originalPosition.y);
		

		// Clamping to _endPos removes any overshoot from the last frame before the end pause
		// starts its count from zero.
		if (_rectTransform.anchoredPosition.x <= _endPos)
		{
			_waitingToReset = true;
			_rectTransform.anchoredPosition = new Vector2(_endPos, _originalPosition.y);
			_waitTimer = 0;
		}
	}

	public void SetTextAndColor(string inputString, Color colour, bool overflowing = true)
	{
		_text.color = colour;
		SetText(inputString, overflowing);
	}

	public void SetScrollingText(string inputString, bool overflowing = true)
	{
		_text.text = inputString;
		OverflowRendered();
		Reset2();
		
		// Passing false can switch scrolling off for overflowing text, but true cannot make
		// fitting text scroll.
		if (_overflow) _overflow = overflowing;
	}

	public void SetScrollingTextDefault(string inputString, bool overflowing = true)
	{
		_text.text = inputString;
		OverflowRendered();
		Reset2();
		
		if (_overflow) _overflow = overflowing;
	}

	private void OnEnable()
	{
		Reset();
		// Without autoScroll, nothing is measured on enable, so scrolling waits for a Set call.
		if (autoScroll) Overflow();
	}

	private void Overflow()
	{

		_text.ForceMeshUpdate();

		// The rendered width less 40 is compared with the rect width.
		_textWidth = _text.GetRenderedValues(false).x - 40;
		_overflow = _textWidth > _rectTransform.rect.width;
		// The terms cancel, so _endPos always comes out as zero here.
		if (alignToRight) _endPos = _originalPosition.x + (_textWidth - _rectTransform.rect.width) - _originalPosition.x - (_textWidth - _rectTransform.rect.width);
		else _endPos = _originalPosition.x - (_textWidth - _rectTransform.rect.width);
	}

	private void Reset()
	{
		if (!_overflow)
		{
			_rectTransform.anchoredPosition = _originalPosition;
		}
		else
		{
			// Right-aligned text starts shifted right by its excess width.
			if (alignToRight) _rectTransform.anchoredPosition = new Vector2(_originalPosition.x + (_textWidth - _rectTransform.rect.width), _originalPosition.y);
			else _text.rectTransform.anchoredPosition = _originalPosition;
			_waitTimer = 0;
			_waitingToReset = false;
		}
	}

	private void Awake()
	{
		_text = GetComponent<TextMeshProUGUI>();
		_rectTransform = GetComponent<RectTransform>();
		_originalPosition = _rectTransform.anchoredPosition;

		// Without a text component the object disables itself, so Update never runs.
		if (!_text) gameObject.SetActive(false);
	}

	private void OverflowRendered()
	{
		_text.ForceMeshUpdate();

		// Here GetRenderedValues is called with true, and 707 is subtracted instead of 40.
		_textWidth = _text.GetRenderedValues(true).x - 707;
		_overflow = _textWidth > _rectTransform.rect.width;
		if (alignToRight) _endPos = _originalPosition.x + (_textWidth - _rectTransform.rect.width) - _originalPosition.x - (_textWidth - _rectTransform.rect.width);
		else _endPos = _originalPosition.x - (_textWidth - _rectTransform.rect.width);
	}

	private void Reset2()
	{
		if (!_overflow)
		{
			_rectTransform.anchoredPosition = _originalPosition;
		}
		else
		{
			if (alignToRight) _rectTransform.anchoredPosition = new Vector2(_originalPosition.x + (_textWidth - _rectTransform.rect.width), _originalPosition.y);
			else _text.rectTransform.anchoredPosition = _originalPosition;
			// Starting in the end-pause state with the timer at 1677 means that, when waitTime is
			// no more than that, the next Update calls Reset right away.
			_waitTimer = 1677;
			_waitingToReset = true;
		}
	}

	public void SetText(string inputString, bool overflowing = true)
	{
		_text.text = inputString;
		Overflow();
		Reset();
		if (_overflow) _overflow = overflowing;
	}
}
