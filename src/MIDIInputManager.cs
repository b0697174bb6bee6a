/*
 * Turns MIDI drum-kit input into axis values on Rewired custom controllers, one slot per local
 * drums player. AssignPlayerDevice opens a MidiInputSource for a device index, creates a Rewired
 * custom controller, loads that device's YAML profile and adds a ControllerSlot to Managers. The
 * input's callback, AddNoteHitFromInput, queues NoteHits on the slot. On each Rewired input-source
 * update, all axes are zeroed, messages are pulled, and each queued hit is matched against the
 * profile's pad mappings and written to axes before the queue is cleared. Update rescans devices
 * when the connected count changes. The event subscription is tied to whether Managers is empty
 * through the listening flag.
 */
using Rewired;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using YamlDotNet.Serialization;

public class MIDIInputManager : MonoBehaviour
{
	/// <summary>
	/// Shape of one YAML profile file: pad name to the note mappings that trigger it. DeviceName is
	/// overwritten with the device identifier on every load.
	/// </summary>
	public struct MidiProfile
	{
		private string _DeviceName;

		private Dictionary<string, List<NoteMapping>> _MidiMap;

		[YamlMember(Alias = "Mappings", ApplyNamingConventions = false)]
		public Dictionary<string, List<NoteMapping>> Mappings
		{
			get
			{
				return _MidiMap;
			}
			set
			{
				_MidiMap = value;
			}
		}

		[YamlMember(Alias = "DeviceName", ApplyNamingConventions = false)]
		public string DeviceName
		{
			get
			{
				return _DeviceName;
			}
			set
			{
				_DeviceName = value;
			}
		}
	}

	/// <summary>
	/// One note rule for a pad: which note number triggers it, the minimum velocity, and how long
	/// after a recorded hit repeats are ignored.
	/// </summary>
	public class NoteMapping
	{
		private byte _NoteNumber;

		private byte _Velocity;

		private float _OverHitThreshold;

		/// <summary>
		/// Time of the last hit that passed the window check in MatchesPad. It starts at 0 and is
		/// runtime state only.
		/// </summary>
		internal double Time;

		[YamlMember(Alias = "OverHitThreshold", ApplyNamingConventions = false)]
		public float OverHitThreshold
		{
			get
			{
				return _OverHitThreshold;
			}
			set
			{
				_OverHitThreshold = value;
			}
		}

		[YamlMember(Alias = "NoteNumber", ApplyNamingConventions = false)]
		public byte NoteNumber
		{
			get
			{
				return _NoteNumber;
			}
			set
			{
				_NoteNumber = value;
			}
		}

		[YamlMember(Alias = "Velocity", ApplyNamingConventions = false)]
		public byte Velocity
		{
			get
			{
				return _Velocity;
			}
			set
			{
				_Velocity = value;
			}
		}

		/// <summary>
		/// Hits at or before this time are rejected. For example, Time 1.00 with OverHitThreshold
		/// 0.05 gives 1.05, so a hit at 1.03 or at exactly 1.05 is ignored.
		/// </summary>
		internal double WindowEnd
		{
			get
			{
				return Time + OverHitThreshold;
			}
		}
	}

	public struct NoteHit
	{
		public string DeviceName;

		public byte NoteNumber;

		public byte Velocity;

		public double Time;
	}

	/// <summary>
	/// Links one opened MIDI input to a player's Rewired controller and profile. PendingHits is
	/// filled by the input callback and emptied by OnInputSourceUpdate or TakeNewestHit.
	/// </summary>
	private class ControllerSlot
	{
		public CustomController Controller;

		public MidiInputSource Input;

		public PlayerSlot Player;

		public MidiProfile Profile;

		public List<NoteHit> PendingHits;

		public bool IsActive;
	}

	public static MIDIInputManager Instance;

	private MidiDriver driver;

	/// <summary>
	/// True while subscribed to ReInput.InputSourceUpdateEvent. It guards against subscribing twice
	/// and gates Update.
	/// </summary>
	private bool listening;

	/// <summary>
	/// Device count seen at the last rescan. Starting at 0 means the first Update with any device
	/// attached triggers a scan.
	/// </summary>
	private int midiDevices;

	/// <summary>
	/// These strings are the keys of a profile's Mappings and are the names OnInputSourceUpdate
	/// looks up.
	/// </summary>
	public const string GreenPad = "Green Pad";

	public const string RedPad = "Red Pad";

	public const string YellowPad = "Yellow Pad";

	public const string BluePad = "Blue Pad";

	public const string KickPad = "Kick Pad";

	public const string YellowCymbal = "Yellow Cymbal";

	public const string BlueCymbal = "Blue Cymbal";

	public const string GreenCymbal = "Green Cymbal";

	public const string StartButton = "Start";

	public const string SelectButton = "Select";

	private string MidiProfilesPath;

	private List<ControllerSlot> Managers = new List<ControllerSlot>();

	/// <summary>
	/// Builds a new dictionary on each call, so profiles never share mapping lists. Each drum pad
	/// gets one note with velocity floor 10 and a zero threshold. Start and Select get empty lists,
	/// so they never match until mapped.
	/// </summary>
	private Dictionary<string, List<NoteMapping>> DefaultGemMappings()
	{
		Dictionary<string, List<NoteMapping>> dictionary = new Dictionary<string, List<NoteMapping>>();
		dictionary.Add("Red Pad", new List<NoteMapping>
		{
			new NoteMapping
			{
				NoteNumber = 38,
				Velocity = 10
			}
		});
		dictionary.Add("Yellow Pad", new List<NoteMapping>
		{
			new NoteMapping
			{
				NoteNumber = 48,
				Velocity = 10
			}
		});
		dictionary.Add("Blue Pad", new List<NoteMapping>
		{
			new NoteMapping
			{
				NoteNumber = 45,
				Velocity = 10
			}
		});
		dictionary.Add("Green Pad", new List<NoteMapping>
		{
			new NoteMapping
			{
				NoteNumber = 41,
				Velocity = 10
			}
		});
		dictionary.Add("Kick Pad", new List<NoteMapping>
		{
			new NoteMapping
			{
				NoteNumber = 36,
				Velocity = 10
			}
		});
		dictionary.Add("Yellow Cymbal", new List<NoteMapping>
		{
			new NoteMapping
			{
				NoteNumber = 22,
				Velocity = 10
			}
		});
		dictionary.Add("Blue Cymbal", new List<NoteMapping>
		{
			new NoteMapping
			{
				NoteNumber = 51,
				Velocity = 10
			}
		});
		dictionary.Add("Green Cymbal", new List<NoteMapping>
		{
			new NoteMapping
			{
				NoteNumber = 49,
				Velocity = 10
			}
		});
		dictionary.Add("Start", new List<NoteMapping>());
		dictionary.Add("Select", new List<NoteMapping>());
		return dictionary;
	}

	/// <summary>
	/// Installed as each MidiInputSource's sendCallback. It queues the hit on every slot whose
	/// input has this device name. Status is not used.
	/// </summary>
	public void AddNoteHitFromInput(string DeviceName, double Timestamp, byte Status, byte Data1, byte Data2)
	{
		for (int num = Managers.Count - 1; num >= 0; num--)
		{
			ControllerSlot mIDIDevice = Managers[num];
			if (DeviceName == mIDIDevice.Input.DeviceName)
			{
				NoteHit item = new NoteHit
				{
					DeviceName = DeviceName,
					NoteNumber = Data1,
					Velocity = Data2,
					Time = Timestamp
				};
				mIDIDevice.PendingHits.Add(item);
			}
		}
	}

	/// <summary>
	/// Asks the slot's input to deliver its buffered messages, which reach PendingHits through
	/// AddNoteHitFromInput.
	/// </summary>
	private void ProcessMessages(ControllerSlot Controller)
	{
		for (int i = 0; i < Managers.Count; i++)
		{
			if (Managers[i] == Controller)
			{
				Managers[i].Input.ProcessMessages();
				break;
			}
		}
	}

	/// <summary>
	/// Inactive slots are skipped by OnInputSourceUpdate, so their hits stay queued until
	/// TakeNewestHit reads and clears them.
	/// </summary>
	public void SetSlotPolling(PlayerSlot Player, bool State)
	{
		for (int i = 0; i < Managers.Count; i++)
		{
			if (Managers[i].Player == Player)
			{
				Managers[i].IsActive = State;
			}
		}
	}

	public void OnApplicationQuit()
	{
		CloseMIDI();
	}

	public void SetSlotPollingChecked(PlayerSlot Player, bool State)
	{
		for (int i = 0; i < Managers.Count; i++)
		{
			if (Managers[i].Player == Player)
			{
				Managers[i].IsActive = State;
			}
		}
	}

	/// <summary>
	/// The file name is the sanitized device identifier. A missing file, or one that fails to
	/// parse, is replaced on disk with the default mappings.
	/// </summary>
	private MidiProfile LoadMIDIProfile(string Guid)
	{
		MidiProfile result = default(MidiProfile);
		string path = Path.Combine(ChartLookup.WorkingDirectory(), "MIDI Profiles", ChartLookup.SanitizeFileName(Guid) + ".yaml");
		if (File.Exists(path))
		{
			IDeserializer deserializer = new DeserializerBuilder().Build();
			try
			{
				result = deserializer.Deserialize<MidiProfile>(File.ReadAllText(path));
				result.DeviceName = Guid;
			}
			catch (Exception ex)
			{
				Debug.LogError("Error while reading MIDI Profile for " + result.DeviceName + ": " + ex.Message);
				result.DeviceName = Guid;
				result.Mappings = DefaultGemMappings();
				SaveMIDIProfile(result, Guid);
			}
		}
		else
		{
			result.Mappings = DefaultGemMappings();
			result.DeviceName = Guid;
			SaveMIDIProfile(result, Guid);
		}
		return result;
	}

	/// <summary>
	/// MidiProfilesPath is set in Start, so this must not run before it. DisableAliases writes
	/// repeated objects in full rather than as YAML anchors and aliases. Write errors are logged
	/// and not thrown.
	/// </summary>
	private void SaveMIDIProfile(MidiProfile Profile, string Guid)
	{
		string path = Path.Combine(ChartLookup.WorkingDirectory(), "MIDI Profiles", ChartLookup.SanitizeFileName(Guid) + ".yaml");
		if (!Directory.Exists(MidiProfilesPath))
		{
			Directory.CreateDirectory(MidiProfilesPath);
		}
		ISerializer serializer = new SerializerBuilder().DisableAliases().Build();
		try
		{
			File.WriteAllText(path, serializer.Serialize(Profile));
		}
		catch (Exception ex)
		{
			Debug.LogError(ex.Message);
		}
	}

	/// <summary>
	/// Returns the profile's live list, so edits to it change matching at once. The result is null
	/// when the player has no slot or the pad is absent.
	/// </summary>
	public List<NoteMapping> GetNoteMappings(PlayerSlot Player, string padName)
	{
		for (int i = 0; i < Managers.Count; i++)
		{
			if (Managers[i].Player == Player)
			{
				List<NoteMapping> value = new List<NoteMapping>();
				if (Managers[i].Profile.Mappings.TryGetValue(padName, out value))
				{
					return value;
				}
			}
		}
		return null;
	}

	public void SetNoteMappings(PlayerSlot Player, string padName, List<NoteMapping> MappingsToApply)
	{
		for (int i = 0; i < Managers.Count; i++)
		{
			if (Managers[i].Player == Player)
			{
				// An empty list disables the pad, because MatchesPad then finds no mapping for it.
				if (MappingsToApply == null)
				{
					MappingsToApply = new List<NoteMapping>();
				}
				Managers[i].Profile.Mappings[padName] = MappingsToApply;
				SaveMIDIProfile(Managers[i].Profile, Managers[i].Input.DeviceName);
			}
		}
	}

	/// <summary>
	/// On Android the component is destroyed before Start, so no driver is created. A second
	/// instance is left in place and only warned about in the editor.
	/// </summary>
	private void Awake()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			Destroy(this);
			return;
		}
		if (Instance == null)
		{
			Instance = this;
			return;
		}
		if (Application.isEditor)
		{
			Debug.LogWarning("MIDI Input Manager instance already present.");
		}
	}

	private void Start()
	{
		driver = new MidiDriver(MidiDriver.Api.Unspecified);
		MidiProfilesPath = Path.Combine(ChartLookup.WorkingDirectory(), "MIDI Profiles");
		// The kit saved in the first seat's profile is in use from the start.
		AssignPlayerDevice(GlobalVariables.Instance.PlayerSlots[0], GlobalVariables.Instance.PlayerSlots[0].Peer.MIDIDevice.CurrentValue);
	}

	private void Update()
	{
		if (listening)
		{
			SyncManagerList();
		}
	}

	public string GetDeviceInUsePrefix()
	{
		return LanguageManager.Instance.Translate("Device in use by ");
	}

	public int GetDeviceCount()
	{
		return driver.GetInputDeviceCount();
	}

	public int GetConnectedDeviceCount()
	{
		return driver.GetInputDeviceCount();
	}

	public PlayerSlot FindPlayerByDevice(string DeviceName)
	{
		for (int i = 0; i < Managers.Count; i++)
		{
			ControllerSlot mIDIDevice = Managers[i];
			if (mIDIDevice.Input.DeviceName == DeviceName)
			{
				return mIDIDevice.Player;
			}
		}
		return null;
	}

	public string GetDeviceDisplayName(PlayerSlot Player, int idx)
	{
		string result = LanguageManager.Instance.Translate("Device not available.");
		string inputDeviceIdentifier = driver.GetInputDeviceIdentifier(idx);
		if (inputDeviceIdentifier != "")
		{
			PlayerSlot owner = FindPlayerByDevice(inputDeviceIdentifier);
			if (owner != null && owner != Player)
			{
				return GetDeviceInUsePrefix() + (string)owner.Peer.playerName;
			}
			return inputDeviceIdentifier;
		}
		return result;
	}

	/// <summary>
	/// Only local drums players are handled. Any existing slot is removed first, so re-picking the
	/// player's own device is not seen as a conflict. An index of -1 means no device. An
	/// out-of-range index, a device owned by another slot, or any exception resets the player's
	/// stored device setting.
	/// </summary>
	public void AssignPlayerDevice(PlayerSlot Player, int idx)
	{
		if (Player.Peer.isRemotePlayer)
		{
			return;
		}
		if (Player.Peer.IsAnyDrumsController)
		{
			RemovePlayerSlot(Player);
			if (idx == -1)
			{
				return;
			}
			try
			{
				if (idx > GetConnectedDeviceCount() - 1)
				{
					Player.Peer.MIDIDevice.Reset();
					return;
				}
				string inputDeviceIdentifier = driver.GetInputDeviceIdentifier(idx);
				if (FindPlayerByDevice(inputDeviceIdentifier) != null)
				{
					Player.Peer.MIDIDevice.Reset();
					return;
				}
				MidiInputSource midiInputSource = new MidiInputSource(idx)
				{
					sendCallback = AddNoteHitFromInput
				};
				CustomController customController = ReInput.controllers.CreateCustomController(1);
				Player.RewiredPlayer.controllers.AddController(customController, false);
				ControllerSlot item = new ControllerSlot
				{
					Input = midiInputSource,
					Player = Player,
					Controller = customController,
					PendingHits = new List<NoteHit>(),
					IsActive = true,
					Profile = LoadMIDIProfile(inputDeviceIdentifier)
				};
				Managers.Add(item);
			}
			catch (Exception ex)
			{
				Debug.LogError(ex.Message);
				Player.Peer.MIDIDevice.Reset();
			}
			// Subscribes once, on the first slot added.
			if (Managers.Count > 0 && !listening)
			{
				ReInput.InputSourceUpdateEvent += OnInputSourceUpdate;
				listening = true;
			}
		}
	}

	/// <summary>
	/// The first mapping with the hit's note number decides the result. The time is recorded before
	/// the velocity test, so a soft hit still restarts the window. For example, with a threshold of
	/// 0.05 and floor 10, a velocity-5 hit at 1.10 fails but sets Time, and a hit at 1.12 is then
	/// rejected as within 1.15. Because it changes state, it is called once per pad per hit.
	/// </summary>
	private bool MatchesPad(ControllerSlot Controller, string padName, NoteHit hit)
	{
		if (Controller.Profile.DeviceName != hit.DeviceName)
		{
			Debug.LogError("Wrong midi device detected skipping check");
			return false;
		}
		if (!Controller.Profile.Mappings.TryGetValue(padName, out var value))
		{
			return false;
		}
		for (int i = 0; i < value.Count; i++)
		{
			NoteMapping mapping = value[i];
			if (mapping.NoteNumber != hit.NoteNumber)
			{
				continue;
			}
			if (!(mapping.WindowEnd < hit.Time))
			{
				break;
			}
			mapping.Time = hit.Time;
			if (hit.Velocity < mapping.Velocity)
			{
				break;
			}
			return true;
		}
		return false;
	}

	private void CloseInput(MidiInputSource Input)
	{
		Input.Dispose();
	}

	/// <summary>
	/// Removes only the player's first slot. It disposes the input, detaches the Rewired
	/// controller, and unsubscribes once no slots remain.
	/// </summary>
	public void RemovePlayerSlot(PlayerSlot Player)
	{
		for (int i = 0; i < Managers.Count; i++)
		{
			ControllerSlot mIDIDevice = Managers[i];
			if (mIDIDevice.Player == Player)
			{
				CloseInput(mIDIDevice.Input);
				Player.RewiredPlayer.controllers.RemoveController(mIDIDevice.Controller);
				Managers.Remove(mIDIDevice);
				break;
			}
		}
		if (Managers.Count == 0 && listening)
		{
			ReInput.InputSourceUpdateEvent -= OnInputSourceUpdate;
			listening = false;
		}
	}

	/// <summary>
	/// Rescans only when the device count changes. Slots whose device moved to another index are
	/// reassigned under the new index. Players whose device is gone are collected first and removed
	/// after the loop, so Managers is not changed during the scan.
	/// </summary>
	private void SyncManagerList()
	{
		if (!listening && Managers.Count == 0)
		{
			return;
		}
		int connectedDeviceCount = GetConnectedDeviceCount();
		if (midiDevices == connectedDeviceCount)
		{
			return;
		}
		List<string> deviceNames = new List<string>();
		for (int i = 0; i < connectedDeviceCount; i++)
		{
			deviceNames.Add(driver.GetInputDeviceIdentifier(i));
		}
		List<PlayerSlot> disconnectedPlayers = new List<PlayerSlot>();
		for (int j = 0; j < Managers.Count; j++)
		{
			bool connected = false;
			for (int k = 0; k < deviceNames.Count; k++)
			{
				if (Managers[j].Input.DeviceName == deviceNames[k])
				{
					connected = true;
					if (Managers[j].Player.Peer.MIDIDevice.CurrentValue != k)
					{
						Managers[j].Player.Peer.MIDIDevice.CurrentValue = k;
						// AssignPlayerDevice removes this slot and may re-add it at the end, so
						// the loop steps back to the slot that took its place.
						AssignPlayerDevice(Managers[j].Player, k);
						j--;
					}
					break;
				}
			}
			if (!connected)
			{
				Debug.Log(Managers[j].Input.DeviceName + " was disconnected");
				disconnectedPlayers.Add(Managers[j].Player);
			}
		}
		for (int l = 0; l < disconnectedPlayers.Count; l++)
		{
			disconnectedPlayers[l].Peer.MIDIDevice.Reset();
			RemovePlayerSlot(disconnectedPlayers[l]);
		}
		midiDevices = connectedDeviceCount;
	}

	/// <summary>
	/// Runs before hits are applied on each input update, so an axis is nonzero only in the update
	/// where a matching hit arrives. It also covers inactive slots.
	/// </summary>
	private void ResetStates()
	{
		for (int i = 0; i < Managers.Count; i++)
		{
			ControllerSlot mIDIDevice = Managers[i];
			mIDIDevice.Controller.SetAxisValue("Snare", 0f);
			mIDIDevice.Controller.SetAxisValue("Tom1", 0f);
			mIDIDevice.Controller.SetAxisValue("Tom2", 0f);
			mIDIDevice.Controller.SetAxisValue("Tom3", 0f);
			mIDIDevice.Controller.SetAxisValue("Cymbal1", 0f);
			mIDIDevice.Controller.SetAxisValue("Cymbal2", 0f);
			mIDIDevice.Controller.SetAxisValue("Cymbal3", 0f);
			mIDIDevice.Controller.SetAxisValue("Kick", 0f);
			mIDIDevice.Controller.SetAxisValue("StartPad", 0f);
			mIDIDevice.Controller.SetAxisValue("SelectPad", 0f);
		}
	}

	/// <summary>
	/// Walks from the end because RemovePlayerSlot shrinks Managers.
	/// </summary>
	private void CloseMIDI()
	{
		driver.Dispose();
		for (int i = Managers.Count - 1; i >= 0; i--)
		{
			RemovePlayerSlot(Managers[i].Player);
		}
	}

	/// <summary>
	/// Pulls messages even for inactive slots. It returns the last queued hit and discards the
	/// rest. With nothing queued it returns default(NoteHit): a null DeviceName and zero fields.
	/// </summary>
	public NoteHit TakeNewestHit(PlayerSlot Player)
	{
		for (int i = 0; i < Managers.Count; i++)
		{
			if (Managers[i].Player == Player)
			{
				ProcessMessages(Managers[i]);
				if (Managers[i].PendingHits.Count > 0)
				{
					NoteHit result = Managers[i].PendingHits[Managers[i].PendingHits.Count - 1];
					Managers[i].PendingHits.Clear();
					return result;
				}
			}
		}
		return default(NoteHit);
	}

	private void OnInputSourceUpdate()
	{
		ResetStates();
		for (int i = 0; i < Managers.Count; i++)
		{
			ControllerSlot mIDIDevice = Managers[i];
			if (!mIDIDevice.IsActive)
			{
				continue;
			}
			ProcessMessages(mIDIDevice);
			// One hit may drive several axes when pad names share a note number.
			foreach (NoteHit hit in mIDIDevice.PendingHits)
			{
				// Maps velocity 0 to 127 onto 0.5 to 1.0. For example, 127 gives 1.0 and 64 gives
				// about 0.752. Kick, Start and Select are set to 1 regardless of velocity.
				float value = hit.Velocity / 127f / 2f + 0.5f;
				if (MatchesPad(mIDIDevice, "Red Pad", hit))
				{
					mIDIDevice.Controller.SetAxisValue("Snare", value);
				}
				if (MatchesPad(mIDIDevice, "Yellow Pad", hit))
				{
					mIDIDevice.Controller.SetAxisValue("Tom1", value);
				}
				if (MatchesPad(mIDIDevice, "Blue Pad", hit))
				{
					mIDIDevice.Controller.SetAxisValue("Tom2", value);
				}
				if (MatchesPad(mIDIDevice, "Green Pad", hit))
				{
					mIDIDevice.Controller.SetAxisValue("Tom3", value);
				}
				if (MatchesPad(mIDIDevice, "Yellow Cymbal", hit))
				{
					mIDIDevice.Controller.SetAxisValue("Cymbal1", value);
				}
				if (MatchesPad(mIDIDevice, "Blue Cymbal", hit))
				{
					mIDIDevice.Controller.SetAxisValue("Cymbal2", value);
				}
				if (MatchesPad(mIDIDevice, "Green Cymbal", hit))
				{
					mIDIDevice.Controller.SetAxisValue("Cymbal3", value);
				}
				if (MatchesPad(mIDIDevice, "Kick Pad", hit))
				{
					mIDIDevice.Controller.SetAxisValue("Kick", 1f);
				}
				if (MatchesPad(mIDIDevice, "Start", hit))
				{
					mIDIDevice.Controller.SetAxisValue("StartPad", 1f);
				}
				if (MatchesPad(mIDIDevice, "Select", hit))
				{
					mIDIDevice.Controller.SetAxisValue("SelectPad", 1f);
				}
			}
			mIDIDevice.PendingHits.Clear();
		}
	}
}
