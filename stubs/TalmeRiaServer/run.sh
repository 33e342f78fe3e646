#!/usr/bin/env bash
# Builds and starts the replacement TalmeRia service on https://localhost:<port>.
# Usage: run.sh <port> <user> <password>
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
bash "$here/certs.sh"
out=/tmp/talmeria-server
dotnet build "$here/TalmeRiaServer.csproj" -c Release --artifacts-path "$out" -v q -nologo --disable-build-servers >"$out.log" 2>&1 || { cat "$out.log"; exit 1; }
exec dotnet "$out/bin/TalmeRiaServer/release/TalmeRiaServer.dll" "$@"
