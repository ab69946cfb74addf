/*
 * Holds the user name, password and remember-me flag entered for a login as a bindable entity. The
 * user name and password setters pass each new value to the inherited ValidateProperty before
 * storing it, then raise a change notification. Their labels and required-field messages come from
 * LocStrings resources.
 */
using System.ComponentModel.DataAnnotations;
using SilverlightBI.Resources;

namespace SilverlightBI.Login
{
    public class LoginInfo : BaseEntity
    {
        #region Constructors
        public LoginInfo()
        {

        }
        #endregion

        #region Fields
        private string _userName;
        private string _password;
        private bool _rememberMe;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the UserName.
        /// </summary>
        [Display(Name = "EmailLabel", ResourceType = typeof(LocStrings))]
        [Required(ErrorMessageResourceName="ValidationErrorRequiredField", ErrorMessageResourceType = typeof(LocStrings))]
        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                // ReferenceEquals compares instances, not text, so a different string object with
                // the same characters still counts as a change and is validated and announced
                // again.
                if (!ReferenceEquals(_userName, value))
                {
                    // The name passed must match the property so the Required and Display
                    // attributes above apply, and validation runs before the field is overwritten.
                    ValidateProperty("UserName", value);
                    _userName = value;
                    RaisePropertyChanged("UserName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Password.
        /// </summary>
        [Display(Name = "PasswordLabel", ResourceType = typeof(LocStrings))]
        [Required(ErrorMessageResourceName="ValidationErrorRequiredField", ErrorMessageResourceType = typeof(LocStrings))]
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                // Unlike UserName, Equals compares string contents, so reassigning identical text
                // does nothing.
                if (!Equals(_password, value))
                {
                    ValidateProperty("Password", value);
                    _password = value;
                    RaisePropertyChanged("Password");
                }
            }
        }

        /// <summary>
        /// Gets or sets the RememberMe flag.
        /// </summary>
        [Display(Name = "RememberMeLabel", ResourceType = typeof(LocStrings))]
        public bool RememberMe
        {
            get
            {
                return _rememberMe;
            }
            set
            {
                // There is no validation here, so any true or false is stored, and only an actual
                // change raises the notification.
                if (!Equals(_rememberMe, value))
                {
                    _rememberMe = value;
                    RaisePropertyChanged("RememberMe");
                }
            }
        }
        #endregion
    }
}
