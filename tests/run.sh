#!/bin/bash
# HTTP tests: builds the site, serves a copy of it on 127.0.0.1:8181 over a fresh database
# (boot_2_new_test), tries each job with curl and prints "N passed, N failed" last.
cd "$(dirname "$0")/.."
dotnet build src -v q -nologo > /dev/null || { echo "build failed"; exit 1; }
T=$(mktemp -d)
cp -r src "$T/site" && rm -rf "$T/site/Content" "$T/site/obj"
sed -i 's/Database=boot_2_new;/Database=boot_2_new_test;/' "$T/site/Web.config"
pg_ctlcluster 15 main start > /dev/null 2>&1
runuser -u postgres -- psql -q -c "drop database if exists boot_2_new_test" 2>/dev/null
PORT=8181 DB=boot_2_new_test SITE="$T/site" ./run.sh > "$T/site.log" 2>&1 &
SITE_PID=$!
trap 'kill $SITE_PID; wait $SITE_PID; rm -rf "$T"' EXIT
URL=http://127.0.0.1:8181
sql() { PGPASSWORD=boot_2_new psql -qtA -h 127.0.0.1 -U boot_2_new -d boot_2_new_test -c "$1"; }
get() { curl -s -b "$T/jar" -c "$T/jar" "$URL$@"; }
status() { curl -s -o /dev/null -w '%{http_code} %{redirect_url}' -b "$T/jar" -c "$T/jar" "$URL$@"; }
passed=0 failed=0
check() { if eval "$2"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1"; fi; }
for i in $(seq 90); do [[ $(status /AdminPanel/Logout) == 302* ]] && break; sleep 1; done

check "admin pages without a session go Home" \
    '[[ $(status /AdminPanel/Index) == "302 $URL/" && $(status /ManageSlider/Index) == "302 $URL/" && $(status /PostVideos/Index) == "302 $URL/" ]]'
check "log out goes Home" '[[ $(status /AdminPanel/Logout) == "302 $URL/" ]]'

echo "$passed passed, $failed failed"
[ $failed = 0 ]
