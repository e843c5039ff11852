#!/usr/bin/env bash
# The start: builds if needed, then runs the game from the repository root under Mono, started by
# the lobby stand-in with the lobby's arguments. Host options (see README.md) go first:
#   ./start.sh [--start Type[,Type...]] [--frames N] [--scenario FILE]
set -e
cd "$(dirname "$0")"
HOST=host/bin/Debug/Host.exe
if [ ! -f "$HOST" ] || [ -n "$(find src stubs host -newer "$HOST" \( -name '*.cs' -o -name '*.c' -o -name '*.csproj' \) | head -1)" ]; then
    out=$(dotnet build host/Host.csproj -nologo 2>&1) || { echo "$out" >&2; exit 1; }
fi
exec mono "$HOST" "$@" game_w2p_mutex game_w2p_event game_w2p_map game_p2w_mutex game_p2w_event game_p2w_map 1048576 coinpusher_lobby
