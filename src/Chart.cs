/*
 * Parses the text of a .chart song into a tempo map, time signatures, practice sections, lyric and
 * phrase events, and one TrackParser per instrument and difficulty. Both content constructors run
 * the default constructor first, which seeds a 120 bpm 4/4 tempo map and every track slot, then
 * LoadFromBytes hands the whole text to ParseReader. ParseReader reads each bracketed section name
 * and dispatches to ParseHeader, ParseSyncTrack, ParseEvents or a track parser; each returns the
 * index just past its closing brace. Any exception during parsing is logged and clears isValid
 * rather than escaping. BpmEvent.Weight holds the seconds elapsed at that event's tick, built up
 * cumulatively as events are added in tick order, and the tick/time conversions rely on it.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Text.RegularExpressions;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using System.Globalization;

///<summary>Loads .chart songs, whether that be files or file content.</summary>
public class Chart {
    /// <summary>
    /// The numeric order matters: the (int) value indexes the flat tracks array, so Expert is slot
    /// 0 within each instrument's block of four.
    /// </summary>
    public enum Difficulty2 { 
        Expert, 
        Hard, 
        Medium, 
        Easy 
    };
    /// <summary>
    /// Each member's position fixes its block in the tracks array; InstrumentCount comes from
    /// Enum.GetNames, so adding a member grows the array automatically.
    /// </summary>
    public enum InstrumentType {
        Guitar, 
        GuitarCoop, 
        Bass, 
        Keys,
        Drums, 
        GHLGuitar, 
        GHLBass, 
        Vocals, 
        Crowd, 
        None,
        Rhythm,
        ProDrums,
        GHLRhythm,
        GHLGuitarCoop
    };

    public int difficultyLevel;
    /// <summary>
    /// Seconds; ApplyGlobalOffset turns it into a whole-millisecond delay, e.g. 0.25 becomes 250.
    /// </summary>
    public float offset;
    public float previewEnd;
    public float previewStart;
    /// <summary>
    /// Flat table of InstrumentCount * DifficultyCount parsers indexed by instrument *
    /// DifficultyCount + difficulty, e.g. Bass (2) on Hard (1) is slot 2 * 4 + 1 = 9.
    /// </summary>
    private TrackParser[] tracks;

    /// <summary>
    /// Four difficulties and fourteen instruments, so the table holds 56 parsers.
    /// </summary>
    private static readonly int DifficultyCount =
        Enum.GetNames(typeof(Difficulty2)).Length;
    private static readonly int InstrumentCount =
        Enum.GetNames(typeof(InstrumentType)).Length;

    private List<PracticeSection> sections;
    public List<PracticeSection> Sections { get { return sections; } private set { sections = value; } }

    private List<BpmEvent> bpmEvents;
    public List<BpmEvent> BpmEvents { get { return bpmEvents; } private set { bpmEvents = value; } }

    private List<TimeSignatureEvent> timeSignatures;
    public List<TimeSignatureEvent> TimeSignatures { get { return timeSignatures; } private set { timeSignatures = value; } }

    private List<float> textEvents;
    private List<float> TextEventTimes { set { textEvents = value; } }

    /// <summary>
    /// Replaced by a fresh list in both content constructors before parsing begins.
    /// </summary>
    private List<LyricPhrase> chartEvents = new List<LyricPhrase>();
    public List<LyricPhrase> ChartEvents { get { return chartEvents; } private set { chartEvents = value; } }
    /// <summary>
    /// The Player2 header value is compared case-insensitively against these names; any other value
    /// leaves playerTrack at "Bass".
    /// </summary>
    public readonly string[] InstrumentNames = { "Bass", "Rhythm" };

    /// <summary>
    /// Elapsed seconds times beats per second times ticks per beat, rounded; e.g. 0.5 s at 120 bpm
    /// and resolution 192 gives 0.5 * 2 * 192 = 192 ticks. Callers pass endTime at or after
    /// startTime.
    /// </summary>
    public static uint SecondsToTicks(float startTime, float endTime, float resolution, float bpm) {
        return (uint)Math.Round((endTime - startTime) * bpm / 60f * resolution);
    }

    #region Standard catch-all fields
    public string chartName = string.Empty;
    public string artist = string.Empty;
    public string charter = string.Empty;
    public string playerTrack = "Bass";
    /// <summary>
    /// Ticks per beat after ParseHeader applies the resolution scale setting; resolutionRaw keeps
    /// the unscaled value from the file.
    /// </summary>
    public float resolution = 192f;
    public float resolutionRaw = 192f;
    public string genre = "rock";
    public string mediaType = "cd";
    public string year = string.Empty;
    /// <summary>
    /// Cleared by ParseReader when parsing throws; the constructors do not rethrow, so callers must
    /// check this flag.
    /// </summary>
    public bool isValid = true;
    /// <summary>
    /// Filled by Initialize from the parsed tempo map unless a constructor is told to skip the
    /// timeline.
    /// </summary>
    private BeatTimeline beatTimeline = new BeatTimeline();
    #endregion

    public BeatTimeline BeatTimeline { get { return beatTimeline; } }

    #region Saving
    private void ApplyGlobalOffset() {
        // Only a zero delay is overwritten, so a nonzero delay already in the song options takes
        // precedence over the chart's Offset.
        if (GlobalVariables.Instance.CurrentSongOptions.Delay == 0) {
            GlobalVariables.Instance.CurrentSongOptions.Delay = (int) (offset * 1000f);
        }
    }
    #endregion

    #region Parsing
    /// <summary>
    /// The tick-0 tempo and time signature added here are replaced, not duplicated, when the file
    /// supplies its own tick-0 events, because both Add overloads swap out a last entry that has
    /// the same tick.
    /// </summary>
    public Chart() {
        Sections = new List<PracticeSection>();
        BpmEvents = new List<BpmEvent>();
        TimeSignatures = new List<TimeSignatureEvent>();
        TextEventTimes = new List<float>();
        // SetEndTick keeps only the first end event, so it must start out null.
        endEventValue = null;

        // Default tempo of 120 bpm in 4/4
        Add(new BpmEvent(0u, 120000u));
        Add(new TimeSignatureEvent(0u, 4u, 4u));

        // Every slot gets a parser, even for instruments that are never parsed, so GetTrack and
        // ComputeLastTick can use any slot without null checks.
        tracks = new TrackParser[InstrumentCount * DifficultyCount];
        for (int instrument = 0; instrument < InstrumentCount; instrument++) {
            for (int difficulty = 0; difficulty < DifficultyCount; difficulty++) {
                tracks[instrument * DifficultyCount + difficulty] =
                    new TrackParser(this, (InstrumentType)instrument, (Difficulty2)difficulty);
            }
        }
    }

    ///<summary>Constructs a new ChartFile from the given content.</summary>
    ///<exception cref="Exception"/>
    public Chart(byte[] data, bool skipTimeline = false) : this() {
        // Only missing data throws here; malformed content is reported through isValid instead.
        if (data == null || data.Length == 0) {
            throw new Exception("Tried to load chart with no data!");
        }

        ChartEvents = new List<LyricPhrase>();

        //Parse notes
        LoadFromBytes(data);
        // Runs after parsing so the Offset value read from the header is available.
        ApplyGlobalOffset();

        if (!skipTimeline) {
            // Built after parsing so the timeline sees the file's tempo and time signature events.
            this.BeatTimeline.Initialize(this);
        }
    }

    private void LoadFromBytes(byte[] data) {
        // StreamReader decodes as UTF-8 by default and switches encoding if a byte order mark is
        // present.
        using (var stream = new MemoryStream(data)) {
            using (var reader = new StreamReader(stream)) {
                ParseReader(reader);
            }
        }
    }

    /// <summary>
    /// Between sections only whitespace is allowed; any other character throws a LexException.
    /// Indexing past the end of the text (for example a missing ']' or '}') throws as well, and
    /// both kinds land in the catch below. For "[Song]\n{\n...}" the name is "Song", the brace and
    /// the whitespace after it are consumed, and ParseSection continues from the first key.
    /// </summary>
    private void ParseReader(StreamReader reader) {
        try {
            string text = reader.ReadToEnd();
            int index = 0;
            while (index < text.Length) {
                switch (text[index]) {
                    case '\t':
                    case '\n':
                    case '\r':
                    case ' ':
                        index++;
                        continue;

                    case '[':
                        break;

                    default:
                        ThrowLexError(this, text, index, null, null);
                        return;
                }

                // Section name between the brackets
                index++;
                int nameStart = index;
                int nameLength = 0;
                // Scans to the first ']' with no length limit; everything between the brackets
                // becomes the section name.
                while (text[index] != ']') {
                    index++;
                    nameLength++;
                }
                string sectionName = text.Substring(nameStart, nameLength);
                index++;

                // Only whitespace may come before the opening brace
                while (text[index] != '{') {
                    char c = text[index];
                    if (c != '\t' && c != '\n' && c != '\r' && c != ' ') {
                        ThrowLexError(this, text, index, null, null);
                        return;
                    }
                    index++;
                }
                // Steps past '{' so each section parser starts at its first entry.
                index++;

                while (text[index] == '\t' || text[index] == '\n' || text[index] == '\r' || text[index] == ' ') {
                    index++;
                }

                index = ParseSection(sectionName, text, index);
            }
            // Only reached when every section parsed, so a failed parse gets no generated practice
            // sections.
            AddIntensityRanges();
        }
        catch (Exception exception) {
            // Whatever was parsed before the failure stays in place; only isValid marks the chart
            // unusable.
            Debug.LogException(exception);
            isValid = false;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private int ParseSection(string sectionName, string text, int index) {
        // Only three names are fixed sections; every other name is treated as an instrument and
        // difficulty track name.
        switch (sectionName) {
            case "Song":
                return ParseHeader(text, index);
            case "SyncTrack":
                return ParseSyncTrack(text, index);
            case "Events":
                return ParseEvents(text, index);
            default:
                return ParseTrackSection(text, index, sectionName);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private int ParseTrackSection(string text, int index, string sectionName) {
        Difficulty2 difficulty;
        InstrumentType instrument;
        try {
            var trackType = ParseTrackName(sectionName);
            difficulty = trackType.Item1;
            instrument = trackType.Item2;
        }
        catch (ParseException) {
            Debug.LogWarning("Found unexpected track name \"" + sectionName + "\"");
            return SkipSection(text, index);
        }

        // Vocals, crowd and None tracks are not loaded as note tracks.
        if (instrument == InstrumentType.Vocals
            || instrument == InstrumentType.Crowd
            || instrument == InstrumentType.None) {
            return SkipSection(text, index);
        }

        var track = GetTrack(instrument, difficulty);
        // A slot that already holds text events, notes or events means this name appeared earlier,
        // so the later copy is skipped and the first one kept.
        if (track.TextEvents.Any() || track.Notes.Any() || track.Events.Any()) {
            Debug.LogWarning("Found duplicate instrument type for \"" + sectionName + "\"");
            return SkipSection(text, index);
        }
        return track.ParseTrack(text, index, instrument);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static (Difficulty2, InstrumentType) ParseTrackName(string sectionName) {
        int length;
        Difficulty2 difficulty;
        InstrumentType instrument;

        switch (sectionName[0]) {
            case 'E':
                switch (sectionName[1]) {
                    case 'a':
                        length = "Easy".Length;
                        difficulty = Difficulty2.Easy;
                        break;
                    case 'x':
                        length = "Expert".Length;
                        difficulty = Difficulty2.Expert;
                        break;
                    default:
                        ThrowInvalidSection();
                        return default((Difficulty2, InstrumentType));
                }
                break;
            case 'M':
                length = "Medium".Length;
                difficulty = Difficulty2.Medium;
                break;
            case 'H':
                length = "Hard".Length;
                difficulty = Difficulty2.Hard;
                break;
            case 'P':
                // "PART VOCALS" gets a length of 5, so [5] is 'V'; without the space the
                // instrument letter is at [4].
                length = "PART".Length + (sectionName["PART".Length] == ' ' ? 1 : 0);
                difficulty = Difficulty2.Expert;
                break;
            default:
                ThrowInvalidSection();
                return default((Difficulty2, InstrumentType));
        }

        switch (sectionName[length]) {
            case 'N':
                instrument = InstrumentType.None;
                break;
            case 'C':
                instrument = InstrumentType.Crowd;
                break;
            case 'V':
                instrument = InstrumentType.Vocals;
                break;
            case 'S':
                // The name may run no longer than the prefix plus six characters, so
                // "ExpertSingle" (12) is accepted and "ExpertSingleBass" (16) is rejected.
                if (sectionName.Length <= length + "Guitar".Length) {
                    instrument = InstrumentType.Guitar;
                }
                else {
                    ThrowInvalidSection();
                    return default((Difficulty2, InstrumentType));
                }
                break;
            case 'K':
                if (sectionName.Length <= length + "Keyboard".Length) {
                    instrument = InstrumentType.Keys;
                }
                else {
                    ThrowInvalidSection();
                    return default((Difficulty2, InstrumentType));
                }
                break;
            case 'D':
                switch (sectionName[length + 1]) {
                    case 'o':
                        // After "Double", [length + 6] holds the first letter of the instrument
                        // that follows: Guitar, Bass or Rhythm.
                        switch (sectionName[length + 6]) {
                            case 'G':
                                instrument = InstrumentType.GuitarCoop;
                                break;
                            case 'B':
                                instrument = InstrumentType.Bass;
                                break;
                            case 'R':
                                instrument = InstrumentType.Rhythm;
                                break;
                            default:
                                ThrowInvalidSection();
                                return default((Difficulty2, InstrumentType));
                        }
                        break;
                    case 'r':
                        instrument = InstrumentType.Drums;
                        break;
                    default:
                        ThrowInvalidSection();
                        return default((Difficulty2, InstrumentType));
                }
                break;
            case 'G':
                // After "GHL", [length + 3] holds the first letter of the instrument that follows.
                switch (sectionName[length + 3]) {
                    case 'G':
                        instrument = InstrumentType.GHLGuitar;
                        break;
                    case 'B':
                        instrument = InstrumentType.GHLBass;
                        break;
                    case 'R':
                        instrument = InstrumentType.GHLRhythm;
                        break;
                    case 'C':
                        instrument = InstrumentType.GHLGuitarCoop;
                        break;
                    default:
                        ThrowInvalidSection();
                        return default((Difficulty2, InstrumentType));
                }
                break;
            default:
                ThrowInvalidSection();
                return default((Difficulty2, InstrumentType));
        }

        return (difficulty, instrument);
    }

    /// <summary>
    /// The throw helpers are NoInlining so the throwing code stays out of the aggressively inlined
    /// parsers. Callers still write a return after the call because these methods are typed void.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ThrowTrackLexError(
        Chart chart,
        string text, int index,
        string details = null
    ) {
        throw new LexException(
            LexError(
                chart,
                text, index,
                "while lexing a track section",
                details
            )
        );
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ThrowSyncTrackError(
        Chart chart,
        string text, int index,
        string details = null
    ) {
        throw new LexException(
            LexError(
                chart,
                text, index,
                "while lexing the sync track",
                details
            )
        );
    }

    /// <summary>
    /// Event ordering problems are raised as ParseException; malformed event lines go through
    /// ThrowEventsLexError as LexException.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ThrowEventsError(
        Chart chart,
        string text, int index,
        string details = null
    ) {
        throw new ParseException(
            ParseError(
                chart,
                text, index,
                "while parsing the events track",
                details
            )
        );
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ThrowEventsLexError(
        Chart chart,
        string text, int index,
        string details = null
    ) {
        throw new LexException(
            LexError(
                chart,
                text, index,
                "while lexing the events track",
                details
            )
        );
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ThrowLexError(
        Chart chart,
        string text, int index,
        string context = null,
        string details = null
    ) {
        throw new LexException(
            LexError(
                chart,
                text, index,
                context,
                details
            )
        );
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ThrowParseError(
        Chart chart,
        string text, int index,
        string details = null
    ) {
        throw new ParseException(
            ParseError(
                chart,
                text, index,
                "while parsing a track section",
                details
            )
        );
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ThrowSyncError(
        Chart chart,
        string text, int index,
        string details = null
    ) {
        throw new ParseException(
            ParseError(
                chart,
                text, index,
                "while parsing the sync track",
                details
            )
        );
    }

    /// <summary>
    /// Named for the header but throws a LexException with a lexing message.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ThrowHeaderError(
        Chart chart,
        string text, int index,
        string details = null
    ) {
        throw new LexException(
            LexError(
                chart,
                text, index,
                "while lexing the header section",
                details
            )
        );
    }

    internal static string LexError(
        Chart chart,
        string text, int index,
        string context = null,
        string details = null
    ) {
        return BuildErrorMessage(chart, text, index, "Lexing", context, details);
    }

    internal static string ParseError(
        Chart chart,
        string text, int index,
        string context = null,
        string details = null
    ) {
        return BuildErrorMessage(chart, text, index, "Parsing", context, details);
    }

    /// <summary>
    /// For stage "Lexing", chart "Song", context "while lexing the header section" and no details,
    /// this produces: Lexing Exception Encountered in "Song" on line N while lexing the header
    /// section. Here N comes from LineCounter.CountLines at the failing index.
    /// </summary>
    internal static string BuildErrorMessage(
        Chart chart,
        string text, int index,
        string stage,
        string context = null,
        string details = null
    ) {
        var contextText = context != null ? " " + context : "";
        var detailsText = details != null ? " " + details : "";
        return string.Format(
            "{0} Exception Encountered in \"{1}\" on line {2}{3}.{4}",
            stage,
            chart.chartName ?? "<unknown>",
            LineCounter.CountLines(text, index),
            contextText,
            detailsText
        );
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ThrowInvalidSection() {
        throw new LexException();
    }

    
    /// <summary>
    /// The opening '{' was already consumed, but the loop tolerates it anyway. Each pair is matched
    /// by the \G-anchored HeaderRegex exactly at index. The value type follows the regex
    /// alternation order: int first (digits followed by whitespace), then float, then a bare word,
    /// then optionally quoted text. "Resolution = 192" is stored as int, "Offset = 0.5" as float,
    /// and Name = "Dreaming" as the string Dreaming without quotes. A repeated key keeps its last
    /// value.
    /// </summary>
    private int ParseHeader(string text, int index) {
        string player;
        var header =
            new Dictionary<string, object>();

        for (; ; ) {
            // Discard any whitespace or open braces (which mark the start
            // of the header section); stop at the close brace.
            var headerEnded = false;
            switch (text[index]) {
                case '}':
                    headerEnded = true;
                    break;

                case '\t':
                case '\n':
                case '\r':
                case ' ':
                case '{':
                    index++;
                    continue;
            }
            if (headerEnded) {
                break;
            }

            // Parse a key/value pair
            var match = HeaderRegex.Match(text, index);
            if (!match.Success) {
                ThrowHeaderError(this, text, index, null);
                return 0;
            }
            var key = match.Groups[KeyGroup].Value;
            object value;
            if (match.Groups[StringGroup].Success) {
                value = match.Groups[StringGroup].Value;
            }
            else if (match.Groups[IntGroup].Success) {
                value = int.Parse(
                    match.Groups[IntGroup].Value,
                    CultureInfo.InvariantCulture
                );
            }
            else if (match.Groups[FloatGroup].Success) {
                value = float.Parse(
                    match.Groups[FloatGroup].Value,
                    CultureInfo.InvariantCulture
                );
            }
            else if (match.Groups[EnumGroup].Success) {
                value = match.Groups[EnumGroup].Value;
            }
            else {
                ThrowHeaderError(this, text, index, null);
                return 0;
            }

            header[key] = value;
            index += match.Length;
        }

        string title;
        // Each field is copied only when the key is present and read back as the requested type;
        // otherwise the field keeps its default.
        if (header.TryGetValueAs(NameKey, out title)) {
            chartName = title;
        }

        string artistName;
        if (header.TryGetValueAs(ArtistKey, out artistName)) {
            artist = artistName;
        }

        string charterName;
        if (header.TryGetValueAs(CharterKey, out charterName)) {
            charter = charterName;
        }

        float offsetValue;
        if (header.TryGetValueAs(OffsetKey, out offsetValue)) {
            offset = offsetValue;
        }

        int resolutionValue;
        if (header.TryGetValueAs(ResolutionKey, out resolutionValue)) {
            // With a file value of 192 and a scale of 0.5, resolution becomes 96 while
            // resolutionRaw stays 192.
            resolution = resolutionValue * GameSettings.ResolutionScale.GetFloatPercent;
            resolutionRaw = resolutionValue;
        }

        if (header.TryGetValueAs(Player2Key, out player)) {
            // A value such as "bass" is stored with the array's casing, "Bass".
            var instrumentName = Array.Find(InstrumentNames,
                instr => string.Equals(instr, player, StringComparison.InvariantCultureIgnoreCase));
            //If not found reverts to default value
            if (instrumentName != null) {
                playerTrack = instrumentName;
            }
        }

        int difficultyValue;
        if (header.TryGetValueAs(DifficultyKey, out difficultyValue)) {
            difficultyLevel = difficultyValue;
        }

        float start;
        if (header.TryGetValueAs(PreviewStartKey, out start)) {
            previewStart = start;
        }

        float end;
        if (header.TryGetValueAs(PreviewEndKey, out end)) {
            previewEnd = end;
        }

        string genreName;
        if (header.TryGetValueAs(GenreKey, out genreName)) {
            genre = genreName;
        }

        string mediatype;
        if (header.TryGetValueAs(MediaTypeKey, out mediatype)) {
            mediaType = mediatype;
        }

        string yearValue;
        if (header.TryGetValueAs(YearKey, out yearValue)) {
            //The year tag is usually written as ", 2008"; keep only the number.
            var match = Regex.Match(yearValue, @"\s*,\s*(\d+)");
            year = match.Success
            ? match.Groups[1].Value
            : yearValue;
        }

        // Steps past the closing '}' found by the loop.
        return index + 1;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private int ParseSyncTrack(string text, int index) {
        var lastTick = 0u;
        for (; ; ) {
            // Discard any whitespace or open braces (which mark the start
            // of the synctrack section); stop at the close brace.
            switch (text[index]) {
                case '}':
                    return index + 1;

                case '\t':
                case '\n':
                case '\r':
                case ' ':
                case '{':
                    index++;
                    continue;
            }

            var match = SyncTrackRegex.Match(text, index);
            if (!match.Success) {
                break;
            }

            var tick = uint.Parse(match.Groups["offset"].Value);
            if (tick < lastTick) {
                ThrowSyncError(
                    this, text, index,
                    string.Format("The sync event occuring at offset {0} is out"
                                  + " of order. It comes after the sync event at {1} which is"
                                  + " illegal.", tick, lastTick)
                );
            }
            lastTick = tick;

            // The first character of the eventtype capture selects the kind, so "TS" dispatches as
            // 'T'.
            var eventType = match.Groups["eventtype"].Value[0];
            index += match.Length;
            switch (eventType) {
                // Anchor
                case 'A':
                    break;

                // Bpm change
                case 'B': {
                        // The value is thousandths of a beat per minute: 120000 is 120 bpm,
                        // matching the MilliBpm / 1000 conversions.
                        uint bpm = uint.Parse(match.Groups[BpmGroup].Value);

                        // Apply the Bpm
                        Add(new BpmEvent(tick, bpm));

                        break;
                    }

                // Time signature change
                case 'T': {
                        // Number of beats per measure, i.e. 3 of 3/4
                        uint numerator =
                            uint.Parse(match.Groups[TsNumeratorGroup].Value);

                        // 2 ^ this value = note value of one beat, i.e. 2 for 3/4
                        var denominatorGroup =
                            match.Groups[TsDenominatorGroup];

                        uint denominator;
                        if (denominatorGroup.Success) {
                            // The regex allows one digit, so the exponent is 0 to 9; "TS 6 3"
                            // gives 1 << 3 = 8, that is 6/8. Without a denominator the beat note
                            // is a quarter.
                            denominator = 1u << byte.Parse(denominatorGroup.Value);
                        }
                        else {
                            denominator = 4u;
                        }

                        Add(new TimeSignatureEvent(
                                tick,
                                numerator,
                                denominator
                            ));

                        break;
                    }

                default:
                    ThrowSyncTrackError(this, text, index, null);
                    return 0;
            }
        }
        ThrowSyncTrackError(this, text, index, null);
        return 0;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private int ParseEvents(string text, int index) {
        var lastTick = 0u;
        for (; ; ) {
            // Discard any whitespace or open braces (which mark the start
            // of the events track); stop at the close brace.
            switch (text[index]) {
                case '}':
                    return index + 1;

                case '\t':
                case '\n':
                case '\r':
                case ' ':
                case '{':
                    index++;
                    continue;                
            }
            
            var match = EventRegex.Match(text, index);
            // No more events
            if (!match.Success) {
                break;
            }
            var tick = uint.Parse(match.Groups["offset"].Value);
            if (tick < lastTick) {
                ThrowEventsError(
                    this, text, index,
                    string.Format("The event track event occuring at offset {0} is"
                                  + " out of order. It comes after the event at {1} which"
                                  + " is illegal.", tick, lastTick)
                );
            }
            lastTick = tick;

            var eventText = match.Groups[EventGroup].Value;
            // Underscores become spaces, so "section verse_1" adds a practice section named "verse
            // 1".
            if (eventText.StartsWith("section ")) {
                var sectionName = eventText.Substring("section ".Length);
                Add(new PracticeSection(
                        sectionName.Replace('_', ' '),
                        tick
                    ));
            }
            else if (eventText.StartsWith("phrase_start")) {
                ChartEvents.Add(new LyricPhrase(
                                   LyricPhrase.PhraseKind.PhraseStart,
                                   tick,
                                   string.Empty
                               ));
            }
            else if (eventText.StartsWith("phrase_end")) {
                ChartEvents.Add(new LyricPhrase(
                                   LyricPhrase.PhraseKind.PhraseEnd,
                                   tick,
                                   string.Empty
                               ));
            }
            else if (eventText.StartsWith("lyric ")) {
                // The text after "lyric " is kept verbatim, including any hyphens or symbols.
                var lyric = eventText.Substring("lyric ".Length);
                ChartEvents.Add(new LyricPhrase(
                                   LyricPhrase.PhraseKind.LyricText,
                                   tick,
                                   lyric
                               ));
            }
            else if (eventText == "end") {
                //The song end time is kept in the chart, not the audio.
                SetEndTick(tick);
            }
            else if (eventText == "coda") {
                // Each later "coda" event replaces the earlier one, whereas SetEndTick keeps the
                // first "end".
                CodaEvent = new TextEvent(
                                tick,
                                "coda"
                            );
            }


            index += match.Length;
        }
        ThrowEventsLexError(this, text, index, null);
        return 0;
    }

    /// <summary>
    /// Advances to the first '}' after index, whatever it appears in, and returns the position just
    /// past it.
    /// </summary>
    private int SkipSection(string text, int index) {
        for (; text[index] != '}'; index++) {
        }
        return index + 1;
    }

    private TextEvent codaEvent;
    public TextEvent CodaEvent { get { return codaEvent; } set { codaEvent = value; } }
    
    private ChartTextEvent endEvent;
    /// <summary>
    /// Holds the first "end" event; it is written only through SetEndTick.
    /// </summary>
    public ChartTextEvent endEventValue { get { return endEvent; } private set { endEvent = value; } }

    private bool headerLoaded;
    public bool HeaderLoaded { get { return headerLoaded; } private set { headerLoaded = value; } }
    #endregion

    #region Helper Functions
    /// <summary>
    /// Time is the weight of the latest tempo event at or before tick plus the ticks since then at
    /// that tempo. With resolution 192, 120 bpm at tick 0 and 150 bpm at tick 768 (weight 2 s),
    /// tick 960 gives 2 + 192 / 192 * 60 / 150 = 2.4 s.
    /// </summary>
    public float GetTimeAtTick(uint tick) {
        var bpm = SearchUtils.FindLastAtOrBefore
            <BpmEvent, List<BpmEvent>>(
                BpmEvents,
                tick,
                bpmEvent => bpmEvent.tick
            );
        return bpm.Weight
               + TicksToSeconds(
                   bpm.tick, tick,
                   resolution, (bpm.MilliBpm / 1000f)
               );
    }

    /// <summary>
    /// If the closest entry lies after tick, the one before it is used. The tick-0 entry placed by
    /// the constructor means TimeSignatures[0] always exists as the fallback.
    /// </summary>
    public TimeSignatureEvent GetTimeSignatureAt(uint tick) {
        var index = TickEvent.FindClosestIndex(tick, TimeSignatures);
        if (index != -1) {
            if (TimeSignatures[index].tick <= tick) {
                return TimeSignatures[index];
            }
            else if (index > 0) {
                return TimeSignatures[index - 1];
            }
        }
        return TimeSignatures[0];
    }

    public void SetEndTick(uint tick) {
        // Only the first call has an effect; later "end" events are ignored.
        if (endEventValue == null) {
            endEventValue = new ChartTextEvent("end", tick);
            endEventValue.ParentChart = this;
        }
    }

    public bool HasEndEvent() {
        // True only when the end tick comes before the last note end plus one beat. With a last
        // note end of 10000 and resolution 192, an end at 10100 counts but one at 10192 does not.
        if (endEventValue != null && endEventValue.tick < ComputeLastTick()) {
            return true;
        }
        return false;
    }

    public TrackParser GetTrack(
        InstrumentType instrument,
        Difficulty2 difficulty
    ) {
        // The same slot formula the constructor used to fill the table.
        return tracks[
            (int)instrument * DifficultyCount +
            (int)difficulty
        ];
    }

    public bool HasTrackType(InstrumentType instrument, Difficulty2 difficulty) {
        return GetTrack(instrument, difficulty)
            .Notes.Count > 0;
    }

    /// <summary>
    /// The latest note end across every track slot plus one beat of ticks; a chart with no notes
    /// returns just the resolution, e.g. 192.
    /// </summary>
    public uint ComputeLastTick() {
        var lastTick = 0u;
        foreach (var track in tracks) {
            var trackEnd = track.GetLastNoteEnd();
            if (trackEnd > lastTick) {
                lastTick = trackEnd;
            }
        }
        return lastTick + (uint)resolution;
    }

    public float GetDurationBetween(uint startTick, uint endTick) {
        // Equal ticks return 0 without searching the tempo map.
        if (startTick != endTick) {
            return GetTimeAtTick(endTick) - GetTimeAtTick(startTick);
        }
        return 0;
    }
    /// <summary>
    /// Calculates the number of seconds between startTick and endTick
    /// at the given resolution and bpm.
    /// </summary>
    public static float TicksToSeconds(uint startTick, uint endTick, float resolution, float bpm) {
        // Ticks divided by ticks per beat gives beats, then beats times 60 / bpm gives seconds;
        // 384 ticks at resolution 192 and 120 bpm is 1 s. Callers pass endTick at or after
        // startTick, since the difference is taken as uint.
        return (float)(endTick - startTick) / resolution * 60f / bpm;
    }

    /// <summary>
    /// Converts a time in seconds to a tick using the tempo changes.
    /// </summary>
    public uint GetTickAtTime(float time, bool snap = true) {
        if (time < 0f) {
            time = 0f;
        }

        // Negative times were clamped above, so the tick-0 event is the starting point and time is
        // never below its weight.
        var bpm = BpmEvents[0];
        foreach (var bpmEvent in BpmEvents) {
            if (bpmEvent.Weight >= time) {
                break;
            }
            bpm = bpmEvent;
        }

        var tick = bpm.tick + SecondsToTicks(
                               bpm.Weight,
                               time,
                               resolution,
                               (bpm.MilliBpm / 1000f)
                           );

        return tick;
    }

    /// <summary>
    /// Gives charts without sections ten evenly spaced practice sections across ComputeLastTick.
    /// With 10192 ticks, the section for i = 3 is "30% - 40%" at (uint)(0.3 * 10192) = 3057. The
    /// label for i = 9 ends in "100%" because i + 1 prints as 10.
    /// </summary>
    public void AddIntensityRanges() {
        //Charts with their own sections keep them
        if (Sections.Count > 0) {
            return;
        }

        //Get last note time from chart
        uint lastNoteTime = ComputeLastTick();

        //Populate 10 attempt markers on start
        Add(new PracticeSection("0% - 10%", 0u));
        for (int i = 1; i < 10; i++)
            Add(new PracticeSection($"{i}0% - {i + 1}0%",
                                    (uint)(i / 10f * lastNoteTime)));
    }
    public void MarkHeaderLoaded() {
        HeaderLoaded = true;
    }
    #endregion

    #region Saving
    /// <summary>
    /// The weight is the previous event's weight plus the time from its tick to this tick at the
    /// previous tempo. Events must therefore arrive in tick order; the list is never sorted.
    /// Weights use the resolution current at the time of the call, so the file's value applies only
    /// when the Song section precedes SyncTrack.
    /// </summary>
    public void Add(BpmEvent bpm) {
        bpm.ParentChart = this;

        var count = BpmEvents.Count;
        float time;
        if (count == 0 && bpm.tick == 0u) {
            time = 0f;
        }
        else {
            //Get the last bpm
            var lastBpm = BpmEvents[count - 1];
            time =
                lastBpm.Weight +
                TicksToSeconds(
                    lastBpm.tick,
                    bpm.tick,
                    resolution,
                    (lastBpm.MilliBpm / 1_000f)
                );
        }

        bpm.Weight = time;

        //If the last bpm has the same tick as the new one, it is replaced
        if (count > 0 && BpmEvents[count - 1].tick == bpm.tick) {
            BpmEvents[count - 1] = bpm;
            return;
        }

        BpmEvents.Add(bpm);
    }

    public void Add(TimeSignatureEvent timeSignature) {
        timeSignature.ParentChart = this;
        // Relies on tempo events up to this tick already being present. A tempo change at exactly
        // the same tick does not alter the result, because the time at a tick depends only on
        // earlier tempos.
        timeSignature.Weight = GetTimeAtTick(timeSignature.tick);
        if (TimeSignatures.Count > 0 &&
                TimeSignatures[TimeSignatures.Count - 1].tick == timeSignature.tick) {
            TimeSignatures[TimeSignatures.Count - 1] = timeSignature;
            return;
        }
        TimeSignatures.Add(timeSignature);
    }

    public void Add(PracticeSection section) {
        section.ParentChart = this;
        // Appended without sorting, so order follows the events track, whose ticks ParseEvents
        // requires to be non-decreasing.
        Sections.Add(section);
    }
    #endregion

    ///<summary>Constructs a new ChartFile from the given song path.</summary>
    ///<exception cref="Exception"/>
    public Chart(string path, bool skipTimeline = false) : this() {
        // The argument is a song folder; the chart is always read from its notes.chart file.
        path = Path.Combine(path, "notes.chart");
        ChartEvents = new List<LyricPhrase>();

        // A missing file throws, unlike malformed content, which only clears isValid.
        if (!File.Exists(path)) {
            throw new FileNotFoundException("The chart file was not found", path);
        }

        if (Path.GetExtension(path) != ".chart") {
            throw new Exception("Bad file type");
        }

        //Parse notes
        byte[] data = FileHelper.ReadAllBytes(path);
        LoadFromBytes(data);
        ApplyGlobalOffset();

        if (!skipTimeline) {
            this.BeatTimeline.Initialize(this);
        }
    }

    #region Format constants
    private const string EventGroup = "event";
    private const char EventTypeChar = 'E';
    private const string EventPattern = "(\"(?<event>[^\\n]*)\"(?=[\\t\\f ]*\\r?\\n))";
    private const string NameKey = "Name";
    private const string ArtistKey = "Artist";
    private const string CharterKey = "Charter";
    private const string OffsetKey = "Offset";
    private const string ResolutionKey = "Resolution";
    private const string Player2Key = "Player2";
    private const string DifficultyKey = "Difficulty";
    private const string LengthKey = "Length";
    private const string PreviewStartKey = "PreviewStart";
    private const string PreviewEndKey = "PreviewEnd";
    private const string GenreKey = "Genre";
    private const string YearKey = "Year";
    private const string AlbumKey = "Album";
    private const string MediaTypeKey = "MediaType";
    private const string MusicStreamKey = "MusicStream";
    private const string GuitarStreamKey = "GuitarStream";
    private const string BassStreamKey = "BassStream";
    private const string RhythmStreamKey = "RhythmStream";
    private const string DrumStreamKey = "DrumStream";
    /// <summary>
    /// These names must match the named groups written inline in HeaderRegex, or the lookups in
    /// ParseHeader never succeed.
    /// </summary>
    private const string KeyGroup = "key";
    private const string StringGroup = "string";
    private const string IntGroup = "int";
    private const string FloatGroup = "float";
    private const string EnumGroup = "enum";
    private const string KeyPattern = "\\s*(?<key>\\w{1,64})";
    private const string StringPattern = "\"?(?<string>[^\"\\n]{0,512})\"?";
    private const string IntPattern = "(?<int>[-]?\\d{1,20}(?=\\s))";
    private const string ExponentPattern = "(e\\d{1,3})?";
    private const string FloatPattern = "(?<float>[+-]?\\d{0,14}(\\.\\d{0,20})(e\\d{1,3})?|[+-]?\\d{1,14}(\\.\\d{0,20})?(e\\d{1,3})?)";
    private const string EnumPattern = "(?<enum>\\w{1,64})";
    private const string AnchorGroup = "ayaya";
    /// <summary>
    /// These must match the group names inside SyncTrackRegex.
    /// </summary>
    private const string BpmGroup = "bpm";
    private const string TsNumeratorGroup = "ts_num";
    private const string TsDenominatorGroup = "ts_den";
    private const string TimeSignatureTag = "TS";
    private const char BpmTag = 'B';
    private const char AnchorTag = 'A';
    #endregion

    /// <summary>
    /// Static initializers run in textual order, so this must stay above EventRegex, which
    /// concatenates it into its pattern.
    /// </summary>
    private static string EventTypePattern = ChartFormat.BuildGroup('E', "eventtype");

    //  E 447207720 =      event "end"
    private static readonly Regex EventRegex =
        new Regex(@"\G\s*(?<offset>\d+) = (" + EventTypePattern + @"\s+(""(?<event>[^\n]*)""(?=[\t\f ]*\r?\n)))",
            RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.ExplicitCapture);

    //  name = "Dreaming"
    //  diff_guitar = 4
    //  preview_end_time = 33141
    private static readonly Regex HeaderRegex =
        new Regex(@"\G\s*(?<key>\w{1,64}) = ((?<int>[-]?\d{1,20}(?=\s))|"
                  + @"(?<float>[+-]?\d{0,14}(\.\d{0,20})(e\d{1,3})?|[+-]?\d{1,14}(\.\d{0,20})?(e\d{1,3})?)|"
                  + @"(?<enum>\w{1,64})|""?(?<string>[^""\n]{0,512})""?)",
            RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.ExplicitCapture);

    //  480 = TS 4
    private static readonly object[] SyncEventTypes = { "TS", BpmTag, AnchorTag };
    /// <summary>
    /// Like EventTypePattern, these three must be initialized before SyncTrackRegex, which is built
    /// from them.
    /// </summary>
    private static readonly string TimeSignatureEventType = ChartFormat.BuildGroup(TimeSignatureTag, "eventtype");
    private static readonly string BpmEventType = ChartFormat.BuildGroup(BpmTag, "eventtype");
    private static readonly string AnchorEventType = ChartFormat.BuildGroup(AnchorTag, "eventtype");
    /// <summary>
    /// \G pins each match to the index passed to Match, so no entry can be skipped over.
    /// ExplicitCapture keeps only the named groups, and ts_den is optional, which ParseSyncTrack
    /// checks through Success.
    /// </summary>
    private static readonly Regex SyncTrackRegex =
        new Regex(@"\G\s*(?<offset>\d+) = (" + TimeSignatureEventType + @" (?<ts_num>\d+)( (?<ts_den>\d))?|"
                  + BpmEventType + @" (?<bpm>\d+)|" + AnchorEventType + @" (?<ayaya>\d+))",
            RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.ExplicitCapture);
}
