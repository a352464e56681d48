#!/usr/bin/env bash
# Builds, starts the site in the background, runs the tests against it, stops the site and exits
# with the tests' code.
cd "$(dirname "$0")"
export PORT=${PORT:-8080}
setsid ./start.sh > start.log 2>&1 &
site=$!
for i in $(seq 120); do
    curl -sf -o /dev/null "http://127.0.0.1:$PORT/Default.aspx" && break
    sleep 1
done
dotnet test tests
code=$?
kill -- -$site
exit $code
