#!/usr/bin/env bash
# Starts the program with the stand-ins it needs: the replacement TalmeRia service on
# https://localhost:8443 (user demo, password demo-password), QuickBooks registered in Mono's
# registry with the sample company file (a copy in ~/QuickBooks) open, and the program pointed at
# that service. Without a display it runs itself under xvfb-run; trayer shows the tray icon, whose
# right-click menu holds the program's actions.
set -euo pipefail
cd "$(dirname "$0")"
[ -n "${DISPLAY:-}" ] || exec xvfb-run -a -s "-screen 0 1280x1024x24" "$0" "$@"
dotnet build TalmeRia.sln -v q -nologo >/dev/null
bash stubs/QuickBooks/register.sh
stubs/QuickBooks/qbw32pro.exe ~/QuickBooks/SampleCompany.QBW
bash stubs/TalmeRiaServer/run.sh 8443 demo demo-password > /tmp/talmeria-server.out &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until grep -q "TalmeRia replacement service on" /tmp/talmeria-server.out 2>/dev/null; do sleep 1; done
bin=TalmeRia/bin/Debug/net48
sed -i 's|<value>talmeria.com</value>|<value>localhost:8443</value>|' "$bin/TalmeRia Address Quality Integrator.exe.config"
trayer --edge top --align right --widthtype pixel --width 100 --height 24 &
trap 'kill $server $! 2>/dev/null' EXIT
MONO_IOMAP=all mono "$bin/TalmeRia Address Quality Integrator.exe"
# An update restarts the program as a new process when this one ends: the service and the tray stay while it runs.
while pgrep -f "$bin/TalmeRia Address Quality Integrator.exe" >/dev/null; do sleep 2; done
