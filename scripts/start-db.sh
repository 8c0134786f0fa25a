#!/bin/bash
# Starts the database the programs use: PostgreSQL 15 (own data directory and port, database `elralin` made from
# Database/*.sql in name order when new) and the SQL Server stand-in (stubs/SqlServer, TDS on 127.0.0.1).
# Settings: ELRALIN_PG_PORT (54330), ELRALIN_TDS_PORT (14330), ELRALIN_DATA (/tmp/elralin-data).
# Does nothing for a part that is already running. Stop with scripts/stop-db.sh.
set -e
root="$(cd "$(dirname "$0")/.." && pwd)"
pg_port="${ELRALIN_PG_PORT:-54330}"
tds_port="${ELRALIN_TDS_PORT:-14330}"
data="${ELRALIN_DATA:-/tmp/elralin-data}"
pgbin=/usr/lib/postgresql/15/bin
mkdir -p "$data"
data="$(cd "$data" && pwd)"

as_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
if [ "$(id -u)" = 0 ]; then chown postgres "$data"; fi

# PostgreSQL
if ! as_pg "$pgbin/pg_ctl" -D "$data/pg" status >/dev/null 2>&1; then
  if [ ! -f "$data/pg/PG_VERSION" ]; then
    as_pg "$pgbin/initdb" -D "$data/pg" -U postgres --auth=trust -E UTF8 --locale=C.UTF-8 >"$data/initdb.log" 2>&1 \
      || { cat "$data/initdb.log"; exit 1; }
  fi
  mkdir -p "$data/run"; [ "$(id -u)" = 0 ] && chown postgres "$data/run"
  as_pg "$pgbin/pg_ctl" -D "$data/pg" -l "$data/postgres.log" -w -t 60 \
    -o "-p $pg_port -h 127.0.0.1 -k $data/run" start >/dev/null || { cat "$data/postgres.log"; exit 1; }
fi
psql=(psql -X -q -h 127.0.0.1 -p "$pg_port" -U postgres -v ON_ERROR_STOP=1)
# The database is made again when Database/*.sql changed since it was made (a data dir kept from an older checkout).
sum="$(cat "$root"/Database/*.sql 2>/dev/null | md5sum | cut -d' ' -f1)"
if [ -n "$("${psql[@]}" -d postgres -Atc "select 1 from pg_database where datname = 'elralin'")" ] \
   && [ "$(cat "$data/database.sum" 2>/dev/null)" != "$sum" ]; then
  "${psql[@]}" -d postgres -c "drop database elralin with (force)"
fi
if [ -z "$("${psql[@]}" -d postgres -Atc "select 1 from pg_database where datname = 'elralin'")" ]; then
  "${psql[@]}" -d postgres -c "create database elralin"
  : >"$data/database.log"
  for f in "$root"/Database/*.sql; do
    [ -e "$f" ] || continue
    if ! "${psql[@]}" -d elralin -f "$f" >>"$data/database.log" 2>&1; then
      echo "failed: $f"; tail -20 "$data/database.log"
      "${psql[@]}" -d postgres -c "drop database elralin with (force)"  # made again on the next start
      exit 1
    fi
  done
  echo "$sum" >"$data/database.sum"
fi

# SQL Server stand-in
tds_up() { (exec 3<>"/dev/tcp/127.0.0.1/$tds_port") 2>/dev/null; }
if ! tds_up; then
  dll="$root/stubs/SqlServer/bin/Release/net10.0/SqlServerStandIn.dll"
  if [ ! -f "$dll" ] || [ -n "$(find "$root/stubs/SqlServer" -maxdepth 1 -name '*.cs' -newer "$dll")" ]; then
    dotnet build "$root/stubs/SqlServer/SqlServer.csproj" -c Release -nologo -v q >"$data/standin-build.log" 2>&1 \
      || { cat "$data/standin-build.log"; exit 1; }
  fi
  nohup dotnet "$dll" --port "$tds_port" \
    --pg "Host=127.0.0.1;Port=$pg_port;Database=elralin;Username=postgres" \
    >>"$data/standin.log" 2>&1 </dev/null &
  echo $! >"$data/standin.pid"
  for _ in $(seq 1 100); do tds_up && break; sleep 0.2; done
  tds_up || { cat "$data/standin.log"; exit 1; }
fi
echo "PostgreSQL on 127.0.0.1:$pg_port, SQL Server stand-in on 127.0.0.1:$tds_port (data: $data)"
