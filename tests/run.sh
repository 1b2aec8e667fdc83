#!/usr/bin/env bash
# Builds the whole solution and runs every test under Mono and Xvfb; ends with "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build Backend.sln -nologo -v q -clp:ErrorsOnly || { echo "0 passed, 1 failed"; exit 1; }
packages=$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: *//')
results=$(mktemp -d)/results.xml
# The runner sits beside the programs, so that Application.StartupPath is their folder, as shipped.
cp "$packages/xunit.runner.console/2.9.3/tools/net48/"xunit.* bin/
MONO_IOMAP=all xvfb-run -a mono bin/xunit.console.exe \
  bin/BackendTests.dll -noappdomain -parallel none -xml "$results" "$@"
code=$?
total=$(grep -o 'total="[0-9]*"' "$results" 2>/dev/null | head -1 | tr -dc 0-9)
failed=$(grep -o 'failed="[0-9]*"' "$results" 2>/dev/null | head -1 | tr -dc 0-9)
skipped=$(grep -o 'skipped="[0-9]*"' "$results" 2>/dev/null | head -1 | tr -dc 0-9)
if [ -z "$total" ]; then echo "0 passed, 1 failed"; exit 1; fi
echo "$((total - failed - skipped)) passed, $failed failed"
[ "$code" -eq 0 ] && [ "$failed" -eq 0 ]
