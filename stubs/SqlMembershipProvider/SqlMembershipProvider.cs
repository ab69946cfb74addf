// Stand-in for .NET Framework's System.Web.Security.SqlMembershipProvider, as the portal's
// web.config names it: Mono's provider does the work, but for two points where Mono's differs.
//  - ResetPassword: where no password question and answer are required, .NET resets without an
//    answer, while Mono's provider encodes the missing (null) answer and throws. The missing
//    answer goes on as an empty one, which the reset procedure does not check for such users.
//  - ChangePassword refuses an old password that holds a comma on Mono, so the temporary
//    passwords of ResetPassword (the portal changes them right away) are made without commas.
namespace SqlMembershipProviderStandIn
{
    public class SqlMembershipProvider : System.Web.Security.SqlMembershipProvider
    {
        public override string ResetPassword(string username, string passwordAnswer)
        {
            if (passwordAnswer == null && !RequiresQuestionAndAnswer)
                passwordAnswer = string.Empty;
            return base.ResetPassword(username, passwordAnswer);
        }

        public override string GeneratePassword()
        {
            string password;
            do password = base.GeneratePassword();
            while (password.IndexOf(',') >= 0);
            return password;
        }
    }
}
