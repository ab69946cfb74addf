// Stand-in for Silverlight's FrameworkElement.BindingValidationError on the SDK's ChildWindow: raised
// when a binding inside the window reports a validation error (WPF's Validation.Error, which bindings
// with NotifyOnValidationError raise).
namespace System.Windows.Controls
{
    public partial class ChildWindow
    {
        public event EventHandler<ValidationErrorEventArgs> BindingValidationError
        {
            add { Validation.AddErrorHandler(this, value); }
            remove { Validation.RemoveErrorHandler(this, value); }
        }
    }
}
