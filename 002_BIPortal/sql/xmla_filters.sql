-- Per-user cube filters read by the XMLA gateway (app setting FilterSqlStatement): one MDX set per user
-- and catalog (lower case, as the gateway passes it); '*' means no filter.
CREATE TABLE IF NOT EXISTS XmlaUserFilters (
    UserName    varchar(256) NOT NULL,
    CatalogName varchar(256) NOT NULL,
    Filter      varchar(4000) NOT NULL,
    PRIMARY KEY (UserName, CatalogName)
);
INSERT INTO XmlaUserFilters (UserName, CatalogName, Filter) VALUES
    ('xmlaalice', 'salesdb', '[Region].[Region].&[North]'),
    ('xmlabob', 'salesdb', '[Region].[Region].&[South],[Region].[Region].&[West]'),
    ('xmlacarol', 'salesdb', '*')
ON CONFLICT DO NOTHING;
