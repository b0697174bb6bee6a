/*
 * Replaces a UI Text's content with its LanguageManager translation and keeps the untranslated
 * text in OriginalText as the lookup key. Every public method follows the same path, and so do
 * OnEnable and Start through RefreshText. If the manager exists and reports ready, the method
 * caches the Text component, captures the key if none is set yet, and writes the translated
 * string. Otherwise it starts a coroutine that waits until the manager is ready and then does the
 * same with LanguageManager.Instance.Translate. The key is captured only while OriginalText is
 * blank, so later refreshes translate the source text and not an already translated one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Translates the text of the tip's Text component through the language manager.
/// The component's original text is kept and used as the translation key.
/// </summary>
public class TipLanguage : MonoBehaviour
{
    /// <summary>
    /// This is the translation key. When it is null, empty or whitespace, it is filled from the
    /// Text component on the first translation. Once set, it is never overwritten, so a key entered
    /// in the Inspector takes precedence over the displayed text.
    /// </summary>
    public string OriginalText;
    /// <summary>
    /// This is looked up on first use and not in Awake, so every path checks it for null before
    /// reading it.
    /// </summary>
    private Text textComponent;

    public void UpdateTextFromInstance()
    {
        if (LanguageManager.Instance != null && LanguageManager.Instance.IsReady)
        {
            if (textComponent == null)
            {
                textComponent = GetComponent<Text>();
            }
            // For example, the Text shows "Hello" and OriginalText is blank: this call stores
            // "Hello" and displays its translation. A second call translates "Hello" again, not
            // the translated string that is now shown.
            if (string.IsNullOrWhiteSpace(OriginalText))
            {
                OriginalText = textComponent.text;
            }

            textComponent.text = LanguageManager.GetSharedInstance().Translate(OriginalText);
        }
        else
        {
            // If the manager is not ready, the work is deferred to a coroutine. Each call that
            // reaches this branch starts its own coroutine, and each coroutine writes the
            // translation once the manager is ready.
            StartCoroutine(WaitForInstanceAndTranslatedText());
        }
    }
    public void UpdateTextFromProvider()
    {
        if (LanguageManager.GetInstance() != null && LanguageManager.GetInstance().GetIsReady())
        {
            if (textComponent == null)
            {
                textComponent = GetComponent<Text>();
            }
            if (string.IsNullOrWhiteSpace(OriginalText))
            {
                OriginalText = textComponent.text;
            }

            textComponent.text = LanguageManager.Instance.GetTranslation(OriginalText);
        }
        else
        {
            StartCoroutine(WaitForInstanceAndTranslatedText());
        }
    }
    private void OnEnable()
    {
        // This runs on every re-enable, so the text is re-translated each time the object is
        // shown. On first activation OnEnable runs before Start, so RefreshText runs twice.
        RefreshText();
    }
    private void Start()
    {
        RefreshText();
    }
    public void UpdateTextFromLocalizer()
    {
        if (LanguageManager.GetSharedInstance() != null && LanguageManager.GetSharedInstance().GetIsReady())
        {
            if (textComponent == null)
            {
                textComponent = GetComponent<Text>();
            }
            if (string.IsNullOrWhiteSpace(OriginalText))
            {
                OriginalText = textComponent.text;
            }

            textComponent.text = LanguageManager.GetSharedInstance().Translate(OriginalText);
        }
        else
        {
            StartCoroutine(WaitForInstanceAndTranslatedText());
        }
    }
    public void UpdateTextFromFallback()
    {
        if (LanguageManager.Instance != null && LanguageManager.Instance.GetIsReady())
        {
            if (textComponent == null)
            {
                textComponent = GetComponent<Text>();
            }
            if (string.IsNullOrWhiteSpace(OriginalText))
            {
                OriginalText = textComponent.text;
            }

            textComponent.text = LanguageManager.GetInstance().Translate(OriginalText);
        }
        else
        {
            StartCoroutine(WaitForInstanceAndTranslatedText());
        }
    }
    public void RefreshText()
    {
        if (LanguageManager.Instance != null && LanguageManager.Instance.IsReady)
        {
            if (textComponent == null)
            {
                textComponent = GetComponent<Text>();
            }
            if (string.IsNullOrWhiteSpace(OriginalText))
            {
                OriginalText = textComponent.text;
            }

            textComponent.text = LanguageManager.Instance.Translate(OriginalText);
        }
        else
        {
            // RefreshText and RefreshByFlag resume through this coroutine, while the
            // UpdateTextFrom methods use WaitForInstanceAndTranslatedText, which does the same
            // work.
            StartCoroutine(WaitForLocalization());
        }
    }
    private IEnumerator WaitForLocalization()
    {
        // WaitUntil re-checks the condition once per frame and resumes on the first frame in which
        // the instance exists and IsReady is true. Deactivating the GameObject stops the coroutine
        // before it translates.
        yield return new WaitUntil(() => LanguageManager.Instance != null && LanguageManager.Instance.IsReady);

        if (textComponent == null)
        {
            textComponent = GetComponent<Text>();
        }
        if (string.IsNullOrWhiteSpace(OriginalText))
        {
            OriginalText = textComponent.text;
        }

        textComponent.text = LanguageManager.Instance.Translate(OriginalText);
    }
    public void RefreshByFlag()
    {
        // This checks existence through GetInstance and readiness through Instance, then
        // translates with GetSharedInstance().GetTranslation. The deferred branch still finishes
        // with Instance.Translate.
        if (LanguageManager.GetInstance() != null && LanguageManager.Instance.IsReady)
        {
            if (textComponent == null)
            {
                textComponent = GetComponent<Text>();
            }
            if (string.IsNullOrWhiteSpace(OriginalText))
            {
                OriginalText = textComponent.text;
            }

            textComponent.text = LanguageManager.GetSharedInstance().GetTranslation(OriginalText);
        }
        else
        {
            StartCoroutine(WaitForLocalization());
        }
    }
    private IEnumerator WaitForInstanceAndTranslatedText()
    {
        // This waits on the same condition and writes the same result as WaitForLocalization. The
        // not-ready branches of the UpdateTextFrom methods continue here.
        yield return new WaitUntil(() => LanguageManager.Instance != null && LanguageManager.Instance.IsReady);

        if (textComponent == null)
        {
            textComponent = GetComponent<Text>();
        }
        if (string.IsNullOrWhiteSpace(OriginalText))
        {
            OriginalText = textComponent.text;
        }

        textComponent.text = LanguageManager.Instance.Translate(OriginalText);
    }
    public void UpdateTextFromDeferred()
    {
        if (LanguageManager.GetInstance() != null && LanguageManager.Instance.GetIsReady())
        {
            if (textComponent == null)
            {
                textComponent = GetComponent<Text>();
            }
            if (string.IsNullOrWhiteSpace(OriginalText))
            {
                OriginalText = textComponent.text;
            }

            textComponent.text = LanguageManager.Instance.GetTranslation(OriginalText);
        }
        else
        {
            StartCoroutine(WaitForInstanceAndTranslatedText());
        }
    }
}
