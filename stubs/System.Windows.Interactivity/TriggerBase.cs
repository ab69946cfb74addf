// Stand-in for the Blend SDK's TriggerBase and TriggerAction (System.Windows.Interactivity): a trigger runs its
// actions (its XAML content) with a parameter when its condition occurs; an action does its work in Invoke.
using System.Windows.Markup;

namespace System.Windows.Interactivity
{
    [ContentProperty("Actions")]
    public abstract class TriggerBase : AttachedObject
    {
        static readonly DependencyProperty ActionsProperty =
            DependencyProperty.Register("Actions", typeof(TriggerActionCollection), typeof(TriggerBase), null);

        protected TriggerBase()
        {
            this.SetValue(ActionsProperty, new TriggerActionCollection());
        }

        public TriggerActionCollection Actions
        {
            get { return (TriggerActionCollection)this.GetValue(ActionsProperty); }
        }

        public override void Attach(DependencyObject dependencyObject)
        {
            base.Attach(dependencyObject);
            this.Actions.Attach(dependencyObject);
        }

        public override void Detach()
        {
            this.Actions.Detach();
            base.Detach();
        }

        protected void InvokeActions(object parameter)
        {
            foreach (TriggerAction action in this.Actions)
                action.CallInvoke(parameter);
        }
    }

    public abstract class TriggerAction : AttachedObject
    {
        internal void CallInvoke(object parameter)
        {
            if (this.AssociatedObject != null)
                this.Invoke(parameter);
        }

        protected abstract void Invoke(object parameter);
    }
}
