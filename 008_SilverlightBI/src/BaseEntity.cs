using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ValidationResult = System.ComponentModel.DataAnnotations.ValidationResult;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TeltaTia;

namespace SilverlightBI
{
    /// <summary>
    /// Base of the entities the forms bind to (LoginInfo, RegistrationInfo): change notification, the
    /// data annotations of a property checked as it is set (a broken rule throws ValidationException,
    /// which a binding with ValidatesOnExceptions shows), errors that a setter adds or removes itself
    /// (INotifyDataErrorInfo), and ValidateObject, which checks every rule of the entity (property and
    /// class rules) and lists the broken ones in the form's ValidationSummary.
    /// </summary>
    public abstract class BaseEntity : INotifyPropertyChanged, INotifyDataErrorInfo
    {
        private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Checks the property's data annotations against its new value (a broken one throws ValidationException). The
        /// errors the setter added for the earlier value go first: the setter adds again those its new value still breaks.
        /// </summary>
        protected void ValidateProperty(string propertyName, object value)
        {
            if (_errors.Remove(propertyName))
            {
                RaiseErrorsChanged(propertyName);
            }
            Validator.ValidateProperty(value, new ValidationContext(this, null, null) { MemberName = propertyName });
        }

        protected void AddError(string propertyName, string error)
        {
            List<string> errors;
            if (!_errors.TryGetValue(propertyName, out errors))
            {
                _errors[propertyName] = errors = new List<string>();
            }
            if (!errors.Contains(error))
            {
                errors.Add(error);
                RaiseErrorsChanged(propertyName);
            }
        }

        protected void RemoveError(string propertyName, string error)
        {
            List<string> errors;
            if (_errors.TryGetValue(propertyName, out errors) && errors.Remove(error))
            {
                if (errors.Count == 0)
                {
                    _errors.Remove(propertyName);
                }
                RaiseErrorsChanged(propertyName);
            }
        }

        private void RaiseErrorsChanged(string propertyName)
        {
            if (ErrorsChanged != null)
            {
                ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }

        public bool HasErrors
        {
            get { return _errors.Count > 0; }
        }

        public IEnumerable GetErrors(string propertyName)
        {
            List<string> errors;
            if (string.IsNullOrEmpty(propertyName))
            {
                return _errors.Values.SelectMany(x => x).ToList();
            }
            return _errors.TryGetValue(propertyName, out errors) ? errors : new List<string>();
        }

        /// <summary>
        /// The broken rules of the entity: its data annotations (every property and the class's own
        /// rules) and the errors its setters added, one result per message.
        /// </summary>
        public List<ValidationResult> GetValidationResults()
        {
            var results = new List<ValidationResult>();
            Validator.TryValidateObject(this, new ValidationContext(this, null, null), results, true);
            foreach (var pair in _errors)
            {
                foreach (var error in pair.Value)
                {
                    if (!results.Any(r => r.ErrorMessage == error && r.MemberNames.Contains(pair.Key)))
                    {
                        results.Add(new ValidationResult(error, new[] { pair.Key }));
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Checks the whole entity; the broken rules replace the errors shown by the ValidationSummary
        /// of the form (control, or the element named "ValidationSummary" in it). True when none is broken.
        /// </summary>
        public bool ValidateObject(FrameworkElement control)
        {
            var results = GetValidationResults();
            var summary = control as ValidationSummary ?? (control == null ? null : control.FindName("ValidationSummary") as ValidationSummary);
            if (summary != null)
            {
                summary.Errors.Clear();
                foreach (var result in results)
                {
                    string member = result.MemberNames.FirstOrDefault();
                    var source = member == null ? null : new ValidationSummaryItemSource(member, FindBoundControl(control, member));
                    summary.Errors.Add(new ValidationSummaryItem(result.ErrorMessage, member, member == null ? ValidationSummaryItemType.ObjectError : ValidationSummaryItemType.PropertyError, source, this));
                }
            }
            return results.Count == 0;
        }

        private Control FindBoundControl(FrameworkElement root, string propertyName)
        {
            foreach (var binding in root.GetBindings())
            {
                if (binding.BindingExpression.ParentBinding.Path != null && binding.BindingExpression.ParentBinding.Path.Path == propertyName)
                {
                    return binding.Element as Control;
                }
            }
            return null;
        }
    }
}
