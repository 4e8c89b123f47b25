#!/bin/bash
# Builds, then runs the exe under Mono on a scratch registry per case and checks output and Path.
cd "$(dirname "$0")" && dotnet build -nologo -v q || exit 1
dir=$PWD/bin/Debug/net48 pass=0 fail=0
key="LocalMachine/system/currentcontrolset/control/session manager/environment"
run() { # run PATH [TYPE]: prints the output, the exit code and the Path left behind
  reg=$(mktemp -d)
  [ -n "$1" ] && mkdir -p "$reg/$key" && echo "<values><value name=\"Path\" type=\"${2:-string}\">$1</value></values>" >"$reg/$key/values.xml"
  MONO_REGISTRY_PATH=$reg timeout 20 mono "$dir/AddThisDirToPath.exe" </dev/null; echo "exit=$?"
  sed -n 's/.*type="\(.*\)">\(.*\)<\/value>.*/Path=[\2] \1/p' "$reg/$key/values.xml" 2>/dev/null
}
check() { if [[ $3 == *"$2"* ]]; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL $1: $3"; fi; }
out=$(run 'C:\A;C:\B'); check a "Setting new system path to C:\A;C:\B;$dir" "$out"; check a "Path=[C:\A;C:\B;$dir]" "$out"
out=$(run 'C:\A;'); check b "Path=[C:\A;$dir]" "$out"
out=$(run "C:\A;${dir^^}"); check c "may now be deleted." "$out"; check c "Path=[C:\A;${dir^^}]" "$out"
out=$(run ''); check d $'ERROR:\n' "$out"; check d $'Please press "Enter" to continue.\nexit=0' "$out"
out=$(SystemRoot='C:\W' run '%SystemRoot%\S' expand); check e "Path=[%SystemRoot%\S;$dir] expand" "$out"
echo "$pass passed, $fail failed"; [ $fail = 0 ]
