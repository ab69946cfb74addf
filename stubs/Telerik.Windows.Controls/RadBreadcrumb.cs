// Stand-in for Telerik's RadBreadcrumb (Telerik.Windows.Controls), on WPF's ContentControl: the path from the
// top item to CurrentItem as a row of buttons, each item's parent read from its Parent property and its text
// from HeaderMemberPath (else its ToString()); a click on a button makes that item current. CurrentItemChanged
// is raised when CurrentItem changes.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadBreadcrumb : ContentControl
    {
        readonly StackPanel trail = new StackPanel { Orientation = Orientation.Horizontal };
        object currentItem;

        public RadBreadcrumb()
        {
            Content = trail;
        }

        public string HeaderMemberPath { get; set; }

        public event RadRoutedEventHandler CurrentItemChanged;

        public object CurrentItem
        {
            get { return currentItem; }
            set
            {
                if (Equals(currentItem, value))
                    return;
                currentItem = value;
                ShowTrail();
                if (CurrentItemChanged != null)
                    CurrentItemChanged(this, new RadRoutedEventArgs(null, this));
            }
        }

        static object ValueOf(object item, string property)
        {
            if (item == null || string.IsNullOrEmpty(property))
                return null;
            var info = item.GetType().GetProperty(property);
            return info == null ? null : info.GetValue(item, null);
        }

        void ShowTrail()
        {
            trail.Children.Clear();
            var path = new List<object>();
            for (object item = currentItem; item != null && path.Count < 64; item = ValueOf(item, "Parent"))
                path.Insert(0, item);
            foreach (object item in path)
            {
                if (trail.Children.Count > 0)
                    trail.Children.Add(new TextBlock { Text = ">", Margin = new Thickness(3, 0, 3, 0), VerticalAlignment = VerticalAlignment.Center });
                object header = ValueOf(item, HeaderMemberPath);
                var button = new Button { Content = header != null ? header.ToString() : item.ToString(), Tag = item, Padding = new Thickness(4, 1, 4, 1) };
                button.Click += (s, e) => CurrentItem = ((Button)s).Tag;
                trail.Children.Add(button);
            }
        }
    }
}
