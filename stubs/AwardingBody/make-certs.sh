#!/usr/bin/env bash
# Makes the certificates for the awarding body stand-in (stubs/AwardingBody) with openssl:
#  - <dir>/awardingbody.crt + .key: the stand-in's own signing certificate (self-signed, RSA 2048; made once);
#  - <dir>/centre-<centre>.pfx (+ .crt): a centre certificate issued by it, for the ELRALIN client to import
#    (Import centre certificate screen or the seed). Its subject carries the centre number as OU=NCN,CN=<centre>
#    and its Subject Alternative Name one directory address OU=AB,CN=<id> per awarding body id, the way
#    008 ELRALINAccessKey reads them. The PFX uses 3DES/SHA1 so that Mono can open it.
# Usage: make-certs.sh [--dir DIR] [--centre 12345] [--ao 01[,02...]] [--password elralin] [--days 365] [--expired]
#   DIR defaults to $ELRALIN_AB_CERTS, else ${ELRALIN_DATA:-/tmp/elralin-data}/awardingbody/certs (the stand-in's
#   default certificate folder: it knows the centres whose .crt lie there and verifies their signatures).
#   --expired makes a centre certificate that ran out yesterday; --days N one valid for N days from now.
set -euo pipefail

dir="${ELRALIN_AB_CERTS:-${ELRALIN_DATA:-/tmp/elralin-data}/awardingbody/certs}"
centre=12345
aos=01
password=elralin
days=365
expired=0
while [ $# -gt 0 ]; do
  case "$1" in
    --dir) dir="$2"; shift 2 ;;
    --centre) centre="$2"; shift 2 ;;
    --ao) aos="$2"; shift 2 ;;
    --password) password="$2"; shift 2 ;;
    --days) days="$2"; shift 2 ;;
    --expired) expired=1; shift ;;
    *) echo "unknown argument: $1" >&2; exit 2 ;;
  esac
done
mkdir -p "$dir"
tmp="$(mktemp -d)"
trap 'rm -rf "$tmp"' EXIT

if [ ! -f "$dir/awardingbody.crt" ] || [ ! -f "$dir/awardingbody.key" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -sha256 -days 3650 \
    -subj "/C=GB/O=ELRALIN awarding body stand-in/CN=awardingbody" \
    -keyout "$dir/awardingbody.key" -out "$dir/awardingbody.crt" 2>/dev/null
fi

san=""
i=0
for ao in ${aos//,/ }; do
  i=$((i + 1))
  san="${san:+$san,}dirName:dir_ab$i"
  printf '[dir_ab%s]\nOU=AB\nCN=%s\n' "$i" "$ao" >> "$tmp/dirs.cnf"
done
touch "$tmp/index.txt"
openssl rand -hex 8 > "$tmp/serial"
cat > "$tmp/ca.cnf" <<EOF
[ca]
default_ca = ab
[ab]
database = $tmp/index.txt
new_certs_dir = $tmp
serial = $tmp/serial
default_md = sha256
policy = any
unique_subject = no
copy_extensions = none
[any]
countryName = optional
organizationName = optional
organizationalUnitName = optional
commonName = supplied
[centre]
basicConstraints = CA:FALSE
keyUsage = digitalSignature, keyEncipherment
subjectKeyIdentifier = hash
subjectAltName = $san
EOF
cat "$tmp/dirs.cnf" >> "$tmp/ca.cnf"

if [ "$expired" = 1 ]; then
  start="$(date -u -d '-2 years' +%Y%m%d%H%M%SZ)"; end="$(date -u -d '-1 day' +%Y%m%d%H%M%SZ)"
else
  start="$(date -u -d '-1 hour' +%Y%m%d%H%M%SZ)"; end="$(date -u -d "+$days days" +%Y%m%d%H%M%SZ)"
fi
openssl req -new -newkey rsa:2048 -nodes -keyout "$tmp/centre.key" -out "$tmp/centre.csr" \
  -subj "/C=GB/O=ELRALIN centre $centre/OU=NCN/CN=$centre" 2>/dev/null
openssl ca -batch -config "$tmp/ca.cnf" -cert "$dir/awardingbody.crt" -keyfile "$dir/awardingbody.key" \
  -in "$tmp/centre.csr" -out "$dir/centre-$centre.crt" -extensions centre -preserveDN -notext \
  -startdate "$start" -enddate "$end" 2>/dev/null
openssl pkcs12 -export -inkey "$tmp/centre.key" -in "$dir/centre-$centre.crt" -name "centre $centre" \
  -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1 -passout "pass:$password" \
  -out "$dir/centre-$centre.pfx"
echo "awarding body certificate: $dir/awardingbody.crt (key $dir/awardingbody.key)"
echo "centre certificate: $dir/centre-$centre.pfx (password $password; centre $centre, awarding body $aos; valid $start - $end)"
