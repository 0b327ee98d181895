#!/usr/bin/env bash
# Builds every project of the suite into out/ and runs the xunit tests under Mono
# (window tests need a display: xvfb-run gives one).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/SpeedTrace.Tests.csproj -nologo -v q
export MONO_IOMAP=all
xvfb-run -a mono out/xunit/xunit.console.exe out/SpeedTrace.Tests.dll -noshadow -parallel none "$@"
