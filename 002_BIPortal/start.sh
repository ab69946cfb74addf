#!/usr/bin/env bash
# Starts the BIPortal site on http://127.0.0.1:8080/ (idempotent: what already runs is left running).
#  - builds BIPortal.csproj and lays out the site folder (markup, web.config, bin/, ClientBin/)
#  - starts PostgreSQL and the SQL Server stand-in (stubs/SqlServerStandIn/start.sh) and loads
#    the portal's schema (sql/*.sql)
#  - starts the SMTP stand-in (Debian python3-aiosmtpd, run by /usr/bin/python3) on 127.0.0.1:2525; mail lands in $STATE/mail
#  - starts fastcgi-mono-server4 (127.0.0.1:9000) behind nginx (127.0.0.1:8080)
# Settings (environment): BIPORTAL_STATE (default /tmp/biportal), BIPORTAL_PORT (8080),
# BIPORTAL_FCGI_PORT (9000), BIPORTAL_SMTP_PORT (2525; set into the laid-out web.config).
# SQLSTANDIN_PORT (1433) and SQLSTANDIN_RUN as for stubs/SqlServerStandIn/start.sh (the port is set into the laid-out web.config).
# BIPORTAL_AS_PORT (8082) and BIPORTAL_RS_PORT (8081): the analysis-server and report-server stand-ins (xmla-site.sh).
set -euo pipefail
HERE="$(cd "$(dirname "$0")" && pwd)"
ROOT="$(cd "$HERE/.." && pwd)"
STATE="${BIPORTAL_STATE:-/tmp/biportal}"
SITE="$STATE/site"
SITE_WIN="$STATE/site-win"
PORT="${BIPORTAL_PORT:-8080}"
FCGI_PORT="${BIPORTAL_FCGI_PORT:-9000}"
SMTP_PORT="${BIPORTAL_SMTP_PORT:-2525}"
mkdir -p "$STATE/logs" "$STATE/mail/new" "$STATE/mail/cur" "$STATE/mail/tmp" "$STATE/nginx" "$SITE/bin" "$SITE_WIN/bin"
# One start at a time per state folder (test projects that use the site start it side by side); the
# lock is held by flock itself, so the servers started below don't keep it.
[ -n "${BIPORTAL_START_LOCKED:-}" ] || exec env BIPORTAL_START_LOCKED=1 flock -o "$STATE/start.lock" bash "$0" "$@"

listening() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
wait_port() { for _ in $(seq 1 "${2:-60}"); do listening "$1" && return 0; sleep 1; done; echo "port $1 did not open" >&2; return 1; }

# 1. Build and lay out the site.
dotnet build "$HERE/BIPortal.csproj" -nologo -v q -o "$STATE/build" >"$STATE/logs/build.log" 2>&1 || { cat "$STATE/logs/build.log" >&2; exit 1; }
cp -r "$HERE/site/." "$SITE/"
# The same site under Windows authentication, served at /win (LoginNTUser, the Windows branch of
# ADSQLRoleProvider): a copy with the authentication mode switched and the host's Windows
# authentication (stubs/WindowsAuthentication) registered.
mkdir -p "$SITE_WIN"
cp -r "$HERE/site/." "$SITE_WIN/"
sed -i 's|<authentication mode="Forms">|<authentication mode="Windows">|' "$SITE_WIN/web.config"
sed -i 's|</authentication>|&\n    <httpModules><add name="WindowsAuthentication" type="WindowsAuthenticationStandIn.WindowsAuthenticationModule, WindowsAuthentication.StandIn" /></httpModules>|' "$SITE_WIN/web.config"
sed -i "s|key=\"SMTPServerPort\" value=\"[0-9]*\"|key=\"SMTPServerPort\" value=\"$SMTP_PORT\"|" "$SITE/web.config" "$SITE_WIN/web.config"
sed -i "s|Data Source=127.0.0.1,1433;|Data Source=127.0.0.1,${SQLSTANDIN_PORT:-1433};|" "$SITE/web.config" "$SITE_WIN/web.config"
# The client settings name the site's own pages (the XMLA gateway) at 127.0.0.1:8080; the copy's, the copy's.
sed -i "s|127.0.0.1:8080/|127.0.0.1:$PORT/|" "$SITE"/ClientBin/*.xml
sed -i "s|127.0.0.1:8080/|127.0.0.1:$PORT/win/|" "$SITE_WIN"/ClientBin/*.xml
# The Silverlight applications (Silverlight.props packs each xap) in ClientBin/, each beside its settings <xap>.xml
# where its App reads one: SilverlightBI.xap, hosted by the root page (Default.aspx), and BICompanion.xap,
# SysaBexCompanion.xap and SilverlightMaps.xap, hosted by BICompanion.html, SysaBexCompanion.html, SilverlightMaps.html.
: >"$STATE/logs/xap-build.log"
for app in 008_SilverlightBI/SilverlightBI 001_BICompanion/BICompanion 010_SysaBexCompanion/SysaBexCompanion 013_SilverlightMaps/SilverlightMaps; do
  dotnet build "$ROOT/$app.csproj" -nologo -v q >>"$STATE/logs/xap-build.log" 2>&1 || { cat "$STATE/logs/xap-build.log" >&2; exit 1; }
  for d in "$SITE" "$SITE_WIN"; do cp "$ROOT/$(dirname "$app")/bin/Debug/net48/$(basename "$app").xap" "$d/ClientBin/"; done
done
changed=0
for f in "$STATE/build"/*.dll; do
  cmp -s "$f" "$SITE/bin/$(basename "$f")" || { cp "$f" "$SITE/bin/"; changed=1; }
  cp "$f" "$SITE_WIN/bin/"
done
# The XMLA pages, their analysis-server and report-server stand-ins, the maintenance-window application.
XMLA_APPS=""
[ -f "$HERE/xmla-site.sh" ] && . "$HERE/xmla-site.sh"
# The map service with ReturnSqlBytes on and a SqlDataReduction (/GisBytes).
GIS_APPS=""
[ -f "$HERE/gis-site.sh" ] && . "$HERE/gis-site.sh"

# 2. Database: PostgreSQL + the SQL Server stand-in, with the portal's own procedures.
STANDIN="$ROOT/stubs/SqlServerStandIn/start.sh"
# (once more after a pause: another part's tests may be starting the same stand-in just now)
bash "$STANDIN" BIPortal "$HERE"/sql/*.sql >"$STATE/logs/sqlstandin.log" 2>&1 ||
  { sleep 3; bash "$STANDIN" BIPortal "$HERE"/sql/*.sql >"$STATE/logs/sqlstandin.log" 2>&1; } ||
  { cat "$STATE/logs/sqlstandin.log" >&2; exit 1; }

# 3. SMTP stand-in: each mail the portal sends is stored in the Maildir $STATE/mail.
if ! listening "$SMTP_PORT"; then
  nohup /usr/bin/python3 -m aiosmtpd -n -l "127.0.0.1:$SMTP_PORT" -c aiosmtpd.handlers.Mailbox "$STATE/mail" \
    >"$STATE/logs/smtp.log" 2>&1 </dev/null &
  echo $! >"$STATE/smtp.pid"
  wait_port "$SMTP_PORT" 20
fi

# 4. The site: fastcgi-mono-server4 behind nginx.
if [ -f "$STATE/fcgi.pid" ] && kill -0 "$(cat "$STATE/fcgi.pid")" 2>/dev/null; then
  if [ "$changed" = 1 ]; then
    kill "$(cat "$STATE/fcgi.pid")"
    for _ in $(seq 1 30); do listening "$FCGI_PORT" || break; sleep 1; done
    rm -f "$STATE/fcgi.pid"
  fi
fi
if ! { [ -f "$STATE/fcgi.pid" ] && kill -0 "$(cat "$STATE/fcgi.pid")" 2>/dev/null; }; then
  # MONO_IOMAP lets the code's backslash paths (ClientBin\AppSettings\...) resolve.
  MONO_IOMAP=all nohup fastcgi-mono-server4 "/applications=/:$SITE,/win:$SITE_WIN$XMLA_APPS$GIS_APPS" "/socket=tcp:127.0.0.1:$FCGI_PORT" \
    /printlog=true >"$STATE/logs/fastcgi.log" 2>&1 </dev/null &
  echo $! >"$STATE/fcgi.pid"
  wait_port "$FCGI_PORT" 60
fi

cat >"$STATE/nginx/nginx.conf" <<EOF
worker_processes 1;
pid $STATE/nginx/nginx.pid;
error_log $STATE/logs/nginx-error.log;
events { worker_connections 256; }
http {
  access_log $STATE/logs/nginx-access.log;
  client_body_temp_path $STATE/nginx/body;
  fastcgi_temp_path $STATE/nginx/fastcgi;
  proxy_temp_path $STATE/nginx/proxy;
  uwsgi_temp_path $STATE/nginx/uwsgi;
  scgi_temp_path $STATE/nginx/scgi;
  client_max_body_size 50m;
  server {
    listen 127.0.0.1:$PORT;
    server_name 127.0.0.1;
    root $SITE;
    index Mobile/Default.aspx;
    # fastcgi-mono-server4 finds a folder's default page at SCRIPT_FILENAME, and redirects a folder's path
    # without its trailing slash to HTTP_HOST (Debian's fastcgi_params give it without the port).
    location /win/ {
      alias $SITE_WIN/;
      include /etc/nginx/fastcgi_params;
      fastcgi_param HTTP_HOST \$host:\$server_port;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$request_filename;
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
    }
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param HTTP_HOST \$host:\$server_port;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
    }
  }
}
EOF
if [ -f "$STATE/nginx/nginx.pid" ] && kill -0 "$(cat "$STATE/nginx/nginx.pid")" 2>/dev/null; then
  nginx -c "$STATE/nginx/nginx.conf" -s reload 2>/dev/null
else
  nginx -c "$STATE/nginx/nginx.conf"
fi
wait_port "$PORT" 20

# The first request runs Application_Start and compiles the markup; wait for it.
up=0
for _ in $(seq 1 90); do
  code=$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$PORT/Services/AuthenticationService.asmx?WSDL" || true)
  [ "$code" = 200 ] && { up=1; break; }
  sleep 1
done
[ "$up" = 1 ] || { echo "the site did not answer; see $STATE/logs/fastcgi.log" >&2; exit 1; }

# 5. First accounts, made through the site's own MembershipService (an existing account is left
#    as it is): the administrator (BIPORTAL_ADMIN_PASSWORD), put in the administrators role, and
#    the demo account named by DemoAccount in ClientBin/SilverlightBI.xap.xml, linked (at its first start) to the
#    customer of its e-mail domain, as the client links a registrant in demo mode.
soap() {
  curl -s -H 'Content-Type: text/xml; charset=utf-8' -H "SOAPAction: \"http://teltatia.com/$1\"" \
    --data-binary "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><$1 xmlns=\"http://teltatia.com/\">$2</$1></soap:Body></soap:Envelope>" \
    "http://127.0.0.1:$PORT/Services/${3:-MembershipService}.asmx" >>"$STATE/logs/seed.log"
}
ADMIN_PASSWORD="${BIPORTAL_ADMIN_PASSWORD:-admin#pass1}"
demo=$(tr -d '\n' <"$SITE/ClientBin/SilverlightBI.xap.xml" | grep -o '<Key>DemoAccount</Key> *<Value>[^<]*' | sed 's/.*<Value>//')
soap CreateUser2 "<username>admin</username><password>$ADMIN_PASSWORD</password><email>admin@localhost</email>"
[ -n "$demo" ] && soap CreateUser2 "<username>${demo%%;*}</username><password>${demo#*;}</password><email>${demo%%;*}@localhost</email>" &&
  soap SetUserCustomer "<userName>${demo%%;*}</userName><customerName>localhost</customerName>" SqlStorageDataService
# (returns 3 when the administrator is already in the role)
psql -q -h /var/run/postgresql -d BIPortal -tAc \
  "SELECT aspnet_UsersInRoles_AddUsersToRoles('/BIPortal', 'admin', 'BI Portal Administrators')" >>"$STATE/logs/seed.log"
echo "BIPortal: http://127.0.0.1:$PORT/ (Windows-authentication copy: http://127.0.0.1:$PORT/win/)"
