#!/usr/bin/env bash
# Starts the SQL Server stand-in: PostgreSQL (Debian's postgresql 15) and the TDS listener that
# System.Data.SqlClient connects to on 127.0.0.1. Idempotent: call it again for more databases.
#
# Usage: stubs/SqlServerStandIn/start.sh <database> [file.sql ...]
#   <database>   created in PostgreSQL if missing; a login with Initial Catalog=<database> uses it.
#                SQL Server built-ins (builtins.sql) and the ASP.NET membership/role schema (aspnet.sql) are loaded into it.
#   file.sql     further scripts loaded into <database> in the order given (e.g. the procedures of a part).
# Environment:
#   SQLSTANDIN_PORT   TCP port of the listener on 127.0.0.1 (default 1433)
#   SQLSTANDIN_RUN    folder for the pid file, log file and build (default ${TMPDIR:-/tmp}/sqlserver-standin)
# Connection string for the callers: Data Source=127.0.0.1,<port>;Initial Catalog=<database>;User ID=sa;Password=any
# Installs nothing: postgresql, mono and the dotnet SDK must be on the machine (.ci/run installs them).
# A listener already running is kept; after changing the sources stop it (kill $(cat <run>/standin-<port>.pid)).
set -euo pipefail

if [ $# -lt 1 ]; then
  sed -n '5,12p' "$0" >&2
  exit 2
fi
database=$1; shift
here=$(cd "$(dirname "$0")" && pwd)
port=${SQLSTANDIN_PORT:-1433}
run=${SQLSTANDIN_RUN:-${TMPDIR:-/tmp}/sqlserver-standin}
mkdir -p "$run"
me=$(id -un)

as_postgres() {
  if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi
}

# PostgreSQL: start the cluster if it is down, and give the current user a role.
if ! pg_isready -q -h /var/run/postgresql; then
  cluster=$(pg_lsclusters -h 2>/dev/null | awk 'NR==1 {print $1 " " $2}')
  if [ -z "$cluster" ]; then
    pg_createcluster 15 main >/dev/null
    cluster="15 main"
  fi
  pg_ctlcluster $cluster start
  for _ in $(seq 1 30); do pg_isready -q -h /var/run/postgresql && break; sleep 1; done
fi
if [ "$me" != postgres ]; then
  if ! as_postgres psql -h /var/run/postgresql -d postgres -tAc "SELECT 1 FROM pg_roles WHERE rolname = '$me'" | grep -q 1; then
    as_postgres createuser -h /var/run/postgresql -s "$me"
  fi
fi

# The database and its scripts.
if ! psql -h /var/run/postgresql -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname = '${database//\'/\'\'}'" | grep -q 1; then
  createdb -h /var/run/postgresql "$database"
fi
for file in "$here/builtins.sql" "$here/aspnet.sql" "$@"; do
  psql -q -h /var/run/postgresql -d "$database" -v ON_ERROR_STOP=1 -f "$file" 2>&1 | { grep -v 'NOTICE:' || true; }
done

# The TDS listener: build when a source is newer than the build, start unless already running.
exe="$run/bin/SqlServerStandIn.exe"
if [ ! -f "$exe" ] || [ -n "$(find "$here" "$here/../Microsoft.SqlServer.Types/SqlServerFormat.cs" -maxdepth 1 \( -name '*.cs' -o -name '*.csproj' \) -newer "$exe")" ]; then
  dotnet build "$here/SqlServerStandIn.csproj" -c Release -o "$run/build" -p:BaseIntermediateOutputPath="$run/obj/" \
    -nologo -v q >"$run/build.log" 2>&1 || { cat "$run/build.log" >&2; exit 1; }
  # Replace file by file (rename), so that a listener already running keeps its own files.
  mkdir -p "$run/bin"
  for f in "$run/build"/*; do cp "$f" "$run/bin/.new" && mv -f "$run/bin/.new" "$run/bin/$(basename "$f")"; done
  touch "$exe"
fi
pidfile="$run/standin-$port.pid"
if [ -f "$pidfile" ] && kill -0 "$(cat "$pidfile")" 2>/dev/null && (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then
  echo "SQL Server stand-in already running on 127.0.0.1:$port (pid $(cat "$pidfile")), database $database ready"
  exit 0
fi
nohup mono "$exe" "$port" >>"$run/standin-$port.log" 2>&1 &
echo $! >"$pidfile"
for _ in $(seq 1 30); do
  if (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then
    echo "SQL Server stand-in listening on 127.0.0.1:$port (pid $(cat "$pidfile"), log $run/standin-$port.log), database $database ready"
    exit 0
  fi
  kill -0 "$(cat "$pidfile")" 2>/dev/null || break
  sleep 1
done
echo "SQL Server stand-in did not start; see $run/standin-$port.log" >&2
exit 1
