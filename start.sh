#!/bin/sh
# Builds i-diary and the CMDB stand-in, serves the stand-in's seed data on
# CMDB_ADDRESS:CMDB_PORT (127.0.0.1:8085 unless set) and starts the program in run/, where it
# keeps its config.ini. The stand-in stops when the program ends.
set -e
cd "$(dirname "$0")"
dotnet build src/i-diary.csproj
dotnet build stubs/CmdbStub/CmdbStub.csproj
mono stubs/CmdbStub/bin/Debug/net48/CmdbStub.exe "${CMDB_ADDRESS:-127.0.0.1}" "${CMDB_PORT:-8085}" stubs/CmdbStub/seed.json &
trap "kill $!" EXIT
mkdir -p run
cd run
MONO_IOMAP=all mono ../src/bin/Debug/net48/i-diary.exe
