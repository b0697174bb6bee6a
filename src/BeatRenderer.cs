/*
 * Draws beat and measure lines along a note highway from a shared beat timeline, using a fixed
 * pool of sprite objects. Start finds the player, game manager and timeline, computes the last
 * beat worth drawing, builds the pool and registers with the fade manager, which can set the
 * visible depth range through ForceFadePosition. Each frame UpdateNotes maps beat times to depth
 * positions, skips beats already behind the near edge by advancing NextNoteIndex, fills pool slots
 * in order from slot 0, and hides leftover active slots. ResetToStart and Reset rewind the scan to
 * the first beat.
 */
using UnityEngine;

[RequireComponent(typeof(BasePlayer))]
public class BeatRenderer : MonoBehaviour, Fader
{
	private GameManager gameManager;

	private BeatTimeline beatTimeline;

	/// <summary>
	/// Index of the first beat not yet passed behind minVisibleZ; it only grows during playback
	/// until a reset sets it back to 0.
	/// </summary>
	protected int NextNoteIndex;

	protected int PoolSize = 200;

	protected Transform[] NoteTransforms;

	protected SpriteRenderer[] NoteRenderers;

	protected GameObject[] NoteObjects;

	private float maxVisibleZ;

	private float minVisibleZ;

	public float NoteWidth = 1f;

	public float HighwayOffset;

	public float LatencyOffset = 0.0125f;

	private float noteSpeed;

	private const float MeasureScale = 2.2f;

	private const float StrongBeatScale = 1.1f;

	private const float WeakBeatScale = 0.55f;

	private int lastBeatIndex;

	private readonly Color measureColor = new Color(1f, 1f, 1f, 1f);

	private readonly Color strongBeatColor = new Color(1f, 1f, 1f, 0.7f);

	private readonly Color weakBeatColor = new Color(1f, 1f, 1f, 0.4f);

	private TrackFadeManager trackFadeManager;

	private BasePlayer basePlayer;

	public FadeTarget Mode
	{
		get
		{
			return FadeTarget.Highway;
		}
	}

	public void SetVisibleRange(float visibleStart, float visibleEnd, float fadeStart, float fadeEnd)
	{
		maxVisibleZ = visibleEnd;
		minVisibleZ = visibleStart;
	}

	FadeTarget Fader.FadeTarget => Mode;

	void Fader.ForceFadePosition(float near, float far, float fadeDistance, float fadeCloseDistance) => SetVisibleRange(near, far, fadeDistance, fadeCloseDistance);

	/// <summary>
	/// Hides every pooled line when the component is disabled.
	/// </summary>
	public void OnDisable()
	{
		if (NoteObjects == null)
		{
			return;
		}
		GameObject[] array = NoteObjects;
		foreach (GameObject gameObject in array)
		{
			gameObject.SetActive(value: false);
		}
	}

	private void CreateBeatLines()
	{
		NoteObjects = new GameObject[PoolSize];
		NoteTransforms = new Transform[PoolSize];
		NoteRenderers = new SpriteRenderer[PoolSize];
		GameObject gameObject = Resources.Load("Prefabs/Gameplay/Notes/Beatline") as GameObject;
		for (int i = 0; i < PoolSize; i++)
		{
			NoteObjects[i] = Object.Instantiate(gameObject, Vector3.zero, gameObject.transform.rotation);
			NoteObjects[i].SetActive(value: false);
			NoteObjects[i].transform.parent = base.transform;
			NoteObjects[i].transform.localScale = new Vector3(NoteWidth, 1f, 0f);
			NoteTransforms[i] = NoteObjects[i].transform;
			NoteRenderers[i] = NoteObjects[i].GetComponent<SpriteRenderer>();
		}
	}

	public void ForceRedraw()
	{
		UpdateNotes();
	}

	public void ResetToStart()
	{
		NextNoteIndex = 0;
		FindLastBeatIndex();
	}

	public void RefreshView()
	{
		UpdateNotes();
	}

	private float GetLineScale(BeatKind beatKind)
	{
		if (beatKind == BeatKind.BEAT_STRONG)
		{
			return StrongBeatScale * NoteWidth;
		}
		if (beatKind == BeatKind.BEAT_WEAK)
		{
			return WeakBeatScale * NoteWidth;
		}
		if (beatKind == BeatKind.MEASURE)
		{
			return MeasureScale * NoteWidth;
		}
		return 1f;
	}

	public void Reset()
	{
		NextNoteIndex = 0;
		FindLastBeatIndex();
	}

	/// <summary>
	/// Finds the latest note end time, walks back from the final beat to the last beat before that
	/// time, then steps one forward so lines run one beat past the last note. Example: beats at 0,
	/// 1, 2, 3 and 4 s with a latest end of 2.5 s stop the loop at index 2, giving 3. With no notes
	/// the result is -1, so nothing is drawn.
	/// </summary>
	private void FindLastBeatIndex()
	{
		basePlayer = GetComponent<BasePlayer>();
		if (basePlayer.Notes == null || basePlayer.Notes.Count == 0)
		{
			lastBeatIndex = -1;
			return;
		}
		float num = 0f;
		foreach (ChartNote note in basePlayer.Notes)
		{
			if (note.EndTime > num)
			{
				num = note.EndTime;
			}
		}
		lastBeatIndex = beatTimeline.BeatCount - 1;
		while (lastBeatIndex > 0)
		{
			if (num > beatTimeline.BeatTimes[lastBeatIndex])
			{
				break;
			}
			lastBeatIndex--;
		}
		if (lastBeatIndex < beatTimeline.BeatCount - 1)
		{
			lastBeatIndex++;
		}
	}

	public void SetVisibleWindow(float visibleStart, float visibleEnd, float fadeStart, float fadeEnd)
	{
		maxVisibleZ = visibleEnd;
		minVisibleZ = visibleStart;
	}

	public void Start()
	{
		trackFadeManager = GetComponent<TrackFadeManager>();
		basePlayer = base.gameObject.GetComponent<BasePlayer>();
		// The rest of Start still runs after this, so the pool is built even when the component is
		// disabled.
		if (basePlayer.profile.HasModChartModifier)
		{
			base.enabled = false;
		}
		gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
		noteSpeed = basePlayer.profile.noteSpeed.CurrentValue;
		beatTimeline = gameManager.BeatTimeline;
		FindLastBeatIndex();
		CreateBeatLines();
		trackFadeManager.RegisterFader(this);
	}

	public void UpdateNotes()
	{
		int num = 0;
		while (true)
		{
			if (num >= PoolSize)
			{
				break;
			}
			// Pool slot num shows beat NextNoteIndex + num.
			int num2 = NextNoteIndex + num;
			if (num2 > lastBeatIndex)
			{
				break;
			}
			double num3 = beatTimeline.BeatTimes[num2] - gameManager.CurrentTime;
			// Depth is HighwayOffset + seconds until the beat × noteSpeed + LatencyOffset; a beat
			// 0.5 s ahead at speed 10 with a zero HighwayOffset lands at 5.0125.
			float num4 = (float)((double)HighwayOffset + num3 * (double)noteSpeed) + LatencyOffset;
			// Beats are in time order, so the first one beyond the far edge ends the scan.
			if (num4 > maxVisibleZ)
			{
				break;
			}
			// Raising NextNoteIndex moves num2 on by one while num stays the same, so the same
			// slot is tried with the next beat.
			if (num4 <= minVisibleZ)
			{
				NextNoteIndex++;
				continue;
			}
			NoteObjects[num].SetActive(value: true);
			NoteTransforms[num].localScale = new Vector3(NoteWidth, GetLineScale(beatTimeline.BeatKinds[num2]));
			NoteTransforms[num].localPosition = new Vector3(0f, 0f, num4);
			Color color;
			if (beatTimeline.BeatKinds[num2] == BeatKind.MEASURE)
			{
				color = measureColor;
			}
			else if (beatTimeline.BeatKinds[num2] == BeatKind.BEAT_WEAK)
			{
				color = weakBeatColor;
			}
			else
			{
				color = strongBeatColor;
			}
			NoteRenderers[num].color = color;
			num++;
			continue;
		}
		// Slots are filled from 0 upward, so lines still active from the previous frame sit right
		// after the last slot used this frame.
		while (num < NoteObjects.Length && NoteObjects[num].activeSelf)
		{
			NoteObjects[num].SetActive(value: false);
			num++;
		}
	}

	public void Update()
	{
		UpdateNotes();
	}
}
