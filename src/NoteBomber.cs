/*
 * Registers two input-sequence cheats with the shared CheatManager while this component is
 * enabled, and removes them when it is disabled. One sequence opens the menu panel, gives all
 * three images the active sprite, zeroes their rotation speed and marks the session as cheating;
 * the other loads the Pongers scene. Both OnEnable and Start try to register, guarded by -1
 * sentinels, so whichever call first finds CheatManager.Instance set registers each cheat once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NoteBomber : MonoBehaviour
{
    public GameObject CoverPanel;
    public GameObject MenuPanel;
    public Sprite ActiveSprite;
    public Sprite InactiveSprite;
    public Image FirstImage;
    public Image SecondImage;
    public Image ThirdImage;
    /// <summary>
    /// -1 means not registered; otherwise this holds the id returned by RegisterCheat, which is
    /// later passed to DeleteCheat.
    /// </summary>
    private int NoteBomberCheat = -1;
    private int AprilFoolsCheat = -1;

    private void OnEnable()
    {
        if (CheatManager.Instance != null)
        {
            CheatManager.Instance.enabled = true;
        }
        RegisterCheats();
    }

    void OnDisable()
    {
        // Cleanup depends only on the NoteBomber id. It disables the manager, deletes both cheats
        // and resets both sentinels to -1, so the next enable registers them again.
        if (CheatManager.Instance && NoteBomberCheat != -1)
        {
            CheatManager.Instance.enabled = false;
            CheatManager.Instance.DeleteCheat(NoteBomberCheat);
            CheatManager.Instance.DeleteCheat(AprilFoolsCheat);
            NoteBomberCheat = -1;
            AprilFoolsCheat = -1;
        }
    }

    void Start()
    {
        RegisterCheats();
    }

    void RegisterCheats()
    {
        if (CheatManager.Instance != null)
        {
            if (NoteBomberCheat == -1)
            {
                NoteBomberCheat = CheatManager.Instance.RegisterCheat("NoteBomber", new int[] { 4, 3, 4, 2, 4, 3, 4, 2 }, CheatNoteBomber, null, true);
            }
            if (AprilFoolsCheat == -1)
            {
                AprilFoolsCheat = CheatManager.Instance.RegisterCheat("AprilFools", new int[] { 2, 4, 4, 4, 4 }, CheatAprilFools, null, true);
            }
        }
    }

    void OffCE()
    {
        MenuPanel.SetActive(true);
        BaseMenu.RED = true;
        Sprite temp;
        // The chained assignment sets all three sprites to ActiveSprite.
        SecondImage.sprite = temp = ThirdImage.sprite = ActiveSprite;

        FirstImage.sprite = temp;

        FirstImage.GetComponent<RotateScript>().rotationSpeed = 0;
        SecondImage.GetComponent<RotateScript>().rotationSpeed = 0;
        ThirdImage.GetComponent<RotateScript>().rotationSpeed = 0;
        FirstImage.GetComponent<RotateScript>().GoOrNot = true;
        SecondImage.GetComponent<RotateScript>().GoOrNot = true;
        ThirdImage.GetComponent<RotateScript>().GoOrNot = true;
        GlobalVariables.Instance.JustCheating = true;
    }

    void CheatNoteBomber(int id)
    {
        OffCE();
    }

    void CheatAprilFools(int id)
    {
        LoadPongers();
    }

    void LoadPongers()
    {
        SceneManager.LoadScene("Pongers");
    }
}
