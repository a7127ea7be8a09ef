#!/usr/bin/env bash
# Builds the whole solution, then runs every test project under tests/ with the xunit console runner
# under Mono, one process a test assembly, and closes with one line "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"
dotnet build LighthouseStudio.sln -m -nologo -v:q -clp:ErrorsOnly || exit 1
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
log=$(mktemp)
status=0
# Mono now and then hangs while it unloads a test domain after the last test (a timer thread aborted
# mid-sort); a run that ends without its summary is run once more.
for dll in tests/*/bin/Debug/net48/*.Tests.dll; do
  for try in 1 2; do
    out=$(mktemp)
    MONO_IOMAP=all timeout 300 mono "$runner" "$dll" -noshadow -parallel none >"$out" 2>&1
    rc=$?
    cat "$out"
    grep -q "TEST EXECUTION SUMMARY" "$out" && break
  done
  cat "$out" >>"$log"
  rm -f "$out"
  [ $rc -eq 0 ] || status=1
done
python3 - "$log" <<'PY'
import re, sys
runs = re.findall(r"Total: *(\d+), Errors: *(\d+), Failed: *(\d+), Skipped: *(\d+)", open(sys.argv[1]).read())
total, errors, failed, skipped = (sum(int(r[i]) for r in runs) for i in range(4))
print(f"{total - errors - failed - skipped} passed, {errors + failed} failed, {skipped} skipped")
PY
rm -f "$log"
exit $status
