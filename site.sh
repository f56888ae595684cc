#!/bin/bash
# Starts / stops the site: fastcgi-mono-server4 serving web/, behind nginx, both on 127.0.0.1.
#   ./site.sh start   builds, fills web/bin/, starts both, waits until the site answers
#   ./site.sh stop    stops both by the pids kept in .run/
# Ports (the one place they are set; override by environment):
PORT="${SITE_PORT:-8088}"            # nginx, the site's address
FCGI_PORT="${SITE_FCGI_PORT:-9088}"  # fastcgi-mono-server4, reached by nginx only
WAIT="${SITE_WAIT:-120}"             # seconds to wait for the first answer

set -e
ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
WEB="$ROOT/web"
RUN="$ROOT/.run"
URL="http://127.0.0.1:$PORT/"

stop_pid() {  # stop_pid NAME: ends the process group started under NAME, by its pid file
    local f="$RUN/$1.pid" pid
    [ -f "$f" ] || return 0
    pid="$(cat "$f")"
    if kill -0 "$pid" 2>/dev/null; then
        kill -TERM -- "-$pid" 2>/dev/null || kill -TERM "$pid" 2>/dev/null || true
        for _ in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
        kill -KILL -- "-$pid" 2>/dev/null || true
    fi
    rm -f "$f"
}

port_free() {
    ! (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null
}

start() {
    if [ -f "$RUN/nginx.pid" ] || [ -f "$RUN/fastcgi.pid" ]; then
        echo "site.sh: already started (stop it first: $0 stop)" >&2; exit 1
    fi
    for p in "$PORT" "$FCGI_PORT"; do
        port_free "$p" || { echo "site.sh: port $p is in use" >&2; exit 1; }
    done

    mkdir -p "$WEB/bin" "$WEB/app_data" "$WEB/Files" "$RUN/tmp"
    dotnet build "$ROOT/Any.csproj" -nologo -v q -nodeReuse:false -p:UseSharedCompilation=false >"$RUN/build.log" 2>&1 \
        || { cat "$RUN/build.log" >&2; echo "site.sh: build failed" >&2; exit 1; }
    cp "$ROOT"/bin/Debug/net48/*.dll "$ROOT"/bin/Debug/net48/*.pdb "$WEB/bin/"

    cat >"$RUN/nginx.conf" <<EOF
daemon off;
worker_processes 1;
$( [ "$(id -u)" = 0 ] && echo "user root root;" )
pid $RUN/nginx.master.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 64; }
http {
    access_log $RUN/nginx-access.log;
    client_body_temp_path $RUN/tmp/body;
    proxy_temp_path $RUN/tmp/proxy;
    fastcgi_temp_path $RUN/tmp/fastcgi;
    uwsgi_temp_path $RUN/tmp/uwsgi;
    scgi_temp_path $RUN/tmp/scgi;
    client_max_body_size 50m;
    server {
        listen 127.0.0.1:$PORT;
        root $WEB;
        index Default.aspx;
        location / {
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_read_timeout 300;
        }
    }
}
EOF

    MONO_IOMAP=all setsid fastcgi-mono-server4 --applications="/:$WEB" --socket="tcp:127.0.0.1:$FCGI_PORT" \
        </dev/null >"$RUN/fastcgi.log" 2>&1 &
    echo $! >"$RUN/fastcgi.pid"
    setsid nginx -p "$RUN" -e "$RUN/nginx-error.log" -c "$RUN/nginx.conf" </dev/null >"$RUN/nginx.log" 2>&1 &
    echo $! >"$RUN/nginx.pid"

    # Wait until the site itself answers (nginx gives 502/504 while the host is not up yet).
    local code end=$((SECONDS + WAIT))
    while [ $SECONDS -lt $end ]; do
        code="$(curl -s -o /dev/null -w '%{http_code}' --max-time 60 "$URL" || true)"
        case "$code" in 000|502|503|504) ;; *) echo "$URL"; return 0 ;; esac
        for n in nginx fastcgi; do
            kill -0 "$(cat "$RUN/$n.pid")" 2>/dev/null || { echo "site.sh: $n ended, see $RUN/$n*.log" >&2; stop; exit 1; }
        done
        sleep 1
    done
    echo "site.sh: no answer from $URL within ${WAIT}s, see $RUN/*.log" >&2
    stop; exit 1
}

stop() {
    stop_pid nginx
    stop_pid fastcgi
}

case "$1" in
    start) start ;;
    stop) stop ;;
    *) echo "usage: $0 start|stop" >&2; exit 2 ;;
esac
