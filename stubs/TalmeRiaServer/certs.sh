#!/usr/bin/env bash
# Makes, once, a local test CA and a certificate for localhost signed by it, and makes the system
# and Mono trust that CA, so the program's unchanged HTTPS checks accept the replacement server.
# Needs root (it writes the system certificate store). Usage: certs.sh [dir]
set -euo pipefail
dir="${1:-/var/lib/talmeria-test}"
ca=/usr/local/share/ca-certificates/talmeria-test-ca.crt
if [ -f "$dir/localhost.crt" ] && [ -f "$dir/.synced" ] && cmp -s "$dir/ca.crt" "$ca"; then
	exit 0
fi
mkdir -p "$dir"
cd "$dir"
if [ ! -f ca.crt ]; then
	openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=TalmeRia Test CA" \
		-addext "basicConstraints=critical,CA:TRUE" -addext "keyUsage=critical,keyCertSign,cRLSign" \
		-keyout ca.key -out ca.crt 2>/dev/null
fi
if [ ! -f localhost.crt ]; then
	openssl req -newkey rsa:2048 -nodes -subj "/CN=localhost" -keyout localhost.key -out localhost.csr 2>/dev/null
	printf 'subjectAltName=DNS:localhost,IP:127.0.0.1\nbasicConstraints=CA:FALSE\nkeyUsage=digitalSignature,keyEncipherment\nextendedKeyUsage=serverAuth\n' > localhost.ext
	openssl x509 -req -in localhost.csr -CA ca.crt -CAkey ca.key -CAcreateserial -days 3650 -sha256 \
		-extfile localhost.ext -out localhost.crt 2>/dev/null
	rm -f localhost.csr localhost.ext
fi
cp ca.crt "$ca"
update-ca-certificates >/dev/null 2>&1
cert-sync --quiet /etc/ssl/certs/ca-certificates.crt >/dev/null
touch .synced
