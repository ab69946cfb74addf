// Stand-in for the Silverlight SDK's ValidationSummary (System.Windows.Controls.Data.Input): the list of
// a form's validation errors. It gathers the binding errors of the elements around it (WPF's
// Validation.Error, raised by bindings with NotifyOnValidationError) as property errors, and callers
// add or clear items through Errors. HasDisplayedErrors tells whether it shows any; it is hidden while
// it shows none.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace System.Windows.Controls
{
    public enum ValidationSummaryItemType
    {
        ObjectError = 1,
        PropertyError = 2,
        Error = ObjectError,
    }

    public class ValidationSummaryItemSource
    {
        public ValidationSummaryItemSource(string propertyName)
            : this(propertyName, null)
        {
        }

        public ValidationSummaryItemSource(string propertyName, Control control)
        {
            PropertyName = propertyName;
            Control = control;
        }

        public string PropertyName { get; private set; }

        public Control Control { get; private set; }
    }

    public class ValidationSummaryItem
    {
        public ValidationSummaryItem(string message)
            : this(message, null, ValidationSummaryItemType.ObjectError, null, null)
        {
        }

        public ValidationSummaryItem(string message, string messageHeader, ValidationSummaryItemType itemType, ValidationSummaryItemSource source, object context)
        {
            Message = message;
            MessageHeader = messageHeader;
            ItemType = itemType;
            Context = context;
            Sources = new ObservableCollection<ValidationSummaryItemSource>();
            if (source != null)
                Sources.Add(source);
        }

        public string Message { get; set; }

        public string MessageHeader { get; set; }

        public ValidationSummaryItemType ItemType { get; set; }

        public object Context { get; set; }

        public ObservableCollection<ValidationSummaryItemSource> Sources { get; private set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(MessageHeader) ? Message : MessageHeader + ": " + Message;
        }
    }

    public class ValidationSummary : ItemsControl
    {
        readonly ObservableCollection<ValidationSummaryItem> errors = new ObservableCollection<ValidationSummaryItem>();
        FrameworkElement target;

        public ValidationSummary()
        {
            ItemsSource = errors;
            Foreground = System.Windows.Media.Brushes.DarkRed;
            Visibility = Visibility.Collapsed;
            errors.CollectionChanged += (s, e) => Visibility = errors.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            Loaded += (s, e) => Attach();
            Unloaded += (s, e) => Detach();
        }

        public ObservableCollection<ValidationSummaryItem> Errors
        {
            get { return errors; }
        }

        public bool HasDisplayedErrors
        {
            get { return errors.Count > 0; }
        }

        void Attach()
        {
            Detach();
            // Only the direct Parent is watched, whereas the Silverlight control has a Target
            // property, defaulting to the parent, that picks the element to watch.
            target = Parent as FrameworkElement;
            if (target != null)
                Validation.AddErrorHandler(target, OnValidationError);
        }

        void Detach()
        {
            if (target != null)
                Validation.RemoveErrorHandler(target, OnValidationError);
            target = null;
        }

        void OnValidationError(object sender, ValidationErrorEventArgs e)
        {
            string message = e.Error.ErrorContent as string ?? (e.Error.Exception != null ? (e.Error.Exception.InnerException ?? e.Error.Exception).Message : Convert.ToString(e.Error.ErrorContent));
            var element = e.OriginalSource as Control;
            var expression = e.Error.BindingInError as System.Windows.Data.BindingExpression;
            string property = expression != null && expression.ParentBinding.Path != null ? expression.ParentBinding.Path.Path : null;
            var existing = errors.FirstOrDefault(i => i.ItemType == ValidationSummaryItemType.PropertyError && i.Message == message && i.Sources.Any(x => x.Control == element));
            if (e.Action == ValidationErrorEventAction.Added && existing == null)
                errors.Add(new ValidationSummaryItem(message, property, ValidationSummaryItemType.PropertyError, new ValidationSummaryItemSource(property, element), element));
            else if (e.Action == ValidationErrorEventAction.Removed && existing != null)
                errors.Remove(existing);
        }
    }
}
