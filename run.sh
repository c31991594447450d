#!/bin/bash
# Starts PostgreSQL (creating the database from schema.sql when it is missing), builds the site, and
# serves it on http://127.0.0.1:$PORT until stopped.  PORT, DB and SITE (the web root) may be set.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080} FCGI_PORT=$((${PORT:-8080} + 1000)) DB=${DB:-boot_2_new} SITE=$(realpath "${SITE:-src}")
pg_ctlcluster 15 main start 2>/dev/null || true
psql_su() { runuser -u postgres -- psql -qtA -v ON_ERROR_STOP=1 "$@"; }
[ -n "$(psql_su -c "select 1 from pg_roles where rolname = 'boot_2_new'")" ] ||
    psql_su -c "create role boot_2_new login password 'boot_2_new'"
if [ -z "$(psql_su -c "select 1 from pg_database where datname = '$DB'")" ]; then
    psql_su -c "create database $DB owner boot_2_new"
    PGPASSWORD=boot_2_new psql -q -h 127.0.0.1 -U boot_2_new -d "$DB" -v ON_ERROR_STOP=1 -f schema.sql
fi
[ "$SITE" != "$(realpath src)" ] || dotnet build src -v q -nologo
mkdir -p "$SITE"/Content/{NewsFiles,imgaes-news,SliderImage,Videos}
RUN=$(mktemp -d)
sed "s/@PORT@/$PORT/; s/@FCGI_PORT@/$FCGI_PORT/" nginx.conf > "$RUN/nginx.conf"
TMPDIR=$RUN fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FCGI_PORT &
FCGI=$!
nginx -p "$RUN" -c "$RUN/nginx.conf" &
NGINX=$!
trap 'kill $NGINX $FCGI 2>/dev/null; wait; rm -rf "$RUN"' EXIT
trap 'exit 0' TERM INT
echo "site: http://127.0.0.1:$PORT/"
wait
