// Stand-in for the Silverlight Toolkit's NumericUpDown (System.Windows.Controls, assembly
// System.Windows.Controls.Input.Toolkit): a text box showing Value with DecimalPlaces decimals and two
// buttons that add or take Increment, kept between Minimum and Maximum (RangeBase's). Text typed
// into the box becomes the value when it loses the focus or on Enter; text that is no number puts
// the value back.
using System.Globalization;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace System.Windows.Controls
{
    public class NumericUpDown : RangeBase
    {
        public static readonly DependencyProperty DecimalPlacesProperty =
            DependencyProperty.Register("DecimalPlaces", typeof(int), typeof(NumericUpDown), new PropertyMetadata(0, (d, e) => ((NumericUpDown)d).ShowValue()));

        public static readonly DependencyProperty IncrementProperty =
            DependencyProperty.Register("Increment", typeof(double), typeof(NumericUpDown), new PropertyMetadata(1d));

        readonly TextBox text = new TextBox { VerticalContentAlignment = VerticalAlignment.Center, TextAlignment = TextAlignment.Right };

        public NumericUpDown()
        {
            Maximum = 100;
            var up = new RepeatButton { Content = "\u25B2", FontSize = 6, Padding = new Thickness(2, 0, 2, 0) };
            var down = new RepeatButton { Content = "\u25BC", FontSize = 6, Padding = new Thickness(2, 0, 2, 0) };
            up.Click += (s, e) => Value = Math.Min(Maximum, Value + Increment);
            down.Click += (s, e) => Value = Math.Max(Minimum, Value - Increment);
            text.LostFocus += (s, e) => TakeText();
            // Only Enter is handled here; the toolkit's control also steps the value up and down
            // with the Up and Down keys.
            text.KeyDown += (s, e) => { if (e.Key == Key.Enter) TakeText(); };
            var buttons = new UniformGrid { Rows = 2, Columns = 1 };
            buttons.Children.Add(up);
            buttons.Children.Add(down);
            var panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Right);
            panel.Children.Add(buttons);
            panel.Children.Add(text);
            AddVisualChild(panel);
            AddLogicalChild(panel);
            root = panel;
            ShowValue();
        }

        readonly FrameworkElement root;

        public int DecimalPlaces
        {
            get { return (int)GetValue(DecimalPlacesProperty); }
            set { SetValue(DecimalPlacesProperty, value); }
        }

        public double Increment
        {
            get { return (double)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            ShowValue();
        }

        void ShowValue()
        {
            text.Text = Value.ToString("F" + Math.Max(0, DecimalPlaces), CultureInfo.CurrentCulture);
        }

        void TakeText()
        {
            double typed;
            if (double.TryParse(text.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out typed))
                Value = Math.Round(Math.Max(Minimum, Math.Min(Maximum, typed)), Math.Max(0, Math.Min(15, DecimalPlaces)));
            ShowValue();
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Media.Visual GetVisualChild(int index)
        {
            return root;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            root.Measure(constraint);
            return root.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            root.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }
    }
}
