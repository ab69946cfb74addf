namespace SilverlightBI.Library.Resources
{
    /// <summary>The short names of the application's themes, as the user options list and store them.</summary>
    public static class ThemeNames
    {
        public const string BlueShortName = "Blue";
        public const string CremeShortName = "Creme";
        public const string GrayLightShortName = "GrayLight";
        public const string OrangeShortName = "Orange";
        public const string OrangeDarkShortName = "OrangeDark";
        public const string RedDarkShortName = "RedDark";
    }

    /// <summary>The languages of the user interface, as the user options list and store them (the culture's two-letter name).</summary>
    public static class LanguageNames
    {
        public const string English = "en";
        public const string Spanish = "es";
        public const string Bulgarian = "bg";
        public const string Portuguese = "pt";
    }
}
