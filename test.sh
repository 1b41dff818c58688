#!/usr/bin/env bash
# Builds and starts the site on PostgreSQL with the tests' data (tests/data.sql, which replaces
# what the tables hold), then runs the tests against the running site.
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
"$root/start.sh" "$root/tests/data.sql"
dotnet test "$root/tests/Register.Tests.csproj" -nologo
