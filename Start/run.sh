#!/usr/bin/env bash
# Starts the host program that boots the game on the device NAME (default Pilot), logs in, then
# takes the player's actions from standard input. The server stand-in is started only when nothing
# answers at GAME_SERVER, and only a server started here is stopped at the end.
# Usage: bash Start/run.sh [NAME]
set -euo pipefail
cd "$(dirname "$0")/.."
export GAME_SERVER="${GAME_SERVER:-http://127.0.0.1:37002/}"
hostport="$(echo "$GAME_SERVER" | sed -E 's#^[a-z]+://([^/]+).*#\1#')"
host="${hostport%:*}"
port="${hostport##*:}"
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >/dev/null </dev/null
dotnet build Start/Start.csproj -v q -nologo >/dev/null </dev/null
answers() { (exec 3<>"/dev/tcp/$host/$port") 2>/dev/null; }
if ! answers; then
	dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" </dev/null &
	server=$!
	trap 'kill $server 2>/dev/null' EXIT
	for _ in $(seq 50); do answers && break; sleep 0.2; done
fi
dotnet Start/bin/Debug/net10.0/Start.dll "$@"
