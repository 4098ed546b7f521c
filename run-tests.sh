#!/usr/bin/env bash
# Builds everything and runs all tests under Mono (and Xvfb when there is no display).
set -e
cd "$(dirname "$0")"
bash ./deps.sh
dotnet build FreeYouTubeToMp3Downloader.slnx -nologo -v q
out=tests/FreeYouTubeToMp3Downloader.Tests/bin/Debug/net48
# The tests save the program's settings: a home of their own keeps the user's registry (~/.mono/registry) untouched.
home=$(mktemp -d)
trap 'rm -rf "$home"' EXIT
export HOME=$home MONO_IOMAP=all PATH="$PWD/stubs/bin:$PATH"
run="mono $out/xunit.console.exe $out/FreeYouTubeToMp3Downloader.Tests.dll -noappdomain -parallel none"
if [ -n "$DISPLAY" ]; then $run; else xvfb-run -a -s "-screen 0 1024x768x24" $run; fi
