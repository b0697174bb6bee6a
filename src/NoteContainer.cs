/*
 * Positions a pooled note object and chooses the sprites, tints and sorting orders for its head,
 * body, animation and overlay renderers from the note's flags and the current star-power state.
 * Each public Show method first sets the local position and then routes to either an open-note
 * painter or a fret-note painter. Animation frames are read from shared NoteAnimator frame
 * counters. Every painter reads the color profile, so the profile must be assigned through
 * SetColorSet, ColorSet or an interface property before any Show call. NoteColors holds static
 * palettes alongside.
 */
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using Newtonsoft.Json;
using Strike.Scripts.Engine;

/// <summary>
/// Fixed palettes with different lengths: SixLaneColors has six entries, PastelColors and
/// StandardColors five, BrightColors and SoftColors four. An index valid for one palette can fall
/// outside another.
/// </summary>
public static class NoteColors
{
    public static readonly UnityEngine.Color[] SixLaneColors = new UnityEngine.Color[]
{
    new UnityEngine.Color(0f, 1f, 0f),
    new UnityEngine.Color(1f, 0f, 0f),
    new UnityEngine.Color(1f, 1f, 0f),
    new UnityEngine.Color(0f, 0.541f, 1f),
    new UnityEngine.Color(1f, 0.702f, 0f),
    new UnityEngine.Color(0.733f, 0f, 1f),
};
    public static readonly UnityEngine.Color[] PastelColors = new UnityEngine.Color[]
{
    new UnityEngine.Color(0f, 1f, 0f),
    new UnityEngine.Color(1f, 0.549f, 0.549f),
    new UnityEngine.Color(1f, 1f, 0.345f),
    new UnityEngine.Color(0.47f, 0.823f, 1f),
    new UnityEngine.Color(1f, 0.749f, 0.16f),
};
    public static readonly UnityEngine.Color[] BrightColors = new UnityEngine.Color[]
{
    new UnityEngine.Color(1f, 0.275f, 0.392f),
    new UnityEngine.Color(1f, 0.9f, 0.196f),
    new UnityEngine.Color(0.117f, 0.392f, 1f),
    new UnityEngine.Color(0f, 1f, 0f),
};
    public static readonly UnityEngine.Color[] SoftColors = new UnityEngine.Color[]
{
    new UnityEngine.Color(1f, 0.549f, 0.549f),
    new UnityEngine.Color(1f, 0.94f, 0.36f),
    new UnityEngine.Color(0.38f, 0.62f, 1f),
    new UnityEngine.Color(0.65f, 1f, 0.486f),
};
    public static readonly UnityEngine.Color[] StandardColors = new UnityEngine.Color[]
{
    new UnityEngine.Color(0f, 1f, 0f),
    new UnityEngine.Color(1f, 0f, 0f),
    new UnityEngine.Color(1f, 1f, 0f),
    new UnityEngine.Color(0f, 0.776f, 1f),
    new UnityEngine.Color(1f, 0.827f, 0.235f),
};
    public static readonly UnityEngine.Color CyanColor = new UnityEngine.Color(0.0f, 1.0f, 1.0f);
    public static readonly UnityEngine.Color WhiteColor = new UnityEngine.Color(1.0f, 1.0f, 1.0f);
    public static readonly UnityEngine.Color LightCyanColor = new UnityEngine.Color(0.321f, 1.0f, 1.0f);
    public static readonly UnityEngine.Color MintColor = new UnityEngine.Color(0.49f, 1.0f, 0.843f);
    public static readonly UnityEngine.Color AquaMintColor = new UnityEngine.Color(0.49f, 1f, 0.843f);
    public static readonly UnityEngine.Color TealColor = new UnityEngine.Color(0.0f, 0.569f, 0.471f);
    public static readonly UnityEngine.Color CyanAccentColor = new UnityEngine.Color(0.0f, 1.0f, 1.0f);
    public static readonly UnityEngine.Color OrangeRedColor = new UnityEngine.Color(1f, 0.275f, 0f);
    public static readonly UnityEngine.Color YellowColor = new UnityEngine.Color(1f, 1f, 0f);
    public static readonly UnityEngine.Color PurpleColor = new UnityEngine.Color(0.86f, 0.2f, 0.98f);
    public static readonly UnityEngine.Color PeachColor = new UnityEngine.Color(1.0f, 0.808f, 0.5255f);
}
public class NoteContainer : UnityEngine.MonoBehaviour, INoteRenderer, IColorCombo
{
    public UnityEngine.Sprite PlainHeadSprite;
    public UnityEngine.Sprite HopoHeadSprite;
    public UnityEngine.Sprite OpenHeadSprite;
    public UnityEngine.Sprite PlainBodySprite;
    public UnityEngine.Sprite BlankBodySprite;
    public UnityEngine.Sprite StandardHeadSprite;
    public UnityEngine.Sprite AltHeadSprite;
    public UnityEngine.Sprite SpecialHeadSprite;
    public UnityEngine.Sprite ResetBodySprite;
    public UnityEngine.Sprite ResetHeadSprite;
    public UnityEngine.Sprite HopoMarkSprite;
    public UnityEngine.Sprite[] IdleAnimSprites;
    public UnityEngine.Sprite[] MissAnimSprites;
    public UnityEngine.Sprite[] BodySprites;
    public UnityEngine.Sprite[] HopoAnimSprites;
    public UnityEngine.Sprite[] HopoBodySprites;
    public UnityEngine.Sprite[] LoopAnimSprites;
    /// <summary>
    /// One backing value shared by ReadAnchor, ReadLocalAnchor, AnchorPosition and the explicit
    /// interface setter, so a write through any of them is visible to all.
    /// </summary>
    private UnityEngine.Vector3 anchorPosition;
    /// <summary>
    /// Backing store for ColorSet, GetColorSet, SetColorSet and both interface palettes. The
    /// painters dereference it directly, so it must be non-null before a note is shown.
    /// </summary>
    private ColorProfile colorSet;
    //Vis
    [UnityEngine.SerializeField] protected UnityEngine.SpriteRenderer Head;
    [UnityEngine.SerializeField] protected UnityEngine.SpriteRenderer Body;
    [UnityEngine.SerializeField] protected UnityEngine.SpriteRenderer Anim;
    /// <summary>
    /// Overlay renderer for the mark on open notes. Fret painters clear it, and open painters set
    /// or clear it depending on IsHopoOrTap.
    /// </summary>
    [UnityEngine.SerializeField] protected UnityEngine.SpriteRenderer Open_HOPO; //Slider open tap and HOPO
    public ChartNote NoteInfo;
    /// <summary>
    /// When true, tap notes use the alternate head sprites: AltHeadSprite with star power and
    /// HopoHeadSprite without.
    /// </summary>
    public bool UseAltHead;
    /// <summary>
    /// The position is applied before the branch, so the note moves even on the open path. One
    /// specific Buttons value, or the BaseMenu flag together with a random roll, selects open
    /// sprites. The early return keeps the fret painter from overwriting them.
    /// </summary>
    public virtual void ShowNote(UnityEngine.Vector3 position, int lane,
        ChartNote note, bool starPowerActive, bool extraFlag)
    {
        base.transform.localPosition = position;

        if (note.Buttons == -52 || (BaseMenu.ʶʷʽʾʻʾˀˁʷʴˀ == true && UnityEngine.Random.Range(1, -22) == -116))
        {
            ApplyOpenSprites(note, starPowerActive);
            return;
        }
        ApplyFretSprites(lane, note, starPowerActive);
    }

    /// <summary>
    /// Same routing as ShowNote, but matched against its own Buttons value and random range. Fret
    /// notes still go through ApplyFretSprites.
    /// </summary>
    public virtual void ShowSlideNote(UnityEngine.Vector3 position, int lane, 
        ChartNote note, bool starPowerActive, bool extraFlag)
    {
        base.transform.localPosition = position;

        if (note.Buttons == 3 || (BaseMenu.ʶʷʽʾʻʾˀˁʷʴˀ == true && UnityEngine.Random.Range(0, 66) == 26))
        {
            ApplyOpenSprites(note, starPowerActive);
            return;
        }
        ApplyFretSprites(lane, note, starPowerActive);
    }

    public UnityEngine.Vector3 ReadAnchor()
    {
        return anchorPosition;
    }
    /// <summary>
    /// Paints a lane note. With these orders the head draws over the animation, and the animation
    /// draws over the body.
    /// </summary>
    private void ApplyFretSprites(int lane,
        ChartNote note, bool starPowerActive)
    {
        Head.sortingOrder = 0;
        Anim.sortingOrder = -1;
        Body.sortingOrder = -3;
        // For star-power notes, IsHopo is checked before IsTap, so a note with both flags gets
        // SpecialHeadSprite.
        if (note.HasStarPower)
        {
            if (note.IsHopo)
            {
                Head.sprite = SpecialHeadSprite;
            }
            else if (note.IsTap)
            {
                Head.sprite = UseAltHead == true ? AltHeadSprite : StandardHeadSprite;
            }
            else
            {
                Head.sprite = StandardHeadSprite;
            }
            // Both arrays are indexed by the shared sustain frame, so each must hold at least as
            // many sprites as that counter can reach. The same applies to LoopAnimSprites.
            Body.sprite = note.IsTap == true ? HopoBodySprites[NoteAnimator.CurrentSustainFrame] :
                BodySprites[NoteAnimator.CurrentSustainFrame];
            Anim.sprite = LoopAnimSprites[NoteAnimator.CurrentSustainFrame];
            if (starPowerActive == true)
            {
                Anim.color = ColorSet.GuitarNoteAnimSpPhraseActive;
                Body.color = ColorSet.GuitarNoteSpPhraseActive;
            }
            else
            {
                Anim.color = ColorSet.GuitarNoteAnimSpPhrase;
                // Outside active star power, only the animation takes the phrase tint. The body
                // keeps its lane color, so lane must be a valid index into GuitarNoteColors.
                Body.color = ColorSet.GuitarNoteColors[lane];
            }
        }
        else
        {
            Head.color = UnityEngine.Color.white;
            // Tap notes get a blank body and no animation sprite. Other notes get the plain body
            // plus the idle frame. For example, a non-HOPO note in lane 2 outside star power ends
            // with PlainHeadSprite, IdleAnimSprites[CurrentNoteFrame] and body color
            // GuitarNoteColors[2].
            if (note.IsTap)
            {
                Body.sprite = BlankBodySprite;
                Anim.sprite = null;
                if (UseAltHead == true)
                {
                    Head.sprite = HopoHeadSprite;
                }
                else
                {
                    Head.sprite = PlainHeadSprite;
                }
            }
            else
            {
                Body.sprite = PlainBodySprite;
                Anim.sprite = IdleAnimSprites[NoteAnimator.CurrentNoteFrame];
                Head.sprite = note.IsHopo ? OpenHeadSprite : PlainHeadSprite;
            }
            if (starPowerActive == true)
            {
                Anim.color = GetColorSet().GuitarNoteAnimSpActive;
                Body.color = GetColorSet().GuitarNoteSpActive;
            }
            else
            {
                Anim.color = GetColorSet().GuitarNoteAnimColors[lane];
                Body.color = GetColorSet().GuitarNoteColors[lane];
            }
        }
        // Runs on every path, so the head always ends untinted. Clearing the overlay stops a
        // container last painted as an open note from keeping its HOPO mark.
        Head.color = UnityEngine.Color.white;
        Open_HOPO.sprite = null;
    }

    /// <summary>
    /// Uses the open-tap painter, with its raised sorting orders, for the matched Buttons value.
    /// All other notes use the layered fret painter.
    /// </summary>
    public virtual void ShowTapNote(UnityEngine.Vector3 position, int lane,
        ChartNote note, bool starPowerActive, bool extraFlag)
    {
        base.transform.localPosition = position;

        if (note.Buttons == -84 || (BaseMenu.ʶʷʽʾʻʾˀˁʷʴˀ == true && UnityEngine.Random.Range(0, 83) == 9))
        {
            ApplyOpenTapSprites(note, starPowerActive);
            return;
        }
        ApplyLayeredFretSprites(lane, note, starPowerActive);
    }

    public ColorProfile GetColorSet()
    {
        return colorSet;
    }

    public UnityEngine.Vector3 ReadLocalAnchor()
    {
        return anchorPosition;
    }
    /// <summary>
    /// Identical sprite and color choices to ApplyFretSprites. The only difference is the body
    /// order of -2 instead of -3, which still stays under the animation. Colors come through the
    /// ColorSet property, which returns the same field as GetColorSet.
    /// </summary>
    private void ApplyLayeredFretSprites(int lane,
        ChartNote note, bool starPowerActive)
    {
        Head.sortingOrder = 0;
        Anim.sortingOrder = -1;
        Body.sortingOrder = -2;
        if (note.HasStarPower)
        {
            if (note.IsHopo)
            {
                Head.sprite = SpecialHeadSprite;
            }
            else if (note.IsTap)
            {
                Head.sprite = UseAltHead == true ? AltHeadSprite : StandardHeadSprite;
            }
            else
            {
                Head.sprite = StandardHeadSprite;
            }
            Body.sprite = note.IsTap == true ? HopoBodySprites[NoteAnimator.CurrentSustainFrame] :
                BodySprites[NoteAnimator.CurrentSustainFrame];
            Anim.sprite = LoopAnimSprites[NoteAnimator.CurrentSustainFrame];
            if (starPowerActive == true)
            {
                Anim.color = ColorSet.GuitarNoteAnimSpPhraseActive;
                Body.color = ColorSet.GuitarNoteSpPhraseActive;
            }
            else
            {
                Anim.color = ColorSet.GuitarNoteAnimSpPhrase;
                Body.color = ColorSet.GuitarNoteColors[lane];
            }
        }
        else
        {
            Head.color = UnityEngine.Color.white;
            if (note.IsTap)
            {
                Body.sprite = BlankBodySprite;
                Anim.sprite = null;
                if (UseAltHead == true)
                {
                    Head.sprite = HopoHeadSprite;
                }
                else
                {
                    Head.sprite = PlainHeadSprite;
                }
            }
            else
            {
                Body.sprite = PlainBodySprite;
                Anim.sprite = IdleAnimSprites[NoteAnimator.CurrentNoteFrame];
                Head.sprite = note.IsHopo ? OpenHeadSprite : PlainHeadSprite;
            }
            if (starPowerActive == true)
            {
                Anim.color = ColorSet.GuitarNoteAnimSpActive;
                Body.color = ColorSet.GuitarNoteSpActive;
            }
            else
            {
                Anim.color = ColorSet.GuitarNoteAnimColors[lane];
                Body.color = ColorSet.GuitarNoteColors[lane];
            }
        }
        Head.color = UnityEngine.Color.white;
        Open_HOPO.sprite = null;
    }
    /// <summary>
    /// Open-tap variant of ApplyOpenSprites. Body 12 and head 44 place both above the animation at
    /// -1 and the overlay at 1, while the open note painter puts them below.
    /// </summary>
    private void ApplyOpenTapSprites(ChartNote note, bool starPowerActive)
    {
        Body.sprite = ResetBodySprite;
        Body.color = UnityEngine.Color.white;
        Head.sprite = ResetHeadSprite;
        // The head starts with the open tint and is replaced with the active star-power color at
        // the end when starPowerActive is true.
        Head.color = GetColorSet().GuitarNoteOpen;
        Anim.sprite = MissAnimSprites[NoteAnimator.CurrentNoteFrame];
        Body.sortingOrder = 12;
        Head.sortingOrder = 44;
        Anim.sortingOrder = -1;
        Open_HOPO.sortingOrder = 1;
        // Star-power notes switch the animation to the HOPO frames at the sustain frame and tint
        // both body and animation with the phrase color. Other notes keep a white body and the
        // open animation tint.
        if (note.HasStarPower)
        {
            Anim.sprite = HopoAnimSprites[NoteAnimator.CurrentSustainFrame];
            Body.color = GetColorSet().GuitarNoteSpPhrase;
            Anim.color = GetColorSet().GuitarNoteSpPhrase;
        }
        else
        {
            Anim.sprite = MissAnimSprites[NoteAnimator.CurrentNoteFrame];
            Body.color = UnityEngine.Color.white;
            Anim.color = ColorSet.GuitarNoteAnimOpen;
        }
        // The overlay mark appears only for HOPO or tap notes. Otherwise it is cleared, so earlier
        // use leaves no mark behind.
        Open_HOPO.sprite = note.IsHopoOrTap ? HopoMarkSprite : null;
        if (starPowerActive == true)
        {
            Head.color = ColorSet.GuitarNoteSpActive;
        }
    }
    public ColorProfile ColorSet
    {
        get
        {
            return colorSet;
        }
        set
        {
            colorSet = value;
        }
    }
    public UnityEngine.Vector3 AnchorPosition
    {
        get
        {
            return anchorPosition;
        }
        set
        {
            anchorPosition = value;
        }
    }

    public NoteContainer()
        { }

    /// <summary>
    /// Paints an open note. Here the orders stack body -3, head -2, animation -1 and overlay 0, so
    /// the animation draws over the head and the mark draws on top.
    /// </summary>
    private void ApplyOpenSprites(ChartNote note, bool starPowerActive)
    {
        Body.sprite = ResetBodySprite;
        Body.color = UnityEngine.Color.white;
        Head.sprite = ResetHeadSprite;
        Head.color = ColorSet.GuitarNoteOpen;
        Anim.sprite = MissAnimSprites[NoteAnimator.CurrentNoteFrame];
        Body.sortingOrder = -3;
        Head.sortingOrder = -2;
        Anim.sortingOrder = -1;
        Open_HOPO.sortingOrder = 0;
        if (note.HasStarPower)
        {
            Anim.sprite = HopoAnimSprites[NoteAnimator.CurrentSustainFrame];
            Body.color = ColorSet.GuitarNoteSpPhrase;
            Anim.color = ColorSet.GuitarNoteSpPhrase;
        }
        else
        {
            Anim.sprite = MissAnimSprites[NoteAnimator.CurrentNoteFrame];
            Body.color = UnityEngine.Color.white;
            Anim.color = ColorSet.GuitarNoteAnimOpen;
        }
        Open_HOPO.sprite = note.IsHopoOrTap ? HopoMarkSprite : null;
        // Only the head reacts to active star power. The body and animation keep the colors chosen
        // above.
        if (starPowerActive == true)
        {
            Head.color = ColorSet.GuitarNoteSpActive;
        }
    }

    /// <summary>
    /// Hold notes share the open painter with ShowNote and ShowSlideNote but use the layered fret
    /// painter for normal lanes.
    /// </summary>
    public virtual void ShowHoldNote(UnityEngine.Vector3 position, int lane,
        ChartNote note, bool starPowerActive, bool extraFlag)
    {
        base.transform.localPosition = position;

        if (note.Buttons == 64 || (BaseMenu.ʶʷʽʾʻʾˀˁʷʴˀ == true && UnityEngine.Random.Range(0, 40) == 10))
        {
            ApplyOpenSprites(note, starPowerActive);
            return;
        }
        ApplyLayeredFretSprites(lane, note, starPowerActive);
    }

    public void SetColorSet(ColorProfile colors)
    {
        colorSet = colors;
    }

    /// <summary>
    /// The interface setters route through ColorSet, so they write the same field the painters
    /// read.
    /// </summary>
    ColorProfile INoteRenderer.Colors { set => ColorSet = value; }

    ColorProfile IColorCombo.Palette { get => ColorSet; set => ColorSet = value; }

    /// <summary>
    /// Writes the shared anchor that ReadAnchor and ReadLocalAnchor return.
    /// </summary>
    UnityEngine.Vector3 INoteRenderer.ʸˀʿʾʿʹʾʳʺʿʷ { set => AnchorPosition = value; }
}
