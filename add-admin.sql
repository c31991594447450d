-- Adds an admin account: psql -h 127.0.0.1 -U boot_2_new -d boot_2_new -v name=... -v username=... -v password=... -f add-admin.sql
insert into "Admin" (name, username, password) values (:'name', :'username', :'password');
