#!/bin/sh
# Builds and starts the server stand-ins (the web API and the co-op RPC servers) in the background, then the start program
# (commands on stdin, the screen on stdout, the game's log in run/start.log); stops the servers at the end.
# Usage: bash start/start.sh [--new-user] [--server http://127.0.0.1:PORT] [other start options]
# (--new-user: the game server stand-in begins its user with no name yet, so the game starts as a new player's does)
# A second co-op player: GAMESERVER_USER=<character id> starts its own web API stand-in as that user (on GAMESERVER_PORT) and
# no co-op servers (it plays on those of the first start, BATTLESERVER_ENTRY_PORT); its logs are run/start-<id>.log and
# run/server-<id>.log.
set -e
SERVER_OPTS=
if [ "$1" = --new-user ]; then SERVER_OPTS=--new-user; shift; fi
cd "$(dirname "$0")/.."
PORT=${GAMESERVER_PORT:-18080}
LOG=${GAMESERVER_USER:+-$GAMESERVER_USER}
RUN=run; PREV=; for A in "$@"; do [ "$PREV" = --run ] && RUN=$A; PREV=$A; done	# the server keeps its state beside the device's folders
mkdir -p run "$RUN"
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo -o run/bin/server >/dev/null
dotnet build stubs/BattleServer/BattleServer.csproj -v q -nologo -o run/bin/battle >/dev/null
dotnet build start/Start.csproj -v q -nologo -o run/bin/start >/dev/null
: >run/server$LOG.log
dotnet run/bin/server/GameServer.dll --port "$PORT" --data data --state "$RUN/server-state$LOG.json" $SERVER_OPTS ${GAMESERVER_USER:+--user $GAMESERVER_USER} >run/server$LOG.log 2>&1 &
SERVER=$!
BATTLE=
if [ -z "$GAMESERVER_USER" ]; then dotnet run/bin/battle/BattleServer.dll >run/battle.log 2>&1 & BATTLE=$!; fi
trap 'kill $SERVER $BATTLE 2>/dev/null' EXIT INT TERM
while ! grep -q listening run/server$LOG.log 2>/dev/null; do kill -0 $SERVER 2>/dev/null || { cat run/server$LOG.log; exit 1; }; sleep 0.2; done
dotnet run/bin/start/Start.dll --server "http://127.0.0.1:$PORT" "$@" 2>run/start$LOG.log
