// Stand-in for the Blend SDK's EventTrigger (System.Windows.Interactivity): runs its actions, with the event's
// arguments, when the element it is attached to (or the element named SourceName in its names, found once it is
// loaded) raises the event named EventName. The attached Handler is the action an EventSetter of a DataTrigger runs.
using System.Reflection;
using System.Runtime.CompilerServices;

namespace System.Windows.Interactivity
{
    public class EventTrigger : TriggerBase
    {
        public static readonly DependencyProperty EventNameProperty = DependencyProperty.Register("EventName", typeof(string), typeof(EventTrigger),
            new PropertyMetadata("Loaded", (d, e) => ((EventTrigger)d).Hook()));

        public static readonly DependencyProperty SourceNameProperty = DependencyProperty.Register("SourceName", typeof(string), typeof(EventTrigger),
            new PropertyMetadata(null, (d, e) => ((EventTrigger)d).Hook()));

        static readonly MethodInfo OnEventMethod = typeof(EventTrigger).GetMethod("OnEvent", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly ConditionalWeakTable<object, TriggerAction> Handlers = new ConditionalWeakTable<object, TriggerAction>();

        object source;
        EventInfo hooked;
        Delegate handler;

        public string EventName
        {
            get { return (string)this.GetValue(EventNameProperty); }
            set { this.SetValue(EventNameProperty, value); }
        }

        public string SourceName
        {
            get { return (string)this.GetValue(SourceNameProperty); }
            set { this.SetValue(SourceNameProperty, value); }
        }

        public static TriggerAction GetHandler(object setter)
        {
            TriggerAction action;
            return Handlers.TryGetValue(setter, out action) ? action : null;
        }

        public static void SetHandler(object setter, TriggerAction action)
        {
            Handlers.Remove(setter);
            Handlers.Add(setter, action);
        }

        protected override void OnAttached()
        {
            var element = this.AssociatedObject as FrameworkElement;
            if (!string.IsNullOrEmpty(this.SourceName) && element != null && !element.IsLoaded)
                element.Loaded += this.OnAssociatedObjectLoaded;
            else
                this.Hook();
        }

        protected override void OnDetaching()
        {
            var element = this.AssociatedObject as FrameworkElement;
            if (element != null)
                element.Loaded -= this.OnAssociatedObjectLoaded;
            this.Unhook();
        }

        void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            ((FrameworkElement)sender).Loaded -= this.OnAssociatedObjectLoaded;
            this.Hook();
        }

        void Hook()
        {
            this.Unhook();
            if (this.AssociatedObject == null || string.IsNullOrEmpty(this.EventName))
                return;
            var element = this.AssociatedObject as FrameworkElement;
            object target = string.IsNullOrEmpty(this.SourceName) ? this.AssociatedObject : element != null ? element.FindName(this.SourceName) : null;
            for (Type type = target == null ? null : target.GetType(); type != null && this.hooked == null; type = type.BaseType)
                this.hooked = type.GetEvent(this.EventName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            // An event that no type of the source declares leaves the trigger unhooked, and
            // nothing is reported. Blend's EventTrigger throws an ArgumentException naming the
            // event and the type instead.
            if (this.hooked == null)
                return;
            this.handler = Delegate.CreateDelegate(this.hooked.EventHandlerType, this, OnEventMethod);
            this.hooked.AddEventHandler(target, this.handler);
            this.source = target;
        }

        void Unhook()
        {
            if (this.hooked != null)
                this.hooked.RemoveEventHandler(this.source, this.handler);
            this.hooked = null;
            this.handler = null;
            this.source = null;
        }

        void OnEvent(object sender, EventArgs e)
        {
            this.InvokeActions(e);
        }
    }
}
