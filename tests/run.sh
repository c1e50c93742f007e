#!/bin/bash
# Builds everything and runs all tests with the xunit console runner under Mono and Xvfb.
# The last line is "N passed, N failed"; the exit code is non-zero when the build or a test fails.
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
# A named culture as on Windows (the C locale gives Mono the invariant culture, whose empty name the string tables cannot match).
export LANG=en_US.UTF-8
dotnet build CYNEZA.sln -v:q -nologo || { echo "0 passed, 1 failed"; exit 1; }
dotnet build tests/Tests.csproj -v:q -nologo || { echo "0 passed, 1 failed"; exit 1; }
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
xvfb-run -a mono "$runner" bin/tests/tests.dll -xml bin/tests/results.xml -noshadow -parallel none
code=$?
python3 - <<'PY' || { echo "0 passed, 1 failed"; exit 1; }
import xml.etree.ElementTree as ET
a = ET.parse('bin/tests/results.xml').getroot().find('assembly')
print('%s passed, %d failed' % (a.get('passed'), int(a.get('failed')) + int(a.get('errors', '0'))))
PY
exit $code
