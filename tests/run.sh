#!/bin/sh
# Builds every project of the repository, then runs all tests under Mono and Xvfb, each test class in
# a test host of its own (the program's static state lives as long as the process).
# Ends with the line "N passed, N failed".
cd "$(dirname "$0")/.." || exit 1
# one X server for the whole run, started once; -noreset: a server that resets when its last client leaves
# drops a connection made meanwhile (Mono's System.Drawing closes its own one just before WinForms opens its)
[ -n "$TESTS_UNDER_XVFB" ] || TESTS_UNDER_XVFB=1 exec xvfb-run -a -s "-screen 0 1280x1024x24 -noreset" tests/run.sh
export MONO_IOMAP=all
for project in $(find . -name '*.csproj' -not -path '*/bin/*' -not -path '*/obj/*' | sort); do
    dotnet build -nologo -v q "$project" || exit 1
done
results=tests/DataConnection.Tests/TestResults
rm -rf "$results"
passed=0
failed=0
run_class() {
    ended=0
    rm -f "$results/$1.trx"
    # a test that hangs ends its test host after five minutes
    dotnet test --no-build tests/DataConnection.Tests --filter "FullyQualifiedName~DataConnection.Tests.$1." \
        --blame-hang-timeout 5m --blame-hang-dump-type none --logger "trx;LogFileName=$1.trx" --results-directory "$results" || ended=1
    counters=$(grep -o '<Counters [^>]*>' "$results/$1.trx" 2>/dev/null)
    p=$(echo "$counters" | sed -n 's/.* passed="\([0-9]*\)".*/\1/p')
    f=$(echo "$counters" | sed -n 's/.* failed="\([0-9]*\)".*/\1/p')
    # a class whose run ended early (the test host crashed) counts as failed
    if [ "$ended" -ne 0 ] && [ "${f:-0}" -eq 0 ]; then f=1; fi
}
for class in $(sed -n 's/^ *public class \([A-Za-z]*Tests\)\b.*/\1/p' tests/DataConnection.Tests/*.cs | sort); do
    run_class "$class"
    passed=$((passed + ${p:-0}))
    failed=$((failed + ${f:-0}))
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
