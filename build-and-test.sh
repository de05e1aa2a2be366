#!/usr/bin/env bash
# Builds the library, every program and the tests into out/, then runs the tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Galvatec.sln -v:q -clp:NoSummary
xvfb-run -a dotnet test tests/Galvatec.Tests.csproj --no-build -v:q --logger "console;verbosity=minimal"
