/*
 * Holds the application-wide instance and its culture objects, and swaps XAML resource
 * dictionaries at run time: one for colors and one per language. ChangeLanguage maps the enum to a
 * dictionary path and a marker string. It then removes the first merged dictionary whose
 * "Language" entry equals the marker of the requested language, and merges the new dictionary.
 * Instance is only assigned in the constructor, so callers such as MainWindow must run after the
 * App object exists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;

namespace ValdeMex
{
    public partial class App : Application
    {
        public static App Instance;
        public CultureInfo Deutsch = new CultureInfo("de-DE");
        public CultureInfo Englisch = new CultureInfo("en-US");
        public CultureInfo Tschechisch = new CultureInfo("cs-CZ");

        /// <summary>
        /// The numeric values matter because MainWindow casts a selection index straight to this
        /// enum.
        /// </summary>
        public enum AppLanguages { DEUTSCH = 0, ENGLISCH = 1, TSCHECHISCH = 2 }
        /// <summary>
        /// ChangeLanguage does not set this; MainWindow assigns it before each call.
        /// </summary>
        public static AppLanguages Language;


        public App() : base()
        {
            Instance = this;
        }


        public void SetCustomColors()
        {
            var CustomDictionary = new ResourceDictionary();
            CustomDictionary.Source = new Uri(@"..\Resources\ColorsDefault.xaml", UriKind.Relative);
            this.Resources.MergedDictionaries.Add(CustomDictionary);
        }



        public void ChangeLanguage(AppLanguages LanguageIndex) 
        {
            var CustomDictionary = new ResourceDictionary();
            string Sprache = string.Empty;
            string URI = string.Empty;

            switch (LanguageIndex)
            {
                case AppLanguages.DEUTSCH:
                    Sprache = "deutsch";
                    URI = @"..\Resources\Dictionary.de.xaml";
                    break;
                case AppLanguages.ENGLISCH:
                    Sprache = "englisch";
                    URI = @"..\Resources\Dictionary.en.xaml";
                    break;
                case AppLanguages.TSCHECHISCH:
                    Sprache = "tschechisch";
                    URI = @"..\Resources\Dictionary.cz.xaml";
                    break;
                // Reached only for values outside 0..2, for example a cast from index -1 or 3; the
                // method then returns and no dictionary changes.
                default:
                    // kann nicht passieren
                    return;
            }

            // if existiert bereits eine Sprache, dann vorher entfernen:
            foreach (var item in this.Resources.MergedDictionaries) // nach der aktuellen Sprache suchen
            {
                bool gefunden = false;
                foreach (var key in item.Keys)
                {
                    if (key.ToString() == "Language")
                    {
                        if (item[key].ToString() == Sprache)
                        {
                            gefunden = true;
                            System.Console.WriteLine("ChangeLanguageX: Removing " + key.ToString());
                        }
                    }
                }
                if (gefunden == true)
                {
                    this.Resources.MergedDictionaries.Remove(item);
                    // Leaving the loop right after Remove is required, because continuing to
                    // enumerate a collection that was just modified would throw.
                    break;
                }
            }

            // The new dictionary is appended last, so its keys take precedence over same-named
            // keys in earlier merged dictionaries.
            CustomDictionary.Source = new Uri(URI, UriKind.Relative);
            this.Resources.MergedDictionaries.Add(CustomDictionary);
        }
    }
}
