#!/usr/bin/env bash
# Starts Tut Player (built by ./build.sh), optionally with a tutorial file: ./run.sh [file.TUT]
# Without a display it runs inside xvfb-run.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
args=()
for a in "$@"; do args+=("$(realpath "$a")"); done
export TUT_DESKTOP_LOG="${TUT_DESKTOP_LOG:-$here/bin/desktop.log}"
if [ -z "${DISPLAY:-}" ]; then
  exec xvfb-run -a mono "$here/bin/AppRunner.exe" "${args[@]}"
fi
exec mono "$here/bin/AppRunner.exe" "${args[@]}"
