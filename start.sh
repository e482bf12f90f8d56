#!/usr/bin/env bash
# Starts the Modbus RTU communication DTM in the stand-in FDT frame, against the stand-in slaves on a
# pseudo-terminal. Arguments go to the frame (--child TAG:ADDRESS ..., --lang LCID); commands are read
# from standard input ("help" lists them). SLAVE_ARGS go to the slave stand-in (--slaves, --delay).
set -e
here=$(cd "$(dirname "$0")" && pwd)
out="$here/stubs/Frame/bin/Debug/net48"
[ -f "$out/Frame.exe" ] || dotnet build "$here/stubs/Frame/Frame.csproj" >&2
slave_log=$(mktemp)
python3 "$here/stubs/modbus_slave.py" $SLAVE_ARGS > "$slave_log" &
slave=$!
until [ -s "$slave_log" ]; do sleep 0.1; done
tail -n +2 -f "$slave_log" | sed -u 's/^/  slave: /' >&2 &
trap 'kill $slave; pkill -P $$ tail || true' EXIT
export MONO_IOMAP=all LD_PRELOAD="$out/libmodemshim.so"
run=(mono "$out/Frame.exe" --port "$(head -1 "$slave_log")" "$@")
[ -n "$DISPLAY" ] || run=(xvfb-run -a "${run[@]}")
"${run[@]}"
