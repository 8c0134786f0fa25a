#!/bin/bash
# Stops what scripts/start-db.sh started (same ELRALIN_DATA); the data stay.
data="${ELRALIN_DATA:-/tmp/elralin-data}"
if [ -f "$data/standin.pid" ]; then kill "$(cat "$data/standin.pid")" 2>/dev/null; rm -f "$data/standin.pid"; fi
if [ -f "$data/pg/postmaster.pid" ]; then
  if [ "$(id -u)" = 0 ]; then runuser -u postgres -- /usr/lib/postgresql/15/bin/pg_ctl -D "$data/pg" -m fast stop >/dev/null
  else /usr/lib/postgresql/15/bin/pg_ctl -D "$data/pg" -m fast stop >/dev/null; fi
fi
