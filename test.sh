#!/usr/bin/env bash
# Builds the solution and runs the tests under Mono and Xvfb; ends with "N passed, N failed".
set -u
cd "$(dirname "$0")"
dotnet build Folio.sln -v q -nologo || exit 1
runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
# One X server for all test assemblies, on a display number of this run's own. Without -noreset it starts over
# whenever its last client leaves, and a test assembly that connects meanwhile finds no display.
display=$((100 + $$ % 800))
Xvfb :$display -screen 0 1280x800x24 -nolisten tcp -noreset >/dev/null 2>&1 & xvfb=$!
trap 'kill $xvfb 2>/dev/null' EXIT
for i in $(seq 30); do [ -S /tmp/.X11-unix/X$display ] && break; sleep 0.5; done
total=0; bad=0
for dll in tests/*/bin/Debug/net48/*.Tests.dll; do
  out=$(DISPLAY=:$display MONO_IOMAP=all mono "$runner" "$dll" -noshadow 2>&1); echo "$out"
  line=$(echo "$out" | grep -E "Total: [0-9]+" | tail -1)
  [ -n "$line" ] || { bad=$((bad+1)); continue; }
  t=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/'); e=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
  f=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/'); s=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
  total=$((total+t-e-f-s)); bad=$((bad+e+f))
done
echo "$total passed, $bad failed"
[ "$bad" -eq 0 ]
