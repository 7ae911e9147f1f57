#!/usr/bin/env bash
# Starts the web-service replacement (stubs/Services), reached at 127.0.0.1, and the phone host with the app,
# the host with http_proxy pointed at the services. Commands are read from standard input.
# PORT (default 8765) and PARCELS (default stubs/Services/parcels.tsv) may be set.
set -eu
cd "$(dirname "$0")/.."
port=${PORT:-8765}
parcels=${PARCELS:-stubs/Services/parcels.tsv}
out=$(dotnet build -nologo -v q ExpressAssistant.sln 2>&1) || { echo "$out" >&2; exit 1; }
dotnet stubs/Services/bin/Debug/net10.0/Services.dll "$port" "$parcels" >&2 &
trap 'kill $!' EXIT
for i in $(seq 100); do (echo >/dev/tcp/127.0.0.1/"$port") 2>/dev/null && break; sleep 0.1; done
http_proxy=http://127.0.0.1:$port dotnet stubs/PhoneHost/bin/Debug/net10.0/PhoneHost.dll
