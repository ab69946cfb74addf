using System;
using System.Collections.Generic;
using System.Web.Security;
using System.DirectoryServices;
using System.Security.Principal;
using System.Web;
using System.Web.UI;
using System.Data.SqlClient;
using System.Diagnostics;
using BIPortal.Library;
using System.Web.Configuration;
using System.Xml;
using System.IO;


namespace BIPortal
{
    /// <summary>
    /// ADSQLRoleProvider class allows the mixed use of AD and SQLdb roles
    /// </summary>
    public class ADSQLRoleProvider : SqlRoleProvider
    {
        /// <summary>
        /// Runs once per application domain. parseLocationSection returns null when there is no
        /// current request, so these fields can be null if the type is first used outside a
        /// request.
        /// </summary>
        static ADSQLRoleProvider()
        {
            _AdminAuthorizationSection = parseLocationSection("Admin");
            _CustomerAdminAuthorizationSection = parseLocationSection("CustomerLevelAdmin");
            _PublicReportsAdminAuthorizationSection = parseLocationSection("PublicReportsAdmin");
            _SharedReportsAdminAuthorizationSection = parseLocationSection("SharedReportsAdmin");
        }

        static AuthorizationSection _AdminAuthorizationSection;
        static AuthorizationSection _CustomerAdminAuthorizationSection;
        static AuthorizationSection _PublicReportsAdminAuthorizationSection;
        static AuthorizationSection _SharedReportsAdminAuthorizationSection;

        // strings for application names in the application event log
        internal static string SourceApp = "BIPortal"; 

        /// <summary>
        /// Directly assigned SQL roles are checked first. Otherwise the merged list is searched,
        /// ignoring case. For the current Windows user, GetRolesForUser may also write to the role
        /// store.
        /// </summary>
        public override bool IsUserInRole(string username, string roleName)
        {
            // check the objects roles first - then the objects groups

            // check the directly assigned roles...
            if (base.IsUserInRole(username, roleName)) { return true; }

            // get the roles for all the groups to which the object belongs
            List<string> roles = new List<string>(GetRolesForUser(username));

            // find the specified role
            return !string.IsNullOrEmpty(roles.Find(delegate(string x) { return string.Equals(x, roleName, StringComparison.OrdinalIgnoreCase); }));
        }

        /// <summary>
        /// Merges SQL roles, the user's AD groups and the implied administrator levels. For the
        /// current Windows user it also adds or removes the four administrator roles in SQL so they
        /// match the web.config location rules.
        /// </summary>
        [DebuggerStepThrough]
        public override string[] GetRolesForUser(string username)
        {
            List<string> roles = new List<string>();

            // Get the initial list of roles for the user (basically only those in the SQLdb)           
            List<string> userSqlRoles = new List<string>(base.GetRolesForUser(username));
            // Only the non-Windows branch returns this sorted list. There the implied roles are
            // appended after it, unsorted.
            userSqlRoles.Sort();

            // check to see if we're using Windows auth and if the specified username is the same as the HttpContext.Current user.
            // since we cannot get AD groups for anything else, so this check is a safeguard to make sure role definitions are only
            // added when it's the currenlt logged in user. (currently only used for role retrieval, but could be useful if we need it for retrieving auth for another user)
            if (Global.IsWindowsAuthentication && string.Equals(username, HttpContext.Current.User.Identity.Name, StringComparison.OrdinalIgnoreCase))
            {
                // get all the logged in user's AD groups
                List<string> userADGroups = new List<string>(getUserADGroups(HttpContext.Current.User.Identity));

                // sets the memberships based on the web.config Location section(s).
                Object[,] locationSections = new Object[,] { { _AdminAuthorizationSection, "BI Portal Administrators" }
                                                              , { _CustomerAdminAuthorizationSection, "Customer Administrators" }
                                                              , { _PublicReportsAdminAuthorizationSection, "Public Reports Administrators" }  
                                                              , { _SharedReportsAdminAuthorizationSection, "Shared Reports Administrators" }  
                                                            }; 
                // Indexes must match the rows of locationSections above.
                foreach (Int32 i in new int[] { 0, 1, 2, 3 })
                {
                    AuthorizationSection authSection = locationSections[i, 0] as AuthorizationSection;
                    string roleName = locationSections[i, 1] as string;

                    // Adds or removes roleName inside userADGroups itself, so the role name acts
                    // as a pseudo-group for the Contains checks below. These checks are
                    // case-sensitive.
                    checkLocationSectionForRole(userADGroups, authSection, username, roleName);

                    // Adds the membership only when it is absent, because the base SqlRoleProvider
                    // rejects adding a user to a role they already hold.
                    if (userADGroups.Contains(roleName) && !userSqlRoles.Contains(roleName))
                    {
                        // if the roledefinition is not in the userSQLRoles, then only add it so we can avoid multiple roles being related to the same AD group
                        string[] email = { username };
                        string[] roleToAdd = { roleName };
                        base.AddUsersToRoles(email, roleToAdd);
                    }
                    else if (!userADGroups.Contains(roleName) && userSqlRoles.Contains(roleName))
                    {
                        // The location rules no longer grant this role, so the stored SQL
                        // membership is dropped.
                        string[] email = { username };
                        string[] roleToRemove = { roleName };
                        base.RemoveUsersFromRoles(email, roleToRemove);
                    }
                }                

                // Re-read after the adds and removes. The three checks below must stay in this
                // order so the levels cascade: BI Portal Administrators also gains Customer, then
                // Public Reports, then Shared Reports Administrators.
                userSqlRoles = new List<string>(base.GetRolesForUser(username));

                // if the user is a BI Portal Admin, but not assigned to Customer Administrator, add Customer Administrator to the administrator's assigned roles.
                if ((userSqlRoles.Contains("BI Portal Administrators")) && (!userSqlRoles.Contains("Customer Administrators"))) { userSqlRoles.Add("Customer Administrators"); }
                // if the user is a Customer Administrator, but not assigned to Public Reports Administrator, add Public Reports Administrator to the administrator's assigned roles.
                if ((userSqlRoles.Contains("Customer Administrators")) && (!userSqlRoles.Contains("Public Reports Administrators"))) { userSqlRoles.Add("Public Reports Administrators"); }
                // if the user is a Public Reports Administrator, but not assigned to Shared Reports Administrator, add Shared Reports Administrator to the administrator's assigned roles.
                if ((userSqlRoles.Contains("Public Reports Administrators")) && (!userSqlRoles.Contains("Shared Reports Administrators"))) { userSqlRoles.Add("Shared Reports Administrators"); }

                // Result order is sorted SQL roles, then sorted AD groups not already listed.
                // Example: SQL {B, A} and groups {C, A} give A, B, C.
                if (userSqlRoles.Count > 0)
                {
                    userSqlRoles.Sort();
                    roles.AddRange(userSqlRoles);
                }

                if (userADGroups.Count > 0)
                {
                    userADGroups.Sort();
                    if (roles.Count > 0)
                    {
                        // Contains is case-sensitive, so a group differing from a role only in
                        // case appears twice.
                        foreach(string s in userADGroups)
                            if (!roles.Contains(s)) { roles.Add(s); }
                    }
                    else
                    {
                        roles.AddRange(userADGroups);
                    }
                }

            }
            else
            {
                
                // if the user is a BI Portal Admin, but not assigned to Customer Administrator, add Customer Administrator to the administrator's assigned roles.
                if ((userSqlRoles.Contains("BI Portal Administrators")) && (!userSqlRoles.Contains("Customer Administrators"))) { userSqlRoles.Add("Customer Administrators"); }
                // if the user is a Customer Administrator, but not assigned to Public Reports Administrator, add Public Reports Administrator to the administrator's assigned roles.
                if ((userSqlRoles.Contains("Customer Administrators")) && (!userSqlRoles.Contains("Public Reports Administrators"))) { userSqlRoles.Add("Public Reports Administrators"); }
                // if the user is a Public Reports Administrator, but not assigned to Shared Reports Administrator, add Shared Reports Administrator to the administrator's assigned roles.
                if ((userSqlRoles.Contains("Public Reports Administrators")) && (!userSqlRoles.Contains("Shared Reports Administrators"))) { userSqlRoles.Add("Shared Reports Administrators"); }

                // Same cascade as above, but computed in memory only; nothing is written to the
                // role store.
                roles.AddRange(userSqlRoles);
            }

            return roles.ToArray();
        }

        /// <summary>
        /// A group SID that cannot be translated to an account name is skipped rather than failing
        /// the whole lookup.
        /// </summary>
        [DebuggerStepThrough]
        private string[] getUserADGroups(IIdentity user)
        {
            // Lists the names of the user's AD groups, skipping any group that cannot be translated.

            List<string> userADGroups = new List<string>();
            WindowsIdentity windowsIdentity = user as WindowsIdentity;

            foreach (IdentityReference groupSid in windowsIdentity.Groups)
            {
                string sGrpSid = groupSid.Value;
                NTAccount ntGroup;

                try
                {
                    ntGroup = (NTAccount)groupSid.Translate(typeof(NTAccount));
                    userADGroups.Add(ntGroup.Value);
                }
                catch (Exception) { }

            }

            return userADGroups.ToArray();
        }

        private string[] getRolesForGroup(string groupname)
        {
            return base.GetRolesForUser(groupname);
        }

        /// <summary>
        /// Never throws. If the event log write fails, it appends to a local file, and any failure
        /// there is swallowed too.
        /// </summary>
        internal static void LogEntry(string message, EventLogEntryType type)
        {
            // logs the incoming string to the Application Event log...
            try
            {
                EventLog.WriteEntry(SourceApp, message, type);
            }
            catch (Exception exp)
            {
                // the source might not have an initialized application name that's registered to the event manager.  append to file share or other if that's the case...
                try
                {
                    StreamWriter w = System.IO.File.AppendText(@"c:\BIPortal_log.txt");
                    w.Write(message + "\n" + exp.Message);
                    w.Close();
                }
                catch { }  // do nothing if this doesn't work
            }
        }



        /// <summary>
        /// Reads web.config as raw XML. Returns null with no current request, and an empty section
        /// when the location is missing or any error occurs. Values are comma-split, trimmed and
        /// lowercased: roles="Dom\Admins, Ops" gives "dom\admins" and "ops".
        /// </summary>
        static AuthorizationSection parseLocationSection(string path)
        {

            AuthorizationSection authSection = new AuthorizationSection();

            try
            {
                if (HttpContext.Current == null || HttpContext.Current.Request == null) { return null; }

                XmlDocument doc = new XmlDocument();
                // No external entities or DTDs are fetched while loading.
                doc.XmlResolver = null;
                doc.Load(HttpContext.Current.Request.PhysicalApplicationPath + @"web.config");

                // look for the requested location element and parse the authorizationsection, if any, returning the result.
                XmlNode node = doc.SelectSingleNode(string.Format("//location[@path='{0}']/system.web/authorization", path));
                if (node != null && node.ChildNodes.Count > 0)
                {

                    for (int c = 0; c < node.ChildNodes.Count; c++)
                    {

                        XmlNode childNode = node.ChildNodes[c];

                        if (childNode.NodeType == XmlNodeType.Element)
                        {

                            // Any element not named allow becomes a Deny rule.
                            AuthorizationRule authRule = new AuthorizationRule(string.Equals(childNode.Name, "allow", StringComparison.OrdinalIgnoreCase) ? AuthorizationRuleAction.Allow : AuthorizationRuleAction.Deny);

                            foreach (XmlAttribute attribute in childNode.Attributes)
                            {

                                string name = attribute.Name.ToLower();
                                string[] attValues = attribute.Value.Split(',');

                                foreach (string v in attValues)
                                {
                                    // Only users, roles and verbs are kept; other attributes are
                                    // ignored.
                                    switch (attribute.Name.ToLower())
                                    {
                                        case ("users"):
                                            authRule.Users.Add(v.Trim().ToLower());
                                            break;
                                        case ("roles"):
                                            authRule.Roles.Add(v.Trim().ToLower());
                                            break;
                                        case ("verbs"):
                                            authRule.Verbs.Add(v.Trim().ToLower());
                                            break;
                                    }
                                }
                            }

                            authSection.Rules.Add(authRule);

                        }
                    }
                }
            }
            catch { }


            return authSection;
        }

        /// <summary>
        /// Walks rules in order and records roleName in userADGroups when granted. A wildcard in
        /// users or roles ends the walk: allow grants, deny grants nothing. Explicit user and group
        /// matches keep walking, so later rules still count.
        /// </summary>
        private void checkLocationSectionForRole(List<string> userADGroups, AuthorizationSection authorizationSection, string userName, string roleName)
        {
            for (int i = 0; i < authorizationSection.Rules.Count; i++)
            {

                AuthorizationRule r = authorizationSection.Rules[i];

                if (r.Users.Contains("*"))
                {
                    if (r.Action == AuthorizationRuleAction.Allow)
                    {
                        userADGroups.Add(roleName);
                    }
                    return;
                }

                if (r.Roles.Contains("*"))
                {
                    if (r.Action == AuthorizationRuleAction.Allow)
                    {
                        userADGroups.Add(roleName);
                    }
                    return;
                }

                // Parsed users are lowercase, hence the lowercased name. A deny for this user
                // removes a role an earlier rule granted.
                if (r.Users.Contains(userName.ToLower()))
                {
                    if (r.Action == AuthorizationRuleAction.Allow && !userADGroups.Contains(roleName))
                    {
                        userADGroups.Add(roleName);
                    }
                    else if (r.Action == AuthorizationRuleAction.Deny && userADGroups.Contains(roleName))
                    {
                        userADGroups.Remove(roleName);
                    }
                }

                foreach (string role in r.Roles)
                {
                    // Parsed roles are lowercase while group names keep their case, hence the
                    // case-insensitive match. A deny on a group never removes the role.
                    if (userADGroups.Exists(delegate(string x) { return string.Equals(x, role, StringComparison.OrdinalIgnoreCase); }))
                    {
                        if (r.Action == AuthorizationRuleAction.Allow && !userADGroups.Contains(roleName))
                        {
                            userADGroups.Add(roleName);
                        }
                    }
                }
            }
        }

    }
}
