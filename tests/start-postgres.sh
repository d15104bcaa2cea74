#!/bin/sh
# Starts a throw-away PostgreSQL for the membership server tests (MembershipServerTests): 127.0.0.1 only, port
# ${DORVOZA_POSTGRES_PORT:-5433}, data under /tmp/dorvoza-postgres-PORT, user ems/ems with its own database
# rights (each test creates its own database). Needs postgresql (apt-get install -y postgresql).
# Runs the server as the postgres user when started as root. Does nothing when a server already answers.
set -e
PORT=${DORVOZA_POSTGRES_PORT:-5433}
D=/tmp/dorvoza-postgres-$PORT
BIN=$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -1)
[ -n "$BIN" ] || BIN=$(dirname "$(command -v pg_ctl)")
if PGPASSWORD=ems "$BIN/psql" -h127.0.0.1 -p"$PORT" -Uems -dpostgres -c 'select 1' >/dev/null 2>&1; then exit 0; fi
AS=""
[ "$(id -u)" = 0 ] && AS="runuser -u postgres --"
rm -rf "$D" && mkdir -p "$D"
[ "$(id -u)" = 0 ] && chown postgres "$D"
$AS "$BIN/initdb" -D "$D/data" -U postgres --auth=trust >/dev/null
$AS "$BIN/pg_ctl" -D "$D/data" -l "$D/log" -w -o "-c listen_addresses=127.0.0.1 -p $PORT -k $D" start >/dev/null
$AS "$BIN/psql" -h127.0.0.1 -p"$PORT" -Upostgres -dpostgres -c "CREATE ROLE ems LOGIN SUPERUSER PASSWORD 'ems';" >/dev/null
