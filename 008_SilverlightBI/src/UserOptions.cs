/*
 * UserOptions keeps every user setting as a string in one dictionary, keyed by property name. Each
 * typed property reads its own key, stores a default string the first time that key is missing,
 * and converts the string to the property's type. Setters compare the new value with the current
 * getter result. Only when they differ does a setter store the string form and raise
 * PropertyChanged with the property's name. The attributes describe each option to the
 * SLPropertyGrid editor, while Options, hidden from that grid, lets the whole set be read or
 * replaced at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using SLPropertyGrid;
using SilverlightBI.Library;
using EditorAttribute = SLPropertyGrid.EditorAttribute;
using SilverlightBI.Library.Resources;

namespace SilverlightBI
{
    public class UserOptions : INotifyPropertyChanged
    {
        /// <summary>
        /// The single store behind every property. Getters add keys to it lazily, so its contents
        /// grow as properties are read.
        /// </summary>
        private Dictionary<String, String> _Options = new Dictionary<String, String>();
        [Browsable(false)]
        public Dictionary<String, String> Options
        {
            get
            {
               
                return _Options; 
            }
            set
            {
                _Options = value;
                // Assigning null leaves an empty dictionary, so getters never dereference null.
                // Each getter then writes its default back on its next read.
                if(_Options == null)
                {
                    _Options = new Dictionary<string, string>();
                }
            }
        }

        /// <summary>
        /// Gets/sets position in the main window of the group of all none active panels.
        /// </summary>
        [DefaultValue(MinimizedPositions.Top)]
        [ValueList(MinimizedPositions.Left, MinimizedPositions.Top, MinimizedPositions.Right, MinimizedPositions.Bottom)]
        [LocalizedDisplayName("Position of all non-active panels", "rsNonActivePanelsPosition", typeof(LocStrings), ResourceManager = "ResourceManager")]
        [Description("Gets/sets position in the main window of the group of all non active panels.")]
        [Editor(typeof(ComboBoxEditor))]
        public MinimizedPositions NonActivePanelsPosition 
        {
            get {
                // Reading has a side effect: the first read writes "Top" into Options, so a
                // freshly replaced dictionary gains this key.
                if (!_Options.ContainsKey("NonActivePanelsPosition") )
                {
                    _Options["NonActivePanelsPosition"] = MinimizedPositions.Top.ToString();
                }
                MinimizedPositions value;
                // Enum.TryParse here is case-sensitive, so a stored "top" or an unknown name such
                // as "Middle" reads as Top. The stored string itself is left unchanged.
                if(!Enum.TryParse<MinimizedPositions>(_Options["NonActivePanelsPosition"], out value ))
                    value = MinimizedPositions.Top;

                return value;
            }
            set {
                // Calling the getter here also seeds the default key before the comparison.
                // Assigning the value already in effect raises no event.
                if (!Object.Equals(NonActivePanelsPosition, value))
                {
                    _Options["NonActivePanelsPosition"] = value.ToString();
                    RaisePropertyChanged("NonActivePanelsPosition");
                }
            }
        }

        /// <summary>
        /// Shows/hides Administration panel.
        /// </summary>
        [DefaultValue(false)]
        [LocalizedDisplayName("Show Administration Panel", "rsShowAdministrationPanel", typeof(LocStrings), ResourceManager = "ResourceManager")]
        [Description("Shows/hides Administration panel.")]
        [Editor(typeof(ComboBoxEditor))]
        public bool ShowAdministrationPanel
        {
            get
            {
                if (!_Options.ContainsKey("ShowAdministrationPanel"))
                {
                    _Options["ShowAdministrationPanel"] = "false";
                }
                // The setter stores bool.ToString(), which gives "True" or "False", so the
                // comparison ignores case. Any other stored text, including "yes", reads as false.
                return String.Equals(_Options["ShowAdministrationPanel"], "true", StringComparison.OrdinalIgnoreCase);
            }
            set
            {
                if (!Object.Equals(ShowAdministrationPanel, value))
                {
                    _Options["ShowAdministrationPanel"] = value.ToString();
                    RaisePropertyChanged("ShowAdministrationPanel");
                }
            }
        }

        /// <summary>
        /// Select main application theme.
        /// </summary>
        [LocalizedDisplayName("Theme", "rsTheme", typeof(LocStrings), ResourceManager = "ResourceManager")]
        [ValueList(Library.Resources.ThemeNames.BlueShortName, Library.Resources.ThemeNames.CremeShortName, Library.Resources.ThemeNames.GrayLightShortName
            , Library.Resources.ThemeNames.OrangeShortName, Library.Resources.ThemeNames.OrangeDarkShortName, Library.Resources.ThemeNames.RedDarkShortName)]
        [Editor(typeof(ComboBoxEditor)) ]
        [DefaultValue(Library.Resources.ThemeNames.BlueShortName) ]
        [Description("Select main application theme.")]
        public String Theme
        {
            get
            {
                if (!_Options.ContainsKey("Theme"))
                {
                    // The stored default differs from the theme named in the DefaultValue
                    // attribute. Writing it here makes later reads and Options show the key.
                    _Options["Theme"] = "";
                }
                return _Options["Theme"];
            }
            set
            {
                // Object.Equals on strings is an ordinal, case-sensitive comparison, so "blue" and
                // "Blue" count as different and raise the event. A null value is stored as is, and
                // the getter then returns null.
                if (!Object.Equals(Theme, value))
                {
                    _Options["Theme"] = value;
                    RaisePropertyChanged("Theme");
                }
            }
        }

        /// <summary>
        /// Select language.
        /// </summary>
        [LocalizedDisplayName("Language", "rsLanguage", typeof(LocStrings), ResourceManager = "ResourceManager")]
        [ValueList(Library.Resources.LanguageNames.English, Library.Resources.LanguageNames.Spanish, Library.Resources.LanguageNames.Bulgarian, Library.Resources.LanguageNames.Portuguese)]
        [Editor(typeof(ComboBoxEditor))]
        [DefaultValue(Library.Resources.ThemeNames.BlueShortName)]
        [Description("Select language.")]
        public String Language
        {
            get
            {
                if (!_Options.ContainsKey("Language"))
                {
                    // As with Theme, the stored default is not the value named in the DefaultValue
                    // attribute above.
                    _Options["Language"] = "";
                }
                return _Options["Language"];
            }
            set
            {
                if (!Object.Equals(Language, value))
                {
                    _Options["Language"] = value;
                    RaisePropertyChanged("Language");
                }
            }
        }
        /// <summary>
        /// INotifyPropertyChanged member
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Call from a derived class to notify the UI that a backing field has been changed
        /// </summary>
        /// <param name="propertyName">Name of changed property, should match exact property that has been changed</param>
        protected void RaisePropertyChanged(String propertyName)
        {
            // With no subscribers nothing happens. Otherwise each handler receives this instance
            // as sender and the property name given by the setter.
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
