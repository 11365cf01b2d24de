#!/usr/bin/env bash
# Starts the program against the radio stand-in (stubs/Radio), with the given firmware version.
# The pty pair's ends are COM1 (the program's default port name) and radio, in the folder run/;
# the stand-in saves its flash to run/flash.bin when a write ends. Uses $DISPLAY, else Xvfb.
set -e
cd "$(dirname "$0")/.."
gcc -shared -fPIC -o stubs/modemlines.so stubs/modemlines.c -ldl
dotnet build src -v q -nologo
dotnet build stubs/Radio -v q -nologo
mkdir -p run && cd run && rm -f COM1 radio flash.bin
socat pty,raw,echo=0,link=COM1 pty,raw,echo=0,link=radio &
trap 'kill $(jobs -p) 2>/dev/null' EXIT
while [ ! -e radio ]; do sleep 0.1; done
mono ../stubs/Radio/bin/Debug/net48/Radio.exe radio "${1:-02.00}" --save flash.bin &
sleep 1
export LD_PRELOAD=$PWD/../stubs/modemlines.so
if [ -n "$DISPLAY" ]; then mono ../src/bin/Debug/net48/GARDAREL.exe; else xvfb-run -a mono ../src/bin/Debug/net48/GARDAREL.exe; fi
