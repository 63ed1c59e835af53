/*
 * Localizes a UI Text. On each enable it picks a font and size by language and, when labelID is
 * set, fills in the translated string with <br> turned into line breaks. With autoUpdate it also
 * listens for language changes while enabled. Both fonts are loaded once from Resources and shared
 * by every instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TranslatedText : MonoBehaviour
{
    public bool autoUpdate;

    private Text _textLabel;
    public string labelID;

    private static Font DEFAULT_FONT;
    private static Font REX_FONT;

    public int maxRexFontSize = 10;
    public int maxDefaultFontSize = 8;

    void Awake()
    {
        if (DEFAULT_FONT == null)
        {
            DEFAULT_FONT = Resources.Load("Default") as Font;
        }

        if (REX_FONT == null)
        {
            REX_FONT = Resources.Load("RexFont") as Font;
        }

        _textLabel = GetComponent<Text>();
        if (_textLabel == null)
        {
            Debug.LogError("Can't find text component in " + gameObject.name);
        }
    }

    void OnEnable()
    {
        if (autoUpdate)
            QuickCall<OnLanguageChanged>.RegisterListener(OnLanguageChanged);

        RefreshTranslation();
    }

    void RefreshTranslation()
    {
        // EN, PH and CA use the RexFont font and maxRexFontSize; every other language uses the
        // Default font and maxDefaultFontSize.
        if (Language.CurrentLanguage() == LanguageCode.EN || Language.CurrentLanguage() == LanguageCode.PH || Language.CurrentLanguage() == LanguageCode.CA)
        {
            _textLabel.font = REX_FONT;
            _textLabel.fontSize = maxRexFontSize;
            // resizeTextMaxSize is set too, so Best Fit cannot grow the text past the chosen size.
            _textLabel.resizeTextMaxSize = maxRexFontSize;
        }
        else
        {
            _textLabel.font = DEFAULT_FONT;
            _textLabel.fontSize = maxDefaultFontSize;
            _textLabel.resizeTextMaxSize = maxDefaultFontSize;
        }

        // An empty labelID changes only the font and size, leaving the text as it is.
        if (!string.IsNullOrEmpty(labelID))
        {
            _textLabel.text = Language.Get(labelID).Replace("<br>", "\n");
        }
    }

    private void OnLanguageChanged(OnLanguageChanged o)
    {
        RefreshTranslation();
    }

    void OnDisable()
    {
        if (autoUpdate)
            QuickCall<OnLanguageChanged>.RemoveListner(OnLanguageChanged);
    }

    void OnDestroy()
    {
        if (autoUpdate)
            QuickCall<OnLanguageChanged>.RemoveListner(OnLanguageChanged);
    }
}
