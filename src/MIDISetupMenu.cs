/*
 * Runs an in-game MIDI drum setup menu for one player slot, with four levels: device and main
 * options, pad selection, the list of note mappings for one pad, and editing a single mapping. One
 * flag per level records which level is active, and each Show method sets its own flag and clears
 * the other three. HandleCancel selects the highlighted entry and HandleConfirm steps back one
 * level, while MoveLeft/MoveRight either navigate or adjust the value being edited. While a note
 * is being detected or velocity is being tested, Update stops normal menu input and polls the
 * slot's newest MIDI hit through CheckForNoteMessage until a 5 or 10 second timer runs out.
 * Mapping edits build up in _inProgressMap and are handed to MIDIInputManager.SetNoteMappings when
 * the player leaves the mapping list or a detected note is added.
 */
using StrikeCore;
using UnityEngine;
using TMPro;
using System.Collections.Generic;

public class MIDISetupMenu : BaseMenu
{
    /// <summary>
    /// These labels are both the main-menu text and the keys that SelectMainMenuItem and
    /// UpdateSettingDisplay compare against selectedEntry/selectedOption, so changing one changes
    /// both.
    /// </summary>
    private const string INPUT_DEVICE_LABEL = "Input Device";
    private const string MAPPING_INDEX_LABEL = "Mappings";
    private const string QUICK_SETUP_LABEL = "Quick Setup";
    private const string HIT_WINDOW_LABEL = "Dynamics Threshold";
    private const string VELOCITY_TEST_LABEL = "Test Velocity";
    /// <summary>
    /// Menu-level flags. At most one of _editDeviceMenu, _padSelectMenu, _mappingListMenu and
    /// _editMappingMenu is set after any Show method, and the input handlers test them in this
    /// order.
    /// </summary>
    private bool _editDeviceMenu = true;
    /// <summary>
    /// The setting currently being stepped from the main menu: either the player's MIDIDevice or
    /// MIDIDynamicsThreshold. It is null when no option is open, and CommitSetting compares it to
    /// MIDIDevice to decide whether to assign a device.
    /// </summary>
    private StrikeCore.GameSetting _deviceSetting;

    private bool _padSelectMenu = false;
    private bool _mappingListMenu = false;
    private bool _editMappingMenu = false;
    /// <summary>
    /// While this or _testingVelocity is set, Update polls MIDI hits instead of running base menu
    /// input.
    /// </summary>
    private bool _waitingForMIDINote = false;
    /// <summary>
    /// Set by the first Quick Setup selection, which only shows the reset warning. A second
    /// selection starts quick setup, and HandleConfirm dismisses the warning.
    /// </summary>
    private bool _quickSetupPromptShown = false;
    private bool _quickSetup = false;
    /// <summary>
    /// Shared by two editors, the main-menu Dynamics Threshold and a mapping's Velocity Threshold,
    /// because both step _currentNoteInput through OffsetNoteValue.
    /// </summary>
    private bool _editingNoteValue = false;
    private bool _editingOverHit = false;
    private bool _testingVelocity = false;

    /// <summary>
    /// Working value kept in 1..127 by OffsetNoteValue.
    /// </summary>
    private byte _currentNoteInput = 0;
    private float _currentOverHitThreshold = 0f;
    /// <summary>
    /// Whole seconds still shown in the velocity test. It drops by one each time _detectionTimer
    /// passes below it minus one.
    /// </summary>
    private int _velocityTestCountdown = 0;
    private byte _lastTestVelocity = 0;
    private int _currentMappingIndex = 0;
    /// <summary>
    /// The ten entries shown in the pad select menu. The pad name chosen here is the key passed to
    /// Get/SetNoteMappings.
    /// </summary>
    private string[] _drumPadNamesSpecific = new string[10] {
        "Red Pad", 
        "Yellow Pad", 
        "Blue Pad", 
        "Green Pad", 
        "Kick Pad", 
        "Yellow Cymbal", 
        "Blue Cymbal", 
        "Green Cymbal", 
        "Start",
        "Select"
    };
    /// <summary>
    /// Quick setup walks these eight names in order. They match the first eight entries of
    /// _drumPadNamesSpecific, so the first prompt, which reads from that array, names the same pad.
    /// </summary>
    private string[] _drumPadNamesGeneral = new string[8] {
        "Red Pad", 
        "Yellow Pad", 
        "Blue Pad", 
        "Green Pad", 
        "Kick Pad", 
        "Yellow Cymbal", 
        "Blue Cymbal", 
        "Green Cymbal"
    };
    /// <summary>
    /// Index of the pad quick setup is currently asking for. Once it reaches 8, quick setup ends.
    /// </summary>
    private int _currentDrumGlyphIndex = 0;
    private string _currentPadName = "";
    /// <summary>
    /// Working list of mappings for _currentPadName. It is null when no pad is open or the manager
    /// returned none.
    /// </summary>
    private List<MIDIInputManager.NoteMapping> _inProgressMap;

    [SerializeField]
    private Transform NoteDetectionPanel;
    [SerializeField]
    private TextMeshProUGUI NoteDetectionInstructions;
    [SerializeField]
    private TextMeshProUGUI DetectedNoteDisplay;
    /// <summary>
    /// Translated instruction with the pad name filled in. CheckForNoteMessage appends the seconds
    /// left to it each frame.
    /// </summary>
    private string _noteDetctImperativeText;

    /// <summary>
    /// Seconds left in the current note detection (5) or velocity test (10). Detection resets it to
    /// 5 when a new note is first heard.
    /// </summary>
    private float _detectionTimer = 0;
    /// <summary>
    /// The first hit of a detection. A second hit with the same note number accepts that note.
    /// </summary>
    private MIDIInputManager.NoteHit _firstDetectedHit;
    [SerializeField]
    private PlayerProfileMenu profileMenu;

    public MIDISetupMenu() : base() {}

    /// <summary>
    /// Show, Reopen and Open do the same thing: bind the slot, build the main menu, then run the
    /// base OnEnable.
    /// </summary>
    public void Show(PlayerSlot slot)
    {
        SetPlayerSlot(slot);
        ShowMainMenu();
        base.OnEnable();
    }

    public void Reopen(PlayerSlot slot)
    {
        SetPlayerSlot(slot);
        ShowMainMenu();
        base.OnEnable();
    }

    public void Open(PlayerSlot slot)
    {
        SetPlayerSlot(slot);
        ShowMainMenu();
        base.OnEnable();
    }

    /// <summary>
    /// In the main menu with an option open, Left steps the open setting down. For Dynamics
    /// Threshold the displayed byte and the setting are stepped together. For the device, the
    /// display is rebuilt from the setting.
    /// </summary>
    public override void MoveLeft()
    {
        if(_editDeviceMenu)
        {
            if(selectedOption == null)
            {
                base.MoveLeft();
                return;
            }
            else
            {
                if(_editingNoteValue)
                {
                    OffsetNoteValue(-1);
                    ((NumericGameSetting<int>)_deviceSetting).Decrement();
                }
                else
                {
                    ((NumericGameSetting<int>)_deviceSetting).Decrement();
                    UpdateSettingDisplay();
                }
                return;
            }
        }

        if(_padSelectMenu)
        {
            base.MoveLeft();
            return;
        }

        if(_mappingListMenu)
        {
            base.MoveLeft();
            return;
        }

        // In the mapping editor, Left lowers the value under edit: velocity by 1, or OverHit by
        // 0.005 s (5 ms). With nothing under edit it moves the cursor.
        if(_editMappingMenu)
        {
            if(_editingNoteValue)
                OffsetNoteValue(-1);
            else if(_editingOverHit)
                OffsetOverHitThreshold(-0.005f);
            else 
                base.MoveLeft();

            return;
        }
    }

    public override void MoveRight()
    {
        if(_editDeviceMenu)
        {
            if(selectedOption == null)
            {
                base.MoveRight();
                return;
            }
            else
            {
                if(_editingNoteValue)
                {
                    OffsetNoteValue(1);
                    ((NumericGameSetting<int>)_deviceSetting).Increment();
                }
                else
                {
                    ((NumericGameSetting<int>)_deviceSetting).Increment();
                    UpdateSettingDisplay();
                }
                return;
            }
        }

        if(_padSelectMenu)
        {
            base.MoveRight();
            return;
        }

        if(_mappingListMenu)
        {
            base.MoveRight();
            return;
        }

        if(_editMappingMenu)
        {
            if(_editingNoteValue)
                OffsetNoteValue(1);
            else if(_editingOverHit)
                OffsetOverHitThreshold(0.005f);
            else 
                base.MoveRight();

            return;
        }
    }

    /// <summary>
    /// Confirm acts as "back". An open main-menu option is committed first, whichever level is
    /// active.
    /// </summary>
    public override void HandleConfirm()
    {
        if(selectedOption != null)
        {
            CommitSetting();
            return;
        }

        if(_editDeviceMenu)
        {
            // Dismisses the quick setup warning without starting it. This also sets
            // _waitingForMIDINote false and turns slot polling back on.
            if(_quickSetupPromptShown)
            {
                ShowDetectionPanel(null, false);
                _quickSetupPromptShown = false;
                return;
            }
            CloseMenu();
            return;
        }

        if(_padSelectMenu)
        {
            ShowMainMenu();
            return;
        }

        // Leaving the mapping list saves the whole working list for the pad, including removals
        // and edits, then returns to pad selection.
        if(_mappingListMenu)
        {
            MIDIInputManager.Instance.SetNoteMappings(_playerSlot, _currentPadName, _inProgressMap);
            _currentPadName = null;
            _inProgressMap = null;
            ShowPadSelectMenu();
            return;
        }

        // Confirm while a value is under edit applies that value rather than discarding it.
        // Otherwise it returns to the list and keeps the working map.
        if(_editMappingMenu)
        {
            if(_editingNoteValue)
            {
                ApplyVelocityThreshold();
                return;
            }
            if(_editingOverHit)
            {
                ApplyOverHitThreshold();
                return;
            }
            ShowMappingListMenu(true);
            return;
        }
    }

    /// <summary>
    /// Cancel acts as "select" at every level, delegating to that level's Select method.
    /// </summary>
    public override void HandleCancel()
    {
        if(_editDeviceMenu)
        {
            SelectMainMenuItem();
            return;
        }

        if(_padSelectMenu)
        {
            SelectPadToMap();
            return;
        }

        if(_mappingListMenu)
        {
            SelectMappingListItem();
            return;
        }

        if(_editMappingMenu)
        {
            SelectMappingEditItem();
            return;
        }
    }

    /// <summary>
    /// During detection or the velocity test, base.Update is skipped, so normal menu navigation
    /// does not run until the timer ends.
    /// </summary>
    protected override void Update()
    {
        if(_waitingForMIDINote || _testingVelocity)
        {
            CheckForNoteMessage();
        }
        else
        {
            base.Update();
        }
    }

    /// <summary>
    /// Runs once per frame while detecting or testing. A hit with velocity 0 is treated as no new
    /// hit this frame.
    /// </summary>
    private void CheckForNoteMessage()
    {
        if(_detectionTimer > 0f)
        {
            MIDIInputManager.NoteHit hit = MIDIInputManager.Instance.TakeNewestHit(_playerSlot);
            if(hit.Velocity != 0)
            {
                // The velocity test only redraws row 1 when the velocity differs from the last one
                // shown. This relies on menuStrings being the three-row array built by
                // StartVelocityTest.
                if(_testingVelocity)
                {
                    byte curVelocity = hit.Velocity;
                    if(curVelocity != _lastTestVelocity)
                    {
                        menuStrings[1] = LanguageManager.Instance.Translate("Velocity") + ": " + curVelocity.ToString();
                        _lastTestVelocity = curVelocity;
                        HighlightSubmenus();
                    }
                }
                else if(_firstDetectedHit.NoteNumber != hit.NoteNumber)
                {
                    // A different note from the stored one becomes the new first hit and restarts
                    // the 5 s window. For example, hits on 38 then 40 show 40 and wait for a
                    // second 40.
                    _firstDetectedHit = hit;
                    _detectionTimer = 5f;
                    ShowDetectedNote(hit.NoteNumber);
                }
                else
                {
                    // Second matching hit. Quick setup always starts a fresh list, so each pad
                    // ends up with exactly this one note, replacing any earlier mappings.
                    ShowDetectionPanel(null, false);
                    if(_quickSetup || _inProgressMap == null)
                    {
                        _inProgressMap = new List<MIDIInputManager.NoteMapping>();
                    }
                    // New mappings start with a velocity threshold of 10 and the default
                    // OverHitThreshold.
                    MIDIInputManager.NoteMapping inProgressMapping = new MIDIInputManager.NoteMapping() {NoteNumber = hit.NoteNumber, Velocity = 10};
                    _inProgressMap.Add(inProgressMapping);
                    MIDIInputManager.Instance.SetNoteMappings(_playerSlot, _quickSetup ? _drumPadNamesGeneral[_currentDrumGlyphIndex] : _currentPadName, _inProgressMap);
                    if(_quickSetup)
                    {
                        AdvanceQuickSetup();
                    }
                    else
                    {
                        ShowMappingListMenu(true);
                        // Manual add: the list is rebuilt from the working map, then the new last
                        // entry is opened in the mapping editor.
                        _currentMappingIndex = _inProgressMap.Count - 1;
                        ShowMappingEditMenu(true);
                    }
                }
            }
            // Ticks down by frame time. Once it reaches 0 or below, the next frame takes the
            // timeout branch.
            _detectionTimer -= UnityEngine.Time.deltaTime;
            if(_testingVelocity)
            {
                // Countdown example: the timer starts at 10.0 with the countdown at 10. When the
                // timer falls to 9.0 or below, the countdown becomes 9 and "(9)" is shown. Only
                // one step happens per frame.
                if(_detectionTimer <= _velocityTestCountdown - 1)
                {
                    _velocityTestCountdown--;
                    menuStrings[2] = "(" + _velocityTestCountdown.ToString() + ")";
                    HighlightSubmenus();
                }
            }
            else
            {
                // Shows whole seconds left by truncation, so 4.7 s shows as "(4)".
                NoteDetectionInstructions.text = _noteDetctImperativeText + " (" + ((int)_detectionTimer).ToString() + ")";
            }
        }
        else
        {
            // Velocity test ended: return to the main menu and restore slot polling.
            if(_testingVelocity)
            {
                _testingVelocity = false;
                ShowMainMenu();
                MIDIInputManager.Instance.SetSlotPollingChecked(_playerSlot, true);
            }
            else
            {
                ShowDetectionPanel(null, false);
                // A pad that gets no matching double hit in quick setup has its mappings cleared
                // before moving to the next pad.
                if(_quickSetup)
                {
                    MIDIInputManager.Instance.SetNoteMappings(_playerSlot, _drumPadNamesGeneral[_currentDrumGlyphIndex], null);
                    AdvanceQuickSetup();
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides the detection panel and keeps _waitingForMIDINote and the slot's polling flag
    /// in step with it. The flag is off while detecting.
    /// </summary>
    private void ShowDetectionPanel(string padName, bool show)
    {
        NoteDetectionPanel.gameObject.SetActive(show);
        _waitingForMIDINote = show;
        MIDIInputManager.Instance.SetSlotPollingChecked(_playerSlot, !show);
        if(show)
        {
            _noteDetctImperativeText = LanguageManager.Instance.Translate("Hit the pad you want to assign to {} twice.");
            _noteDetctImperativeText = _noteDetctImperativeText.Replace("{}", padName);
            NoteDetectionInstructions.text = _noteDetctImperativeText;
            DetectedNoteDisplay.text = "";
            // Clearing the first hit and resetting the timer means each shown prompt needs its own
            // two hits.
            _firstDetectedHit = default(MIDIInputManager.NoteHit);
            _detectionTimer = 5f;
        }
    }

    private void ShowDetectedNote(byte noteNumber)
    {
        DetectedNoteDisplay.text = LanguageManager.Instance.Translate("Detected MIDI Note") + ": " + noteNumber.ToString();
    }

    /// <summary>
    /// Moves quick setup to the next pad. After the eighth pad it only clears _quickSetup, leaving
    /// the panel hidden by the caller and the main menu in place.
    /// </summary>
    private void AdvanceQuickSetup()
    {
        _currentDrumGlyphIndex++;
        if(_currentDrumGlyphIndex < _drumPadNamesGeneral.Length)
        {
            ShowDetectionPanel(_drumPadNamesGeneral[_currentDrumGlyphIndex], true);
            return;
        }
        else
            _quickSetup = false;
    }

    private void ShowMainMenu()
    {
        // A device value of -1 means none is assigned, so only the Input Device row is offered.
        if((int)(IntGameSetting)_playerSlot.Peer.MIDIDevice != -1)
            menuStrings = new string[5] {INPUT_DEVICE_LABEL, QUICK_SETUP_LABEL, MAPPING_INDEX_LABEL, HIT_WINDOW_LABEL, VELOCITY_TEST_LABEL};
        else
            menuStrings = new string[1] {INPUT_DEVICE_LABEL};
        
        UpdateItemCount();
        _editDeviceMenu = true;
        _padSelectMenu = false;
        _editMappingMenu = false;
        _mappingListMenu = false;
        SetSubMenu(0, true);
    }

    /// <summary>
    /// Selecting a main-menu entry. If an option is already open, selecting it again commits it.
    /// </summary>
    private void SelectMainMenuItem()
    {
        if(selectedOption == null)
        {
            if(selectedEntry == MAPPING_INDEX_LABEL)
            {
                ShowPadSelectMenu();
                return;
            }

            if(selectedEntry == QUICK_SETUP_LABEL)
            {
                // The warning reuses the detection panel but leaves _waitingForMIDINote false, so
                // normal menu input still runs and the next Cancel or Confirm decides.
                if(!_quickSetupPromptShown)
                {
                    _quickSetupPromptShown = true;
                    NoteDetectionPanel.gameObject.SetActive(true);
                    NoteDetectionInstructions.text = LanguageManager.Instance.Translate("This will reset your MIDI mappings.");
                    DetectedNoteDisplay.text = LanguageManager.Instance.Translate("Press <color=\"green\">Green</color> to continue.") + " " + LanguageManager.Instance.Translate("Press <color=\"red\">Red</color> to go back.");
                    return;
                }
                _currentDrumGlyphIndex = 0;
                _quickSetup = true;
                _quickSetupPromptShown = false;
                ShowDetectionPanel(_drumPadNamesSpecific[_currentDrumGlyphIndex], true);
                // Start and Select are cleared because quick setup only reassigns the eight pads
                // in _drumPadNamesGeneral.
                MIDIInputManager.Instance.SetNoteMappings(_playerSlot, "Start", null);
                MIDIInputManager.Instance.SetNoteMappings(_playerSlot, "Select", null);
                return;
            }

            if(selectedEntry == HIT_WINDOW_LABEL)
            {
                // The first selection opens the threshold for editing and shows its value. A
                // second selection commits it. The cast in MoveLeft/MoveRight requires this
                // setting to be a NumericGameSetting<int>.
                if(!_editingNoteValue)
                {
                    _editingNoteValue = true;
                    _currentNoteInput = (byte)_playerSlot.Peer.MIDIDynamicsThreshold.CurrentValue;
                    selectedOption = HIT_WINDOW_LABEL;
                    _deviceSetting = _playerSlot.Peer.MIDIDynamicsThreshold;
                    OffsetNoteValue(0);
                    return;
                }
                CommitSetting();
                return;
            }

            if(selectedEntry == VELOCITY_TEST_LABEL)
            {
                _testingVelocity = true;
                StartVelocityTest();
                return;
            }

            OpenMIDIDeviceSelect();
            return;
        }

        CommitSetting();
    }

    private void OpenMIDIDeviceSelect()
    {
        if(selectedEntry == INPUT_DEVICE_LABEL)
        {
            _deviceSetting = _playerSlot.Peer.MIDIDevice;
            int midiDeviceCount = MIDIInputManager.Instance.GetConnectedDeviceCount();
            // The upper bound follows the number of connected devices: 3 devices give a max of 2,
            // and none gives -1, which is displayed as "None".
            if(midiDeviceCount == 0)
            {
                ((NumericGameSetting<int>)_deviceSetting).MaxValue = -1;
            }
            else
            {
                ((NumericGameSetting<int>)_deviceSetting).MaxValue = midiDeviceCount - 1;
            }
        }

        selectedOption = selectedEntry;
        UpdateSettingDisplay();
    }

    /// <summary>
    /// Writes "&lt;value&gt;" into the highlighted row. For the device option, the main menu is
    /// rebuilt first so that this text is not overwritten by SetSubMenu.
    /// </summary>
    private void UpdateSettingDisplay()
    {
        string settingText = "<";
        if(selectedOption == INPUT_DEVICE_LABEL)
        {
            if(((NumericGameSetting<int>)_deviceSetting).CurrentValue == -1)
            {
                settingText += LanguageManager.Instance.Translate("None");
                // At -1 the rebuilt main menu shrinks to the single Input Device row.
                ShowMainMenu();
            }
            else
            {
                string deviceName = MIDIInputManager.Instance.GetDeviceDisplayName(_playerSlot, _playerSlot.Peer.MIDIDevice.CurrentValue);
                settingText += deviceName;
                // A device whose name lacks the in-use prefix gets the full five-row main menu.
                if(!deviceName.Contains(MIDIInputManager.Instance.GetDeviceInUsePrefix()))
                    ShowMainMenu();
            }
        }
        textObjects[submenuNum].text = settingText + ">";
    }

    /// <summary>
    /// Closes any open main-menu option. Only the device setting triggers AssignPlayerDevice, while
    /// the threshold setting is left as stepped.
    /// </summary>
    private void CommitSetting()
    {
        HighlightSubmenus();
        if(_playerSlot.Peer.MIDIDevice == _deviceSetting)
        {
            MIDIInputManager.Instance.AssignPlayerDevice(_playerSlot, ((NumericGameSetting<int>)_deviceSetting).CurrentValue);
        }
        _deviceSetting = null;
        selectedOption = null;
        _editingNoteValue = false;
    }

    /// <summary>
    /// Hands control back to the profile menu and commits the stored settings.
    /// </summary>
    private void CloseMenu()
    {
        base.enabled = false;
        profileMenu.enabled = true;
        StrikeCore.Settings.Commit(false);
    }

    /// <summary>
    /// Replaces the menu with three display rows and gives the player 10 s to hit pads. Slot
    /// polling stays off until the timeout branch in CheckForNoteMessage.
    /// </summary>
    private void StartVelocityTest()
    {
        menuStrings = new string[3] { 
            LanguageManager.Instance.Translate("Hit any pad"), 
            LanguageManager.Instance.Translate("Velocity") + ": ", 
            "(10)" 
        };
        UpdateItemCount();
        HighlightSubmenus();
        _testingVelocity = true;
        _detectionTimer = 10f;
        _velocityTestCountdown = 10;
        MIDIInputManager.Instance.SetSlotPollingChecked(_playerSlot, false);
    }

    private void ShowPadSelectMenu()
    {
        // The menu uses the name array itself, so every pad name, including Start and Select, can
        // be chosen.
        menuStrings = _drumPadNamesSpecific;
        UpdateItemCount();
        _editDeviceMenu = false;
        _padSelectMenu = true;
        _mappingListMenu = false;
        _editMappingMenu = false;
        SetSubMenu(0, true);
    }

    private void SelectPadToMap()
    {
        _currentPadName = selectedEntry;
        ShowMappingListMenu(false);
    }

    /// <summary>
    /// When keepInProgressMap is false, the working list is reloaded from the manager. Example:
    /// notes 38 and 40 give "Pad 38", "Pad 40", "Add New Mapping".
    /// </summary>
    private void ShowMappingListMenu(bool keepInProgressMap)
    {
        if(!keepInProgressMap)
            _inProgressMap = MIDIInputManager.Instance.GetNoteMappings(_playerSlot, _currentPadName);
        
        if(_inProgressMap != null)
        {
            string[] tmpMenuStrings = new string[_inProgressMap.Count + 1];
            for(int i = 0; i < _inProgressMap.Count; i++)
            {
                tmpMenuStrings[i] = LanguageManager.Instance.Translate("Pad") + " " + _inProgressMap[i].NoteNumber.ToString();
            }
            tmpMenuStrings[tmpMenuStrings.Length - 1] = "Add New Mapping";
            menuStrings = tmpMenuStrings;
        }
        else
            menuStrings = new string[1] {"Add New Mapping"};

        UpdateItemCount();
        SetSubMenu(0, true);
        _mappingListMenu = true;
        _editDeviceMenu = false;
        _editMappingMenu = false;
        _padSelectMenu = false;
    }

    private void SelectMappingListItem()
    {
        // The last row is always "Add New Mapping", which opens detection for the current pad. Any
        // other row opens that mapping.
        if(selectedIndex != menuStrings.Length - 1)
        {
            _currentMappingIndex = selectedIndex;
            ShowMappingEditMenu(true);
            return;
        }
        ShowDetectionPanel(_currentPadName, true);
    }

    /// <summary>
    /// Rows: note number (display only), velocity threshold, OverHit threshold shown as seconds ×
    /// 1000 in ms, and remove. If the working map is null, the previous menuStrings are kept.
    /// </summary>
    private void ShowMappingEditMenu(bool refreshTo = true)
    {
        if(_inProgressMap != null)
        {
            menuStrings = new string[4] {
                LanguageManager.Instance.Translate("Note Number: ") + _inProgressMap[_currentMappingIndex].NoteNumber.ToString(), 
                LanguageManager.Instance.Translate("Velocity Threshold") + ": " + _inProgressMap[_currentMappingIndex].Velocity.ToString(), 
                LanguageManager.Instance.Translate("OverHit Threshold") + ": " + (_inProgressMap[_currentMappingIndex].OverHitThreshold * 1000f).ToString() + " ms", 
                "Remove Mapping"
                };
        }
        
        UpdateItemCount();
        // Passing false after applying a value keeps the cursor on the edited row instead of
        // jumping to the top.
        if(refreshTo)
            SetSubMenu(0, true);
        else
            HighlightSubmenus();

        _editMappingMenu = true;
        _mappingListMenu = false;
        _editDeviceMenu = false;
        _padSelectMenu = false;
    }

    private void SelectMappingEditItem()
    {
        // Rows 1 and 2 toggle: the first select starts editing with the mapping's current value,
        // and the second writes it back.
        if(selectedIndex == 1)
        {
            if(!_editingNoteValue)
            {
                _editingNoteValue = true;
                _currentNoteInput = _inProgressMap[_currentMappingIndex].Velocity;
                OffsetNoteValue(0);
                return;
            }
            ApplyVelocityThreshold();
            return;
        }

        if(selectedIndex == 2)
        {
            if(!_editingOverHit)
            {
                _editingOverHit = true;
                _currentOverHitThreshold = _inProgressMap[_currentMappingIndex].OverHitThreshold;
                OffsetOverHitThreshold(0f);
                return;
            }
            ApplyOverHitThreshold();
            return;
        }

        if(selectedIndex == 3)
        {
            RemoveMapping();
        }
    }

    private void ApplyVelocityThreshold()
    {
        _editingNoteValue = false;
        _inProgressMap[_currentMappingIndex].Velocity = _currentNoteInput;
        ShowMappingEditMenu(false);
    }

    private void ApplyOverHitThreshold()
    {
        _editingOverHit = false;
        _inProgressMap[_currentMappingIndex].OverHitThreshold = _currentOverHitThreshold;
        ShowMappingEditMenu(false);
    }

    private void RemoveMapping()
    {
        _inProgressMap.RemoveAt(_currentMappingIndex);
        // Back out through HandleConfirm: with no edit flag set, it returns to the list and shows
        // the shortened working map.
        HandleConfirm();
    }

    /// <summary>
    /// The value is drawn inside noparse so TextMeshPro shows the angle brackets literally.
    /// </summary>
    private void OffsetNoteValue(int offset)
    {
        string threshText = "<noparse><";
        byte oldValue = _currentNoteInput;
        // Byte arithmetic wraps, so 1 - 1 gives 0 and 0 - 1 gives 255. Both fail the 1..127 check
        // and are reverted, just as 127 + 1 = 128 is.
        _currentNoteInput = (byte)(_currentNoteInput + offset);
        if(_currentNoteInput > 127 || _currentNoteInput < 1)
            _currentNoteInput = oldValue;
        
        threshText += _currentNoteInput.ToString();
        textObjects[submenuNum].text = threshText + "></noparse>";
    }

    /// <summary>
    /// OverHit is stored in seconds and kept within 0..0.05 s. A step past either end is reverted.
    /// </summary>
    private void OffsetOverHitThreshold(float offset)
    {
        string threshText = "<noparse><";
        float oldValue = _currentOverHitThreshold;
        _currentOverHitThreshold += offset;
        if(_currentOverHitThreshold > 0.05f || _currentOverHitThreshold < 0f)
            _currentOverHitThreshold = oldValue;

        // Shown rounded to whole milliseconds, so 0.015 s shows as 15.
        threshText += Mathf.RoundToInt(_currentOverHitThreshold * 1000f).ToString();
        textObjects[submenuNum].text = threshText + "></noparse>";
    }
}
