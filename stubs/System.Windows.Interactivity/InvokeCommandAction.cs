// Stand-in for the Blend SDK's InvokeCommandAction (System.Windows.Interactivity): executes Command, or the command
// that CommandName names (an ICommand property of that name, or of that name with "Command", on the element the
// action is attached to or else on its DataContext), with CommandParameter when one is set, else with the trigger's
// parameter, when the command can execute it.
using System.Windows.Input;

namespace System.Windows.Interactivity
{
    public class InvokeCommandAction : TriggerAction
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(InvokeCommandAction), null);

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(InvokeCommandAction), null);

        public ICommand Command
        {
            get { return (ICommand)this.GetValue(CommandProperty); }
            set { this.SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return this.GetValue(CommandParameterProperty); }
            set { this.SetValue(CommandParameterProperty, value); }
        }

        public string CommandName { get; set; }

        protected override void Invoke(object parameter)
        {
            ICommand command = this.Command ?? this.FindCommand();
            object argument = this.ReadLocalValue(CommandParameterProperty) == DependencyProperty.UnsetValue ? parameter : this.CommandParameter;
            if (command != null && command.CanExecute(argument))
                command.Execute(argument);
        }

        ICommand FindCommand()
        {
            if (string.IsNullOrEmpty(this.CommandName))
                return null;
            var element = this.AssociatedObject as FrameworkElement;
            foreach (object owner in new[] { this.AssociatedObject, element != null ? element.DataContext : null })
                foreach (string name in new[] { this.CommandName, this.CommandName + "Command" })
                {
                    var property = owner == null ? null : owner.GetType().GetProperty(name);
                    if (property != null && typeof(ICommand).IsAssignableFrom(property.PropertyType) && property.GetIndexParameters().Length == 0)
                        return (ICommand)property.GetValue(owner, null);
                }
            return null;
        }
    }
}
