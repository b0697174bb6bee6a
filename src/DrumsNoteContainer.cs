/*
 * Draws one drum note from four layered sprite renderers (head, body, animation, overlay), picking
 * sprites, colors, draw order and scale from the note's flags, its lane and whether star power is
 * active. Callers first supply a scale and a ColorProfile through any of the setters or the
 * interface properties, which all write the same two fields. The interface's ShowHoldNote then
 * forwards to ConfigureSpecialNote, which resets every renderer and rebuilds it. Start must have
 * run so the two sorting layer IDs are resolved. Animated sprites come from arrays indexed by the
 * shared NoteAnimator.CurrentNoteFrame, so each array needs an entry for every frame that value
 * can take.
 */
using Strike.Scripts.Engine;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// ExecuteAlways makes Unity run Start in edit mode as well, so the layer IDs are also resolved for
/// notes shown in the editor.
/// </summary>
[ExecuteAlways]
public class DrumsNoteContainer : MonoBehaviour, INoteRenderer, IColorCombo
{
    public Sprite DefaultHeadSprite;
    public Sprite DefaultBodySprite;
    public Sprite AltBodySprite;
    public Sprite PlainHeadSprite;
    /// <summary>
    /// Each sprite array here is indexed by NoteAnimator.CurrentNoteFrame, one sprite per animation
    /// frame.
    /// </summary>
    public Sprite[] OverlayNoteSprites;
    public Sprite[] BodyNoteSprites;
    public Sprite[] DefaultAnimSprites;
    public Sprite[] OverlayHeadSprites;

    public Sprite ShortHeadSprite;
    public Sprite AltHeadSprite;

    public Sprite LongHeadSprite;
    public Sprite BodyFlatSprite;
    public Sprite HeadFlatSprite;
    public Sprite BodyHoldSprite;

    public Sprite[] HeadArraySprites;
    public Sprite[] AnimArraySprites;

    public Sprite SimpleHeadSprite;
    public Sprite SimpleBodySprite;
    public Sprite RollBodySprite;
    public Sprite RollHeadSprite;

    public Sprite[] OverlayAltSprites;
    public Sprite[] BodyArraySprites;

    public Sprite[] OverlayArraySprites;

    public Sprite SpecialHeadSprite;
    public Sprite SpecialBodySprite;

    public Sprite[] HighlightSprites;
    public Sprite[] AnimSprites;

    /// <summary>
    /// Its layer is switched on each call between the kick layer and the notes layer; the
    /// sortingOrder values set on the four renderers rank them within this group.
    /// </summary>
    public SortingGroup NoteSortingGroup;
    /// <summary>
    /// Read only at the end of ConfigureSpecialNote: with a note flagged IsDrumActivation it
    /// doubles body and animation colors and replaces the head color.
    /// </summary>
    public bool IsBoosted;

    [SerializeField] protected SpriteRenderer Head;
    [SerializeField] protected SpriteRenderer Body;
    [SerializeField] protected SpriteRenderer Anim;
    [SerializeField] protected SpriteRenderer Overlay;

    /// <summary>
    /// Resolved by name in Start; before Start runs both hold 0.
    /// </summary>
    private int kickLayerId;
    private int notesLayerId;

    void Start()
    {
        kickLayerId = SortingLayer.NameToID("Kick / Open Notes");
        notesLayerId = SortingLayer.NameToID("Notes");
    }

    /// <summary>
    /// Base local scale applied on each configure; unmuted ghost notes are drawn at 0.85 of it.
    /// </summary>
    private Vector3 noteScale;
    public Vector3 NoteScale {
        get { return noteScale; }
        set { noteScale = value; }
    }

    /// <summary>
    /// The four Set*Scale methods and both getters all read or write the same noteScale field, so
    /// whichever setter is called last wins.
    /// </summary>
    public void SetPivotScale(Vector3 value) {
        noteScale = value;
    }

    public void SetAnchorScale(Vector3 value) {
        noteScale = value;
    }

    public void SetOffsetScale(Vector3 value) {
        noteScale = value;
    }

    public void SetRootScale(Vector3 value) {
        noteScale = value;
    }

    public Vector3 GetPivotScale() {
        return noteScale;
    }

    public Vector3 GetRootScale() {
        return noteScale;
    }

    /// <summary>
    /// Every configure reads its non-white colors from this profile, so it must be assigned before
    /// ConfigureSpecialNote is called.
    /// </summary>
    private ColorProfile palette;
    public ColorProfile Palette {
        get {
            return palette;
        }
        set {
            palette = value;
        }
    }

    public ColorProfile GetPalette() {
        return palette;
    }

    /// <summary>
    /// The plain, Copy and Ref variants all return or store the same field with no extra work.
    /// </summary>
    public ColorProfile GetPaletteCopy() {
        return palette;
    }

    public ColorProfile GetPaletteRef() {
        return palette;
    }

    public void SetPalette(ColorProfile value) {
        palette = value;
    }

    public void SetPaletteCopy(ColorProfile value) {
        palette = value;
    }

    public void SetPaletteRef(ColorProfile value) {
        palette = value;
    }

    ColorProfile INoteRenderer.Colors {
        set { palette = value; }
    }

    /// <summary>
    /// Write-only scale entry of the interface; it sets the same field as NoteScale.
    /// </summary>
    Vector3 INoteRenderer.ʸˀʿʾʿʹʾʳʺʿʷ {
        set { noteScale = value; }
    }

    /// <summary>
    /// Interface entry point; forwards all of its arguments unchanged.
    /// </summary>
    void INoteRenderer.ShowHoldNote(Vector3 position, int lane, ChartNote note, bool spActive, bool flag) {
        ConfigureSpecialNote(position, lane, note, spActive, flag);
    }

    /// <summary>
    /// When true, the note's ghost and accent flags are ignored throughout, so the note keeps its
    /// regular sprites, full alpha and full scale.
    /// </summary>
    public bool IsMuted;
    /// <summary>
    /// Chooses the hold sprite set only inside the colored-fret branch; lane 4 and cymbal notes
    /// ignore it.
    /// </summary>
    public bool IsHoldNote;

    /// <summary>
    /// Rebuilds the note on each call. All four renderers are cleared to no sprite and white and
    /// the scale is reset. One of three branches then picks sprites: lane 4, notes with
    /// HasColoredFret, or all others. The last two then get ghost fading and boost. A layer a
    /// branch gives no sprite stays empty, which is how it is hidden.
    /// </summary>
    public void ConfigureSpecialNote(Vector3 position, int lane, ChartNote note, bool spActive, bool option = false) {
        transform.localPosition = position;
        // Clearing first matters because the same object is reconfigured repeatedly; otherwise
        // sprites and tints from the previous note would stay on layers the new branch does not
        // set.
        Body.sprite = null;
        Overlay.sprite = null;
        Anim.sprite = null;
        Head.sprite = null;
        Body.color = Color.white;
        Anim.color = Color.white;
        Head.color = Color.white;
        Overlay.color = Color.white;
        transform.localScale = NoteScale;
        // Lane 4 uses its own sorting layer with the overlay above the head. Every path in it
        // returns early, so the ghost scaling and boost below never reach it.
        if (lane == 4) {
            NoteSortingGroup.sortingLayerID = kickLayerId;
            Head.sortingOrder = 0;
            Anim.sortingOrder = -1;
            Body.sortingOrder = -2;
            Overlay.sortingOrder = 1;
            Body.sprite = SpecialBodySprite;
            Head.sprite = SpecialHeadSprite;
            Anim.sprite = AnimSprites[NoteAnimator.CurrentNoteFrame];
            if (note.HasStarPower) {
                Overlay.sprite = HighlightSprites[NoteAnimator.CurrentNoteFrame];
                Overlay.color = Palette.DrumsNoteKickOverlaySpPhrase;
            }
            // Phrase plus active star power gives the PhraseActive colors, active only gives
            // SpActive, phrase only gives SpPhrase, and neither gives the plain kick colors; the
            // head stays white.
            if (spActive) {
                if (note.HasStarPower) {
                    Anim.color = Palette.DrumNoteAnimKickSpPhraseActive;
                    Body.color = Palette.DrumNoteKickSpPhraseActive;
                    return;
                }
                Anim.color = Palette.DrumNoteAnimKickSpActive;
                Body.color = Palette.DrumNoteKickSpActive;
                return;
            }
            if (note.HasStarPower) {
                Anim.color = Palette.DrumNoteAnimKickSpPhrase;
                Body.color = Palette.DrumNoteKickSpPhrase;
                return;
            }
            Anim.color = Palette.DrumNoteAnimKick;
            Body.color = Palette.DrumNoteKick;
            return;
        }
        NoteSortingGroup.sortingLayerID = notesLayerId;
        Head.sortingOrder = 0;
        Anim.sortingOrder = -1;
        Body.sortingOrder = -2;
        // Overlay order -3 puts it behind the body; later branches raise it to -1 or 1 when it
        // must show above.
        Overlay.sortingOrder = -3;
        if (note.HasColoredFret) {
            // Hold notes: an unmuted ghost wins over accent, and only the plain case fills the
            // animation layer.
            if (IsHoldNote) {
                if (!IsMuted && note.IsDrumGhost) {
                    Body.sprite = BodyHoldSprite;
                    Head.sprite = HeadFlatSprite;
                } else if (!IsMuted && note.IsDrumAccent) {
                    Body.sprite = BodyFlatSprite;
                    Head.sprite = HeadArraySprites[NoteAnimator.CurrentNoteFrame];
                } else {
                    Body.sprite = BodyFlatSprite;
                    Anim.sprite = AnimArraySprites[NoteAnimator.CurrentNoteFrame];
                    Head.sprite = LongHeadSprite;
                }
                // Only star power notes tint the head here. In a phrase that is not active, body
                // and animation share the anim phrase color while the head gets the non-anim
                // phrase color.
                if (note.HasStarPower) {
                    Body.color = spActive ? Palette.DrumNoteAnimTomSpPhraseActive : Palette.DrumNoteAnimTomSpPhrase;
                    Anim.color = spActive ? Palette.DrumNoteAnimTomSpPhraseActive : Palette.DrumNoteAnimTomSpPhrase;
                    Head.color = spActive ? Palette.DrumNoteAnimTomSpPhraseActive : Palette.DrumNoteTomSpPhrase;
                } else if (spActive) {
                    Anim.color = Palette.DrumNoteAnimTomSpActive;
                    Body.color = Palette.DrumNoteTomSpActive;
                } else {
                    // lane indexes the per-lane color arrays directly, so it must be a valid index
                    // into DrumNoteTomColors and DrumNoteAnimTomColors.
                    Body.color = Palette.DrumNoteTomColors[lane];
                    Anim.color = Palette.DrumNoteAnimTomColors[lane];
                }
            } else {
                // Star power tap notes draw animated body and overlay frames, with the overlay
                // raised to -1, above the body. The head sprite is chosen ghost first, then
                // accent, then plain.
                if (note.HasStarPower) {
                    if (!IsMuted && note.IsDrumGhost) {
                        Head.sprite = ShortHeadSprite;
                    } else if (!IsMuted && note.IsDrumAccent) {
                        Head.sprite = OverlayHeadSprites[NoteAnimator.CurrentNoteFrame];
                    } else {
                        Head.sprite = PlainHeadSprite;
                    }
                    Body.sprite = BodyNoteSprites[NoteAnimator.CurrentNoteFrame];
                    Overlay.sprite = OverlayNoteSprites[NoteAnimator.CurrentNoteFrame];
                    Overlay.sortingOrder = -1;
                    if (spActive) {
                        Overlay.color = Palette.DrumNoteAnimTomSpPhraseActive;
                        Body.color = Palette.DrumNoteTomSpPhraseActive;
                    } else {
                        Overlay.color = Palette.DrumNoteAnimTomSpPhrase;
                        Body.color = Palette.DrumNoteTomColors[lane];
                    }
                } else {
                    if (!IsMuted && note.IsDrumGhost) {
                        Body.sprite = AltBodySprite;
                        Head.sprite = AltHeadSprite;
                    } else {
                        Body.sprite = DefaultBodySprite;
                        Anim.sprite = DefaultAnimSprites[NoteAnimator.CurrentNoteFrame];
                        Head.sprite = DefaultHeadSprite;
                    }
                    // Accent adds an animated overlay above the head (order 1), over either the
                    // ghost or the default sprites.
                    if (!IsMuted && note.IsDrumAccent) {
                        Overlay.sprite = OverlayHeadSprites[NoteAnimator.CurrentNoteFrame];
                        Overlay.sortingOrder = 1;
                    }
                    Overlay.color = Color.white;
                    if (spActive) {
                        Body.color = Palette.DrumNoteTomSpActive;
                        Anim.color = Palette.DrumNoteAnimTomSpActive;
                    } else {
                        Body.color = Palette.DrumNoteTomColors[lane];
                        Anim.color = Palette.DrumNoteAnimTomColors[lane];
                    }
                }
                // Heads of tap notes are left untinted on every path.
                Head.color = Color.white;
            }
        } else {
            // Notes without HasColoredFret use the cymbal sprites and the Cym palette entries.
            if (note.HasStarPower) {
                Overlay.sortingOrder = 1;
                Body.sprite = SimpleBodySprite;
                Head.sprite = SimpleHeadSprite;
                Overlay.sprite = OverlayAltSprites[NoteAnimator.CurrentNoteFrame];
                if (spActive) {
                    Overlay.color = Palette.DrumNoteAnimCymSpPhraseActive;
                    Body.color = Palette.DrumNoteCymSpPhraseActive;
                } else {
                    Overlay.color = Palette.DrumNoteAnimCymSpPhrase;
                    Body.color = Palette.DrumNoteCymColors[lane];
                }
            } else {
                if (!IsMuted && note.IsDrumGhost) {
                    Head.sprite = RollHeadSprite;
                    Body.sprite = RollBodySprite;
                } else {
                    Head.sprite = SimpleHeadSprite;
                    Body.sprite = SimpleBodySprite;
                    Anim.sprite = BodyArraySprites[NoteAnimator.CurrentNoteFrame];
                }
                Overlay.color = Color.white;
            }
            // Accent replaces any star power overlay sprite set above but keeps the overlay color
            // already chosen.
            if (!IsMuted && note.IsDrumAccent) {
                Overlay.sprite = OverlayArraySprites[NoteAnimator.CurrentNoteFrame];
                Overlay.sortingOrder = 1;
            }
            // This block runs after the branch above for every cymbal case, so its Body and Anim
            // colors are the ones drawn.
            if (spActive) {
                Body.color = note.HasStarPower ? Palette.DrumNoteCymSpPhraseActive : Palette.DrumNoteCymSpActive;
                Anim.color = Palette.DrumNoteAnimCymSpActive;
            } else {
                Body.color = Palette.DrumNoteCymColors[lane];
                Anim.color = Palette.DrumNoteAnimCymColors[lane];
            }
        }
        // Unmuted ghost notes shrink and fade: with NoteScale (1, 1, 1) the scale becomes (0.85,
        // 0.85, 0.85). Head alpha becomes 0.85, and body, animation and overlay alpha become 1, or
        // 0.75 in a star power phrase. Only alpha changes, so the RGB chosen above is kept.
        if (!IsMuted && note.IsDrumGhost) {
            transform.localScale = NoteScale * 0.85f;
            float alpha = 1f;
            if (note.HasStarPower) {
                alpha = 0.75f;
            }
            Color color = Head.color;
            color.a = 0.85f;
            Head.color = color;
            color = Anim.color;
            color.a = alpha;
            Anim.color = color;
            color = Body.color;
            color.a = alpha;
            Body.color = color;
            color = Overlay.color;
            color.a = alpha;
            Overlay.color = color;
        }
        // Multiplying a Color by a float scales all four channels, alpha included: a body of (0.5,
        // 0.2, 0.1, 0.75) becomes (1, 0.4, 0.2, 1.5). The head then takes the tom or cymbal
        // SpActive color doubled, replacing the head color set earlier.
        if (IsBoosted && note.IsDrumActivation) {
            Body.color *= 2f;
            Anim.color *= 2f;
            if (note.HasColoredFret) {
                Head.color = Palette.DrumNoteTomSpActive * 2f;
                return;
            }
            Head.color = Palette.DrumNoteCymSpActive * 2f;
        }
    }
}
