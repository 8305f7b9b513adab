#!/usr/bin/env bash
# Builds VisualPlayer, the stand-ins in stubs/, the tests and the example, then runs the tests
# under Xvfb (./build.sh) or starts the example (./build.sh example [OPTIONS]).
set -euo pipefail
cd "$(dirname "$0")"

missing=()
for package in mono-devel libgdiplus xvfb xauth; do
    dpkg -s "$package" >/dev/null 2>&1 || missing+=("$package")
done
if [ ${#missing[@]} -gt 0 ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${missing[@]}" >/dev/null
fi

dotnet build tests/VisualPlayer.Tests.csproj -nologo -v quiet
dotnet build example/Example.csproj -nologo -v quiet

if [ "${1:-}" = example ]; then
    shift
    if [ -z "${DISPLAY:-}" ]; then
        exec xvfb-run -a -s "-screen 0 1280x1024x24" mono example/bin/Debug/net48/Example.exe "$@"
    fi
    exec mono example/bin/Debug/net48/Example.exe "$@"
fi

runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
results=tests/bin/results.xml
rm -f "$results"
status=0
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" tests/bin/Debug/net48/VisualPlayer.Tests.dll \
    -parallel none -noshadow -xml "$results" || status=$?

total=$(grep -o 'total="[0-9]*"' "$results" 2>/dev/null | head -1 | tr -dc 0-9)
passed=$(grep -o 'passed="[0-9]*"' "$results" 2>/dev/null | head -1 | tr -dc 0-9)
failed=$(grep -o 'failed="[0-9]*"' "$results" 2>/dev/null | head -1 | tr -dc 0-9)
echo "${passed:-0} passed, ${failed:-0} failed"
if [ "$status" -ne 0 ] || [ "${total:-0}" -eq 0 ] || [ "${failed:-0}" -ne 0 ]; then
    exit 1
fi
