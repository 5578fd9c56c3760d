#!/bin/bash
# Serves a site folder on 127.0.0.1 through fastcgi-mono-server4 behind nginx, with the freshly
# built AutoSuggest.dll in its bin/ and the files of stubs/ at its root, until it is stopped
# (Ctrl-C or SIGTERM); then it stops both servers by their own pids.
#   bash serve.sh SITE_DIR [PORT]    (PORT defaults to 8080; FastCGI listens on PORT+1000)
set -e
ROOT=$(cd "$(dirname "$0")" && pwd)
SITE=$(cd "${1:?usage: serve.sh SITE_DIR [PORT]}" && pwd)
PORT=${2:-8080}
FCGI_PORT=$((PORT + 1000))
RUN=$(mktemp -d /tmp/autosuggest-site.XXXXXX)

dotnet build "$ROOT/AutoSuggest.csproj" -c Release -nologo -v q -o "$RUN/build" >&2
mkdir -p "$RUN/site/bin" "$RUN/nginx"
cp -r "$SITE/." "$RUN/site/"
cp -r "$ROOT/stubs/." "$RUN/site/"
cp "$RUN/build/AutoSuggest.dll" "$RUN/site/bin/"
chmod -R a+rX "$RUN"

cat > "$RUN/nginx.conf" <<CONF
daemon off;
pid $RUN/nginx/nginx.pid;
error_log $RUN/nginx/error.log;
events {}
http {
  access_log off;
  client_body_temp_path $RUN/nginx/body;
  fastcgi_temp_path $RUN/nginx/fastcgi;
  proxy_temp_path $RUN/nginx/proxy;
  uwsgi_temp_path $RUN/nginx/uwsgi;
  scgi_temp_path $RUN/nginx/scgi;
  server {
    listen 127.0.0.1:$PORT;
    root $RUN/site;
    location / {
      index Default.aspx;
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF

stop() {
  trap - EXIT INT TERM
  [ -n "$NGINX_PID" ] && kill "$NGINX_PID" 2>/dev/null
  [ -n "$MONO_PID" ] && kill "$MONO_PID" 2>/dev/null
  wait 2>/dev/null
  rm -rf "$RUN"
}
trap stop EXIT INT TERM

fastcgi-mono-server4 /applications=/:"$RUN/site/" /socket=tcp:127.0.0.1:$FCGI_PORT >"$RUN/mono.log" 2>&1 &
MONO_PID=$!
nginx -c "$RUN/nginx.conf" &
NGINX_PID=$!

for i in $(seq 1 100); do
  case $(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$PORT/") in 000|502) sleep 0.3 ;; *) break ;; esac
done
echo "Serving $SITE at http://127.0.0.1:$PORT/"
wait -n
