#!/usr/bin/env bash
# Builds the solution and runs every test under mono (in a virtual display: the tests paint controls).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build TeltaVia.sln -nologo -v quiet
export MONO_IOMAP=all
xvfb-run -a mono tests/TeltaVia.Tests/bin/Debug/net48/xunit.console.exe tests/TeltaVia.Tests/bin/Debug/net48/TeltaVia.Tests.dll -noshadow "$@"
