#!/usr/bin/env bash
# Builds the whole solution, then runs every test project of the solution under tests/ with the xunit console
# runner under Mono (inside one Xvfb display, as some tests touch WinForms).
# Ends with the line "N passed, N failed" summed over all test projects.
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
if [ -z "${DISPLAY:-}" ] && [ -z "${TEST_SH_IN_XVFB:-}" ]; then
    TEST_SH_IN_XVFB=1 exec xvfb-run -a "$0" "$@"
fi
dotnet build JalvoNix.sln -c Debug -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
passed=0; failed=0; status=0
mkdir -p artifacts
for proj in $(dotnet sln JalvoNix.sln list | tr '\\' / | grep '^tests/.*\.csproj$'); do
    name=$(basename "$proj" .csproj)
    dll="$(dirname "$proj")/bin/Debug/net48/$name.dll"
    xml="artifacts/$name.xml"
    rm -f "$xml"
    mono "$runner" "$dll" -xml "$xml" -parallel none -noshadow || status=1
    if [ -f "$xml" ]; then
        p=$(grep -o 'passed="[0-9]*"' "$xml" | head -1 | grep -o '[0-9]*')
        f=$(grep -o 'failed="[0-9]*"' "$xml" | head -1 | grep -o '[0-9]*')
        passed=$((passed + ${p:-0})); failed=$((failed + ${f:-0}))
    else
        failed=$((failed + 1)); status=1
    fi
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && exit $status || exit 1
