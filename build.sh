#!/usr/bin/env bash
# ./build.sh test   builds everything and runs all the tests (under Xvfb).
# ./build.sh start  builds and starts ViralPics with its settings pointed at the stand-ins
#                   (the web services stand-in on 127.0.0.1:8765, which also serves the photos
#                   of the local Flickr catalog).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build tests/ViralPics.Tests.csproj -nologo -v q -clp:ErrorsOnly

case "${1:-test}" in
  test)
    export XDG_CONFIG_HOME="$(mktemp -d)"
    packages="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')"
    log="$(mktemp)"
    status=0
    timeout 1500 xvfb-run -a -s "-screen 0 1400x900x24" \
      mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/ViralPics.Tests.dll -parallel none -noappdomain \
      > "$log" 2>&1 || status=$?
    cat "$log"
    awk '/Total: /{gsub(",",""); print $3-$5-$7-$9 " passed, " $5+$7 " failed, " $9 " skipped"}' "$log"
    exit $status
    ;;
  start)
    export VIRALPICS_GRAPH_URL=http://127.0.0.1:8765
    export VIRALPICS_TWITTER_URL=http://127.0.0.1:8765
    export VIRALPICS_UPDATE_URL=http://127.0.0.1:8765/update
    export VIRALPICS_FLICKR_PHOTOS_URL=http://127.0.0.1:8765
    mono stubs/WebServices/bin/Debug/WebServices.exe 8765 &
    trap 'kill $!' EXIT
    if [ -n "${DISPLAY:-}" ]; then mono ViralPics/bin/Debug/ViralPics.exe
    else xvfb-run -a -s "-screen 0 1400x900x24" mono ViralPics/bin/Debug/ViralPics.exe; fi
    ;;
esac
