// Stand-in for .NET Framework's System.Web.Security.SqlMembershipProvider, as the portal's
// web.config names it: Mono's provider does the work, but for two points where Mono's differs.
//  - ResetPassword: where no password question and answer are required, .NET resets without an
//    answer (the reset procedure gets none and checks none), while Mono's provider always sends
//    the encoded answer (and throws on a missing one), which the procedure checks against the
//    stored one. Here such a reset calls the procedure without an answer; the user's password
//    format and salt, the connection and the encoding are Mono's provider's own.
//  - ChangePassword refuses an old password that holds a comma on Mono, so the temporary
//    passwords of ResetPassword (the portal changes them right away) are made without commas.
using System;
using System.Configuration.Provider;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Web.Security;

namespace SqlMembershipProviderStandIn
{
    public class SqlMembershipProvider : System.Web.Security.SqlMembershipProvider
    {
        public override string ResetPassword(string username, string passwordAnswer)
        {
            if (RequiresQuestionAndAnswer || !EnablePasswordReset)
                return base.ResetPassword(username, passwordAnswer);
            object info = MonoCall("GetPasswordInfo", username);
            if (info == null)
                throw new ProviderException(username + " is not found in the membership database");
            var format = (MembershipPasswordFormat)info.GetType().GetProperty("PasswordFormat").GetValue(info, null);
            var salt = (string)info.GetType().GetProperty("PasswordSalt").GetValue(info, null);
            string password = GeneratePassword();
            using (var connection = (DbConnection)MonoCall("CreateConnection"))
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "aspnet_Membership_ResetPassword";
                AddParameter(command, "@ApplicationName", ApplicationName);
                AddParameter(command, "@UserName", username);
                AddParameter(command, "@NewPassword", MonoCall("EncodePassword", password, format, salt));
                AddParameter(command, "@MaxInvalidPasswordAttempts", MaxInvalidPasswordAttempts);
                AddParameter(command, "@PasswordAttemptWindow", PasswordAttemptWindow);
                AddParameter(command, "@PasswordSalt", salt);
                AddParameter(command, "@CurrentTimeUtc", DateTime.UtcNow);
                AddParameter(command, "@PasswordFormat", (int)format);
                DbParameter returnValue = AddParameter(command, "@ReturnVal", null);
                returnValue.Direction = ParameterDirection.ReturnValue;
                returnValue.DbType = DbType.Int32;
                command.ExecuteNonQuery();
                switch ((int)returnValue.Value)
                {
                    case 0: return password;
                    case 99: throw new MembershipPasswordException("The user account is currently locked out");
                    default: throw new ProviderException("Failed to reset password");
                }
            }
        }

        public override string GeneratePassword()
        {
            string password;
            do password = base.GeneratePassword();
            while (password.IndexOf(',') >= 0);
            return password;
        }

        object MonoCall(string method, params object[] args)
        {
            return typeof(System.Web.Security.SqlMembershipProvider).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, args);
        }

        static DbParameter AddParameter(DbCommand command, string name, object value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value;
            command.Parameters.Add(parameter);
            return parameter;
        }
    }
}
