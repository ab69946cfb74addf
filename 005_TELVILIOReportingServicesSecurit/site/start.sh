#!/usr/bin/env bash
# Starts the example report-server site with the forms-authentication HTTP module on
# http://127.0.0.1:${RS_SITE_PORT:-8095}/ (fastcgi-mono-server4 behind nginx).
# State (logs, nginx config, site copy) in ${RS_SITE_STATE:-/tmp/rs-forms-site}.
set -euo pipefail
HERE="$(cd "$(dirname "$0")" && pwd)"
STATE="${RS_SITE_STATE:-/tmp/rs-forms-site}"
PORT="${RS_SITE_PORT:-8095}"
FCGI_PORT="${RS_SITE_FCGI_PORT:-9095}"
SITE="$STATE/site"
mkdir -p "$STATE/logs" "$STATE/nginx" "$SITE/bin"
listening() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
wait_port() { for _ in $(seq 1 "${2:-60}"); do listening "$1" && return 0; sleep 1; done; echo "port $1 did not open" >&2; return 1; }

dotnet build "$HERE/../TELVILIO.ReportingServices.Security.csproj" -nologo -v q -o "$STATE/build" >"$STATE/logs/build.log" 2>&1 || { cat "$STATE/logs/build.log" >&2; exit 1; }
# The application is the site root and /ReportServer no folder of it: fastcgi-mono-server4 answers a
# folder's path without its trailing slash (the render address /ReportServer?rs:command=Render...)
# with a redirect before any module runs. The web service is served at /ReportService2005.asmx.
cp "$HERE/web.config" "$HERE/Global.asax" "$HERE/ReportService2005.asmx" "$HERE/../example/members.sql" "$SITE/"
cp "$STATE/build"/*.dll "$SITE/bin/"

if ! { [ -f "$STATE/fcgi.pid" ] && kill -0 "$(cat "$STATE/fcgi.pid")" 2>/dev/null; }; then
  nohup fastcgi-mono-server4 "/applications=/:$SITE" "/socket=tcp:127.0.0.1:$FCGI_PORT" \
    >"$STATE/logs/fastcgi.log" 2>&1 </dev/null &
  echo $! >"$STATE/fcgi.pid"
  wait_port "$FCGI_PORT" 60
fi
cat >"$STATE/nginx/nginx.conf" <<CONF
worker_processes 1;
pid $STATE/nginx/nginx.pid;
error_log $STATE/logs/nginx-error.log;
events { worker_connections 64; }
http {
  access_log $STATE/logs/nginx-access.log;
  client_body_temp_path $STATE/nginx/body;
  fastcgi_temp_path $STATE/nginx/fastcgi;
  proxy_temp_path $STATE/nginx/proxy;
  uwsgi_temp_path $STATE/nginx/uwsgi;
  scgi_temp_path $STATE/nginx/scgi;
  server {
    listen 127.0.0.1:$PORT;
    root $SITE;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
    }
  }
}
CONF
if [ -f "$STATE/nginx/nginx.pid" ] && kill -0 "$(cat "$STATE/nginx/nginx.pid")" 2>/dev/null; then
  nginx -c "$STATE/nginx/nginx.conf" -s reload
else
  nginx -c "$STATE/nginx/nginx.conf"
fi
wait_port "$PORT" 20
echo "Report server example site: http://127.0.0.1:$PORT/ (render address /ReportServer, web service /ReportService2005.asmx)"
