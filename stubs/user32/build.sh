#!/bin/sh
# Builds libuser32.so (stand-in for Windows' user32.dll, see user32.c) into folder $1,
# by default this script's folder. Put it next to the .exe/.dll that uses DllImport("user32").
here=$(cd "$(dirname "$0")" && pwd)
out=${1:-$here}
mkdir -p "$out"
gcc -shared -fPIC -O2 -Wall -o "$out/libuser32.so" "$here/user32.c"
