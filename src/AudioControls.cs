/*
 * Hooks a play button to the player view, passing this control, and fills a label from the current
 * song's name when the component starts.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AudioControls : MonoBehaviour
{
    [SerializeField]
    private Button playButton;
    [SerializeField]
    private TextMeshProUGUI songNameText;
    public SongPlayerUI PlayerView;
    public SongEntry CurrentSong { get; set; }

    void OnPlayClicked()
{
        Debug.Log("Played");
        PlayerView.ʵʽʼʿʼʶʶʺʾʿʾ(this);
    }
    void Start()
    {
        playButton.onClick.AddListener(OnPlayClicked);
        // CurrentSong must be set before Start runs, because its Name is read here without a null
        // check.
        songNameText.text = CurrentSong.Name.ˁʴʿˁʾʹʶʷʵʷʵ;
    }
}
