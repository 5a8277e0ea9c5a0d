#!/usr/bin/env bash
# Sets up the database, then builds the module and runs its tests.
set -e
cd "$(dirname "$0")"
bash setup-db.sh
dotnet test tests
