#!/bin/sh
# Starts a throw-away MariaDB for the EMS time clock tests (EmsTimeClockTests): 127.0.0.1 only, port
# ${DORVOZA_MARIADB_PORT:-3307}, data under /tmp/dorvoza-mariadb-PORT, user ems/ems (the test fixture creates its
# own database and loads db/ems-timeclock.sql). Needs mariadb-server (apt-get install -y mariadb-server).
# Does nothing when a server already answers on that port.
set -e
PORT=${DORVOZA_MARIADB_PORT:-3307}
D=/tmp/dorvoza-mariadb-$PORT
if mariadb -h127.0.0.1 -P"$PORT" -uems -pems -e 'select 1' >/dev/null 2>&1; then exit 0; fi
rm -rf "$D" && mkdir -p "$D"
mariadb-install-db --user="$(id -un)" --datadir="$D/data" --auth-root-authentication-method=normal >/dev/null
mariadbd --user="$(id -un)" --datadir="$D/data" --bind-address=127.0.0.1 --port="$PORT" \
    --socket="$D/mysqld.sock" --pid-file="$D/mysqld.pid" >"$D/log" 2>&1 &
for i in $(seq 1 60); do
    mariadb -h127.0.0.1 -P"$PORT" -uroot -e 'select 1' >/dev/null 2>&1 && break
    sleep 0.5
done
mariadb -h127.0.0.1 -P"$PORT" -uroot -e "CREATE USER IF NOT EXISTS 'ems'@'127.0.0.1' IDENTIFIED BY 'ems'; GRANT ALL ON *.* TO 'ems'@'127.0.0.1'; FLUSH PRIVILEGES;"
