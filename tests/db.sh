#!/usr/bin/env bash
# Starts or stops a private MariaDB server (data under /tmp, port 3399 on 127.0.0.1).
# "source tests/db.sh start" also exports MAPPINGSTORE_CONNECTION; "source tests/db.sh stop" ends it.
DB_DIR="${MAPPINGSTORE_DB_DIR:-/tmp/mappingstore-db}"
DB_PORT="${MAPPINGSTORE_DB_PORT:-3399}"
MARIADBD="$(command -v mariadbd || echo /usr/sbin/mariadbd)"

case "${1:-start}" in
  start)
    if [ ! -d "$DB_DIR/data" ]; then
      mkdir -p "$DB_DIR"
      mariadb-install-db --no-defaults --user=root --datadir="$DB_DIR/data" \
        --auth-root-authentication-method=socket --lower-case-table-names=1 >"$DB_DIR/install.log" 2>&1
    fi
    if [ -f "$DB_DIR/mysqld.pid" ] && kill -0 "$(cat "$DB_DIR/mysqld.pid")" 2>/dev/null; then
      : # already running
    else
      "$MARIADBD" --no-defaults --user=root --datadir="$DB_DIR/data" --lower-case-table-names=1 \
        --bind-address=127.0.0.1 --port="$DB_PORT" --socket="$DB_DIR/mysqld.sock" \
        --pid-file="$DB_DIR/mysqld.pid" --log-error="$DB_DIR/error.log" --skip-log-bin \
        --log-bin-trust-function-creators=1 --character-set-server=utf8mb4 >/dev/null 2>&1 &
    fi
    for _ in $(seq 1 60); do
      if mariadb --socket="$DB_DIR/mysqld.sock" -uroot -e "SELECT 1" >/dev/null 2>&1; then break; fi
      sleep 1
    done
    mariadb --socket="$DB_DIR/mysqld.sock" -uroot -e \
      "CREATE USER IF NOT EXISTS 'mastore'@'127.0.0.1' IDENTIFIED BY 'mastore'; GRANT ALL ON *.* TO 'mastore'@'127.0.0.1' WITH GRANT OPTION;"
    export MAPPINGSTORE_CONNECTION="Server=127.0.0.1;Port=$DB_PORT;User ID=mastore;Password=mastore;AllowUserVariables=true;SslMode=None;"
    ;;
  stop)
    if [ -f "$DB_DIR/mysqld.pid" ]; then
      kill "$(cat "$DB_DIR/mysqld.pid")" 2>/dev/null || true
      for _ in $(seq 1 30); do [ -f "$DB_DIR/mysqld.pid" ] || break; sleep 1; done
    fi
    ;;
esac
