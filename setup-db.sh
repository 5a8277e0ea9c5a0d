#!/usr/bin/env bash
# Sets up the module's database on this machine, as root: installs MariaDB when it is missing,
# starts it, creates the database polling and its user, and loads the schema src/Polling.sql.
set -e
cd "$(dirname "$0")"
if [ ! -x /usr/sbin/mariadbd ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
mariadb -e "SELECT 1" >/dev/null 2>&1 || service mariadb start
mariadb -e "CREATE DATABASE IF NOT EXISTS polling;
    CREATE USER IF NOT EXISTS 'polling'@'localhost' IDENTIFIED BY 'polling';
    GRANT ALL ON polling.* TO 'polling'@'localhost';"
mariadb polling < src/Polling.sql
