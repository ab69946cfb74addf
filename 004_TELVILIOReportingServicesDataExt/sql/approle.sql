-- Application roles on the PostgreSQL side of the SQL Server stand-in: sys.sp_setapprole,
-- sys.sp_unsetapprole and USER_NAME(), as the SQL data extension calls them when it opens and
-- closes a connection, and sys.sp_addapprole and sys.sp_approlepassword for its batch that makes or
-- repairs a role. An application role is a row of sys.database_principals (type 'A') with a hash of
-- its password, and a PostgreSQL role of the same name: setting the application role switches the
-- session to that role (SET ROLE), so the role's grants apply until it is unset.
CREATE SCHEMA IF NOT EXISTS sys;
GRANT USAGE ON SCHEMA sys TO PUBLIC;

CREATE TABLE IF NOT EXISTS sys.database_principals (
    name text PRIMARY KEY,
    type char(1) NOT NULL,
    password_hash text
);

CREATE OR REPLACE FUNCTION sys.sp_setapprole(rolename text, password text, fcreatecookie boolean DEFAULT false,
                                             encrypt text DEFAULT 'none', OUT cookie bytea)
LANGUAGE plpgsql AS $$
BEGIN
    IF coalesce(current_setting('approle.name', true), '') <> '' THEN
        RAISE EXCEPTION 'An application role is already active on this connection (%).', current_setting('approle.name');
    END IF;
    IF NOT EXISTS (SELECT 1 FROM sys.database_principals p
                   WHERE p.name = rolename AND p.type = 'A' AND p.password_hash = md5(rolename || ':' || password)) THEN
        RAISE EXCEPTION 'Application role activation failed: no application role % with this password.', rolename;
    END IF;
    EXECUTE format('SET ROLE %I', rolename);
    PERFORM set_config('approle.name', rolename, false);
    IF fcreatecookie THEN
        cookie := decode(md5(random()::text || clock_timestamp()::text), 'hex');
        PERFORM set_config('approle.cookie', encode(cookie, 'hex'), false);
    END IF;
END $$;

CREATE OR REPLACE FUNCTION sys.sp_unsetapprole(cookie bytea) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    IF coalesce(current_setting('approle.cookie', true), '') <> encode(cookie, 'hex') THEN
        RAISE EXCEPTION 'The cookie does not match the active application role.';
    END IF;
    RESET ROLE;
    PERFORM set_config('approle.name', '', false);
    PERFORM set_config('approle.cookie', '', false);
END $$;

-- sp_addapprole and sp_approlepassword (the stand-in runs CREATE and ALTER APPLICATION ROLE ... WITH
-- PASSWORD as these): the role's row, and its PostgreSQL role where there is none.
CREATE OR REPLACE FUNCTION sys.sp_addapprole(rolename text, password text) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    INSERT INTO sys.database_principals (name, type, password_hash) VALUES (rolename, 'A', md5(rolename || ':' || password));
    IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = rolename) THEN
        EXECUTE format('CREATE ROLE %I NOLOGIN', rolename);
    END IF;
END $$;

CREATE OR REPLACE FUNCTION sys.sp_approlepassword(rolename text, newpwd text) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE sys.database_principals SET password_hash = md5(rolename || ':' || newpwd) WHERE name = rolename AND type = 'A';
    IF NOT FOUND THEN
        RAISE EXCEPTION 'Cannot find the application role %.', rolename;
    END IF;
END $$;

-- USER_NAME(): the active application role, else the session's user.
CREATE OR REPLACE FUNCTION public.user_name() RETURNS text
LANGUAGE sql STABLE AS $$ SELECT coalesce(nullif(current_setting('approle.name', true), ''), current_user::text) $$;
