#!/bin/bash
# Starts the web application (007) on this machine and prints its URL: the database (scripts/start-db.sh),
# Python's smtpd as the mail server, fastcgi-mono-server4 hosting 007_ELRALINWebApplication, and nginx in front.
# Settings: ELRALIN_WEB_PORT (8080), ELRALIN_FCGI_PORT (9090), ELRALIN_SMTP_PORT (2525, the port of the
# seeded SMTP settings; another port is written into them), ELRALIN_TDS_PORT (14330), ELRALIN_PG_PORT (54330),
# ELRALIN_DATA (/tmp/elralin-data). With a TDS port other than 14330 the application runs from a copy in
# $ELRALIN_DATA/web/app whose Web.config names that port. Stop with scripts/stop-web.sh.
set -e
root="$(cd "$(dirname "$0")/.." && pwd)"
web_port="${ELRALIN_WEB_PORT:-8080}"
fcgi_port="${ELRALIN_FCGI_PORT:-9090}"
smtp_port="${ELRALIN_SMTP_PORT:-2525}"
tds_port="${ELRALIN_TDS_PORT:-14330}"
pg_port="${ELRALIN_PG_PORT:-54330}"
data="${ELRALIN_DATA:-/tmp/elralin-data}"
app="$root/007_ELRALINWebApplication"

bash "$root/scripts/start-db.sh"
data="$(cd "$data" && pwd)"
mkdir -p "$data/web/tmp" "$data/edi"
up() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

# The seeded SMTP settings of the super user name port 2525; another mail port is written into them.
if [ "$smtp_port" != 2525 ]; then
  psql -X -q -h 127.0.0.1 -p "$pg_port" -U postgres -d elralin -v ON_ERROR_STOP=1 -v port="$smtp_port" \
    <<<"update SMTPEmailProviders set Port = :'port'::integer where SchoolId is null and HostName = '127.0.0.1';"
fi

# The application's DLLs (bin/), built when missing or older than the sources.
dll="$app/bin/ELRALIN.Web.Application.dll"
if [ ! -f "$dll" ] || [ -n "$(find "$root"/0*/src "$root/stubs/WebOptimization" \( -name '*.cs' -o -name '*.resx' -o -name '*.xml' \) -newer "$dll" | head -1)" ]; then
  dotnet build "$app/ELRALIN.Web.Application.csproj" -c Release -nologo -v q >"$data/web/build.log" 2>&1 \
    || { grep -E "error" "$data/web/build.log" | sort -u | head -20; exit 1; }
fi

# jQuery and Bootstrap from npm, copied to the paths BundleConfig names.
if [ ! -f "$app/Scripts/JQuery/jquery-2.1.1.min.js" ] || [ ! -f "$app/Content/Bootstrap/bootstrap.min.css" ]; then
  npm install --prefix "$data/web/npm" --no-save --no-audit --no-fund jquery@2.1.1 bootstrap@3.4.1 >"$data/web/npm.log" 2>&1 \
    || { cat "$data/web/npm.log"; exit 1; }
  mkdir -p "$app/Scripts/JQuery" "$app/Scripts/Bootstrap" "$app/Content/Bootstrap"
  cp "$data/web/npm/node_modules/jquery/dist/jquery.min.js" "$app/Scripts/JQuery/jquery-2.1.1.min.js"
  cp "$data/web/npm/node_modules/bootstrap/dist/js/bootstrap.min.js" "$app/Scripts/Bootstrap/bootstrap.min.js"
  cp "$data/web/npm/node_modules/bootstrap/dist/css/bootstrap.min.css" "$app/Content/Bootstrap/bootstrap.min.css"
fi

# Another database port: run a copy of the application whose Web.config names it (and this data folder),
# made afresh only when its host is not running (it runs from that folder).
if [ "$tds_port" != 14330 ]; then
  if ! up "$fcgi_port"; then
    rm -rf "$data/web/app"; mkdir -p "$data/web/app"
    cp -r "$app/Global.asax" "$app/Web.config" "$app/bin" "$app/Views" "$app/Content" "$app/Scripts" "$data/web/app/"
    sed -i "s/127\.0\.0\.1,14330/127.0.0.1,$tds_port/g; s#/tmp/elralin-data/#$data/#g" "$data/web/app/Web.config"
  fi
  app="$data/web/app"
fi

# Mail: Python's smtpd prints each mail to smtpd.log.
if ! up "$smtp_port"; then
  nohup python3 -u -m smtpd -n -c DebuggingServer "127.0.0.1:$smtp_port" >>"$data/web/smtpd.log" 2>&1 </dev/null &
  echo $! >"$data/web/smtpd.pid"
fi

# fastcgi-mono-server4 hosting the application folder, run from bin/ where poll now finds XSD/.
if ! up "$fcgi_port"; then
  cd "$app/bin"
  nohup fastcgi-mono-server4 "/applications=/:$app" "/socket=tcp:127.0.0.1:$fcgi_port" \
    >>"$data/web/mono.log" 2>&1 </dev/null &
  echo $! >"$data/web/mono.pid"
fi

# nginx (own configuration, pid, logs and temp folders).
if ! up "$web_port"; then
  sed -e "s#@DATA@#$data#g; s#@APP@#$app#g; s#@WEB_PORT@#$web_port#g; s#@FCGI_PORT@#$fcgi_port#g" \
    "$root/scripts/nginx-web.conf.template" >"$data/web/nginx.conf"
  nginx -c "$data/web/nginx.conf" -p "$data/web" -e "$data/web/nginx-error.log"
fi

# Wait for the log-on page (the first request compiles the views).
url="http://127.0.0.1:$web_port/"
for _ in $(seq 1 180); do
  code="$(curl -s -o /dev/null -w '%{http_code}' "${url}Account/LogOn" || true)"
  [ "$code" = 200 ] && break
  sleep 1
done
[ "$code" = 200 ] || { echo "the web application does not answer (HTTP $code); see $data/web/mono.log"; tail -20 "$data/web/mono.log"; exit 1; }
echo "ELRALIN web application: $url (mail: $data/web/smtpd.log)"
