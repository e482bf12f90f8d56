#!/usr/bin/env bash
# Builds everything and runs all tests under Mono: with the modem-line shim (the slave stand-in is on a
# pseudo-terminal), MONO_IOMAP=all for the DTM's Windows paths, and Xvfb for the windows.
set -e
here=$(cd "$(dirname "$0")" && pwd)
dotnet build "$here/tests/ModbusCommDTM.Tests/ModbusCommDTM.Tests.csproj" -nologo -v q
out="$here/tests/ModbusCommDTM.Tests/bin/Debug/net48"
shim="$here/stubs/Frame/bin/Debug/net48/libmodemshim.so"
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all LD_PRELOAD="$shim"
run=(mono "$runner" "$out/ModbusCommDTM.Tests.dll" -parallel none -noshadow "$@")
[ -n "$DISPLAY" ] || run=(xvfb-run -a "${run[@]}")
"${run[@]}"
