#!/usr/bin/env bash
# Starts the game: builds once, starts the credit server stand-in, then runs the console player on this terminal.
set -euo pipefail
cd "$(dirname "$0")"
export GAME_DATA_DIR="${GAME_DATA_DIR:-$PWD/save}"
mkdir -p "$GAME_DATA_DIR"

build_log=$(mktemp)
if ! dotnet build Game.slnx -v q --nologo >"$build_log" 2>&1; then
    cat "$build_log" >&2
    rm -f "$build_log"
    echo "start.sh: build failed" >&2
    exit 1
fi
rm -f "$build_log"

port=$(grep -o '127.0.0.1:[0-9]*' Resources/Config/CreditHttpConfig.asset | cut -d: -f2)
answers() { (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null; }
if answers; then
    echo "start.sh: port $port already answers; using that credit server" >&2
else
    dotnet stubs/CreditServer/bin/Debug/net10.0/CreditServer.dll --data "$GAME_DATA_DIR/credit_server.json" >&2 &
    server_pid=$!
    trap 'kill "$server_pid" 2>/dev/null || true; wait "$server_pid" 2>/dev/null || true' EXIT
    for i in $(seq 100); do
        answers && break
        kill -0 "$server_pid" 2>/dev/null && [ "$i" -lt 100 ] || { echo "start.sh: credit server is not answering" >&2; exit 1; }
        sleep 0.1
    done
fi

dotnet stubs/Player/bin/Debug/net10.0/Player.dll "$@"
