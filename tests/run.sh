#!/usr/bin/env bash
# Builds and runs all tests. Starts the stub server on its own data (port 1235) unless
# ACOLHE_SERVER and ACOLHE_SERVER_DATA name one, and Xvfb unless DISPLAY is set.
set -e
cd "$(dirname "$0")/.."
if [ -z "$ACOLHE_SERVER" ]; then
	export ACOLHE_SERVER_DATA=$(mktemp -d)/server.json ACOLHE_SERVER=http://127.0.0.1:1235/
	python3 stubs/server/server.py --data "$ACOLHE_SERVER_DATA" serve --port 1235 &
	trap "kill $!" EXIT
fi
if [ -z "$DISPLAY" ]; then
	Xvfb :98 -screen 0 1280x1024x24 >/dev/null 2>&1 &
	trap "kill $! $(jobs -p | tr '\n' ' ')" EXIT
	export DISPLAY=:98
fi
# Under the test host Mono looks for the reader stand-in (libftrScanAPI.so) on the library path.
export LD_LIBRARY_PATH=$PWD/tests/bin/Debug/net48${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}
dotnet test tests -nologo "$@"
