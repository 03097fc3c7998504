#!/bin/bash
# Starts the SQL Server stand-in for (local)\ACT7: MariaDB (own data folder and socket, no network) and the TDS
# listener (UDP 1434 browser, TCP $ACT7_PORT). Then loads each data script named as an argument (MariaDB dialect).
# Needs Debian's mariadb-server (apt-get install -y mariadb-server). Stop: kill $(cat $ACT7_HOME/*.pid)
set -euo pipefail
scripts=(); for s in "$@"; do scripts+=("$(realpath "$s")"); done
cd "$(dirname "$0")"
export ACT7_HOME=${ACT7_HOME:-/var/tmp/act7}
export ACT7_SOCKET=$ACT7_HOME/mysqld.sock ACT7_DATA=${ACT7_DATA:-$ACT7_HOME/Data} ACT7_PORT=${ACT7_PORT:-1433}
SA_PASSWORD=${ACT7_SA_PASSWORD:-Act7StandIn!}
mkdir -p "$ACT7_HOME"
if [ ! -d "$ACT7_HOME/db/mysql" ]; then
	mariadb-install-db --user=root --datadir="$ACT7_HOME/db" --auth-root-authentication-method=normal >"$ACT7_HOME/install.log" 2>&1
fi
if ! mariadb-admin --socket="$ACT7_SOCKET" -uroot ping >/dev/null 2>&1; then
	mariadbd --user=root --datadir="$ACT7_HOME/db" --socket="$ACT7_SOCKET" --skip-networking --pid-file="$ACT7_HOME/mariadb.pid" \
		--character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci >"$ACT7_HOME/mariadb.log" 2>&1 &
	for i in $(seq 60); do mariadb-admin --socket="$ACT7_SOCKET" -uroot ping >/dev/null 2>&1 && break; sleep 1; done
fi
mariadb --socket="$ACT7_SOCKET" -uroot -e "CREATE USER IF NOT EXISTS 'sa'@'localhost'; ALTER USER 'sa'@'localhost' IDENTIFIED BY '$SA_PASSWORD'; GRANT ALL ON *.* TO 'sa'@'localhost' WITH GRANT OPTION;"
dotnet build SqlServer.csproj -nologo -v q >"$ACT7_HOME/build.log" || { cat "$ACT7_HOME/build.log"; exit 1; }
if [ -f "$ACT7_HOME/server.pid" ] && kill -0 "$(cat "$ACT7_HOME/server.pid")" 2>/dev/null; then kill "$(cat "$ACT7_HOME/server.pid")"; sleep 1; fi
nohup dotnet bin/Debug/SqlServer.dll >"$ACT7_HOME/server.log" 2>&1 &
echo $! >"$ACT7_HOME/server.pid"
for i in $(seq 30); do grep -q "on TCP" "$ACT7_HOME/server.log" && break; sleep 1; done
cat "$ACT7_HOME/server.log"
for script in "${scripts[@]}"; do mariadb --socket="$ACT7_SOCKET" -uroot <"$script"; echo "loaded $script"; done
