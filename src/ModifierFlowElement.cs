/*
 * Shows one modifier as a sized, tinted label: the call stores the modifier, activates the object,
 * sets a translated name, widens the layout to fit the text, then picks a background colour.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using StrikeCore;

public class ModifierFlowElement : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI textbox;
    [SerializeField] LayoutElement layoutElement;
    [SerializeField] Image background;

    [HideInInspector] public Modifier ActiveModifier;

    const int HighlightedModifierMask = 24576;

    public void ExpandModifierTooltip(int modifier, Instrument instrument)
    {
        ActiveModifier = (Modifier)modifier;
        gameObject.SetActive(true);
        textbox.text = LanguageManager.Instance.Translate(PlayerSelectionMenu.GetModifierNameKey(ActiveModifier, instrument));
        // Adds 10 units of padding to the measured text width.
        layoutElement.preferredWidth = textbox.GetPreferredValues().x + 10f;
        // Any bit shared with the mask gives dark red; otherwise dark grey.
        background.color = (modifier & HighlightedModifierMask) > 0 ? new Color(0.643f, 0f, 0f) : new Color(0.105f, 0.105f, 0.105f);
    }
}
