#!/usr/bin/env bash
# Builds 网站管理助手, starts the servers it needs (MariaDB for MySQL, the SQL Server stand-in) and
# opens the program on the display ($DISPLAY, or the virtual display :99 when none is set).
# `bash start.sh servers` only builds and starts the servers.
set -euo pipefail
top=$(cd "$(dirname "$0")" && pwd)
cd "$top"
MYSQL_ROOT_PW=${MYSQL_ROOT_PW:-vpsroot}
MSSQL_PORT=${MSSQL_PORT:-1433}
MSSQL_SA_PW=${MSSQL_SA_PW:-vpssa}

dotnet build Vps.slnx -v q -nologo

# MariaDB stands for MySQL; root logs in with a password, as the program does.
if ! mysqladmin ping --silent 2>/dev/null; then
    (mysqld_safe --user=mysql >/dev/null 2>&1 &)
    for i in $(seq 60); do mysqladmin ping --silent 2>/dev/null && break; sleep 1; done
fi
mysql -uroot -p"$MYSQL_ROOT_PW" --protocol=tcp -e 'select 1' >/dev/null 2>&1 ||
    mysql -uroot -e "ALTER USER root@localhost IDENTIFIED VIA mysql_native_password USING PASSWORD('$MYSQL_ROOT_PW')"

# The SQL Server stand-in (stubs/SqlServer) on 127.0.0.1.
if ! (exec 3<>/dev/tcp/127.0.0.1/"$MSSQL_PORT") 2>/dev/null; then
    (mono stubs/SqlServer/bin/Debug/net48/SqlServer.exe --port "$MSSQL_PORT" --sa-password "$MSSQL_SA_PW" >/tmp/vps-sqlserver.log 2>&1 &)
    for i in $(seq 30); do (exec 3<>/dev/tcp/127.0.0.1/"$MSSQL_PORT") 2>/dev/null && break; sleep 1; done
fi

# Without a display, a virtual one (:99) for the program and the tests.
x99() { [ -f /tmp/.X99-lock ] && kill -0 "$(tr -d ' ' </tmp/.X99-lock)" 2>/dev/null; }
if [ -z "${DISPLAY:-}" ] && ! x99; then
    (Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 &)
    for i in $(seq 30); do x99 && break; sleep 1; done
    sleep 1
fi

[ "${1:-}" = servers ] && exit 0

# Windows' tools (cmd.exe, cacls.exe, aspnet_regiis.exe) come from the stand-ins in stubs/.
export PATH="$top/stubs/bin:$PATH" windir="$top/stubs/windir" MONO_IOMAP=all
export DISPLAY=${DISPLAY:-:99}
cd src/Vps/bin/Debug/net48
exec mono Vps.exe
