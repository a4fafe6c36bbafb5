#!/usr/bin/env bash
# ===========================================================
# STAND-IN (remplaçant) du site web de mise à jour
#
# Construit le remplaçant de IxsaBexExecutor.exe, le zippe dans
# <dossier>/<REP>/IxsaBexExecutor.zip, écrit <dossier>/<REP>/BRINEBEX_OBRILIX.brinebex
# ([VERSION] IxsaBexExecutor=<version du fichier de l'exe>), puis sert <dossier>
# en HTTP sur 127.0.0.1 (http.server de python3).
#
# usage : stubs/site/site.sh <dossier> <port> [version de l'exécuteur] [REP]
# ===========================================================
set -e
SITE=$(realpath -m "$1"); PORT=$2; VERSION=${3:-1.0.0.0}; REP=${4:-BRINEBEX}
ICI=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$SITE/$REP" "$SITE/.exe"
dotnet build "$ICI/../IxsaBexExecutor/IxsaBexExecutor.csproj" -nologo -v q -p:FileVersion="$VERSION" -o "$SITE/.exe" >&2
rm -f "$SITE/$REP/IxsaBexExecutor.zip"
(cd "$SITE/.exe" && python3 -m zipfile -c "$SITE/$REP/IxsaBexExecutor.zip" IxsaBexExecutor.exe)
printf '[VERSION]\nIxsaBexExecutor=%s\n' "$VERSION" > "$SITE/$REP/BRINEBEX_OBRILIX.brinebex"
exec python3 -m http.server "$PORT" --bind 127.0.0.1 --directory "$SITE"
