/*
 * Holds what a user enters to register. Each property is validated as it is set and raises a
 * change notification so that bound views update. A setter acts only when the value really
 * changes: it validates the incoming value, stores it, then notifies. Password and ConfirmPassword
 * keep a shared mismatch error on ConfirmPassword up to date. A class-level rule checks the pair
 * again when the whole object is validated.
 */
namespace SilverlightBI.Login
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Whole-object validation calls the static method at the end of the class, so a mismatch is
    /// caught even when neither setter ran.
    /// </summary>
    [CustomValidation(typeof(RegistrationInfo), "ValidateMatchingOfPasswordAndConfirmPassword")]
    public class RegistrationInfo : BaseEntity
    { 
        private string _userName;
        private string _email;
        private string _password;
        private string _confirmPassword;

        public string UserName
        {
            // When no user name is set (null, empty or whitespace), the email is returned instead;
            // a UserName of "  " reads back as the current Email.
            get { return string.IsNullOrWhiteSpace(this._userName) ? this._email : this._userName; }

            set
            {
                if (!Equals(this._userName, value))
                {
                    // The incoming value is passed to validation before the field is assigned, so
                    // the check sees the new value rather than the stored one.
                    this.ValidateProperty("UserName", value);
                    this._userName = value;
                    this.RaisePropertyChanged("UserName");
                }
            }
        }

        [RegularExpression(@"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$",
            ErrorMessageResourceType = typeof (SilverlightBI.Resources.LocStrings),
            ErrorMessageResourceName = "ValidationErrorInvalidEmail")]
        [Required(
            ErrorMessageResourceType = typeof (SilverlightBI.Resources.LocStrings),
            ErrorMessageResourceName = "ValidationErrorRequiredField")]
        [Display(
            Name = "EmailLabel",
            ResourceType = typeof (SilverlightBI.Resources.LocStrings))]
        public string Email
        {
            get { return this._email; }

            set
            {
                if (!Equals(this._email, value))
                {
                    this.ValidateProperty("Email", value);
                    this._email = value;
                    this.RaisePropertyChanged("Email");
                }
            }
        }

        /// <summary>
        /// Passwords must be 4 to 50 characters long.
        /// </summary>
        [StringLength(50, MinimumLength = 4,
            ErrorMessageResourceType = typeof(SilverlightBI.Resources.LocStrings),
            ErrorMessageResourceName = "ValidationErrorBadPasswordLength")]
        [Required(
            ErrorMessageResourceType = typeof(SilverlightBI.Resources.LocStrings),
            ErrorMessageResourceName = "ValidationErrorRequiredField")]
        [Display(
            Name = "PasswordLabel",
            Description = "PasswordDescription",
            ResourceType = typeof(SilverlightBI.Resources.LocStrings))]
        public string Password
        {
            get { return this._password; }

            set
            {
                if (!Equals(this._password, value))
                {
                    this.ValidateProperty("Password", value);
                    // The mismatch error is cleared first so it goes away once the two values
                    // agree. For example, with a confirmation of "abcd", setting Password to
                    // "abcd" removes the error and does not add it back.
                    this.RemoveError("ConfirmPassword", "'Confirm Password' does not match 'Password'.");

                    // A null confirmation means none has been entered yet, so no mismatch is
                    // reported against it.
                    if (this._confirmPassword != null && !string.Equals(this._confirmPassword, value))
                    {
                        this.AddError("ConfirmPassword", "'Confirm Password' does not match 'Password'.");
                    }

                    this._password = value;
                    this.RaisePropertyChanged("Password");
                }
            }
        }

        [StringLength(50, MinimumLength = 4,
            ErrorMessageResourceType = typeof(SilverlightBI.Resources.LocStrings),
            ErrorMessageResourceName = "ValidationErrorBadPasswordLength")]
        [Required(
            ErrorMessageResourceType = typeof(SilverlightBI.Resources.LocStrings),
            ErrorMessageResourceName = "ValidationErrorRequiredField")]
        [Display(
            Name = "ConfirmPasswordLabel",
            ResourceType = typeof(SilverlightBI.Resources.LocStrings))]
        public string ConfirmPassword
        {
            get { return this._confirmPassword; }

            set
            {
                if (!Equals(this._confirmPassword, value))
                {
                    this.ValidateProperty("ConfirmPassword", value);

                    // The comparison uses the stored password. If Password is still null, any
                    // non-null confirmation differs and gets the error.
                    if (!string.Equals(this._password, value))
                    {
                        this.AddError("ConfirmPassword", "'Confirm Password' does not match 'Password'.");
                    }

                    this._confirmPassword = value;
                    this.RaisePropertyChanged("ConfirmPassword");
                }
            }
        }

        public static ValidationResult ValidateMatchingOfPasswordAndConfirmPassword(object value)
        {
            RegistrationInfo instance = value as RegistrationInfo;

            // A non-RegistrationInfo or null argument yields a failed result rather than an
            // exception.
            if (instance == null)
            {
                return new ValidationResult("Cannot cast the object to a RegistrationInfo.");
            }
            else if (!string.Equals(instance._password, instance._confirmPassword))
            {
                // The error is tied to the ConfirmPassword member name so it is reported against
                // that field rather than the whole object.
                return new ValidationResult("'Confirm Password' does not match 'Password'.", new string[] { "ConfirmPassword" });
            }

            return ValidationResult.Success;
        }
    }
}
