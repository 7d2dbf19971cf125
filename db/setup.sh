#!/usr/bin/env bash
# Installs MariaDB from Debian's packages when it is missing, starts it, and creates the database
# named by $1 (locations by default) from schema.sql when it does not exist; --fresh as $2 drops it first.
set -euo pipefail
cd "$(dirname "$0")"
db=${1:-locations}
if [ ! -x /usr/sbin/mariadbd ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
mariadb-admin ping >/dev/null 2>&1 || service mariadb start >/dev/null
[ "${2:-}" = --fresh ] && mariadb -e "DROP DATABASE IF EXISTS \`$db\`"
if ! mariadb -e "USE \`$db\`" 2>/dev/null; then
    mariadb -e "CREATE DATABASE \`$db\` CHARACTER SET utf8mb4;
        CREATE USER IF NOT EXISTS 'locations'@'localhost' IDENTIFIED BY 'locations';
        GRANT ALL ON \`$db\`.* TO 'locations'@'localhost';"
    mariadb "$db" < schema.sql
fi
