#!/bin/bash
# Stands in for a QuickBooks installation in Mono's registry (HKLM under ${MONO_REGISTRY_PATH:-/etc/mono/registry}):
# Software\Intuit\QuickBooks, QuickBooksCommon\QBFinder naming the company file as recently used, and
# QuickBooksCommon\History\Install\1 (path, flavor "pro") pointing at qbw32pro.exe beside this script.
# Usage: register.sh [company file]; by default a copy of SampleCompany.QBW in ~/QuickBooks.
set -e
here="$(cd "$(dirname "$0")" && pwd)"
company="${1:-$HOME/QuickBooks/SampleCompany.QBW}"
if [ ! -e "$company" ]; then
    mkdir -p "$(dirname "$company")"
    cp "$here/SampleCompany.QBW" "$company"
fi
company="$(readlink -f "$company")"
intuit="${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software/intuit"

# key <subkey> [<name> <value>]...: writes the key's string values as Mono stores them.
key() {
    mkdir -p "$intuit/$1"
    local file="$intuit/$1/values.xml"
    shift
    echo "<values>" > "$file"
    while [ $# -gt 1 ]; do
        local value="${2//&/&amp;}"
        value="${value//</&lt;}"
        printf '<value name="%s"\ntype="string">%s</value>\n' "$1" "${value//>/&gt;}" >> "$file"
        shift 2
    done
    echo "</values>" >> "$file"
}

key quickbooks
key quickbookscommon/qbfinder 0 "$company|0|0"
key quickbookscommon/history/install/1 path "$here/" flavor pro
echo "Registered $company; QuickBooks stand-in: $here/qbw32pro.exe"
