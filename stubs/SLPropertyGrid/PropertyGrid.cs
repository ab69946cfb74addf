// Stand-in for SLPropertyGrid (Silverlight property grid): the grid control. It lists the browsable
// public properties of SelectedObject by category, each with its caption and an editor, writes an
// edited value back to the object and raises PropertyValueChanged.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace SLPropertyGrid
{
    public class PropertyItemEventArgs : EventArgs
    {
        public PropertyItemEventArgs(object instance, PropertyInfo property, object value)
        {
            Instance = instance;
            Property = property;
            Value = value;
        }

        public object Instance { get; private set; }
        public PropertyInfo Property { get; private set; }
        public object Value { get; private set; }
    }

    public class PropertyGrid : ContentControl
    {
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register(
            "SelectedObject", typeof(object), typeof(PropertyGrid), new PropertyMetadata(null, (d, e) => ((PropertyGrid)d).Build()));

        public event EventHandler<PropertyItemEventArgs> PropertyValueChanged;

        public object SelectedObject
        {
            get { return GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }

        private void Build()
        {
            var instance = SelectedObject;
            if (instance is INotifyPropertyChanged)
                ((INotifyPropertyChanged)instance).PropertyChanged -= Instance_PropertyChanged;
            if (instance == null)
            {
                Content = null;
                return;
            }
            var rows = new Grid();
            rows.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            rows.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) });
            var groups = instance.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(PropertyTools.IsBrowsable).GroupBy(PropertyTools.GetCategory).OrderBy(g => g.Key);
            foreach (var group in groups)
            {
                AddRow(rows, new TextBlock { Text = group.Key, FontWeight = FontWeights.Bold, Margin = new Thickness(2, 4, 2, 2) }, null);
                foreach (var property in group.OrderBy(PropertyTools.GetDisplayName))
                {
                    var editor = PropertyEditor.Create(property);
                    editor.Value = property.GetValue(instance, null);
                    editor.IsEnabled = property.CanWrite;
                    var target = property;
                    editor.ValueChanged += (s, e) => SetPropertyValue(target, editor.Value);
                    AddRow(rows, new TextBlock { Text = PropertyTools.GetDisplayName(property), Margin = new Thickness(8, 2, 2, 2), VerticalAlignment = VerticalAlignment.Center }, editor);
                }
            }
            Content = new ScrollViewer { Content = rows, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            if (instance is INotifyPropertyChanged)
                ((INotifyPropertyChanged)instance).PropertyChanged += Instance_PropertyChanged;
        }

        private static void AddRow(Grid rows, FrameworkElement caption, FrameworkElement editor)
        {
            int row = rows.RowDefinitions.Count;
            rows.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Grid.SetRow(caption, row);
            rows.Children.Add(caption);
            if (editor == null)
            {
                Grid.SetColumnSpan(caption, 2);
                return;
            }
            Grid.SetRow(editor, row);
            Grid.SetColumn(editor, 1);
            rows.Children.Add(editor);
        }

        private void SetPropertyValue(PropertyInfo property, object value)
        {
            var instance = SelectedObject;
            if (instance == null || !property.CanWrite)
                return;
            property.SetValue(instance, value, null);
            var handler = PropertyValueChanged;
            if (handler != null)
                handler(this, new PropertyItemEventArgs(instance, property, value));
        }

        /// <summary>
        /// A value the object changes itself (e.g. position after a move) is shown again.
        /// </summary>
        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var rows = (Content as ScrollViewer) == null ? null : ((ScrollViewer)Content).Content as Grid;
            if (rows == null || sender != SelectedObject)
                return;
            foreach (var editor in rows.Children.OfType<PropertyEditor>())
                if (string.IsNullOrEmpty(e.PropertyName) || editor.Property.Name == e.PropertyName)
                    editor.Show(editor.Property.GetValue(sender, null));
        }
    }
}
