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

dotnet test Ralralor.slnx "$@" | tee /tmp/mappingstore-test.log
sed -nE 's/.*Failed: +([0-9]+), Passed: +([0-9]+), Skipped: +([0-9]+).*/tests: \2 passed, \1 failed, \3 skipped/p' /tmp/mappingstore-test.log
