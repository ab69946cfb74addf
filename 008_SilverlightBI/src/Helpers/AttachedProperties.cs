using System.Linq;
using System.Windows;
using System.Windows.Interactivity;
using TriggerBase = System.Windows.Interactivity.TriggerBase;

namespace TeltaTia.Controls.AttachedProperties
{
    /// <summary>
    /// The attached properties of the client's XAML (TeltaTia:AttachedProperties). InvokeCommand, set on a trigger of
    /// Interaction.Triggers, is the name of a command that the trigger runs when it fires: the ICommand property of that
    /// name, or of that name with "Command", of the trigger's element or of its DataContext (an InvokeCommandAction
    /// with that CommandName among the trigger's actions, replaced when the name changes).
    /// </summary>
    public static class AttachedProperties
    {
        public static readonly DependencyProperty InvokeCommandProperty = DependencyProperty.RegisterAttached("InvokeCommand", typeof(string),
            typeof(AttachedProperties), new PropertyMetadata(null, OnInvokeCommandChanged));

        public static string GetInvokeCommand(DependencyObject obj)
        {
            return (string)obj.GetValue(InvokeCommandProperty);
        }

        public static void SetInvokeCommand(DependencyObject obj, string value)
        {
            obj.SetValue(InvokeCommandProperty, value);
        }

        static void OnInvokeCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var trigger = d as TriggerBase;
            if (trigger == null)
                return;
            var old = trigger.Actions.OfType<InvokeCommandAction>().FirstOrDefault(a => a.Command == null && a.CommandName == (string)e.OldValue);
            if (old != null)
                trigger.Actions.Remove(old);
            if (!string.IsNullOrEmpty((string)e.NewValue))
                trigger.Actions.Add(new InvokeCommandAction { CommandName = (string)e.NewValue });
        }
    }
}
