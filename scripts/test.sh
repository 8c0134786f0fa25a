#!/bin/bash
# Builds the solution and runs the tests under Mono; prints "N passed, N failed".
set -e
cd "$(dirname "$0")/.."
dotnet build ELRALIN.slnx -c Release -nologo -v q
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
set +e
MONO_IOMAP=all mono "$runner" tests/bin/Release/net48/ELRALIN.Tests.dll -parallel none -noshadow | tee /tmp/elralin-tests.log
rc=${PIPESTATUS[0]}
line=$(grep -E "^=== TEST EXECUTION SUMMARY ===" -A3 /tmp/elralin-tests.log | grep -oE "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+" | tail -1)
total=$(echo "$line" | sed -E 's/Total: ([0-9]+).*/\1/'); failed=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/'); errors=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/'); skipped=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
echo "$((total-failed-skipped)) passed, $((failed+errors)) failed"
exit $rc
