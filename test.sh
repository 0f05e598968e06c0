#!/usr/bin/env bash
# Installs and starts what the tests need (NuGet restore, the community server), builds everything and runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
stubs/community/server.sh start
trap 'stubs/community/server.sh stop' EXIT
export ADDICTIONFREE_COMMUNITY_ENDPOINT="http://127.0.0.1:10000/devstoreaccount1/approved?"
dotnet build stubs/Device
dotnet test tests/AddictionFree.Tests
