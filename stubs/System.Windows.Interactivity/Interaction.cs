// Stand-in for the Blend SDK's Interaction and attachable collections (System.Windows.Interactivity): the triggers
// attached to an element (Interaction.Triggers in XAML). The collection is made on first read and attached to the
// element, so each trigger added to it attaches to the element and each action to the trigger's element. Triggers and
// actions are Freezables in Freezable collections that are the values of dependency properties: their bindings take
// the element's DataContext and names.
using System.Collections.Specialized;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    public static class Interaction
    {
        // Registered under another name than Triggers, so that XAML reads the collection through GetTriggers (which
        // makes and attaches it) and adds to it, rather than setting a new one.
        static readonly DependencyProperty TriggersProperty =
            DependencyProperty.RegisterAttached("ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), null);

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection();
                obj.SetValue(TriggersProperty, triggers);
                triggers.Attach(obj);
            }
            return triggers;
        }
    }

    /// <summary>An object attached to one element at a time: a trigger or an action.</summary>
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }
        void Attach(DependencyObject dependencyObject);
        void Detach();
    }

    /// <summary>Attaches its items to the element it is attached to, as they are added, and detaches removed ones.</summary>
    public abstract class AttachableCollection<T> : FreezableCollection<T> where T : DependencyObject, IAttachedObject
    {
        protected AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += (s, e) =>
            {
                if (this.AssociatedObject == null)
                    return;
                if (e.OldItems != null)
                    foreach (T item in e.OldItems)
                        item.Detach();
                if (e.NewItems != null)
                    foreach (T item in e.NewItems)
                        item.Attach(this.AssociatedObject);
            };
        }

        public DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            this.AssociatedObject = dependencyObject;
            foreach (T item in this)
                item.Attach(dependencyObject);
        }

        public void Detach()
        {
            foreach (T item in this)
                item.Detach();
            this.AssociatedObject = null;
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(this.GetType());
        }
    }

    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
    }

    public sealed class TriggerActionCollection : AttachableCollection<TriggerAction>
    {
    }

    /// <summary>The base of Interaction's objects: attached to one element, made again by type when cloned.</summary>
    public abstract class AttachedObject : Animatable, IAttachedObject
    {
        public DependencyObject AssociatedObject { get; private set; }

        public virtual void Attach(DependencyObject dependencyObject)
        {
            this.AssociatedObject = dependencyObject;
            this.OnAttached();
        }

        public virtual void Detach()
        {
            this.OnDetaching();
            this.AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(this.GetType());
        }
    }
}
