/*
 * Plays a sprite sequence on the attached SpriteRenderer and tints it with one of two colors.
 * Update steps through frames while isPlaying is set, and the public entry points set the shared
 * currentFrame and currentLoop counters before setting or clearing that flag, so the counters
 * decide where playback resumes and how many passes remain.
 */
using UnityEngine;

public class Animator : MonoBehaviour
{
	public void SetHighlight(bool highlighted)
	{
		this.SetColorState(highlighted);
		this.ShowFinalFrame();
	}

	public void Restart()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		// Frame 0 and loop 0 give a full run: with 3 frames and loopCount 2 it shows frames 0, 1,
		// 2 twice, then stops.
		this.currentFrame = 0;
		this.currentLoop = 0;
		this.Play();
	}

	public void ShowFinalFrame()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		this.currentFrame = 1;
		this.currentLoop = 1;
		this.Halt();
	}

	public void StopIfPlaying()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		if (this.isPlaying)
		{
			this.Stop();
		}
	}

	public void PlayFromFrameOne()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		// Starting at loop 1 leaves one pass fewer than Restart before loopCount stops playback.
		this.currentFrame = 1;
		this.currentLoop = 1;
		this.Play();
	}

	public void PauseAtFirstFrame()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		this.currentFrame = 1;
		this.currentLoop = 0;
		this.Pause();
	}

	public void Pause()
	{
		this.isPlaying = false;
	}

	public void SetColorState(bool highlighted)
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		if (highlighted)
		{
			this.spriteRenderer.color = this.highlightColor;
			return;
		}
		this.spriteRenderer.color = this.normalColor;
	}

	public void Play()
	{
		this.isPlaying = true;
	}

	private void Update()
	{
		if (this.isPlaying)
		{
			this.elapsed += Time.deltaTime;
			// A long frame time advances several frames at once: with FrameDuration 0.01 and
			// deltaTime 0.025, two frames are shown and 0.005 carries over to the next Update.
			while (this.elapsed >= this.FrameDuration)
			{
				this.elapsed -= this.FrameDuration;
				if (this.currentFrame >= this.frames.Length)
				{
					this.currentFrame = 0;
					this.currentLoop++;
					// A loopCount of -1 never stops; 0 stops at the first wrap, as does any count
					// that currentLoop has already reached.
					if (this.currentLoop >= this.loopCount && this.loopCount != -1)
					{
						this.Stop();
						break;
					}
				}
				this.spriteRenderer.sprite = this.frames[this.currentFrame];
				this.currentFrame++;
			}
		}
	}

	public void PlayFromStart()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		this.currentFrame = 1;
		this.currentLoop = 0;
		this.Play();
	}

	public void SetHighlightAndPlay(bool highlighted)
	{
		this.ApplyColor(highlighted);
		this.PlayFromStart();
	}

	public void Stop()
	{
		this.currentFrame = 0;
		// Clears the sprite, so nothing is drawn once the last loop ends.
		this.spriteRenderer.sprite = null;
		this.isPlaying = false;
	}

	public void StopWhenPlaying()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		if (this.isPlaying)
		{
			this.Stop();
		}
	}

	public void PauseAtFirstFrameLoop()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		this.currentFrame = 1;
		this.currentLoop = 0;
		this.Pause();
	}

	public void PauseAtLoopStart()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		this.currentFrame = 0;
		this.currentLoop = 1;
		this.Pause();
	}

	private SpriteRenderer spriteRenderer;


	private int currentFrame;

	public Sprite[] frames;

	private bool isPlaying;

	private float elapsed;

	public float FrameDuration = 0.01f;

	public Color normalColor;

	public Color highlightColor;

	/// <summary>
	/// Number of passes before stopping, counted against currentLoop as the entry points set it.
	/// </summary>
	public int loopCount;

	private int currentLoop;

	public bool PlayOnStart;

	private void Start()
	{
		// Cached here, because the color setters and the Update frame loop write through this
		// reference.
		this.spriteRenderer = base.GetComponent<SpriteRenderer>();
		if (this.PlayOnStart)
		{
			this.Restart();
		}
	}

	public void Restart(bool highlighted)
	{
		this.ApplyColor(highlighted);
		this.Restart();
	}

	public void ApplyColor(bool highlighted)
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		if (highlighted)
		{
			this.spriteRenderer.color = this.highlightColor;
			return;
		}
		this.spriteRenderer.color = this.normalColor;
	}

	public void Halt()
	{
		this.isPlaying = false;
	}

	public void HaltAtFirstFrame()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		this.currentFrame = 1;
		this.currentLoop = 0;
		this.Halt();
	}

	public void StopPlaying()
	{
		this.isPlaying = false;
	}
}
