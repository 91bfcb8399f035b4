#!/usr/bin/env bash
# Builds the solution, starts the stand-in server on 127.0.0.1:5271, runs the tests (net48, under
# Mono on Linux) against it, and stops the server.
set -euo pipefail
cd "$(dirname "$0")"

if (echo > /dev/tcp/127.0.0.1/5271) 2>/dev/null; then
  echo "port 5271 on 127.0.0.1 is already in use: stop what listens there first" >&2
  exit 1
fi

dotnet build LabManageSystem.sln
Logging__LogLevel__Default=Warning dotnet stubs/NorsavoServer/bin/Debug/net10.0/NorsavoServer.dll --urls http://127.0.0.1:5271 &
server=$!
trap 'kill $server 2>/dev/null || true' EXIT

for _ in $(seq 1 60); do
  (echo > /dev/tcp/127.0.0.1/5271) 2>/dev/null && break
  sleep 1
done

dotnet test --no-build tests/Norsavo.LabManageSystem.UI.Tests.csproj
