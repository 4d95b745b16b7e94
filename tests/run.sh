#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests under Mono and Xvfb, with the lookup
# pointed at the address-service stand-in.
set -e
cd "$(dirname "$0")/.."
port=$(python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
python3 stubs/ip-server.py "$port" &
trap "kill $!" EXIT
dotnet build tests
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
http_proxy=http://127.0.0.1:$port no_proxy=127.0.0.1,localhost xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/SmartDeviceProject2.Tests.dll -parallel none
