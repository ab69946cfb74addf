/*
 * Builds a catalog of available themes from a text list of names and switches the running
 * application to a chosen theme. LoadAllAvailableThemes fills the shared static Catalog, and both
 * SetApplicationTheme and GetApplicationTheme resolve names against it. Resolution tries
 * DisplayName, then ThemeName with ".xaml" appended, then the first catalog entry, so the catalog
 * should be loaded before a theme is set. Switching clears the application's merged dictionaries.
 * It then reloads a fixed list of XAML dictionaries, redirecting each one's nested theme
 * dictionary to the chosen theme's URI, and raises events before and after the change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Xml.Linq;
using System.Windows.Markup;

namespace SilverlightBI.Helpers
{
    public class ThemesHelper
    {
        #region fields

        /// <summary>
        /// Shared by all callers; the public setter can replace or null it, and
        /// LoadAllAvailableThemes recreates it when null.
        /// </summary>
        private static List<ThemeItem> _catalog = new List<ThemeItem>();

        #endregion

        #region properties

        public static List<ThemeItem> Catalog
        {
            get { return ThemesHelper._catalog; }
            set { ThemesHelper._catalog = value; }
        }

        /// <summary>
        /// Holds the DisplayName of the last resolved theme; GetApplicationTheme may append ".xaml"
        /// to it.
        /// </summary>
        public static string CurrentApplicationTheme { get; set; }

        #endregion

        #region context helper methods

        /// <summary>
        /// Rebuilds the catalog from scratch. An unreadable list or one with no available names
        /// still leaves exactly one default entry.
        /// </summary>
        public static void LoadAllAvailableThemes()
        {
            if (_catalog == null)
            {
                _catalog = new List<ThemeItem>();
            }

            _catalog.Clear();
            StreamResourceInfo srInfo = Application.GetResourceStream(new Uri("Themes/AvailableThemes.txt", UriKind.Relative));
            if (srInfo != null)
            {
                byte[] buffer = new byte[srInfo.Stream.Length];
                srInfo.Stream.Read(buffer, 0, buffer.Length);
                srInfo.Stream.Close();

                string s = Encoding.UTF8.GetString(buffer, 0, buffer.Length);

                var regexOptions = RegexOptions.Multiline;
                // Multiline match per line: only a single word, optionally wrapped in non-word
                // characters, is captured, e.g. "  Blue; " gives "Blue", while "Dark Blue" does
                // not match at all.
                MatchCollection matches = Regex.Matches(s, @"^\W*(?<themename>\w+)\W*$", regexOptions);

                foreach (Match match in matches)
                {
                    string themeName = match.Groups["themename"].Value;

                    if (!string.IsNullOrWhiteSpace(themeName))
                    {
                        ThemeItem item = new ThemeItem(themeName);
                        // Names whose XAML resource is absent are skipped silently.
                        if (item.IsAvailable)
                        {
                            _catalog.Add(item);
                        }
                    }
                }
            }

            if (_catalog.Count == 0)
            {
                _catalog.Add(new ThemeItem());
            }

            // Sorted by display name, so Catalog[0], the fallback used elsewhere, is the
            // alphabetically first theme.
            _catalog.Sort((x, y) => string.Compare(x.DisplayName, y.DisplayName));

        }
        public static event EventHandler ThemeChanging;
        public static event EventHandler ThemeChanged;
        /// <summary>
        /// Last requested name as passed in; its initial value "Blue" means a first call with
        /// "Blue" returns without loading anything.
        /// </summary>
        public static string Theme = "Blue";
        public static void SetApplicationTheme(string themeName)
        {
            // Exact, case-sensitive comparison with the stored name, so "Blue" and "Blue.xaml"
            // count as different.
            if (Theme == themeName)
            {
                return; //already set
            }

            if (ThemeChanging != null)
            {
                // The requested name is passed as the sender.
                ThemeChanging(themeName, EventArgs.Empty);
            }
            Theme = themeName;
            // Everything is removed before reloading, so each dictionary below must be added back
            // for its resources to exist.
            App.Current.Resources.MergedDictionaries.Clear();

            //generic.xaml must be re-loaded, otherwise it will not point to the correct theme.
            //So I must reload generic.xaml and other known dictionaries, one by one, 
            //alter the Source of ResourceDictionaries with specified html of themeName, and re-load them into App

            string[] resources = new string[]
                {  "/SilverlightBI;component/Themes/Generic.xaml",
                   "/SilverlightBI;component/Themes/Telerik.Windows.Controls.xaml",
                   "/SilverlightBI;component/Themes/Telerik.Windows.Controls.Data.xaml",
                   "/SilverlightBI;component/Themes/Telerik.Windows.Controls.Docking.xaml",
                   "/SilverlightBI;component/Themes/Telerik.Windows.Controls.Navigation.xaml"
                };

            foreach (string dictionaryName in resources)
            {
                // Each dictionary is read as raw XML so its Source attribute can be rewritten
                // before it is parsed as XAML.
                XDocument d = XDocument.Load(dictionaryName);
                XNamespace xaml = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

                // See if this document contains MergedDictionaries which
                // may contain a Theme.
                var mergedDictionaries = d
                    .Descendants(xaml + "ResourceDictionary.MergedDictionaries")
                    .Select(elem => elem)
                    .FirstOrDefault();

                // Dictionaries without merged dictionaries are loaded unchanged.
                if (null != mergedDictionaries)
                {

                    var mergedDictionary = mergedDictionaries
                        .Descendants(xaml + "ResourceDictionary")
                        .Select(elem => elem)
                        .FirstOrDefault();

                    // Matches a display name such as "Dark Blue" case-insensitively.
                    ThemeItem themeItem = Catalog.FirstOrDefault(x => string.Equals(x.DisplayName, themeName, StringComparison.OrdinalIgnoreCase));
                    if (themeItem == null || themeItem.ThemeUri == null)
                    {
                        if (!themeName.EndsWith(".xaml"))
                        {
                            // Mutates themeName, so later iterations and the ThemeChanged sender
                            // see the ".xaml" form.
                            themeName += ".xaml";
                        }
                        themeItem = Catalog.FirstOrDefault(x => string.Equals(x.ThemeName, themeName, StringComparison.OrdinalIgnoreCase));
                    }
                    if (themeItem == null || themeItem.ThemeUri == null)
                    {
                        if (Catalog.Count > 0)
                        {
                            themeItem = Catalog[0];
                        }
                    }
                    // Only reachable when the catalog is empty; the method then exits without
                    // adding the remaining dictionaries or raising ThemeChanged.
                    if (themeItem == null || themeItem.ThemeUri == null)
                    {
                        return;
                    }

                    CurrentApplicationTheme = themeItem.DisplayName;

                    if (mergedDictionary != null)
                    {
                        // Only the first nested ResourceDictionary is redirected, e.g. to
                        // "/SilverlightBI;component/Themes/Blue.xaml".
                        mergedDictionary.Attribute("Source").Value = themeItem.ThemeUri.OriginalString;
                    }
                }

                // Parses the possibly rewritten XML; results that are not a ResourceDictionary are
                // dropped.
                System.Windows.ResourceDictionary themedDictionary = XamlReader.Load(d.ToString()) as System.Windows.ResourceDictionary;
                if (null != themedDictionary)
                {
                    App.Current.Resources.MergedDictionaries.Add(themedDictionary);
                }

            }

            if (ThemeChanged != null)
            {
                // Raised with null event arguments, unlike ThemeChanging.
                ThemeChanged(themeName, null);
            }
        }

        /// <summary>
        /// Gets the currently selected application theme.
        /// </summary>
        /// <returns>The item representing the currently selected application theme.</returns>
        public static ThemeItem GetApplicationTheme()
        {
            ThemeItem themeItem = null;

            // Returns null when no theme has been set yet.
            if (!string.IsNullOrEmpty(CurrentApplicationTheme))
            {
                themeItem = Catalog.FirstOrDefault(x => string.Equals(x.DisplayName, CurrentApplicationTheme, StringComparison.OrdinalIgnoreCase));
                if (themeItem == null || themeItem.ThemeUri == null)
                {
                    if (!CurrentApplicationTheme.EndsWith(".xaml"))
                    {
                        // Appends ".xaml" to the stored property itself, so it no longer matches
                        // any DisplayName.
                        CurrentApplicationTheme += ".xaml";
                    }
                    themeItem = Catalog.FirstOrDefault(x => string.Equals(x.ThemeName, CurrentApplicationTheme, StringComparison.OrdinalIgnoreCase));
                }
                if (themeItem == null || themeItem.ThemeUri == null)
                {
                    // Falls back to the alphabetically first catalog entry when the name matches
                    // nothing.
                    if (Catalog.Count > 0)
                    {
                        themeItem = Catalog[0];
                    }
                }
            }

            return themeItem;
        }

        /// <summary>
        /// Sets the application theme.
        /// </summary>
        /// <param name="themeItem">An item representing the new theme for the current application.</param>		
        public static void SetApplicationTheme(ThemeItem themeItem)
        {
            if (themeItem == null)
            {
                return;
            }

            // Passes the file name, e.g. "Blue.xaml", which the string overload resolves through
            // the ThemeName lookup after the DisplayName lookup fails.
            SetApplicationTheme(themeItem.ThemeName);
        }

        #endregion
    }
}
