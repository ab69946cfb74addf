/*
 * Describes one selectable theme, built either from fixed built-in defaults or from a theme name
 * checked against the embedded resources. The name-based constructor appends ".xaml" if missing
 * and checks that the theme dictionary exists as a resource. It then derives a spaced display name
 * and resolves a thumbnail, falling back to a placeholder image when no matching PNG is found.
 * IsAvailable is true only when construction reaches its end, so callers use it to filter out
 * names with no resource behind them.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace SilverlightBI.Helpers
{
    /// <summary>
    /// Immutable from outside: every property is set only by a constructor.
    /// </summary>
    [DebuggerDisplay("DisplayName={DisplayName}, ThemeName={ThemeName}, ThemeUri={ThemeUri}, ThumbnailImageUri={ThumbnailImageUri}")]
    public class ThemeItem
    {
        #region properties

        public string DisplayName { get; private set; }
        public string ThemeName { get; private set; }
        public Uri ThemeUri { get; private set; }
        public Uri ThumbnailImageUri { get; private set; }
        public Image ThumbnailImage { get; private set; }
        public bool IsAvailable { get; private set; }

        #endregion

        #region constructors

        /// <summary>
        /// Fixed fallback theme; unlike the other constructor it probes no resources, so it is
        /// always marked available.
        /// </summary>
        public ThemeItem()
        {
            this.DisplayName = "Default Theme";
            this.ThemeName = "Default.xaml";
            this.ThemeUri = new Uri("/SilverlightBI;component/Themes/Default.xaml", UriKind.RelativeOrAbsolute);
            this.ThumbnailImageUri = new Uri("/SilverlightBI;component/Themes/Default.png", UriKind.RelativeOrAbsolute);
            this.ThumbnailImage = CreateImage(this.ThumbnailImageUri);
            this.IsAvailable = true;
        }

        /// <summary>
        /// Any early return leaves IsAvailable false and ThemeUri null, which is how callers detect
        /// a missing theme.
        /// </summary>
        public ThemeItem(string theme)
        {
            this.IsAvailable = false;
            StreamResourceInfo sri = null;

            if (string.IsNullOrWhiteSpace(theme))
            {
                return;
            }

            this.ThemeName = theme;
            // Lets callers pass either "Blue" or "Blue.xaml"; both resolve to the same ThemeName.
            if (!theme.EndsWith(".xaml"))
            {
                this.ThemeName = theme + ".xaml";
            }

            try
            {
                Uri uri = new Uri(String.Format("/SilverlightBI;component/Themes/{0}", this.ThemeName), UriKind.RelativeOrAbsolute);
                // The stream is opened only to prove the resource exists; a null result means the
                // theme is missing.
                sri = Application.GetResourceStream(uri);
                if (sri == null)
                {
                    return;
                }
            }
            finally
            {
                // Runs on both the found and the early-return path, so the probe stream is closed
                // either way.
                if (sri != null && sri.Stream != null)
                    sri.Stream.Close();
            }

            this.ThemeUri = new Uri(String.Format("/SilverlightBI;component/Themes/{0}", this.ThemeName), UriKind.RelativeOrAbsolute);
            this.DisplayName = this.ThemeName.Substring(0, this.ThemeName.Length - ".xaml".Length);
            if (!this.DisplayName.Contains(" "))
            {
                // Inserts a space before each capital that follows a word character, e.g.
                // "DarkBlue.xaml" becomes "DarkBlue", then "Dark Blue"; names that already contain
                // a space are kept as they are.
                this.DisplayName = Regex.Replace(this.DisplayName, @"\B([A-Z])", " $1");
            }

            string thumbnailImage = this.ThemeName.Substring(0, this.ThemeName.Length - ".xaml".Length) + ".png";
            // Unlike the theme probe, this looks for the PNG by a package-relative path rather
            // than the component path.
            this.ThumbnailImageUri = new Uri(String.Format("Themes/{0}", thumbnailImage), UriKind.Relative);
            sri = null;
            try
            {
                sri = Application.GetResourceStream(this.ThumbnailImageUri);
                if (sri == null)
                {
                    // Placeholder used when the theme has no thumbnail of its own.
                    this.ThumbnailImageUri = new Uri("/SilverlightBI;component/Themes/NoImageAvailable.png", UriKind.RelativeOrAbsolute);
                }
                else
                {
                    this.ThumbnailImageUri = new Uri(String.Format("/Themes/{0}", thumbnailImage), UriKind.Relative);
                }
            }
            finally
            {
                if (sri != null && sri.Stream != null)
                    sri.Stream.Close();
            }

            // Reached only after a theme resource was found, so this point alone marks the item
            // available.
            this.ThumbnailImage = CreateImage(this.ThumbnailImageUri);
            this.IsAvailable = true;
        }

        #endregion

        #region implementation

        /// <summary>
        /// Wraps the URI in a BitmapImage set as an Image's source; it does not check that the
        /// image exists.
        /// </summary>
        public static Image CreateImage(Uri thumbnailImageUri)
        {
            Image theImage = new Image();
            BitmapImage bitmap = null;
            bitmap = new BitmapImage(thumbnailImageUri);
            theImage.Source = bitmap;
            return theImage;
        }

        #endregion
    }
}
