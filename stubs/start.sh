#!/usr/bin/env bash
# Builds everything, starts the backend and the IoT box stand-ins on free 127.0.0.1 ports, points the
# app at them and runs the phone stand-in in this terminal. The servers stop when the phone quits.
# Arguments go to the phone (for example --DataFolder=/tmp/phone). SMS and e-mails that the backend
# would send are shown on standard error, marked [server].
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build Pelritro.Mobile.Lorlarex.sln -nologo -v q -clp:ErrorsOnly >&2
run=$(mktemp -d)
trap 'kill $(cat "$run"/*.pid) 2>/dev/null || true' EXIT

# start NAME: runs stubs/NAME on a free port and prints its address once it listens.
start() {
  (cd "stubs/$1" && exec dotnet "bin/Debug/net10.0/$1.dll" --urls http://127.0.0.1:0 >"$run/$1.log" 2>&1) &
  echo $! >"$run/$1.pid"
  for _ in $(seq 1 300); do
    url=$(grep -o 'Now listening on: http://127.0.0.1:[0-9]*' "$run/$1.log" | head -n 1 | sed 's/Now listening on: //') || true
    [ -n "$url" ] && { echo "$url"; return; }
    sleep 0.1
  done
  echo "stubs/$1 did not start; see $run/$1.log" >&2
  exit 1
}

backend=$(start Backend)
iotbox=$(start Iotbox)
echo "Backend on $backend, IoT box on $iotbox; their output is in $run" >&2
tail --pid=$$ -q -n 0 -f "$run/Backend.log" "$run/Iotbox.log" | sed -u 's/^/[server] /' >&2 &

LORLAREX_BackendUrl="$backend/" LORLAREX_IotboxUrl="$iotbox" dotnet stubs/Phone/bin/Debug/net10.0/Phone.dll "$@"
