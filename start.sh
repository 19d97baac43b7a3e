#!/usr/bin/env bash
# Starts PostgreSQL with the API log table, builds, and serves src/ at / and stubs/ at /stubs/
# on 127.0.0.1:8080 (nginx in front of fastcgi-mono-server4), then returns.
set -e
here=$(cd "$(dirname "$0")" && pwd)
pgv=$(ls /etc/postgresql | head -1)
pg_ctlcluster "$pgv" main status >/dev/null || pg_ctlcluster "$pgv" main start
sql() { runuser -u postgres -- psql -tAc "$1"; }
[ -n "$(sql "SELECT 1 FROM pg_roles WHERE rolname = 'digilocker'")" ] || sql "CREATE ROLE digilocker LOGIN PASSWORD 'digilocker'"
[ -n "$(sql "SELECT 1 FROM pg_database WHERE datname = 'digilocker'")" ] || sql "CREATE DATABASE digilocker OWNER digilocker"
export PGPASSWORD=digilocker
db="psql -h 127.0.0.1 -U digilocker -d digilocker -tAq"
[ -n "$($db -c "SELECT to_regclass('api_log')")" ] || $db -f "$here/src/ApiLog.sql"

dotnet build "$here/src/DigiLockerApp.csproj" -nologo -v q

pkill -f fastcgi-mono-server4 || true
[ -f /tmp/digilocker-nginx.pid ] && nginx -c /tmp/digilocker-nginx.conf -s stop 2>/dev/null && sleep 1
cat > /tmp/digilocker-nginx.conf <<CONF
pid /tmp/digilocker-nginx.pid;
error_log /tmp/digilocker-nginx.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:8080;
        root $here/src;
        include /etc/nginx/fastcgi_params;
        fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        location / { fastcgi_pass 127.0.0.1:9000; }
        location /stubs/ { root $here; fastcgi_pass 127.0.0.1:9000; }
    }
}
CONF
nohup fastcgi-mono-server4 /applications=/:"$here/src",/stubs:"$here/stubs" /socket=tcp:127.0.0.1:9000 > /tmp/digilocker-fastcgi.log 2>&1 &
nginx -c /tmp/digilocker-nginx.conf
for i in $(seq 60); do curl -sf -o /dev/null http://127.0.0.1:8080/Home.aspx && break; sleep 1; done
echo "Serving http://127.0.0.1:8080/Home.aspx"
