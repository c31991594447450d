#!/bin/bash
# HTTP tests: builds the site, serves a copy of it on 127.0.0.1:8181 over a fresh database
# (boot_2_new_test), tries each job with curl and prints "N passed, N failed" last.
cd "$(dirname "$0")/.."
dotnet build src -v q -nologo > /dev/null || { echo "build failed"; exit 1; }
T=$(mktemp -d)
cp -r src "$T/site" && rm -rf "$T/site/Content" "$T/site/obj"
sed -i 's/Database=boot_2_new;/Database=boot_2_new_test;/' "$T/site/Web.config"
pg_ctlcluster 15 main start > /dev/null 2>&1
runuser -u postgres -- psql -q -c "drop database if exists boot_2_new_test" 2>/dev/null
PORT=8181 DB=boot_2_new_test SITE="$T/site" ./run.sh > "$T/site.log" 2>&1 &
SITE_PID=$!
trap 'kill $SITE_PID; wait $SITE_PID; rm -rf "$T"' EXIT
URL=http://127.0.0.1:8181
sql() { PGPASSWORD=boot_2_new psql -qtA -h 127.0.0.1 -U boot_2_new -d boot_2_new_test -c "$1"; }
get() { curl -s -b "$T/jar" -c "$T/jar" "$URL$@"; }
status() { curl -s -o /dev/null -w '%{http_code} %{redirect_url}' -b "$T/jar" -c "$T/jar" "$URL$@"; }
tok() { sed -i /__RequestVerificationToken/d "$T/jar"; get "$1" | grep -om1 'name="__RequestVerificationToken" type="hidden" value="[^"]*' | sed 's/.*value="//'; }
passed=0 failed=0
check() { if eval "$2"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1"; fi; }
for i in $(seq 90); do [[ $(status /AdminPanel/Logout) == 302* ]] && break; sleep 1; done

check "admin pages without a session go Home" \
    '[[ $(status /AdminPanel/Index) == "302 $URL/" && $(status /ManageSlider/Index) == "302 $URL/" && $(status /PostVideos/Index) == "302 $URL/" ]]'
PGPASSWORD=boot_2_new psql -q -h 127.0.0.1 -U boot_2_new -d boot_2_new_test -v name=Boss -v username=boss -v password=secret -f add-admin.sql
check "wrong password goes Home with its message" '[[ $(status /AdminPanel/getLogin -d "username=boss&password=bad") == "302 $URL/" ]] && get / | grep -q "Wrong user name or password"'
check "log in with the user name (not the admin name)" '[[ $(status /AdminPanel/getLogin -d "username=boss&password=secret") == "302 $URL/AdminPanel" ]]'
check "dashboard, and getDefault with no lists" 'get /AdminPanel/Index | grep -q "New article" && [[ $(status /AdminPanel/getDefault) == 200* ]]'
echo fake > "$T/a.png"; echo other > "$T/b.mp4"
check "post news: row, body file and images (names with several dots or none); no files keeps the body" '[[ $(status /AdminPanel/getNews -F title="Big storm" -F catagory=breaking -F tags=wx -F news1="Storm body" \
    -F "files=@$T/a.png" -F "files=@$T/a.png;filename=my.photo.jpg" -F "files=@$T/a.png;filename=notes") == "302 $URL/AdminPanel" && $(sql "select title, aid, \"Likes\" from \"News\"") == "Big storm|1|0" \
    && $(cat "$T/site/Content/NewsFiles/1.txt") == "Storm body" && -f "$T/site/Content/imgaes-news/1-0.png" && -f "$T/site/Content/imgaes-news/1-1.jpg" \
    && $(status /AdminPanel/getNews -F title=Calm -F catagory=local -F news1="Calm body") == "302 $URL/AdminPanel" && $(cat "$T/site/Content/NewsFiles/2.txt") == "Calm body" ]]'
sql "insert into \"News\" (title, catagory, date, aid) values ('Phone launch', 'mobile', now(), 1)"
check "an article whose cid is not a number re-shows the form" 'get /AdminPanel/getNews -F title=Bad -F cid=abc | grep -q "not valid for cid"'
check "front page: breaking news; Index2 opens" 'r=$(get /); [[ $r == *Big\ storm* && $r != *Phone* ]] && get /Home/Index2 | grep -q getLogin'
check "mobile page: mobile news" 'r=$(get /Mobile/Index); [[ $r == *Phone\ launch* && $r != *Big\ storm* ]]'
check "search news (JSON) with the body" 'get "/Home/searchNews?news=storm" | grep -q "\"news1\":\"Storm body.*\"title\":\"Big storm\""'
check "search news by title (JSON) with the admin name" 'r=$(get "/AdminPanel/SearchNews?username=Big"); [[ $r == *Big\ storm*Boss* && $r != *Phone* ]]'
check "send feedback" '[[ $(status /FeedBack/getFeedBack -d "username=ann&email=a@b.c&gender=f&comment1=Nice+site&nid=") == "302 $URL/FeedBack/" \
    && $(sql "select catagory, date_ = current_date from \"Comment\"") == "feedback|t" ]] && get /FeedBack/Index | grep -q "Nice site"'
check "feedback whose nid is not a number re-shows the form" 'get /FeedBack/getFeedBack -d "username=x&nid=abc" | grep -q "not valid for nid"'
check "add video; another of the same file name keeps the first" '[[ $(status /PostVideos/getVideos -F title=Clip -F "file=@$T/a.png;filename=clip.mp4") == "302 $URL/PostVideos/" \
    && $(sql "select title, admin from \"Video\"") == "Clip|Boss" ]] && f=$(sql "select file from \"Video\"") && [[ $f == *-clip.mp4 ]] && get /PostVideos | grep -q "Videos/$f" \
    && [[ $(status /PostVideos/getVideos -F title=Other -F "file=@$T/b.mp4;filename=clip.mp4") == "302 $URL/PostVideos/" && $(cat "$T/site/Content/Videos/$f") == fake ]]'
check "rename video" '[[ $(status "/PostVideos/EditVideos?index=1&title=Clip+two") == "302 $URL/PostVideos" && $(sql "select title from \"Video\" where \"Id\" = 1") == "Clip two" ]]'
check "add slide, shown on the front page" '[[ $(status /ManageSlider/getSlides -F title=Sunrise -F "file=@$T/a.png;filename=sun.png") == "302 $URL/ManageSlider" ]] \
    && f=$(sql "select file from \"Slider\"") && [[ $f == *-sun.png && -f "$T/site/Content/SliderImage/$f" ]] && get /ManageSlider | grep -q "Sunrise" && get / | grep -q "SliderImage/$f"'
check "rename slide" '[[ $(status "/ManageSlider/EditSlides?index=1&title=Dawn") == "302 $URL/ManageSlider" && $(sql "select title from \"Slider\"") == Dawn ]]'
check "delete slide" '[[ $(status /ManageSlider/DeleteSlides -d "index=1&__RequestVerificationToken=$(tok /ManageSlider)") == "302 $URL/ManageSlider" && $(sql "select count(*) from \"Slider\"") == 0 ]]'
check "post-videos and manage-admins pages" 'get /AdminPanel/PostVideos | grep -q "PostVideos/getVideos" && get /AdminPanel/ManageAdmins | grep -q "Manage admins"'
sql "insert into \"Comment\" (comment1, username, catagory, vid, nid) values ('Great clip', 'bob', 'video', 1, null), ('Spam', 'carl', 'news', null, 1), ('Wet', 'dan', 'news', null, 1)"
check "comments (JSON) after deleting one, feedback with no news among them" 'r=$(get "/AdminPanel/deleteCommentJson?id=3"); [[ $r == *ann*Clip*bob*Big\ storm*dan* && $r != *carl* && $(sql "select count(*) from \"Comment\"") == 3 ]]'
check "check user name (JSON): taken, free" '[[ $(get "/AdminPanel/CheckUserName?UserName=boss") == false && $(get "/AdminPanel/CheckUserName?UserName=newbie") == true ]]'
check "search comments by user (JSON)" 'r=$(get "/AdminPanel/SearchUser?username=bo"); [[ $r == *Great\ clip* && $r != *ann* ]]'
check "open news for editing: body read back" 'get /AdminPanel/EditNews -d index=1 | grep -A1 "<textarea" | grep -q "Storm body"'
check "save edited news" '[[ $(status /AdminPanel/saveEditedNews -d "Id=1&title=Storm+edited&catagory=breaking&tags=wx&news1=New+body") == 200* \
    && $(cat "$T/site/Content/NewsFiles/1.txt") == "New body" && $(sql "select title from \"News\" where \"Id\" = 1") == "Storm edited" ]]'
check "delete comment" '[[ $(status /AdminPanel/deleteComment -d "index=2&__RequestVerificationToken=$(tok /AdminPanel)") == "302 $URL/AdminPanel" && $(sql "select count(*) from \"Comment\" where \"Id\" = 2") == 0 ]]'
check "delete news with its comments, by the page's form only" 'status "/AdminPanel/deleteNews?index=1" > /dev/null; [[ $(sql "select count(*) from \"News\" where \"Id\" = 1") == 1 \
    && $(status /AdminPanel/deleteNews -d "index=1&__RequestVerificationToken=$(tok /AdminPanel)") == "302 $URL/AdminPanel" && $(sql "select username from \"Comment\"") == ann ]] && ! get /AdminPanel | grep -q Storm'
check "delete video" '[[ $(status /PostVideos/DeleteVideos -d "index=1&__RequestVerificationToken=$(tok /PostVideos)") == "302 $URL/PostVideos" && $(sql "select count(*) from \"Video\" where \"Id\" = 1") == 0 ]]'
check "log out ends the session" '[[ $(status /AdminPanel/Logout) == "302 $URL/" ]] && get / | grep -q "logged out" \
    && [[ $(status /AdminPanel/Index) == "302 $URL/" ]] && get / | grep -q "log in first"'

echo "$passed passed, $failed failed"
[ $failed = 0 ]
