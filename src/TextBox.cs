/*
 * Runs a one-line name entry on a UI Text, where the last character of a StringBuilder is a caret
 * slot that the arrow keys step through letters and digits. Keyboard input types into that slot or
 * deletes from it, and F1 commits the character picked with the arrows. ShowSource, ResetDisplay,
 * LoadSource and ApplySource each clear the buffer to a single slot holding '_', '.' or ',' and
 * record a PlayerSlot. BlinkCaret swaps the slot between the picked character and '_', skipping
 * one tick after any edit.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using UnityEngine.UI;

public class TextBox : MonoBehaviour
{

    UnityEngine.UI.Text label;
    /// <summary>
    /// The character shown in the caret slot, kept as an int so it can be stepped and wrapped.
    /// </summary>
    private int characterCode;
    [SerializeField] string defaultString;
    // The longest name, caret slot included (the scene's value).
    [SerializeField] int maxCharacterCount = 16;
    [HideInInspector] public PlayerSlot source;
    Coroutine caretAnimation;
    /// <summary>
    /// Typed text followed by one caret slot; every edit assumes it already holds at least that
    /// slot.
    /// </summary>
    StringBuilder buffer;
    /// <summary>
    /// Set by each edit so BlinkCaret leaves the slot alone for one tick.
    /// </summary>
    bool holdCaret;
    /// <summary>
    /// Steps forward through A-Z, a-z and 0-9, then wraps: from 'Z' the step lands on '[' and
    /// becomes 'a', from '9' ':' becomes 'A', and from '_' '`' becomes 'A'.
    /// </summary>
    void NextCharacter()
    {
        characterCode++;
        switch (characterCode)
        {
            case '`':
                characterCode = 65;
                break;
            case '[':
                characterCode = 'a';
                break;
            case '{':
                characterCode = '0';
                break;
            case ':':
                characterCode = 65;
                break;
        }
        buffer.Remove(buffer.Length - 1, 1);
        buffer.Append((char)characterCode);
        label.text = buffer.ToString();
        holdCaret = true;
    }
    /// <summary>
    /// Only fills the slot when it holds '_', then adds a new '_' slot if there is room; with max
    /// 16, "AB_" and 'C' become "ABC_".
    /// </summary>
    void TypeCharacter(char c)
    {
        if (buffer.Length >= maxCharacterCount) return;
        ResetCharacter();
        holdCaret = true;
        if (buffer[buffer.Length - 1] == '_')
        {
            buffer.Remove(buffer.Length - 1, 1);
            buffer.Append(c);
        }
        if (buffer.Length < maxCharacterCount)
            buffer.Append((char)characterCode);
        label.text = buffer.ToString();
    }
    /// <summary>
    /// Steps backward through the same cycle: '0' becomes 'z', 'a' becomes 'Z', 'A' becomes '9',
    /// and from '_' the step gives '9'.
    /// </summary>
    void PreviousCharacter()
    {
        characterCode--;
        switch (characterCode)
        {
            case 94:
                characterCode = 57;
                break;
            case 96:
                characterCode = 90;
                break;
            case 64:
                characterCode = 57;
                break;
            case 47:
                characterCode = 122;
                break;
        }
        buffer.Remove(buffer.Length - 1, 1);
        buffer.Append((char)characterCode);
        label.text = buffer.ToString();
        holdCaret = true;
    }
    /// <summary>
    /// Creates the buffer and finds the Text on first use, so the key handlers have one slot to
    /// edit from the start.
    /// </summary>
    public void ShowSource(PlayerSlot slot)
    {
        ResetCharacter();
        if (buffer == null)
        {
            buffer = new StringBuilder(maxCharacterCount);
        }
        else
        {
            buffer.Remove(0, buffer.Length);
        }
        if (label == null)
        {
            label = GetComponent<Text>();
        }
        buffer.Remove(0, buffer.Length);
        buffer.Append((char)characterCode);
        label.text = buffer.ToString();
        source = slot;
    }
    public void ResetDisplay(PlayerSlot slot)
    {
        ResetCharacter();
        if (buffer == null)
        {
            buffer = new StringBuilder(maxCharacterCount);
        }
        else
        {
            buffer.Remove(0, buffer.Length);
        }
        if (label == null)
        {
            label = GetComponent<Text>();
        }
        buffer.Remove(0, buffer.Length);
        buffer.Append((char)characterCode);
        label.text = buffer.ToString();
        source = slot;
    }
    /// <summary>
    /// Resets on each enable, so the buffer and label exist before Update runs.
    /// </summary>
    void OnEnable()
    {
        ResetDisplay(null);
    }

    /// <summary>
    /// Begins the slot at '.', as used by LoadSource.
    /// </summary>
    void ResetCharacterToPeriod()
    {
        characterCode = 46;
    }
    void ResetCharacter()
    {
        characterCode = 95;
    }
    void DeleteCharacter()
    {
        ResetCharacter();
        // A single slot is only reset; otherwise the last typed character and the caret slot go,
        // and a fresh caret slot takes their place.
        if (buffer.Length == 1)
        {
            buffer[0] = (char)characterCode;
        }
        else
        {
            // "AB_" becomes "A" and then "A_".
            buffer.Remove(buffer.Length - 2, 2);
            buffer.Append((char)characterCode);
        }
        label.text = buffer.ToString();
    }
    public void LoadSource(PlayerSlot slot)
    {
        ResetCharacterToPeriod();
        if (buffer == null)
        {
            buffer = new StringBuilder(maxCharacterCount);
        }
        else
        {
            buffer.Remove(0, buffer.Length);
        }
        if (label == null)
        {
            label = GetComponent<Text>();
        }
        buffer.Remove(0, buffer.Length);
        buffer.Append((char)characterCode);
        label.text = buffer.ToString();
        source = slot;
    }
    /// <summary>
    /// Same shape as LoadSource, but begins the slot at ','.
    /// </summary>
    public void ApplySource(PlayerSlot slot)
    {
        ResetCharacterToComma();
        if (buffer == null)
        {
            buffer = new StringBuilder(maxCharacterCount);
        }
        else
        {
            buffer.Remove(0, buffer.Length);
        }
        if (label == null)
        {
            label = GetComponent<Text>();
        }
        buffer.Remove(0, buffer.Length);
        buffer.Append((char)characterCode);
        label.text = buffer.ToString();
        source = slot;
    }
    void ResetCharacterToComma()
    {
        characterCode = 44;
    }
    /// <summary>
    /// Arrow keys and F1 are handled before the typed characters of this frame. F1 passes the
    /// current pick, read before TypeCharacter resets it.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            PreviousCharacter();
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            NextCharacter();
        }
        if (Input.GetKeyDown(KeyCode.F1))
        {
            TypeCharacter((char)characterCode);
        }
        foreach (char c in Input.inputString)
        {
            // Backspace arrives in inputString as '\b'; any other character, return included, is
            // typed.
            if (c == '\b')
            {
                DeleteCharacter();
            }
            else
            {
                TypeCharacter(c);
            }
        }
    }
    /// <summary>
    /// Every 0.4 s the slot alternates between characterCode and '_'. After an edit, toggle is set
    /// true, so the next tick draws '_'.
    /// </summary>
    IEnumerator BlinkCaret()
    {
        WaitForSeconds blinkDelay = new WaitForSeconds(0.4f);
        bool toggle = false;
        while (true)
        {
            // A buffer longer than the maximum is only held, never toggled.
            if (holdCaret || buffer.Length > maxCharacterCount)
            {
                holdCaret = false;
                toggle = true;
            }
            else
            {
                toggle = !toggle;

                if (toggle == true)
                {
                    buffer.Remove(buffer.Length - 1, 1);
                    buffer.Append((char)characterCode);
                }
                else
                {
                    buffer.Remove(buffer.Length - 1, 1);
                    buffer.Append('_');
                }
                label.text = buffer.ToString();
            }
            yield return blinkDelay;
        }
    }
}
