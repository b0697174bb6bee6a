/*
 * Abstract Unity component that keeps a fixed pool of note objects and redraws a chart's notes
 * into that pool. Start finds the game manager and fade manager, works out lane spacing, reads
 * note speed and left-handed flip from the player's song options, builds the pool and registers as
 * a fader. UpdateVisibleRange sets visibleStart and visibleEnd, which GetVisibleRange reads, so it
 * has to run first in a frame. RenderNotes fills pool slots from count upward and returns the next
 * free slot. HideNotesFrom can take that slot to deactivate the leftover objects.
 */
using CHNet.Shared.Serializable;
using System.Collections.Generic;
using Strike.Scripts.Engine;
using StrikeCore;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[RequireComponent(typeof(BasePlayer))]
public abstract class BaseNoteRenderer : MonoBehaviour, Fader, IColorCombo
{
    [SerializeField] protected BasePlayer basePlayer;

    protected GameManager gameManager;

    protected int activeNoteCount;

    /// <summary>
    /// Number of note objects SpawnNotes creates, which caps how many note sprites RenderNotes can
    /// show at once.
    /// </summary>
    protected int poolSize = 500;

    [HideInInspector] public float NoteSpeed;

    public float ScrollEnd;

    public float ScrollStart;

    public float ScrollOffset;

    public float NoteWidth;

    public float NoteHeight;

    protected float defaultNoteWidth = 0.25f;

    protected bool modChartActive;

    public GameObject NotePrefab;

    protected GameObject[] noteObjects;

    protected INoteRenderer[] noteViews;

    [Header("Note Positions")]
    [SerializeField] protected float laneCount;

    [SerializeField] protected float firstNoteXPos;

    protected float laneSpacing;

    protected float scrollRatio;

    protected float scrollPosition;

    /// <summary>
    /// visibleStart and visibleEnd are chart times set by UpdateVisibleRange and compared against
    /// note Time and Length in GetVisibleRange.
    /// </summary>
    protected float visibleStart;

    protected float visibleEnd;

    public List<ChartNote> Notes;

    protected TrackFadeManager trackFade;

    public FadeTarget FadeTarget => global::FadeTarget.Notes;

    FadeTarget Fader.FadeTarget => FadeTarget;

    /// <summary>
    /// Fade requests are routed into SetScrollWindow, with near becoming the scroll start and far
    /// the scroll end.
    /// </summary>
    void Fader.ForceFadePosition(float near, float far, float fadeDistance, float fadeCloseDistance) => SetScrollWindow(near, far, fadeDistance, fadeCloseDistance);

    private ColorProfile colors;

    public ColorProfile Colors
    {
        get => colors;
        set => colors = value;
    }

    ColorProfile IColorCombo.Palette { get => Colors; set => Colors = value; }

    protected abstract int GetLaneIndex(ushort note);

    protected abstract Color GetNoteColor(ushort note);

    protected abstract void Update();

    protected virtual void Start()
    {
        gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
        trackFade = GetComponent<TrackFadeManager>();

        // Lanes sit symmetrically around x = 0. For example, firstNoteXPos -1 and laneCount 5 give
        // (2) / 4 = 0.5, so lanes fall at -1, -0.5, 0, 0.5 and 1. A laneCount of 1 divides by
        // zero.
        laneSpacing = (-firstNoteXPos * 2) / (laneCount - 1);

        var songOptions = basePlayer.ʾʵʻʳʷʴʼʲʻʶʷ.ʲʼʽʺʿʹʽʻʵʺʶ;
        NoteSpeed = songOptions.noteSpeed.CurrentValue;

        SpawnNotes();

        if (songOptions.leftyFlip)
        {
            FlipLanes();
        }

        // Needs NoteSpeed to be read first and to be non-zero.
        scrollRatio = (ScrollEnd - ScrollOffset) / NoteSpeed;
        scrollPosition = 0.0f;
        // True only when the chart has a mod chart modifier and the NoModChart modifier is not
        // set.
        modChartActive = gameObject.GetComponent<BasePlayer>().ʾʵʻʳʷʴʼʲʻʶʷ.ʲʼʽʺʿʹʽʻʵʺʶ.HasModChartModifier && !gameObject.GetComponent<BasePlayer>().ʾʵʻʳʷʴʼʲʻʶʷ.ʲʼʽʺʿʹʽʻʵʺʶ.HasModifier(StrikeCore.Modifier.NoModChart);
        trackFade.RegisterFader(this);
    }

    public void SetScrollWindow(float start, float end, float extraStart, float extraEnd)
    {
        ScrollEnd = end;
        ScrollStart = start;
        scrollRatio = (ScrollEnd - ScrollOffset) / NoteSpeed;
    }

    protected virtual void FlipLanes()
    {
        // Negating both values mirrors the lanes. With -1 and 0.5, lane 0 moves from x -1 to x 1,
        // and lane 4 moves from 1 to -1.
        firstNoteXPos *= -1.0f;
        laneSpacing *= -1.0f;
    }

    protected virtual void SpawnNotes()
    {
        noteObjects = new GameObject[poolSize];

        // Every pooled object gets the same scale: a percentage setting multiplied by NoteWidth
        // and NoteHeight.
        float xOffset = GameSettings.ʳʸʶˁʲʲʵˁʶʵˀ.GetFloatPercent * NoteWidth;
        float yOffset = GameSettings.ʳʸʶˁʲʲʵˁʶʵˀ.GetFloatPercent * NoteHeight;
        Vector2 splitNoteScale = new Vector2(xOffset, yOffset);

        noteViews = new INoteRenderer[poolSize];
        for (var i = 0; i < poolSize; i++)
        {
            noteObjects[i] = Object.Instantiate(NotePrefab, Vector3.zero, NotePrefab.transform.rotation);
            noteObjects[i].SetActive(false);
            // Objects start inactive and are parented here, so the localPosition set in
            // RenderNotes is relative to this renderer.
            noteObjects[i].transform.parent = transform;
            noteObjects[i].transform.localScale = splitNoteScale;
            noteViews[i] = noteObjects[i].GetComponent<INoteRenderer>();
            noteViews[i].Colors = Colors;

            // Random.Range with ints excludes 2, so each object has an even chance of getting its
            // y scale negated when the BaseMenu flag is set.
            if (BaseMenu.ʶʷʽʾʻʾˀˁʷʴˀ && Random.Range(0, 2) == 1)
            {
                noteObjects[i].transform.localScale = new Vector2(xOffset, -yOffset);
            }

            // Stores the final scale, which may be flipped, on the view.
            noteViews[i].ʸˀʿʾʿʹʾʳʺʿʷ = noteObjects[i].transform.localScale;
        }
    }

    public virtual void Reset()
    {
        // Pooled objects are left active as they are; only the count and note list are cleared.
        activeNoteCount = 0;
        Notes = null;
    }

    /// <summary>
    /// Returns the first and last indices of notes that overlap the visible window, or (-1, -1) if
    /// there are none or the list is null. The list must be sorted by time, since the scan stops at
    /// the first note starting after visibleEnd. startIndex moves past the notes before the first
    /// visible one that ended before visibleStart, so later calls skip them.
    /// </summary>
    protected (int, int) GetVisibleRange<T>(List<T> notes, ref int startIndex)
        where T : ChartElement
    {
        if (notes == null)
        {
            return (-1, -1);
        }

        int n = -1;
        int n2 = -1;
        for (int i = startIndex; i < notes.Count; i++)
        {
            T t = notes[i];
            if (t.Time > visibleEnd)
            {
                break;
            }

            // Notes that ended before the window but come after the first visible note do not move
            // startIndex, yet still lie inside the returned range. For example, with A at 0..10, B
            // at 1..2 and C at 3..10, and visibleStart 5, the result is (0, 2), which still spans
            // B.
            if (t.Time + t.Length < visibleStart)
            {
                if (n == -1)
                {
                    startIndex++;
                }
                continue;
            }

            if (n == -1)
            {
                n = i;
            }

            n2 = i;
        }

        return (n, n2);
    }

    /// <summary>
    /// count is the first pool slot to fill, and the return value is the slot after the last one
    /// filled. objects and renderers are parallel arrays indexed by slot. One note can fill several
    /// slots, one for each item the wrapper yields. Once the pool is full, remaining notes are
    /// dropped.
    /// </summary>
    protected int RenderNotes<T>(List<T> notes, GameObject[] objects, SpriteRenderer[] renderers,
        int startIndex, int endIndex, int count = 0)
        where T : ChartElement
    {
        if (notes == null)
        {
            return 0;
        }

        int i = objects.Length;
        for (int j = startIndex; j <= endIndex && j < notes.Count; j++)
        {
            if (count >= i)
            {
                break;
            }

            T t = notes[j];
            var wrapper = ChartLookup.ˁʿʸʲʺʳʴʳˁʼʾ(t.Buttons).ʼˀʸʹʴʻʾʶʼʷˁ();
            while (count < i && wrapper.ʿʵʷʻʵʻʷʵʶʺʼ())
            {
                var noteType = (ushort)wrapper.ʹʺʻʴˀʴʶʲʹʳʿ;
                int num3 = GetLaneIndex(noteType);
                objects[count].SetActive(true);

                SpriteRenderer spriteRenderer = renderers[count];
                Vector2 size = spriteRenderer.size;
                size.x = GetNoteWidth(num3);
                // A note with length 0 still gets height 0.25. With Length 0.5 and NoteSpeed 8,
                // the height is 4 + 0.25 = 4.25.
                size.y = t.Length * NoteSpeed + 0.25f;
                spriteRenderer.size = size;

                Color color = GetNoteColor(noteType);
                // Alpha is always 0.75, whatever alpha the subclass color has.
                color.a = 0.75f;
                spriteRenderer.color = color;


                float trackTimePosition =
                    ChartLookup.ʵʹˁʻʶʳʺʾʹʵʿ(t.Time, gameManager.CurrentTime,
                        ScrollOffset, NoteSpeed);
                objects[count].transform.localPosition =
                    GetNotePosition(num3, trackTimePosition);
                count++;
            }
        }

        return count;
    }

    protected virtual Vector3 GetNotePosition(int lane, float position)
    {
        // x comes from the lane, y is always 0, and z carries the position along the track.
        return new Vector3(firstNoteXPos + laneSpacing * lane, 0, position);
    }


    protected virtual float GetNoteWidth(int lane)
    {
        // Subclasses can override this to return a different width per lane.
        return defaultNoteWidth;
    }

    protected void UpdateVisibleRange()
    {
        visibleStart = ChartLookup.ˁʺʷˁʻʹʹʻʼʹʸ(ScrollStart, gameManager.CurrentTime,
            ScrollOffset, NoteSpeed);
        visibleEnd = ChartLookup.ˁʺʷˁʻʹʹʻʼʹʸ(ScrollEnd, gameManager.CurrentTime,
            ScrollOffset, NoteSpeed);
    }

    /// <summary>
    /// Assumes the active objects form a contiguous block from slot 0, as RenderNotes produces, and
    /// stops at the first inactive one. For example, with slots 0 to 9 active and start 6, slots 6
    /// to 9 are hidden and the loop stops at slot 10.
    /// </summary>
    public static void HideNotesFrom(GameObject[] objects, int start)
    {
        for (int i = start; i < objects.Length; i++)
        {
            GameObject gameObject = objects[i];
            if (!gameObject.activeSelf)
            {
                break;
            }

            gameObject.SetActive(false);
        }
    }
}
