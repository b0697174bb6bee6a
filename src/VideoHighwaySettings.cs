/*
 * Reads one video highway's playback and display options from the "video" section of the
 * settings.ini in that highway's folder. The constructor registers the file, binds seven settings
 * to the section, each with its key and a default, and loads the file last, once every setting
 * exists on the section.
 */
using StrikeCore;

/// <summary>
/// How a video highway plays, from the settings.ini of its folder.
/// </summary>
public class VideoHighwaySettings
{
	public readonly BoolGameSetting scalePlaybackSpeedWithNoteSpeed;

	public readonly FloatGameSetting playbackSpeed;

	public readonly BoolGameSetting highwayScrollingEnabled;

	public readonly ColorGameSetting color;

	public readonly FloatGameSetting highwayTransparency;

	public readonly BoolGameSetting scaleFullHighwayLength;

	public readonly BoolGameSetting mirroredRepeat;

	public VideoHighwaySettings(string folder)
	{
		// The config name is "highway:" plus the folder path, so highways in different folders
		// never share one registered entry.
		SectionKey section = new SectionKey(Settings.RegisterConfigFileName("highway:" + folder, System.IO.Path.Combine(folder, "settings.ini")), "video");
		scalePlaybackSpeedWithNoteSpeed = new BoolGameSetting(section, "scale_speed_with_note_speed", false);
		playbackSpeed = new FloatGameSetting(section, "playback_speed", 1f, 0f, 15f, 0.1f);
		highwayScrollingEnabled = new BoolGameSetting(section, "scrolling", false);
		color = new ColorGameSetting(section, "color", "#FFFFFF");
		highwayTransparency = new FloatGameSetting(section, "transparency", 1f, 0f, 1f, 0.05f);
		scaleFullHighwayLength = new BoolGameSetting(section, "full_length", false);
		mirroredRepeat = new BoolGameSetting(section, "mirrored_repeat", false);
		Settings.Load(section.ConfigName);
	}
}
