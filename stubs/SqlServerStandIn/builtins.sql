-- Stand-in for SQL Server built-in functions that callers send in batches, as PostgreSQL functions
-- for the SQL Server stand-in: DB_NAME(), DATABASEPROPERTYEX(db, 'Collation'),
-- COLLATIONPROPERTY(collation, 'LCID'), CONVERT to a character type (the batch translation in
-- Postgres.cs passes CONVERT's type as a string), GETDATE(), sys.schemas, sys.objects and OBJECT_ID. A database's collation is the setting
-- sqlserver.collation_name (ALTER DATABASE "<db>" SET sqlserver.collation_name = 'Latin1_General_CS_AS'),
-- SQL Server's default SQL_Latin1_General_CP1_CI_AS where unset. Safe to load more than once.

CREATE OR REPLACE FUNCTION db_name() RETURNS text
LANGUAGE sql STABLE AS $$ SELECT current_database()::text $$;

CREATE OR REPLACE FUNCTION databasepropertyex(database text, property text) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN lower(property) = 'collation' AND database = current_database()
                THEN coalesce(nullif(current_setting('sqlserver.collation_name', true), ''), 'SQL_Latin1_General_CP1_CI_AS') END
$$;

-- The locale of a collation from its designator (the name before the sensitivity suffixes).
CREATE OR REPLACE FUNCTION collationproperty(collation_name text, property text) RETURNS integer
LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE WHEN lower(property) = 'lcid' THEN (
        SELECT d.lcid FROM (VALUES
            ('SQL_Latin1_General', 1033), ('Latin1_General', 1033), ('French', 1036), ('German_PhoneBook', 1031),
            ('Modern_Spanish', 3082), ('Traditional_Spanish', 1034), ('Danish_Norwegian', 1030),
            ('Finnish_Swedish', 1035), ('Polish', 1045), ('Czech', 1029), ('Hungarian', 1038),
            ('Cyrillic_General', 1049), ('Greek', 1032), ('Turkish', 1055), ('Hebrew', 1037),
            ('Arabic', 1025), ('Japanese', 1041), ('Korean_Wansung', 1042), ('Chinese_PRC', 2052),
            ('Chinese_Taiwan_Stroke', 1028), ('Thai', 1054)) AS d(designator, lcid)
        WHERE collation_name ILIKE d.designator || '\_%'
        ORDER BY length(d.designator) DESC LIMIT 1) END
$$;

CREATE OR REPLACE FUNCTION convert(type text, value anyelement) RETURNS text
LANGUAGE sql IMMUTABLE AS $$ SELECT CASE WHEN lower(type) IN ('char', 'varchar', 'nchar', 'nvarchar') THEN value::text END $$;

-- geometry and geography are built-in types of SQL Server: PostGIS (postgresql-15-postgis-3) gives them
-- where it is installed.
DO $$
BEGIN
    IF EXISTS (SELECT 1 FROM pg_available_extensions WHERE name = 'postgis') THEN
        CREATE EXTENSION IF NOT EXISTS postgis;
    END IF;
END $$;

-- GETDATE(), and the catalog that existence checks read: sys.schemas (names compared case-insensitively, as
-- under SQL Server's default collation), sys.objects with the procedures (the PostgreSQL functions that
-- procedure calls run, type 'P') and OBJECT_ID of a procedure ('[dbo].[name]' as a procedure call names it).
CREATE OR REPLACE FUNCTION getdate() RETURNS timestamp
LANGUAGE sql STABLE AS $$ SELECT localtimestamp $$;

CREATE SCHEMA IF NOT EXISTS sys;
GRANT USAGE ON SCHEMA sys TO PUBLIC;
CREATE COLLATION IF NOT EXISTS sqlserver_ci (provider = icu, locale = 'und-u-ks-level2', deterministic = false);
CREATE OR REPLACE VIEW sys.schemas AS SELECT nspname::text COLLATE sqlserver_ci AS name, oid::int AS schema_id FROM pg_namespace;
CREATE OR REPLACE VIEW sys.objects AS SELECT oid::int AS object_id, proname::text AS name, 'P'::text AS type FROM pg_proc WHERE prokind = 'f';
CREATE OR REPLACE FUNCTION object_id(name text) RETURNS integer
LANGUAGE sql STABLE AS $$ SELECT to_regproc(regexp_replace(translate(name, '[]', ''), '^dbo\.', '', 'i'))::oid::int $$;
