/*
 * Writes translated tips into a row of TextMeshPro labels from either the normal or the setlist
 * list. Each method copies one list into the labels index by index, starting at 0 or 1, and
 * translates through one of several LanguageManager entry points. No state is kept between calls,
 * so the last method run decides what the labels show.
 */
using UnityEngine;
using TMPro;

public class SetlistTipSwitcher : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI[] textObjects; // Array to hold the text objects
    [SerializeField]
    private string[] normalTips; // Array with tips for every normal boardroom stage
    [SerializeField]
    private string[] setlistTips; // Array with tips for setlist stages

    // Method to apply setlist-specific tips
    public void ApplySetlistTipsFromOneSecondary()
    {
        // Starting at 1 leaves label 0 untouched; with three setlist tips only labels 1 and 2
        // change.
        for (int i = 1; i < setlistTips.Length; i++)
        {
            textObjects[i].text = LanguageManager.GetSharedInstance().Translate(setlistTips[i]);
        }
    }

    // Method to apply normal tips
    public void ApplyNormalTipsFromZeroPrimary()
    {
        // Starts at 0, so every label up to the list's length is overwritten, and any later labels
        // keep their old text.
        for (int i = 0; i < normalTips.Length; i++)
        {
            textObjects[i].text = LanguageManager.GetInstance().GetTranslation(normalTips[i]);
        }
    }

    public void ApplySetlistTipsFromOnePrimary()
    {
        for (int i = 1; i < setlistTips.Length; i++)
        {
            textObjects[i].text = LanguageManager.GetInstance().GetTranslation(setlistTips[i]);
        }
    }

    public void ApplySetlistTipsFromOneTertiary()
    {
        for (int i = 1; i < setlistTips.Length; i++)
        {
            textObjects[i].text = LanguageManager.Localizer.Translate(setlistTips[i]);
        }
    }

    public void ApplySetlistTipsFromZeroTertiary()
    {
        for (int i = 0; i < setlistTips.Length; i++)
        {
            textObjects[i].text = LanguageManager.Localizer.Translate(setlistTips[i]);
        }
    }

    public void ApplySetlistTipsFromOneQuaternary()
    {
        for (int i = 1; i < setlistTips.Length; i++)
        {
            textObjects[i].text = LanguageManager.Localizer.GetTranslation(setlistTips[i]);
        }
    }

    public void ApplyNormalTipsFromOnePrimary()
    {
        // Label 0 keeps whatever text it had before this call.
        for (int i = 1; i < normalTips.Length; i++)
        {
            textObjects[i].text = LanguageManager.GetSharedInstance().Translate(normalTips[i]);
        }
    }

    public void ApplyNormalTipsFromOneSecondary()
    {
        for (int i = 1; i < normalTips.Length; i++)
        {
            textObjects[i].text = LanguageManager.GetSharedInstance().Translate(normalTips[i]);
        }
    }

    public void ApplyNormalTipsFromZeroTertiaryAlt()
    {
        for (int i = 0; i < normalTips.Length; i++)
        {
            // Covers the same labels as ApplyNormalTipsFromZeroPrimary but translates through
            // Localizer.Translate.
            textObjects[i].text = LanguageManager.Localizer.Translate(normalTips[i]);
        }
    }
}
