#!/bin/bash
# Starts the background component (ELRALINService: sends the EDI files and queued requests and pulls the
# messages of every active awarding organisation at the intervals of the system configuration): the database
# (scripts/start-db.sh), then ELRALIN.Service.exe under mono from its output folder, which holds its config
# (ELRALIN.Service.exe.config, from ELRALINService/App.config) and XSD/. It runs in the foreground until stopped.
# Settings: ELRALIN_TDS_PORT (14330), ELRALIN_PG_PORT (54330), ELRALIN_DATA (/tmp/elralin-data). With a TDS
# port or data folder other than the defaults it runs from a copy in $ELRALIN_DATA/service whose config names them.
set -e
root="$(cd "$(dirname "$0")/.." && pwd)"
tds_port="${ELRALIN_TDS_PORT:-14330}"
data="${ELRALIN_DATA:-/tmp/elralin-data}"
out="$root/ELRALINService/bin/Release/net48"

bash "$root/scripts/start-db.sh"
data="$(cd "$data" && pwd)"
mkdir -p "$data/edi"

# Built when missing or older than the sources.
exe="$out/ELRALIN.Service.exe"
if [ ! -f "$exe" ] || [ -n "$(find "$root"/00[145689]_*/src "$root"/01[01]_*/src "$root"/ELRALINService/*.cs* "$root"/ELRALINService/App.config "$root"/ELRALINService/XSD -newer "$exe" -type f | head -1)" ]; then
  dotnet build "$root/ELRALINService/ELRALIN.Service.csproj" -c Release -nologo -v q >"$data/service-build.log" 2>&1 \
    || { grep -E "error" "$data/service-build.log" | sort -u | head -20; exit 1; }
fi

if [ "$tds_port" != 14330 ] || [ "$data" != /tmp/elralin-data ]; then
  rm -rf "$data/service"; cp -r "$out" "$data/service"
  sed -i "s/127\.0\.0\.1,14330/127.0.0.1,$tds_port/g; s#/tmp/elralin-data/#$data/#g" "$data/service/ELRALIN.Service.exe.config"
  out="$data/service"
fi

cd "$out"
echo "ELRALIN background component: $out/ELRALIN.Service.exe (EDI folders under $data/edi)"
exec mono ELRALIN.Service.exe
