/*
 * A confirmation popup whose first choice opens the configured post URL before the base choice
 * handling runs; Confirm does nothing.
 */
using UnityEngine;

public class v1Popup : ConfirmationMenu
{
    [SerializeField] private string postURL = "https://news.example/2022/11/29/v23-to-v1-migration-instructions.html";

    public override void Confirm()
    {
    }

    public override void HandleChoice()
    {
        if (selectedIndex == 0)
        {
            Application.OpenURL(postURL);
        }

        base.HandleChoice();
    }
}
