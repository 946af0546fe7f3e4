#!/bin/sh
# Stand-in network setup: maps the names of the answering computers of the stand-in network file (those with an
# address, always 127.0.0.x) to that address in /etc/hosts, as NAME and NAME.domain, so that Ping and name look-ups
# reach them. Computers without an address stay unresolvable (they do not answer). Run as root; running it again
# replaces its earlier lines.
# Usage: stubs/hosts.sh [network file]   (default: $DSM_NETWORK_FILE, else network.xml beside this script)
set -e
NET="${1:-${DSM_NETWORK_FILE:-$(dirname "$0")/network.xml}}"
HOSTS="${HOSTS_FILE:-/etc/hosts}"
MARK="# dsm-standin-network"
LINES=$(awk '
  /<domain / { d = $0; sub(/.*<domain ([^>]* )?name="/, "", d); sub(/".*/, "", d) }
  /<\/domain>/ { d = "" }
  /<(computer|server) / {
    n = $0; sub(/.*<(computer|server) ([^>]* )?name="/, "", n); sub(/".*/, "", n)
    if ($0 !~ / address="/) next
    a = $0; sub(/.* address="/, "", a); sub(/".*/, "", a)
    if (a !~ /^127\./) { print "hosts.sh: " n " has a non-loopback address " a ", skipped" > "/dev/stderr"; next }
    printf "%s %s%s\n", a, n, (d != "" ? " " n "." d : "")
  }' "$NET")
TMP=$(mktemp)
grep -v "$MARK\$" "$HOSTS" > "$TMP" || true
echo "$LINES" | while read -r line; do [ -n "$line" ] && echo "$line $MARK"; done >> "$TMP"
cat "$TMP" > "$HOSTS"
rm -f "$TMP"
grep "$MARK\$" "$HOSTS"
