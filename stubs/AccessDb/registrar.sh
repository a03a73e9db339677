#!/bin/sh
# Stand-in for the Microsoft Access ODBC driver, which does not exist here: registers Debian's
# SQLite ODBC driver (package libsqliteodbc) in unixODBC under the name that WinClient's
# connection string asks for. The database is then a SQLite file made from schema.sql.
set -e
driver=$(dpkg -L libsqliteodbc | grep '/libsqlite3odbc\.so$')
plantilla=$(mktemp)
printf '[Microsoft Access Driver (*.mdb)]\nDescription=SQLite3 ODBC driver in place of Microsoft Access\nDriver=%s\nSetup=%s\n' "$driver" "$driver" > "$plantilla"
odbcinst -i -d -r < "$plantilla" > /dev/null
rm -f "$plantilla"
