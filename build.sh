#!/usr/bin/env bash
# Builds every assembly and the Windows stand-in into bin/, then runs the tests under Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p bin/tests
cc -shared -fPIC -O2 -Wall -o bin/libtutwin32.so stubs/win32/win32.c
cp bin/libtutwin32.so bin/tests/
dotnet build tests/Tut.Tests.csproj -nologo -v q
TUT_DESKTOP="$PWD/tests/desktop.txt" TUT_DESKTOP_LOG="${TUT_DESKTOP_LOG:-$PWD/bin/tests/desktop.log}" xvfb-run -a mono bin/tests/xunit.console.exe bin/tests/Tut.Tests.dll -parallel none -noshadow "$@"
