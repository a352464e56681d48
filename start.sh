#!/usr/bin/env bash
# Builds the demo and serves it on http://127.0.0.1:$PORT/Default.aspx (PORT defaults to 8080):
# fastcgi-mono-server4 on a loopback port behind nginx in the foreground. Stopping it stops both.
set -e
cd "$(dirname "$0")"
dotnet build SuggestiveFilterColumnDemo
port=${PORT:-8080}
fastcgi=${FASTCGI_PORT:-9000}
conf=$(mktemp)
fastcgi-mono-server4 /applications=/:"$PWD/SuggestiveFilterColumnDemo" /socket=tcp:127.0.0.1:$fastcgi &
trap "kill $!; rm -f $conf" EXIT
cat > "$conf" <<CONF
daemon off;
pid $conf.pid;
error_log stderr;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:$port;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$fastcgi;
        }
    }
}
CONF
nginx -c "$conf"
