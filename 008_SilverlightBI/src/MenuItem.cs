/*
 * Models a menu entry with nested child entries held in observable collections, and tidies where
 * separators sit in one menu level. Each item carries text, an icon, state and font styling.
 * MenuItemsCollection can reset a whole tree, and NormalizeMenuSeparators edits a collection in
 * place, so a bound menu sees each removal as it happens.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace SilverlightBI
{
    /// <summary>
    /// Represents a menu item.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Text={Text}, IsSeparator={IsSeparator}, IsEnabled={IsEnabled}, Icon={Icon}, Tag={Tag}")]
    public class MenuItem
    {
        #region Members
        public String Text { get; set; }
        public Boolean IsSeparator { get; set; }

        
        object _Icon;
        /// <summary>
        /// Accepts null, a relative image path string or a ready Image. A path becomes an
        /// unstretched Image, and an empty string clears the icon just as null does. Any other type
        /// throws.
        /// </summary>
        public System.Object Icon
        {
            get
            {
                return _Icon;
            }
            set
            {
                if (value == null)
                {
                    _Icon = null;
                    return;
                }

                if (value is string)
                {
                    if (string.IsNullOrEmpty(value as String))
                    {
                        _Icon = null;
                        return;
                    }

                    BitmapImage bi = new BitmapImage(new Uri((String)value, UriKind.Relative));
                    // None turns off delayed creation, so the bitmap starts loading as soon as it
                    // is built.
                    bi.CreateOptions = BitmapCreateOptions.None;
                    _Icon = new Image() { Source = bi, Stretch = Stretch.None };
                    return;
                }

                if (value is Image)
                {
                    _Icon = value;
                    return;
                }

                throw new Exception("Invalid Icon value type.");
            }
        }

        public Object Tag { get; set; }
        public Object UserState { get; set; }
        
        public Boolean IsEnabled { get; set; }
        public Visibility Visibility { get; set; }
        public System.Windows.FontWeight FontWeight { get; set; }
        public System.Windows.FontStyle FontStyle { get; set; }

        public MenuItemsCollection SubItems { get; set; }
        #endregion

        /// <summary>
        /// New items start enabled and visible, with normal font styling and an empty child
        /// collection, so SubItems is not null unless it is set to null later.
        /// </summary>
        public MenuItem()
        {
            IsEnabled = true;
            Visibility = Visibility.Visible;
            SubItems = new MenuItemsCollection();
            FontWeight = System.Windows.FontWeights.Normal;
            FontStyle = System.Windows.FontStyles.Normal;
        }
    }

    public class MenuItemsCollection : ObservableCollection<MenuItem>
    {
        /// <summary>
        /// Walks the tree depth first, disabling every item and making it visible.
        /// </summary>
        public void Initialize()
        {
            foreach (var item in this)
            {
                item.IsEnabled = false;
                item.Visibility = Visibility.Visible;
                item.SubItems.Initialize();
            }
        }
    }

    public static class MenuItemExtensions
    {
        /// <summary>
        /// Works on this level only and leaves SubItems alone. For example, [Sep, A, Sep, Sep, B,
        /// Sep] first becomes [A, Sep, Sep, B, Sep]. The run of separators then collapses to give
        /// [A, Sep, B, Sep], and removing the trailing separator leaves [A, Sep, B].
        /// </summary>
        public static void NormalizeMenuSeparators(this MenuItemsCollection menu)
        {
            int i = 0;

            while (i < menu.Count)
            {
                MenuItem item = menu[i];

                if (item.IsSeparator)
                {
                    // Cannot have a separator as the first item in the block.
                    if (i == 0)
                    {
                        menu.RemoveAt(i);
                        // Not advancing i means the item that is now at slot zero is checked
                        // again, so a leading run of separators is removed whole.
                        continue;
                    }

                    while (i + 1 < menu.Count && menu[i + 1].IsSeparator)
                    {
                        menu.RemoveAt(i + 1);
                    }
                }

                i++;
            }

            // Can't have a separator at the last item.
            if (menu.Count > 0 && menu[menu.Count - 1].IsSeparator)
            {
                menu.RemoveAt(menu.Count - 1);
            }
        }
    }
}
