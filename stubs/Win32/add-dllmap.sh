#!/bin/sh
# Stand-in for the Windows API under Mono on Linux: puts the <dllmap> entries of Win32.dllmap.config
# into the <runtime> section of an assembly's .config (given as $1), making the file if it is missing,
# so that Mono sends that assembly's user32, kernel32 and ole32 calls to libwin32stub.so.
config=$1
map=$(dirname "$0")/Win32.dllmap.config
if [ ! -f "$config" ]; then
	cp "$map" "$config"
elif ! grep -q libwin32stub "$config"; then
	E=$(grep '<dllmap' "$map") awk '
		!done && /<runtime>/ { sub(/<runtime>/, "<runtime>\n" ENVIRON["E"]); done = 1 }
		!done && /<runtime\/>/ { sub(/<runtime\/>/, "<runtime>\n" ENVIRON["E"] "\n  </runtime>"); done = 1 }
		!done && /<\/configuration>/ { sub(/<\/configuration>/, "  <runtime>\n" ENVIRON["E"] "\n  </runtime>\n</configuration>"); done = 1 }
		{ print }' "$config" > "$config.tmp" && mv -f "$config.tmp" "$config"
fi
