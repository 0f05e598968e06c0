#!/usr/bin/env bash
# Starts or stops the community server's stand-in: Azurite's blob service on 127.0.0.1:10000, seeded with posts.json.
# Usage: stubs/community/server.sh start|stop   (the endpoint for the app: see README.md)
set -euo pipefail
cd "$(dirname "$0")"
DATA=${COMMUNITY_DATA:-.data}
case "${1:-start}" in
  start)
    "./${0##*/}" stop
    [ -x node_modules/.bin/azurite-blob ] || npm ci --no-audit --no-fund --silent
    rm -rf "$DATA" && mkdir -p "$DATA"
    node_modules/.bin/azurite-blob --blobHost 127.0.0.1 --blobPort 10000 --location "$DATA" --silent --disableTelemetry >/dev/null 2>&1 &
    echo $! > "$DATA/pid"
    for _ in $(seq 1 50); do (exec 3<>/dev/tcp/127.0.0.1/10000) 2>/dev/null && break; sleep 0.2; done
    dotnet run --project Seed -- posts.json
    ;;
  stop)
    [ -f "$DATA/pid" ] && kill "$(cat "$DATA/pid")" 2>/dev/null || true
    rm -f "$DATA/pid"
    ;;
esac
