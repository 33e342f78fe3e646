#!/bin/bash
# Stands in for a user changing a record in QuickBooks: changes fields of a record in the company
# file open in the QuickBooks stand-in (qbw32pro.exe) and, when the program has subscribed to that
# kind of record (Preferences, "Fix interactive events"), calls EventMonitor.inform with the data
# event QuickBooks sends, as QuickBooks does. The running program then asks to check the address.
# Usage: edit.sh <ListID or TxnID> <Element[/Element]>=<value>...   ("" removes the element)
# e.g.   edit.sh 80000001-1704103200 BillAddress/City=bayshore
here="$(cd "$(dirname "$0")" && pwd)"
exe="$here/Edit/bin/QuickBooksEdit.exe"
if [ ! -e "$exe" ] || [ -n "$(find "$here/Edit" "$here/../../EventMonitor/src" "$here/../ThreadMessaging" -name '*.cs' -newer "$exe")" ]; then
    dotnet build "$here/Edit/QuickBooksEdit.csproj" -o "$here/Edit/bin" -v q -nologo >&2 || exit 1
fi
exec mono "$exe" "$@"
