#!/usr/bin/env bash
# Prepares this machine to build and run DalraTra against the stand-in web services (run as root;
# idempotent): installs the missing Debian packages, maps the vendor host names to 127.0.0.1,
# makes a local CA and a server certificate for those names, has the system and Mono trust the CA,
# builds the MT4 terminal and iphlpapi stand-ins, starts the MT4 trade-server stand-in
# (stubs/mt4/servers.py) unless running and (re)starts stubs/services/server.py in the background.
# State (certificates, pid, log) lives in /var/lib/dalratra-stub. Stop the server with:
#   kill "$(cat /var/lib/dalratra-stub/server.pid)"
set -euo pipefail

HERE=$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)
STATE=/var/lib/dalratra-stub
HOSTS=(www.rates-service.example www.service.example www.updates.example
       www.models-update.example www.modelhost.example tickdata.example)
PKGS=(mono-devel libmono-system-windows-forms4.0-cil libgdiplus fonts-dejavu-core xvfb xauth
      openssl ca-certificates ca-certificates-mono python3 python3-venv python-is-python3 curl gcc libc6-dev)

[ "$(id -u)" = 0 ] || { echo "stubs/setup.sh: run as root" >&2; exit 1; }

# Packages the machine lacks
missing=()
for p in "${PKGS[@]}"; do
    dpkg-query -W -f='${Status}' "$p" 2>/dev/null | grep "ok installed" >/dev/null || missing+=("$p")
done
if [ ${#missing[@]} -gt 0 ]; then
    export DEBIAN_FRONTEND=noninteractive
    apt-get update -qq >/dev/null
    apt-get install -y -qq --no-install-recommends "${missing[@]}" >/dev/null
fi

# The MT4 terminal stand-in, built when missing or older than its source, and the copy of Mono's
# runtime that terminal.exe runs it on; its trade servers; the iphlpapi.dll stand-in, in the library
# path, where Mono finds it also from the shadow copy of DalraTra.exe that tests load
[ "$HERE/mt4/terminal.dll" -nt "$HERE/mt4/terminal.cs" ] || mcs -nologo -out:"$HERE/mt4/terminal.dll" "$HERE/mt4/terminal.cs"
[ -x "$HERE/mt4/bin/terminal.exe" ] || install -D "$(readlink -f "$(command -v mono)")" "$HERE/mt4/bin/terminal.exe"
nohup setsid python3 "$HERE/mt4/servers.py" > /dev/null 2>&1 < /dev/null &
gcc -shared -fPIC -O2 -o /usr/local/lib/libiphlpapi.so "$HERE/iphlpapi/iphlpapi.c" && ldconfig

# Host names -> 127.0.0.1: one marked line, written in place (/etc/hosts may be a bind mount)
tmp=$(mktemp)
grep -v '# dalratra-stub$' /etc/hosts > "$tmp" || true
echo "127.0.0.1 ${HOSTS[*]} # dalratra-stub" >> "$tmp"
cmp -s "$tmp" /etc/hosts || cat "$tmp" > /etc/hosts
rm -f "$tmp"

# Local CA and server certificate (remade when missing, expiring or lacking a host name)
mkdir -p "$STATE"
chmod 700 "$STATE"
cd "$STATE"
if [ ! -s ca.crt ] || [ ! -s ca.key ] || ! openssl x509 -in ca.crt -noout -checkend 2592000 >/dev/null; then
    openssl req -x509 -newkey rsa:2048 -nodes -sha256 -days 3650 -keyout ca.key -out ca.crt \
        -subj "/CN=DalraTra stand-in CA $(openssl rand -hex 4)" \
        -addext "basicConstraints=critical,CA:TRUE" -addext "keyUsage=critical,keyCertSign,cRLSign" 2>/dev/null
    rm -f server.crt
fi
cert_ok() {
    [ -s server.crt ] && [ -s server.key ] || return 1
    openssl verify -CAfile ca.crt server.crt >/dev/null 2>&1 || return 1
    openssl x509 -in server.crt -noout -checkend 2592000 >/dev/null || return 1
    for h in "${HOSTS[@]}"; do
        openssl x509 -in server.crt -noout -checkhost "$h" | grep "does match" >/dev/null || return 1
    done
}
if ! cert_ok; then
    san=$(printf 'DNS:%s,' "${HOSTS[@]}")
    openssl req -newkey rsa:2048 -nodes -keyout server.key -out server.csr -subj "/CN=${HOSTS[0]}" 2>/dev/null
    openssl x509 -req -in server.csr -CA ca.crt -CAkey ca.key -CAcreateserial -days 825 -sha256 \
        -out server.crt -extfile <(printf '%s\n' "subjectAltName=${san%,}" "basicConstraints=CA:FALSE" \
            "keyUsage=digitalSignature,keyEncipherment" "extendedKeyUsage=serverAuth") 2>/dev/null
    rm -f server.csr
fi

# Trust the CA system-wide and in Mono's stores
if ! cmp -s ca.crt /usr/local/share/ca-certificates/dalratra-stub-ca.crt; then
    rm -f /usr/local/share/ca-certificates/dalratra-stub-ca*.crt
    install -m 644 ca.crt /usr/local/share/ca-certificates/dalratra-stub-ca.crt
    update-ca-certificates >/dev/null 2>&1
fi
ca_hash=$(openssl x509 -in ca.crt -noout -subject_hash)
if [ ! -e "/usr/share/.mono/new-certs/Trust/$ca_hash.0" ]; then
    cert-sync --quiet /etc/ssl/certs/ca-certificates.crt >/dev/null
fi
# and in the Mono user store of the user running this: with the CA in the machine store alone, Mono's
# btls can fail to verify it for the whole life of a process whose first two handshakes run at once
if [ ! -e "${XDG_CONFIG_HOME:-$HOME/.config}/.mono/new-certs/Trust/$ca_hash.0" ]; then
    cert-sync --quiet --user /etc/ssl/certs/ca-certificates.crt >/dev/null
fi

# Windows Installer stand-in where Mono reads the program's C:\Windows\System32\msiexec.exe
mkdir -p /Windows/System32
ln -sf "$HERE/bin/msiexec.exe" /Windows/System32/msiexec.exe

# (Re)start the server and wait until it answers
if [ -s server.pid ] && kill -0 "$(cat server.pid)" 2>/dev/null \
        && grep -q "server.py" "/proc/$(cat server.pid)/cmdline" 2>/dev/null; then
    kill "$(cat server.pid)"
    for _ in $(seq 50); do kill -0 "$(cat server.pid)" 2>/dev/null || break; sleep 0.1; done
fi
rm -f server.pid
nohup setsid python3 "$HERE/services/server.py" >> "$STATE/server.log" 2>&1 < /dev/null &
echo $! > server.pid
for _ in $(seq 100); do
    if curl -fsS -o /dev/null --max-time 2 https://www.rates-service.example/evoaiws/prod/currencies.php 2>/dev/null; then
        echo "stand-in services up on https://127.0.0.1:443 (log $STATE/server.log)"
        exit 0
    fi
    kill -0 "$(cat server.pid)" 2>/dev/null || break
    sleep 0.2
done
echo "stubs/setup.sh: the stand-in server did not answer; last log lines:" >&2
tail -n 20 "$STATE/server.log" >&2
exit 1
