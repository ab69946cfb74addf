-- BIPortal: the roles the portal's code names (MembershipService, ADSQLRoleProvider), for the
-- application name of web.config's providers. Safe to load again.
SELECT aspnet_Roles_CreateRole('/BIPortal', r.name)
FROM (VALUES ('BI Portal Administrators'), ('Customer Administrators'), ('Public Reports Administrators'),
             ('Shared Reports Administrators'), ('BI Portal Browsers')) AS r(name);
