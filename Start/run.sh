#!/usr/bin/env bash
# Starts the server stand-in and the host program that boots the game, logs in, then takes the
# player's actions from standard input.
set -euo pipefail
cd "$(dirname "$0")/.."
export GAME_SERVER="${GAME_SERVER:-http://127.0.0.1:37002/}"
port="$(echo "$GAME_SERVER" | sed -E 's#.*:([0-9]+)/?$#\1#')"
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >/dev/null </dev/null
dotnet build Start/Start.csproj -v q -nologo >/dev/null </dev/null
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" </dev/null &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
dotnet Start/bin/Debug/net10.0/Start.dll
