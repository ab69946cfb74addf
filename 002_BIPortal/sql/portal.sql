-- BIPortal: tables and procedures of the portal database that the user jobs call
-- (Services/MembershipService.cs through DataModels/SqlStorageDataModelDataContext.designer.cs).
-- PostgreSQL functions named as the procedures, called through the SQL Server stand-in
-- (stubs/SqlServerStandIn). Safe to load again.

CREATE TABLE IF NOT EXISTS Customers (
    CustomerId  serial PRIMARY KEY,
    Name        varchar(256) NOT NULL
);
CREATE UNIQUE INDEX IF NOT EXISTS Customers_Name ON Customers (lower(Name));
INSERT INTO Customers (Name) SELECT 'Default' WHERE NOT EXISTS (SELECT 1 FROM Customers);

-- A user's customer (company or location) by user name; IsDefault marks the default link.
CREATE TABLE IF NOT EXISTS UserCustomers (
    UserName    varchar(256) NOT NULL,
    CustomerId  integer NOT NULL REFERENCES Customers (CustomerId) ON DELETE CASCADE,
    IsDefault   boolean NOT NULL DEFAULT false,
    PRIMARY KEY (UserName, CustomerId)
);

-- Pending password resets: the nonce and salt of the last link sent to a user, and its expiry (UTC).
CREATE TABLE IF NOT EXISTS Recover (
    UserName    varchar(256) PRIMARY KEY,
    Nonce       varchar(128) NOT NULL,
    Salt        varchar(128) NOT NULL,
    ExpDate     timestamp NOT NULL
);

-- Links the user to the named customer, replacing the user's previous link; a customer not yet
-- known is added. An empty name leaves the link as it is.
CREATE OR REPLACE FUNCTION sproc_UserCustomers_Save(UserName text, CustomerName text) RETURNS void AS $$
BEGIN
    IF coalesce(btrim($2), '') = '' THEN
        RETURN;
    END IF;
    INSERT INTO Customers (Name) SELECT btrim($2)
        WHERE NOT EXISTS (SELECT 1 FROM Customers c WHERE lower(c.Name) = lower(btrim($2)));
    DELETE FROM UserCustomers uc WHERE lower(uc.UserName) = lower($1);
    INSERT INTO UserCustomers (UserName, CustomerId)
        SELECT $1, c.CustomerId FROM Customers c WHERE lower(c.Name) = lower(btrim($2));
END
$$ LANGUAGE plpgsql;

-- The user's customers, the default link first.
CREATE OR REPLACE FUNCTION sproc_UserCustomers_Select(UserName text)
RETURNS TABLE ("CustomerId" integer, "Name" varchar) AS $$
    SELECT c.CustomerId, c.Name FROM UserCustomers uc JOIN Customers c ON c.CustomerId = uc.CustomerId
    WHERE lower(uc.UserName) = lower($1)
    ORDER BY uc.IsDefault DESC, c.CustomerId;
$$ LANGUAGE sql;

-- Keeps one pending reset per user: the new one replaces any earlier.
CREATE OR REPLACE FUNCTION sproc_Recover_Save(UserName text, Nonce text, Salt text, ExpDate timestamp) RETURNS void AS $$
    DELETE FROM Recover r WHERE lower(r.UserName) = lower($1);
    INSERT INTO Recover (UserName, Nonce, Salt, ExpDate) VALUES ($1, $2, $3, $4);
$$ LANGUAGE sql;

-- The user's pending reset, if it has not expired.
CREATE OR REPLACE FUNCTION sproc_Recover_Select(UserName text)
RETURNS TABLE ("Nonce" varchar, "Salt" varchar, "ExpDate" timestamp) AS $$
    SELECT r.Nonce, r.Salt, r.ExpDate FROM Recover r
    WHERE lower(r.UserName) = lower($1) AND r.ExpDate > (now() AT TIME ZONE 'utc');
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION sproc_Recover_Delete(UserName text) RETURNS void AS $$
    DELETE FROM Recover r WHERE lower(r.UserName) = lower($1);
$$ LANGUAGE sql;
