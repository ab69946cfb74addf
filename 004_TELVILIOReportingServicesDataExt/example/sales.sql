-- Data of the README example (load after the stand-in's aspnet.sql and ../sql/approle.sql):
-- orders by region in the SqlRoles schema, and two application roles, Sales and Marketing, with
-- the SqlRolePassword of site/web.config. Each role sees only its own orders (row-level security
-- on the role the session switched to), so two users get different rows from one query. The
-- portal user alice is in the Sales role; bob is no portal user (a report URL names him and his role).
DO $$ BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'Sales') THEN CREATE ROLE "Sales" NOLOGIN; END IF;
    IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'Marketing') THEN CREATE ROLE "Marketing" NOLOGIN; END IF;
END $$;
INSERT INTO sys.database_principals (name, type, password_hash) VALUES
    ('Sales', 'A', md5('Sales:Example1!')),
    ('Marketing', 'A', md5('Marketing:Example1!'))
ON CONFLICT (name) DO NOTHING;

CREATE SCHEMA IF NOT EXISTS sqlroles;
CREATE TABLE IF NOT EXISTS sqlroles.orders (region text, product text, amount numeric(10,2), visible_to text);
TRUNCATE sqlroles.orders;
INSERT INTO sqlroles.orders VALUES
    ('North', 'Bikes', 1200.00, 'Sales'),
    ('South', 'Bikes', 800.50, 'Sales'),
    ('O''Hare', 'Helmets', 150.00, 'Sales'),
    ('West', 'Bikes', 990.00, 'Sales'),
    ('North', 'Flyers', 300.00, 'Marketing'),
    ('South', 'Posters', 75.25, 'Marketing');
ALTER TABLE sqlroles.orders ENABLE ROW LEVEL SECURITY;
DROP POLICY IF EXISTS own_orders ON sqlroles.orders;
CREATE POLICY own_orders ON sqlroles.orders USING (visible_to = current_user);
GRANT USAGE ON SCHEMA sqlroles TO "Sales", "Marketing";
GRANT SELECT ON sqlroles.orders TO "Sales", "Marketing";

DO $$ BEGIN
    PERFORM aspnet_membership_createuser(applicationname => '/', username => 'alice', password => 'unused', passwordsalt => '',
        email => 'alice@example.org', passwordquestion => NULL, passwordanswer => NULL, isapproved => true,
        currenttimeutc => now()::timestamp);
    IF aspnet_roles_roleexists(applicationname => '/', rolename => 'Sales') = 0 THEN
        PERFORM aspnet_roles_createrole(applicationname => '/', rolename => 'Sales');
    END IF;
    PERFORM aspnet_usersinroles_adduserstoroles(applicationname => '/', usernames => 'alice', rolenames => 'Sales');
END $$;
