/*
 * Membership and role providers held in memory, plus a sign-in handler, for the hosted test site.
 * Any non-empty user name counts as an approved, unlocked user with any password. Only "admin"
 * passes a role check, and only for role names starting with "Administrador". Entrar issues the
 * forms cookie for the name in the query string; later requests carry that cookie and the
 * providers answer for that name. Operations the tests do not reach throw NotSupportedException.
 */
using System;
using System.Web;
using System.Web.Security;

namespace SyvaVia.Tests
{
    /// <summary>Provedor de usuários do site do teste das páginas do framework: qualquer nome é um usuário ativo.</summary>
    public class MembrosMemoria : MembershipProvider
    {
        public override string ApplicationName { get; set; } = "/";
        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            // An empty or null name gives null. Otherwise the name is also the provider key and
            // the e-mail prefix, and the user is approved and not locked out.
            return string.IsNullOrEmpty(username) ? null : new MembershipUser(Name, username, username, username + "@condominio.example", "", "", true, false, DateTime.Today, DateTime.Now, DateTime.Now, DateTime.Today, DateTime.MinValue);
        }
        /// <summary>
        /// A key that is not a string becomes null and so gives no user.
        /// </summary>
        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline) { return GetUser(providerUserKey as string, userIsOnline); }
        /// <summary>
        /// The password is never checked; only the name must be non-empty.
        /// </summary>
        public override bool ValidateUser(string username, string password) { return !string.IsNullOrEmpty(username); }
        public override bool EnablePasswordRetrieval => false;
        public override bool EnablePasswordReset => false;
        public override bool RequiresQuestionAndAnswer => false;
        public override int MaxInvalidPasswordAttempts => 5;
        public override int PasswordAttemptWindow => 10;
        public override bool RequiresUniqueEmail => false;
        /// <summary>
        /// Hashed is only reported as the format; this provider keeps no passwords.
        /// </summary>
        public override MembershipPasswordFormat PasswordFormat => MembershipPasswordFormat.Hashed;
        public override int MinRequiredPasswordLength => 1;
        public override int MinRequiredNonAlphanumericCharacters => 0;
        public override string PasswordStrengthRegularExpression => "";
        /// <summary>
        /// Every write or search operation below throws NotSupportedException instead of faking a
        /// result.
        /// </summary>
        public override bool ChangePassword(string username, string oldPassword, string newPassword) { throw new NotSupportedException(); }
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) { throw new NotSupportedException(); }
        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status) { throw new NotSupportedException(); }
        public override bool DeleteUser(string username, bool deleteAllRelatedData) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        /// <summary>
        /// Always reports one user online, whatever the real sessions are.
        /// </summary>
        public override int GetNumberOfUsersOnline() { return 1; }
        public override string GetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override string GetUserNameByEmail(string email) { throw new NotSupportedException(); }
        public override string ResetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override bool UnlockUser(string userName) { throw new NotSupportedException(); }
        public override void UpdateUser(MembershipUser user) { throw new NotSupportedException(); }
    }

    /// <summary>Provedor de papéis do site do teste das páginas do framework: só o usuário admin é administrador.</summary>
    public class PapeisMemoria : RoleProvider
    {
        public override string ApplicationName { get; set; } = "/";
        /// <summary>
        /// The user name is checked first, so for any other user the role name is not examined.
        /// </summary>
        public override bool IsUserInRole(string username, string roleName) { return username == "admin" && roleName.StartsWith("Administrador"); }
        /// <summary>
        /// Always empty, even for admin, so only IsUserInRole shows admin as an administrator.
        /// </summary>
        public override string[] GetRolesForUser(string username) { return new string[0]; }
        /// <summary>
        /// No role exists for this provider, including the Administrador ones that IsUserInRole
        /// accepts.
        /// </summary>
        public override bool RoleExists(string roleName) { return false; }
        public override void AddUsersToRoles(string[] usernames, string[] roleNames) { throw new NotSupportedException(); }
        public override void CreateRole(string roleName) { throw new NotSupportedException(); }
        public override bool DeleteRole(string roleName, bool throwOnPopulatedRole) { throw new NotSupportedException(); }
        /// <summary>
        /// Role queries return empty arrays instead of throwing, unlike the write operations.
        /// </summary>
        public override string[] FindUsersInRole(string roleName, string usernameToMatch) { return new string[0]; }
        public override string[] GetAllRoles() { return new string[0]; }
        public override string[] GetUsersInRole(string roleName) { return new string[0]; }
        public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames) { throw new NotSupportedException(); }
    }

    /// <summary>Página de entrada do site do teste das páginas do framework: autentica o usuário pedido (cookie do Forms).</summary>
    public class Entrar : IHttpHandler
    {
        public bool IsReusable => true;
        public void ProcessRequest(HttpContext context)
        {
            // No password is checked. The false argument makes the cookie non-persistent, so it
            // lasts only as long as the client's CookieContainer.
            FormsAuthentication.SetAuthCookie(context.Request.QueryString["usuario"], false);
            context.Response.Write("ok");
        }
    }
}
