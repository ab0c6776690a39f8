#!/bin/sh
# Builds and starts the server stand-ins (the web API and the co-op RPC servers) in the background, then the start program
# (commands on stdin, the screen on stdout, the game's log in run/start.log); stops the servers at the end.
# Usage: bash start/start.sh [--new-user] [--server http://127.0.0.1:PORT] [other start options]
# (--new-user: the game server stand-in begins its user with no name yet, so the game starts as a new player's does)
set -e
SERVER_OPTS=
if [ "$1" = --new-user ]; then SERVER_OPTS=--new-user; shift; fi
cd "$(dirname "$0")/.."
PORT=${GAMESERVER_PORT:-18080}
mkdir -p run
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo -o run/bin/server >/dev/null
dotnet build stubs/BattleServer/BattleServer.csproj -v q -nologo -o run/bin/battle >/dev/null
dotnet build start/Start.csproj -v q -nologo -o run/bin/start >/dev/null
: >run/server.log
dotnet run/bin/server/GameServer.dll --port "$PORT" --data data $SERVER_OPTS >run/server.log 2>&1 &
SERVER=$!
dotnet run/bin/battle/BattleServer.dll >run/battle.log 2>&1 &
BATTLE=$!
trap 'kill $SERVER $BATTLE 2>/dev/null' EXIT INT TERM
while ! grep -q listening run/server.log 2>/dev/null; do kill -0 $SERVER 2>/dev/null || { cat run/server.log; exit 1; }; sleep 0.2; done
dotnet run/bin/start/Start.dll --server "http://127.0.0.1:$PORT" "$@" 2>run/start.log
