#!/usr/bin/env bash
# Builds the solution and runs every test against a private MariaDB server on 127.0.0.1.
# The server's connection string reaches the tests and the example through MAPPINGSTORE_CONNECTION.
set -euo pipefail
cd "$(dirname "$0")/.."

if ! command -v mariadbd >/dev/null 2>&1 && [ ! -x /usr/sbin/mariadbd ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi

source tests/db.sh start
trap 'source tests/db.sh stop' EXIT

dotnet test Ralralor.slnx "$@"
