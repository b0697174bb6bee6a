/*
 * Loads the "credits" text resource into the label, swaps each line starting with '%' for its
 * translation in the current language, then removes this component. Translations come from a YAML
 * file under persistentDataPath/languages.
 */
using System.IO;
using System.Text;
using TMPro;
using UnityEngine;

public class LocalizeCredits : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI creditsText;

    private void Awake()
    {
        creditsText.text = Resources.Load<TextAsset>("credits").text;
        LocalizeText();
        // Destroys only this component, not the GameObject, so the text stays and this runs once.
        Destroy(this);
    }

    private void LocalizeText()
    {
        LocalizationService localization = LocalizationFactory.Create();
        // Falls back to "en" when the current language has no code.
        if (!localization.LanguageCodes.TryGetValue(LanguageManager.Instance.CurrentLanguage, out string languageCode))
        {
            languageCode = "en";
        }
        string path = Path.Combine(Application.persistentDataPath, "languages", languageCode + ".yaml");
        localization.LoadFile<TranslationRecord>(path, languageCode, languageCode, NodePath.FromNodes(new PathNode[] { PathNode.Create("CREDITS") }), false);
        StringBuilder stringBuilder = new StringBuilder();
        using (StringReader stringReader = new StringReader(creditsText.text))
        {
            string text;
            do
            {
                text = stringReader.ReadLine();
                // A line such as "%KEY" is looked up as "KEY"; other lines are copied unchanged.
                if (!string.IsNullOrEmpty(text) && text[0] == '%')
                {
                    text = localization.Translate(text.Substring(1), null);
                }
                stringBuilder.AppendLine(text);
            }
            while (text != null);
        }
        creditsText.text = stringBuilder.ToString();
    }
}
