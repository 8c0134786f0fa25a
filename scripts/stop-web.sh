#!/bin/bash
# Stops the web host that scripts/start-web.sh started (same ELRALIN_DATA): nginx, fastcgi-mono-server4 and
# smtpd. The database keeps running: scripts/stop-db.sh stops it.
data="${ELRALIN_DATA:-/tmp/elralin-data}"
for name in nginx mono smtpd; do
  if [ -f "$data/web/$name.pid" ]; then kill "$(cat "$data/web/$name.pid")" 2>/dev/null; rm -f "$data/web/$name.pid"; fi
done
