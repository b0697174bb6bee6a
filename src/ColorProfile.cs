/*
 * Turns colour settings into ready-to-use colours for guitar, six-fret guitar and drum notes,
 * sustains, strikers, star-power visuals, hit effects and combo tiers, and offers them both as
 * named fields and as lane-indexed tables. ApplySettings reads each setting's CurrentValue, parses
 * it with ChartLookup.ParseColor into the matching named field, and then calls FillColorArrays to
 * copy those fields into the fixed-size arrays by lane index. The properties at the end give the
 * tables or single fields a second set of names. Color is a value type, so the tables hold copies,
 * and a changed colour reaches them only through another ApplySettings.
 */
using UnityEngine;
using StrikeCore;
/// <summary>
/// A new instance has every named field at default(Color) and every table allocated at its fixed
/// length with default entries. Any lookup before the first ApplySettings therefore returns those
/// defaults and does not throw.
/// </summary>
public class ColorProfile
{


    /// <summary>
    /// Six-fret note bodies for the black row; FillColorArrays puts left, middle and right at
    /// NoteColors 0, 1 and 2.
    /// </summary>
    public Color SixFretGuitarNoteBlackLeft;

    public Color SixFretGuitarNoteBlackMiddle;

    public Color SixFretGuitarNoteBlackRight;




    /// <summary>
    /// White row of six-fret note bodies; these go to NoteColors 3, 4 and 5, directly after the
    /// black row.
    /// </summary>
    public Color SixFretGuitarNoteWhiteLeft;

    public Color SixFretGuitarNoteWhiteMiddle;

    public Color SixFretGuitarNoteWhiteRight;




    /// <summary>
    /// Open six-fret note; it takes NoteColors[6], the last of the seven slots.
    /// </summary>
    public Color SixFretGuitarNoteOpen;




    /// <summary>
    /// These six-fret star-power and HOPO note colours are parsed by ApplySettings but copied into
    /// no table, so code reads them only by field name.
    /// </summary>
    public Color SixFretGuitarNoteSpPhrase;

    public Color SixFretGuitarNoteSpPhraseActive;

    public Color SixFretGuitarNoteSpActive;

    public Color SixFretGuitarNoteHopo;



    /// <summary>
    /// Tap note bodies use the same layout as NoteColors: black left/middle/right at TapNoteColors
    /// 0 to 2, white at 3 to 5.
    /// </summary>
    public Color SixFretGuitarNoteTapBlackLeft;

    public Color SixFretGuitarNoteTapBlackMiddle;

    public Color SixFretGuitarNoteTapBlackRight;




    public Color SixFretGuitarNoteTapWhiteLeft;

    public Color SixFretGuitarNoteTapWhiteMiddle;

    public Color SixFretGuitarNoteTapWhiteRight;




    /// <summary>
    /// Open tap note, stored at TapNoteColors[6].
    /// </summary>
    public Color SixFretGuitarNoteTapOpen;




    /// <summary>
    /// Six-fret sustains have one colour per column, with no black/white split, so their table has
    /// four entries: left, middle and right at SustainColors 0 to 2.
    /// </summary>
    public Color SixFretGuitarSustainLeft;

    public Color SixFretGuitarSustainMiddle;

    public Color SixFretGuitarSustainRight;

    /// <summary>
    /// The open sustain sits at SustainColors[3], not 6. For example, an open note's body is
    /// NoteColors[6] while its sustain is SustainColors[3].
    /// </summary>
    public Color SixFretGuitarSustainOpen;



    /// <summary>
    /// Star-power variants of six-fret sustains; none of them is copied into SustainColors.
    /// </summary>
    public Color SixFretGuitarSustainSpPhrase;

    public Color SixFretGuitarSustainSpPhraseActive;

    public Color SixFretGuitarSustainSpActive;



    /// <summary>
    /// Six-fret striker bases have six entries and no open slot: black left/middle/right at
    /// StrikerBaseColors 0 to 2, white at 3 to 5.
    /// </summary>
    public Color SixFretGuitarStrikerBaseBlackLeft;

    public Color SixFretGuitarStrikerBaseBlackMiddle;

    public Color SixFretGuitarStrikerBaseBlackRight;

    public Color SixFretGuitarStrikerBaseWhiteLeft;

    public Color SixFretGuitarStrikerBaseWhiteMiddle;

    public Color SixFretGuitarStrikerBaseWhiteRight;



    /// <summary>
    /// Five-fret guitar note colours; FillColorArrays stores green, red, yellow, blue and orange at
    /// GuitarNoteColors 0 to 4.
    /// </summary>
    public Color GuitarNoteGreen;

    public Color GuitarNoteRed;

    public Color GuitarNoteYellow;

    public Color GuitarNoteBlue;



    /// <summary>
    /// Orange takes index 4 of GuitarNoteColors and open takes index 5, the last slot of the
    /// six-entry table.
    /// </summary>
    public Color GuitarNoteOrange;

    public Color GuitarNoteOpen;



    /// <summary>
    /// Guitar note star-power colours are parsed but copied into no table.
    /// </summary>
    public Color GuitarNoteSpPhraseActive;

    public Color GuitarNoteSpPhrase;

    public Color GuitarNoteSpActive;

    /// <summary>
    /// Note animation colours follow the GuitarNoteColors order, so index 0 is green and index 5 is
    /// open in GuitarNoteAnimColors.
    /// </summary>
    public Color GuitarNoteAnimGreen;

    public Color GuitarNoteAnimRed;

    public Color GuitarNoteAnimYellow;

    public Color GuitarNoteAnimBlue;

    public Color GuitarNoteAnimOrange;

    public Color GuitarNoteAnimOpen;



    /// <summary>
    /// Star-power variants of the note animation; these stay as named fields only.
    /// </summary>
    public Color GuitarNoteAnimSpPhraseActive;

    public Color GuitarNoteAnimSpPhrase;

    public Color GuitarNoteAnimSpActive;



    /// <summary>
    /// Guitar sustain colours fill GuitarSustainColors in the same green-to-open order, indices 0
    /// to 5. NotesColor and OpenSustainColor read that table.
    /// </summary>
    public Color GuitarSustainGreen;

    public Color GuitarSustainRed;

    public Color GuitarSustainYellow;

    public Color GuitarSustainBlue;

    public Color GuitarSustainOrange;

    public Color GuitarSustainOpen;

    /// <summary>
    /// The three star-power sustain colours have no table slot. HighwayColor, StarPowerColor and
    /// StarPowerAltColor read these fields directly.
    /// </summary>
    public Color GuitarSustainSpPhraseActive;

    public Color GuitarSustainSpPhrase;

    public Color GuitarSustainSpActive;



    /// <summary>
    /// Striker cover colours come from settings for five frets only. Slot 5 of
    /// GuitarStrikerCoverColors is always Color.white, because there is no open cover field.
    /// </summary>
    public Color GuitarStrikerCoverGreen;

    public Color GuitarStrikerCoverRed;

    public Color GuitarStrikerCoverYellow;

    public Color GuitarStrikerCoverBlue;

    public Color GuitarStrikerCoverOrange;



    /// <summary>
    /// Head cover colours behave the same way: five parsed frets at 0 to 4, and Color.white at
    /// index 5.
    /// </summary>
    public Color GuitarStrikerHeadCoverGreen;

    public Color GuitarStrikerHeadCoverRed;

    public Color GuitarStrikerHeadCoverYellow;

    public Color GuitarStrikerHeadCoverBlue;

    public Color GuitarStrikerHeadCoverOrange;

    /// <summary>
    /// Head lights are the only guitar striker layer with a parsed open colour. It fills slot 5,
    /// which ActiveColor returns.
    /// </summary>
    public Color GuitarStrikerHeadLightGreen;

    public Color GuitarStrikerHeadLightRed;

    public Color GuitarStrikerHeadLightYellow;

    public Color GuitarStrikerHeadLightBlue;

    public Color GuitarStrikerHeadLightOrange;

    public Color GuitarStrikerHeadLightOpen;

    /// <summary>
    /// Striker base colours take slots 0 to 4; slot 5 is Color.white.
    /// </summary>
    public Color GuitarStrikerBaseGreen;

    public Color GuitarStrikerBaseRed;

    public Color GuitarStrikerBaseYellow;

    public Color GuitarStrikerBaseBlue;

    public Color GuitarStrikerBaseOrange;



    /// <summary>
    /// Drum tom colours use pad order red, yellow, blue, green at indices 0 to 3. This differs from
    /// the guitar order: green is GuitarNoteColors[0] but DrumNoteTomColors[3].
    /// </summary>
    public Color DrumNoteTomRed;

    public Color DrumNoteTomYellow;

    public Color DrumNoteTomBlue;

    public Color DrumNoteTomGreen;



    /// <summary>
    /// Tom star-power colours are named fields only.
    /// </summary>
    public Color DrumNoteTomSpPhraseActive;

    public Color DrumNoteTomSpPhrase;

    public Color DrumNoteTomSpActive;

    /// <summary>
    /// Cymbal colours use the same red-to-green index order as the tom table.
    /// </summary>
    public Color DrumNoteCymRed;

    public Color DrumNoteCymYellow;

    public Color DrumNoteCymBlue;

    public Color DrumNoteCymGreen;

    /// <summary>
    /// Cymbal star-power colours; none of them goes into DrumNoteCymColors.
    /// </summary>
    public Color DrumNoteCymSpPhraseActive;

    public Color DrumNoteCymSpPhrase;

    public Color DrumNoteCymSpActive;



    /// <summary>
    /// Kick colours have no table at all, since a kick has no pad index; code reads them by field
    /// name.
    /// </summary>
    public Color DrumNoteKick;

    public Color DrumNoteKickSpPhrase;

    public Color DrumNoteKickSpPhraseActive;

    public Color DrumNoteKickSpActive;

    /// <summary>
    /// Kick animation colours, also without a table.
    /// </summary>
    public Color DrumNoteAnimKick;

    public Color DrumNoteAnimKickSpPhraseActive;



    public Color DrumNoteAnimKickSpPhrase;

    public Color DrumNoteAnimKickSpActive;



    /// <summary>
    /// Parsed from its own setting and kept as a field only.
    /// </summary>
    public Color DrumsNoteKickOverlaySpPhrase;



    /// <summary>
    /// Tom animation colours fill DrumNoteAnimTomColors in red, yellow, blue, green order.
    /// </summary>
    public Color DrumNoteAnimTomRed;

    public Color DrumNoteAnimTomYellow;

    public Color DrumNoteAnimTomBlue;

    public Color DrumNoteAnimTomGreen;

    /// <summary>
    /// Star-power variants of the tom animation stay field-only.
    /// </summary>
    public Color DrumNoteAnimTomSpPhrase;

    public Color DrumNoteAnimTomSpPhraseActive;

    public Color DrumNoteAnimTomSpActive;



    /// <summary>
    /// Cymbal animation colours go to DrumNoteAnimCymColors at indices 0 to 3.
    /// </summary>
    public Color DrumNoteAnimCymRed;

    public Color DrumNoteAnimCymYellow;

    public Color DrumNoteAnimCymBlue;

    public Color DrumNoteAnimCymGreen;



    /// <summary>
    /// Star-power variants of the cymbal animation stay field-only.
    /// </summary>
    public Color DrumNoteAnimCymSpPhraseActive;

    public Color DrumNoteAnimCymSpPhrase;

    public Color DrumNoteAnimCymSpActive;

    /// <summary>
    /// Drum striker covers fill DrumStrikerCoverColors in pad order; BaseColors returns that table.
    /// </summary>
    public Color DrumStrikerCoverRed;



    public Color DrumStrikerCoverYellow;

    public Color DrumStrikerCoverBlue;

    public Color DrumStrikerCoverGreen;



    /// <summary>
    /// Drum striker head covers fill DrumStrikerHeadCoverColors, red at 0 through green at 3.
    /// </summary>
    public Color DrumStrikerHeadCoverRed;

    public Color DrumStrikerHeadCoverYellow;

    public Color DrumStrikerHeadCoverBlue;

    public Color DrumStrikerHeadCoverGreen;



    /// <summary>
    /// Head lights for the four pads fill DrumStrikerHeadLightColors at indices 0 to 3.
    /// </summary>
    public Color DrumStrikerHeadLightRed;

    public Color DrumStrikerHeadLightYellow;

    public Color DrumStrikerHeadLightBlue;

    public Color DrumStrikerHeadLightGreen;

    /// <summary>
    /// The kick head light is outside the four-entry table; RestColor returns this field.
    /// </summary>
    public Color DrumStrikerHeadLightKick;



    /// <summary>
    /// Drum striker bases fill DrumStrikerBaseColors in pad order; ShadeColors returns that table.
    /// </summary>
    public Color DrumStrikerBaseRed;

    public Color DrumStrikerBaseYellow;

    public Color DrumStrikerBaseBlue;



    public Color DrumStrikerBaseGreen;



    /// <summary>
    /// General star-power colours, with no table and not indexed by lane.
    /// </summary>
    public Color GeneralSp;

    public Color GeneralSpActive;

    public Color SpActivationAnimationFlash;

    public Color SpActivationAnimation;



    /// <summary>
    /// Star-power bar colours, parsed alongside the other star-power entries in ApplySettings.
    /// </summary>
    public Color SpBarColor;

    public Color SpBarElec;

    public Color SpBarArrow;



    /// <summary>
    /// Hit flame colours are split by open, kick, normal and star-power-active hits. Particle and
    /// hold-spark colours below have a normal and an active variant.
    /// </summary>
    public Color StrikerHitFlameOpen;

    public Color StrikerHitFlameKick;

    public Color StrikerHitFlame;

    public Color StrikerHitFlameSpActive;

    public Color StrikerHitParticle;

    public Color StrikerHitParticleSpActive;

    public Color StrikerHoldSpark;

    public Color StrikerHoldSparkSpActive;



    /// <summary>
    /// Combo colours for tiers one to four, plus a star-power-active colour. Glow fields exist for
    /// tiers two to four and for the active state only.
    /// </summary>
    public Color ComboOne;

    public Color ComboTwo;

    public Color ComboThree;

    public Color ComboFour;



    public Color ComboSpActive;

    public Color ComboTwoGlow;

    public Color ComboThreeGlow;

    public Color ComboFourGlow;



    public Color ComboSpActiveGlow;

    /// <summary>
    /// The tables are public and can be reassigned. FillColorArrays writes fixed indices, so any
    /// array put here must keep at least seven entries or the fill throws IndexOutOfRangeException.
    /// </summary>
    public Color[] NoteColors = new Color[7];

    /// <summary>
    /// Same seven-slot layout as NoteColors, for tap notes.
    /// </summary>
    public Color[] TapNoteColors = new Color[7];

    /// <summary>
    /// Four slots: three columns and open.
    /// </summary>
    public Color[] SustainColors = new Color[4];

    /// <summary>
    /// Six slots, black row first; no open entry.
    /// </summary>
    public Color[] StrikerBaseColors = new Color[6];

    /// <summary>
    /// Six slots, green to orange, then open.
    /// </summary>
    public Color[] GuitarNoteColors = new Color[6];

    public Color[] GuitarNoteAnimColors = new Color[6];

    /// <summary>
    /// NotesColor returns this array instance, not a copy.
    /// </summary>
    public Color[] GuitarSustainColors = new Color[6];

    /// <summary>
    /// FretColors returns this array; slot 5 is refilled with Color.white on every fill.
    /// </summary>
    public Color[] GuitarStrikerCoverColors = new Color[6];

    public Color[] GuitarStrikerHeadCoverColors = new Color[6];

    /// <summary>
    /// Slot 5 is the open head light, which ActiveColor reads.
    /// </summary>
    public Color[] GuitarStrikerHeadLightColors = new Color[6];

    public Color[] GuitarStrikerBaseColors = new Color[6];

    /// <summary>
    /// Drum tables have four slots, one per pad, red at 0 and green at 3.
    /// </summary>
    public Color[] DrumNoteTomColors = new Color[4];

    public Color[] DrumNoteCymColors = new Color[4];

    public Color[] DrumNoteAnimTomColors = new Color[4];

    public Color[] DrumNoteAnimCymColors = new Color[4];

    /// <summary>
    /// BaseColors returns this array instance.
    /// </summary>
    public Color[] DrumStrikerCoverColors = new Color[4];

    public Color[] DrumStrikerHeadCoverColors = new Color[4];

    public Color[] DrumStrikerHeadLightColors = new Color[4];

    /// <summary>
    /// ShadeColors returns this array instance.
    /// </summary>
    public Color[] DrumStrikerBaseColors = new Color[4];

    /// <summary>
    /// Copies each named field into its table slot. Because Color is a struct, each slot is a
    /// snapshot taken at this call, and a later write to the field does not reach the table until
    /// the next fill. The method writes into the existing arrays and does not allocate new ones. A
    /// caller that kept a table from a property earlier therefore sees the new values after the
    /// next ApplySettings, unless that table field has since been replaced. It is private and runs
    /// only at the end of ApplySettings, after every field has been parsed.
    /// </summary>
    private void FillColorArrays()
    {


        // Black-row six-fret notes occupy slots 0 to 2.
        NoteColors[0] = SixFretGuitarNoteBlackLeft;

        NoteColors[1] = SixFretGuitarNoteBlackMiddle;

        NoteColors[2] = SixFretGuitarNoteBlackRight;



        NoteColors[3] = SixFretGuitarNoteWhiteLeft;

        NoteColors[4] = SixFretGuitarNoteWhiteMiddle;

        NoteColors[5] = SixFretGuitarNoteWhiteRight;



        NoteColors[6] = SixFretGuitarNoteOpen;




        // Tap notes mirror the NoteColors layout slot for slot.
        TapNoteColors[0] = SixFretGuitarNoteTapBlackLeft;

        TapNoteColors[1] = SixFretGuitarNoteTapBlackMiddle;

        TapNoteColors[2] = SixFretGuitarNoteTapBlackRight;




        TapNoteColors[3] = SixFretGuitarNoteTapWhiteLeft;

        TapNoteColors[4] = SixFretGuitarNoteTapWhiteMiddle;

        TapNoteColors[5] = SixFretGuitarNoteTapWhiteRight;




        TapNoteColors[6] = SixFretGuitarNoteTapOpen;


        // Sustain columns: left 0, middle 1, right 2.
        SustainColors[0] = SixFretGuitarSustainLeft;

        SustainColors[1] = SixFretGuitarSustainMiddle;

        SustainColors[2] = SixFretGuitarSustainRight;




        // Open sustain at index 3, the last slot of the four-entry table.
        SustainColors[3] = SixFretGuitarSustainOpen;



        // Striker bases: black left/middle/right at 0 to 2, white at 3 to 5.
        StrikerBaseColors[0] = SixFretGuitarStrikerBaseBlackLeft;

        StrikerBaseColors[1] = SixFretGuitarStrikerBaseBlackMiddle;

        StrikerBaseColors[2] = SixFretGuitarStrikerBaseBlackRight;



        StrikerBaseColors[3] = SixFretGuitarStrikerBaseWhiteLeft;

        StrikerBaseColors[4] = SixFretGuitarStrikerBaseWhiteMiddle;

        StrikerBaseColors[5] = SixFretGuitarStrikerBaseWhiteRight;



        // Green is index 0 in every guitar table; Fret1Color through OpenColor read indices 0 to 5
        // of this one.
        GuitarNoteColors[0] = GuitarNoteGreen;

        GuitarNoteColors[1] = GuitarNoteRed;

        GuitarNoteColors[2] = GuitarNoteYellow;



        GuitarNoteColors[3] = GuitarNoteBlue;

        GuitarNoteColors[4] = GuitarNoteOrange;

        GuitarNoteColors[5] = GuitarNoteOpen;



        // Animation colours use the same index per fret as GuitarNoteColors.
        GuitarNoteAnimColors[0] = GuitarNoteAnimGreen;

        GuitarNoteAnimColors[1] = GuitarNoteAnimRed;

        GuitarNoteAnimColors[2] = GuitarNoteAnimYellow;



        GuitarNoteAnimColors[3] = GuitarNoteAnimBlue;

        GuitarNoteAnimColors[4] = GuitarNoteAnimOrange;

        GuitarNoteAnimColors[5] = GuitarNoteAnimOpen;



        GuitarNoteAnimColors[0] = GuitarNoteAnimGreen;

        GuitarNoteAnimColors[1] = GuitarNoteAnimRed;

        GuitarNoteAnimColors[2] = GuitarNoteAnimYellow;



        GuitarNoteAnimColors[3] = GuitarNoteAnimBlue;

        GuitarNoteAnimColors[4] = GuitarNoteAnimOrange;

        GuitarNoteAnimColors[5] = GuitarNoteAnimOpen;



        // Sustain table in green-to-open order; OpenSustainColor reads index 5.
        GuitarSustainColors[0] = GuitarSustainGreen;

        GuitarSustainColors[1] = GuitarSustainRed;


        GuitarSustainColors[2] = GuitarSustainYellow;

        GuitarSustainColors[3] = GuitarSustainBlue;




        GuitarSustainColors[4] = GuitarSustainOrange;

        GuitarSustainColors[5] = GuitarSustainOpen;



        // Cover slots 0 to 4 come from parsed fields.
        GuitarStrikerCoverColors[0] = GuitarStrikerCoverGreen;

        GuitarStrikerCoverColors[1] = GuitarStrikerCoverRed;

        GuitarStrikerCoverColors[2] = GuitarStrikerCoverYellow;

        GuitarStrikerCoverColors[3] = GuitarStrikerCoverBlue;

        GuitarStrikerCoverColors[4] = GuitarStrikerCoverOrange;

        // A constant rather than a setting, so the open cover slot ignores any user colour.
        GuitarStrikerCoverColors[5] = Color.white;

        // Head cover slots 0 to 4 are parsed colours.
        GuitarStrikerHeadCoverColors[0] = GuitarStrikerHeadCoverGreen;

        GuitarStrikerHeadCoverColors[1] = GuitarStrikerHeadCoverRed;

        GuitarStrikerHeadCoverColors[2] = GuitarStrikerHeadCoverYellow;

        GuitarStrikerHeadCoverColors[3] = GuitarStrikerHeadCoverBlue;

        GuitarStrikerHeadCoverColors[4] = GuitarStrikerHeadCoverOrange;

        // The open head cover is fixed white, like the open cover slot.
        GuitarStrikerHeadCoverColors[5] = Color.white;

        // Head light slots 0 to 4 are the fret colours.
        GuitarStrikerHeadLightColors[0] = GuitarStrikerHeadLightGreen;

        GuitarStrikerHeadLightColors[1] = GuitarStrikerHeadLightRed;

        GuitarStrikerHeadLightColors[2] = GuitarStrikerHeadLightYellow;

        GuitarStrikerHeadLightColors[3] = GuitarStrikerHeadLightBlue;

        GuitarStrikerHeadLightColors[4] = GuitarStrikerHeadLightOrange;

        // Unlike the other striker layers, the open slot here comes from a parsed setting.
        GuitarStrikerHeadLightColors[5] = GuitarStrikerHeadLightOpen;

        // Base slots 0 to 4 are parsed colours.
        GuitarStrikerBaseColors[0] = GuitarStrikerBaseGreen;

        GuitarStrikerBaseColors[1] = GuitarStrikerBaseRed;

        GuitarStrikerBaseColors[2] = GuitarStrikerBaseYellow;

        GuitarStrikerBaseColors[3] = GuitarStrikerBaseBlue;

        GuitarStrikerBaseColors[4] = GuitarStrikerBaseOrange;

        // The open base slot is fixed white.
        GuitarStrikerBaseColors[5] = Color.white;

        // Drum tables start at red in slot 0.
        DrumNoteTomColors[0] = DrumNoteTomRed;

        DrumNoteTomColors[1] = DrumNoteTomYellow;

        DrumNoteTomColors[2] = DrumNoteTomBlue;

        DrumNoteTomColors[3] = DrumNoteTomGreen;

        // Cymbal table, same pad order.
        DrumNoteCymColors[0] = DrumNoteCymRed;

        DrumNoteCymColors[1] = DrumNoteCymYellow;

        DrumNoteCymColors[2] = DrumNoteCymBlue;

        DrumNoteCymColors[3] = DrumNoteCymGreen;

        // Tom animation table, same pad order.
        DrumNoteAnimTomColors[0] = DrumNoteAnimTomRed;

        DrumNoteAnimTomColors[1] = DrumNoteAnimTomYellow;

        DrumNoteAnimTomColors[2] = DrumNoteAnimTomBlue;

        DrumNoteAnimTomColors[3] = DrumNoteAnimTomGreen;

        // Cymbal animation table, same pad order.
        DrumNoteAnimCymColors[0] = DrumNoteAnimCymRed;

        DrumNoteAnimCymColors[1] = DrumNoteAnimCymYellow;

        DrumNoteAnimCymColors[2] = DrumNoteAnimCymBlue;



        DrumNoteAnimCymColors[3] = DrumNoteAnimCymGreen;

        // Drum cover table, red to green.
        DrumStrikerCoverColors[0] = DrumStrikerCoverRed;

        DrumStrikerCoverColors[1] = DrumStrikerCoverYellow;

        DrumStrikerCoverColors[2] = DrumStrikerCoverBlue;

        DrumStrikerCoverColors[3] = DrumStrikerCoverGreen;

        // Drum head cover table, red to green.
        DrumStrikerHeadCoverColors[0] = DrumStrikerHeadCoverRed;



        DrumStrikerHeadCoverColors[1] = DrumStrikerHeadCoverYellow;



        DrumStrikerHeadCoverColors[2] = DrumStrikerHeadCoverBlue;

        DrumStrikerHeadCoverColors[3] = DrumStrikerHeadCoverGreen;



        // Drum head light table; the kick head light is not copied here.
        DrumStrikerHeadLightColors[0] = DrumStrikerHeadLightRed;



        DrumStrikerHeadLightColors[1] = DrumStrikerHeadLightYellow;

        DrumStrikerHeadLightColors[2] = DrumStrikerHeadLightBlue;

        DrumStrikerHeadLightColors[3] = DrumStrikerHeadLightGreen;

        // Drum base table, red to green, which ShadeColors exposes.
        DrumStrikerBaseColors[0] = DrumStrikerBaseRed;

        DrumStrikerBaseColors[1] = DrumStrikerBaseYellow;

        DrumStrikerBaseColors[2] = DrumStrikerBaseBlue;

        DrumStrikerBaseColors[3] = DrumStrikerBaseGreen;





    }

    /// <summary>
    /// Each field is set by reading its setting's CurrentValue and passing it, with the same 1f
    /// second argument every time, to ChartLookup.ParseColor. A null settings object throws
    /// NullReferenceException at the first read. Nothing here catches exceptions, so if a parse
    /// throws, the fields assigned before it keep their new values. The later fields and every
    /// table then keep their old values, because FillColorArrays is never reached.
    /// </summary>
    public void ApplySettings(ColorSettings settings)
    {


        // Each assignment is independent of the others, so their order among themselves does not
        // matter. What matters is that all of them run before the table fill at the end.
        SixFretGuitarNoteBlackLeft = ChartLookup.ParseColor(settings.sixFretGuitarNoteBlackLeft.CurrentValue, 1f);

        SixFretGuitarNoteBlackMiddle = ChartLookup.ParseColor(settings.sixFretGuitarNoteBlackMiddle.CurrentValue, 1f);

        SixFretGuitarNoteBlackRight = ChartLookup.ParseColor(settings.sixFretGuitarNoteBlackRight.CurrentValue, 1f);




        SixFretGuitarNoteWhiteLeft = ChartLookup.ParseColor(settings.sixFretGuitarNoteWhiteLeft.CurrentValue, 1f);

        SixFretGuitarNoteWhiteMiddle = ChartLookup.ParseColor(settings.sixFretGuitarNoteWhiteMiddle.CurrentValue, 1f);

        SixFretGuitarNoteWhiteRight = ChartLookup.ParseColor(settings.sixFretGuitarNoteWhiteRight.CurrentValue, 1f);




        SixFretGuitarNoteOpen = ChartLookup.ParseColor(settings.sixFretGuitarNoteOpen.CurrentValue, 1f);




        SixFretGuitarNoteSpPhrase = ChartLookup.ParseColor(settings.sixFretGuitarNoteSpPhrase.CurrentValue, 1f);

        SixFretGuitarNoteSpPhraseActive = ChartLookup.ParseColor(settings.sixFretGuitarNoteSpPhraseActive.CurrentValue, 1f);

        SixFretGuitarNoteSpActive = ChartLookup.ParseColor(settings.sixFretGuitarNoteSpActive.CurrentValue, 1f);

        SixFretGuitarNoteHopo = ChartLookup.ParseColor(settings.sixFretGuitarNoteHOPO.CurrentValue, 1f);



        SixFretGuitarNoteTapBlackLeft = ChartLookup.ParseColor(settings.sixFretGuitarNoteTapBlackLeft.CurrentValue, 1f);

        SixFretGuitarNoteTapBlackMiddle = ChartLookup.ParseColor(settings.sixFretGuitarNoteTapBlackMiddle.CurrentValue, 1f);

        SixFretGuitarNoteTapBlackRight = ChartLookup.ParseColor(settings.sixFretGuitarNoteTapBlackRight.CurrentValue, 1f);




        SixFretGuitarNoteTapWhiteLeft = ChartLookup.ParseColor(settings.sixFretGuitarNoteTapWhiteLeft.CurrentValue, 1f);

        SixFretGuitarNoteTapWhiteMiddle = ChartLookup.ParseColor(settings.sixFretGuitarNoteTapWhiteMiddle.CurrentValue, 1f);

        SixFretGuitarNoteTapWhiteRight = ChartLookup.ParseColor(settings.sixFretGuitarNoteTapWhiteRight.CurrentValue, 1f);




        SixFretGuitarNoteTapOpen = ChartLookup.ParseColor(settings.sixFretGuitarNoteTapOpen.CurrentValue, 1f);




        SixFretGuitarSustainLeft = ChartLookup.ParseColor(settings.sixFretGuitarSustainLeft.CurrentValue, 1f);

        SixFretGuitarSustainMiddle = ChartLookup.ParseColor(settings.sixFretGuitarSustainMiddle.CurrentValue, 1f);

        SixFretGuitarSustainRight = ChartLookup.ParseColor(settings.sixFretGuitarSustainRight.CurrentValue, 1f);




        SixFretGuitarSustainOpen = ChartLookup.ParseColor(settings.sixFretGuitarSustainOpen.CurrentValue, 1f);



        SixFretGuitarSustainSpPhrase = ChartLookup.ParseColor(settings.sixFretGuitarSustainSpPhrase.CurrentValue, 1f);

        SixFretGuitarSustainSpPhraseActive = ChartLookup.ParseColor(settings.sixFretGuitarSustainSpPhraseActive.CurrentValue, 1f);

        SixFretGuitarSustainSpActive = ChartLookup.ParseColor(settings.sixFretGuitarSustainSpActive.CurrentValue, 1f);




        SixFretGuitarStrikerBaseBlackLeft = ChartLookup.ParseColor(settings.sixFretGuitarStrikerBaseBlackLeft.CurrentValue, 1f);

        SixFretGuitarStrikerBaseBlackMiddle = ChartLookup.ParseColor(settings.sixFretGuitarStrikerBaseBlackMiddle.CurrentValue, 1f);

        SixFretGuitarStrikerBaseBlackRight = ChartLookup.ParseColor(settings.sixFretGuitarStrikerBaseBlackRight.CurrentValue, 1f);




        SixFretGuitarStrikerBaseWhiteLeft = ChartLookup.ParseColor(settings.sixFretGuitarStrikerBaseWhiteLeft.CurrentValue, 1f);

        SixFretGuitarStrikerBaseWhiteMiddle = ChartLookup.ParseColor(settings.sixFretGuitarStrikerBaseWhiteMiddle.CurrentValue, 1f);

        SixFretGuitarStrikerBaseWhiteRight = ChartLookup.ParseColor(settings.sixFretGuitarStrikerBaseWhiteRight.CurrentValue, 1f);




        // Five-fret guitar fields, parsed before the tables are filled from them.
        GuitarNoteGreen = ChartLookup.ParseColor(settings.guitarNoteGreen.CurrentValue, 1f);

        GuitarNoteRed = ChartLookup.ParseColor(settings.guitarNoteRed.CurrentValue, 1f);

        GuitarNoteYellow = ChartLookup.ParseColor(settings.guitarNoteYellow.CurrentValue, 1f);

        GuitarNoteBlue = ChartLookup.ParseColor(settings.guitarNoteBlue.CurrentValue, 1f);

        GuitarNoteOrange = ChartLookup.ParseColor(settings.guitarNoteOrange.CurrentValue, 1f);

        GuitarNoteOpen = ChartLookup.ParseColor(settings.guitarNoteOpen.CurrentValue, 1f);



        GuitarNoteSpPhrase = ChartLookup.ParseColor(settings.guitarNoteSpPhrase.CurrentValue, 1f);

        GuitarNoteSpPhraseActive = ChartLookup.ParseColor(settings.guitarNoteSpPhraseActive.CurrentValue, 1f);

        GuitarNoteSpActive = ChartLookup.ParseColor(settings.guitarNoteSpActive.CurrentValue, 1f);



        GuitarNoteAnimGreen = ChartLookup.ParseColor(settings.guitarNoteAnimGreen.CurrentValue, 1f);

        GuitarNoteAnimRed = ChartLookup.ParseColor(settings.guitarNoteAnimRed.CurrentValue, 1f);

        GuitarNoteAnimYellow = ChartLookup.ParseColor(settings.guitarNoteAnimYellow.CurrentValue, 1f);

        GuitarNoteAnimBlue = ChartLookup.ParseColor(settings.guitarNoteAnimBlue.CurrentValue, 1f);

        GuitarNoteAnimOrange = ChartLookup.ParseColor(settings.guitarNoteAnimOrange.CurrentValue, 1f);

        GuitarNoteAnimOpen = ChartLookup.ParseColor(settings.guitarNoteAnimOpen.CurrentValue, 1f);

        GuitarNoteAnimSpPhrase = ChartLookup.ParseColor(settings.guitarNoteAnimSpPhrase.CurrentValue, 1f);

        GuitarNoteAnimSpPhraseActive = ChartLookup.ParseColor(settings.guitarNoteAnimSpPhraseActive.CurrentValue, 1f);

        GuitarNoteAnimSpActive = ChartLookup.ParseColor(settings.guitarNoteAnimSpActive.CurrentValue, 1f);



        GuitarSustainGreen = ChartLookup.ParseColor(settings.guitarSustainGreen.CurrentValue, 1f);

        GuitarSustainRed = ChartLookup.ParseColor(settings.guitarSustainRed.CurrentValue, 1f);

        GuitarSustainYellow = ChartLookup.ParseColor(settings.guitarSustainYellow.CurrentValue, 1f);

        GuitarSustainBlue = ChartLookup.ParseColor(settings.guitarSustainBlue.CurrentValue, 1f);

        GuitarSustainOrange = ChartLookup.ParseColor(settings.guitarSustainOrange.CurrentValue, 1f);

        GuitarSustainOpen = ChartLookup.ParseColor(settings.guitarSustainOpen.CurrentValue, 1f);

        GuitarSustainSpPhrase = ChartLookup.ParseColor(settings.guitarSustainSpPhrase.CurrentValue, 1f);

        GuitarSustainSpPhraseActive = ChartLookup.ParseColor(settings.guitarSustainSpPhraseActive.CurrentValue, 1f);

        GuitarSustainSpActive = ChartLookup.ParseColor(settings.guitarSustainSpActive.CurrentValue, 1f);



        GuitarStrikerCoverGreen = ChartLookup.ParseColor(settings.guitarStrikerCoverGreen.CurrentValue, 1f);

        GuitarStrikerCoverRed = ChartLookup.ParseColor(settings.guitarStrikerCoverRed.CurrentValue, 1f);

        GuitarStrikerCoverYellow = ChartLookup.ParseColor(settings.guitarStrikerCoverYellow.CurrentValue, 1f);

        GuitarStrikerCoverBlue = ChartLookup.ParseColor(settings.guitarStrikerCoverBlue.CurrentValue, 1f);

        GuitarStrikerCoverOrange = ChartLookup.ParseColor(settings.guitarStrikerCoverOrange.CurrentValue, 1f);




        GuitarStrikerHeadCoverGreen = ChartLookup.ParseColor(settings.guitarStrikerHeadCoverGreen.CurrentValue, 1f);

        GuitarStrikerHeadCoverRed = ChartLookup.ParseColor(settings.guitarStrikerHeadCoverRed.CurrentValue, 1f);

        GuitarStrikerHeadCoverYellow = ChartLookup.ParseColor(settings.guitarStrikerHeadCoverYellow.CurrentValue, 1f);

        GuitarStrikerHeadCoverBlue = ChartLookup.ParseColor(settings.guitarStrikerHeadCoverBlue.CurrentValue, 1f);

        GuitarStrikerHeadCoverOrange = ChartLookup.ParseColor(settings.guitarStrikerHeadCoverOrange.CurrentValue, 1f);



        GuitarStrikerHeadLightGreen = ChartLookup.ParseColor(settings.guitarStrikerHeadLightGreen.CurrentValue, 1f);

        GuitarStrikerHeadLightRed = ChartLookup.ParseColor(settings.guitarStrikerHeadLightRed.CurrentValue, 1f);

        GuitarStrikerHeadLightYellow = ChartLookup.ParseColor(settings.guitarStrikerHeadLightYellow.CurrentValue, 1f);

        GuitarStrikerHeadLightBlue = ChartLookup.ParseColor(settings.guitarStrikerHeadLightBlue.CurrentValue, 1f);

        GuitarStrikerHeadLightOrange = ChartLookup.ParseColor(settings.guitarStrikerHeadLightOrange.CurrentValue, 1f);

        GuitarStrikerHeadLightOpen = ChartLookup.ParseColor(settings.guitarStrikerHeadLightOpen.CurrentValue, 1f);



        GuitarStrikerBaseGreen = ChartLookup.ParseColor(settings.guitarStrikerBaseGreen.CurrentValue, 1f);

        GuitarStrikerBaseRed = ChartLookup.ParseColor(settings.guitarStrikerBaseRed.CurrentValue, 1f);

        GuitarStrikerBaseYellow = ChartLookup.ParseColor(settings.guitarStrikerBaseYellow.CurrentValue, 1f);

        GuitarStrikerBaseBlue = ChartLookup.ParseColor(settings.guitarStrikerBaseBlue.CurrentValue, 1f);

        GuitarStrikerBaseOrange = ChartLookup.ParseColor(settings.guitarStrikerBaseOrange.CurrentValue, 1f);



        // Drum fields start here; they feed the four-slot pad tables and the kick fields.
        DrumNoteTomRed = ChartLookup.ParseColor(settings.drumNoteTomRed.CurrentValue, 1f);

        DrumNoteTomYellow = ChartLookup.ParseColor(settings.drumNoteTomYellow.CurrentValue, 1f);

        DrumNoteTomBlue = ChartLookup.ParseColor(settings.drumNoteTomBlue.CurrentValue, 1f);

        DrumNoteTomGreen = ChartLookup.ParseColor(settings.drumNoteTomGreen.CurrentValue, 1f);



        DrumNoteTomSpPhrase = ChartLookup.ParseColor(settings.drumNoteTomSpPhrase.CurrentValue, 1f);

        DrumNoteTomSpPhraseActive = ChartLookup.ParseColor(settings.drumNoteTomSpPhraseActive.CurrentValue, 1f);

        DrumNoteTomSpActive = ChartLookup.ParseColor(settings.drumNoteTomSpActive.CurrentValue, 1f);



        DrumNoteCymRed = ChartLookup.ParseColor(settings.drumNoteCymRed.CurrentValue, 1f);

        DrumNoteCymYellow = ChartLookup.ParseColor(settings.drumNoteCymYellow.CurrentValue, 1f);

        DrumNoteCymBlue = ChartLookup.ParseColor(settings.drumNoteCymBlue.CurrentValue, 1f);

        DrumNoteCymGreen = ChartLookup.ParseColor(settings.drumNoteCymGreen.CurrentValue, 1f);



        DrumNoteCymSpPhrase = ChartLookup.ParseColor(settings.drumNoteCymSpPhrase.CurrentValue, 1f);

        DrumNoteCymSpPhraseActive = ChartLookup.ParseColor(settings.drumNoteCymSpPhraseActive.CurrentValue, 1f);

        DrumNoteCymSpActive = ChartLookup.ParseColor(settings.drumNoteCymSpActive.CurrentValue, 1f);



        DrumNoteKick = ChartLookup.ParseColor(settings.drumNoteKick.CurrentValue, 1f);

        DrumNoteKickSpPhrase = ChartLookup.ParseColor(settings.drumNoteKickSpPhrase.CurrentValue, 1f);

        DrumNoteKickSpPhraseActive = ChartLookup.ParseColor(settings.drumNoteKickSpPhraseActive.CurrentValue, 1f);

        DrumNoteKickSpActive = ChartLookup.ParseColor(settings.drumNoteKickSpActive.CurrentValue, 1f);



        DrumNoteAnimKick = ChartLookup.ParseColor(settings.drumNoteAnimKick.CurrentValue, 1f);

        DrumNoteAnimKickSpPhrase = ChartLookup.ParseColor(settings.drumNoteAnimKickSpPhrase.CurrentValue, 1f);

        DrumNoteAnimKickSpPhraseActive = ChartLookup.ParseColor(settings.drumNoteAnimKickSpPhraseActive.CurrentValue, 1f);

        // Placed among the kick animation assignments. Like them, it is a field-only colour that
        // no table reads.
        DrumsNoteKickOverlaySpPhrase = ChartLookup.ParseColor(settings.drumsNoteKickOverlaySpPhrase.CurrentValue, 1f);

        DrumNoteAnimKickSpActive = ChartLookup.ParseColor(settings.drumNoteAnimKickSpActive.CurrentValue, 1f);




        DrumNoteAnimTomRed = ChartLookup.ParseColor(settings.drumNoteAnimTomRed.CurrentValue, 1f);

        DrumNoteAnimTomYellow = ChartLookup.ParseColor(settings.drumNoteAnimTomYellow.CurrentValue, 1f);

        DrumNoteAnimTomBlue = ChartLookup.ParseColor(settings.drumNoteAnimTomBlue.CurrentValue, 1f);

        DrumNoteAnimTomGreen = ChartLookup.ParseColor(settings.drumNoteAnimTomGreen.CurrentValue, 1f);



        DrumNoteAnimTomSpPhrase = ChartLookup.ParseColor(settings.drumNoteAnimTomSpPhrase.CurrentValue, 1f);

        DrumNoteAnimTomSpPhraseActive = ChartLookup.ParseColor(settings.drumNoteAnimTomSpPhraseActive.CurrentValue, 1f);

        DrumNoteAnimTomSpActive = ChartLookup.ParseColor(settings.drumNoteAnimTomSpActive.CurrentValue, 1f);




        DrumNoteAnimCymRed = ChartLookup.ParseColor(settings.drumNoteAnimCymRed.CurrentValue, 1f);

        DrumNoteAnimCymYellow = ChartLookup.ParseColor(settings.drumNoteAnimCymYellow.CurrentValue, 1f);

        DrumNoteAnimCymBlue = ChartLookup.ParseColor(settings.drumNoteAnimCymBlue.CurrentValue, 1f);

        DrumNoteAnimCymGreen = ChartLookup.ParseColor(settings.drumNoteAnimCymGreen.CurrentValue, 1f);



        DrumNoteAnimCymSpPhrase = ChartLookup.ParseColor(settings.drumNoteAnimCymSpPhrase.CurrentValue, 1f);

        DrumNoteAnimCymSpPhraseActive = ChartLookup.ParseColor(settings.drumNoteAnimCymSpPhraseActive.CurrentValue, 1f);

        DrumNoteAnimCymSpActive = ChartLookup.ParseColor(settings.drumNoteAnimCymSpActive.CurrentValue, 1f);


        DrumStrikerCoverRed = ChartLookup.ParseColor(settings.drumStrikerCoverRed.CurrentValue, 1f);

        DrumStrikerCoverYellow = ChartLookup.ParseColor(settings.drumStrikerCoverYellow.CurrentValue, 1f);

        DrumStrikerCoverBlue = ChartLookup.ParseColor(settings.drumStrikerCoverBlue.CurrentValue, 1f);

        DrumStrikerCoverGreen = ChartLookup.ParseColor(settings.drumStrikerCoverGreen.CurrentValue, 1f);




        DrumStrikerHeadCoverRed = ChartLookup.ParseColor(settings.drumStrikerHeadCoverRed.CurrentValue, 1f);

        DrumStrikerHeadCoverYellow = ChartLookup.ParseColor(settings.drumStrikerHeadCoverYellow.CurrentValue, 1f);

        DrumStrikerHeadCoverBlue = ChartLookup.ParseColor(settings.drumStrikerHeadCoverBlue.CurrentValue, 1f);

        DrumStrikerHeadCoverGreen = ChartLookup.ParseColor(settings.drumStrikerHeadCoverGreen.CurrentValue, 1f);



        DrumStrikerHeadLightRed = ChartLookup.ParseColor(settings.drumStrikerHeadLightRed.CurrentValue, 1f);

        DrumStrikerHeadLightYellow = ChartLookup.ParseColor(settings.drumStrikerHeadLightYellow.CurrentValue, 1f);

        DrumStrikerHeadLightBlue = ChartLookup.ParseColor(settings.drumStrikerHeadLightBlue.CurrentValue, 1f);

        DrumStrikerHeadLightGreen = ChartLookup.ParseColor(settings.drumStrikerHeadLightGreen.CurrentValue, 1f);

        DrumStrikerHeadLightKick = ChartLookup.ParseColor(settings.drumStrikerHeadLightKick.CurrentValue, 1f);



        DrumStrikerBaseRed = ChartLookup.ParseColor(settings.drumStrikerBaseRed.CurrentValue, 1f);

        DrumStrikerBaseYellow = ChartLookup.ParseColor(settings.drumStrikerBaseYellow.CurrentValue, 1f);

        DrumStrikerBaseBlue = ChartLookup.ParseColor(settings.drumStrikerBaseBlue.CurrentValue, 1f);

        DrumStrikerBaseGreen = ChartLookup.ParseColor(settings.drumStrikerBaseGreen.CurrentValue, 1f);



        // Star-power, hit-effect and combo colours are never copied into a table, so assigning the
        // field is enough for readers of these fields.
        GeneralSp = ChartLookup.ParseColor(settings.generalSp.CurrentValue, 1f);

        GeneralSpActive = ChartLookup.ParseColor(settings.generalSpActive.CurrentValue, 1f);

        SpActivationAnimationFlash = ChartLookup.ParseColor(settings.spActivationAnimationFlash.CurrentValue, 1f);

        SpActivationAnimation = ChartLookup.ParseColor(settings.spActivationAnimation.CurrentValue, 1f);

        SpBarColor = ChartLookup.ParseColor(settings.spBarColor.CurrentValue, 1f);

        SpBarElec = ChartLookup.ParseColor(settings.spBarElec.CurrentValue, 1f);

        SpBarArrow = ChartLookup.ParseColor(settings.spBarArrow.CurrentValue, 1f);



        StrikerHitFlameOpen = ChartLookup.ParseColor(settings.strikerHitFlameOpen.CurrentValue, 1f);

        StrikerHitFlameKick = ChartLookup.ParseColor(settings.strikerHitFlameKick.CurrentValue, 1f);

        StrikerHitFlame = ChartLookup.ParseColor(settings.strikerHitFlame.CurrentValue, 1f);

        StrikerHitFlameSpActive = ChartLookup.ParseColor(settings.strikerHitFlameSpActive.CurrentValue, 1f);



        StrikerHitParticle = ChartLookup.ParseColor(settings.strikerHitParticle.CurrentValue, 1f);

        StrikerHitParticleSpActive = ChartLookup.ParseColor(settings.strikerHitParticleSpActive.CurrentValue, 1f);



        StrikerHoldSpark = ChartLookup.ParseColor(settings.strikerHoldSpark.CurrentValue, 1f);

        StrikerHoldSparkSpActive = ChartLookup.ParseColor(settings.strikerHoldSparkSpActive.CurrentValue, 1f);



        ComboOne = ChartLookup.ParseColor(settings.comboOne.CurrentValue, 1f);

        ComboTwo = ChartLookup.ParseColor(settings.comboTwo.CurrentValue, 1f);

        ComboThree = ChartLookup.ParseColor(settings.comboThree.CurrentValue, 1f);

        ComboFour = ChartLookup.ParseColor(settings.comboFour.CurrentValue, 1f);



        ComboSpActive = ChartLookup.ParseColor(settings.comboSpActive.CurrentValue, 1f);

        ComboTwoGlow = ChartLookup.ParseColor(settings.comboTwoGlow.CurrentValue, 1f);

        ComboThreeGlow = ChartLookup.ParseColor(settings.comboThreeGlow.CurrentValue, 1f);

        ComboFourGlow = ChartLookup.ParseColor(settings.comboFourGlow.CurrentValue, 1f);

        ComboSpActiveGlow = ChartLookup.ParseColor(settings.comboSpActiveGlow.CurrentValue, 1f);



        // Must stay after every parse. If it ran before, for example, GuitarNoteGreen was parsed,
        // GuitarNoteColors[0] and Fret1Color would keep the previous green until the next
        // ApplySettings.
        FillColorArrays();
    }

    /// <summary>
    /// The lane tables under the names the renderers and animators read them by. Each reads the
    /// tables FillColorArrays fills, so it follows the last ApplySettings.
    /// </summary>
    public Color Fret1Color => GuitarNoteColors[0];

    /// <summary>
    /// Fret2Color to Fret5Color read slots 1 to 4; each read fetches the current slot value.
    /// </summary>
    public Color Fret2Color => GuitarNoteColors[1];

    public Color Fret3Color => GuitarNoteColors[2];

    public Color Fret4Color => GuitarNoteColors[3];

    public Color Fret5Color => GuitarNoteColors[4];

    /// <summary>
    /// Open is slot 5, after the five frets.
    /// </summary>
    public Color OpenColor => GuitarNoteColors[5];

    /// <summary>
    /// Sustain colours by lane, open at 5.
    /// </summary>
    public Color[] NotesColor => GuitarSustainColors;

    /// <summary>
    /// Reads the same slot as NotesColor[5].
    /// </summary>
    public Color OpenSustainColor => GuitarSustainColors[5];

    /// <summary>
    /// Sustains while star power is active, those of a star-power phrase, and those of a phrase
    /// while star power is active.
    /// </summary>
    public Color HighwayColor => GuitarSustainSpActive;

    /// <summary>
    /// These three read fields rather than tables, so they reflect a field write at once, with no
    /// fill step needed.
    /// </summary>
    public Color StarPowerColor => GuitarSustainSpPhrase;

    public Color StarPowerAltColor => GuitarSustainSpPhraseActive;

    /// <summary>
    /// Guitar striker layers by fret: cover, base, head cover and head light.
    /// </summary>
    public Color[] FretColors => GuitarStrikerCoverColors;

    /// <summary>
    /// Like NotesColor and FretColors, this returns the table itself, not a copy. Writing an
    /// element changes what every reader sees until the next FillColorArrays overwrites it.
    /// </summary>
    public Color[] FretBaseColors => GuitarStrikerBaseColors;

    /// <summary>
    /// Returns the head cover table, whose slot 5 is Color.white.
    /// </summary>
    public Color[] StateColors => GuitarStrikerHeadCoverColors;

    /// <summary>
    /// Returns the head light table, the same array whose slot 5 ActiveColor reads.
    /// </summary>
    public Color[] HighlightColors => GuitarStrikerHeadLightColors;

    /// <summary>
    /// Every guitar striker shows the open head light when all of them flash at once.
    /// </summary>
    public Color ActiveColor => GuitarStrikerHeadLightColors[5];

    /// <summary>
    /// Drum pad layers by pad (red, yellow, blue, green): cover and base.
    /// </summary>
    public Color[] BaseColors => DrumStrikerCoverColors;

    /// <summary>
    /// Green is index 3 here, while green is index 0 in the guitar tables.
    /// </summary>
    public Color[] ShadeColors => DrumStrikerBaseColors;

    /// <summary>
    /// Every pad shows the kick head light when a kick flashes them all.
    /// </summary>
    public Color RestColor => DrumStrikerHeadLightKick;
}
