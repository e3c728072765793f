#!/usr/bin/env bash
# Starts the site on this machine: builds, starts PostgreSQL, the SQL Server stand-in
# (stubs/SqlServer), fastcgi-mono-server4 and nginx, loads the database script
# (Alrolix.Website.WebSetup/src/WebSetup.sql) when the database is new, and prints the address.
#   bash start.sh          start (build first)
#   bash start.sh stop     stop what it started, by process id
# Settings (environment): SITE_PORT (8080), SQLSERVER_PORT (1433), FASTCGI_PORT (9000).
set -uo pipefail
root=$(cd "$(dirname "$0")" && pwd)
run="$root/.run"
SITE_PORT=${SITE_PORT:-8080}
SQLSERVER_PORT=${SQLSERVER_PORT:-1433}
FASTCGI_PORT=${FASTCGI_PORT:-9000}
export MONO_IOMAP=all DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1

stop() {
  for name in nginx fastcgi sqlserver; do
    if [ -f "$run/$name.pid" ]; then
      kill "$(cat "$run/$name.pid")" 2>/dev/null
      rm -f "$run/$name.pid"
    fi
  done
}

if [ "${1:-}" = "stop" ]; then
  stop
  exit 0
fi

stop
mkdir -p "$run/tmp"
cd "$root"

dotnet build Alrolix.slnx -nologo -v q || exit 1
dotnet build stubs/SqlServer -nologo -v q -o "$run/sqlserver" || exit 1

# PostgreSQL: the Debian cluster; the site's role and database, with the schema loaded once.
pg_ctlcluster 15 main start 2>/dev/null || pg_ctlcluster 15 main status >/dev/null || exit 1
psql_admin() { su postgres -c "psql -v ON_ERROR_STOP=1 -qAt $*"; }
for i in $(seq 30); do psql_admin "-c 'select 1'" >/dev/null 2>&1 && break; sleep 1; done
if [ -z "$(psql_admin "-c \"select 1 from pg_roles where rolname='alrolix'\"")" ]; then
  psql_admin "-c \"create role alrolix login password 'alrolix'\"" || exit 1
fi
if [ -z "$(psql_admin "-c \"select 1 from pg_database where datname='alrolix'\"")" ]; then
  psql_admin "-c 'create database alrolix owner alrolix'" || exit 1
  PGPASSWORD=alrolix psql -v ON_ERROR_STOP=1 -q -h 127.0.0.1 -U alrolix -d alrolix \
    -f Alrolix.Website.WebSetup/src/WebSetup.sql >"$run/schema.log" 2>&1 || { cat "$run/schema.log"; exit 1; }
fi

# The SQL Server stand-in, handing each statement to PostgreSQL on 127.0.0.1:5432.
SQLSERVER_PORT=$SQLSERVER_PORT PGHOST=127.0.0.1 PGPORT=5432 \
  nohup dotnet "$run/sqlserver/SqlServer.dll" >"$run/sqlserver.log" 2>&1 &
echo $! >"$run/sqlserver.pid"

# The ASP.NET host, serving site/ over FastCGI. Mono unloads the site the moment Web.config changes
# (the setup wizard writes it before it runs the database script): without the watcher, settings
# written to Web.config take effect at the next start. Mono reads "/path" as an absolute file URI
# where .NET reads a relative one.
MONO_MANAGED_WATCHER=disabled MONO_URI_DOTNETRELATIVEORABSOLUTE=true \
  nohup fastcgi-mono-server4 --applications=/:"$root/site" --socket=tcp:127.0.0.1:$FASTCGI_PORT \
  >"$run/fastcgi.log" 2>&1 &
echo $! >"$run/fastcgi.pid"

cat >"$run/nginx.conf" <<EOF
worker_processes 1;
daemon on;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events { worker_connections 64; }
http {
  access_log $run/nginx-access.log;
  client_body_temp_path $run/tmp/body;
  fastcgi_temp_path $run/tmp/fastcgi;
  proxy_temp_path $run/tmp/proxy;
  uwsgi_temp_path $run/tmp/uwsgi;
  scgi_temp_path $run/tmp/scgi;
  client_max_body_size 100m;
  server {
    listen 127.0.0.1:$SITE_PORT;
    root $root/site;
    index default.aspx;
    charset utf-8;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_index default.aspx;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
    }
  }
}
EOF
nginx -c "$run/nginx.conf" || exit 1

# Wait for the first page: the ASP.NET host compiles it on first use.
for i in $(seq 120); do
  code=$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$SITE_PORT/WebsiteManagementPlatform/rbottom.aspx")
  [ "$code" != "000" ] && [ "$code" != "502" ] && break
  sleep 1
done
echo "The site is at http://127.0.0.1:$SITE_PORT/ (management: http://127.0.0.1:$SITE_PORT/WebsiteManagementPlatform/login.aspx)"
