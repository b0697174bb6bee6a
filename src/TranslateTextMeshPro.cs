/*
 * Writes the LanguageManager translation of SourceText into a TMP_Text on the same GameObject.
 * Awake caches the text component, plus the nearest VerticalLayoutGroup on this object or an
 * ancestor, before OnEnable and Start call RefreshText. The other public methods make the same
 * choice between translating now and waiting. When the manager is not ready, a coroutine waits on
 * a shared WaitUntil and then writes LanguageManager.Instance.Translate(SourceText).
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class that handles translation of TMP_Text (TextMeshPro) components.
/// </summary>
public class TranslateTextMeshPro : MonoBehaviour
{
    [SoftMask]
    public string SourceText;
    private TMP_Text textComponent;
    private VerticalLayoutGroup verticalLayoutGroup;

    public void RefreshText()
    {
        if (LanguageManager.Instance != null && LanguageManager.Instance.IsReady)
        {
            // This relies on Awake having cached textComponent. Unity calls Awake before OnEnable,
            // so the calls from OnEnable and Start can use it.
            textComponent.text = LanguageManager.Instance.Translate(SourceText);
        }
        else
        {
            StartCoroutine(WaitForLocalization());
        }
    }

    private void Awake()
    {
        textComponent = GetComponent<TMP_Text>();
        verticalLayoutGroup = GetComponentInParent<VerticalLayoutGroup>();
    }

    public void UpdateTextFromLocalizer()
    {
        if (LanguageManager.GetSharedInstance() != null && LanguageManager.GetInstance().GetIsReady())
        {
            textComponent.text = LanguageManager.GetSharedInstance().GetTranslation(SourceText);
        }
        else
        {
            StartCoroutine(WaitForLocalizationEarly());
        }
    }

    /// <summary>
    /// A single static instance is shared by all three coroutines of every component, so no
    /// WaitUntil is created per wait. It resumes on the first frame in which the manager exists and
    /// is ready.
    /// </summary>
    private static WaitUntil waitForLanguageManager = new WaitUntil(() => LanguageManager.Instance != null && LanguageManager.Instance.IsReady);
    private IEnumerator WaitForLocalizationEarly()
    {
        yield return waitForLanguageManager;
        textComponent.text = LanguageManager.Instance.Translate(SourceText);
    }

    public void UpdateTextWithInstanceCheck()
    {
        if (LanguageManager.GetSharedInstance() != null && LanguageManager.Instance.GetIsReady())
        {
            textComponent.text = LanguageManager.GetSharedInstance().Translate(SourceText);
        }
        else
        {
            StartCoroutine(WaitForLocalization());
        }
    }

    private void OnEnable()
    {
        // This re-translates on each re-enable, and on first activation Start repeats the call.
        RefreshText();
    }

    private IEnumerator WaitForLocalization()
    {
        yield return waitForLanguageManager;
        textComponent.text = LanguageManager.Instance.Translate(SourceText);
    }

    public void UpdateTextFromProvider()
    {
        if (LanguageManager.GetInstance() != null && LanguageManager.Instance.IsReady)
        {
            textComponent.text = LanguageManager.Instance.Translate(SourceText);
        }
        else
        {
            StartCoroutine(WaitForLocalizationEarly());
        }
    }

    private IEnumerator WaitForInstanceAndTranslatedText()
    {
        yield return waitForLanguageManager;
        textComponent.text = LanguageManager.Instance.Translate(SourceText);
    }

    private void Start()
    {
        RefreshText();
    }

    public void UpdateTextFromSecondary()
    {
        if (LanguageManager.GetSharedInstance() != null && LanguageManager.Instance.GetIsReady())
        {
            textComponent.text = LanguageManager.GetInstance().GetTranslation(SourceText);
        }
        else
        {
            StartCoroutine(WaitForInstanceAndTranslatedText());
        }
    }
}
