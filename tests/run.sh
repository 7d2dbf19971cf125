#!/usr/bin/env bash
# The test command: installs and starts MariaDB, creates a fresh test database from db/, starts the
# stand-ins of stubs/, builds and runs the tests.
set -euo pipefail
cd "$(dirname "$0")/.."
bash db/setup.sh locations_test --fresh
if ! command -v pdftotext >/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq poppler-utils >/dev/null
fi
. stubs/start.sh
dotnet test tests "$@"
