#!/usr/bin/env bash
# Stand-in for SQL Server: installs and starts MariaDB (Debian mariadb-server), creates the MariaDB login the
# TDS stand-in uses, builds the stand-in (stubs/TdsServer) and starts it in the background on 127.0.0.1, then
# waits until it accepts connections. Run as root.
#   stubs/start-sql.sh          start (restarts the stand-in when it is already running)
#   stubs/start-sql.sh stop     stop the stand-in (MariaDB keeps running; `service mariadb stop` stops it)
# Settings (environment): TDS_PORT (1433), TDS_MARIADB_HOST (127.0.0.1), TDS_MARIADB_PORT (3306),
# TDS_MARIADB_USER / TDS_MARIADB_PASSWORD (dsm_tds / dsm_tds). Log and pid: stubs/TdsServer/bin/tds.log, tds.pid.
set -euo pipefail
cd "$(dirname "$0")/TdsServer"
export TDS_PORT="${TDS_PORT:-1433}"
export TDS_MARIADB_HOST="${TDS_MARIADB_HOST:-127.0.0.1}"
export TDS_MARIADB_PORT="${TDS_MARIADB_PORT:-3306}"
export TDS_MARIADB_USER="${TDS_MARIADB_USER:-dsm_tds}"
export TDS_MARIADB_PASSWORD="${TDS_MARIADB_PASSWORD:-dsm_tds}"
sPidFile="$PWD/bin/tds.pid"
sLogFile="$PWD/bin/tds.log"

stop_standin() {
	if [ -f "$sPidFile" ]; then
		iPid="$(cat "$sPidFile")"
		if kill -0 "$iPid" 2>/dev/null; then
			kill "$iPid"
			for _ in $(seq 1 50); do kill -0 "$iPid" 2>/dev/null || break; sleep 0.1; done
		fi
		rm -f "$sPidFile"
	fi
}

if [ "${1:-}" = "stop" ]; then
	stop_standin
	exit 0
fi

# MariaDB
if ! dpkg -s mariadb-server >/dev/null 2>&1; then
	export DEBIAN_FRONTEND=noninteractive
	apt-get update
	apt-get install -y mariadb-server
fi
if ! mysqladmin ping >/dev/null 2>&1; then
	service mariadb start
fi
for _ in $(seq 1 60); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
mysql -u root <<SQL
CREATE USER IF NOT EXISTS '${TDS_MARIADB_USER}'@'localhost' IDENTIFIED BY '${TDS_MARIADB_PASSWORD}';
CREATE USER IF NOT EXISTS '${TDS_MARIADB_USER}'@'127.0.0.1' IDENTIFIED BY '${TDS_MARIADB_PASSWORD}';
GRANT ALL PRIVILEGES ON *.* TO '${TDS_MARIADB_USER}'@'localhost' WITH GRANT OPTION;
GRANT ALL PRIVILEGES ON *.* TO '${TDS_MARIADB_USER}'@'127.0.0.1' WITH GRANT OPTION;
FLUSH PRIVILEGES;
SQL

# The stand-in
dotnet build TdsServer.csproj -c Release -o bin/app -nologo -v q
stop_standin
nohup dotnet bin/app/TdsServer.dll >"$sLogFile" 2>&1 &
echo $! >"$sPidFile"
for _ in $(seq 1 60); do
	if (exec 3<>"/dev/tcp/127.0.0.1/$TDS_PORT") 2>/dev/null; then
		echo "SQL Server stand-in listening on 127.0.0.1:$TDS_PORT (pid $(cat "$sPidFile"), log $sLogFile)"
		exit 0
	fi
	kill -0 "$(cat "$sPidFile")" 2>/dev/null || break
	sleep 1
done
echo "The SQL Server stand-in did not start; its log:" >&2
cat "$sLogFile" >&2
exit 1
