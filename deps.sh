#!/usr/bin/env bash
# Installs what the build, the tests and the program need when it is missing (Debian packages).
need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v xvfb-run >/dev/null || need="$need xvfb xauth"
command -v ffmpeg >/dev/null || need="$need ffmpeg"
command -v lame >/dev/null || need="$need lame"
command -v xmessage >/dev/null || need="$need x11-utils"
if [ -n "$need" ]; then
  apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $need || exit 1
fi
