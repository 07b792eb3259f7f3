/*
 * Builds the language picker and holds the static language table that other screens query. Start
 * creates one button per available entry under the grid, checks the one matching
 * Localization.language and wires controller navigation as a two-column layout. Picking a button
 * unchecks all others, sets Localization.language from the matching entry and sends a SetLanguage
 * analytics event. ValidateLanguage and LanguageFontStyle read the same table without an instance,
 * so they work before this screen exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using Object = UnityEngine.Object;

public class ScreenLanguage : ScreenBase
{
    private class LanguageDefinition
    {
        public string key;
        public string id;
        public bool bold;
        public bool availability;

        public LanguageDefinition(string myKey, string myId, bool myBold = false, bool myAvailability = true)
        {
            key = myKey;
            id = myId;
            bold = myBold;
            availability = myAvailability;
        }
    }

    /// <summary>
    /// Order matters: entry 0 is the fallback in ValidateLanguage, and buttons are added to the
    /// grid in this order. The bold flag drives LanguageFontStyle, and availability hides a
    /// language from both the picker and ValidateLanguage.
    /// </summary>
    private static LanguageDefinition[] _languages = new LanguageDefinition[]
    {
        new LanguageDefinition("STR_LANGUAGE_ENGLISH", "English"),
        new LanguageDefinition("STR_LANGUAGE_SPANISH", "Spanish"),
        new LanguageDefinition("STR_LANGUAGE_FRENCH", "French"),
        new LanguageDefinition("STR_LANGUAGE_CHINESE", "Chinese", true),
        new LanguageDefinition("STR_LANGUAGE_ITALIAN", "Italian"),
        new LanguageDefinition("STR_LANGUAGE_JAPANESE", "Japanese", true),
        new LanguageDefinition("STR_LANGUAGE_GERMAN", "German"),
        new LanguageDefinition("STR_LANGUAGE_KOREAN", "Korean", true),
        new LanguageDefinition("STR_LANGUAGE_RUSSIAN", "Russian", true)
    };

    public UIGrid Grid;
    public UISprite Scrim;

    private GameObject _prefab;
    private GameObject[] _children;

    protected override void Start()
    {
        GameObject lastSelected = null;
        _prefab = Resources.Load("UI/Prefabs/LanguageButton", typeof(GameObject)) as GameObject;
        int nlanguages = 0;
        // The first pass counts available entries to size _children; the second pass fills it.
        for (int i = 0; i < _languages.Length; ++i)
        {
            if (_languages[i].availability)
            {
                ++nlanguages;
            }
        }
        _children = new GameObject[nlanguages];
        int counter = 0;
        int checkmarktarget = 0;
        for (int i = 0; i < _languages.Length; ++i)
        {
            bool available = _languages[i].availability;
            if (available)
            {
                _children[counter] = NGUITools.AddChild(Grid.gameObject, _prefab);
                ButtonPopup button = _children[counter].GetComponent<ButtonPopup>();
                button.LocalizationKey = _languages[i].key;
                FontStyle style = LanguageFontStyle(_languages[i].id);
                button.SetType(ButtonPopup.ButtonType.FIXED_STYLE);
                button.SetLabelFontStyle(style);
                // Matched by id, so the current language must equal an entry's id to be shown as
                // checked.
                if (_languages[i].id == Localization.language)
                {
                    checkmarktarget = i;
                    lastSelected = button.gameObject;
                    button.Check();
                }
                else
                {
                    button.Uncheck();
                }
                ++counter;
            }
        }

        // Navigation treats the buttons as two columns. Even indexes are left (odd is true on
        // them, since it starts true at 0) and odd indexes are right. Up goes two back and down
        // two ahead, wrapping within the column.
        bool odd = true;
        bool twocolumns = (counter % 2 == 0);
        for (int i = 0; i < counter; ++i)
        {
            UIKeyNavigation navigation = _children[i].GetComponent<UIKeyNavigation>();
            int target = i - 2;
            // Top-row wrap: with 9 buttons, index 0 goes up to 8 and index 1 to 7; with 8 buttons,
            // 0 goes to 6 and 1 to 7.
            if (i < 2)
            {
                if (odd && twocolumns)
                {
                    target = counter - 2;
                }
                else if (odd && !twocolumns)
                {
                    target = counter - 1;
                }
                else if (!odd && twocolumns)
                {
                    target = counter - 1;
                }
                else if (!odd && !twocolumns)
                {
                    target = counter - 2;
                }
            }
            navigation.onUp = _children[target].gameObject;
            target = i + 2;
            // Bottom-row wrap returns to the top of the same column: with 9 buttons, 7 goes down
            // to 1 and 8 to 0.
            if (i >= (counter - 2))
            {
                if (odd)
                {
                    target = 0;
                }
                else
                {
                    target = 1;
                }
            }
            navigation.onDown = _children[target].gameObject;
            // Left and right both lead to the row partner. A lone last button in the left column,
            // such as index 8 of 9, points to itself.
            if (odd)
            {
                target = i + 1;
                if (target == counter)
                {
                    target = i;
                }
            }
            else
            {
                target = i - 1;
                if (target == -1)
                {
                    target = 0;
                }
            }
            navigation.onLeft = _children[target].gameObject;
            navigation.onRight = _children[target].gameObject;
            if (i == checkmarktarget)
            {
                UICamera.selectedObject = navigation.gameObject;
            }
            odd = !odd;
        }

        switch (UICamera.currentScheme)
        {
            case UICamera.ControlScheme.Controller:
                {
                    UICamera.hoveredObject = lastSelected;
                }
                break;
        }

        // base.Start runs only after the buttons and their navigation exist.
        base.Start();
    }

    public void ActionLanguage(GameObject source)
    {
        ButtonPopup popup;
        foreach (GameObject child in _children)
        {
            // Every button is unchecked before the source is checked, so only one stays checked.
            if (child != null)
            {
                popup = child.GetComponent<ButtonPopup>();
                if (popup == null)
                {
                    Debug.LogError("Unable to find the ButtonPopup script!");
                }
                popup.Uncheck();
            }
        }
        popup = source.GetComponent<ButtonPopup>();
        popup.Check();
        for (int i = 0; i < _languages.Length; ++i)
        {
            // Matched by localization key; the analytics event carries the new language id.
            if (_languages[i].key == popup.LocalizationKey)
            {
                Localization.language = _languages[i].id;
                string eventName = "SetLanguage";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("language", Localization.language);
                Analytics.CustomEvent(eventName, parameters);
            }
        }

    }

    /// <summary>
    /// Returns the id unchanged only if it is listed and available. Anything else, null included,
    /// falls back to the first entry's id.
    /// </summary>
    public static string ValidateLanguage(string language)
    {
        for (int i = 0; i < _languages.Length; ++i)
        {
            if (language == _languages[i].id && _languages[i].availability)
            {
                return language;
            }
        }
        return _languages[0].id;
    }

    /// <summary>
    /// Bold for entries flagged bold; Normal for the rest and for unknown ids.
    /// </summary>
    public static FontStyle LanguageFontStyle(string language)
    {
        for (int i = 0; i < _languages.Length; ++i)
        {
            if (language == _languages[i].id && _languages[i].bold)
            {
                return FontStyle.Bold;
            }
        }
        return FontStyle.Normal;
    }

}
