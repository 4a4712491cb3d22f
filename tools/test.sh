#!/usr/bin/env bash
# Installs what is missing, builds the library and its tests, and runs the tests in the 32-bit
# runtime. Closes with the totals as "N passed, N failed".
set -euo pipefail
here=$(cd "$(dirname "$0")/.." && pwd)
bash "$here/tools/setup-runtime.sh" >/dev/null
dotnet build "$here/tests/Raldedex.Tests.csproj" -c Release -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
results="$here/tests/bin/results.xml"
status=0
bash "$here/tools/mono32.sh" "$runner" "$here/tests/bin/Release/net48/Raldedex.Tests.dll" -noshadow -xml "$results" "$@" || status=$?
python3 - "$results" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
print(f"{a.get('passed')} passed, {a.get('failed')} failed, {a.get('skipped')} skipped")
PY
exit $status
