using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace SilverlightBI.Library
{
    /// <summary>
    /// A dialog to pick a colour: sliders for red, green, blue and alpha over a preview, started from
    /// the colour Show is given. OK raises OkClicked with the chosen Color as sender, and ColorSelected
    /// with the colour. ShowWithExpression adds a box for an expression that gives the colour instead
    /// (a report's colour expression).
    /// </summary>
    public class ColorPicker
    {
        private readonly Slider[] sliders = new Slider[4];
        private readonly Border preview = new Border { Height = 40, Margin = new Thickness(3), BorderBrush = new SolidColorBrush(Colors.Black), BorderThickness = new Thickness(1) };
        private Color selectedColor = Colors.White;

        public delegate void ColorSelectedHandler(Color color);

        public event EventHandler OkClicked;

        public event ColorSelectedHandler ColorSelected;

        private TextBox expressionBox;

        /// <summary>The expression given (empty: the colour of the sliders); null unless shown with an expression.</summary>
        public string Expression
        {
            get { return expressionBox == null ? null : expressionBox.Text; }
        }

        /// <summary>The colour of the sliders while the dialog is open; before, the colour it starts from.</summary>
        public Color SelectedColor
        {
            get { return sliders[0] == null ? selectedColor : Color.FromArgb((byte)sliders[3].Value, (byte)sliders[0].Value, (byte)sliders[1].Value, (byte)sliders[2].Value); }
            set
            {
                selectedColor = value;
                if (sliders[0] == null)
                    return;
                sliders[0].Value = value.R;
                sliders[1].Value = value.G;
                sliders[2].Value = value.B;
                sliders[3].Value = value.A;
            }
        }

        public void ShowWithExpression(Color color, string expression)
        {
            expressionBox = new TextBox { Text = expression ?? string.Empty, Margin = new Thickness(3), AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, MinHeight = 40 };
            Show(color);
        }

        public void Show(Color color)
        {
            StackPanel panel = new StackPanel { MinWidth = 220 };
            string[] names = { "Red", "Green", "Blue", "Alpha" };
            byte[] values = { color.R, color.G, color.B, color.A };
            for (int i = 0; i < 4; i++)
            {
                Grid row = new Grid();
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                row.ColumnDefinitions.Add(new ColumnDefinition());
                TextBlock label = new TextBlock { Text = TalteVo.Translate("rs" + names[i], names[i]), VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(3) };
                sliders[i] = new Slider { Minimum = 0, Maximum = 255, Value = values[i], SmallChange = 1, LargeChange = 16, Margin = new Thickness(3) };
                sliders[i].ValueChanged += (s, e) => preview.Background = new SolidColorBrush(SelectedColor);
                Grid.SetColumn(sliders[i], 1);
                row.Children.Add(label);
                row.Children.Add(sliders[i]);
                panel.Children.Add(row);
            }
            preview.Background = new SolidColorBrush(color);
            panel.Children.Add(preview);
            if (expressionBox != null)
            {
                panel.Children.Add(new TextBlock { Text = TalteVo.Translate("rsExpression", "Expression"), Margin = new Thickness(3) });
                panel.Children.Add(expressionBox);
            }
            DialogWindow dialog = new DialogWindow();
            dialog.Closed += (s, e) =>
            {
                if (dialog.DialogResult != true)
                    return;
                Color chosen = SelectedColor;
                if (OkClicked != null)
                    OkClicked(chosen, EventArgs.Empty);
                if (ColorSelected != null)
                    ColorSelected(chosen);
            };
            dialog.Show(TalteVo.Translate("rsColor", "Color"), panel);
        }
    }
}
