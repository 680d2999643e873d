/*
 * Keeps the shared game state: crystals, a theme flag, the background Image, and the text lines of
 * Language/English or Language/Chinese, picked from the system language. Other code reaches it
 * through _instance, which each Awake overwrites. ChangeTheme puts Texture/Theme/theme_ plus the
 * given name on the background.
 */
using UnityEngine;
using UnityEngine.UI;

public class Controller : MonoBehaviour
{
    public enum Language { English, Chinese }

    public static Controller _instance;
    public Language language;
    public string[] languageList;
    public int crystal;
    public bool isChangeTheme;
    public Image background;

    private void Awake()
    {
        _instance = this;
        language = Application.systemLanguage == SystemLanguage.Chinese ? Language.Chinese : Language.English;
        languageList = (Resources.Load("Language/" + language, typeof(TextAsset)) as TextAsset).text.Split('\n');
    }

    public void ChangeTheme(string theme)
    {
        background.overrideSprite = Resources.Load("Texture/Theme/theme_" + theme, typeof(Sprite)) as Sprite;
    }
}
