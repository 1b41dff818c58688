#!/usr/bin/env bash
# Builds the site, starts PostgreSQL (creating the role, database and schema where missing) and
# serves the site on 127.0.0.1 through nginx and fastcgi-mono-server4, both in the background.
# Usage: ./start.sh [file.sql ...]   (the files are loaded after the schema)
# SITE_PORT (8080) and FASTCGI_PORT (9000) choose the ports.
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
site_port=${SITE_PORT:-8080}
fastcgi_port=${FASTCGI_PORT:-9000}
run=${TMPDIR:-/tmp}/register-site
mkdir -p "$run/nginx"

dotnet build "$root/Register.csproj" -nologo -v quiet

pg_ctlcluster 15 main status >/dev/null 2>&1 || pg_ctlcluster 15 main start
as_postgres() { runuser -u postgres -- psql -v ON_ERROR_STOP=1 -qtA "$@"; }
[ "$(as_postgres -c "SELECT 1 FROM pg_roles WHERE rolname = 'register'")" = 1 ] ||
    as_postgres -c "CREATE ROLE register LOGIN PASSWORD 'register'"
[ "$(as_postgres -c "SELECT 1 FROM pg_database WHERE datname = 'register'")" = 1 ] ||
    as_postgres -c "CREATE DATABASE register OWNER register ENCODING 'UTF8' TEMPLATE template0"
for sql in "$root/schema.sql" "$@"; do
    PGPASSWORD=register PGOPTIONS=--client-min-messages=warning psql -h 127.0.0.1 -U register -d register -v ON_ERROR_STOP=1 -q -f "$sql"
done

# A restart picks up the new build.
for pid in "$run/fastcgi.pid" "$run/nginx.pid"; do
    [ -f "$pid" ] && kill "$(cat "$pid")" 2>/dev/null || true
done
sleep 1
TMPDIR=$run nohup fastcgi-mono-server4 /applications=/:"$root" /socket=tcp:127.0.0.1:$fastcgi_port \
    >"$run/fastcgi.log" 2>&1 &
echo $! >"$run/fastcgi.pid"
cat >"$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log $run/nginx.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/nginx/body;
    fastcgi_temp_path $run/nginx/fastcgi;
    proxy_temp_path $run/nginx/proxy;
    uwsgi_temp_path $run/nginx/uwsgi;
    scgi_temp_path $run/nginx/scgi;
    server {
        listen 127.0.0.1:$site_port;
        root $root;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$fastcgi_port;
        }
    }
}
CONF
nginx -c "$run/nginx.conf"

# The first request compiles the pages: wait for the sign-in page to answer.
for _ in $(seq 120); do
    curl -sf -o /dev/null "http://127.0.0.1:$site_port/stubs/Login.aspx" && break
    sleep 1
done
curl -sf -o /dev/null "http://127.0.0.1:$site_port/stubs/Login.aspx"
echo "Sign in: http://127.0.0.1:$site_port/stubs/Login.aspx"
echo "Register: http://127.0.0.1:$site_port/Default.aspx"
