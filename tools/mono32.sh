#!/usr/bin/env bash
# Runs a .NET program in the 32-bit Mono runtime that tools/setup-runtime.sh unpacked, with the
# stand-ins of stubs/ on the library path, under a private Xvfb display when none is set. The
# display does not reset when its last client leaves: a client connecting during a reset fails.
set -euo pipefail
here=$(cd "$(dirname "$0")/.." && pwd)
R="${RUNTIME32:-$here/.runtime32}"
if [ -z "${DISPLAY:-}" ]; then
  fifo=$(mktemp -u); mkfifo "$fifo"
  Xvfb -displayfd 3 -noreset -screen 0 1280x1024x24 3>"$fifo" >/dev/null 2>&1 &
  xvfb=$!
  trap 'kill $xvfb 2>/dev/null; rm -f "$fifo"' EXIT
  export DISPLAY=":$(head -n1 "$fifo")"
fi
LD_LIBRARY_PATH="$here/bin/stubs:$R/usr/lib${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}" \
  "$R/usr/bin/mono-sgen" --config "$R/etc/mono/config" "$@"
