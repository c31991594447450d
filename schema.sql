-- The site's tables (PostgreSQL), as the entity model in src/Models/Model1.ssdl maps them.
create table "Admin" ("Id" serial primary key, name text, username text, password text);
create table "Video" ("Id" serial primary key, title text, date timestamp, admin text, file text);
create table "Slider" ("Id" serial primary key, file text, title text);
create table "News" ("Id" serial primary key, news1 text, file text, date timestamp,
    aid int4 references "Admin", "Likes" int4, comment_count int4, title text, catagory text,
    tags text, cid int4, fcount int4);
create table "Comment" ("Id" serial primary key, comment1 text, date_ timestamp, username text,
    email text, gender text, nid int4 references "News", catagory text, vid int4 references "Video");
alter table "News" add foreign key (cid) references "Comment";
