using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace SilverlightSSRS
{
    /// <summary>
    /// A drop-down of check boxes for a multi-value report parameter: its items (MultiSelectItem, the first often
    /// "(Select All)" with the value "*") are ticked in the list, and the box shows the labels of the ticked ones.
    /// </summary>
    public class MultiSelectComboBox : ComboBox
    {
        readonly ObservableCollection<MultiSelectItem> m_items = new ObservableCollection<MultiSelectItem>();

        public MultiSelectComboBox()
        {
            IsEditable = true;
            IsReadOnly = true;
            ItemsSource = m_items;
            var check = new FrameworkElementFactory(typeof(CheckBox));
            check.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding("IsSelected") { Mode = BindingMode.TwoWay });
            check.SetBinding(ContentControl.ContentProperty, new Binding("Label"));
            ItemTemplate = new DataTemplate { VisualTree = check };
            m_items.CollectionChanged += (s, e) => ProcessSelection();
        }

        /// <summary>The items of the list, in order.</summary>
        public new ObservableCollection<MultiSelectItem> Items
        {
            get { return m_items; }
        }

        /// <summary>Shows the labels of the ticked items ("(Select All)" alone when it is ticked).</summary>
        public void ProcessSelection()
        {
            var all = m_items.FirstOrDefault(i => i.Value == "*");
            Text = all != null && all.IsSelected ? all.Label : string.Join(", ", m_items.Where(i => i.IsSelected && i.Value != "*").Select(i => i.Label));
        }
    }

    /// <summary>
    /// An item of a MultiSelectComboBox. A change of IsSelected is told (PropertyChanged) only while the item is
    /// loaded, so code can set it quietly; IsModified marks a change made by the box's own code.
    /// </summary>
    public class MultiSelectItem : INotifyPropertyChanged
    {
        bool m_isSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public MultiSelectComboBox ParentBox { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
        public string Value { get; set; }
        public object Tag { get; set; }
        public bool IsLoaded { get; set; }
        public bool IsModified { get; set; }

        public bool IsSelected
        {
            get { return m_isSelected; }
            set
            {
                if (m_isSelected == value) return;
                m_isSelected = value;
                if (IsLoaded && PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
                if (IsLoaded && ParentBox != null)
                    ParentBox.ProcessSelection();
            }
        }

        public override string ToString()
        {
            return Label;
        }
    }
}
