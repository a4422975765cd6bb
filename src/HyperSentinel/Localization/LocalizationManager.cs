/*
 * Loads per-locale text tables from Resources into one shared LocalizationData and answers key
 * lookups against the current locale, through an instance created on first access.
 * LoadLocalizedText must run for a locale before CurrentLocale is set to it, because the setter
 * keeps the previous locale when that table is missing. Keys match regardless of case, since both
 * stored and requested keys are lowercased.
 */
using System.Collections.Generic;
using System.IO;
using GlobalExtensions;
using System;
using UnityEngine;

namespace HyperSentinel.Localization
{
    public class LocalizationManager
    {
        private static LocalizationManager m_instance = null;
        private string _CurrentLocale = "en-gb";

        private LocalizationData _LocaleData = new LocalizationData();

        public LocalizationManager() {}

        /// <summary>
        /// Maps two-letter language codes to a fixed locale, e.g. "fr" becomes "fr-fr". Empty or
        /// unknown codes give "en-gb", and any code longer than two characters, such as "en-us",
        /// passes through unchanged.
        /// </summary>
        public static string PrepareCountryCode(string code)
        {

            if (code.Length == 0)
                return "en-gb";
            if (code.Length > 2)
                return code;

            switch (code.Substring(0,2))
            {
                case "en":
                    return "en-gb";
                case "fr":
                    return "fr-fr";
                case "de":
                    return "de-de";
                case "es":
                    return "es-es";
                case "pt":
                    return "pt-pt";
                case "it":
                    return "it-it";

                default:
                    return "en-gb";   

            }
        }

        public static LocalizationManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    if (m_instance == null)
                    {
                        m_instance = new LocalizationManager();
                    }
                }

                return m_instance;
            }
        }

        public string CurrentLocale
        {
            get { return _CurrentLocale; }
            set
            {
                string locale = PrepareCountryCode(value);

                if (! IsLocaleLoaded(locale))
                {
                    Debug.Log(string.Format("Error: Could Not Load Locale:{0}",locale));
                    return;
                }
                _CurrentLocale = locale;
            }

        }

        public void LoadLocalizedText(string localeName)
        {
            if (IsLocaleLoaded(localeName))
                return;
            
            // The asset is looked up as LocalizationData/<localeName> under Resources; when none
            // exists nothing is stored, so the locale stays unloaded and cannot become current.
            TextAsset localizationData = Resources.Load<TextAsset>(Path.Combine("LocalizationData",localeName));

            if (localizationData != null )
            {
                Dictionary<string,string> texts = new Dictionary<string, string> ();
                string[] lines = localizationData.text.Split ("\n" [0]);

                foreach (string line in lines) {
					if(line.IsNullOrEmpty())
                        continue;

                    // Only lines with exactly one comma are kept, so text containing a comma is
                    // dropped. Surrounding quotes and spaces are trimmed and both key and value
                    // lowercased: "Start","Begin" stores start mapped to begin. A repeated key
                    // makes Add throw.
                    string[] entries = line.Trim ().Split ("," [0]);

                    if (entries.Length == 2) {
                        texts.Add (entries [0].Trim (new[]{ '"', ' ' }).ToLowerInvariant(), entries [1].Trim (new[]{ '"', ' ' }).ToLowerInvariant());
                    }
                }

                _LocaleData.Localizations.Add(localeName, texts);
            }
        }

        public string Value(string textKey)
        {
            var key = textKey.ToLowerInvariant();
            // A missing key or locale returns the requested key in its original case between
            // exclamation marks, e.g. "!Title!".
            string value = string.Format ("!{0}!",textKey);

            if (_LocaleData.Localizations.ContainsKey (CurrentLocale)) {
                var textLookup = _LocaleData.Localizations [CurrentLocale];
                if (textLookup.ContainsKey (key)) {
                    value = textLookup [key];           
                }	
            }

            return value;
        }

        private bool IsLocaleLoaded(string localeName)
        {
            return _LocaleData.Localizations.ContainsKey(localeName);
        }



    }


}
