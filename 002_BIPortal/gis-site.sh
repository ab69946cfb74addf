# Sourced by start.sh after the site is laid out (uses HERE, STATE, SITE, changed).
# Lays out $STATE/gis-bytes: the map service (Services/GISMapService.asmx) alone, on the site's
# bin/ and its GISMapsConnectionString, with ReturnSqlBytes on and a SqlDataReduction, served as
# the application /GisBytes (GIS_APPS, added to fastcgi-mono-server4's applications). The site
# itself runs the service with both settings off.
GISB="$STATE/gis-bytes"
[ -d "$GISB/bin" ] || changed=1
mkdir -p "$GISB/bin" "$GISB/Services"
cp "$SITE"/bin/*.dll "$GISB/bin/"
cp "$HERE/site/Services/GISMapService.asmx" "$GISB/Services/"
gisconn=$(sed -n 's/.*name="GISMapsConnectionString" connectionString="\([^"]*\)".*/\1/p' "$SITE/web.config")
cat >"$GISB/web.config" <<CONFIG
<?xml version="1.0" encoding="utf-8"?>
<configuration>
  <connectionStrings>
    <add name="GISMapsConnectionString" connectionString="$gisconn" providerName="System.Data.SqlClient" />
  </connectionStrings>
  <appSettings>
    <add key="ReturnSqlBytes" value="1" />
    <add key="SqlDataReduction" value="0.05" />
  </appSettings>
  <system.web>
    <compilation debug="true" targetFramework="4.5" />
    <customErrors mode="Off" />
  </system.web>
</configuration>
CONFIG
GIS_APPS=",/GisBytes:$GISB"
