#!/usr/bin/env bash
# Builds the program and starts it under Mono with the stand-ins of stubs/ (see README.md):
# the Acolhe server on 127.0.0.1:1234 (unless one answers there already), the reader, whose
# finger is the PGM file at $FTRSCAN_IMAGE (default run/finger.pgm; set it empty for no reader),
# the browser, the Windows event log, and a display (Xvfb :99) when there is none.
# Everything the program and the server keep goes to run/ (or $ACOLHE_RUN).
set -e
root=$(cd "$(dirname "$0")" && pwd)
run=${ACOLHE_RUN:-$root/run}
mkdir -p "$run/eventlog/Security" "$run/http:/portal.example"
# Mono runs a URL as a path under the working directory: the site's address leads to the
# browser stand-in.
ln -sf "$root/stubs/browser/open" "$run/http:/portal.example/site"
dotnet build "$root/src/Acolhe_bioregistration.csproj" -nologo -v q
if [ -z "$DISPLAY" ]; then
	Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 &
	export DISPLAY=:99
fi
if ! (exec 3<>/dev/tcp/127.0.0.1/1234) 2>/dev/null; then
	python3 "$root/stubs/server/server.py" --data "$run/server.json" serve >>"$run/server.log" 2>&1 &
	sleep 1
fi
export FTRSCAN_IMAGE=${FTRSCAN_IMAGE-$run/finger.pgm}
export MONO_EVENTLOG_TYPE=local:$run/eventlog
export XDG_CONFIG_HOME=$run/config XDG_DATA_HOME=$run/data
cd "$run"
exec mono "$root/src/bin/Debug/net48/Acolhe_bioregistration.exe"
