-- BIPortal: the GIS database's procedures that Services/GISMapService.asmx.cs calls
-- (GISMapsConnectionString: dbo.sp_GetMap, dbo.sp_GetMapByKey, sp_GetRegions), as PostgreSQL
-- functions called through the SQL Server stand-in (stubs/SqlServerStandIn), on PostGIS
-- (Debian's postgresql-15-postgis-3); then a small sample map. Safe to load again.
--
-- Shapes go to the portal in SQL Server's binary form of geometry (SRID, version 1, properties,
-- points, figures, shapes): as varbinary in GeomBytes (what CAST(geometry AS varbinary(max))
-- gives) and as the geometry type in Geom and GeomCenter, through the column type
-- sqlserver_geometry, which the stand-in sends as SQL Server's geometry type.

CREATE EXTENSION IF NOT EXISTS postgis;

-- sqlserver_geometry: bytes in SQL Server's binary form (bytea's storage and I/O).
DO $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_type WHERE typname = 'sqlserver_geometry') THEN
        CREATE TYPE sqlserver_geometry;
        CREATE FUNCTION sqlserver_geometry_in(cstring) RETURNS sqlserver_geometry LANGUAGE internal IMMUTABLE STRICT AS 'byteain';
        CREATE FUNCTION sqlserver_geometry_out(sqlserver_geometry) RETURNS cstring LANGUAGE internal IMMUTABLE STRICT AS 'byteaout';
        CREATE FUNCTION sqlserver_geometry_recv(internal) RETURNS sqlserver_geometry LANGUAGE internal IMMUTABLE STRICT AS 'bytearecv';
        CREATE FUNCTION sqlserver_geometry_send(sqlserver_geometry) RETURNS bytea LANGUAGE internal IMMUTABLE STRICT AS 'byteasend';
        CREATE TYPE sqlserver_geometry (INPUT = sqlserver_geometry_in, OUTPUT = sqlserver_geometry_out,
            RECEIVE = sqlserver_geometry_recv, SEND = sqlserver_geometry_send, LIKE = bytea);
        CREATE CAST (bytea AS sqlserver_geometry) WITHOUT FUNCTION;
    END IF;
END $$;

-- An int32 as 4 little-endian bytes.
CREATE OR REPLACE FUNCTION gis_le32(n integer) RETURNS bytea AS $$
    SELECT set_byte(set_byte(set_byte(set_byte('\x00000000'::bytea, 0, n & 255), 1, (n >> 8) & 255), 2, (n >> 16) & 255), 3, (n >> 24) & 255);
$$ LANGUAGE sql IMMUTABLE;

-- The points of a point, line or ring as little-endian doubles, X then Y.
CREATE OR REPLACE FUNCTION gis_points(g geometry) RETURNS bytea AS $$
    SELECT coalesce(string_agg(substring(ST_AsBinary(ST_MakePoint(ST_X(d.geom), ST_Y(d.geom)), 'NDR') FROM 6 FOR 16), ''::bytea ORDER BY d.path), ''::bytea)
    FROM ST_DumpPoints(g) d;
$$ LANGUAGE sql IMMUTABLE;

-- SQL Server's binary form of a planar shape (X and Y only). Collections are written one level
-- deep: their members are points, lines or polygons.
CREATE OR REPLACE FUNCTION sqlserver_binary(g geometry) RETURNS bytea AS $$
DECLARE
    props integer;
    points bytea := ''; figures bytea := ''; shapes bytea := '';
    npoints integer := 0; nfigures integer := 0; nshapes integer := 0;
    parent integer := -1;
    part geometry;
    kind text;
    k integer; r integer;
BEGIN
    IF g IS NULL THEN
        RETURN NULL;
    END IF;
    props := CASE WHEN ST_IsValid(g) THEN 4 ELSE 0 END;
    kind := GeometryType(g);
    IF kind = 'POINT' AND NOT ST_IsEmpty(g) THEN
        RETURN gis_le32(ST_SRID(g)) || '\x01'::bytea || set_byte('\x00'::bytea, 0, props | 8) || gis_points(g);
    END IF;
    IF kind = 'LINESTRING' AND ST_NPoints(g) = 2 THEN
        RETURN gis_le32(ST_SRID(g)) || '\x01'::bytea || set_byte('\x00'::bytea, 0, props | 16) || gis_points(g);
    END IF;
    IF kind IN ('MULTIPOINT', 'MULTILINESTRING', 'MULTIPOLYGON', 'GEOMETRYCOLLECTION') THEN
        shapes := gis_le32(-1) || gis_le32(CASE WHEN ST_IsEmpty(g) THEN -1 ELSE 0 END)
            || set_byte('\x00'::bytea, 0, CASE kind WHEN 'MULTIPOINT' THEN 4 WHEN 'MULTILINESTRING' THEN 5 WHEN 'MULTIPOLYGON' THEN 6 ELSE 7 END);
        nshapes := 1;
        parent := 0;
    END IF;
    FOR k IN 1 .. CASE WHEN parent = 0 THEN ST_NumGeometries(g) ELSE 1 END LOOP
        part := CASE WHEN parent = 0 THEN ST_GeometryN(g, k) ELSE g END;
        kind := GeometryType(part);
        shapes := shapes || gis_le32(parent) || gis_le32(CASE WHEN ST_IsEmpty(part) THEN -1 ELSE nfigures END)
            || set_byte('\x00'::bytea, 0, CASE kind WHEN 'POINT' THEN 1 WHEN 'LINESTRING' THEN 2 ELSE 3 END);
        nshapes := nshapes + 1;
        CONTINUE WHEN ST_IsEmpty(part);
        IF kind = 'POLYGON' THEN
            -- exterior ring (figure attribute 2), then the holes (0)
            FOR r IN 0 .. ST_NumInteriorRings(part) LOOP
                figures := figures || set_byte('\x00'::bytea, 0, CASE WHEN r = 0 THEN 2 ELSE 0 END) || gis_le32(npoints);
                nfigures := nfigures + 1;
                points := points || gis_points(CASE WHEN r = 0 THEN ST_ExteriorRing(part) ELSE ST_InteriorRingN(part, r) END);
                npoints := length(points) / 16;
            END LOOP;
        ELSE
            -- a point or a line: one stroke (1)
            figures := figures || '\x01'::bytea || gis_le32(npoints);
            nfigures := nfigures + 1;
            points := points || gis_points(part);
            npoints := length(points) / 16;
        END IF;
    END LOOP;
    RETURN gis_le32(ST_SRID(g)) || '\x01'::bytea || set_byte('\x00'::bytea, 0, props)
        || gis_le32(npoints) || points || gis_le32(nfigures) || figures || gis_le32(nshapes) || shapes;
END
$$ LANGUAGE plpgsql IMMUTABLE;

-- The map: regions (and the rivers, cities of a region) by level; ParentId is the region one
-- level up (0 at the top); Geom in longitude/latitude (SRID 4326), NULL where no shape is known.
CREATE TABLE IF NOT EXISTS GisRegions (
    Id          integer PRIMARY KEY,
    ParentId    integer NOT NULL DEFAULT 0,
    Level       integer NOT NULL,
    ShortName   varchar(100),
    LongName    varchar(256),
    Type        varchar(50) NOT NULL,
    Geom        geometry
);

-- The shapes of one map, as GISMapService.GetMapById and GetMapById2 read them: the shapes at
-- @Level that are region @ID or lie in it (@ID 0: all of the level; level 0 counts as 1);
-- @Data, when not empty, keeps the shapes of that Type. @Reduction > 0 simplifies each shape
-- (Douglas-Peucker, tolerance in degrees) as SQL Server's Reduce does. @ReturnBytes 1 returns each
-- shape as bytes in GeomBytes (Geom NULL), else as geometry in Geom. GeomCenter is a point on the
-- shape, for its label.
CREATE OR REPLACE FUNCTION sp_GetMap(level integer, id integer, data varchar DEFAULT '', returnbytes integer DEFAULT NULL, reduction real DEFAULT NULL)
RETURNS TABLE ("ID" integer, "ParentID" integer, "ShortName" varchar, "LongName" varchar, "Type" varchar,
               "Geom" sqlserver_geometry, "GeomCenter" sqlserver_geometry, "GeomBytes" bytea) AS $$
    SELECT s.Id, s.ParentId, s.ShortName, s.LongName, s.Type,
           CASE WHEN $4 = 1 THEN NULL ELSE sqlserver_binary(s.shape)::sqlserver_geometry END,
           sqlserver_binary(ST_PointOnSurface(s.Geom))::sqlserver_geometry,
           CASE WHEN $4 = 1 THEN sqlserver_binary(s.shape) END
    FROM (SELECT r.*, CASE WHEN coalesce($5, 0) > 0 THEN ST_SimplifyPreserveTopology(r.Geom, $5) ELSE r.Geom END AS shape
          FROM GisRegions r
          WHERE r.Level = greatest($1, 1) AND ($2 = 0 OR r.Id = $2 OR r.ParentId = $2)
            AND (coalesce($3, '') = '' OR r.Type = $3)) s
    ORDER BY s.Id;
$$ LANGUAGE sql STABLE;

-- The shapes named in @Key, a comma-separated list of region ids (e.g. '11,12'), in that order;
-- @ReturnBytes and @Reduction as for sp_GetMap.
CREATE OR REPLACE FUNCTION sp_GetMapByKey(key varchar, returnbytes integer DEFAULT NULL, reduction real DEFAULT NULL)
RETURNS TABLE ("ID" integer, "ParentID" integer, "ShortName" varchar, "LongName" varchar, "Type" varchar,
               "Geom" sqlserver_geometry, "GeomCenter" sqlserver_geometry, "GeomBytes" bytea) AS $$
    SELECT s.Id, s.ParentId, s.ShortName, s.LongName, s.Type,
           CASE WHEN $2 = 1 THEN NULL ELSE sqlserver_binary(s.shape)::sqlserver_geometry END,
           sqlserver_binary(ST_PointOnSurface(s.Geom))::sqlserver_geometry,
           CASE WHEN $2 = 1 THEN sqlserver_binary(s.shape) END
    FROM (SELECT r.*, k.n, CASE WHEN coalesce($3, 0) > 0 THEN ST_SimplifyPreserveTopology(r.Geom, $3) ELSE r.Geom END AS shape
          FROM unnest(string_to_array($1, ',')) WITH ORDINALITY AS k(item, n)
          JOIN GisRegions r ON r.Id::text = trim(k.item)) s
    ORDER BY s.n;
$$ LANGUAGE sql STABLE;

-- The maps that can be opened at a point (GISMapService.GetGISList): each region whose shape holds
-- the point and that has shapes below it, as the map one level down (Level, ID for GetMapById),
-- named in Type; Data is the region's short name. @data, when not empty, keeps the regions of
-- that Type.
CREATE OR REPLACE FUNCTION sp_GetRegions(longitude double precision, latitude double precision, data varchar DEFAULT '')
RETURNS TABLE ("ID" integer, "Type" varchar, "Level" integer, "Data" varchar) AS $$
    SELECT r.Id, r.LongName, r.Level + 1, r.ShortName
    FROM GisRegions r
    WHERE r.Geom IS NOT NULL AND ST_Covers(r.Geom, ST_SetSRID(ST_MakePoint($1, $2), ST_SRID(r.Geom)))
      AND EXISTS (SELECT 1 FROM GisRegions c WHERE c.ParentId = r.Id)
      AND (coalesce($3, '') = '' OR r.Type = $3)
    ORDER BY r.Level, r.Id;
$$ LANGUAGE sql STABLE;

-- Sample map: the country Northland (1) and, one level down, its regions North (11, with a lake
-- as a hole, a wavy coast) and South (12, with an island), the river Long (13), the capital (14)
-- and the region Fens (15), whose shape is not known; beside Northland the countries Westland (24)
-- and Eastland (189), the key that 013 SilverlightMaps' App opens at its start.
INSERT INTO GisRegions (Id, ParentId, Level, ShortName, LongName, Type, Geom) VALUES
    (1, 0, 1, 'NL', 'Northland', 'Country', ST_GeomFromText('POLYGON((10 50,14 50,14 54,10 54,10 50))', 4326)),
    (11, 1, 2, 'N', 'North (old)', 'Region', ST_GeomFromText('POLYGON((10 52,14 52,14 54,13.5 54.01,13 54,12.5 54.01,12 54,11.5 54.01,11 54,10.5 54.01,10 54,10 52),(11 53,11 53.5,11.5 53.5,11.5 53,11 53))', 4326)),
    (12, 1, 2, 'S', 'South', 'Region', ST_GeomFromText('MULTIPOLYGON(((10 50,14 50,14 52,10 52,10 50)),((14.5 50.5,15 50.5,15 51,14.5 51,14.5 50.5)))', 4326)),
    (13, 1, 2, 'L', 'Long', 'River', ST_GeomFromText('LINESTRING(10.5 50.2,12 51.5,13.8 53.9)', 4326)),
    (14, 1, 2, 'C', 'Capital', 'City', ST_GeomFromText('POINT(12 52.5)', 4326)),
    (15, 1, 2, 'F', 'Fens', 'Region', NULL),
    (24, 0, 1, 'WL', 'Westland', 'Country', ST_GeomFromText('POLYGON((6 50,10 50,10 54,6 54,6 50))', 4326)),
    (189, 0, 1, 'EL', 'Eastland', 'Country', ST_GeomFromText('POLYGON((15.5 50,19 50,19 54,15.5 54,15.5 50))', 4326))
ON CONFLICT (Id) DO UPDATE SET ParentId = EXCLUDED.ParentId, Level = EXCLUDED.Level, ShortName = EXCLUDED.ShortName,
    LongName = EXCLUDED.LongName, Type = EXCLUDED.Type, Geom = EXCLUDED.Geom;
