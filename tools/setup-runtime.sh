#!/usr/bin/env bash
# Installs the 32-bit Mono runtime that this library needs (pointers are stored as 4-byte ints),
# Xvfb, and builds the C stand-ins of stubs/ into bin/stubs/ for that architecture. Run as root;
# safe to rerun. The i386 (armhf on arm64) runtime is unpacked into .runtime32/ (or $RUNTIME32)
# beside the 64-bit Mono install.
set -euo pipefail
here=$(cd "$(dirname "$0")/.." && pwd)
R="${RUNTIME32:-$here/.runtime32}"
case "$(dpkg --print-architecture)" in
  amd64) ARCH=i386; CC="gcc -m32"; CCPKG=gcc-multilib ;;
  arm64) ARCH=armhf; CC=arm-linux-gnueabihf-gcc; CCPKG=gcc-arm-linux-gnueabihf ;;
  i386|armhf) ARCH=$(dpkg --print-architecture); CC=gcc; CCPKG=gcc ;;
  *) echo "unsupported architecture" >&2; exit 1 ;;
esac
if [ ! -x "$R/usr/bin/mono-sgen" ]; then
  export DEBIAN_FRONTEND=noninteractive
  dpkg --add-architecture "$ARCH"
  apt-get update -q
  apt-get install -y -q mono-devel libmono-system-windows-forms4.0-cil libmono-microsoft-visualc10.0-cil \
    libmono-system-xml-linq4.0-cil xvfb "$CCPKG"
  libs="libc6 libgcc-s1 libgssapi-krb5-2 zlib1g libcairo2 libexif12 libfontconfig1 libgif7 libglib2.0-0
    libharfbuzz0b libjpeg62-turbo libpango-1.0-0 libpangocairo-1.0-0 libpng16-16 libtiff6 libx11-6
    libgl1 libglu1-mesa libgl1-mesa-dri libglx-mesa0"
  apt-get install -y -q $(for l in $libs; do echo "$l:$ARCH"; done)
  tmp=$(mktemp -d)
  (cd "$tmp" && apt-get download -q "mono-runtime-sgen:$ARCH" "mono-runtime-common:$ARCH" "libgdiplus:$ARCH")
  mkdir -p "$R/etc/mono"
  for d in "$tmp"/*.deb; do dpkg -x "$d" "$R"; done
  rm -rf "$tmp"
  sed "s|\$mono_libdir|$R/usr/lib|g" /etc/mono/config > "$R/etc/mono/config"
fi
mkdir -p "$here/bin/stubs"
for c in "$here"/stubs/*.c; do
  [ -e "$c" ] || continue
  $CC -shared -fPIC -O2 -o "$here/bin/stubs/lib$(basename "${c%.c}").so" "$c"
done
