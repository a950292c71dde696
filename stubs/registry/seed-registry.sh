#!/bin/sh
# Stand-in for the Windows registry value the program and its uninstaller read:
# HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\User Shell Folders, "Common Startup".
# Mono keeps HKLM in files under $MONO_REGISTRY_PATH; this seeds that value there.
# Usage: MONO_REGISTRY_PATH=<folder> seed-registry.sh <startup folder>
set -e
: "${MONO_REGISTRY_PATH:?set MONO_REGISTRY_PATH}"
key="$MONO_REGISTRY_PATH/LocalMachine/software/microsoft/windows/currentversion/explorer/user shell folders"
mkdir -p "$key" "$1"
printf '<values>\n<value name="Common Startup"\ntype="string">%s</value>\n</values>\n' "$1" > "$key/values.xml"
