#!/bin/bash
# Check of the stand-in for Microsoft SQL Server over PostgreSQL (stubs/SqlServer): not SQL Server.
# Needs a running PostgreSQL (PGHOST/PGPORT, default 127.0.0.1:5432) and root (for `su postgres`).
# Builds the stand-in and the check, makes the role and database sqlcheck, starts the stand-in on
# SQLSERVER_CHECK_PORT (default 14330), runs the check under Mono, stops the stand-in.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
port=${SQLSERVER_CHECK_PORT:-14330}

dotnet build "$here/SqlServer.csproj" -c Release -nologo -v q
dotnet build "$here/Check/Check.csproj" -c Release -nologo -v q

su postgres -c "env -u PGHOST psql -q -v ON_ERROR_STOP=1" <<'SQL'
SELECT 'CREATE ROLE sqlcheck LOGIN' WHERE NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'sqlcheck') \gexec
ALTER ROLE sqlcheck PASSWORD 'sqlcheck';
SELECT 'CREATE DATABASE sqlcheck OWNER sqlcheck' WHERE NOT EXISTS (SELECT FROM pg_database WHERE datname = 'sqlcheck') \gexec
SQL

dotnet "$here/bin/Release/net10.0/SqlServer.dll" --port "$port" &
pid=$!
trap 'kill $pid 2>/dev/null || true' EXIT
for _ in $(seq 50); do (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.2; done

mono "$here/Check/bin/Release/net48/Check.exe" "Data Source=127.0.0.1,$port;Initial Catalog=sqlcheck;User ID=sqlcheck;Password=sqlcheck"
