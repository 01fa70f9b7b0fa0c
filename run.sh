#!/usr/bin/env bash
# Starts the stand-in DTU (stubs/dtu.py) on a pty linked to /tmp/dtu0 (or $1), then the program.
# Type the link's path into the 端口号 box and click 打开串口.
set -euo pipefail
cd "$(dirname "$0")"
link=${1:-/tmp/dtu0}
gcc -shared -fPIC -o stubs/libptyshim.so stubs/ptyshim.c -ldl
dotnet build src/A600_CAT1_04_debugger.csproj -nologo -v q
python3 stubs/dtu.py --link "$link" &
dtu=$!
trap 'kill $dtu 2>/dev/null' EXIT
sleep 1
echo "stand-in DTU on $link"
LD_PRELOAD="$PWD/stubs/libptyshim.so" MONO_IOMAP=all mono src/bin/Debug/net48/A600_CAT1_04_debugger.exe
