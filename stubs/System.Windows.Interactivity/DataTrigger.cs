// Stand-in for a Blend DataTrigger as the client's XAML names it (System.Windows.Interactivity): it holds while the
// value of Binding equals Value (as objects, or as text ignoring case). Its actions run each time Binding or Value
// changes into a match; each EventSetter of Setters runs its EventTrigger.Handler action when the element raises the
// setter's event while the trigger holds.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;

namespace System.Windows.Interactivity
{
    public class DataTrigger : TriggerBase
    {
        public static readonly DependencyProperty BindingProperty = DependencyProperty.Register("Binding", typeof(object), typeof(DataTrigger),
            new PropertyMetadata(null, OnConditionChanged));

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(DataTrigger),
            new PropertyMetadata(null, OnConditionChanged));

        // The setters' actions, held here so that their bindings take the element's DataContext.
        static readonly DependencyProperty HandlersProperty =
            DependencyProperty.Register("Handlers", typeof(TriggerActionCollection), typeof(DataTrigger), null);

        readonly List<KeyValuePair<RoutedEvent, Delegate>> hooked = new List<KeyValuePair<RoutedEvent, Delegate>>();

        public DataTrigger()
        {
            this.Setters = new Collection<SetterBase>();
            this.SetValue(HandlersProperty, new TriggerActionCollection());
        }

        public object Binding
        {
            get { return this.GetValue(BindingProperty); }
            set { this.SetValue(BindingProperty, value); }
        }

        public object Value
        {
            get { return this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        public Collection<SetterBase> Setters { get; private set; }

        TriggerActionCollection Handlers
        {
            get { return (TriggerActionCollection)this.GetValue(HandlersProperty); }
        }

        public bool IsMatch
        {
            get
            {
                object bound = this.Binding, value = this.Value;
                if (Equals(bound, value))
                    return true;
                // The text comparison ignores case, so "on" matches "ON". Blend's DataTrigger
                // compares with its Comparison property, which is Equal by default, so strings
                // there match only with the same case.
                return bound != null && value != null
                    && string.Equals(Convert.ToString(bound, CultureInfo.InvariantCulture), Convert.ToString(value, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
            }
        }

        static void OnConditionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var trigger = (DataTrigger)d;
            if (trigger.AssociatedObject != null && trigger.IsMatch)
                trigger.InvokeActions(e);
        }

        protected override void OnAttached()
        {
            this.Handlers.Attach(this.AssociatedObject);
            var element = this.AssociatedObject as UIElement;
            if (element == null)
                return;
            foreach (SetterBase setter in this.Setters)
            {
                var eventSetter = setter as EventSetter;
                TriggerAction action = eventSetter == null ? null : EventTrigger.GetHandler(eventSetter);
                if (action == null || eventSetter.Event == null)
                    continue;
                this.Handlers.Add(action);
                var runner = new SetterRunner { Trigger = this, Action = action };
                Delegate handler = Delegate.CreateDelegate(eventSetter.Event.HandlerType, runner, SetterRunner.RunMethod);
                element.AddHandler(eventSetter.Event, handler);
                this.hooked.Add(new KeyValuePair<RoutedEvent, Delegate>(eventSetter.Event, handler));
            }
        }

        protected override void OnDetaching()
        {
            var element = this.AssociatedObject as UIElement;
            foreach (var pair in this.hooked)
                element.RemoveHandler(pair.Key, pair.Value);
            this.hooked.Clear();
            this.Handlers.Clear();
            this.Handlers.Detach();
        }

        sealed class SetterRunner
        {
            internal static readonly MethodInfo RunMethod = typeof(SetterRunner).GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Instance);

            internal DataTrigger Trigger;
            internal TriggerAction Action;

            void Run(object sender, RoutedEventArgs e)
            {
                if (this.Trigger.IsMatch)
                    this.Action.CallInvoke(e);
            }
        }
    }
}
