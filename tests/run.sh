#!/usr/bin/env bash
# The test command: installs and starts MariaDB, creates a fresh test database from db/, starts the
# stand-ins of stubs/, builds and runs the tests.
set -euo pipefail
cd "$(dirname "$0")/.."
bash db/setup.sh locations_test --fresh
dotnet test tests "$@"
