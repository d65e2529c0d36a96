#!/bin/sh
# Builds everything, the C# projects and the native stand-ins, into bin/, then runs the tests
# under Xvfb on a device stand-in (stubs/device) that the tests reset themselves.
set -e
cd "$(dirname "$0")"
dotnet build ConnectionManager.slnx -nologo -v q
make -s -C stubs/native
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: *//')
xvfb-run -a -s "-screen 0 1024x768x24" stubs/device/run "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" bin/Tests.dll -noshadow -parallel none
