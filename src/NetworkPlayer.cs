using StrikeCore;

/// <summary>
/// A player's profile: who plays a seat and with what settings. Local seats have one too; a remote
/// seat's comes from the network.
/// </summary>
public class NetworkPlayer
{
	private static readonly SectionKey ProfileSection = new SectionKey("profile", "player");

	public bool isRemotePlayer;

	public StringGameSetting playerName = new StringGameSetting(ProfileSection, "name", "Player");

	public ControllerTypeSetting controllerType = new ControllerTypeSetting(ProfileSection, "controller_type", ControllerType.Guitar);

	/// <summary>
	/// The input profile of the player's controller; -1 is the default mapping.
	/// </summary>
	public IntGameSetting InputProfile = new IntGameSetting(ProfileSection, "input_profile", -1, -1, 99);

	public BoolGameSetting isBot = new BoolGameSetting(ProfileSection, "bot", false);

	public Chart.InstrumentType instrument = Chart.InstrumentType.Guitar;

	public Chart.Difficulty2 difficulty = Chart.Difficulty2.Expert;

	/// <summary>
	/// How fast the notes come down the highway, in highway units a second.
	/// </summary>
	public IntGameSetting noteSpeed = new IntGameSetting(ProfileSection, "note_speed", 7, 1, 30);

	/// <summary>
	/// The highway's length, in percent of the standard one.
	/// </summary>
	public IntGameSetting highwayLength = new IntGameSetting(ProfileSection, "highway_length", 100, 50, 200);

	/// <summary>
	/// The name of the player's highway style (GlobalVariables.Highways).
	/// </summary>
	public StringGameSetting highwayName = new StringGameSetting(ProfileSection, "highway", "Default");

	/// <summary>
	/// Taps drawn with the alternative head.
	/// </summary>
	public BoolGameSetting altTaps = new BoolGameSetting(ProfileSection, "alt_taps", false);

	public Modifier modifiers;

	public bool HasModifier(Modifier modifier)
	{
		return (modifiers & modifier) != 0;
	}

	/// <summary>
	/// A modifier that changes the chart is on.
	/// </summary>
	public bool HasModChartModifier => (modifiers & ~Modifier.NoModChart) != 0;

	public bool IsGHLController => controllerType.GetControllerType == ControllerType.SixFretGuitar;

	public bool IsGamepadMode()
	{
		return controllerType.GetControllerType == ControllerType.Gamepad;
	}

	/// <summary>
	/// The MIDI input device of the player's drum kit, by its index; -1 is none.
	/// </summary>
	public IntGameSetting MIDIDevice = new IntGameSetting(ProfileSection, "midi_device", -1, -1, 15);

	/// <summary>
	/// The velocity (0 to 127) that splits the soft hits of ghost notes from the hard ones of accents.
	/// </summary>
	public IntGameSetting MIDIDynamicsThreshold = new IntGameSetting(ProfileSection, "midi_dynamics_threshold", 64, 1, 127);

	/// <summary>
	/// The lanes are mirrored for a left-handed player.
	/// </summary>
	public BoolGameSetting leftyFlip = new BoolGameSetting(ProfileSection, "lefty_flip", false);

	/// <summary>
	/// How pad velocity is read; -1 turns velocity off.
	/// </summary>
	public IntGameSetting velocitySensitivity = new IntGameSetting(ProfileSection, "velocity_sensitivity", 0, -1, 0);

	/// <summary>
	/// Drum notes are drawn without their ghost and accent looks.
	/// </summary>
	public BoolGameSetting drumDynamicsHidden = new BoolGameSetting(ProfileSection, "drum_dynamics_hidden", false);

	/// <summary>
	/// Drum toms are drawn as square notes.
	/// </summary>
	public BoolGameSetting squareTomNotes = new BoolGameSetting(ProfileSection, "square_tom_notes", false);

	/// <summary>
	/// The profile's options, as the views reach them.
	/// </summary>
	public NetworkPlayer ʲʼʽʺʿʹʽʻʵʺʶ => this;

	public bool IsAnyDrumsController => controllerType.GetControllerType == ControllerType.Drums;
}
