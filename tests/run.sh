#!/bin/sh
# Builds every project of the repository, then runs all tests under Mono and Xvfb.
# Ends with the line "N passed, N failed".
cd "$(dirname "$0")/.." || exit 1
export MONO_IOMAP=all
for project in $(find . -name '*.csproj' -not -path '*/bin/*' -not -path '*/obj/*' | sort); do
    dotnet build -nologo -v q "$project" || exit 1
done
results=tests/DataConnection.Tests/TestResults
rm -rf "$results"
xvfb-run -a dotnet test --no-build tests/DataConnection.Tests --logger "trx;LogFileName=results.trx" --results-directory "$results"
status=$?
counters=$(grep -o '<Counters [^>]*>' "$results/results.trx" 2>/dev/null)
passed=$(echo "$counters" | sed -n 's/.* passed="\([0-9]*\)".*/\1/p')
failed=$(echo "$counters" | sed -n 's/.* failed="\([0-9]*\)".*/\1/p')
echo "${passed:-0} passed, ${failed:-0} failed"
exit $status
