/*
 * Builds one theme's colour settings. SetupSettings creates a ColorGameSetting for each field in a
 * single [colors] section, each with a key spelt like its field and a six-hex-digit default. Every
 * field stays null until that call. Defaults repeat in families: one lane colour across note,
 * Anim, sustain, cover and head light; one fixed trio for SpPhrase, SpPhraseActive and SpActive;
 * and striker bases at half the lane colour. Each setting is separate, so editing one default
 * never moves its look-alikes.
 */
namespace StrikeCore
{
	/// <summary>
	/// One colour theme file (Colors/&lt;name&gt;.ini): a colour code setting for each colour of
	/// ColorProfile, named after its field. A key the file lacks or cannot be read as a colour
	/// takes the default theme's colour below, and a missing key is written back to the file.
	/// </summary>
	public class ColorSettings
	{
		/// <summary>
		/// The sixFretGuitar note colours are named by row (Black or White) and position (Left,
		/// Middle or Right), plus Open, rather than by hue.
		/// </summary>
		public ColorGameSetting sixFretGuitarNoteBlackLeft;

		public ColorGameSetting sixFretGuitarNoteBlackMiddle;

		public ColorGameSetting sixFretGuitarNoteBlackRight;

		public ColorGameSetting sixFretGuitarNoteWhiteLeft;

		public ColorGameSetting sixFretGuitarNoteWhiteMiddle;

		public ColorGameSetting sixFretGuitarNoteWhiteRight;

		public ColorGameSetting sixFretGuitarNoteOpen;

		/// <summary>
		/// SpPhrase, SpPhraseActive and SpActive recur as a trio after nearly every note, Anim and
		/// sustain group below, for every instrument.
		/// </summary>
		public ColorGameSetting sixFretGuitarNoteSpPhrase;

		public ColorGameSetting sixFretGuitarNoteSpPhraseActive;

		public ColorGameSetting sixFretGuitarNoteSpActive;

		/// <summary>
		/// One HOPO colour covers the whole six-fret note set. There is no per-row or per-position
		/// HOPO field, and the guitar* groups have none.
		/// </summary>
		public ColorGameSetting sixFretGuitarNoteHOPO;

		/// <summary>
		/// The Tap set mirrors the plain Black, White and Open note fields one for one, but has no
		/// Sp trio of its own.
		/// </summary>
		public ColorGameSetting sixFretGuitarNoteTapBlackLeft;

		public ColorGameSetting sixFretGuitarNoteTapBlackMiddle;

		public ColorGameSetting sixFretGuitarNoteTapBlackRight;

		public ColorGameSetting sixFretGuitarNoteTapWhiteLeft;

		public ColorGameSetting sixFretGuitarNoteTapWhiteMiddle;

		public ColorGameSetting sixFretGuitarNoteTapWhiteRight;

		public ColorGameSetting sixFretGuitarNoteTapOpen;

		/// <summary>
		/// Sustains merge the Black and White rows into one field per position, so this group has
		/// Left, Middle, Right and Open plus the Sp trio.
		/// </summary>
		public ColorGameSetting sixFretGuitarSustainLeft;

		public ColorGameSetting sixFretGuitarSustainMiddle;

		public ColorGameSetting sixFretGuitarSustainRight;

		public ColorGameSetting sixFretGuitarSustainOpen;

		public ColorGameSetting sixFretGuitarSustainSpPhrase;

		public ColorGameSetting sixFretGuitarSustainSpPhraseActive;

		public ColorGameSetting sixFretGuitarSustainSpActive;

		/// <summary>
		/// Striker bases exist only for the six row-and-position slots; there is no Open, HOPO or
		/// Sp base colour.
		/// </summary>
		public ColorGameSetting sixFretGuitarStrikerBaseBlackLeft;

		public ColorGameSetting sixFretGuitarStrikerBaseBlackMiddle;

		public ColorGameSetting sixFretGuitarStrikerBaseBlackRight;

		public ColorGameSetting sixFretGuitarStrikerBaseWhiteLeft;

		public ColorGameSetting sixFretGuitarStrikerBaseWhiteMiddle;

		public ColorGameSetting sixFretGuitarStrikerBaseWhiteRight;

		/// <summary>
		/// The guitar* groups are named by hue in the order Green, Red, Yellow, Blue, Orange, kept
		/// the same across note, Anim, sustain and striker groups.
		/// </summary>
		public ColorGameSetting guitarNoteGreen;

		public ColorGameSetting guitarNoteRed;

		public ColorGameSetting guitarNoteYellow;

		public ColorGameSetting guitarNoteBlue;

		public ColorGameSetting guitarNoteOrange;

		public ColorGameSetting guitarNoteOpen;

		public ColorGameSetting guitarNoteSpPhrase;

		public ColorGameSetting guitarNoteSpPhraseActive;

		public ColorGameSetting guitarNoteSpActive;

		/// <summary>
		/// The Anim group repeats the note group name for name, Sp trio included, so each guitar
		/// note colour has an Anim twin.
		/// </summary>
		public ColorGameSetting guitarNoteAnimGreen;

		public ColorGameSetting guitarNoteAnimRed;

		public ColorGameSetting guitarNoteAnimYellow;

		public ColorGameSetting guitarNoteAnimBlue;

		public ColorGameSetting guitarNoteAnimOrange;

		public ColorGameSetting guitarNoteAnimOpen;

		public ColorGameSetting guitarNoteAnimSpPhrase;

		public ColorGameSetting guitarNoteAnimSpPhraseActive;

		public ColorGameSetting guitarNoteAnimSpActive;

		public ColorGameSetting guitarSustainGreen;

		public ColorGameSetting guitarSustainRed;

		public ColorGameSetting guitarSustainYellow;

		public ColorGameSetting guitarSustainBlue;

		public ColorGameSetting guitarSustainOrange;

		public ColorGameSetting guitarSustainOpen;

		public ColorGameSetting guitarSustainSpPhrase;

		public ColorGameSetting guitarSustainSpPhraseActive;

		public ColorGameSetting guitarSustainSpActive;

		/// <summary>
		/// Covers and bases have no Open entry; among the guitar striker groups only the head light
		/// includes Open.
		/// </summary>
		public ColorGameSetting guitarStrikerCoverGreen;

		public ColorGameSetting guitarStrikerCoverRed;

		public ColorGameSetting guitarStrikerCoverYellow;

		public ColorGameSetting guitarStrikerCoverBlue;

		public ColorGameSetting guitarStrikerCoverOrange;

		/// <summary>
		/// Head covers get one field per lane even though all their defaults are the same, so a
		/// theme can still tint lanes apart.
		/// </summary>
		public ColorGameSetting guitarStrikerHeadCoverGreen;

		public ColorGameSetting guitarStrikerHeadCoverRed;

		public ColorGameSetting guitarStrikerHeadCoverYellow;

		public ColorGameSetting guitarStrikerHeadCoverBlue;

		public ColorGameSetting guitarStrikerHeadCoverOrange;

		public ColorGameSetting guitarStrikerHeadLightGreen;

		public ColorGameSetting guitarStrikerHeadLightRed;

		public ColorGameSetting guitarStrikerHeadLightYellow;

		public ColorGameSetting guitarStrikerHeadLightBlue;

		public ColorGameSetting guitarStrikerHeadLightOrange;

		public ColorGameSetting guitarStrikerHeadLightOpen;

		public ColorGameSetting guitarStrikerBaseGreen;

		public ColorGameSetting guitarStrikerBaseRed;

		public ColorGameSetting guitarStrikerBaseYellow;

		public ColorGameSetting guitarStrikerBaseBlue;

		public ColorGameSetting guitarStrikerBaseOrange;

		/// <summary>
		/// Drums are named Red, Yellow, Blue, Green, unlike the guitar's Green-first order, and are
		/// split into Tom and Cym groups with a separate Kick.
		/// </summary>
		public ColorGameSetting drumNoteTomRed;

		public ColorGameSetting drumNoteTomYellow;

		public ColorGameSetting drumNoteTomBlue;

		public ColorGameSetting drumNoteTomGreen;

		public ColorGameSetting drumNoteTomSpPhrase;

		public ColorGameSetting drumNoteTomSpPhraseActive;

		public ColorGameSetting drumNoteTomSpActive;

		public ColorGameSetting drumNoteCymRed;

		public ColorGameSetting drumNoteCymYellow;

		public ColorGameSetting drumNoteCymBlue;

		public ColorGameSetting drumNoteCymGreen;

		public ColorGameSetting drumNoteCymSpPhrase;

		public ColorGameSetting drumNoteCymSpPhraseActive;

		public ColorGameSetting drumNoteCymSpActive;

		/// <summary>
		/// Kick has its own note and Anim groups with the Sp trio, but no hue split.
		/// </summary>
		public ColorGameSetting drumNoteKick;

		public ColorGameSetting drumNoteKickSpPhrase;

		public ColorGameSetting drumNoteKickSpPhraseActive;

		public ColorGameSetting drumNoteKickSpActive;

		public ColorGameSetting drumNoteAnimKick;

		public ColorGameSetting drumNoteAnimKickSpPhrase;

		public ColorGameSetting drumNoteAnimKickSpPhraseActive;

		/// <summary>
		/// Spelt drumsNote, not drumNote, and its key string below uses the same spelling, so a
		/// theme file must use it too. Renaming the field does not change the key.
		/// </summary>
		public ColorGameSetting drumsNoteKickOverlaySpPhrase;

		public ColorGameSetting drumNoteAnimKickSpActive;

		public ColorGameSetting drumNoteAnimTomRed;

		public ColorGameSetting drumNoteAnimTomYellow;

		public ColorGameSetting drumNoteAnimTomBlue;

		public ColorGameSetting drumNoteAnimTomGreen;

		public ColorGameSetting drumNoteAnimTomSpPhrase;

		public ColorGameSetting drumNoteAnimTomSpPhraseActive;

		public ColorGameSetting drumNoteAnimTomSpActive;

		public ColorGameSetting drumNoteAnimCymRed;

		public ColorGameSetting drumNoteAnimCymYellow;

		public ColorGameSetting drumNoteAnimCymBlue;

		public ColorGameSetting drumNoteAnimCymGreen;

		public ColorGameSetting drumNoteAnimCymSpPhrase;

		public ColorGameSetting drumNoteAnimCymSpPhraseActive;

		public ColorGameSetting drumNoteAnimCymSpActive;

		/// <summary>
		/// Drum covers, head covers, head lights and bases keep the four-hue order; only the head
		/// light group adds a Kick entry.
		/// </summary>
		public ColorGameSetting drumStrikerCoverRed;

		public ColorGameSetting drumStrikerCoverYellow;

		public ColorGameSetting drumStrikerCoverBlue;

		public ColorGameSetting drumStrikerCoverGreen;

		public ColorGameSetting drumStrikerHeadCoverRed;

		public ColorGameSetting drumStrikerHeadCoverYellow;

		public ColorGameSetting drumStrikerHeadCoverBlue;

		public ColorGameSetting drumStrikerHeadCoverGreen;

		public ColorGameSetting drumStrikerHeadLightRed;

		public ColorGameSetting drumStrikerHeadLightYellow;

		public ColorGameSetting drumStrikerHeadLightBlue;

		public ColorGameSetting drumStrikerHeadLightGreen;

		public ColorGameSetting drumStrikerHeadLightKick;

		public ColorGameSetting drumStrikerBaseRed;

		public ColorGameSetting drumStrikerBaseYellow;

		public ColorGameSetting drumStrikerBaseBlue;

		public ColorGameSetting drumStrikerBaseGreen;

		/// <summary>
		/// The general Sp colours, the activation animation and the bar parts belong to no
		/// instrument and have no per-lane variants.
		/// </summary>
		public ColorGameSetting generalSp;

		public ColorGameSetting generalSpActive;

		public ColorGameSetting spActivationAnimationFlash;

		public ColorGameSetting spActivationAnimation;

		public ColorGameSetting spBarColor;

		public ColorGameSetting spBarElec;

		public ColorGameSetting spBarArrow;

		/// <summary>
		/// Hit flame, hit particle and hold spark each come as a plain and an SpActive pair, with
		/// extra flame entries for Open and Kick only.
		/// </summary>
		public ColorGameSetting strikerHitFlameOpen;

		public ColorGameSetting strikerHitFlameKick;

		public ColorGameSetting strikerHitFlame;

		public ColorGameSetting strikerHitFlameSpActive;

		public ColorGameSetting strikerHitParticle;

		public ColorGameSetting strikerHitParticleSpActive;

		public ColorGameSetting strikerHoldSpark;

		public ColorGameSetting strikerHoldSparkSpActive;

		/// <summary>
		/// Combo colours run One to Four plus SpActive; glows start at Two, so comboOne has no glow
		/// partner.
		/// </summary>
		public ColorGameSetting comboOne;

		public ColorGameSetting comboTwo;

		public ColorGameSetting comboThree;

		public ColorGameSetting comboFour;

		public ColorGameSetting comboSpActive;

		public ColorGameSetting comboTwoGlow;

		public ColorGameSetting comboThreeGlow;

		public ColorGameSetting comboFourGlow;

		public ColorGameSetting comboSpActiveGlow;

		/// <summary>
		/// Creates the settings in the [colors] section of the config file registered under
		/// fileName; Settings.Load then reads them.
		/// </summary>
		public void SetupSettings(string configName)
		{
			// All settings share this SectionKey, so every key sits in the same [colors] section
			// of the file named by configName. Keys must therefore stay distinct, as they all are
			// here.
			SectionKey section = new SectionKey(configName, "colors");
			// Each key string repeats its field name by hand. Changing only the string makes
			// existing theme files lack the new key, which then falls back to the default given
			// here.
			sixFretGuitarNoteBlackLeft = new ColorGameSetting(section, "sixFretGuitarNoteBlackLeft", "202020");
			sixFretGuitarNoteBlackMiddle = new ColorGameSetting(section, "sixFretGuitarNoteBlackMiddle", "202020");
			sixFretGuitarNoteBlackRight = new ColorGameSetting(section, "sixFretGuitarNoteBlackRight", "202020");
			// The White row defaults to F0F0F0 against the Black row's 202020. Tap notes use the
			// same split, and the striker bases use a closer one (C0C0C0 and 404040).
			sixFretGuitarNoteWhiteLeft = new ColorGameSetting(section, "sixFretGuitarNoteWhiteLeft", "F0F0F0");
			sixFretGuitarNoteWhiteMiddle = new ColorGameSetting(section, "sixFretGuitarNoteWhiteMiddle", "F0F0F0");
			sixFretGuitarNoteWhiteRight = new ColorGameSetting(section, "sixFretGuitarNoteWhiteRight", "F0F0F0");
			// BB00FF is the Open default throughout: six-fret and guitar notes, Tap, sustains,
			// Anim, head light and the open hit flame.
			sixFretGuitarNoteOpen = new ColorGameSetting(section, "sixFretGuitarNoteOpen", "BB00FF");
			// The Sp trio defaults are the same everywhere: SpPhrase 00FFFF, SpPhraseActive
			// FFFFFF, SpActive 52FFFF, for every instrument and group.
			sixFretGuitarNoteSpPhrase = new ColorGameSetting(section, "sixFretGuitarNoteSpPhrase", "00FFFF");
			sixFretGuitarNoteSpPhraseActive = new ColorGameSetting(section, "sixFretGuitarNoteSpPhraseActive", "FFFFFF");
			sixFretGuitarNoteSpActive = new ColorGameSetting(section, "sixFretGuitarNoteSpActive", "52FFFF");
			// HOPO defaults to the White row's F0F0F0, so a HOPO note matches a white note until a
			// theme sets it apart.
			sixFretGuitarNoteHOPO = new ColorGameSetting(section, "sixFretGuitarNoteHOPO", "F0F0F0");
			// Tap defaults copy the plain note defaults one for one. Changing
			// sixFretGuitarNoteBlackLeft's default does not change this one.
			sixFretGuitarNoteTapBlackLeft = new ColorGameSetting(section, "sixFretGuitarNoteTapBlackLeft", "202020");
			sixFretGuitarNoteTapBlackMiddle = new ColorGameSetting(section, "sixFretGuitarNoteTapBlackMiddle", "202020");
			sixFretGuitarNoteTapBlackRight = new ColorGameSetting(section, "sixFretGuitarNoteTapBlackRight", "202020");
			sixFretGuitarNoteTapWhiteLeft = new ColorGameSetting(section, "sixFretGuitarNoteTapWhiteLeft", "F0F0F0");
			sixFretGuitarNoteTapWhiteMiddle = new ColorGameSetting(section, "sixFretGuitarNoteTapWhiteMiddle", "F0F0F0");
			sixFretGuitarNoteTapWhiteRight = new ColorGameSetting(section, "sixFretGuitarNoteTapWhiteRight", "F0F0F0");
			sixFretGuitarNoteTapOpen = new ColorGameSetting(section, "sixFretGuitarNoteTapOpen", "BB00FF");
			// All three sustain positions default to C8C8C8, while the open sustain keeps BB00FF.
			sixFretGuitarSustainLeft = new ColorGameSetting(section, "sixFretGuitarSustainLeft", "C8C8C8");
			sixFretGuitarSustainMiddle = new ColorGameSetting(section, "sixFretGuitarSustainMiddle", "C8C8C8");
			sixFretGuitarSustainRight = new ColorGameSetting(section, "sixFretGuitarSustainRight", "C8C8C8");
			sixFretGuitarSustainOpen = new ColorGameSetting(section, "sixFretGuitarSustainOpen", "BB00FF");
			sixFretGuitarSustainSpPhrase = new ColorGameSetting(section, "sixFretGuitarSustainSpPhrase", "00FFFF");
			sixFretGuitarSustainSpPhraseActive = new ColorGameSetting(section, "sixFretGuitarSustainSpPhraseActive", "FFFFFF");
			sixFretGuitarSustainSpActive = new ColorGameSetting(section, "sixFretGuitarSustainSpActive", "52FFFF");
			// Striker bases sit closer together than the notes: 404040 for Black against the
			// notes' 202020, and C0C0C0 for White against F0F0F0.
			sixFretGuitarStrikerBaseBlackLeft = new ColorGameSetting(section, "sixFretGuitarStrikerBaseBlackLeft", "404040");
			sixFretGuitarStrikerBaseBlackMiddle = new ColorGameSetting(section, "sixFretGuitarStrikerBaseBlackMiddle", "404040");
			sixFretGuitarStrikerBaseBlackRight = new ColorGameSetting(section, "sixFretGuitarStrikerBaseBlackRight", "404040");
			sixFretGuitarStrikerBaseWhiteLeft = new ColorGameSetting(section, "sixFretGuitarStrikerBaseWhiteLeft", "C0C0C0");
			sixFretGuitarStrikerBaseWhiteMiddle = new ColorGameSetting(section, "sixFretGuitarStrikerBaseWhiteMiddle", "C0C0C0");
			sixFretGuitarStrikerBaseWhiteRight = new ColorGameSetting(section, "sixFretGuitarStrikerBaseWhiteRight", "C0C0C0");
			// The guitar lane defaults are 00FF00, FF0000, FFFF00, 008AFF and FFB300. They repeat
			// verbatim for Anim, sustain, cover and head light.
			guitarNoteGreen = new ColorGameSetting(section, "guitarNoteGreen", "00FF00");
			guitarNoteRed = new ColorGameSetting(section, "guitarNoteRed", "FF0000");
			guitarNoteYellow = new ColorGameSetting(section, "guitarNoteYellow", "FFFF00");
			guitarNoteBlue = new ColorGameSetting(section, "guitarNoteBlue", "008AFF");
			guitarNoteOrange = new ColorGameSetting(section, "guitarNoteOrange", "FFB300");
			guitarNoteOpen = new ColorGameSetting(section, "guitarNoteOpen", "BB00FF");
			guitarNoteSpPhrase = new ColorGameSetting(section, "guitarNoteSpPhrase", "00FFFF");
			guitarNoteSpPhraseActive = new ColorGameSetting(section, "guitarNoteSpPhraseActive", "FFFFFF");
			guitarNoteSpActive = new ColorGameSetting(section, "guitarNoteSpActive", "52FFFF");
			// Anim defaults equal the note defaults exactly, so a theme that changes only
			// guitarNoteBlue leaves guitarNoteAnimBlue at 008AFF.
			guitarNoteAnimGreen = new ColorGameSetting(section, "guitarNoteAnimGreen", "00FF00");
			guitarNoteAnimRed = new ColorGameSetting(section, "guitarNoteAnimRed", "FF0000");
			guitarNoteAnimYellow = new ColorGameSetting(section, "guitarNoteAnimYellow", "FFFF00");
			guitarNoteAnimBlue = new ColorGameSetting(section, "guitarNoteAnimBlue", "008AFF");
			guitarNoteAnimOrange = new ColorGameSetting(section, "guitarNoteAnimOrange", "FFB300");
			guitarNoteAnimOpen = new ColorGameSetting(section, "guitarNoteAnimOpen", "BB00FF");
			guitarNoteAnimSpPhrase = new ColorGameSetting(section, "guitarNoteAnimSpPhrase", "00FFFF");
			guitarNoteAnimSpPhraseActive = new ColorGameSetting(section, "guitarNoteAnimSpPhraseActive", "FFFFFF");
			guitarNoteAnimSpActive = new ColorGameSetting(section, "guitarNoteAnimSpActive", "52FFFF");
			// Guitar sustain defaults equal the note colours, unlike the six-fret sustains, which
			// have their own C8C8C8.
			guitarSustainGreen = new ColorGameSetting(section, "guitarSustainGreen", "00FF00");
			guitarSustainRed = new ColorGameSetting(section, "guitarSustainRed", "FF0000");
			guitarSustainYellow = new ColorGameSetting(section, "guitarSustainYellow", "FFFF00");
			guitarSustainBlue = new ColorGameSetting(section, "guitarSustainBlue", "008AFF");
			guitarSustainOrange = new ColorGameSetting(section, "guitarSustainOrange", "FFB300");
			guitarSustainOpen = new ColorGameSetting(section, "guitarSustainOpen", "BB00FF");
			guitarSustainSpPhrase = new ColorGameSetting(section, "guitarSustainSpPhrase", "00FFFF");
			guitarSustainSpPhraseActive = new ColorGameSetting(section, "guitarSustainSpPhraseActive", "FFFFFF");
			guitarSustainSpActive = new ColorGameSetting(section, "guitarSustainSpActive", "52FFFF");
			// Covers reuse the five lane colours, with no Open or Sp defaults because no such
			// fields exist.
			guitarStrikerCoverGreen = new ColorGameSetting(section, "guitarStrikerCoverGreen", "00FF00");
			guitarStrikerCoverRed = new ColorGameSetting(section, "guitarStrikerCoverRed", "FF0000");
			guitarStrikerCoverYellow = new ColorGameSetting(section, "guitarStrikerCoverYellow", "FFFF00");
			guitarStrikerCoverBlue = new ColorGameSetting(section, "guitarStrikerCoverBlue", "008AFF");
			guitarStrikerCoverOrange = new ColorGameSetting(section, "guitarStrikerCoverOrange", "FFB300");
			// Every head cover, guitar and drum alike, defaults to FFFFFF.
			guitarStrikerHeadCoverGreen = new ColorGameSetting(section, "guitarStrikerHeadCoverGreen", "FFFFFF");
			guitarStrikerHeadCoverRed = new ColorGameSetting(section, "guitarStrikerHeadCoverRed", "FFFFFF");
			guitarStrikerHeadCoverYellow = new ColorGameSetting(section, "guitarStrikerHeadCoverYellow", "FFFFFF");
			guitarStrikerHeadCoverBlue = new ColorGameSetting(section, "guitarStrikerHeadCoverBlue", "FFFFFF");
			guitarStrikerHeadCoverOrange = new ColorGameSetting(section, "guitarStrikerHeadCoverOrange", "FFFFFF");
			// Head lights reuse the lane colours and add BB00FF for Open.
			guitarStrikerHeadLightGreen = new ColorGameSetting(section, "guitarStrikerHeadLightGreen", "00FF00");
			guitarStrikerHeadLightRed = new ColorGameSetting(section, "guitarStrikerHeadLightRed", "FF0000");
			guitarStrikerHeadLightYellow = new ColorGameSetting(section, "guitarStrikerHeadLightYellow", "FFFF00");
			guitarStrikerHeadLightBlue = new ColorGameSetting(section, "guitarStrikerHeadLightBlue", "008AFF");
			guitarStrikerHeadLightOrange = new ColorGameSetting(section, "guitarStrikerHeadLightOrange", "FFB300");
			guitarStrikerHeadLightOpen = new ColorGameSetting(section, "guitarStrikerHeadLightOpen", "BB00FF");
			// Each base halves every channel of its lane colour, rounding down. 00FF00 gives
			// 007F00; FFB300 gives 7F5900, since B3 is 179, half is 89, which is 59 in hex.
			guitarStrikerBaseGreen = new ColorGameSetting(section, "guitarStrikerBaseGreen", "007F00");
			guitarStrikerBaseRed = new ColorGameSetting(section, "guitarStrikerBaseRed", "7F0000");
			guitarStrikerBaseYellow = new ColorGameSetting(section, "guitarStrikerBaseYellow", "7F7F00");
			// Blue follows the same rule: 008AFF gives 00457F, since 8A is 138 and half is 69, or
			// 45 in hex.
			guitarStrikerBaseBlue = new ColorGameSetting(section, "guitarStrikerBaseBlue", "00457F");
			guitarStrikerBaseOrange = new ColorGameSetting(section, "guitarStrikerBaseOrange", "7F5900");
			// Drum lane defaults differ from the guitar's except green: FF4664, FFE632, 1E64FF,
			// 00FF00. They are shared by Tom, Cym, Anim, covers and head lights.
			drumNoteTomRed = new ColorGameSetting(section, "drumNoteTomRed", "FF4664");
			drumNoteTomYellow = new ColorGameSetting(section, "drumNoteTomYellow", "FFE632");
			drumNoteTomBlue = new ColorGameSetting(section, "drumNoteTomBlue", "1E64FF");
			drumNoteTomGreen = new ColorGameSetting(section, "drumNoteTomGreen", "00FF00");
			drumNoteTomSpPhrase = new ColorGameSetting(section, "drumNoteTomSpPhrase", "00FFFF");
			drumNoteTomSpPhraseActive = new ColorGameSetting(section, "drumNoteTomSpPhraseActive", "FFFFFF");
			drumNoteTomSpActive = new ColorGameSetting(section, "drumNoteTomSpActive", "52FFFF");
			// Cym defaults are identical to Tom defaults, so by default the two groups look alike
			// and differ only through separate settings.
			drumNoteCymRed = new ColorGameSetting(section, "drumNoteCymRed", "FF4664");
			drumNoteCymYellow = new ColorGameSetting(section, "drumNoteCymYellow", "FFE632");
			drumNoteCymBlue = new ColorGameSetting(section, "drumNoteCymBlue", "1E64FF");
			drumNoteCymGreen = new ColorGameSetting(section, "drumNoteCymGreen", "00FF00");
			drumNoteCymSpPhrase = new ColorGameSetting(section, "drumNoteCymSpPhrase", "00FFFF");
			drumNoteCymSpPhraseActive = new ColorGameSetting(section, "drumNoteCymSpPhraseActive", "FFFFFF");
			drumNoteCymSpActive = new ColorGameSetting(section, "drumNoteCymSpActive", "52FFFF");
			// DB33FA is the Kick default for the note, its Anim, the kick head light and the kick
			// hit flame, and also for comboFour and its glow.
			drumNoteKick = new ColorGameSetting(section, "drumNoteKick", "DB33FA");
			drumNoteKickSpPhrase = new ColorGameSetting(section, "drumNoteKickSpPhrase", "00FFFF");
			drumNoteKickSpPhraseActive = new ColorGameSetting(section, "drumNoteKickSpPhraseActive", "FFFFFF");
			drumNoteKickSpActive = new ColorGameSetting(section, "drumNoteKickSpActive", "52FFFF");
			drumNoteAnimKick = new ColorGameSetting(section, "drumNoteAnimKick", "DB33FA");
			drumNoteAnimKickSpPhrase = new ColorGameSetting(section, "drumNoteAnimKickSpPhrase", "00FFFF");
			drumNoteAnimKickSpPhraseActive = new ColorGameSetting(section, "drumNoteAnimKickSpPhraseActive", "FFFFFF");
			// Takes the SpPhrase value 00FFFF, like the other SpPhrase keys, even though it sits
			// inside the Anim kick group.
			drumsNoteKickOverlaySpPhrase = new ColorGameSetting(section, "drumsNoteKickOverlaySpPhrase", "00FFFF");
			drumNoteAnimKickSpActive = new ColorGameSetting(section, "drumNoteAnimKickSpActive", "52FFFF");
			// Anim Tom and Anim Cym repeat the Tom and Cym lane defaults together with the Sp
			// trio.
			drumNoteAnimTomRed = new ColorGameSetting(section, "drumNoteAnimTomRed", "FF4664");
			drumNoteAnimTomYellow = new ColorGameSetting(section, "drumNoteAnimTomYellow", "FFE632");
			drumNoteAnimTomBlue = new ColorGameSetting(section, "drumNoteAnimTomBlue", "1E64FF");
			drumNoteAnimTomGreen = new ColorGameSetting(section, "drumNoteAnimTomGreen", "00FF00");
			drumNoteAnimTomSpPhrase = new ColorGameSetting(section, "drumNoteAnimTomSpPhrase", "00FFFF");
			drumNoteAnimTomSpPhraseActive = new ColorGameSetting(section, "drumNoteAnimTomSpPhraseActive", "FFFFFF");
			drumNoteAnimTomSpActive = new ColorGameSetting(section, "drumNoteAnimTomSpActive", "52FFFF");
			drumNoteAnimCymRed = new ColorGameSetting(section, "drumNoteAnimCymRed", "FF4664");
			drumNoteAnimCymYellow = new ColorGameSetting(section, "drumNoteAnimCymYellow", "FFE632");
			drumNoteAnimCymBlue = new ColorGameSetting(section, "drumNoteAnimCymBlue", "1E64FF");
			drumNoteAnimCymGreen = new ColorGameSetting(section, "drumNoteAnimCymGreen", "00FF00");
			drumNoteAnimCymSpPhrase = new ColorGameSetting(section, "drumNoteAnimCymSpPhrase", "00FFFF");
			drumNoteAnimCymSpPhraseActive = new ColorGameSetting(section, "drumNoteAnimCymSpPhraseActive", "FFFFFF");
			drumNoteAnimCymSpActive = new ColorGameSetting(section, "drumNoteAnimCymSpActive", "52FFFF");
			// Drum covers reuse the lane defaults; the drum head covers after them are all FFFFFF.
			drumStrikerCoverRed = new ColorGameSetting(section, "drumStrikerCoverRed", "FF4664");
			drumStrikerCoverYellow = new ColorGameSetting(section, "drumStrikerCoverYellow", "FFE632");
			drumStrikerCoverBlue = new ColorGameSetting(section, "drumStrikerCoverBlue", "1E64FF");
			drumStrikerCoverGreen = new ColorGameSetting(section, "drumStrikerCoverGreen", "00FF00");
			drumStrikerHeadCoverRed = new ColorGameSetting(section, "drumStrikerHeadCoverRed", "FFFFFF");
			drumStrikerHeadCoverYellow = new ColorGameSetting(section, "drumStrikerHeadCoverYellow", "FFFFFF");
			drumStrikerHeadCoverBlue = new ColorGameSetting(section, "drumStrikerHeadCoverBlue", "FFFFFF");
			drumStrikerHeadCoverGreen = new ColorGameSetting(section, "drumStrikerHeadCoverGreen", "FFFFFF");
			drumStrikerHeadLightRed = new ColorGameSetting(section, "drumStrikerHeadLightRed", "FF4664");
			drumStrikerHeadLightYellow = new ColorGameSetting(section, "drumStrikerHeadLightYellow", "FFE632");
			drumStrikerHeadLightBlue = new ColorGameSetting(section, "drumStrikerHeadLightBlue", "1E64FF");
			drumStrikerHeadLightGreen = new ColorGameSetting(section, "drumStrikerHeadLightGreen", "00FF00");
			// Only the drum head light group has a Kick entry, defaulting to DB33FA.
			drumStrikerHeadLightKick = new ColorGameSetting(section, "drumStrikerHeadLightKick", "DB33FA");
			// Drum bases also halve each channel. FF4664 gives 7F2332 (46 is 70, half is 35, or
			// 23; 64 is 100, half is 50, or 32), and FFE632 gives 7F7319.
			drumStrikerBaseRed = new ColorGameSetting(section, "drumStrikerBaseRed", "7F2332");
			drumStrikerBaseYellow = new ColorGameSetting(section, "drumStrikerBaseYellow", "7F7319");
			drumStrikerBaseBlue = new ColorGameSetting(section, "drumStrikerBaseBlue", "0F327F");
			drumStrikerBaseGreen = new ColorGameSetting(section, "drumStrikerBaseGreen", "007F00");
			// generalSp and generalSpActive default to the same values as SpPhrase and SpActive,
			// but they are separate keys.
			generalSp = new ColorGameSetting(section, "generalSp", "00FFFF");
			generalSpActive = new ColorGameSetting(section, "generalSpActive", "52FFFF");
			// The activation flash defaults to FFFFFF and the animation to 00FFFF.
			spActivationAnimationFlash = new ColorGameSetting(section, "spActivationAnimationFlash", "FFFFFF");
			spActivationAnimation = new ColorGameSetting(section, "spActivationAnimation", "00FFFF");
			spBarColor = new ColorGameSetting(section, "spBarColor", "00FFFF");
			// 7DFFD7 appears only here; no other default in the theme uses it.
			spBarElec = new ColorGameSetting(section, "spBarElec", "7DFFD7");
			spBarArrow = new ColorGameSetting(section, "spBarArrow", "FFFFFF");
			// The open and kick hit flames reuse BB00FF and DB33FA, the Open and Kick note
			// defaults.
			strikerHitFlameOpen = new ColorGameSetting(section, "strikerHitFlameOpen", "BB00FF");
			strikerHitFlameKick = new ColorGameSetting(section, "strikerHitFlameKick", "DB33FA");
			// FFCE86 is the plain default for hit flame, hit particle and hold spark, with 00FFFF
			// for each SpActive variant. GuitarColors reads both FlameColor and TapGlowColor from
			// the profile's StrikerHitFlame.
			strikerHitFlame = new ColorGameSetting(section, "strikerHitFlame", "FFCE86");
			strikerHitFlameSpActive = new ColorGameSetting(section, "strikerHitFlameSpActive", "00FFFF");
			strikerHitParticle = new ColorGameSetting(section, "strikerHitParticle", "FFCE86");
			strikerHitParticleSpActive = new ColorGameSetting(section, "strikerHitParticleSpActive", "00FFFF");
			strikerHoldSpark = new ColorGameSetting(section, "strikerHoldSpark", "FFCE86");
			strikerHoldSparkSpActive = new ColorGameSetting(section, "strikerHoldSparkSpActive", "00FFFF");
			// Combo defaults step FFFFFF, FFFF00, 00FF00, DB33FA, with 00FFFF for SpActive.
			comboOne = new ColorGameSetting(section, "comboOne", "FFFFFF");
			comboTwo = new ColorGameSetting(section, "comboTwo", "FFFF00");
			comboThree = new ColorGameSetting(section, "comboThree", "00FF00");
			comboFour = new ColorGameSetting(section, "comboFour", "DB33FA");
			comboSpActive = new ColorGameSetting(section, "comboSpActive", "00FFFF");
			// Each glow default matches its combo default; there is no comboOneGlow key.
			comboTwoGlow = new ColorGameSetting(section, "comboTwoGlow", "FFFF00");
			comboThreeGlow = new ColorGameSetting(section, "comboThreeGlow", "00FF00");
			comboFourGlow = new ColorGameSetting(section, "comboFourGlow", "DB33FA");
			// The last setting created. A field added to the class needs its own line here, or it
			// stays null.
			comboSpActiveGlow = new ColorGameSetting(section, "comboSpActiveGlow", "00FFFF");
		}
	}
}
