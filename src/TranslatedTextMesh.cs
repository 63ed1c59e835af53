/*
 * Localizes a TextMesh. On enable it writes the translated labelID text, and with autoUpdate it
 * refreshes again on each language change while enabled. Font, size and <br> markers are left
 * untouched.
 */
using UnityEngine;

public class TranslatedTextMesh : MonoBehaviour
{
    public bool autoUpdate;

    private TextMesh _textLabel;
    public string labelID;

    void Awake()
    {
        _textLabel = GetComponent<TextMesh>();
    }

    void OnEnable()
    {
        if (autoUpdate)
            QuickCall<OnLanguageChanged>.RegisterListener(OnLanguageChanged);

        RefreshTranslation();
    }

    void RefreshTranslation()
    {
        // An empty labelID leaves whatever text the mesh already has.
        if (!string.IsNullOrEmpty(labelID))
            _textLabel.text = Language.Get(labelID);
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
