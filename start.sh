#!/usr/bin/env bash
# Builds and starts the program with its stand-ins from stubs/: the video site stand-in on 127.0.0.1 (with a small
# library made by ffmpeg) as the HTTP proxy, the empty update bucket, shutdown.exe and notepad.exe on PATH, and Xvfb
# when there is no display.
set -e
cd "$(dirname "$0")"
bash ./deps.sh
dotnet build FreeYouTubeToMp3Downloader.slnx -nologo -v q
app=src/bin/Debug/net48
port=${VIDEO_SITE_PORT:-8118}
bash stubs/make-library.sh library
mono stubs/VideoSite/bin/Debug/net48/VideoSite.exe library "$port" &
site=$!
trap 'kill $site' EXIT
mkdir -p "$app/yt2mp3-updates"
export http_proxy=http://127.0.0.1:$port MONO_IOMAP=all PATH="$PWD/stubs/bin:$PATH"
if [ -n "$DISPLAY" ]; then
  mono "$app/FreeYouTubeToMp3Downloader.exe"
else
  xvfb-run -a -s "-screen 0 1024x768x24" mono "$app/FreeYouTubeToMp3Downloader.exe"
fi
