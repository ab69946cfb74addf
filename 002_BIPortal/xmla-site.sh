# Sourced by start.sh after the site is laid out (uses HERE, ROOT, STATE, SITE, SITE_WIN, changed, listening, wait_port).
#  - builds the XMLA pages' assemblies (XmlaWebService.csproj, SsasWebService.csproj) into $SITE/bin and $SITE_WIN/bin
#  - starts the analysis-server stand-in (XMLA, 127.0.0.1:8082, as SSASConnectionString and LocalCubeEndpoint
#    in web.config say) and the report-server stand-in (SOAP, 127.0.0.1:8081, as SSRSEndpoint in
#    ClientBin/SilverlightBI.xap.xml says; its reports' queries go to SqlStorageConnectionString, its LogonUser checks
#    the portal's membership with the site's web.config)
#  - builds the Office renderer's stand-in (stubs/OfficeService) into $SITE/bin and serves it as
#    /Services/OfficeService.asmx (the client's OfficeViewer: GetXamlFromFile)
#  - lays out $STATE/xmla-maintenance: the XMLA gateway page alone, with a maintenance window all day,
#    served as the application /XmlaMaintenance (XMLA_APPS, added to fastcgi-mono-server4's applications)
# What each stand-in received: GET http://127.0.0.1:8082/_requests and http://127.0.0.1:8081/_requests.
# BIPORTAL_AS_PORT and BIPORTAL_RS_PORT move the two stand-ins (and the laid-out settings naming them).
AS_PORT=${BIPORTAL_AS_PORT:-8082}
RS_PORT=${BIPORTAL_RS_PORT:-8081}
sed -i "s|127.0.0.1:8082/|127.0.0.1:$AS_PORT/|" "$SITE/web.config" "$SITE_WIN/web.config"
sed -i "s|127.0.0.1:8081/|127.0.0.1:$RS_PORT/|" "$SITE/ClientBin/SilverlightBI.xap.xml" "$SITE_WIN/ClientBin/SilverlightBI.xap.xml"

dotnet build "$HERE/XmlaWebService.csproj" -nologo -v q -o "$STATE/xmla-build" >"$STATE/logs/xmla-build.log" 2>&1 &&
  dotnet build "$HERE/SsasWebService.csproj" -nologo -v q -o "$STATE/xmla-build" >>"$STATE/logs/xmla-build.log" 2>&1 &&
  dotnet build "$ROOT/stubs/AnalysisServicesStandIn/AnalysisServicesStandIn.csproj" -nologo -v q -o "$STATE/standins/as" >>"$STATE/logs/xmla-build.log" 2>&1 &&
  dotnet build "$ROOT/stubs/ReportServerStandIn/ReportServerStandIn.csproj" -nologo -v q -o "$STATE/standins/rs" >>"$STATE/logs/xmla-build.log" 2>&1 &&
  dotnet build "$ROOT/stubs/OfficeService/OfficeService.StandIn.csproj" -nologo -v q -o "$STATE/xmla-build" >>"$STATE/logs/xmla-build.log" 2>&1 ||
  { cat "$STATE/logs/xmla-build.log" >&2; exit 1; }
for d in "$SITE" "$SITE_WIN"; do cp "$ROOT/stubs/OfficeService/OfficeService.asmx" "$d/Services/"; done
# What the portal's own build holds already (BIPortal.dll and its packages) stays as that build made it.
for f in "$STATE/xmla-build"/*.dll; do
  [ -f "$STATE/build/$(basename "$f")" ] && continue
  cmp -s "$f" "$SITE/bin/$(basename "$f")" || { cp "$f" "$SITE/bin/"; changed=1; }
  cp "$f" "$SITE_WIN/bin/"
done

if ! listening "$AS_PORT"; then
  nohup mono "$STATE/standins/as/AnalysisServicesStandIn.exe" "$AS_PORT" >"$STATE/logs/analysis-standin.log" 2>&1 </dev/null &
  echo $! >"$STATE/analysis-standin.pid"
  wait_port "$AS_PORT" 30
fi
if ! listening "$RS_PORT"; then
  sqlconn=$(sed -n 's/.*name="SqlStorageConnectionString" connectionString="\([^"]*\)".*/\1/p' "$SITE/web.config")
  nohup mono "$STATE/standins/rs/ReportServerStandIn.exe" "$RS_PORT" "$STATE/standins/rs/catalog" "$sqlconn" "$SITE/web.config" \
    >"$STATE/logs/report-standin.log" 2>&1 </dev/null &
  echo $! >"$STATE/report-standin.pid"
  wait_port "$RS_PORT" 30
fi

MAINT="$STATE/xmla-maintenance"
[ -d "$MAINT/bin" ] || changed=1
mkdir -p "$MAINT/bin" "$MAINT/XmlaWebService"
cp "$SITE"/bin/*.dll "$MAINT/bin/"
cp "$HERE/site/XmlaWebService/XmlaWebService.aspx" "$MAINT/XmlaWebService/"
cat >"$MAINT/web.config" <<'EOF'
<?xml version="1.0" encoding="utf-8"?>
<configuration>
  <appSettings>
    <add key="MaintenanceWindow" value="00:00=23:59" />
  </appSettings>
  <system.web>
    <compilation debug="true" targetFramework="4.5" />
    <customErrors mode="Off" />
  </system.web>
</configuration>
EOF
XMLA_APPS=",/XmlaMaintenance:$MAINT"
