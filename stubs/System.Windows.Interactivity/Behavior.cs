// Stands in for the Blend SDK's System.Windows.Interactivity.Behavior<T>: a behaviour attached to one object of
// type T, whose OnAttached/OnDetaching the subclass overrides.
namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        /// <summary>The object the behaviour is attached to (null while detached).</summary>
        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            if (this.AssociatedObject != null)
                throw new InvalidOperationException("The behavior is already attached.");
            this.AssociatedObject = dependencyObject as T ?? throw new InvalidOperationException("The behavior attaches to " + typeof(T).Name + " only.");
            this.OnAttached();
        }

        public void Detach()
        {
            if (this.AssociatedObject == null)
                return;
            this.OnDetaching();
            this.AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
