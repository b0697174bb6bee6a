using System;
using System.Collections;
using CHNet.Core;
using CHNet.Server;
using StrikeCore;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

internal class ServerListMenu : BaseMenu
{
    private ServerEntryList serverList;
    private Coroutine refreshCoroutine;
    private bool isRefreshing;
    [SerializeField]
    private GameObject[] itemObjects;
    private string versusLabel;
    private string quickplayLabel;
    private int serverCount;
    [SerializeField]
    private Transform thisSelection;
    [SerializeField]
    private GameObject loadIcon;
    [SerializeField]
    private GameObject[] sortOrderIcons;
    [SerializeField]
    private OnlineMenu onlineMenu;
    [SerializeField]
    private ServerDetails serverDetails;
    [SerializeField]
    private GameObject mainMenu;
    public TextMeshProUGUI statusText;
    [SerializeField]
    private int maxBroadcastTries = 3;
    [SerializeField]
    private float broadcastRetryTime = 2f;
    private SortOrder currentSort = SortOrder.None;
    private Quaternion iconRotation = Quaternion.Euler(0f, 0f, 180f);
    private bool sortReversed;
    private bool skipNextSortPress;

    protected override void RefreshItems()
    {
        // With an empty list both scroll fields are forced to 0, so the cursor returns to the top
        // row and no stale offset survives into the next fill.
        if(serverCount == 0)
        {
            ʻʳˀʼʿʽʹʲʼʾʷ = ʳʿʻʻʵʷʸʾʷʳʳ = 0;
        }
        // The cursor moves 50 units down per row from a top of 250; for ʳʿʻʻʵʷʸʾʷʳʳ = 2 it sits at
        // y = 150.
        thisSelection.localPosition = new Vector3(0f, 250 - 50 * ʳʿʻʻʵʷʸʾʷʳʳ);
        for(int i = 0; i < itemObjects.Length; i++)
        {
            // The list index is the first-visible offset plus the row number. With offset 3, five
            // rows and six servers, rows 0–2 show entries 3–5 and rows 3–4 are hidden below.
            int num = ʻʳˀʼʿʽʹʲʼʾʷ + i;
            if(num >= serverCount)
            {
                itemObjects[i].SetActive(false);
                continue;
            }
            itemObjects[i].SetActive(true);
            ServerEntry serverItem = serverList.ʳʼʴʼʸʳʼʾʲʴʵ()[num];
            Transform transform = itemObjects[i].transform;
            // The row whose index equals ʳʿʻʻʵʷʸʾʷʳʳ is drawn black and every other row white, and
            // the same colour is pushed to each column and icon below.
            Color c = (i == ʳʿʻʻʵʷʸʾʷʳʳ) ? Color.black : Color.white;
            // The columns are found by child position, so the row objects must keep this exact
            // child order or text lands in the wrong column.
            Transform nameColumn = transform.GetChild(0);
            Transform joinableIcon = transform.GetChild(1);
            Transform passwordIcon = transform.GetChild(2);
            Transform playersColumn = transform.GetChild(3);
            Transform spectatorsColumn = transform.GetChild(4);
            Transform gameModeColumn = transform.GetChild(5);

            nameColumn.GetComponent<ScrollingText>().SetTextAndColor(serverItem.ʾʴʸʻʻʻʾʼʺʾʽ, c, i == ʳʿʻʻʵʷʸʾʷʳʳ);
            // Only GameMode.Strike shows the quickplay label; every other mode falls back to the
            // versus label. Both labels are filled in Start.
            gameModeColumn.GetComponent<TextMeshProUGUI>().text = ((serverItem.ʲʺʸʼʴʾʺʴʵʻʶ == GameMode.Strike) ? quickplayLabel : versusLabel);
            playersColumn.GetComponent<TextMeshProUGUI>().text = $"{serverItem.ʺʵʾˁʺʶʲʴʸʳʳ}/{serverItem.ʺʲˀʺʳʹˀʶʾʻʽ}";
            spectatorsColumn.GetComponent<TextMeshProUGUI>().text = $"{serverItem.ʻʶʷʲʻʻʶʵʽʴˀ}/{serverItem.ʽʹʹʷʴˁˀˀʳʻˀ}";
            passwordIcon.gameObject.SetActive(serverItem.ˁʻʻʵʳʺʼʾʼʸʼ);
            joinableIcon.gameObject.SetActive(serverItem.ʼʹʶʺʸʸʹʻʵʴʺ);
            gameModeColumn.GetComponent<TextMeshProUGUI>().color = c;
            playersColumn.GetComponent<TextMeshProUGUI>().color = c;
            spectatorsColumn.GetComponent<TextMeshProUGUI>().color = c;
            passwordIcon.GetComponent<Image>().color = c;
            joinableIcon.GetComponent<Image>().color = c;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // The list is torn down on disable, and OnEnable builds a fresh one, so discovered servers
        // do not carry over between openings.
        serverList.ʸʳʽʵʼʶʸˁˀʼʷ();
        ʿˁʲˁʴʸʿˁˁʹʸ = false;
        // An unfinished refresh loop is stopped so it cannot keep broadcasting or touch the icons
        // while the menu is hidden.
        if(isRefreshing)
        {
            StopCoroutine(refreshCoroutine);
        }
    }

    /// <summary>
    /// Clears the counts, scroll state and sort indicator, redraws the now-empty rows, then starts
    /// a fresh discovery pass.
    /// </summary>
    private void Reset()
    {
        serverCount = 0;
        ʳʿʻʻʵʷʸʾʷʳʳ = 0;
        ˀʸʳʷʳʺʻʴʴʿʵ = 0;
        ʶʹʶʴʿʴˁʿʼʸʶ = 0;
        ʻʳˀʼʿʽʹʲʼʾʷ = 0;
        sortReversed = false;
        if(currentSort != SortOrder.None)
        {
            sortOrderIcons[(int)currentSort].SetActive(false);
            currentSort = SortOrder.None;
        }
        RefreshItems();
        // Any running loop is stopped before starting another, so two loops never broadcast and
        // toggle the load icon at the same time.
        if(isRefreshing)
        {
            StopCoroutine(refreshCoroutine);
        }
        refreshCoroutine = StartCoroutine(RefreshLoop());
    }

    public void ResetSortIcon(SortOrder sortOrder)
    {
        if(sortOrder != SortOrder.None)
        {
            sortOrderIcons[(int)sortOrder].SetActive(false);
        }
    }

    /// <summary>
    /// A new discovery pass starts only when none is running, so repeated calls during a refresh do
    /// not restart it.
    /// </summary>
    public override void EnsureListLoaded()
    {
        if(!isRefreshing)
        {
            Reset();
        }
    }

    [MenuSort]
    public void SortJoinable()
    {
        ApplySort(SortOrder.Joinable, ((ServerEntry itemA, ServerEntry itemB) => itemA.ʼʹʶʺʸʸʹʻʵʴʺ.CompareTo(itemB.ʼʹʶʺʸʸʹʻʵʴʺ)));
    }

    private void ApplySort(SortOrder sortOrder, Comparison<ServerEntry> comparison)
    {
        // Picking the active column again reverses the list in place instead of sorting it again,
        // so each repeat press flips the order.
        if(currentSort == sortOrder)
        {
            sortReversed = true;
            serverList.ʳʼʴʼʸʳʼʾʲʴʵ().Reverse();
        }
        else
        {
            sortReversed = false;
            // The previous column's icon is hidden before the sort switches, leaving exactly one
            // sort icon visible.
            ResetSortIcon(currentSort);
            currentSort = sortOrder;
            serverList.ʳʼʴʼʸʳʼʾʲʴʵ().Sort(comparison);
        }
        ShowFlippedSortIcon(currentSort, sortReversed);
        RefreshItems();
    }

    public override void OnSortPressed()
    {
        // This flag is set by ReapplySort and swallows exactly one press, so that press does not
        // also advance to the next column.
        if(skipNextSortPress)
        {
            skipNextSortPress = false;
            return;
        }
        SortBy(NextSortOrder(currentSort));
    }

    /// <summary>
    /// Called from Update whenever the list size changes. With 12 servers and 8 row objects the two
    /// derived fields become 8 and 4; with 3 servers they become 3 and 0.
    /// </summary>
    private void UpdateServerCount()
    {
        serverCount = serverList.ʳʼʴʼʸʳʼʾʲʴʵ().Count;
        ˀʸʳʷʳʺʻʴʴʿʵ = Mathf.Clamp(serverCount, 0, itemObjects.Length);
        ʶʹʶʴʿʴˁʿʼʸʶ = Mathf.Clamp(serverCount - ˀʸʳʷʳʺʻʴʴʿʵ, 0, int.MaxValue);
        // The cursor was hidden in OnEnable and appears once the first count change arrives.
        thisSelection.gameObject.SetActive(true);
        RefreshItems();
    }

    [MenuSort]
    public void SortName()
    {
        ApplySort(SortOrder.Name, ((ServerEntry itemA, ServerEntry itemB) => itemA.ʾʴʸʻʻʻʾʼʺʾʽ.CompareTo(itemB.ʾʴʸʻʻʻʾʼʺʾʽ)));
    }

    protected override void OnEnable()
    {
        // The list is configured from the global settings and the server URL before Reset starts
        // broadcasting, because broadcasts go out right away.
        serverList = new ServerEntryList();
        serverList.ʻʹʹʶʺʴʽʵʶʽʹ(GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʶʸʹˁʻʾʲʿʽʴʻ);
        serverList.ʻʹʹʶʺʴʽʵʶʽʹ(GameSettings.ʴʳʳʷˁʾʼʹʴʼʻ.CurrentValue);
        serverList.ʺʷʻʲʴʺʷʺʺʶʴ(CHNetManager.Instance.ServerUrl);
        thisSelection.gameObject.SetActive(false);
        ʿˁʲˁʴʸʿˁˁʹʸ = true;
        Reset();
    }

    [MenuSort]
    public void SortGameMode()
    {
        ApplySort(SortOrder.GameMode, ((ServerEntry itemA, ServerEntry itemB) => ((int)itemA.ʲʺʸʼʴʾʺʴʵʻʶ).CompareTo((int)itemB.ʲʺʸʼʴʾʺʴʵʻʶ)));
    }

    public void HideMenu()
    {
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Steps to the next enum value and wraps after 5: input 5 gives 6, which becomes 0, and input
    /// 2 gives 3.
    /// </summary>
    private SortOrder NextSortOrder(SortOrder sortOrder)
    {
        int num = (int)sortOrder;
        num++;
        if(num == 6)
        {
            num = 0;
        }
        return (SortOrder)num;
    }

    public void ShowMenu()
    {
        base.gameObject.SetActive(true);
    }

    [MenuSort]
    public void SortPlayers()
    {
        ApplySort(SortOrder.Players, ((ServerEntry itemA, ServerEntry itemB) => itemA.ʺʵʾˁʺʶʲʴʸʳʳ.CompareTo(itemB.ʺʵʾˁʺʶʲʴʸʳʳ)));
    }

    private void SortBy(SortOrder sortOrder)
    {
        switch(sortOrder)
        {
            // Values with no case below, including 0 here, leave the list and the icons untouched.
            default:
                return;
            case SortOrder.Name:
                SortName();
                return;
            case SortOrder.Joinable:
                SortJoinable();
                return;
            case SortOrder.Password:
                SortPassword();
                return;
            case SortOrder.Players:
                SortPlayers();
                return;
            case SortOrder.Spectators:
                SortSpectators();
                return;
            case SortOrder.GameMode:
                SortGameMode();
                return;
        }
    }

    public override void ReapplySort()
    {
        if(currentSort != SortOrder.None)
        {
            // Calling SortBy with the active order goes through ApplySort's same-column branch, so
            // the current list is reversed and redrawn.
            sortReversed = true;
            SortBy(currentSort);
            skipNextSortPress = true;
        }
    }

    public override void JoinSelectedServer()
    {
        // With no servers there is nothing to index, so the join is skipped entirely.
        if(serverCount == 0)
        {
            return;
        }
        base.JoinSelectedServer();
        ServerEntry serverItem = serverList.ʳʼʴʼʸʳʼʾʲʴʵ()[ʿʶʵʿʽʿʴʳʸʾʼ];
        gameObject.SetActive(false);
        // Entries whose flag lights the password icon are handed to serverDetails; all others are
        // connected directly through onlineMenu.
        if(serverItem.ˁʻʻʵʳʺʼʾʼʸʼ)
        {
            serverDetails.StartJoin(serverItem);
        }
        else
        {
            onlineMenu.ʳʵʹʿʸʷʻʼʿʸʻ(new ConnectRequest
            {
                ʿʽʻʿʴʼʸʽʺʹʺ = serverItem.ʶʾʿʶʻʶʼʻʽʿʿ
            });
        }
    }

    private IEnumerator RefreshLoop()
    {
        isRefreshing = true;
        // Clearing the list makes the next Update see a size change and redraw the rows as empty.
        serverList.ʳʼʴʼʸʳʼʾʲʴʵ().Clear();
        loadIcon.SetActive(true);
        statusText.text = "";
        // Broadcasts maxBroadcastTries times with broadcastRetryTime between them; the defaults of
        // 3 and 2 give about six seconds.
        for(int i = 0; i < maxBroadcastTries; i++)
        {
            serverList.ʿʻʸʹʵʸʼʷʲʵʲ();
            yield return new WaitForSeconds(broadcastRetryTime);
        }
        loadIcon.SetActive(false);
        isRefreshing = false;
        // The "no servers" message is judged only after the last wait, so replies arriving during
        // the loop still count.
        if(serverList.ʳʼʴʼʸʳʼʾʲʴʵ().Count == 0)
        {
            statusText.text = LanguageManager.Instance.Translate("noserversfound");
        }
    }

    protected override void Update()
    {
        // Runs every frame, and the rows are rebuilt only when the entry count differs from the
        // cached serverCount.
        serverList.ʴʵʾˀʾʺˀˁʽʵʹ();
        if(serverCount != serverList.ʳʼʴʼʸʳʼʾʲʴʵ().Count)
        {
            UpdateServerCount();
        }
        base.Update();
    }

    public void ShowFlippedSortIcon(SortOrder sortOrder, bool reversed)
    {
        if(sortOrder != SortOrder.None)
        {
            GameObject gameObject = sortOrderIcons[(int)sortOrder];
            gameObject.SetActive(true);
            // Rotate is relative to the current angle, so each reversal flips the icon 180 degrees
            // from wherever it is, while a fresh sort snaps it to iconRotation.
            if(reversed)
            {
                gameObject.transform.Rotate(0f, 0f, 180f);
            }
            else
            {
                gameObject.transform.rotation = iconRotation;
            }
        }
    }

    [MenuSort]
    public void SortPassword()
    {
        ApplySort(SortOrder.Password, ((ServerEntry itemA, ServerEntry itemB) => itemA.ˁʻʻʵʳʺʼʾʼʸʼ.CompareTo(itemB.ˁʻʻʵʳʺʼʾʼʸʼ)));
    }

    [MenuSort]
    public void SortSpectators()
    {
        ApplySort(SortOrder.Spectators, ((ServerEntry itemA, ServerEntry itemB) => itemA.ʻʶʷʲʻʻʶʵʽʴˀ.CompareTo(itemB.ʻʶʷʲʻʻʶʵʽʴˀ)));
    }

    public override void JoinServerDetails()
    {
        base.JoinServerDetails();
        serverDetails.StartJoin();
        base.gameObject.SetActive(false);
    }

    protected override void Start()
    {
        // The labels are translated once here and reused by RefreshItems on every redraw.
        versusLabel = LanguageManager.Instance.Translate("Versus");
        quickplayLabel = LanguageManager.Instance.Translate("Quickplay");
        base.Start();
    }

    public override void CloseMenu()
    {
        base.CloseMenu();
        // Hides this list and brings back the main menu object.
        base.gameObject.SetActive(false);
        mainMenu.SetActive(true);
    }
}
