/*
 * Supplies what a report browser view binds to: a one-way converter that picks a preview image for
 * a ReportsPreviewerItem, the item class with change notification for its layout and image
 * properties, and a capped back/forward history list. The converter returns the item's stored
 * Image when there is one. Otherwise it chooses a packaged icon from the file extension, stores it
 * on the item, and, for items with a path and an SSRS client, starts an asynchronous thumbnail or
 * resource request carrying the item and icon as user state. Because the converter writes Image
 * back onto the item, converting the same item again reuses that image instead of issuing another
 * request. NavigationService<T> keeps a list plus a current index that Add, Remove, GoBack and
 * GoForward move together.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;
using System.ComponentModel;
using SilverlightBI.Library;
using System.Linq;
using SilverlightSSRS.ReportService;

namespace SilverlightBI.Views
{
    /// <summary>
    /// Binds to the item itself rather than to one of its properties; any value that is not a
    /// ReportsPreviewerItem converts to null.
    /// </summary>
    public class ReportsPreviewerUrlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ReportsPreviewerItem item = value as ReportsPreviewerItem;
            if (item == null)
            {
                return null;
            }

            //The default image used when a thumbnail cannot be rendered by the server...
            ImageSource img = new BitmapImage(new Uri("/SilverlightBI;component/Images/reportlarge.png", UriKind.Relative));
            // A stored image short-circuits the whole method, so the extension checks and the
            // server request below run only while Image is still null.
            if (item.Image != null)
            {
                return item.Image;
            }
            // Set before any later return, so icons and thumbnails alike fill the preview area,
            // keeping their aspect ratio and cropping the overflow.
            item.ImageStretch = Stretch.UniformToFill;

            if (item != null)
            {
                string itemPath = item.Path;
                // Lowercased once so every EndsWith test below ignores case, e.g. "Sales.XLSX"
                // matches ".xlsx".
                string itemFullName = item.FullName.ToLower();

                // Only File items get an extension-specific icon; items of any other
                // ReportTreeItemType keep the default report image.
                if (item.Type == ReportTreeItemType.File)
                {
                    // Web links store the icon and return at once, so unlike the other extensions
                    // they never reach the server request below.
                    if (itemFullName.EndsWith(".web") == true)
                    {
                        img = new BitmapImage(new Uri("/SilverlightBI;component/Images/weblinklarge.png", UriKind.Relative));
                        item.Image = img as BitmapImage;
                        return img;
                    }
                    else if (itemFullName.EndsWith(".dbr") == true)
                    {
                        // Each branch only swaps the placeholder; an extension that matches none
                        // of them, such as .pdf, keeps the default report image and still goes on
                        // to the request below.
                        img = new BitmapImage(new Uri("/SilverlightBI;component/Images/reportdashboard.png", UriKind.Relative));
                    }
                    else if (itemFullName.EndsWith(".dmr") == true)
                    {
                        img = new BitmapImage(new Uri("/SilverlightBI;component/Images/reportdm.png", UriKind.Relative));
                    }
                    else if (itemFullName.EndsWith(".asr") == true)
                    {
                        img = new BitmapImage(new Uri("/SilverlightBI;component/Images/reportssas.png", UriKind.Relative));
                    }
                    else if (itemFullName.EndsWith(".doc") == true || itemFullName.EndsWith(".docx") == true)
                    {
                        img = new BitmapImage(new Uri("/SilverlightBI;component/Images/reportword.png", UriKind.Relative));
                    }
                    else if (itemFullName.EndsWith(".pub") == true || itemFullName.EndsWith(".pubx") == true)
                    {
                        img = new BitmapImage(new Uri("/SilverlightBI;component/Images/reportpublisher.png", UriKind.Relative));
                    }
                    else if (itemFullName.EndsWith(".ppt") == true || itemFullName.EndsWith(".pptx") == true)
                    {
                        img = new BitmapImage(new Uri("/SilverlightBI;component/Images/reportpowerpoint.png", UriKind.Relative));
                    }
                    else if (itemFullName.EndsWith(".xls") == true || itemFullName.EndsWith(".xlsx") == true || itemFullName.EndsWith(".csv") == true)
                    {
                        img = new BitmapImage(new Uri("/SilverlightBI;component/Images/reportexcel.png", UriKind.Relative));
                    }
                    else if (itemFullName.EndsWith(".vsxd") == true || itemFullName.EndsWith(".vsd") == true)
                    {
                        img = new BitmapImage(new Uri("/SilverlightBI;component/Images/reportoffice.png", UriKind.Relative));
                    }
                    else if (itemFullName.EndsWith(".xps") == true)
                    {
                        img = new BitmapImage(new Uri("/SilverlightBI;component/Images/reportwindows.png", UriKind.Relative));
                    }
                }

                ReportingService2005SoapClient thumbClient = item.SsrsClient;
                // The request needs both a server path and a client; without either, the item just
                // keeps the icon chosen above.
                if (string.IsNullOrEmpty(itemPath) == false && thumbClient != null)
                {
                    // Picture files are fetched whole as resource content, while everything else
                    // asks for one stored property. Both calls pass the item and the placeholder
                    // as the async user state, which lets the completion handler tell which item a
                    // reply belongs to.
                    if (item.Type == ReportTreeItemType.File &&
                        (itemFullName.EndsWith(".png") == true ||
                        itemFullName.EndsWith(".gif") == true ||
                        itemFullName.EndsWith(".jpeg") == true ||
                        itemFullName.EndsWith(".jpg") == true ||
                        itemFullName.EndsWith(".png") == true))
                    {
                        thumbClient.GetResourceContentsAsync(itemPath, new object[] { item, img });
                    }
                    else
                    {
                        // The property name is derived per user: "Thumbnail" plus the logged-in
                        // user name, or plus nothing when no user is set, hashed with
                        // string.GetHashCode and formatted as decimal text. For a user named "u1"
                        // it is the hash of "Thumbnailu1"; with no user it is the hash of
                        // "Thumbnail".
                        thumbClient.GetPropertiesAsync(itemPath, new Property[] { new Property() { Name = ("Thumbnail" + (App.TheApp.LoginHelper.User == null ? "" : App.TheApp.LoginHelper.User.UserName)).GetHashCode().ToString() } }, new object[] { item, img });
                    }
                }
            }

            // Stored before returning, so the next conversion of this item takes the early return
            // above.
            item.Image = img as BitmapImage;
            return img;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Bindings using this converter must be one-way; a two-way binding throws when it
            // tries to write back.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Only Margin, Image, ImageStretch, Width and Height raise PropertyChanged; the
    /// auto-properties above do not, so changing them after binding does not refresh the view.
    /// </summary>
    public class ReportsPreviewerItem : INotifyPropertyChanged
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Studio { get; set; }
        public DateTime ModifiedDate { get; set; }
        public DateTime CreationDate { get; set; }
        public string ModifiedBy { get; set; }
        public string CreatedBy { get; set; }
        public string Description { get; set; }
        public string Path { get; set; }
        public string VirtualPath { get; set; }
        public string MimeType { get; set; }
        public bool Hidden { get; set; }
        public int Size { get; set; }
        public double PixelWidth { get; set; }
        public double PixelHeight { get; set; }
        public bool IsImage { get; set; }
        public ReportTreeItemType Type { get; set; }
        public ReportingService2005SoapClient SsrsClient { get; set; }

        private Thickness _Margin = new Thickness(0);
        public Thickness Margin
        {
            get { return _Margin; }
            set
            {
                if (value != _Margin)
                {
                    _Margin = value;
                    NotifyPropertyChanged("Margin");
                }
            }
        }
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        private BitmapImage _Image;
        public BitmapImage Image
        {
            get
            {
                return _Image;
            }
            set
            {
                // Raises only when the value differs, so assigning an equal image again does not
                // re-trigger bindings.
                if (!object.Equals(_Image, value))
                {
                    _Image = value;
                    NotifyPropertyChanged("Image");
                }
            }
        }

        private Stretch _ImageStretch;
        public Stretch ImageStretch
        {
            get
            {
                return _ImageStretch;
            }
            set
            {
                if (value != _ImageStretch)
                {
                    _ImageStretch = value;
                    NotifyPropertyChanged("ImageStretch");
                }
            }
        }

        private double _Width;
        public double Width
        {
            get { return _Width; }
            // Unlike Margin, Image and ImageStretch, Width and Height notify on every set, even
            // when the value is unchanged.
            set
            {
                _Width = value;
                NotifyPropertyChanged("Width");
            }
        }

        private double _Height;
        public double Height
        {
            get { return _Height; }
            set
            {
                _Height = value;
                NotifyPropertyChanged("Height");
            }
        }
    }

    /// <summary>
    /// Back/forward history. _currentIndex is -1 while the list is empty and otherwise points into
    /// _items; entries after it form the forward history.
    /// </summary>
    public class NavigationService<T>
    {
        private int _maxItems = 20;
        private int _currentIndex = -1;
        private List<T> _items = new List<T>();
        public event EventHandler CollectionChanged;

        /// <summary>
        /// Adds an item to the list. Items after the current one are dropped and the oldest items are removed when the list is full.
        /// </summary>
        /// <param name="item">Item being added to the NavigationList</param>
        public void Add(T item)
        {
            // Null items, and items equal to the newest or the current entry, are ignored without
            // raising the event, so revisiting the same place does not stack duplicates.
            if (item == null)
            {
                return;
            }
            else if (_items.Count > 0 && object.Equals(_items[_items.Count - 1], item))
            {
                return;
            }
            else if (_currentIndex >= 0 && _currentIndex < _items.Count &&
                object.Equals(_items[_currentIndex], item))
            {
                return;
            }

            // Adding after going back discards the forward history: with [A,B,C] and A current,
            // RemoveRange(1,2) leaves [A], and adding D gives [A,D].
            if (_currentIndex < _items.Count - 1)
            {
                _items.RemoveRange(_currentIndex + 1, _items.Count - _currentIndex - 1);
            }
            // The test uses the literal 20 while the trim count uses _maxItems. With both at 20, a
            // full list of 20 loses its single oldest entry, leaving 19 before the add brings it
            // back to 20.
            if (_items.Count >= 20)
            {
                _items.RemoveRange(0, _items.Count - _maxItems + 1);
            }
            _items.Add(item);
            // The new item always becomes current, so CanGoForward is false right after an add.
            _currentIndex = _items.Count - 1;
            if (CollectionChanged != null)
            {
                CollectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Removes item from the NavigationService List
        /// </summary>
        /// <param name="item">Item being removed</param>
        public void Remove(T item)
        {
            // Collects every entry equal to item, not just the first. Each pass removes the first
            // remaining match and lowers the current index when that entry sat at or before it.
            // The index therefore stays on the same entry, or moves to the previous one when the
            // current entry itself goes.
            var itemToRemove = _items.Where(x => object.Equals(x, item)).ToList();
            foreach (T removeItem in itemToRemove)
            {
                int oldIndex = _items.IndexOf(removeItem);
                if (oldIndex <= _currentIndex)
                {
                    _currentIndex--;
                }
                _items.Remove(removeItem);
            }
            // Removal can leave equal neighbours, e.g. [A,B,A] minus B gives [A,A]. The later
            // copies are collected here and removed from the end so earlier indices stay valid,
            // giving [A].
            var duplicateIndexList = new List<int>();
            for (int i = 0; i < _items.Count; i++)
            {
                if (i + 1 < _items.Count && object.Equals(_items[i], _items[i + 1]))
                {
                    duplicateIndexList.Add(i + 1);
                }
            }
            for (int i = duplicateIndexList.Count - 1; i >= 0; i--)
            {
                int oldIndex = duplicateIndexList[i];
                if (oldIndex <= _currentIndex)
                {
                    _currentIndex--;
                }
                _items.RemoveAt(oldIndex);
            }
            // Clamps the index back into range. On an emptied list the two steps set it to 0 and
            // then to -1, the same state Clear leaves.
            if (_currentIndex < 0)
            {
                _currentIndex = 0;
            }
            if (_currentIndex >= _items.Count)
            {
                _currentIndex = _items.Count - 1;
            }
            if (CollectionChanged != null)
            {
                CollectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Clears NavigationList
        /// </summary>
        public void Clear()
        {
            // Unlike Add and Remove, raises no CollectionChanged, so listeners are not told of the
            // reset.
            _items.Clear();
            _currentIndex = -1;
        }

        /// <summary>
        /// Determines if there are items that can be gone back
        /// </summary>
        public bool CanGoBack
        {
            get
            {
                return _items.Count > 0 && _currentIndex > 0;
            }
        }

        /// <summary>
        /// Determines if there are items that can be gone forward
        /// </summary>
        public bool CanGoForward
        {
            get
            {
                return _items.Count > 0 && _currentIndex < _items.Count - 1;
            }
        }

        /// <summary>
        /// Gets the item at the one place before current item
        /// </summary>
        /// <returns>Returns default if current item is the root, none were added, or current item was removed</returns>
        public T GoBack()
        {
            // Returns default(T) without moving or notifying when the current entry is the first;
            // otherwise steps back, notifies and returns the new current entry.
            if (!CanGoBack)
            {
                return default(T);
            }
            _currentIndex--;
            if (_currentIndex >= _items.Count)
            {
                _currentIndex = _items.Count - 1;
            }
            if (_currentIndex < 0)
            {
                _currentIndex = 0;
            }
            if (CollectionChanged != null)
            {
                CollectionChanged(this, EventArgs.Empty);
            }
            return _items[_currentIndex];
        }

        /// <summary>
        /// Gets the item after the current item.
        /// </summary>
        /// <returns>Returns default if current item is the last one or none were added.</returns>
        public T GoForward()
        {
            // At the newest entry returns default(T) with no event; otherwise steps forward,
            // notifies and returns the new current entry.
            if (!CanGoForward)
            {
                return default(T);
            }
            _currentIndex++;
            if (_currentIndex >= _items.Count)
            {
                _currentIndex = _items.Count - 1;
            }
            if (_currentIndex < 0)
            {
                _currentIndex = 0;
            }
            if (CollectionChanged != null)
            {
                CollectionChanged(this, EventArgs.Empty);
            }
            return _items[_currentIndex];
        }
    }
}
