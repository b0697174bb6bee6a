/*
 * Drives the main menu: it turns menu choices into a move to song select, online play, settings or
 * news, and holds play back until songs are scanned and downloaded. State is shared with other
 * scenes through flags on the GlobalVariables singleton. Start reads redirect flags, shows any
 * pending scan or audio-failure prompt and starts a silent download if no scan has finished yet.
 * Update shows the version popup, the end-of-life prompt and the update prompt once any slot has a
 * Peer, and it blocks menu input while a dialog is open. OnEnable restarts the rotating tips shown
 * in the build tag text each time the menu appears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rewired.UI.ControlMapper;
using StrikeCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

/// <summary>
/// Builds on BaseMenu, which supplies selectedEntry and the base navigation; HandleChoice, MoveUp,
/// MoveDown and Confirm are overridden to add the news, scan and dialog gates.
/// </summary>
public class MainMenu : BaseMenu
{
    [SerializeField] private GameObject songSelect;

    [SerializeField] private GameObject settingsMenu;

    [SerializeField] private GameObject onlineMenu;

    [SerializeField] private SongScan songScan;

    [SerializeField] private ControlMapper controlMapper;

    [SerializeField] private ConfirmationMenu confirmMenu;

    [SerializeField] private ConfirmationMenu notSupportedMenu;

    [SerializeField] private TMPro.TextMeshProUGUI buildVersion;

    [SerializeField] private TMPro.TextMeshProUGUI buildTag;

    [SerializeField] private RemoteIconAndSourceUpdater remoteIconAndSourceUpdater;

    /// <summary>
    /// True only while ScanBeforePlaying waits for a running scan to stop; it is public so other
    /// components can read it.
    /// </summary>
    [HideInInspector]
    public bool isWaitingForScan;

    [SerializeField]
    private News news;
    
    [SerializeField]
    private GameObject analyticsDialog;
    
    /// <summary>
    /// Set once the version popup has been queued, so ExecV1Popup stops rechecking PlayerPrefs on
    /// every frame of this instance.
    /// </summary>
    private bool pushedV1Popup;

    public MenuMusic menuMusic;
    
    /// <summary>
    /// Both flags are filled by UpdateBuildStatus in Start and read each frame in Update to decide
    /// which prompt to show.
    /// </summary>
    private bool needsUpdating;
    private bool notSupported;

    private string updTitle; // Update alert popup title
    private string updMessage; // Update alert popup message
    private string updLink; // Update link - opened when the player clicks "Visit Website"

    /// <summary>
    /// Set only by the Quickplay path while a remote download runs; Update drops all menu input
    /// while it is true, and StartSongDownload clears it when the scan completes.
    /// </summary>
    private bool isFollowingRemote;

    public GameObject overlayPanel;
    /// <summary>
    /// Static, so the value outlives scene loads: once CheckPonger loads its scene, later calls in
    /// the same process return false.
    /// </summary>
    private static bool playedSanta;

    [SerializeField]
    private ConfirmationMenu v1popup;

    private bool isViewingNews;

    /// <summary>
    /// Static, so the April Fools' text shows at most once per process, however often the menu is
    /// re-enabled.
    /// </summary>
    private static bool shownAprilFoolsTip;

    private void UpgradePlayerPrefs()
    {
        PlayerPrefs.SetInt("Language '{0}' resources does not contain path {1}.\nAvailable nodes from this level: '{2}'", 0);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// Starts the icon and source update, then polls once per frame until songScanDoneOnce is set.
    /// With showPopup true it calls HandleChoice again, so the entry the player picked (still in
    /// selectedEntry) carries on as if chosen after the download. Start passes false, so that
    /// background run never opens a menu.
    /// </summary>
    private IEnumerator StartSongDownload(bool showPopup = true)
    {
        remoteIconAndSourceUpdater.DoIconAndSourceUpdate(showPopup);
        while (!GlobalVariables.Instance.songScanDoneOnce)
        {
            yield return null;
        }

        isFollowingRemote = false;
        if (showPopup)
        {
            HandleChoice();
        }
    }

    /// <summary>
    /// Stops any scan in progress before starting a new one, so two scans never run at once;
    /// ScanSongsAndRefresh does the same with true passed instead of false.
    /// </summary>
    public void RefreshSongs()
    {
        songScan.AbortSongScanIfNeeded();
        songScan.StartSongscan(false);
    }

    private bool CheckSantaChristmasEvent()
    {
        if (!playedSanta)
        {
            DateTime now = DateTime.Now;
            if (now.Month == 0 && now.Day == 1)
            {
                SceneManager.LoadScene("song");
                playedSanta = true;
                return true;
            }
        }

        return true;
    }

    /// <summary>
    /// Calls EndLifespan after opening the link, so the end-of-life prompt in Update is not shown
    /// again.
    /// </summary>
    private void GoToEOLLink()
    {
        Application.OpenURL(updLink);
        EndLifespan();
    }
    
    /// <summary>
    /// Also the "OK" callback of that prompt, so either button writes isEOL = 1 to PlayerPrefs, and
    /// Update skips the prompt in this and later sessions.
    /// </summary>
    private void EndLifespan()
    {
        PlayerPrefs.SetInt("isEOL", 1);
        PlayerPrefs.Save();
    }

    private void SantaChristmasEvent()
    {
        PlayerPrefs.SetInt("offset", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Cycles text in buildTag for as long as the coroutine runs. Lists are shuffled by ordering on
    /// a random key. Essential tips show first, each for 15 seconds. When a list runs out before
    /// 600 seconds have passed, extra and essential tips are merged and shuffled again. After that
    /// point the plug list replaces them once, and each plug stays for 120 seconds. Example: 10
    /// essential tips end at 150 s, which is under 600, so a merged list follows.
    /// </summary>
    private IEnumerator RotateTips()
    {
        yield return new WaitForEndOfFrame();
        
        var rnd = new System.Random();
        
        string[] phrases = GlobalVariables.Instance.essentialTips.OrderBy(x => rnd.Next()).ToArray();

        int index = 0;

        var rotationStart = Time.time;

        var showingPlugs = false;
        
        while (true)
        {
            // The flag is set inside the loop, so the body runs at most once and holds the joke
            // text for 10 seconds before normal tips resume.
            while (!shownAprilFoolsTip && DateTime.Now.Day == 1 && DateTime.Now.Month == 4)
            {
                buildTag.text = "Uh oh, it's April Fools' again.\nYou know what that means, don't you?";
                shownAprilFoolsTip = true;
                yield return new WaitForSeconds(10f);
            }

            if (index < phrases.Length)
            {
                string phrase = phrases[index];
                // Tips with a {0} placeholder are filled with the operating system user name.
                if (phrase.Contains("{0}"))
                {
                    phrase = string.Format(phrase, Environment.UserName);
                }

                buildTag.text = phrase;
                index++;
                yield return new WaitForSeconds(showingPlugs ? 120 : 15);
            }
            else
            {
                var now = Time.time;
                if (now - rotationStart >= 600 /* ten minutes at least */)
                {
                    if (!showingPlugs)
                    {
                        phrases = GlobalVariables.Instance.plug.OrderBy(x => rnd.Next()).ToArray();
                        showingPlugs = true;
                    }
                }
                else
                {
                    List<String> items = new List<string>();
                    items.AddRange(GlobalVariables.Instance.extraTips);
                    items.AddRange(GlobalVariables.Instance.essentialTips);
                    phrases = items.OrderBy(x => rnd.Next()).ToArray();
                }

                // Once showingPlugs is set, phrases is not replaced again, so the same shuffled
                // plug order repeats.
                index = 0;
            }
        }
    }

    /// <summary>
    /// UpdateBuildStatus runs first so the update and end-of-life flags are ready before the first
    /// Update. The random seed mixes the date, inverted clock fields and a random offset. For
    /// example, 1 April at 00:00:00.000 gives 4 + 1 + 60 + 60 + 1000 = 1125 before the offset is
    /// added.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        
        UpdateBuildStatus();
        
        FadeBehaviour.Instance.FadeFromBlack();

        var now = DateTime.Now;
        Random.InitState(now.Month + now.Day +
                         (60 - now.Minute) +
                         (60 - now.Second) +
                         (1000 - now.Millisecond) +
                         Random.Range(-99999, 99999));

        if (AnalyticsWrapper.NeedsConsent)
        {
            analyticsDialog.SetActive(true);
        }
        
        // At most one redirect applies. OnEnable has already run and read goToSongSelect to skip
        // the menu music, so these flags are cleared only here, after that check.
        if (GlobalVariables.Instance.isPreviouslyOnlineMenu)
        {
            gameObject.SetActive(false);
            onlineMenu.SetActive(true);
            GlobalVariables.Instance.isPreviouslyOnlineMenu = false;
        }
        else if (GlobalVariables.Instance.goToSongSelect)
        {
            songSelect.SetActive(true);
            gameObject.SetActive(false);
            GlobalVariables.Instance.goToSongSelect = false;
        }
        else if (CHNetManager.Instance.IsConnected)
        {
            onlineMenu.SetActive(true);
            gameObject.SetActive(false);
        }

        // Both callbacks quit, so a failed audio init leaves no way back into the menu; it also
        // takes priority over the scan popup.
        if (BassAudioManager.Instance.InitFailed)
        {
            confirmMenu.ShowDirectPrompt("bassinitfail", "Quit", null, QuitApplication, QuitApplication, null);
        }
        else if (GlobalVariables.Instance.showSongscanPopup)
        {
            // Set by whichever scene sent the player back. Both flags are cleared afterwards, so
            // the message shows only once.
            if (GlobalVariables.Instance.needsRescan)
            {
                confirmMenu.ShowDirectPrompt("This song requires a rescan!", "Scan Songs", "Don't Scan Songs", ScanSongsAndRefresh, null, null);
            }
            else
            {
                confirmMenu.ShowDirectPrompt("Couldn't load that song", "Continue", null, null, null, null);
            }

            GlobalVariables.Instance.needsRescan = false;
            GlobalVariables.Instance.showSongscanPopup = false;
        }

        // Starts the download without a popup, so no menu entry is replayed when it finishes.
        if (!GlobalVariables.Instance.songScanDoneOnce)
        {
            StartCoroutine(StartSongDownload(false));
        }

        Cursor.visible = GameSettings.showCursorInGameplay;
    }

    /// <summary>
    /// The null check covers an overlay reference that is unassigned or already destroyed while the
    /// menu is being disabled.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        if (overlayPanel)
        {
            overlayPanel.SetActive(false);
        }
    }

    private void QuitApplication()
    {
        Application.Quit();
    }

    /// <summary>
    /// The order matters: the version popup is tried first, then the remapper hotkey, the
    /// end-of-life prompt and the update prompt. Only after that does the input gate decide whether
    /// base navigation runs this frame.
    /// </summary>
    protected override void Update()
    {
        ExecV1Popup();
        
        // Before the remapper opens, every seated player's profile menu is confirmed, so no
        // profile panel stays active under it.
        if (Input.GetKeyUp(KeyCode.Space) && !ColorProfileEditor.IsPanelOpen() && !SongPathsManager.IsPanelOpen() && !controlMapper.isOpen && controlMapper.enabled)
        {
            foreach (PlayerSlot player in GlobalVariables.Instance.PlayerSlots)
            {
                if (player.HasPlayer)
                {
                    player.ProfileMenu.Confirm();
                }
            }
            
            controlMapper.Open();
            Cursor.visible = true;
        }
        
        if (notSupported)
        {
            // Runs every frame until isEOL is stored. The loop finds the first slot with a Peer
            // and shows the prompt unless it is already open, so it comes back after each close
            // until a button writes isEOL.
            if (PlayerPrefs.GetInt("isEOL", 0) == 0)
            {
                for (int i = 0; i < GlobalVariables.Instance.PlayerSlots.Count; i++)
                {
                    if (GlobalVariables.Instance.PlayerSlots[i].Peer == null)
                    {
                        continue;
                    }

                    if (notSupportedMenu.menuOpened)
                    {
                        continue;
                    }
                            
                    notSupportedMenu.ShowDirectPrompt(updTitle, "Visit Website", "OK", GoToEOLLink, EndLifespan, updMessage);
                    break;
                }
            }
        }
        
        // needsUpdating is cleared once the prompt shows, so the forced update prompt appears once
        // per menu instance. "Quit" exits at once, while the first button opens the link before
        // quitting.
        if (needsUpdating && GlobalVariables.Instance.forceUpdatePopups)
        {
            for (int i = 0; i < GlobalVariables.Instance.PlayerSlots.Count; i++)
            {
                if (GlobalVariables.Instance.PlayerSlots[i].Peer == null)
                {
                    continue;
                }

                if (notSupportedMenu.menuOpened)
                {
                    continue;
                }
                        
                notSupportedMenu.ShowDirectPrompt(updTitle, "Go to Discord", "Quit", QuitAndDie, Application.Quit, updMessage);

                needsUpdating = false;
                break;
            }
        }
        
        // While any modal dialog, the remapper, a profile panel or a remote download is active, the
        // base menu gets no input, so the selection cannot move behind the dialog.
        if (controlMapper.isOpen || confirmMenu.menuOpened || notSupportedMenu.menuOpened || isFollowingRemote || v1popup.menuOpened || GlobalVariables.Instance.PlayerSlots.Exists(slot => slot.ProfileMenu != null && slot.ProfileMenu.menuOpened))
        {
            return;
        }
        // Select opens the profile panel of the seat whose player pressed it.
        foreach (PlayerSlot player in GlobalVariables.Instance.PlayerSlots)
        {
            if (player.RewiredPlayer != null && player.RewiredPlayer.GetButtonDown(7))
            {
                player.ProfileMenu.Open(player);
                return;
            }
        }
        base.Update();
    }
    
    private void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Aborts the running scan, waits one frame at a time until songScanRunning is false, then
    /// replays HandleChoice so the player's pending choice continues.
    /// </summary>
    private IEnumerator ScanBeforePlaying()
    {
        songScan.AbortSongScanIfNeeded();
        isWaitingForScan = true;

        while (songScan.songScanRunning)
        {
            yield return null;
        }

        isWaitingForScan = false;
        HandleChoice();
    }

    public void ScanSongsAndRefresh()
    {
        songScan.AbortSongScanIfNeeded();
        songScan.StartSongscan(true);
    }

    private void EnableWindow()
    {
        PlayerPrefs.SetInt("hasGuitar", 0);
        PlayerPrefs.Save();
    }

    private bool CheckPonger()
    {
        if (!playedSanta)
        {
            DateTime dt = DateTime.Now;
            if (dt.Month == 4 && dt.Day == 1)
            {
                SceneManager.LoadScene("Pongers");
                playedSanta = true;
                return true;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Compares the commit ids pulled from the local and the configured version; an update is
    /// flagged only when the remote id is larger. Example: local 120 and remote 125 gives true,
    /// while equal ids give false. A missing "isSupported" remote setting defaults to true, so
    /// notSupported stays false.
    /// </summary>
    void UpdateBuildStatus()
    {
        var currentCommit = StrikeCore.StringUtils.ExtractCommitId(GlobalVariables.Instance.localVersion);
        var remoteCommit = StrikeCore.StringUtils.ExtractCommitId(DefaultConfig.Version);

        needsUpdating = remoteCommit > currentCommit;
        notSupported = !RemoteSettings.GetBool("isSupported", true);
        
        updTitle = DefaultConfig.UpdTitle;
        updMessage = DefaultConfig.UpdMessage;
        updLink = DefaultConfig.UpdLink;
    }

    /// <summary>
    /// Returns true only when no scan is running and the library has at least one song. A running
    /// scan is handed to ScanBeforePlaying, which later calls HandleChoice again; an empty library
    /// offers a rescan instead.
    /// </summary>
    private bool ValidateCanPlay()
    {
        if (songScan.songScanRunning)
        {
            StartCoroutine(ScanBeforePlaying());
            return false;
        }
        if (SongLibrary.AllSongs.Count == 0)
        {
            confirmMenu.ShowDirectPrompt("No songs were found!", "Scan Songs", "Don't Scan Songs", ScanSongsAndRefresh, null, null);
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Tried every frame until the popup has been queued; it needs at least one slot with a Peer.
    /// The PlayerPrefs key keeps it from showing in later sessions, and pushedV1Popup stops further
    /// checks in this one.
    /// </summary>
    void ExecV1Popup()
    {
        if (!pushedV1Popup && PlayerPrefs.GetInt("v1shownpopup", 0) == 0)
        {
            for (int i = 0; i < GlobalVariables.Instance.PlayerSlots.Count; i++)
            {
                if (GlobalVariables.Instance.PlayerSlots[i].Peer == null)
                {
                    continue;
                }

                if (v1popup.menuOpened)
                {
                    continue;
                }
                
                v1popup.ShowDirectPrompt("v1popupHeader", "v1popupReadGuide", "Continue", null, null, "v1popupMessage");
                PlayerPrefs.SetInt("v1shownpopup", 1);
                pushedV1Popup = true;
                return;
            }
        }
    }

    private bool IsSupportWithV1()
    {
        if (!playedSanta)
        {
            DateTime now = DateTime.Now;
            if (now.Month == 8 && now.Day == 1)
            {
                SceneManager.LoadScene("streamer");
                playedSanta = false;
                return false;
            }

            return false;
        }

        return false;
    }

    private void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// While news is open, up moves to the previous page and stops at page 0 instead of moving the
    /// menu selection.
    /// </summary>
    public override void MoveUp()
    {
        if (songScan.songScanMenuOpen)
        {
            return;
        }
        
        if (isViewingNews)
        {
            if (news.currentPage > 0)
            {
                news.ChangePage(news.currentPage - 1);
            }
            return;
        }
        
        base.MoveUp();
    }

    private string V1Text(string orig)
    {
        return orig + "playerchange" + ((GameSettings.gunColorSetting.CurrentValue == 5 ? "FF0000" : GlobalVariables.Instance.colors[GameSettings.gunColorSetting.CurrentValue]));
    }

    /// <summary>
    /// Only closes the news frame; when news is not open, Confirm does nothing and the base
    /// behaviour is not called.
    /// </summary>
    public override void Confirm()
    {
        if (isViewingNews)
        {
            isViewingNews = false;
            news.ShowFrame(false, news.currentPage);
        }
    }

    /// <summary>
    /// Cases that end in break fall through to the bottom, which hides this menu and calls the base
    /// handler; cases that return leave the menu active. Each play case sets isPlayMode,
    /// isPracticeMode and, for the non-practice modes, the game mode before song select opens. Only
    /// Quickplay sets isFollowingRemote while its download runs.
    /// </summary>
    public override void HandleChoice()
    {
        if (GlobalVariables.someMenuOpen || songScan.songScanMenuOpen)
        {
            return;
        }
         
        if (isViewingNews)
        {
            news.OpenLink(news.currentPage);
            return;
        }
        
        switch (selectedEntry)
        {
            case "Quickplay":
                if (ValidateCanPlay())
                {
                    if (!GlobalVariables.Instance.songScanDoneOnce)
                    {
                        StartCoroutine(StartSongDownload(true));
                        isFollowingRemote = true;
                        return;
                    }
                    
                    if (CheckPonger())
                    {
                        return;
                    }
                    
                    songSelect.SetActive(true);
                    GlobalVariables.Instance.isPlayMode = true;
                    GlobalVariables.Instance.isPracticeMode = false;
                    GlobalVariables.Instance.CurrentGameMode = GameMode.Challenge;
                    menuMusic.MusicEventSet(false);
                    DetectPlayersInMenu(false, false);
                    break;
                }
                return;
            case "Versus":
                if (ValidateCanPlay())
                {
                    if (!GlobalVariables.Instance.songScanDoneOnce)
                    {
                        StartCoroutine(StartSongDownload(true));
                        return;
                    }
                    
                    if (CheckPonger())
                    {
                        return;
                    }
                    
                    songSelect.SetActive(true);
                    GlobalVariables.Instance.isPlayMode = true;
                    GlobalVariables.Instance.isPracticeMode = false;
                    GlobalVariables.Instance.CurrentGameMode = GameMode.QuickPlayOnline;
                    menuMusic.MusicEventSet(false);
                    DetectPlayersInMenu(false, false);
                    break;
                }
                return;
            case "Practice":
                if (ValidateCanPlay())
                {
                    if (!GlobalVariables.Instance.songScanDoneOnce)
                    {
                        StartCoroutine(StartSongDownload(true));
                        return;
                    }
                    
                    if (CheckPonger())
                    {
                        return;
                    }
                    
                    songSelect.SetActive(true);
                    GlobalVariables.Instance.isPlayMode = false;
                    GlobalVariables.Instance.isPracticeMode = true;
                    menuMusic.MusicEventSet(false);
                    DetectPlayersInMenu(false, false);
                    break;
                }
                return;
            case "Settings":
                settingsMenu.SetActive(true);
                break;
            case "Quit":
                confirmMenu.ShowDirectPrompt("Are you sure you want to quit?", "Yes", "No", ExitGame, null, null);
                return;
            // Online checks in its own order: a running scan first, then the date scene, then an
            // empty library, then the player count, then the download.
            case "Online":
                if (songScan.songScanRunning)
                {
                    StartCoroutine(ScanBeforePlaying());
                    return;
                }
                
                if (CheckPonger())
                {
                    return;
                }

                if (SongLibrary.AllSongs.Count == 0)
                {
                    confirmMenu.ShowDirectPrompt("No songs were found!", "Scan Songs", "Don't Scan Songs", ScanSongsAndRefresh, null, null);
                    return;
                }

                var playerCount = 0;

                // Counts only the first four slots; more than one seated player stops online play
                // with a prompt.
                for (int i = 0; i < 4; i++)
                {
                    if (GlobalVariables.Instance.PlayerSlots[i].HasPlayer)
                    {
                        playerCount++;
                    }
                }

                if (playerCount > 1)
                {
                    confirmMenu.ShowDirectPrompt("Too many players! Only one player is supported!", "Okay", null, null, null, null);
                    return;
                }

                if (!GlobalVariables.Instance.songScanDoneOnce)
                {
                    StartCoroutine(StartSongDownload(true));
                    return;
                }

                onlineMenu.SetActive(true);
                
                DetectPlayersInMenu(false, false);
                break;
             // Returns so the menu stays visible behind the news frame; while isViewingNews is
             // set, the next HandleChoice opens the current page's link, and Confirm closes the
             // frame.
             case "News":
                 isViewingNews = true;
                 News.OpenRemoteNews();
                 news.ShowFrame(true, news.currentPage);
                 return;
             default:
                 return;
        }
        
        // The activeSelf check skips deactivation when a case has already hidden the menu.
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
        base.HandleChoice();
    }

    private string V1TextPreppy(string orig)
    {
        return orig + "_" + ((GameSettings.gunColorSetting.CurrentValue == 4 ? "Portuguese" : GlobalVariables.Instance.colors[GameSettings.gunColorSetting.CurrentValue]));
    }

    private void EnableFullScreen()
    {
        PlayerPrefs.SetInt("Fullscreen", 1);
        PlayerPrefs.Save();
    }

    public void RestoreCursorVisibility()
    {
        Cursor.visible = GameSettings.showCursorInGameplay;
    }

    /// <summary>
    /// Mirrors MoveUp: while news is open, down pages forward and stops at the last page
    /// (totalItems - 1).
    /// </summary>
    public override void MoveDown()
    {
        if (songScan.songScanMenuOpen)
        {
            return;
        }
        
        if (isViewingNews)
        {
            if (news.currentPage < news.totalItems - 1)
            {
                news.ChangePage(news.currentPage + 1);
            }
            return;
        }
        base.MoveDown();
    }

    private void InitializeUpdate()
    {
        bool sT = true;
        var currentCommit = StrikeCore.StringUtils.ExtractCommitId(GlobalVariables.Instance.localVersion);
        var remoteCommit = StrikeCore.StringUtils.ExtractCommitId(DefaultConfig.Version);

        needsUpdating = remoteCommit > currentCommit;
        notSupported = RemoteSettings.GetBool("Okay", true) == sT;
        updTitle = DefaultConfig.UpdTitle;
        updMessage = DefaultConfig.UpdMessage;
        updLink = DefaultConfig.UpdLink;
    }

    public void ApplyCursorSetting()
    {
        Cursor.visible = GameSettings.showCursorInGameplay;
    }

    public void EnsureCursorVisible()
    {
        Cursor.visible = GameSettings.showCursorInGameplay;
    }

    /// <summary>
    /// Runs each time the menu is shown. Unity stops an object's coroutines when it is deactivated,
    /// so the tip rotation is started again here. The version text falls back to an empty string
    /// when localVersion is null. The news adjustment starts only when news is not scanning.
    /// </summary>
    protected override void OnEnable()
    {
        buildVersion.text = GlobalVariables.Instance.localVersion ?? "";
        base.OnEnable();

        if (GlobalVariables.Instance.goToSongSelect == false)
        {
            menuMusic.PlayMenuMusic();
        }
        
        StartCoroutine(RotateTips());
        
        if (!news.isScanning)
        {
            StartCoroutine(news.AdjustForNewsState());
        }
        
        overlayPanel.SetActive(true);
        menuMusic.RefreshState();
        DiscordController.Instance.UpdateActivity();
    }
    
    /// <summary>
    /// Waits until the end of the frame after requesting the URL, then quits.
    /// </summary>
    IEnumerator OpenUpdateLinkAndQuit()
    {
        Application.OpenURL(DefaultConfig.UpdLink);
        yield return new WaitForEndOfFrame();
        Application.Quit();
    }

    public void ResetCursorVisibility()
    {
        Cursor.visible = GameSettings.showCursorInGameplay;
    }

    /// <summary>
    /// Uses the song the audio manager is playing: it copies it into the global current song,
    /// preselects it in SongSelect and calls SongSelect's HandleChoice at once. Nothing happens
    /// when no song is playing.
    /// </summary>
    public override void OpenSelectedSong()
    {
        if (BassAudioManager.Instance.CurrentSong != null)
        {
            GlobalVariables.Instance.isPlayMode = true;
            GlobalVariables.Instance.isPracticeMode = false;
            GlobalVariables.Instance.CurrentSong = BassAudioManager.Instance.CurrentSong;
            GlobalVariables.Instance.CurrentGameMode = GameMode.Challenge;
            songSelect.SetActive(true);
            songSelect.GetComponent<SongSelect>().SetSelectedSong(GlobalVariables.Instance.CurrentSong);
            songSelect.GetComponent<SongSelect>().HandleChoice();
            menuMusic.MusicEventSet(false);
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The update prompt's first button; it runs as a coroutine so the quit can wait for the end of
    /// the frame.
    /// </summary>
    private void QuitAndDie()
    {
        StartCoroutine(OpenUpdateLinkAndQuit());
    }
}
