using System.ComponentModel.DataAnnotations;
using System.Linq;
using SilverlightBI.Login;
using Xunit;

namespace SilverlightBI.Tests
{
    /// <summary>
    /// The rules of the log-in and registration forms' entities (LoginInfo, RegistrationInfo on
    /// BaseEntity), which the windows check before LoginHelper signs in or registers. LoginHelper itself
    /// holds its window in a field, so its type does not load without WPF.
    /// </summary>
    public class LoginFormsTests
    {
        [Fact]
        public void Registration_needs_an_email_and_matching_passwords_of_four_or_more_characters()
        {
            var info = new RegistrationInfo();
            Assert.Equal("Invalid email format.", Assert.Throws<ValidationException>(() => info.Email = "alice").Message);
            Assert.Equal("Password length is too short.", Assert.Throws<ValidationException>(() => info.Password = "abc").Message);

            info.Email = "alice@example.test";
            info.Password = "abcd#1";
            info.ConfirmPassword = "abcd#2";
            var broken = info.GetValidationResults();
            Assert.Equal("'Confirm Password' does not match 'Password'.", broken.Single().ErrorMessage);
            Assert.Equal("ConfirmPassword", broken.Single().MemberNames.Single());

            info.ConfirmPassword = "abcd#1";
            Assert.Empty(info.GetValidationResults());
            Assert.Equal("alice@example.test", info.UserName);
        }

        [Fact]
        public void Login_needs_a_user_name_and_a_password()
        {
            var info = new LoginInfo();
            Assert.Equal("This value is required.", Assert.Throws<ValidationException>(() => info.UserName = "").Message);
            Assert.Equal(new[] { "UserName", "Password" }, info.GetValidationResults().Select(r => r.MemberNames.Single()).ToArray());
        }
    }
}
