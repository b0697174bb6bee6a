/*
 * Draws the scrolling highway background under one player's track, either as a still image or as a
 * looping video. Awake picks the highway entry from the player's profile. Start loads the image or
 * prepares the video, sets the tint, registers with the fade manager and writes the first values
 * into the `_TextureScaleOffset` shader property. Each Update advances the scroll value in that
 * property's w component and pauses or resumes the video to follow the game's pause state. The
 * fade manager resizes the sprite through ApplyLayout.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Video;
using StrikeCore;

public class HighwayScroll : MonoBehaviour, Fader
{
	public FadeTarget Kind
	{
		get
		{
			return FadeTarget.Highway;
		}
	}

	FadeTarget Fader.FadeTarget => Kind;

	/// <summary>
	/// Only `far` affects the result, because ApplyLayout ignores its other three arguments.
	/// </summary>
	void Fader.ForceFadePosition(float near, float far, float fadeDistance, float fadeCloseDistance) => ApplyLayout(near, far, fadeDistance, fadeCloseDistance);

	private void LoadHighwayImage()
	{
		// A song image is used only when song highways are enabled and the song is not `isEnc`.
		// The first top-level file named "highway" (any case) wins; otherwise the profile's
		// highway texture is used.
		if (GameSettings.SongHighways && !GlobalVariables.Instance.CurrentSong.isEnc)
		{
			foreach (string file in ChartLookup.GetFilesWithExtensions(GlobalVariables.Instance.CurrentSong.folderPath, ".png|.jpg|.jpeg", SearchOption.TopDirectoryOnly))
			{
				if (Path.GetFileNameWithoutExtension(file).ToLowerInvariant() == "highway")
				{
					this.ApplyBackgroundTexture(GlobalVariables.LoadTexture(file));
					return;
				}
			}
		}
		this.ApplyBackgroundTexture(GlobalVariables.Instance.GetHighwayTexture(this.highwayIndex, false));
	}

	private void Awake()
	{
		this.highwayIndex = GlobalVariables.Instance.FindHighwayIndex(this.player.profile.highwayName);
		// When the profile name isn't found, a random highway is chosen; Random.Range's int upper
		// bound is exclusive, so the index stays in range.
		if (this.highwayIndex == -1)
		{
			this.highwayIndex = UnityEngine.Random.Range(0, GlobalVariables.Instance.Highways.Count);
		}
		this.highwayData = GlobalVariables.Instance.Highways[this.highwayIndex];
		this.videoPlayer = base.GetComponent<VideoPlayer>();
		this.spriteRenderer = base.GetComponent<SpriteRenderer>();
		this.propertyBlock = new MaterialPropertyBlock();
		// The property ID is cached so Start and Update don't look up the name string each time.
		this.scaleOffsetId = Shader.PropertyToID("_TextureScaleOffset");
	}

	private void Start()
	{
		if (this.player.profile.HasModChartModifier)
		{
			// Start keeps running after deactivation, but Update no longer runs.
			base.gameObject.SetActive(false);
		}
		this.noteSpeed = (float)this.player.profile.noteSpeed.CurrentValue;
		this.scaleOffset.x = 1f;
		this.scaleOffset.y = this.GetTextureScale(this.spriteRenderer.sprite);
		if (this.highwayData.isVideoHighway)
		{
			if (this.highwayData.isResource)
			{
				this.videoPlayer.clip = Resources.Load<VideoClip>(this.highwayData.path + "/highway");
			}
			else
			{
				this.videoPlayer.url = Path.Combine(this.highwayData.path, "highway.webm");
			}
			this.videoPlayer.Prepare();
			this.videoPlayer.prepareCompleted += this.OnVideoPrepared;
			this.videoPlayer.isLooping = true;
			this.videoPlayer.skipOnDrop = false;
			Single num = (this.highwayData.videoHighwaySettings.scalePlaybackSpeedWithNoteSpeed ? this.noteSpeed : 1f);
			// Example: playback speed 2 × note speed 10 = 20, which is capped at 15.
			this.videoPlaybackSpeed = Mathf.Min((float)this.highwayData.videoHighwaySettings.playbackSpeed * num, 15f);
			this.videoPlayer.playbackSpeed = this.videoPlaybackSpeed;
			this.scrollingEnabled = this.highwayData.videoHighwaySettings.highwayScrollingEnabled;
			// Only video highways take a tint; image highways keep the default white.
			this.highwayColor = ChartLookup.ParseColor(this.highwayData.videoHighwaySettings.color.CurrentValue, (float)this.highwayData.videoHighwaySettings.highwayTransparency);
			if (this.highwayData.videoHighwaySettings.scaleFullHighwayLength)
			{
				this.scaleOffset.y = 1f;
			}
		}
		else
		{
			this.videoPlayer.enabled = false;
			this.LoadHighwayImage();
		}
		this.spriteRenderer.color = this.highwayColor;
		this.gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
		this.scrollOffset = 0.0;
		this.fadeManager.RegisterFader(this);
		// The block is read before writing so any other values it holds are kept.
		this.spriteRenderer.GetPropertyBlock(this.propertyBlock);
		this.propertyBlock.SetVector(this.scaleOffsetId, this.scaleOffset);
		this.spriteRenderer.SetPropertyBlock(this.propertyBlock);
	}

	public void ApplyBackgroundTexture(Texture2D texture)
	{
		if (texture == null)
		{
			return;
		}
		texture.wrapMode = TextureWrapMode.Repeat;
		// Pixels per unit are derived from the width so the sprite is always 0.96 units wide; a
		// 512 px texture gives 533.
		int num = Mathf.RoundToInt((float)texture.width / 0.96f);
		Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, (float)texture.width, (float)texture.height), new Vector2(0.5f, 0f), (float)num, 0U, SpriteMeshType.FullRect);
		this.spriteRenderer.sprite = sprite;
		this.scaleOffset.x = 1f;
		// Recomputed because the new sprite's height and pixels per unit change its world height.
		this.scaleOffset.y = this.GetTextureScale(sprite);
	}

	private float GetTextureScale(Sprite sprite)
	{
		// Takes the sprite's scaled height over 6 units; e.g. 1024 px at 533 ppu is 1.92 units, ×3
		// scale = 5.76, /6 ≈ 0.96.
		return base.transform.localScale.y * (sprite.rect.height / sprite.pixelsPerUnit) / 6f;
	}

	public void ApplyLayout(float trackStart, float trackEnd, float trackWidth, float trackOffset)
	{
		float num = this.spriteRenderer.sprite.rect.height / this.spriteRenderer.sprite.pixelsPerUnit;
		// Stretches the sprite so it reaches from its local z to trackEnd; e.g. trackEnd 10, z −2,
		// height 2 gives a y scale of 6.
		float num2 = (trackEnd - base.transform.localPosition.z) / num;
		base.transform.localScale = new Vector3(base.transform.localScale.x, num2, 1f);
		this.scaleOffset.x = 1f;
		this.scaleOffset.y = this.GetTextureScale(this.spriteRenderer.sprite);
	}

	public void ApplyFixedLayout(float trackStart, float trackEnd, float trackWidth, float trackOffset)
	{
		float num = this.spriteRenderer.sprite.rect.height / this.spriteRenderer.sprite.pixelsPerUnit;
		float num2 = (trackEnd - base.transform.localPosition.z) / num;
		base.transform.localScale = new Vector3(base.transform.localScale.x, num2, 156f);
		this.scaleOffset.x = 931f;
		this.scaleOffset.y = this.GetTextureScale(this.spriteRenderer.sprite);
	}

	private void OnVideoPrepared(VideoPlayer source)
	{
		// Mirror or Repeat wrap is applied to the video's texture, then playback starts.
		if (this.highwayData.videoHighwaySettings.mirroredRepeat)
		{
			source.texture.wrapMode = TextureWrapMode.Mirror;
		}
		else
		{
			source.texture.wrapMode = TextureWrapMode.Repeat;
		}
		source.Play();
	}

	public FadeTarget GetAlternateKind()
	{
		return FadeTarget.Max;
	}

	public FadeTarget GetOtherKind()
	{
		return FadeTarget.Fullscreen;
	}

	private void Update()
	{
		if (this.scrollingEnabled)
		{
			// lastTime starts at 0, so the first frame's delta is the whole current game time.
			double num = this.gameManager.CurrentTime - this.lastTime;
			// Uses the same 6-unit divisor as GetTextureScale; e.g. 0.016 s at note speed 6 adds
			// 0.016.
			this.scrollOffset += num * (double)this.noteSpeed / 6.0;
			if (this.scrollOffset > 100.0)
			{
				// Keeps the double bounded so the float cast below keeps its precision.
				this.scrollOffset -= 100.0;
			}
			this.scaleOffset.w = (float)this.scrollOffset;
			this.spriteRenderer.GetPropertyBlock(this.propertyBlock);
			this.propertyBlock.SetVector(this.scaleOffsetId, this.scaleOffset);
			this.spriteRenderer.SetPropertyBlock(this.propertyBlock);
			this.lastTime = this.gameManager.CurrentTime;
		}
		if (this.highwayData.isVideoHighway)
		{
			if (this.player.gameManager.IsPaused)
			{
				// The video is paused only once per game pause; resumedVideo is cleared so the
				// next unpause resumes it.
				if (!this.videoPlayer.isPaused)
				{
					this.videoPlayer.Pause();
					this.resumedVideo = false;
					return;
				}
			}
			else if (this.videoPlayer.isPaused && !this.resumedVideo)
			{
				this.resumedVideo = true;
				this.videoPlayer.Play();
				if (this.player.gameManager.IsAtStart)
				{
					this.videoPlayer.time = 0.0;
				}
			}
		}
	}

	[SerializeField]
	private BasePlayer player;

	private SpriteRenderer spriteRenderer;

	private Double scrollOffset;

	private Double lastTime;

	private GameManager gameManager;

	private Single noteSpeed;

	[SerializeField]
	private TrackFadeManager fadeManager;

	private MaterialPropertyBlock propertyBlock;

	private Int32 scaleOffsetId;

	/// <summary>
	/// x and y hold the texture scale; w holds the scroll offset.
	/// </summary>
	private Vector4 scaleOffset;

	private Int32 highwayIndex = -1;

	private VideoPlayer videoPlayer;

	private HighwayData highwayData;

	private Boolean resumedVideo;

	/// <summary>
	/// Stays true for image highways; a video highway's settings can turn scrolling off.
	/// </summary>
	private Boolean scrollingEnabled = true;

	private Color highwayColor = Color.white;

	private Single videoPlaybackSpeed = 1f;
}
