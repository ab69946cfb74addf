// Stand-in for the Silverlight Toolkit's TimePicker (System.Windows.Controls, assembly
// System.Windows.Controls.Input.Toolkit): a text box showing the time of day of Value ("HH:mm"); a time typed
// into it (on losing the focus or on Enter) sets Value's time of day, keeping its date; text that is no time
// puts the value back.
using System.Globalization;
using System.Windows.Input;

namespace System.Windows.Controls
{
    public class TimePicker : ContentControl
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(DateTime?), typeof(TimePicker), new PropertyMetadata(null, (d, e) => ((TimePicker)d).ShowValue()));

        readonly TextBox text = new TextBox { VerticalContentAlignment = VerticalAlignment.Center };

        public TimePicker()
        {
            text.LostFocus += (s, e) => TakeText();
            text.KeyDown += (s, e) => { if (e.Key == Key.Enter) TakeText(); };
            Content = text;
        }

        public DateTime? Value
        {
            get { return (DateTime?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        void ShowValue()
        {
            text.Text = Value.HasValue ? Value.Value.ToString("HH:mm", CultureInfo.CurrentCulture) : string.Empty;
        }

        void TakeText()
        {
            DateTime time;
            if (DateTime.TryParse(text.Text, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out time))
                Value = (Value ?? DateTime.Today).Date + time.TimeOfDay;
            else
                ShowValue();
        }
    }
}
