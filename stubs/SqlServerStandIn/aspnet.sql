-- Stand-in for the SQL Server ASP.NET application services schema (membership and roles):
-- the aspnet_* tables and the aspnet_* procedures that Mono's SqlMembershipProvider and
-- SqlRoleProvider call, as PostgreSQL tables and functions for the SQL Server stand-in.
-- Procedure -> function conventions: see Postgres.cs (OUT return_value is the procedure's
-- return value, OUT refcursor columns are its result sets, other OUT columns its output parameters).
-- Safe to load more than once.

CREATE TABLE IF NOT EXISTS aspnet_applications (
    application_id uuid PRIMARY KEY,
    application_name text NOT NULL,
    lowered_application_name text NOT NULL UNIQUE,
    description text
);

CREATE TABLE IF NOT EXISTS aspnet_users (
    user_id uuid PRIMARY KEY,
    application_id uuid NOT NULL REFERENCES aspnet_applications,
    user_name text NOT NULL,
    lowered_user_name text NOT NULL,
    mobile_alias text,
    is_anonymous boolean NOT NULL DEFAULT false,
    last_activity_date timestamp NOT NULL,
    UNIQUE (application_id, lowered_user_name)
);

CREATE TABLE IF NOT EXISTS aspnet_membership (
    user_id uuid PRIMARY KEY REFERENCES aspnet_users,
    application_id uuid NOT NULL REFERENCES aspnet_applications,
    password text NOT NULL,
    password_format int NOT NULL DEFAULT 0,
    password_salt text NOT NULL,
    mobile_pin text,
    email text,
    lowered_email text,
    password_question text,
    password_answer text,
    is_approved boolean NOT NULL,
    is_locked_out boolean NOT NULL,
    create_date timestamp NOT NULL,
    last_login_date timestamp NOT NULL,
    last_password_changed_date timestamp NOT NULL,
    last_lockout_date timestamp NOT NULL,
    failed_password_attempt_count int NOT NULL,
    failed_password_attempt_window_start timestamp NOT NULL,
    failed_password_answer_attempt_count int NOT NULL,
    failed_password_answer_attempt_window_start timestamp NOT NULL,
    comment text
);

CREATE TABLE IF NOT EXISTS aspnet_roles (
    role_id uuid PRIMARY KEY,
    application_id uuid NOT NULL REFERENCES aspnet_applications,
    role_name text NOT NULL,
    lowered_role_name text NOT NULL,
    description text,
    UNIQUE (application_id, lowered_role_name)
);

CREATE TABLE IF NOT EXISTS aspnet_usersinroles (
    user_id uuid NOT NULL REFERENCES aspnet_users,
    role_id uuid NOT NULL REFERENCES aspnet_roles,
    PRIMARY KEY (user_id, role_id)
);

CREATE TABLE IF NOT EXISTS aspnet_schemaversions (
    feature text NOT NULL,
    compatible_schema_version text NOT NULL,
    is_current_version boolean NOT NULL,
    PRIMARY KEY (feature, compatible_schema_version)
);

INSERT INTO aspnet_schemaversions VALUES
    ('common', '1', true), ('membership', '1', true), ('role manager', '1', true)
ON CONFLICT DO NOTHING;

-- ---------------------------------------------------------------- helpers

CREATE OR REPLACE FUNCTION aspnet_applications_createapplication(applicationname text)
RETURNS uuid LANGUAGE plpgsql AS $$
DECLARE id uuid;
BEGIN
    SELECT a.application_id INTO id FROM aspnet_applications a WHERE a.lowered_application_name = lower(applicationname);
    IF id IS NULL THEN
        INSERT INTO aspnet_applications (application_id, application_name, lowered_application_name)
        VALUES (gen_random_uuid(), applicationname, lower(applicationname))
        ON CONFLICT (lowered_application_name) DO NOTHING;
        SELECT a.application_id INTO id FROM aspnet_applications a WHERE a.lowered_application_name = lower(applicationname);
    END IF;
    RETURN id;
END $$;

CREATE OR REPLACE FUNCTION aspnet_application_id(applicationname text)
RETURNS uuid LANGUAGE sql STABLE AS $$
    SELECT a.application_id FROM aspnet_applications a WHERE a.lowered_application_name = lower(applicationname)
$$;

CREATE OR REPLACE FUNCTION aspnet_user_id(applicationname text, username text)
RETURNS uuid LANGUAGE sql STABLE AS $$
    SELECT u.user_id FROM aspnet_users u JOIN aspnet_applications a ON a.application_id = u.application_id
    WHERE a.lowered_application_name = lower(applicationname) AND u.lowered_user_name = lower(username)
$$;

CREATE OR REPLACE FUNCTION aspnet_users_createuser(applicationid uuid, username text, isuseranonymous boolean,
    lastactivitydate timestamp, INOUT userid uuid, OUT return_value int)
LANGUAGE plpgsql AS $$
BEGIN
    IF userid IS NULL THEN userid := gen_random_uuid();
    ELSIF EXISTS (SELECT 1 FROM aspnet_users u WHERE u.user_id = userid) THEN
        return_value := -1; RETURN;
    END IF;
    INSERT INTO aspnet_users (user_id, application_id, user_name, lowered_user_name, is_anonymous, last_activity_date)
    VALUES (userid, applicationid, username, lower(username), isuseranonymous, lastactivitydate);
    return_value := 0;
END $$;

CREATE OR REPLACE FUNCTION aspnet_checkschemaversion(feature text, compatibleschemaversion text)
RETURNS int LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN EXISTS (SELECT 1 FROM aspnet_schemaversions v
        WHERE v.feature = lower($1) AND v.compatible_schema_version = $2) THEN 0 ELSE 1 END
$$;

-- Membership rows as the providers read them (user name first), filtered and paged.
CREATE OR REPLACE FUNCTION aspnet_membership_rows(appid uuid, filter text, pattern text, pageindex int, pagesize int)
RETURNS TABLE ("UserName" text, "Email" text, "PasswordQuestion" text, "Comment" text, "IsApproved" boolean,
    "CreateDate" timestamp, "LastLoginDate" timestamp, "LastActivityDate" timestamp, "LastPasswordChangedDate" timestamp,
    "UserId" uuid, "IsLockedOut" boolean, "LastLockoutDate" timestamp)
LANGUAGE sql STABLE AS $$
    SELECT u.user_name, m.email, m.password_question, m.comment, m.is_approved, m.create_date, m.last_login_date,
           u.last_activity_date, m.last_password_changed_date, u.user_id, m.is_locked_out, m.last_lockout_date
    FROM aspnet_users u JOIN aspnet_membership m ON m.user_id = u.user_id
    WHERE u.application_id = appid
      AND (filter IS NULL
           OR (filter = 'name' AND u.lowered_user_name LIKE lower(pattern))
           OR (filter = 'email' AND (CASE WHEN pattern IS NULL THEN m.lowered_email IS NULL ELSE m.lowered_email LIKE lower(pattern) END)))
    ORDER BY CASE WHEN filter = 'email' THEN m.lowered_email ELSE u.user_name END, u.user_name
    OFFSET greatest(pageindex, 0)::bigint * greatest(pagesize, 0) LIMIT greatest(pagesize, 0)
$$;

CREATE OR REPLACE FUNCTION aspnet_membership_count(appid uuid, filter text, pattern text)
RETURNS int LANGUAGE sql STABLE AS $$
    SELECT count(*)::int FROM aspnet_users u JOIN aspnet_membership m ON m.user_id = u.user_id
    WHERE u.application_id = appid
      AND (filter IS NULL
           OR (filter = 'name' AND u.lowered_user_name LIKE lower(pattern))
           OR (filter = 'email' AND (CASE WHEN pattern IS NULL THEN m.lowered_email IS NULL ELSE m.lowered_email LIKE lower(pattern) END)))
$$;

-- ---------------------------------------------------------------- membership

CREATE OR REPLACE FUNCTION aspnet_membership_createuser(applicationname text, username text, password text,
    passwordsalt text, email text, passwordquestion text, passwordanswer text, isapproved boolean,
    currenttimeutc timestamp, createdate timestamp DEFAULT NULL, uniqueemail int DEFAULT 0, passwordformat int DEFAULT 0,
    INOUT userid uuid DEFAULT NULL, OUT return_value int)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE
    appid uuid;
    existing uuid;
    created timestamp := coalesce(createdate, currenttimeutc);
    never constant timestamp := '1754-01-01';
BEGIN
    appid := aspnet_applications_createapplication(applicationname);
    IF uniqueemail = 1 AND EXISTS (SELECT 1 FROM aspnet_membership m
            WHERE m.application_id = appid AND m.lowered_email = lower(email)) THEN
        return_value := 7; RETURN;                            -- duplicate e-mail
    END IF;
    SELECT u.user_id INTO existing FROM aspnet_users u WHERE u.application_id = appid AND u.lowered_user_name = lower(username);
    IF existing IS NULL THEN
        IF userid IS NOT NULL AND EXISTS (SELECT 1 FROM aspnet_users u WHERE u.user_id = userid) THEN
            return_value := 10; RETURN;                       -- duplicate provider user key
        END IF;
        userid := coalesce(userid, gen_random_uuid());
        INSERT INTO aspnet_users (user_id, application_id, user_name, lowered_user_name, is_anonymous, last_activity_date)
        VALUES (userid, appid, username, lower(username), false, created);
    ELSE
        IF userid IS NOT NULL AND userid <> existing THEN
            return_value := 6; RETURN;                        -- duplicate user name
        END IF;
        userid := existing;
        IF EXISTS (SELECT 1 FROM aspnet_membership m WHERE m.user_id = existing) THEN
            return_value := 6; RETURN;
        END IF;
    END IF;
    INSERT INTO aspnet_membership (user_id, application_id, password, password_format, password_salt, email, lowered_email,
        password_question, password_answer, is_approved, is_locked_out, create_date, last_login_date,
        last_password_changed_date, last_lockout_date, failed_password_attempt_count, failed_password_attempt_window_start,
        failed_password_answer_attempt_count, failed_password_answer_attempt_window_start)
    VALUES (userid, appid, password, passwordformat, passwordsalt, email, lower(email), passwordquestion, passwordanswer,
        isapproved, false, created, created, created, never, 0, never, 0, never);
    return_value := 0;
END $$;

CREATE OR REPLACE FUNCTION aspnet_membership_getuserbyname(applicationname text, username text,
    currenttimeutc timestamp DEFAULT NULL, updatelastactivity boolean DEFAULT false)
RETURNS TABLE ("Email" text, "PasswordQuestion" text, "Comment" text, "IsApproved" boolean, "CreateDate" timestamp,
    "LastLoginDate" timestamp, "LastActivityDate" timestamp, "LastPasswordChangedDate" timestamp, "UserId" uuid,
    "IsLockedOut" boolean, "LastLockoutDate" timestamp)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE uid uuid := aspnet_user_id(applicationname, username);
BEGIN
    IF updatelastactivity AND uid IS NOT NULL THEN
        UPDATE aspnet_users u SET last_activity_date = currenttimeutc WHERE u.user_id = uid;
    END IF;
    RETURN QUERY
    SELECT m.email, m.password_question, m.comment, m.is_approved, m.create_date, m.last_login_date, u.last_activity_date,
           m.last_password_changed_date, u.user_id, m.is_locked_out, m.last_lockout_date
    FROM aspnet_users u JOIN aspnet_membership m ON m.user_id = u.user_id WHERE u.user_id = uid;
END $$;

CREATE OR REPLACE FUNCTION aspnet_membership_getuserbyuserid(userid uuid, currenttimeutc timestamp DEFAULT NULL,
    updatelastactivity boolean DEFAULT false)
RETURNS TABLE ("Email" text, "PasswordQuestion" text, "Comment" text, "IsApproved" boolean, "CreateDate" timestamp,
    "LastLoginDate" timestamp, "LastActivityDate" timestamp, "LastPasswordChangedDate" timestamp, "UserName" text,
    "IsLockedOut" boolean, "LastLockoutDate" timestamp)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF updatelastactivity THEN
        UPDATE aspnet_users u SET last_activity_date = currenttimeutc WHERE u.user_id = userid;
    END IF;
    RETURN QUERY
    SELECT m.email, m.password_question, m.comment, m.is_approved, m.create_date, m.last_login_date, u.last_activity_date,
           m.last_password_changed_date, u.user_name, m.is_locked_out, m.last_lockout_date
    FROM aspnet_users u JOIN aspnet_membership m ON m.user_id = u.user_id WHERE u.user_id = userid;
END $$;

CREATE OR REPLACE FUNCTION aspnet_membership_getuserbyemail(applicationname text, email text)
RETURNS TABLE ("UserName" text)
LANGUAGE sql STABLE AS $$
    SELECT u.user_name FROM aspnet_users u JOIN aspnet_membership m ON m.user_id = u.user_id
    WHERE u.application_id = aspnet_application_id($1)
      AND (CASE WHEN $2 IS NULL THEN m.lowered_email IS NULL ELSE m.lowered_email = lower($2) END)
    ORDER BY u.user_name
$$;

CREATE OR REPLACE FUNCTION aspnet_membership_getallusers(applicationname text, pageindex int, pagesize int,
    OUT users refcursor, OUT return_value int)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE appid uuid := aspnet_application_id(applicationname);
BEGIN
    OPEN users FOR SELECT * FROM aspnet_membership_rows(appid, NULL, NULL, pageindex, pagesize);
    return_value := aspnet_membership_count(appid, NULL, NULL);
END $$;

CREATE OR REPLACE FUNCTION aspnet_membership_findusersbyname(applicationname text, usernametomatch text,
    pageindex int, pagesize int, OUT users refcursor, OUT return_value int)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE appid uuid := aspnet_application_id(applicationname);
BEGIN
    OPEN users FOR SELECT * FROM aspnet_membership_rows(appid, 'name', usernametomatch, pageindex, pagesize);
    return_value := aspnet_membership_count(appid, 'name', usernametomatch);
END $$;

CREATE OR REPLACE FUNCTION aspnet_membership_findusersbyemail(applicationname text, emailtomatch text,
    pageindex int, pagesize int, OUT users refcursor, OUT return_value int)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE appid uuid := aspnet_application_id(applicationname);
BEGIN
    OPEN users FOR SELECT * FROM aspnet_membership_rows(appid, 'email', emailtomatch, pageindex, pagesize);
    return_value := aspnet_membership_count(appid, 'email', emailtomatch);
END $$;

CREATE OR REPLACE FUNCTION aspnet_membership_getnumberofusersonline(applicationname text,
    minutessincelastinactive int, currenttimeutc timestamp)
RETURNS int LANGUAGE sql STABLE AS $$
    SELECT count(*)::int FROM aspnet_users u JOIN aspnet_membership m ON m.user_id = u.user_id
    WHERE u.application_id = aspnet_application_id($1)
      AND u.last_activity_date > $3 - make_interval(mins => $2)
$$;

CREATE OR REPLACE FUNCTION aspnet_membership_getpasswordwithformat(applicationname text, username text,
    updatelastloginactivitydate boolean DEFAULT false, currenttimeutc timestamp DEFAULT NULL,
    OUT password refcursor, OUT return_value int)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE uid uuid := aspnet_user_id(applicationname, username);
BEGIN
    IF uid IS NULL OR NOT EXISTS (SELECT 1 FROM aspnet_membership m WHERE m.user_id = uid) THEN
        return_value := 1; RETURN;
    END IF;
    IF updatelastloginactivitydate THEN
        UPDATE aspnet_users u SET last_activity_date = currenttimeutc WHERE u.user_id = uid;
        UPDATE aspnet_membership m SET last_login_date = currenttimeutc WHERE m.user_id = uid AND m.is_approved;
    END IF;
    OPEN password FOR
    SELECT m.password AS "Password", m.password_format AS "PasswordFormat", m.password_salt AS "PasswordSalt",
           m.failed_password_attempt_count AS "FailedPasswordAttemptCount",
           m.failed_password_answer_attempt_count AS "FailedPasswordAnswerAttemptCount",
           m.is_approved AS "IsApproved", m.last_login_date AS "LastLoginDate", u.last_activity_date AS "LastActivityDate"
    FROM aspnet_users u JOIN aspnet_membership m ON m.user_id = u.user_id WHERE u.user_id = uid;
    return_value := 0;
END $$;

-- Counts a wrong password (answer) against the attempt window and locks the user out when the limit is reached.
CREATE OR REPLACE FUNCTION aspnet_membership_countfailure(uid uuid, answer boolean, maxinvalidpasswordattempts int,
    passwordattemptwindow int, currenttimeutc timestamp)
RETURNS void LANGUAGE plpgsql AS $$
DECLARE cnt int; started timestamp;
BEGIN
    IF answer THEN
        SELECT m.failed_password_answer_attempt_count, m.failed_password_answer_attempt_window_start INTO cnt, started
        FROM aspnet_membership m WHERE m.user_id = uid;
    ELSE
        SELECT m.failed_password_attempt_count, m.failed_password_attempt_window_start INTO cnt, started
        FROM aspnet_membership m WHERE m.user_id = uid;
    END IF;
    IF currenttimeutc > started + make_interval(mins => passwordattemptwindow) THEN cnt := 1; started := currenttimeutc;
    ELSE cnt := cnt + 1; END IF;
    IF cnt = 1 THEN started := currenttimeutc; END IF;
    IF answer THEN
        UPDATE aspnet_membership m SET failed_password_answer_attempt_count = cnt,
            failed_password_answer_attempt_window_start = started WHERE m.user_id = uid;
    ELSE
        UPDATE aspnet_membership m SET failed_password_attempt_count = cnt,
            failed_password_attempt_window_start = started WHERE m.user_id = uid;
    END IF;
    IF cnt >= maxinvalidpasswordattempts THEN
        UPDATE aspnet_membership m SET is_locked_out = true, last_lockout_date = currenttimeutc WHERE m.user_id = uid;
    END IF;
END $$;

CREATE OR REPLACE FUNCTION aspnet_membership_updateuserinfo(applicationname text, username text,
    ispasswordcorrect boolean, updatelastloginactivitydate boolean, maxinvalidpasswordattempts int,
    passwordattemptwindow int, currenttimeutc timestamp, lastlogindate timestamp, lastactivitydate timestamp,
    OUT return_value int)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE uid uuid := aspnet_user_id(applicationname, username); locked boolean;
BEGIN
    SELECT m.is_locked_out INTO locked FROM aspnet_membership m WHERE m.user_id = uid;
    IF locked IS NULL THEN return_value := 1; RETURN; END IF;
    IF locked THEN return_value := 2; RETURN; END IF;
    IF NOT ispasswordcorrect THEN
        PERFORM aspnet_membership_countfailure(uid, false, maxinvalidpasswordattempts, passwordattemptwindow, currenttimeutc);
    ELSE
        UPDATE aspnet_membership m SET failed_password_attempt_count = 0, failed_password_attempt_window_start = '1754-01-01',
            failed_password_answer_attempt_count = 0, failed_password_answer_attempt_window_start = '1754-01-01'
        WHERE m.user_id = uid;
    END IF;
    IF updatelastloginactivitydate THEN
        UPDATE aspnet_users u SET last_activity_date = coalesce(lastactivitydate, currenttimeutc) WHERE u.user_id = uid;
        IF ispasswordcorrect THEN
            UPDATE aspnet_membership m SET last_login_date = coalesce(lastlogindate, currenttimeutc) WHERE m.user_id = uid;
        END IF;
    END IF;
    return_value := 0;
END $$;

CREATE OR REPLACE FUNCTION aspnet_membership_getpassword(applicationname text, username text,
    maxinvalidpasswordattempts int, passwordattemptwindow int, currenttimeutc timestamp,
    passwordanswer text DEFAULT NULL, OUT password refcursor, OUT return_value int)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE uid uuid := aspnet_user_id(applicationname, username); r record;
BEGIN
    SELECT m.* INTO r FROM aspnet_membership m WHERE m.user_id = uid;
    IF NOT FOUND THEN return_value := 1; RETURN; END IF;
    IF r.is_locked_out THEN return_value := 99; RETURN; END IF;
    IF passwordanswer IS NOT NULL AND r.password_answer IS NOT NULL
       AND lower(r.password_answer) <> lower(passwordanswer) THEN
        PERFORM aspnet_membership_countfailure(uid, true, maxinvalidpasswordattempts, passwordattemptwindow, currenttimeutc);
        SELECT m.is_locked_out INTO r.is_locked_out FROM aspnet_membership m WHERE m.user_id = uid;
        return_value := CASE WHEN r.is_locked_out THEN 99 ELSE 3 END; RETURN;
    END IF;
    UPDATE aspnet_membership m SET failed_password_answer_attempt_count = 0,
        failed_password_answer_attempt_window_start = '1754-01-01' WHERE m.user_id = uid;
    OPEN password FOR SELECT m.password AS "Password", m.password_format AS "PasswordFormat"
        FROM aspnet_membership m WHERE m.user_id = uid;
    return_value := 0;
END $$;

CREATE OR REPLACE FUNCTION aspnet_membership_setpassword(applicationname text, username text, newpassword text,
    passwordsalt text, currenttimeutc timestamp, passwordformat int DEFAULT 0, OUT return_value int)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE uid uuid := aspnet_user_id(applicationname, username);
BEGIN
    UPDATE aspnet_membership m SET password = newpassword, password_format = passwordformat, password_salt = passwordsalt,
        last_password_changed_date = currenttimeutc WHERE m.user_id = uid;
    return_value := CASE WHEN FOUND THEN 0 ELSE 1 END;
END $$;

CREATE OR REPLACE FUNCTION aspnet_membership_resetpassword(applicationname text, username text, newpassword text,
    maxinvalidpasswordattempts int, passwordattemptwindow int, passwordsalt text, currenttimeutc timestamp,
    passwordformat int DEFAULT 0, passwordanswer text DEFAULT NULL, OUT return_value int)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE uid uuid := aspnet_user_id(applicationname, username); r record;
BEGIN
    SELECT m.* INTO r FROM aspnet_membership m WHERE m.user_id = uid;
    IF NOT FOUND THEN return_value := 1; RETURN; END IF;
    IF r.is_locked_out THEN return_value := 99; RETURN; END IF;
    IF passwordanswer IS NOT NULL AND r.password_answer IS NOT NULL
       AND lower(r.password_answer) <> lower(passwordanswer) THEN
        PERFORM aspnet_membership_countfailure(uid, true, maxinvalidpasswordattempts, passwordattemptwindow, currenttimeutc);
        SELECT m.is_locked_out INTO r.is_locked_out FROM aspnet_membership m WHERE m.user_id = uid;
        return_value := CASE WHEN r.is_locked_out THEN 99 ELSE 3 END; RETURN;
    END IF;
    UPDATE aspnet_membership m SET password = newpassword, password_format = passwordformat, password_salt = passwordsalt,
        last_password_changed_date = currenttimeutc, failed_password_answer_attempt_count = 0,
        failed_password_answer_attempt_window_start = '1754-01-01' WHERE m.user_id = uid;
    return_value := 0;
END $$;

CREATE OR REPLACE FUNCTION aspnet_membership_updateuser(applicationname text, username text, email text, comment text,
    isapproved boolean, lastlogindate timestamp, lastactivitydate timestamp, uniqueemail int DEFAULT 0,
    currenttimeutc timestamp DEFAULT NULL, OUT return_value int)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE uid uuid := aspnet_user_id(applicationname, username); appid uuid := aspnet_application_id(applicationname);
BEGIN
    IF uid IS NULL OR NOT EXISTS (SELECT 1 FROM aspnet_membership m WHERE m.user_id = uid) THEN
        return_value := 1; RETURN;
    END IF;
    IF uniqueemail = 1 AND EXISTS (SELECT 1 FROM aspnet_membership m
            WHERE m.application_id = appid AND m.user_id <> uid AND m.lowered_email = lower(email)) THEN
        return_value := 7; RETURN;
    END IF;
    UPDATE aspnet_users u SET last_activity_date = lastactivitydate WHERE u.user_id = uid;
    UPDATE aspnet_membership m SET email = email, lowered_email = lower(email), comment = comment,
        is_approved = isapproved, last_login_date = lastlogindate WHERE m.user_id = uid;
    return_value := 0;
END $$;

CREATE OR REPLACE FUNCTION aspnet_membership_unlockuser(applicationname text, username text, OUT return_value int)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE uid uuid := aspnet_user_id(applicationname, username);
BEGIN
    UPDATE aspnet_membership m SET is_locked_out = false, failed_password_attempt_count = 0,
        failed_password_attempt_window_start = '1754-01-01', failed_password_answer_attempt_count = 0,
        failed_password_answer_attempt_window_start = '1754-01-01', last_lockout_date = '1754-01-01'
    WHERE m.user_id = uid;
    return_value := CASE WHEN FOUND THEN 0 ELSE 1 END;
END $$;

CREATE OR REPLACE FUNCTION aspnet_membership_changepasswordquestionandanswer(applicationname text, username text,
    newpasswordquestion text, newpasswordanswer text, OUT return_value int)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE uid uuid := aspnet_user_id(applicationname, username);
BEGIN
    UPDATE aspnet_membership m SET password_question = newpasswordquestion, password_answer = newpasswordanswer
    WHERE m.user_id = uid;
    return_value := CASE WHEN FOUND THEN 0 ELSE 1 END;
END $$;

-- TablesToDeleteFrom: 1 membership, 2 roles of the user, 4 profile, 8 web-part settings (the user row
-- goes when the user has nothing left). NumTablesDeletedFrom counts the tables rows were deleted from.
CREATE OR REPLACE FUNCTION aspnet_users_deleteuser(applicationname text, username text, tablestodeletefrom int,
    INOUT numtablesdeletedfrom int DEFAULT 0, OUT return_value int)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE uid uuid := aspnet_user_id(applicationname, username); n int;
BEGIN
    numtablesdeletedfrom := 0;
    IF uid IS NULL THEN return_value := 0; RETURN; END IF;
    IF tablestodeletefrom & 1 <> 0 THEN
        DELETE FROM aspnet_membership m WHERE m.user_id = uid;
        GET DIAGNOSTICS n = ROW_COUNT; IF n > 0 THEN numtablesdeletedfrom := numtablesdeletedfrom + 1; END IF;
    END IF;
    IF tablestodeletefrom & 2 <> 0 THEN
        DELETE FROM aspnet_usersinroles r WHERE r.user_id = uid;
        GET DIAGNOSTICS n = ROW_COUNT; IF n > 0 THEN numtablesdeletedfrom := numtablesdeletedfrom + 1; END IF;
    END IF;
    IF NOT EXISTS (SELECT 1 FROM aspnet_membership m WHERE m.user_id = uid)
       AND NOT EXISTS (SELECT 1 FROM aspnet_usersinroles r WHERE r.user_id = uid) THEN
        DELETE FROM aspnet_users u WHERE u.user_id = uid;
        GET DIAGNOSTICS n = ROW_COUNT; IF n > 0 THEN numtablesdeletedfrom := numtablesdeletedfrom + 1; END IF;
    END IF;
    return_value := 0;
END $$;

-- ---------------------------------------------------------------- roles

CREATE OR REPLACE FUNCTION aspnet_roles_createrole(applicationname text, rolename text)
RETURNS int LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE appid uuid := aspnet_applications_createapplication(applicationname);
BEGIN
    IF EXISTS (SELECT 1 FROM aspnet_roles r WHERE r.application_id = appid AND r.lowered_role_name = lower(rolename)) THEN
        RETURN 1;
    END IF;
    INSERT INTO aspnet_roles (role_id, application_id, role_name, lowered_role_name)
    VALUES (gen_random_uuid(), appid, rolename, lower(rolename));
    RETURN 0;
END $$;

CREATE OR REPLACE FUNCTION aspnet_roles_deleterole(applicationname text, rolename text, deleteonlyifroleisempty boolean)
RETURNS int LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE rid uuid;
BEGIN
    SELECT r.role_id INTO rid FROM aspnet_roles r
    WHERE r.application_id = aspnet_application_id(applicationname) AND r.lowered_role_name = lower(rolename);
    IF rid IS NULL THEN RETURN 1; END IF;
    IF deleteonlyifroleisempty AND EXISTS (SELECT 1 FROM aspnet_usersinroles ur WHERE ur.role_id = rid) THEN RETURN 2; END IF;
    DELETE FROM aspnet_usersinroles ur WHERE ur.role_id = rid;
    DELETE FROM aspnet_roles r WHERE r.role_id = rid;
    RETURN 0;
END $$;

CREATE OR REPLACE FUNCTION aspnet_roles_roleexists(applicationname text, rolename text)
RETURNS int LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN EXISTS (SELECT 1 FROM aspnet_roles r
        WHERE r.application_id = aspnet_application_id($1) AND r.lowered_role_name = lower($2)) THEN 1 ELSE 0 END
$$;

CREATE OR REPLACE FUNCTION aspnet_roles_getallroles(applicationname text)
RETURNS TABLE ("RoleName" text) LANGUAGE sql STABLE AS $$
    SELECT r.role_name FROM aspnet_roles r WHERE r.application_id = aspnet_application_id($1) ORDER BY r.role_name
$$;

-- Comma-separated names, trimmed, empty entries dropped.
CREATE OR REPLACE FUNCTION aspnet_split_names(names text)
RETURNS TABLE (name text) LANGUAGE sql IMMUTABLE AS $$
    SELECT DISTINCT trim(n) FROM unnest(string_to_array(coalesce($1, ''), ',')) AS n WHERE trim(n) <> ''
$$;

-- Missing users are created (as for the role provider's own procedure); an unknown role returns 2,
-- a user already in one of the roles returns 3.
CREATE OR REPLACE FUNCTION aspnet_usersinroles_adduserstoroles(applicationname text, usernames text, rolenames text,
    currenttimeutc timestamp DEFAULT NULL)
RETURNS int LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE appid uuid := aspnet_applications_createapplication(applicationname); n text;
BEGIN
    IF EXISTS (SELECT 1 FROM aspnet_split_names(rolenames) s
               WHERE NOT EXISTS (SELECT 1 FROM aspnet_roles r WHERE r.application_id = appid AND r.lowered_role_name = lower(s.name))) THEN
        RETURN 2;
    END IF;
    IF EXISTS (SELECT 1 FROM aspnet_split_names(usernames) su CROSS JOIN aspnet_split_names(rolenames) sr
               JOIN aspnet_users u ON u.application_id = appid AND u.lowered_user_name = lower(su.name)
               JOIN aspnet_roles r ON r.application_id = appid AND r.lowered_role_name = lower(sr.name)
               JOIN aspnet_usersinroles ur ON ur.user_id = u.user_id AND ur.role_id = r.role_id) THEN
        RETURN 3;
    END IF;
    FOR n IN SELECT s.name FROM aspnet_split_names(usernames) s LOOP
        IF NOT EXISTS (SELECT 1 FROM aspnet_users u WHERE u.application_id = appid AND u.lowered_user_name = lower(n)) THEN
            INSERT INTO aspnet_users (user_id, application_id, user_name, lowered_user_name, is_anonymous, last_activity_date)
            VALUES (gen_random_uuid(), appid, n, lower(n), false, coalesce(currenttimeutc, now() AT TIME ZONE 'utc'));
        END IF;
    END LOOP;
    INSERT INTO aspnet_usersinroles (user_id, role_id)
    SELECT u.user_id, r.role_id
    FROM aspnet_split_names(usernames) su CROSS JOIN aspnet_split_names(rolenames) sr
    JOIN aspnet_users u ON u.application_id = appid AND u.lowered_user_name = lower(su.name)
    JOIN aspnet_roles r ON r.application_id = appid AND r.lowered_role_name = lower(sr.name);
    RETURN 0;
END $$;

CREATE OR REPLACE FUNCTION aspnet_usersinroles_removeusersfromroles(applicationname text, usernames text, rolenames text)
RETURNS int LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE appid uuid := aspnet_application_id(applicationname);
BEGIN
    IF EXISTS (SELECT 1 FROM aspnet_split_names(usernames) s
               WHERE NOT EXISTS (SELECT 1 FROM aspnet_users u WHERE u.application_id = appid AND u.lowered_user_name = lower(s.name))) THEN
        RETURN 1;
    END IF;
    IF EXISTS (SELECT 1 FROM aspnet_split_names(rolenames) s
               WHERE NOT EXISTS (SELECT 1 FROM aspnet_roles r WHERE r.application_id = appid AND r.lowered_role_name = lower(s.name))) THEN
        RETURN 2;
    END IF;
    IF EXISTS (SELECT 1 FROM aspnet_split_names(usernames) su CROSS JOIN aspnet_split_names(rolenames) sr
               JOIN aspnet_users u ON u.application_id = appid AND u.lowered_user_name = lower(su.name)
               JOIN aspnet_roles r ON r.application_id = appid AND r.lowered_role_name = lower(sr.name)
               WHERE NOT EXISTS (SELECT 1 FROM aspnet_usersinroles ur WHERE ur.user_id = u.user_id AND ur.role_id = r.role_id)) THEN
        RETURN 3;
    END IF;
    DELETE FROM aspnet_usersinroles ur USING aspnet_split_names(usernames) su, aspnet_split_names(rolenames) sr,
        aspnet_users u, aspnet_roles r
    WHERE u.application_id = appid AND u.lowered_user_name = lower(su.name)
      AND r.application_id = appid AND r.lowered_role_name = lower(sr.name)
      AND ur.user_id = u.user_id AND ur.role_id = r.role_id;
    RETURN 0;
END $$;

CREATE OR REPLACE FUNCTION aspnet_usersinroles_getrolesforuser(applicationname text, username text)
RETURNS TABLE ("RoleName" text) LANGUAGE sql STABLE AS $$
    SELECT r.role_name FROM aspnet_usersinroles ur JOIN aspnet_roles r ON r.role_id = ur.role_id
    WHERE ur.user_id = aspnet_user_id($1, $2) ORDER BY r.role_name
$$;

CREATE OR REPLACE FUNCTION aspnet_usersinroles_getusersinroles(applicationname text, rolename text)
RETURNS TABLE ("UserName" text) LANGUAGE sql STABLE AS $$
    SELECT u.user_name FROM aspnet_usersinroles ur JOIN aspnet_roles r ON r.role_id = ur.role_id
    JOIN aspnet_users u ON u.user_id = ur.user_id
    WHERE r.application_id = aspnet_application_id($1) AND r.lowered_role_name = lower($2) ORDER BY u.user_name
$$;

CREATE OR REPLACE FUNCTION aspnet_usersinroles_findusersinrole(applicationname text, rolename text, usernametomatch text)
RETURNS TABLE ("UserName" text) LANGUAGE sql STABLE AS $$
    SELECT u.user_name FROM aspnet_usersinroles ur JOIN aspnet_roles r ON r.role_id = ur.role_id
    JOIN aspnet_users u ON u.user_id = ur.user_id
    WHERE r.application_id = aspnet_application_id($1) AND r.lowered_role_name = lower($2)
      AND u.lowered_user_name LIKE lower($3) ORDER BY u.user_name
$$;

-- 1: the user is in the role; 0: not; 2: unknown user; 3: unknown role.
CREATE OR REPLACE FUNCTION aspnet_usersinroles_isuserinrole(applicationname text, username text, rolename text)
RETURNS int LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_variable
DECLARE uid uuid := aspnet_user_id(applicationname, username); rid uuid;
BEGIN
    IF uid IS NULL THEN RETURN 2; END IF;
    SELECT r.role_id INTO rid FROM aspnet_roles r
    WHERE r.application_id = aspnet_application_id(applicationname) AND r.lowered_role_name = lower(rolename);
    IF rid IS NULL THEN RETURN 3; END IF;
    RETURN CASE WHEN EXISTS (SELECT 1 FROM aspnet_usersinroles ur WHERE ur.user_id = uid AND ur.role_id = rid) THEN 1 ELSE 0 END;
END $$;
