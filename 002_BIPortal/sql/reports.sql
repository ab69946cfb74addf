-- BIPortal: the report repository, per-user options, customers, users list and config array keys
-- that Services/SqlStorageDataService.asmx.cs calls through DataModels/SqlStorageDataModelDataContext.designer.cs.
-- PostgreSQL functions named as the procedures, called through the SQL Server stand-in
-- (stubs/SqlServerStandIn; tinyint result columns are "char"). Uses Customers and UserCustomers of
-- portal.sql. Safe to load again.
--
-- Folders and reports are one tree of items (ReportItems), one id sequence:
--   1 Root (scope 1)
--   +- 2 Public Reports (scope 2)    everyone reads; Public Reports Administrators create, change, delete
--   +- 3 Shared Reports (scope 3)    everyone reads and creates; the creator or Shared Reports Administrators change, delete
--   +- 4 Users Folders (scope 4)     read only
--      +- <user name> (scope 4)      made by sproc_UserFolders_Prepare; only that user sees and manages the folder
--         +- My Reports (scope 5)       and everything below it
--         +- My Subscriptions (scope 6)
-- Lineage is the path of ids from the root, '/1/2/17/'; Depth is the number of steps from the root (Root 0).
-- An item of customer 0 is for every customer; an item of another customer is seen only by that
-- customer's users. A user sees an item only when every folder on its lineage can be read.
-- BI Portal Administrators may do everything; nobody changes or deletes a system item (IsSystem).
-- Customer Administrators manage their own customer's public and shared items.
-- Permission columns: 1 allowed, 0 not; Owner 1 for the item's creator (or the folder's user).

CREATE TABLE IF NOT EXISTS ReportItems (
    Id               serial PRIMARY KEY,
    ParentId         integer REFERENCES ReportItems (Id) ON DELETE CASCADE,
    CustomerId       integer NOT NULL DEFAULT 0,
    Name             varchar(256) NOT NULL,
    Description      varchar(1024) NOT NULL DEFAULT '',
    Depth            smallint NOT NULL,
    Lineage          varchar(1024) NOT NULL,
    IsSystem         boolean NOT NULL DEFAULT false,
    IsReport         boolean NOT NULL DEFAULT false,
    ScopeId          smallint NOT NULL,
    ConfigurationId  smallint NOT NULL DEFAULT 0,
    TypeID           smallint NOT NULL DEFAULT 0,
    Hidden           boolean NOT NULL DEFAULT false,
    IsDefault        boolean NOT NULL DEFAULT false,
    IsCompressed     boolean NOT NULL DEFAULT false,
    ReportDefinition bytea,
    UserName         varchar(256),          -- the user whose folder (under Users Folders) holds the item
    CreatedBy        varchar(256) NOT NULL DEFAULT '',
    CreatedDate      timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'utc'),
    ModifiedBy       varchar(256) NOT NULL DEFAULT '',
    ModifiedDate     timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'utc')
);
CREATE INDEX IF NOT EXISTS ReportItems_Parent ON ReportItems (ParentId);
INSERT INTO ReportItems (Id, ParentId, Name, Depth, Lineage, IsSystem, ScopeId, CreatedBy, ModifiedBy)
VALUES (1, NULL, 'Root', 0, '/1/', true, 1, 'system', 'system'),
       (2, 1, 'Public Reports', 1, '/1/2/', true, 2, 'system', 'system'),
       (3, 1, 'Shared Reports', 1, '/1/3/', true, 3, 'system', 'system'),
       (4, 1, 'Users Folders', 1, '/1/4/', true, 4, 'system', 'system')
ON CONFLICT (Id) DO NOTHING;
DO $$ BEGIN PERFORM setval(pg_get_serial_sequence('reportitems', 'id'), greatest((SELECT max(Id) FROM ReportItems), 4)); END $$;

-- Per-user options blob (SaveOptions / SelectOptions).
CREATE TABLE IF NOT EXISTS Options (
    UserName         varchar(256) PRIMARY KEY,
    ReportDefinition bytea,
    ModifiedDate     timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'utc')
);

-- Config arrays (the groups of ClientBin/SilverlightBI.xap.xml, by their Name key) granted to or
-- withheld from a user, or from every user of a customer; a user's own row wins over the customer's.
CREATE TABLE IF NOT EXISTS ConfigArrayKeys (
    Name        varchar(256) NOT NULL,
    UserName    varchar(256),
    CustomerId  integer REFERENCES Customers (CustomerId) ON DELETE CASCADE,
    Enabled     boolean NOT NULL DEFAULT true,
    CHECK ((UserName IS NULL) <> (CustomerId IS NULL))
);

-- ---- helpers ----

CREATE OR REPLACE FUNCTION ReportUser_InRole(uname text, rname text) RETURNS boolean AS $$
    SELECT EXISTS (SELECT 1 FROM aspnet_usersinroles ur
        JOIN aspnet_users u ON u.user_id = ur.user_id JOIN aspnet_roles r ON r.role_id = ur.role_id
        WHERE u.lowered_user_name = lower(uname) AND r.lowered_role_name = lower(rname));
$$ LANGUAGE sql STABLE;

-- {Create, Read, Update, Delete, Owner} of one item for one user (the rules at the top).
CREATE OR REPLACE FUNCTION ReportItem_Rights(item ReportItems, uname text) RETURNS int[] AS $$
DECLARE
    c int := 0; r int := 0; u int := 0; d int := 0;
    o int := CASE WHEN lower(item.CreatedBy) = lower(uname) THEN 1 ELSE 0 END;
    custadmin boolean := item.CustomerId <> 0 AND ReportUser_InRole(uname, 'Customer Administrators');
BEGIN
    IF ReportUser_InRole(uname, 'BI Portal Administrators') THEN
        c := 1; r := 1; u := 1; d := 1; o := 1;
    ELSIF item.CustomerId <> 0 AND NOT EXISTS (SELECT 1 FROM UserCustomers uc
            WHERE lower(uc.UserName) = lower(uname) AND uc.CustomerId = item.CustomerId) THEN
        RETURN ARRAY[0, 0, 0, 0, 0];
    ELSIF item.UserName IS NOT NULL THEN
        IF lower(item.UserName) = lower(uname) THEN c := 1; r := 1; u := 1; d := 1; o := 1; END IF;
    ELSIF item.ScopeId = 2 THEN
        r := 1;
        IF custadmin OR ReportUser_InRole(uname, 'Public Reports Administrators') THEN c := 1; u := 1; d := 1; END IF;
    ELSIF item.ScopeId = 3 THEN
        r := 1; c := 1;
        IF o = 1 OR custadmin OR ReportUser_InRole(uname, 'Shared Reports Administrators') THEN u := 1; d := 1; END IF;
    ELSE
        r := 1;
    END IF;
    IF item.IsSystem THEN u := 0; d := 0; END IF;
    IF item.IsReport THEN c := 0; END IF;
    RETURN ARRAY[c, r, u, d, o];
END $$ LANGUAGE plpgsql STABLE;

-- Rights of an item by id, with Read only when every folder on its lineage can be read; NULL for no such item.
CREATE OR REPLACE FUNCTION ReportItem_Access(itemid integer, uname text) RETURNS int[] AS $$
    SELECT CASE WHEN bool_and((ReportItem_Rights(a, uname))[2] = 1) THEN ReportItem_Rights(i, uname)
                ELSE ARRAY[0, 0, 0, 0, 0] END
    FROM ReportItems i
    JOIN ReportItems a ON a.Id = ANY (string_to_array(btrim(i.Lineage, '/'), '/')::int[])
    WHERE i.Id = itemid
    GROUP BY i.Id;
$$ LANGUAGE sql STABLE;

-- The columns the callers read, for the items given, as the user may see them.
CREATE OR REPLACE FUNCTION ReportItems_Rows(ids integer[], uname text)
RETURNS TABLE ("Id" integer, "ParentId" integer, "CustomerId" integer, "Name" varchar, "Description" varchar,
    "Depth" "char", "Lineage" varchar, "IsSystem" boolean, "IsReport" boolean, "ScopeId" "char",
    "ConfigurationId" "char", "TypeID" "char", "Hidden" boolean, "IsDefault" boolean, "IsCompressed" boolean,
    "Create" integer, "Read" integer, "Update" integer, "Delete" integer, "Owner" integer,
    "CreatedBy" varchar, "CreatedDate" timestamp, "ModifiedBy" varchar, "ModifiedDate" timestamp) AS $$
    SELECT i.Id, coalesce(i.ParentId, 0), i.CustomerId, i.Name, i.Description, i.Depth::int::"char", i.Lineage,
           i.IsSystem, i.IsReport, i.ScopeId::int::"char", i.ConfigurationId::int::"char", i.TypeID::int::"char",
           i.Hidden, i.IsDefault, i.IsCompressed, x.a[1], x.a[2], x.a[3], x.a[4], x.a[5],
           i.CreatedBy, i.CreatedDate, i.ModifiedBy, i.ModifiedDate
    FROM ReportItems i CROSS JOIN LATERAL (SELECT ReportItem_Access(i.Id, uname) AS a) x
    WHERE i.Id = ANY (ids) AND x.a[2] = 1
    ORDER BY i.Depth, i.IsReport, lower(i.Name), i.Id;
$$ LANGUAGE sql STABLE;

-- Puts an item (and, for a folder, everything below it) under a new parent: lineage, depth, scope,
-- customer and user folder follow the parent.
CREATE OR REPLACE FUNCTION ReportItem_Reparent(item_id integer, parent_id integer) RETURNS void AS $$
DECLARE i ReportItems; p ReportItems;
BEGIN
    SELECT * INTO i FROM ReportItems t WHERE t.Id = item_id;
    SELECT * INTO p FROM ReportItems t WHERE t.Id = parent_id;
    UPDATE ReportItems t SET
        Lineage = p.Lineage || substr(t.Lineage, length(i.Lineage) - length(i.Id::text) - 1 + 1),
        Depth = t.Depth - i.Depth + p.Depth + 1,
        ScopeId = CASE WHEN t.Id = i.Id OR t.ScopeId = i.ScopeId THEN
                      CASE WHEN p.ScopeId = 4 AND p.UserName IS NOT NULL THEN 5 ELSE p.ScopeId END ELSE t.ScopeId END,
        CustomerId = p.CustomerId,
        UserName = p.UserName
    WHERE t.Lineage LIKE i.Lineage || '%';
    UPDATE ReportItems t SET ParentId = p.Id WHERE t.Id = i.Id;
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE FUNCTION ReportItems_ParseIds(csv text) RETURNS integer[] AS $$
    SELECT coalesce(array_agg(btrim(s)::integer ORDER BY n), '{}')
    FROM unnest(string_to_array(csv, ',')) WITH ORDINALITY AS t(s, n) WHERE btrim(s) <> '';
$$ LANGUAGE sql IMMUTABLE;

-- ---- folders and reports ----

-- The user's tree below FolderID (itself included), or the whole tree; parents before children.
CREATE OR REPLACE FUNCTION sproc_Folders_Select(UserName text, FolderID integer DEFAULT NULL)
RETURNS TABLE ("Id" integer, "ParentId" integer, "CustomerId" integer, "Name" varchar, "Description" varchar,
    "Depth" "char", "Lineage" varchar, "IsSystem" boolean, "IsReport" boolean, "ScopeId" "char",
    "ConfigurationId" "char", "TypeID" "char", "Hidden" boolean, "IsDefault" boolean, "IsCompressed" boolean,
    "Create" integer, "Read" integer, "Update" integer, "Delete" integer, "Owner" integer,
    "CreatedBy" varchar, "CreatedDate" timestamp, "ModifiedBy" varchar, "ModifiedDate" timestamp) AS $$
    SELECT * FROM ReportItems_Rows(ARRAY(
        SELECT i.Id FROM ReportItems i, ReportItems s
        WHERE s.Id = coalesce($2, 1) AND i.Lineage LIKE s.Lineage || '%'), $1);
$$ LANGUAGE sql STABLE;

-- The user's own folder under Users Folders with My Reports and My Subscriptions; kept when there.
CREATE OR REPLACE FUNCTION sproc_UserFolders_Prepare(UserName text) RETURNS void AS $$
#variable_conflict use_variable
DECLARE home integer; cust integer; sub record;
BEGIN
    IF NOT EXISTS (SELECT 1 FROM aspnet_users u WHERE u.lowered_user_name = lower(UserName)) THEN
        RAISE EXCEPTION 'Unknown user ''%''.', UserName;
    END IF;
    SELECT i.Id INTO home FROM ReportItems i WHERE i.ParentId = 4 AND lower(i.UserName) = lower(UserName);
    IF home IS NULL THEN
        SELECT coalesce((SELECT uc.CustomerId FROM UserCustomers uc WHERE lower(uc.UserName) = lower(UserName)
                         ORDER BY uc.IsDefault DESC, uc.CustomerId LIMIT 1), 0) INTO cust;
        INSERT INTO ReportItems (ParentId, CustomerId, Name, Depth, Lineage, IsSystem, ScopeId, UserName, CreatedBy, ModifiedBy)
            VALUES (4, cust, UserName, 2, '', true, 4, UserName, UserName, UserName) RETURNING Id INTO home;
        UPDATE ReportItems i SET Lineage = '/1/4/' || home || '/' WHERE i.Id = home;
    END IF;
    FOR sub IN SELECT * FROM (VALUES ('My Reports', 5), ('My Subscriptions', 6)) AS v(name, scope) LOOP
        IF NOT EXISTS (SELECT 1 FROM ReportItems i WHERE i.ParentId = home AND i.ScopeId = sub.scope) THEN
            INSERT INTO ReportItems (ParentId, CustomerId, Name, Depth, Lineage, IsSystem, ScopeId, UserName, CreatedBy, ModifiedBy)
                SELECT home, h.CustomerId, sub.name, 3, h.Lineage, true, sub.scope, h.UserName, UserName, UserName
                FROM ReportItems h WHERE h.Id = home;
            UPDATE ReportItems i SET Lineage = i.Lineage || i.Id || '/' WHERE i.ParentId = home AND i.ScopeId = sub.scope;
        END IF;
    END LOOP;
END $$ LANGUAGE plpgsql;

-- New folder (FolderId <= 0) under ParentId, or a change of name, description, customer or parent.
CREATE OR REPLACE FUNCTION sproc_Folder_Save(FolderId integer, ParentId integer, CustomerId integer,
    FolderName text, FolderDescription text, UserName text, INOUT NewFolderId integer DEFAULT NULL) AS $$
#variable_conflict use_variable
DECLARE f ReportItems; p ReportItems; now timestamp := now() AT TIME ZONE 'utc';
BEGIN
    IF coalesce(btrim(FolderName), '') = '' THEN RAISE EXCEPTION 'The folder name is empty.'; END IF;
    IF coalesce(FolderId, 0) > 0 THEN
        SELECT * INTO f FROM ReportItems i WHERE i.Id = FolderId AND NOT i.IsReport;
        IF f.Id IS NULL THEN RAISE EXCEPTION 'Folder % not found.', FolderId; END IF;
        IF coalesce((ReportItem_Access(f.Id, UserName))[3], 0) = 0 THEN
            RAISE EXCEPTION 'Insufficient security rights to change folder ''%''.', f.Name;
        END IF;
        ParentId := coalesce(nullif(ParentId, 0), f.ParentId);
    END IF;
    SELECT * INTO p FROM ReportItems i WHERE i.Id = ParentId AND NOT i.IsReport;
    IF p.Id IS NULL THEN RAISE EXCEPTION 'Parent folder % not found.', ParentId; END IF;
    IF EXISTS (SELECT 1 FROM ReportItems i WHERE i.ParentId = p.Id AND NOT i.IsReport
               AND lower(i.Name) = lower(btrim(FolderName)) AND i.Id <> coalesce(f.Id, 0)) THEN
        RAISE EXCEPTION 'A folder ''%'' already exists in ''%''.', btrim(FolderName), p.Name;
    END IF;
    IF f.Id IS NULL OR p.Id <> f.ParentId THEN
        IF coalesce((ReportItem_Access(p.Id, UserName))[1], 0) = 0 THEN
            RAISE EXCEPTION 'Insufficient security rights to create in folder ''%''.', p.Name;
        END IF;
    END IF;
    IF f.Id IS NULL THEN
        INSERT INTO ReportItems (ParentId, CustomerId, Name, Description, Depth, Lineage, ScopeId, UserName, CreatedBy, ModifiedBy)
            VALUES (p.Id, CASE WHEN coalesce(CustomerId, 0) > 0 THEN CustomerId ELSE p.CustomerId END, btrim(FolderName),
                    coalesce(FolderDescription, ''), p.Depth + 1, p.Lineage,
                    CASE WHEN p.ScopeId = 4 AND p.UserName IS NOT NULL THEN 5 ELSE p.ScopeId END, p.UserName, UserName, UserName)
            RETURNING Id INTO NewFolderId;
        UPDATE ReportItems i SET Lineage = i.Lineage || i.Id || '/' WHERE i.Id = NewFolderId;
        RETURN;
    END IF;
    IF p.Id <> f.ParentId THEN
        IF p.Lineage LIKE f.Lineage || '%' THEN
            RAISE EXCEPTION 'Folder ''%'' cannot be moved into itself or below itself.', f.Name;
        END IF;
        PERFORM ReportItem_Reparent(f.Id, p.Id);
    END IF;
    UPDATE ReportItems i SET Name = btrim(FolderName), Description = coalesce(FolderDescription, ''),
        ModifiedBy = UserName, ModifiedDate = now WHERE i.Id = f.Id;
    IF coalesce(CustomerId, 0) > 0 AND CustomerId <> f.CustomerId THEN
        UPDATE ReportItems i SET CustomerId = sproc_Folder_Save.CustomerId WHERE i.Lineage LIKE f.Lineage || '%';
    END IF;
    NewFolderId := f.Id;
END $$ LANGUAGE plpgsql;

-- A folder with everything below it; system folders stay.
CREATE OR REPLACE FUNCTION sproc_Folder_Delete(FolderId integer) RETURNS void AS $$
#variable_conflict use_variable
DECLARE f ReportItems;
BEGIN
    SELECT * INTO f FROM ReportItems i WHERE i.Id = FolderId AND NOT i.IsReport;
    IF f.Id IS NULL THEN RAISE EXCEPTION 'Folder % not found.', FolderId; END IF;
    IF f.IsSystem THEN RAISE EXCEPTION 'The system folder ''%'' cannot be deleted.', f.Name; END IF;
    DELETE FROM ReportItems i WHERE i.Lineage LIKE f.Lineage || '%';
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE FUNCTION sproc_Report_GetAttributes(ReportId integer, UserName text)
RETURNS TABLE ("Id" integer, "ParentId" integer, "CustomerID" integer, "Name" varchar, "Description" varchar,
    "Depth" "char", "Lineage" varchar, "IsSystem" boolean, "IsReport" boolean, "ScopeId" "char",
    "ConfigurationId" "char", "TypeID" "char", "Hidden" boolean, "IsDefault" boolean, "IsCompressed" boolean,
    "Create" integer, "Read" integer, "Update" integer, "Delete" integer, "Owner" integer,
    "CreatedBy" varchar, "CreatedDate" timestamp, "ModifiedBy" varchar, "ModifiedDate" timestamp) AS $$
    SELECT * FROM ReportItems_Rows(ARRAY(SELECT i.Id FROM ReportItems i WHERE i.Id = $1 AND i.IsReport), $2);
$$ LANGUAGE sql STABLE;

-- The definition of a report the user may read (no row otherwise).
CREATE OR REPLACE FUNCTION sproc_Report_Select(ReportId integer, UserName text)
RETURNS TABLE ("ReportDefinition" bytea) AS $$
    SELECT i.ReportDefinition FROM ReportItems i
    WHERE i.Id = $1 AND i.IsReport AND coalesce((ReportItem_Access(i.Id, $2))[2], 0) = 1;
$$ LANGUAGE sql STABLE;

-- New report (ReportId <= 0) in FolderId, or new contents of a report. One default report per folder.
CREATE OR REPLACE FUNCTION sproc_Report_Save(ReportId integer, FolderId integer, ConfigurationId smallint,
    ReportName text, ReportDescription text, ReportDefinition bytea, UserName text, TypeID smallint,
    Hidden boolean, IsDefault boolean, IsCompressed boolean, OUT NewReportId integer) AS $$
#variable_conflict use_variable
DECLARE r ReportItems; p ReportItems; now timestamp := now() AT TIME ZONE 'utc';
BEGIN
    IF coalesce(btrim(ReportName), '') = '' THEN RAISE EXCEPTION 'The report name is empty.'; END IF;
    IF coalesce(ReportId, 0) > 0 THEN
        SELECT * INTO r FROM ReportItems i WHERE i.Id = ReportId AND i.IsReport;
        IF r.Id IS NULL THEN RAISE EXCEPTION 'Report % not found.', ReportId; END IF;
        IF coalesce((ReportItem_Access(r.Id, UserName))[3], 0) = 0 THEN
            RAISE EXCEPTION 'Insufficient security rights to change report ''%''.', r.Name;
        END IF;
        FolderId := r.ParentId;
    ELSE
        SELECT * INTO p FROM ReportItems i WHERE i.Id = FolderId AND NOT i.IsReport;
        IF p.Id IS NULL THEN RAISE EXCEPTION 'Folder % not found.', FolderId; END IF;
        IF coalesce((ReportItem_Access(p.Id, UserName))[1], 0) = 0 THEN
            RAISE EXCEPTION 'Insufficient security rights to create in folder ''%''.', p.Name;
        END IF;
    END IF;
    IF EXISTS (SELECT 1 FROM ReportItems i WHERE i.ParentId = FolderId AND i.IsReport
               AND lower(i.Name) = lower(btrim(ReportName)) AND i.Id <> coalesce(r.Id, 0)) THEN
        RAISE EXCEPTION 'A report ''%'' already exists in this folder.', btrim(ReportName);
    END IF;
    IF coalesce(IsDefault, false) THEN
        UPDATE ReportItems i SET IsDefault = false WHERE i.ParentId = FolderId AND i.IsReport AND i.IsDefault;
    END IF;
    IF r.Id IS NULL THEN
        INSERT INTO ReportItems (ParentId, CustomerId, Name, Description, Depth, Lineage, IsReport, ScopeId,
                ConfigurationId, TypeID, Hidden, IsDefault, IsCompressed, ReportDefinition, UserName, CreatedBy, ModifiedBy)
            VALUES (p.Id, p.CustomerId, btrim(ReportName), coalesce(ReportDescription, ''), p.Depth + 1, p.Lineage, true,
                    CASE WHEN p.ScopeId = 4 AND p.UserName IS NOT NULL THEN 5 ELSE p.ScopeId END,
                    coalesce(ConfigurationId, 0), coalesce(TypeID, 0), coalesce(Hidden, false), coalesce(IsDefault, false),
                    coalesce(IsCompressed, false), ReportDefinition, p.UserName, UserName, UserName)
            RETURNING Id INTO NewReportId;
        UPDATE ReportItems i SET Lineage = i.Lineage || i.Id || '/' WHERE i.Id = NewReportId;
    ELSE
        UPDATE ReportItems i SET Name = btrim(ReportName), Description = coalesce(ReportDescription, ''),
            ConfigurationId = coalesce(sproc_Report_Save.ConfigurationId, 0), TypeID = coalesce(sproc_Report_Save.TypeID, 0),
            Hidden = coalesce(sproc_Report_Save.Hidden, false), IsDefault = coalesce(sproc_Report_Save.IsDefault, false),
            IsCompressed = coalesce(sproc_Report_Save.IsCompressed, false), ReportDefinition = sproc_Report_Save.ReportDefinition,
            ModifiedBy = UserName, ModifiedDate = now
        WHERE i.Id = r.Id;
        NewReportId := r.Id;
    END IF;
END $$ LANGUAGE plpgsql;

-- Reports by id (comma-separated); ids of folders are left alone.
CREATE OR REPLACE FUNCTION sproc_Reports_Delete(ReportIds text) RETURNS void AS $$
    DELETE FROM ReportItems i WHERE i.IsReport AND i.Id = ANY (ReportItems_ParseIds($1));
$$ LANGUAGE sql;

-- Copies (Move false) or moves reports into a folder, all or none. A copy needs Read on the report,
-- a move Delete; both need Create on the folder. A copy whose name is taken in the folder is
-- named 'Copy of <name>' (again until free); a move onto a taken name is refused.
-- Returns the ids of the copies (the same ids for a move), comma-separated, in the order given.
CREATE OR REPLACE FUNCTION ReportItems_Transfer(ids integer[], destid integer, uname text, move boolean) RETURNS text AS $$
DECLARE p ReportItems; r ReportItems; newname text; newid integer; result text[] := '{}'; rid integer;
BEGIN
    SELECT * INTO p FROM ReportItems i WHERE i.Id = destid AND NOT i.IsReport;
    IF p.Id IS NULL THEN RAISE EXCEPTION 'Destination folder % not found.', destid; END IF;
    IF coalesce((ReportItem_Access(p.Id, uname))[1], 0) = 0 THEN
        RAISE EXCEPTION 'Insufficient security rights to create in folder ''%''.', p.Name;
    END IF;
    FOREACH rid IN ARRAY ids LOOP
        SELECT * INTO r FROM ReportItems i WHERE i.Id = rid AND i.IsReport;
        IF r.Id IS NULL THEN RAISE EXCEPTION 'Report % not found.', rid; END IF;
        IF coalesce((ReportItem_Access(r.Id, uname))[CASE WHEN move THEN 4 ELSE 2 END], 0) = 0 THEN
            RAISE EXCEPTION 'Insufficient security rights to % report ''%''.', CASE WHEN move THEN 'move' ELSE 'copy' END, r.Name;
        END IF;
        IF move THEN
            IF r.ParentId <> p.Id THEN
                IF EXISTS (SELECT 1 FROM ReportItems i WHERE i.ParentId = p.Id AND i.IsReport AND lower(i.Name) = lower(r.Name)) THEN
                    RAISE EXCEPTION 'A report ''%'' already exists in ''%''.', r.Name, p.Name;
                END IF;
                PERFORM ReportItem_Reparent(r.Id, p.Id);
                UPDATE ReportItems i SET IsDefault = false, ModifiedBy = uname, ModifiedDate = now() AT TIME ZONE 'utc' WHERE i.Id = r.Id;
            END IF;
            newid := r.Id;
        ELSE
            newname := r.Name;
            WHILE EXISTS (SELECT 1 FROM ReportItems i WHERE i.ParentId = p.Id AND i.IsReport AND lower(i.Name) = lower(newname)) LOOP
                newname := 'Copy of ' || newname;
            END LOOP;
            INSERT INTO ReportItems (ParentId, CustomerId, Name, Description, Depth, Lineage, IsReport, ScopeId,
                    ConfigurationId, TypeID, Hidden, IsDefault, IsCompressed, ReportDefinition, UserName, CreatedBy, ModifiedBy)
                VALUES (p.Id, p.CustomerId, newname, r.Description, p.Depth + 1, p.Lineage, true,
                        CASE WHEN p.ScopeId = 4 AND p.UserName IS NOT NULL THEN 5 ELSE p.ScopeId END,
                        r.ConfigurationId, r.TypeID, r.Hidden, false, r.IsCompressed, r.ReportDefinition, p.UserName, uname, uname)
                RETURNING Id INTO newid;
            UPDATE ReportItems i SET Lineage = i.Lineage || i.Id || '/' WHERE i.Id = newid;
        END IF;
        result := result || newid::text;
    END LOOP;
    RETURN array_to_string(result, ',');
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE FUNCTION sproc_Report_Copy(ReportId integer, DestinationFolderId integer, UserName text,
    OUT NewReportId integer) AS $$
    SELECT ReportItems_Transfer(ARRAY[$1], $2, $3, false)::integer;
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION sproc_Reports_Copy(ReportIds text, DestinationFolderId integer, UserName text,
    OUT NewReportIds text) AS $$
    SELECT ReportItems_Transfer(ReportItems_ParseIds($1), $2, $3, false);
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION sproc_Reports_Move(ReportIds text, DestinationFolderId integer, UserName text,
    OUT NewReportIds text) AS $$
    SELECT ReportItems_Transfer(ReportItems_ParseIds($1), $2, $3, true);
$$ LANGUAGE sql;

-- ---- options ----

CREATE OR REPLACE FUNCTION sproc_Option_Select(UserName text) RETURNS TABLE ("ReportDefinition" bytea) AS $$
    SELECT o.ReportDefinition FROM Options o WHERE lower(o.UserName) = lower($1);
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION sproc_Option_Save(UserName text, ReportDefinition bytea) RETURNS void AS $$
    INSERT INTO Options (UserName, ReportDefinition) VALUES (lower($1), $2)
    ON CONFLICT (UserName) DO UPDATE SET ReportDefinition = EXCLUDED.ReportDefinition, ModifiedDate = now() AT TIME ZONE 'utc';
$$ LANGUAGE sql;

-- ---- customers ----

CREATE OR REPLACE FUNCTION sproc_Customers_Select() RETURNS TABLE ("CustomerId" integer, "Name" varchar) AS $$
    SELECT c.CustomerId, c.Name FROM Customers c ORDER BY c.CustomerId;
$$ LANGUAGE sql STABLE;

-- New customer (CustomerID <= 0; of a name already taken, that customer, as a registrant in demo mode
-- gets the customer of the e-mail domain) or a new name; names are unique, case aside.
CREATE OR REPLACE FUNCTION sproc_Customer_Save(CustomerID integer, Name text, OUT NewCustomerID integer) AS $$
#variable_conflict use_variable
BEGIN
    IF coalesce(btrim(Name), '') = '' THEN RAISE EXCEPTION 'The customer name is empty.'; END IF;
    NewCustomerID := (SELECT c.CustomerId FROM Customers c WHERE lower(c.Name) = lower(btrim(Name)) AND coalesce(CustomerID, 0) <= 0);
    IF NewCustomerID IS NOT NULL THEN RETURN; END IF;
    IF EXISTS (SELECT 1 FROM Customers c WHERE lower(c.Name) = lower(btrim(Name)) AND c.CustomerId <> coalesce(CustomerID, 0)) THEN
        RAISE EXCEPTION 'A customer ''%'' already exists.', btrim(Name);
    END IF;
    IF coalesce(CustomerID, 0) <= 0 THEN
        INSERT INTO Customers (Name) VALUES (btrim(Name)) RETURNING Customers.CustomerId INTO NewCustomerID;
    ELSE
        UPDATE Customers c SET Name = btrim(sproc_Customer_Save.Name) WHERE c.CustomerId = CustomerID
            RETURNING c.CustomerId INTO NewCustomerID;
        IF NewCustomerID IS NULL THEN RAISE EXCEPTION 'Customer % not found.', CustomerID; END IF;
    END IF;
END $$ LANGUAGE plpgsql;

-- A customer and its users' links; the default customer (the first) stays.
CREATE OR REPLACE FUNCTION sproc_Customer_Delete(CustomerID integer) RETURNS void AS $$
#variable_conflict use_variable
BEGIN
    IF CustomerID = (SELECT min(c.CustomerId) FROM Customers c) THEN
        RAISE EXCEPTION 'The default customer cannot be deleted.';
    END IF;
    DELETE FROM Customers c WHERE c.CustomerId = CustomerID;
END $$ LANGUAGE plpgsql;

-- Links the user to the default customer (the first) as the user's only, default link.
CREATE OR REPLACE FUNCTION sproc_UserCustomers_SetDefault(UserName text) RETURNS void AS $$
    DELETE FROM UserCustomers uc WHERE lower(uc.UserName) = lower($1);
    INSERT INTO UserCustomers (UserName, CustomerId, IsDefault) SELECT $1, min(c.CustomerId), true FROM Customers c;
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION sproc_CustomerUsers_Select(CustomerID integer) RETURNS TABLE ("UserName" varchar) AS $$
    SELECT uc.UserName FROM UserCustomers uc WHERE uc.CustomerId = $1 ORDER BY lower(uc.UserName);
$$ LANGUAGE sql STABLE;

-- ---- users and config array keys ----

CREATE OR REPLACE FUNCTION sproc_Users_Select(ApplicationName text, PageIndex integer, PageSize integer)
RETURNS TABLE ("UserName" text, "Email" text, "PasswordQuestion" text, "Comment" text, "IsApproved" boolean,
    "CreateDate" timestamp, "LastLoginDate" timestamp, "LastActivityDate" timestamp, "LastPasswordChangedDate" timestamp,
    "UserId" uuid, "IsLockedOut" boolean, "LastLockoutDate" timestamp, "IsAdmin" boolean) AS $$
    SELECT m.*, ReportUser_InRole(m."UserName", 'BI Portal Administrators')
    FROM aspnet_membership_rows(aspnet_application_id($1), NULL, NULL, $2, $3) m;
$$ LANGUAGE sql STABLE;

-- The user's config arrays, the user's own rows before the customer's: enabled (or the single
-- 'All Keys Are Enabled' when nothing is set for the user) or disabled.
CREATE OR REPLACE FUNCTION ConfigArrayKeys_For(uname text, want boolean) RETURNS TABLE ("Name" varchar) AS $$
    WITH k AS (
        SELECT DISTINCT ON (lower(a.Name)) a.Name, a.Enabled FROM ConfigArrayKeys a
        WHERE lower(a.UserName) = lower(uname)
           OR a.CustomerId IN (SELECT uc.CustomerId FROM UserCustomers uc WHERE lower(uc.UserName) = lower(uname))
        ORDER BY lower(a.Name), (a.UserName IS NULL))
    SELECT k.Name FROM k WHERE k.Enabled = want
    UNION ALL
    SELECT 'All Keys Are Enabled'::varchar WHERE want AND NOT EXISTS (SELECT 1 FROM k)
    ORDER BY 1;
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION sproc_EnabledConfigArrayKeys_Select(UserName text) RETURNS TABLE ("Name" varchar) AS $$
    SELECT * FROM ConfigArrayKeys_For($1, true);
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION sproc_DisabledConfigArrayKeys_Select(UserName text) RETURNS TABLE ("Name" varchar) AS $$
    SELECT * FROM ConfigArrayKeys_For($1, false);
$$ LANGUAGE sql STABLE;
