#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests under Xvfb against the stand-in DTU.
set -euo pipefail
cd "$(dirname "$0")/.."
gcc -shared -fPIC -o stubs/libptyshim.so stubs/ptyshim.c -ldl
dotnet build tests/A600_CAT1_04_debugger.Tests.csproj -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: *//')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
# An X server of its own, on a free display, ready before the tests start.
n=90
while [ -e /tmp/.X$n-lock ]; do n=$((n + 1)); done
Xvfb :$n -screen 0 1280x800x24 -nolisten tcp >/dev/null 2>&1 &
xvfb=$!
# A crash would leave the stand-ins that the tests started.
trap 'kill $xvfb; pkill -f "$PWD/stubs/dtu.py" || true' EXIT
export DISPLAY=:$n
for _ in $(seq 150); do xdotool getdisplaygeometry >/dev/null 2>&1 && break; sleep 0.2; done
set +e
# The program shows dialogs from worker threads (message boxes, the version dialog); now and then Mono's
# Windows Forms crashes in native code on that, hangs in the X11 driver (a run takes about 2 minutes; one
# still running after 10 is ended), or cannot open the display. Such a run is tried again.
for try in 1 2 3; do
    env LD_PRELOAD="$PWD/stubs/libptyshim.so" MONO_IOMAP=all timeout 600 \
        mono "$runner" tests/bin/Debug/net48/A600_CAT1_04_debugger.Tests.dll -noshadow -noappdomain -verbose > /tmp/dtu-tests.log 2>&1
    rc=$?
    cat /tmp/dtu-tests.log
    pkill -f "$PWD/stubs/dtu.py"
    [ "$rc" -eq 124 ] || grep -q -e 'Native Crash Reporting' -e 'Could not open display' /tmp/dtu-tests.log || break
    echo "== Mono crashed, hung or could not open the display (try $try); the tests run again =="
done
set -e
# The plain closing line: "N passed, N failed".
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' /tmp/dtu-tests.log | tail -n 1 |
    while read -r total errors failed skipped; do
        echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed, $skipped skipped"
    done
exit "$rc"
