#!/bin/bash
# The run's setup of the diagnostics program on this machine, once the SQL Server stand-in runs: loads
# ActDiagDemo.sql into the stand-in's MariaDB and writes the registry values the program's panels read (the ACT7
# instance's TCP port and flags, protocol list, service account and data root) into Mono's registry.
set -e
cd "$(dirname "$0")"
mariadb --socket="${ACT7_SOCKET:-/var/tmp/act7/mysqld.sock}" -uroot < ActDiagDemo.sql
DATA="${ACT7_DATA:-/var/tmp/act7/Data}"
mkdir -p "$DATA"
csharp -e '
var Lm = Microsoft.Win32.Registry.LocalMachine;
var sql = "SOFTWARE\\Microsoft\\Microsoft SQL Server\\ACT7\\";
var tcp = Lm.CreateSubKey(sql + "MSSQLServer\\SuperSocketNetLib\\Tcp");
tcp.SetValue("TcpPort", "'"${ACT7_PORT:-1433}"'");
tcp.SetValue("TcpDynamicPorts", "");
tcp.SetValue("TcpHideFlag", 0);
Lm.CreateSubKey(sql + "MSSQLServer\\SuperSocketNetLib").SetValue("ProtocolList", new string[] { "tcp" });
Lm.CreateSubKey(sql + "Setup").SetValue("SQLDataRoot", "'"$(dirname "$DATA")"'");
Lm.CreateSubKey("SYSTEM\\CurrentControlSet\\Services\\MSSQL$ACT7").SetValue("ObjectName", "LocalSystem");
'
