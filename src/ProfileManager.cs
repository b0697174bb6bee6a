using System;
using System.IO;
using System.Reflection;
using StrikeCore;
using UnityEngine;

/// <summary>
/// Makes player profiles: a local seat's, kept in profiles.ini of the data folder (a section a
/// seat) and read back by the next run, or a network peer's, which lives only as long as the
/// session.
/// </summary>
public class ProfileManager
{
	public static string FilePath => Path.Combine(Application.persistentDataPath, "profiles.ini");

	public NetworkPlayer CreateProfile(bool persistent, bool remote)
	{
		return new NetworkPlayer { isRemotePlayer = remote };
	}

	/// <summary>
	/// The seat's saved profile; a seat never saved gets the defaults.
	/// </summary>
	public NetworkPlayer LoadProfile(int seat)
	{
		NetworkPlayer profile = CreateProfile(true, false);
		UseFile(seat, profile, (ini, section, setting) => setting.ReadIni(ini, section), ini =>
		{
			Enum.TryParse(ini.ReadValue(Section(seat), "instrument", ""), out profile.instrument);
			Enum.TryParse(ini.ReadValue(Section(seat), "difficulty", ""), out profile.difficulty);
		});
		return profile;
	}

	/// <summary>
	/// Writes the seat's profile into its section.
	/// </summary>
	public void SaveProfile(PlayerSlot slot)
	{
		NetworkPlayer profile = slot.Peer;
		UseFile(slot.PlayerIndex, profile, (ini, section, setting) => setting.WriteIni(ini, section), ini =>
		{
			ini.WriteValue(Section(slot.PlayerIndex), "instrument", profile.instrument.ToString());
			ini.WriteValue(Section(slot.PlayerIndex), "difficulty", profile.difficulty.ToString());
		});
	}

	private static string Section(int seat)
	{
		return "Player " + (seat + 1);
	}

	// Opens the file, hands each setting of the profile and then the file itself on, and closes it.
	private static void UseFile(int seat, NetworkPlayer profile, Action<INIParser, string, IGameSetting> eachSetting, Action<INIParser> rest)
	{
		INIParser ini = new INIParser();
		ini.Open(FilePath);
		foreach (FieldInfo field in typeof(NetworkPlayer).GetFields())
		{
			if (field.GetValue(profile) is IGameSetting setting)
			{
				eachSetting(ini, Section(seat), setting);
			}
		}
		rest(ini);
		ini.Close();
	}
}
