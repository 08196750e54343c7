/*
 * Loads a key/value translation file in Awake and chooses a language in Start. The language comes
 * from the device language when it is in the recognized list, and English otherwise. GetTraduction
 * looks up key plus "." plus language name, and LoadLanguage retranslates the registered Text
 * fields. The instance getter creates the component on demand.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;
using System;

// A n'instancier qu'une seule fois sur la première scene .....
public class LanguageManager : MonoBehaviour
{
    public enum ZenmevexLanguages
    {
        French,
        English,
        Spanish,
        Greek,
        Italian,
        Polish,
        Portuguese,
        Brasil,
        Romanian,
        Russian,
        Ukrainian,
        Chinese,
    }

    /// <summary>
    /// English is used until Start or an explicit LoadLanguage picks another language.
    /// </summary>
    private string _currentLanguage = ZenmevexLanguages.English.ToString();

    /// <summary>
    /// Device languages that are not in this list fall back to English.
    /// </summary>
    public SystemLanguage[] arrayOfRecognizedLanguages;

    /// <summary>
    /// Each Text's GameObject name serves as its translation key.
    /// </summary>
    public Text[] textToTranslate;

    private AssistantProperties _properties;

    private static LanguageManager _instance;

    /// <summary>
    /// If no instance exists yet, the getter creates a GameObject with this component. Its Awake
    /// runs during AddComponent, so it registers itself and loads the file before the getter
    /// returns.
    /// </summary>
    public static LanguageManager instance
    {
        get
        {
            if (_instance == null)
            { 
                GameObject lginstanciation = new GameObject("LanguageManager");
                _instance = lginstanciation.AddComponent<LanguageManager>();
            }
            return _instance;
        }
    }

    public string currentLanguage
    {
        get
        {
            return _currentLanguage;
        }
    }


    /// <summary>
    /// The key is normalized before lookup: "Hello\nworld " becomes "Hello world" and is looked up
    /// as "Hello world.French". Before the file is loaded, the key is returned unchanged.
    /// </summary>
    public string GetTraduction(string key)
    {
        if (_properties != null)
        {
            string keyUpdate = key.Replace('\n', ' ').Trim();
            return _properties.GetPropertie(keyUpdate + "." + _currentLanguage);
        }
        else
        {
            Debug.LogWarning("LanguageManager - properties not initialized !");
            return key;
        }
    }

    /// <summary>
    /// Stores the language's enum name as the suffix for later lookups and retranslates every
    /// listed Text at once. The trackable handler calls this on detection, which overrides the
    /// device-based choice.
    /// </summary>
    public void LoadLanguage(ZenmevexLanguages language)
    {
        _currentLanguage = language.ToString();

        foreach (Text text in textToTranslate)
        {
            text.text = GetTraduction(text.name);
        }
    }


    /// <summary>
    /// The first instance registers itself. A later one removes only this component, not its
    /// GameObject.
    /// </summary>
    void Awake()
    {
        //Check if instance already exists
        if (_instance == null)
        {
            //if not, set instance to this
            _instance = this;
        }
        //If instance already exists and it's not this:
        else if (_instance != this)
        {
            //Then destroy this. This enforces our singleton pattern.
            Destroy(this);
        }

        // Loading happens in Awake so lookups work before Start chooses a language.
        LoadLanguageFile();
    }



    void Start()
    {
        SystemLanguage phoneLanguage = Application.systemLanguage;

        Debug.Log("System language = " + Application.systemLanguage);

        bool recognizedLanguage = false;

        foreach (SystemLanguage recognizedLanguageItem in arrayOfRecognizedLanguages)
        {
            if (phoneLanguage == recognizedLanguageItem)
            {
                LoadLanguageFromSystem(phoneLanguage);

                recognizedLanguage = true;
                break;
            }
        }

        if (!recognizedLanguage)
        {
            LoadLanguageFromSystem(SystemLanguage.English);
        }



        // TEST POUR DEBUG DES BUG SUR ANDROID (certains caractères ne s'affiche pas !)
        string temp = GetTraduction("text1");

        // Logs the UTF-8 bytes as decimal numbers joined with no separator: the bytes 116 101 120
        // 116 49 print as "11610112011649".
        byte[] bytesTemp = Encoding.UTF8.GetBytes("text1");

        string strTemp = string.Empty;
        foreach (var item in bytesTemp)
        {
            strTemp += item;
        }

        Debug.Log("temp = " + temp);
        Debug.Log("bytes utf8 of \"text1\" = " + strTemp);
    }


    private void LoadLanguageFile()
    {
        _properties = new AssistantProperties();
        
        // If the resource is missing, the cast gives null and reading ta.text below throws.
        TextAsset ta = Resources.Load("Languages") as TextAsset;

        _properties.NetLoad(ta.text);

        Debug.Log("ta = " + ta.text);
    }


    /// <summary>
    /// Maps a device language to a translation suffix. A language with no case here, even one
    /// listed as recognized, leaves the current language unchanged.
    /// </summary>
    private void LoadLanguageFromSystem(SystemLanguage phoneLanguage)
    {
        switch (phoneLanguage)
        {
            case SystemLanguage.French:
                LoadLanguage(ZenmevexLanguages.French); 
                break;

            case SystemLanguage.English:
                LoadLanguage(ZenmevexLanguages.English);
                break;
            
            case SystemLanguage.Spanish:
                LoadLanguage(ZenmevexLanguages.Spanish);
                break;

            case SystemLanguage.Greek:
                LoadLanguage(ZenmevexLanguages.Greek);
                break;

            case SystemLanguage.Italian:
                LoadLanguage(ZenmevexLanguages.Italian);
                break;

            case SystemLanguage.Polish:
                LoadLanguage(ZenmevexLanguages.Polish);
                break;

            case SystemLanguage.Portuguese:
                // Portuguese is split by region: the region code "BR" selects Brasil, and any
                // other region selects standard Portuguese.
                if (PreciseLocale.GetRegion() == "BR")
                {
                    LoadLanguage(ZenmevexLanguages.Brasil);
                }
                else
                {
                    LoadLanguage(ZenmevexLanguages.Portuguese);
                }
                break;

            case SystemLanguage.Romanian:
                LoadLanguage(ZenmevexLanguages.Romanian);
                break;

            case SystemLanguage.Russian:
                LoadLanguage(ZenmevexLanguages.Russian);
                break;

            case SystemLanguage.Ukrainian:
                LoadLanguage(ZenmevexLanguages.Ukrainian);
                break;

            case SystemLanguage.Chinese:
                LoadLanguage(ZenmevexLanguages.Chinese);
                break;
        }
    }
}
