/*
 * Draws a guitar highway each frame from pooled objects: note heads, sustain bodies on fret lanes
 * and wide open-note sustains. Update scans the player's chart from the first still-visible note,
 * places a head and any sustain for each note inside the look-ahead window, then draws held-note
 * tails at the strike line, and finally hides every pooled object past the ones used this frame.
 * Three slot counters shared by PlaceNotes, DrawSustainHeads and PositionSustainHeads are reset at
 * the start of each Update, and each call takes the next free slot. Sustain shading goes through
 * one reused MaterialPropertyBlock, and the pools from CreatePools must exist before Update draws.
 */
using StrikeCore;
using UnityEngine;

public class GuitarNoteRenderer : BaseNoteRenderer
{
	/// <summary>
	/// Added to the chart-time position of every note, and used with a 0.09 nudge as the z of
	/// held-note tails.
	/// </summary>
	public float ScrollOffset;

	/// <summary>
	/// The fret-lane sustain pool; this array and the two renderer arrays below are index-aligned,
	/// so slot i of each belongs to the same instance.
	/// </summary>
	protected GameObject[] EnableSustainObjects;

	protected GameObject[] OpenSustainObjects;

	protected SpriteRenderer[] SustainBodyRenderers;

	protected SpriteRenderer[] SustainCapRenderers;

	protected SpriteRenderer[] OpenBodyRenderers;

	protected SpriteRenderer[] OpenCapRenderers;

	/// <summary>
	/// Index roles as used below: 0 plain body, 1 tap body, 2 forced-strum body, 3 held-tail body,
	/// 4 open body, 5 open cap with reversed UVs. At least six entries are needed.
	/// </summary>
	[SerializeField]
	protected Sprite[] Sustains;

	protected float SustainBorderRatio;

	protected float SustainPixelScale;

	private Vector4 _openFeedbackUVProperties;

	private Vector4 _reversedUVProperties;

	protected Vector4 TailUvRect;

	protected MaterialPropertyBlock SustainPropertyBlock;

	protected bool GamepadMode;

	/// <summary>
	/// Per-frame slot counters, reset in Update; each is also the count of objects left visible
	/// when the frame ends.
	/// </summary>
	private int _noteCount;

	private int _susNoteCount;

	private int _openNoteCount;

	/// <summary>
	/// Scan cursor into basePlayer.Notes; it starts each frame at activeNoteCount.
	/// </summary>
	private int _noteIndex;

	private int _noteTotal;

	protected override void SpawnNotes()
	{
		base.SpawnNotes();
		CreatePools();
		UpdateAltTaps();
	}

	protected override void Start()
	{
		GamepadMode = basePlayer.profile.IsGamepadMode();
		// Sprite.border is (left, bottom, right, top), so this is half the top border as a
		// fraction of the sprite height. Example: a 10-pixel top border on a 100-pixel sprite
		// gives 0.05.
		SustainBorderRatio = Sustains[0].border[3] / 2f / Sustains[0].rect.height;
		// Equals pixelsPerUnit divided by the sprite's pixel height, i.e. the inverse of its world
		// height.
		SustainPixelScale = 1f / (Sustains[0].rect.height / Sustains[0].pixelsPerUnit);
		SustainPropertyBlock = new MaterialPropertyBlock();
		Vector2[] uv = Sustains[5].uv;
		// Each UV rect is packed as (uv[0].x, uv[0].y, uv[3].x, uv[3].y), which is the layout the
		// shader's UV vector is given below.
		_reversedUVProperties = new Vector4(uv[0].x, uv[0].y, uv[3].x, uv[3].y);
		Vector2[] uv2 = Sustains[4].uv;
		_openFeedbackUVProperties = new Vector4(uv2[0].x, uv2[0].y, uv2[3].x, uv2[3].y);
		Vector2[] uv3 = Sustains[3].uv;
		TailUvRect = new Vector4(uv3[0].x, uv3[0].y, uv3[3].x, uv3[3].y);
		// The sprite-derived values are computed before the base Start runs.
		base.Start();
	}

	private bool CheckNotePoolFull()
	{
		// The second test makes this true once the cursor passes the end of the note list, which
		// is what ends Update's scan.
		return _noteCount >= poolSize || !(_noteIndex < _noteTotal);
	}

	protected override Color GetNoteColor(ushort buttons)
	{
		// Only single-bit masks get a fret color; a chord mask such as 3, or bit 32, falls to
		// white.
		switch (buttons)
		{
		case 1:
			return Colors.Fret1Color;
		case 2:
			return Colors.Fret2Color;
		case 4:
			return Colors.Fret3Color;
		case 8:
			return Colors.Fret4Color;
		case 16:
			return Colors.Fret5Color;
		case 64:
			return Colors.OpenColor;
		default:
			return Color.white;
		}
	}

	/// <summary>
	/// Draws the sustain body of a note still ahead of the strike area. The tail is cut where it
	/// passes z = -0.7 and its start is clamped there.
	/// </summary>
	protected void DrawSustainHeads(ChartNote note, float ZPosition)
	{
		SpriteRenderer spriteRenderer;
		float num = note.Length * NoteSpeed;
		ChartLookup.LaneBitEnumerator chordEnumerator = ChartLookup.GetLanes(note.Buttons).GetEnumerator();
		while (chordEnumerator.MoveNext())
		{
			byte item = (byte)chordEnumerator.Current;
			// Trims by how far the head is past -0.7. Example: Z = -1.0 and a scaled length of 3
			// give 2.7, drawn from -0.7, so the far end stays at 2.0.
			float length = num + Mathf.Min(0f, ZPosition - -0.7f);
			// An exact match with 64 is required, so a mask with 64 and other bits takes the
			// fret-lane branch.
			if (note.Buttons == 64)
			{
				if (CheckOpenSustainPoolFull())
				{
					// A full pool stops the rest of this chord's lanes; Update still goes on to
					// the next note.
					break;
				}
				GameObject gameObject = OpenSustainObjects[_openNoteCount];
				spriteRenderer = OpenBodyRenderers[_openNoteCount];
				// Caps are shown only by PositionSustainHeads for held notes; slots reused here
				// turn them off.
				OpenCapRenderers[_openNoteCount].enabled = false;
				gameObject.SetActive(!modChartActive);
				gameObject.transform.localPosition = new Vector3(0f, 0f, Mathf.Max(ZPosition, -0.7f));
				if (note.ForcedStrum)
				{
					spriteRenderer.color = Color.gray;
				}
				else if (basePlayer.isStarPowerActive)
				{
					spriteRenderer.color = Colors.HighwayColor;
				}
				else
				{
					spriteRenderer.color = Colors.OpenSustainColor;
				}
				spriteRenderer.sprite = Sustains[4];
				spriteRenderer.GetPropertyBlock(SustainPropertyBlock);
				// The shader vector is (lane 1, trimmed length, scroll position, oscillation plus
				// magnitude over 1024).
				SustainPropertyBlock.SetVector(SustainPropertyId, new Vector4(1f, length, scrollPosition, (gameManager.sustainProperties.SustainOscillations + gameManager.sustainProperties.Magnitude) / 1024f));
				SustainPropertyBlock.SetVector(UvPropertyId, _openFeedbackUVProperties);
				spriteRenderer.SetPropertyBlock(SustainPropertyBlock);
				_openNoteCount++;
			}
			else
			{
				if (CheckSustainPoolFull())
				{
					break;
				}
				GameObject gameObject2 = EnableSustainObjects[_susNoteCount];
				spriteRenderer = SustainBodyRenderers[_susNoteCount];
				// The body renderer is re-enabled because the slot may have been used by another
				// note in an earlier frame.
				spriteRenderer.enabled = true;
				SustainCapRenderers[_susNoteCount].enabled = false;
				gameObject2.SetActive(!modChartActive);
				// Lane bit n sits at firstNoteXPos + n * laneSpacing; open sustains stay centred
				// at x = 0.
				gameObject2.transform.localPosition = new Vector3(firstNoteXPos + laneSpacing * item, 0f, Mathf.Max(ZPosition, -0.7f));
				if (note.ForcedStrum)
				{
					spriteRenderer.color = Color.white;
					spriteRenderer.sprite = Sustains[2];
				}
				else
				{
					if (basePlayer.isStarPowerActive)
					{
						spriteRenderer.color = Colors.HighwayColor;
					}
					else
					{
						spriteRenderer.color = Colors.NotesColor[item];
					}
					spriteRenderer.sprite = (note.IsTap ? Sustains[1] : Sustains[0]);
				}
				spriteRenderer.GetPropertyBlock(SustainPropertyBlock);
				// Fret-lane bodies get only a tail length, unlike open bodies, which get the full
				// sustain vector.
				SustainPropertyBlock.SetFloat(TailLengthPropertyId, length);
				spriteRenderer.SetPropertyBlock(SustainPropertyBlock);
				_susNoteCount++;
			}
		}
	}

	/// <summary>
	/// Shows one head per lane bit of the note, drawing from the shared note pool.
	/// </summary>
	protected void PlaceNotes(ChartNote note, float ZPosition)
	{
		Vector3 pieceXPosition = Vector3.zero;
		ChartLookup.LaneBitEnumerator chordEnumerator = ChartLookup.GetLanes(note.Buttons).GetEnumerator();
		while (chordEnumerator.MoveNext())
		{
			byte item = (byte)chordEnumerator.Current;
			if (CheckNotePoolFull())
			{
				break;
			}
			bool flag = note.Buttons == 64;
			noteObjects[_noteCount].SetActive(!modChartActive);
			// Random.Range(0, 33) on ints yields 0 to 32, so about one head in 33 lands on a
			// random lane 0 to 4 at a random depth.
			if (BaseMenu.ChaosMode && UnityEngine.Random.Range(0, 33) == 23)
			{
				pieceXPosition.x = firstNoteXPos + laneSpacing * UnityEngine.Random.Range(0, 5);
				pieceXPosition.y = 0f;
				pieceXPosition.z = UnityEngine.Random.Range(ScrollStart, ScrollEnd);
			}
			else
			{
				// Open notes span the highway and are centred at x = 0.
				pieceXPosition.x = flag ? 0f : firstNoteXPos + laneSpacing * item;
				pieceXPosition.y = 0f;
				pieceXPosition.z = ZPosition;
			}
			noteViews[_noteCount].ShowHoldNote(pieceXPosition, item, note, basePlayer.isStarPowerActive, false);
			_noteCount++;
		}
	}

	/// <summary>
	/// Builds both sustain pools once. Each prefab's first SpriteRenderer child is taken as the
	/// body and the second as the cap; the cap's sorting order of -999 draws it over the body at
	/// -1000.
	/// </summary>
	private void CreatePools()
	{
		// Only the widths follow the element-scale setting; the heights stay fixed at about 100
		// units.
		float scale = GameSettings.ElementScale.GetFloatPercent;
		Vector2 vector = new Vector2(0.13f * scale, 100.2f);
		Vector2 vector2 = new Vector2(0.3f * scale, 101.2f);
		Vector2 vector3 = new Vector2(0.9f * scale, 100.2f);
		Vector2 vector4 = new Vector2(0.85f * scale, 100.2f);
		this.EnableSustainObjects = new GameObject[this.MaxSustainCount];
		GameObject gameObject = Resources.Load("Prefabs/Gameplay/Notes/Sustain") as GameObject;
		this.SustainBodyRenderers = new SpriteRenderer[this.MaxSustainCount];
		this.SustainCapRenderers = new SpriteRenderer[this.MaxSustainCount];
		for (int i = 0; i < this.EnableSustainObjects.Length; i++)
		{
			this.EnableSustainObjects[i] = UnityEngine.Object.Instantiate<GameObject>(gameObject, Vector3.zero, gameObject.transform.rotation);
			this.EnableSustainObjects[i].SetActive(false);
			this.EnableSustainObjects[i].transform.parent = base.transform;
			SpriteRenderer[] componentsInChildren = this.EnableSustainObjects[i].GetComponentsInChildren<SpriteRenderer>();
			this.SustainBodyRenderers[i] = componentsInChildren[0];
			this.SustainBodyRenderers[i].sortingOrder = -1000;
			this.SustainBodyRenderers[i].size = vector;
			this.SustainCapRenderers[i] = componentsInChildren[1];
			this.SustainCapRenderers[i].sortingOrder = -999;
			this.SustainCapRenderers[i].size = vector2;
		}
		this.OpenSustainObjects = new GameObject[this.MaxOpenSustainCount];
		GameObject gameObject2 = Resources.Load("Prefabs/Gameplay/Notes/Open_Sustain") as GameObject;
		this.OpenBodyRenderers = new SpriteRenderer[this.MaxOpenSustainCount];
		this.OpenCapRenderers = new SpriteRenderer[this.MaxOpenSustainCount];
		for (int j = 0; j < this.OpenSustainObjects.Length; j++)
		{
			this.OpenSustainObjects[j] = UnityEngine.Object.Instantiate<GameObject>(gameObject2, Vector3.zero, gameObject2.transform.rotation);
			this.OpenSustainObjects[j].SetActive(false);
			this.OpenSustainObjects[j].transform.parent = base.transform;
			SpriteRenderer[] componentsInChildren2 = this.OpenSustainObjects[j].GetComponentsInChildren<SpriteRenderer>();
			this.OpenBodyRenderers[j] = componentsInChildren2[0];
			this.OpenBodyRenderers[j].sortingOrder = -1000;
			this.OpenBodyRenderers[j].size = vector3;
			this.OpenCapRenderers[j] = componentsInChildren2[1];
			this.OpenCapRenderers[j].sortingOrder = -999;
			this.OpenCapRenderers[j].size = vector4;
		}
	}

	private bool CheckOpenSustainPoolFull()
	{
		// Open tails share the same end-of-list test as the other pools, so no open sustain is
		// drawn once the cursor has passed the last note.
		return _openNoteCount >= MaxOpenSustainCount || !(_noteIndex < _noteTotal);
	}

	protected override void Update()
	{
		if (basePlayer.Notes == null)
		{
			return;
		}
		for (int i = 0; i < 6; i++)
		{
			// Eases each of the six entries back up to 1 at 20 units per second; Min caps any
			// value above 1.
			gameManager.sustainProperties.SustainPropertiesArray[i] = Mathf.Min(1f, Mathf.MoveTowards(gameManager.sustainProperties.SustainPropertiesArray[i], 1f, Time.deltaTime * 20f));
		}
		// Scroll position freezes while paused; the sustain shaders receive it each frame.
		scrollPosition += Time.deltaTime * ((NumericGameSetting<int>)basePlayer.profile.noteSpeed).CurrentValue * (gameManager.IsPaused ? 0f : 1f);
		UpdateVisibleRange();
		// Slots are refilled from zero every frame, and notes before activeNoteCount are never
		// looked at again.
		_noteIndex = activeNoteCount;
		_noteCount = 0;
		_susNoteCount = 0;
		_openNoteCount = 0;
		_noteTotal = basePlayer.Notes.Count;
		while (true)
		{
			if (CheckNotePoolFull())
			{
				break;
			}
			ChartNote chartValue = basePlayer.Notes[_noteIndex];
			// Stops at the first note whose time is at least scrollRatio ahead of now, as later
			// notes are off the far end.
			if (chartValue.Time - gameManager.CurrentTime >= scrollRatio)
			{
				break;
			}
			// Only the front note can retire: once its end is before visibleStart, activeNoteCount
			// moves past it for good. A finished note behind a still-visible one is drawn until it
			// reaches the front.
			if (_noteIndex == activeNoteCount && chartValue.Time + chartValue.Length < visibleStart)
			{
				activeNoteCount++;
				_noteIndex = activeNoteCount;
			}
			else if (chartValue.ForcedHopo && !chartValue.ForcedStrum)
			{
				_noteIndex++;
			}
			else
			{
				if (!chartValue.IsTrill)
				{
					float num2 = ChartLookup.TimeToPosition(chartValue.Time, gameManager.CurrentTime, ScrollOffset, NoteSpeed);
					// Forced notes get a sustain but no head here.
					if (!chartValue.IsForced)
					{
						PlaceNotes(chartValue, num2);
					}
					if (chartValue.Length > 0f)
					{
						DrawSustainHeads(chartValue, num2);
					}
				}
				_noteIndex++;
			}
		}
		// Held notes are drawn after the scan, so their tails take the pool slots left over, as
		// many as there are.
		if (Notes != null)
		{
			foreach (ChartNote heldNote in Notes)
			{
				// Every tail is placed at the strike line; only its length changes with time.
				PositionSustainHeads(heldNote, new Vector3(0f, 0f, ScrollOffset + 0.09f));
			}
		}
		// Objects at or past each counter are hidden, which clears whatever was used last frame
		// and not this one.
		BaseNoteRenderer.HideNotesFrom(noteObjects, _noteCount);
		BaseNoteRenderer.HideNotesFrom(EnableSustainObjects, _susNoteCount);
		BaseNoteRenderer.HideNotesFrom(OpenSustainObjects, _openNoteCount);
	}

	private bool CheckSustainPoolFull()
	{
		return _susNoteCount >= MaxSustainCount || !(_noteIndex < _noteTotal);
	}

	protected void PositionSustainHeads(ChartNote note, Vector3 pieceXPosition)
	{
		// When paused the tail shows only the time still left to hold; otherwise it shows the
		// note's full length.
		float num = (gameManager.IsPaused ? note.EndTime - (float)gameManager.CurrentTime : note.Length) * NoteSpeed;
		ChartLookup.LaneBitEnumerator chordEnumerator = ChartLookup.GetLanes(note.Buttons).GetEnumerator();
		while (chordEnumerator.MoveNext())
		{
			byte b = (byte)chordEnumerator.Current;
			bool flag = (note.Buttons & 64) != 0;
			// Only capacity is tested here, since the scan cursor has already reached its end by
			// the time held notes are drawn.
			if (flag ? _openNoteCount >= MaxOpenSustainCount : _susNoteCount >= MaxSustainCount)
			{
				break;
			}
			if (flag)
			{
				GameObject gameObject = OpenSustainObjects[_openNoteCount];
				gameObject.SetActive(!modChartActive);
				SpriteRenderer spriteRenderer = OpenBodyRenderers[_openNoteCount];
				SpriteRenderer spriteRenderer2 = OpenCapRenderers[_openNoteCount];
				spriteRenderer2.enabled = true;
				pieceXPosition.x = 0f;
				gameObject.transform.localPosition = pieceXPosition;
				spriteRenderer.sprite = Sustains[4];
				if (basePlayer.isStarPowerActive)
				{
					spriteRenderer2.color = Colors.HighwayColor;
					spriteRenderer.color = Colors.HighwayColor;
				}
				else if (note.HasStarPower && ((BaseGuitarPlayer)basePlayer).rockMeterValue > 0f)
				{
					Color highwayColor = (basePlayer.isStarPowerActive ? Colors.StarPowerAltColor : Colors.StarPowerColor);
					spriteRenderer2.color = highwayColor;
					spriteRenderer.color = highwayColor;
				}
				else
				{
					spriteRenderer2.color = Colors.OpenSustainColor;
					spriteRenderer.color = Colors.OpenSustainColor;
				}
				_openNoteCount++;
			}
			else
			{
				GameObject gameObject2 = EnableSustainObjects[_susNoteCount];
				gameObject2.SetActive(!modChartActive);
				SpriteRenderer spriteRenderer3 = SustainBodyRenderers[_susNoteCount];
				SpriteRenderer spriteRenderer4 = SustainCapRenderers[_susNoteCount];
				spriteRenderer4.enabled = true;
				pieceXPosition.x = firstNoteXPos + laneSpacing * b;
				gameObject2.transform.localPosition = pieceXPosition;
				spriteRenderer3.sprite = Sustains[3];
				if (basePlayer.isStarPowerActive)
				{
					spriteRenderer3.color = Colors.HighwayColor;
				}
				else if (note.HasStarPower && ((BaseGuitarPlayer)basePlayer).rockMeterValue > 0f)
				{
					spriteRenderer3.color = (basePlayer.isStarPowerActive ? Colors.StarPowerAltColor : Colors.StarPowerColor);
				}
				else
				{
					spriteRenderer3.color = Colors.NotesColor[(int)b];
				}
				// The cap takes whatever color the body was just given.
				spriteRenderer4.color = spriteRenderer3.color;
				_susNoteCount++;
			}
			int num2;
			if (!flag)
			{
				num2 = (int)b;
			}
			else
			{
				// Open notes are passed as lane 5 to FretMath.GetLane, while GetLaneIndex reports
				// open as 6.
				num2 = 5;
			}
			int num3 = FretMath.GetLane(num2, basePlayer.profile.instrument);
			float num4 = ((BaseGuitarPlayer)basePlayer).whammyValue;
			if (GamepadMode)
			{
				// With a gamepad, whammy in either direction counts as a positive value.
				num4 = Mathf.Abs(num4);
			}
			gameManager.sustainProperties.SetSustainProperties(num3, num4);
			SpriteRenderer spriteRenderer6;
			Vector4 uvProperties;
			if (flag)
			{
				// The counter was already advanced above, so the slot just filled is at count
				// minus one.
				spriteRenderer6 = OpenCapRenderers[_openNoteCount - 1];
				uvProperties = _reversedUVProperties;
			}
			else
			{
				spriteRenderer6 = SustainCapRenderers[_susNoteCount - 1];
				uvProperties = TailUvRect;
			}
			// Held tails carry the mapped lane in x, unlike scrolling open sustains, which send a
			// fixed 1.
			Vector4 vector = new Vector4((float)num3, num, scrollPosition, (gameManager.sustainProperties.SustainOscillations + gameManager.sustainProperties.Magnitude) / 1024f);
			spriteRenderer6.GetPropertyBlock(SustainPropertyBlock);
			SustainPropertyBlock.SetVector(SustainPropertyId, vector);
			SustainPropertyBlock.SetVector(UvPropertyId, uvProperties);
			spriteRenderer6.SetPropertyBlock(SustainPropertyBlock);
			if (flag)
			{
				spriteRenderer6 = OpenBodyRenderers[_openNoteCount - 1];
				spriteRenderer6.GetPropertyBlock(SustainPropertyBlock);
				SustainPropertyBlock.SetVector(SustainPropertyId, vector);
				// The open body reuses the cap's vector but with the body's own UV rect.
				SustainPropertyBlock.SetVector(UvPropertyId, _openFeedbackUVProperties);
				spriteRenderer6.SetPropertyBlock(SustainPropertyBlock);
			}
			else
			{
				spriteRenderer6 = SustainBodyRenderers[_susNoteCount - 1];
				spriteRenderer6.GetPropertyBlock(SustainPropertyBlock);
				SustainPropertyBlock.SetFloat(TailLengthPropertyId, num);
				spriteRenderer6.SetPropertyBlock(SustainPropertyBlock);
			}
		}
	}

	private void UpdateAltTaps()
	{
		// With a GHL controller, and on the six-fret highway (whose views have no alt head), the
		// note views keep their current head.
		if (basePlayer.profile.IsGHLController || basePlayer is GHLPlayer)
		{
			return;
		}

		// Every pooled view is set from the altTaps option, which also switches it back off when
		// the option is false.
		for (int i = 0; i < noteViews.Length; i++)
		{
			((NoteContainer)noteViews[i]).UseAltHead = (bool)basePlayer.profile.altTaps;
		}
	}

	protected override int GetLaneIndex(ushort buttons)
	{
		// Maps single-bit masks to lane indices; open maps to 6, and any other mask, chords
		// included, gives -1.
		switch (buttons)
		{
		case 1:
			return 0;
		case 2:
			return 1;
		case 4:
			return 2;
		case 8:
			return 3;
		case 16:
			return 4;
		case 64:
			return 6;
		default:
			return -1;
		}
	}

	/// <summary>
	/// Pool sizes; CreatePools sizes its arrays from these, so changing them after SpawnNotes has
	/// no effect.
	/// </summary>
	protected int MaxSustainCount = 250;

	protected int MaxOpenSustainCount = 50;

	/// <summary>
	/// Shader property IDs are looked up once per instance and reused for every property-block
	/// write.
	/// </summary>
	protected int SustainPropertyId = Shader.PropertyToID("_uSustainProperties");

	protected int UvPropertyId = Shader.PropertyToID("_uUVProperties");

	protected int TailLengthPropertyId = Shader.PropertyToID("_TailLength");
}
