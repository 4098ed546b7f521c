#!/bin/bash
# Stand-in for the video site's content: makes a small library for stubs/VideoSite with ffmpeg
# (two short clips with sound, their thumbnails, titles, dates and a playlist of both), unless
# <dir> already has a videos folder, then prints the links that reach it.
# Usage: make-library.sh <dir>
set -e
dir="${1:?usage: make-library.sh <dir>}"
list="PLaaaaaaaaaaaaaaa1"

make_video() # id title date frequency
{
    local d="$dir/videos/$1"
    mkdir -p "$d"
    printf '%s\n%s\n' "$2" "$3" > "$d/info.txt"
    local src=(-f lavfi -i "testsrc=size=320x240:rate=25:duration=3" -f lavfi -i "sine=frequency=$4:duration=3")
    ffmpeg -v error -y "${src[@]}" -c:v libx264 -pix_fmt yuv420p -c:a aac -shortest -movflags +faststart "$d/22.mp4"
    ffmpeg -v error -y "${src[@]}" -s 176x144 -c:v libx264 -pix_fmt yuv420p -c:a aac -shortest -movflags +faststart "$d/18.mp4"
    ffmpeg -v error -y -ss 1 -i "$d/22.mp4" -frames:v 1 "$d/thumb.jpg"
}

if [ ! -d "$dir/videos" ]; then
    make_video aaaaaaaaaa1 "Bars and Tone One" "May 1, 2012" 440
    make_video aaaaaaaaaa2 "Bars and Tone Two" "June 15, 2012" 660
    mkdir -p "$dir/playlists"
    printf '%s\n%s\n%s\n' "Bars and Tone Playlist" aaaaaaaaaa1 aaaaaaaaaa2 > "$dir/playlists/$list.txt"
fi

for d in "$dir"/videos/*/; do
    echo "http://www.youtube.com/watch?v=$(basename "$d")"
done
for f in "$dir"/playlists/*.txt; do
    echo "http://www.youtube.com/playlist?list=$(basename "$f" .txt)"
done
