/*
 * WebSetup.sql -- the site's database schema (PostgreSQL 15).
 *
 * The setup's script (Alrolix.Website.WebSetup): the tables, fixed rows and PL/pgSQL functions
 * that the site's code calls as "stored procedures" (the data classes of part
 * Alrolix.Website that call them are named at the head of each section).
 * WebSetup.aspx sends this file as one batch through SqlConnection (the SQL
 * Server stand-in passes it unchanged to PostgreSQL); the start command loads the
 * same file with psql into a new database.  Plain SQL and PL/pgSQL only.
 *
 * Conventions (as those classes call the routines):
 *  - names are unquoted, so they fold to lower case (TWMP_User_Login -> twmp_user_login);
 *  - every procedure is a function taking its arguments in the code's order:
 *    uuid for GUIDs, integer for ints and for the 1/0 booleans, text for strings,
 *    timestamp for dates sent as quoted literals;
 *  - the first "actor" argument: NULL means the system (no permission check);
 *  - paged searches return two refcursors: the rows, then one row (recordscount, pagecount);
 *  - refusals are RAISE EXCEPTION with a readable Chinese message, shown by the pages;
 *  - the root of the news-class and file-folder trees is the all-zero GUID.
 * The counter tables, which the code never names, are created in section 13.
 * The first password of the user "admin" is "admin".
 * The file is UTF-8; it can be run again on a loaded database (IF NOT EXISTS,
 * ON CONFLICT DO NOTHING, CREATE OR REPLACE).
 */

/* ======================================================================
 * 1. Tables
 * ====================================================================== */

-- users (USER12 column set)
CREATE TABLE IF NOT EXISTS twmp_user (
    id              uuid        NOT NULL DEFAULT gen_random_uuid() PRIMARY KEY,
    username        text        NOT NULL DEFAULT '',
    userpassword    text        NOT NULL DEFAULT '',
    isdisable       boolean     NOT NULL DEFAULT false,
    registertime    timestamp   NOT NULL DEFAULT localtimestamp,
    lastlogintime   timestamp   NOT NULL DEFAULT localtimestamp,
    lastrefreshtime timestamp   NOT NULL DEFAULT localtimestamp,
    name            text        DEFAULT '',
    company         text        DEFAULT '',
    email           text        DEFAULT '',
    question        text        DEFAULT '',
    answer          text        DEFAULT ''
);
CREATE UNIQUE INDEX IF NOT EXISTS twmp_user_username_key ON twmp_user (lower(username));

-- groups (GROUP5 column set)
CREATE TABLE IF NOT EXISTS twmp_group (
    id          uuid      NOT NULL DEFAULT gen_random_uuid() PRIMARY KEY,
    groupname   text      NOT NULL DEFAULT '',
    allowdelete boolean   NOT NULL DEFAULT true,
    declaration text      DEFAULT '',
    createtime  timestamp NOT NULL DEFAULT localtimestamp
);
CREATE UNIQUE INDEX IF NOT EXISTS twmp_group_groupname_key ON twmp_group (lower(groupname));

-- group membership (no enforced foreign keys: the restore refills tables parent first, without a transaction)
CREATE TABLE IF NOT EXISTS twmp_member (
    id      uuid NOT NULL DEFAULT gen_random_uuid() PRIMARY KEY,
    groupid uuid NOT NULL,
    userid  uuid NOT NULL
);
CREATE INDEX IF NOT EXISTS twmp_member_userid_idx ON twmp_member (userid);
CREATE INDEX IF NOT EXISTS twmp_member_groupid_idx ON twmp_member (groupid);

-- news classes (CLASS14 column set); top level has parentnewsclassid = zero GUID
CREATE TABLE IF NOT EXISTS twmp_newsclass (
    id                uuid    NOT NULL DEFAULT gen_random_uuid() PRIMARY KEY,
    parentnewsclassid uuid    NOT NULL DEFAULT '00000000-0000-0000-0000-000000000000',
    sortindex         integer NOT NULL DEFAULT 0,
    name              text    DEFAULT '',
    newwindow         boolean NOT NULL DEFAULT false,
    approve           boolean NOT NULL DEFAULT false,
    declaration       text    DEFAULT '',
    url               text    DEFAULT '',
    hidden            boolean NOT NULL DEFAULT false,
    approvereview     boolean NOT NULL DEFAULT false,
    allowscore        boolean NOT NULL DEFAULT false,
    allowreview       boolean NOT NULL DEFAULT false,
    allowmultiscore   boolean NOT NULL DEFAULT false,
    image             text    DEFAULT ''
);
CREATE INDEX IF NOT EXISTS twmp_newsclass_parent_idx ON twmp_newsclass (parentnewsclassid);

-- access-control entries of the news classes (SEC21 column set; flag order = SetSecurity argument order)
CREATE TABLE IF NOT EXISTS twmp_newsclasssecurity (
    id                    uuid    NOT NULL DEFAULT gen_random_uuid() PRIMARY KEY,
    newsclassid           uuid    NOT NULL,
    memberid              uuid    NOT NULL,
    allsecurity           boolean NOT NULL DEFAULT false,
    listnews              boolean NOT NULL DEFAULT false,
    readnews              boolean NOT NULL DEFAULT false,
    createnews            boolean NOT NULL DEFAULT false,
    modifynews            boolean NOT NULL DEFAULT false,
    deletenews            boolean NOT NULL DEFAULT false,
    verifynews            boolean NOT NULL DEFAULT false,
    setnewsscore          boolean NOT NULL DEFAULT false,
    listclass             boolean NOT NULL DEFAULT false,
    createclass           boolean NOT NULL DEFAULT false,
    deletesubclassandnews boolean NOT NULL DEFAULT false,
    deleteclass           boolean NOT NULL DEFAULT false,
    readclasssecurity     boolean NOT NULL DEFAULT false,
    changeclasssecurity   boolean NOT NULL DEFAULT false,
    listothernews         boolean NOT NULL DEFAULT false,
    readothernews         boolean NOT NULL DEFAULT false,
    modifyothernews       boolean NOT NULL DEFAULT false,
    deleteothernews       boolean NOT NULL DEFAULT false
);
CREATE INDEX IF NOT EXISTS twmp_newsclasssecurity_class_idx ON twmp_newsclasssecurity (newsclassid, memberid);

-- news (NEWS23 column set)
CREATE TABLE IF NOT EXISTS twmp_news (
    id                      uuid      NOT NULL DEFAULT gen_random_uuid() PRIMARY KEY,
    newsclassid             uuid      NOT NULL,
    newsclassname           text      DEFAULT '',
    subject                 text      DEFAULT '',
    subjectcolor            integer   NOT NULL DEFAULT 0,
    subjectimage            text      DEFAULT '',
    subjectimageinstruction text      DEFAULT '',
    subsubject              text      DEFAULT '',
    summary                 text      DEFAULT '',
    body                    text      DEFAULT '',
    eventtime               timestamp NOT NULL DEFAULT localtimestamp,
    createtime              timestamp NOT NULL DEFAULT localtimestamp,
    browsecount             integer   NOT NULL DEFAULT 0,
    creatorid               uuid      NOT NULL DEFAULT '817c0827-7212-4d8d-8c92-214e8d7cc54a',
    creator                 text      DEFAULT '',
    author                  text      DEFAULT '',
    provenance              text      DEFAULT '',
    approved                boolean   NOT NULL DEFAULT false,
    isdeleted               boolean   NOT NULL DEFAULT false,
    url                     text      DEFAULT '',
    dependentnews           text      DEFAULT '',
    istopnews               boolean   NOT NULL DEFAULT false,
    score                   bigint    NOT NULL DEFAULT 0
);
CREATE INDEX IF NOT EXISTS twmp_news_class_idx ON twmp_news (newsclassid);

-- who scored which news item
CREATE TABLE IF NOT EXISTS twmp_newsscore (
    id          uuid      NOT NULL DEFAULT gen_random_uuid() PRIMARY KEY,
    newsid      uuid      NOT NULL,
    userid      uuid      NOT NULL,
    newsclassid uuid      NOT NULL,
    createtime  timestamp NOT NULL DEFAULT localtimestamp
);
CREATE INDEX IF NOT EXISTS twmp_newsscore_news_idx ON twmp_newsscore (newsid, userid);

-- reviews (REVIEW9 column set)
CREATE TABLE IF NOT EXISTS twmp_newsreview (
    id          uuid      NOT NULL DEFAULT gen_random_uuid() PRIMARY KEY,
    newsid      uuid      NOT NULL,
    newsclassid uuid      NOT NULL,
    creatorip   text      NOT NULL DEFAULT '0.0.0.0',
    creatorid   uuid      NOT NULL DEFAULT '928a0f0b-06c3-45f0-ae76-ab595a6f8a12',
    creator     text      DEFAULT '',
    createtime  timestamp NOT NULL DEFAULT localtimestamp,
    approved    boolean   NOT NULL DEFAULT false,
    body        text      DEFAULT ''
);
CREATE INDEX IF NOT EXISTS twmp_newsreview_news_idx ON twmp_newsreview (newsid);

-- site keywords (KEY4 column set)
CREATE TABLE IF NOT EXISTS twmp_newskey (
    id          uuid NOT NULL DEFAULT gen_random_uuid() PRIMARY KEY,
    keyname     text DEFAULT '',
    keyurl      text DEFAULT '',
    declaration text DEFAULT ''
);

-- site settings, keyed by name
CREATE TABLE IF NOT EXISTS twmp_systemconfig (
    name  text NOT NULL PRIMARY KEY,
    value text DEFAULT ''
);

-- upload folders (FCLASS5 column set); each owner has a tree whose top level has parentid = zero GUID
CREATE TABLE IF NOT EXISTS twmp_uploadfileclass (
    id         uuid        NOT NULL DEFAULT gen_random_uuid() PRIMARY KEY,
    parentid   uuid        NOT NULL DEFAULT '00000000-0000-0000-0000-000000000000',
    ownerid    uuid        NOT NULL,
    name       varchar(50) NOT NULL CHECK (name <> ''),
    createtime timestamp   NOT NULL DEFAULT localtimestamp
);
CREATE INDEX IF NOT EXISTS twmp_uploadfileclass_owner_idx ON twmp_uploadfileclass (ownerid, parentid);

-- uploaded files' metadata (FILE8 column set); the bodies live on disk
CREATE TABLE IF NOT EXISTS twmp_uploadfile (
    id         uuid      NOT NULL DEFAULT gen_random_uuid() PRIMARY KEY,
    classid    uuid      NOT NULL DEFAULT '00000000-0000-0000-0000-000000000000',
    ownerid    uuid      NOT NULL,
    name       text      DEFAULT '',
    extension  text      DEFAULT '',
    savepath   text      DEFAULT '',
    length     bigint    NOT NULL DEFAULT 0,
    createtime timestamp NOT NULL DEFAULT localtimestamp
);
CREATE INDEX IF NOT EXISTS twmp_uploadfile_owner_idx ON twmp_uploadfile (ownerid, classid);

-- log (LOG6 column set); logtype is exactly integer (read with an unboxing cast)
CREATE TABLE IF NOT EXISTS twmp_log (
    id       uuid      NOT NULL DEFAULT gen_random_uuid() PRIMARY KEY,
    userid   uuid      NOT NULL DEFAULT '00000000-0000-0000-0000-000000000000',
    username text      DEFAULT '',
    time     timestamp NOT NULL DEFAULT localtimestamp,
    logtype  integer   NOT NULL DEFAULT 0,
    log      text      DEFAULT ''
);
CREATE INDEX IF NOT EXISTS twmp_log_time_idx ON twmp_log (time);

-- log parameters (the retain span lives under LogName 'RetainSpan', in days)
CREATE TABLE IF NOT EXISTS twmp_logconfig (
    logname  text NOT NULL PRIMARY KEY,
    logvalue text DEFAULT ''
);

-- which operations are logged
CREATE TABLE IF NOT EXISTS twmp_logsaveconfig (
    name  text    NOT NULL PRIMARY KEY,
    value boolean NOT NULL DEFAULT true
);

-- news harvesting configurations (PICK19 column set)
CREATE TABLE IF NOT EXISTS twmp_newspickconfig (
    id                             uuid      NOT NULL DEFAULT gen_random_uuid() PRIMARY KEY,
    newsclassid                    uuid      NOT NULL,
    newsclassname                  text      DEFAULT '',
    fromurl                        text      DEFAULT '',
    urlprefix                      text      DEFAULT '',
    urllistblockregularexpressions text      DEFAULT '',
    urlregularexpressions          text      DEFAULT '',
    subjectregularexpressions      text      DEFAULT '',
    bodyregularexpressions         text      DEFAULT '',
    authorregularexpressions       text      DEFAULT '',
    pushtimeregularexpressions     text      DEFAULT '',
    provenanceregularexpressions   text      DEFAULT '',
    defaultauthor                  text      DEFAULT '',
    defaultprovenance              text      DEFAULT '',
    urlonly                        boolean   NOT NULL DEFAULT false,
    intervaltime                   integer   NOT NULL DEFAULT 0,
    lastpicktime                   timestamp NOT NULL DEFAULT localtimestamp,
    createtime                     timestamp NOT NULL DEFAULT localtimestamp,
    browsecount                    integer   NOT NULL DEFAULT 0
);

/* ======================================================================
 * 2. Fixed rows
 * ====================================================================== */

-- Guest and _System cannot sign in (their password field holds no hash); the
-- Administrator's password is "admin": upper-case hex SHA-1 of ('admin' || 'DBN').
INSERT INTO twmp_user (id, username, userpassword, isdisable, name, company, email, question, answer) VALUES
    ('928a0f0b-06c3-45f0-ae76-ab595a6f8a12', 'Guest',   '', false, '访客',   '', '', '', ''),
    ('817c0827-7212-4d8d-8c92-214e8d7cc54a', '_System', '', false, '系统',   '', '', '', ''),
    ('14969a20-93c7-4b10-92c1-f3c0a029089a', 'admin',   'FD87A338B0B7D727E3AC49F740C322906CD75A57', false, '管理员', '', '', '', '')
ON CONFLICT (id) DO NOTHING;

-- built-in groups cannot be deleted
INSERT INTO twmp_group (id, groupname, allowdelete, declaration) VALUES
    ('d78962fb-fbe9-4728-8007-afda0493d964', 'Administrators', false, '管理员组：拥有全部权限'),
    ('c5491975-6d73-4e09-a78d-e897cdfce186', 'Guests',         false, '客人组（访客）'),
    ('a08c0d48-578e-40f1-be22-61fd4867a26f', 'Users',          false, '用户组：注册用户'),
    ('4ea71f72-c598-4fe7-a470-e74d1315821e', 'NewsPublishers', false, '新闻发布者组')
ON CONFLICT (id) DO NOTHING;

INSERT INTO twmp_member (id, groupid, userid) VALUES
    ('6a0d2f3e-5b1c-4c7e-9f21-0d8a4b7c1e01', 'd78962fb-fbe9-4728-8007-afda0493d964', '14969a20-93c7-4b10-92c1-f3c0a029089a'),
    ('6a0d2f3e-5b1c-4c7e-9f21-0d8a4b7c1e02', 'c5491975-6d73-4e09-a78d-e897cdfce186', '928a0f0b-06c3-45f0-ae76-ab595a6f8a12')
ON CONFLICT (id) DO NOTHING;

-- site settings (every key that the management platform's newsystemconfig.aspx.cs sets); booleans as "True"/"False"
INSERT INTO twmp_systemconfig (name, value) VALUES
    ('SiteName',               '我的网站'),
    ('SiteUrl',                ''),
    ('SiteEmail',              ''),
    ('NewsReserveSpan',        '0'),
    ('AllowGetPassword',       'False'),
    ('SendMailSmtpServer',     ''),
    ('SendMailServerUserName', ''),
    ('SendMailServerPassword', ''),
    ('SendMailFrom',           ''),
    ('SendMailFromName',       ''),
    ('ForgetPasswordTemplate', '{UserName}，您好！您的新密码是：{Password}，请登录后及时修改。'),
    ('AllowRegister',          'True'),
    ('LoginDefaultURL',        ''),
    ('LogoutDefaultURL',       ''),
    ('RegisterSuccessURL',     ''),
    ('AcceptedUploadFileTypes','')
ON CONFLICT (name) DO NOTHING;

-- log settings: keep 90 days; every operation the pages ask about is logged
INSERT INTO twmp_logconfig (logname, logvalue) VALUES ('RetainSpan', '90')
ON CONFLICT (logname) DO NOTHING;

INSERT INTO twmp_logsaveconfig (name, value) VALUES
    ('User_Login', true), ('User_Create', true), ('User_Modify', true), ('User_Delete', true),
    ('UserGroup_Create', true), ('UserGroup_Modify', true), ('UserGroup_Delete', true),
    ('News_Create', true), ('News_Modify', true), ('News_Delete', true),
    ('NewsClass_Create', true), ('NewsClass_Modify', true), ('NewsClass_Delete', true),
    ('NewsKeys_Create', true), ('NewsKeys_Modify', true), ('NewsKeys_Delete', true),
    ('Counter_Create', true), ('Counter_Modify', true), ('Counter_Delete', true)
ON CONFLICT (name) DO NOTHING;

/* ======================================================================
 * 3. Helpers (not called by the site)
 * ====================================================================== */

-- The actor acts with every right: NULL (the system), the Administrators group ID
-- (used as an actor by the self-service pages), the _System user (news harvesting),
-- or an enabled member of the Administrators group.
CREATE OR REPLACE FUNCTION twmp_is_admin(p_actor uuid) RETURNS boolean
LANGUAGE sql STABLE AS $$
    SELECT p_actor IS NULL
        OR p_actor = 'd78962fb-fbe9-4728-8007-afda0493d964'
        OR p_actor = '817c0827-7212-4d8d-8c92-214e8d7cc54a'
        OR EXISTS (SELECT 1 FROM twmp_member m JOIN twmp_user u ON u.id = m.userid
                   WHERE m.userid = p_actor AND NOT u.isdisable
                     AND m.groupid = 'd78962fb-fbe9-4728-8007-afda0493d964');
$$;

CREATE OR REPLACE FUNCTION twmp_require_admin(p_actor uuid) RETURNS void
LANGUAGE plpgsql STABLE AS $$
BEGIN
    IF NOT twmp_is_admin(p_actor) THEN
        RAISE EXCEPTION '权限不足：只有管理员才能执行此操作。';
    END IF;
END $$;

-- A signed-in, enabled user (not Guest), or anyone twmp_is_admin accepts.
CREATE OR REPLACE FUNCTION twmp_is_signed_in(p_actor uuid) RETURNS boolean
LANGUAGE sql STABLE AS $$
    SELECT twmp_is_admin(p_actor)
        OR EXISTS (SELECT 1 FROM twmp_user u WHERE u.id = p_actor AND NOT u.isdisable
                     AND u.id <> '928a0f0b-06c3-45f0-ae76-ab595a6f8a12');
$$;

-- The IDs an actor's rights come from: itself, its groups and Everyone.
CREATE OR REPLACE FUNCTION twmp_member_ids(p_actor uuid) RETURNS uuid[]
LANGUAGE sql STABLE AS $$
    SELECT ARRAY[p_actor, '35c45b40-47b9-4852-ac33-db6274cfce8f'::uuid]
           || coalesce((SELECT array_agg(m.groupid) FROM twmp_member m WHERE m.userid = p_actor), '{}');
$$;

-- ORDER BY clause from a sort argument such as '[CreateTime] DESC' (brackets optional):
-- the column must be in the whitelist, else the default is used.
CREATE OR REPLACE FUNCTION twmp_order_by(p_sort text, p_allowed text[], p_default text) RETURNS text
LANGUAGE plpgsql IMMUTABLE AS $$
DECLARE
    m text[];
BEGIN
    IF p_sort IS NULL THEN
        RETURN p_default;
    END IF;
    m := regexp_match(btrim(p_sort), '^\[?([A-Za-z_][A-Za-z0-9_]*)\]?(\s+(ASC|DESC))?$', 'i');
    IF m IS NULL OR NOT (lower(m[1]) = ANY (p_allowed)) THEN
        RETURN p_default;
    END IF;
    RETURN format('%I %s', lower(m[1]), upper(coalesce(m[3], 'ASC')));
END $$;

-- Paging: page index is 0-based; a page size <= 0 means "all rows".
CREATE OR REPLACE FUNCTION twmp_page_limit(p_pagesize integer) RETURNS bigint
LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE WHEN p_pagesize IS NULL OR p_pagesize <= 0 THEN NULL ELSE p_pagesize::bigint END;
$$;

CREATE OR REPLACE FUNCTION twmp_page_offset(p_pageindex integer, p_pagesize integer) RETURNS bigint
LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE WHEN p_pagesize IS NULL OR p_pagesize <= 0 THEN 0
                ELSE greatest(coalesce(p_pageindex, 0), 0)::bigint * p_pagesize END;
$$;

CREATE OR REPLACE FUNCTION twmp_page_count(p_records bigint, p_pagesize integer) RETURNS integer
LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE WHEN p_records <= 0 THEN 0
                WHEN p_pagesize IS NULL OR p_pagesize <= 0 THEN 1
                ELSE ((p_records + p_pagesize - 1) / p_pagesize)::integer END;
$$;

-- The second result set of a paged search.
CREATE OR REPLACE FUNCTION twmp_page_info(p_records bigint, p_pagesize integer) RETURNS refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c refcursor;
BEGIN
    OPEN c FOR SELECT p_records::integer AS recordscount, twmp_page_count(p_records, p_pagesize) AS pagecount;
    RETURN c;
END $$;

-- Case-insensitive "contains" (no LIKE wildcards in the keyword).
CREATE OR REPLACE FUNCTION twmp_contains(p_text text, p_keyword text) RETURNS boolean
LANGUAGE sql IMMUTABLE AS $$
    SELECT strpos(lower(coalesce(p_text, '')), lower(p_keyword)) > 0;
$$;

/* ======================================================================
 * 4. Users, groups, members (called by Alrolix.Website's User.User)
 *    Reading users and groups: the system, administrators and signed-in
 *    users; Guest sees only itself.  Changing them: administrators, and a
 *    user may change its own password, question/answer and details.
 * ====================================================================== */

-- TWMP_User_Login @UserName, @UserPassword (the hash); refuses with an error.
CREATE OR REPLACE FUNCTION twmp_user_login(p_username text, p_userpassword text) RETURNS SETOF twmp_user
LANGUAGE plpgsql AS $$
DECLARE
    r twmp_user;
BEGIN
    SELECT * INTO r FROM twmp_user
     WHERE lower(username) = lower(coalesce(p_username, ''))
       AND id NOT IN ('928a0f0b-06c3-45f0-ae76-ab595a6f8a12', '817c0827-7212-4d8d-8c92-214e8d7cc54a');
    IF NOT FOUND OR r.userpassword = '' OR upper(r.userpassword) <> upper(coalesce(p_userpassword, '')) THEN
        RAISE EXCEPTION '用户名或密码错误，登录失败。';
    END IF;
    IF r.isdisable THEN
        RAISE EXCEPTION '用户“%”已被禁用，不能登录。', r.username;
    END IF;
    UPDATE twmp_user SET lastlogintime = localtimestamp, lastrefreshtime = localtimestamp
     WHERE id = r.id RETURNING * INTO r;
    RETURN NEXT r;
END $$;

-- TWMP_User_CheckLogin 'UserID': the signed-in (or Guest) user; refuses a missing or disabled user.
CREATE OR REPLACE FUNCTION twmp_user_checklogin(p_userid uuid) RETURNS SETOF twmp_user
LANGUAGE plpgsql AS $$
DECLARE
    r twmp_user;
BEGIN
    SELECT * INTO r FROM twmp_user WHERE id = p_userid;
    IF NOT FOUND THEN
        RAISE EXCEPTION '用户不存在，请重新登录。';
    END IF;
    IF r.isdisable THEN
        RAISE EXCEPTION '用户“%”已被禁用，请重新登录。', r.username;
    END IF;
    IF r.id NOT IN ('928a0f0b-06c3-45f0-ae76-ab595a6f8a12', '817c0827-7212-4d8d-8c92-214e8d7cc54a') THEN
        UPDATE twmp_user SET lastrefreshtime = localtimestamp WHERE id = r.id RETURNING * INTO r;
    END IF;
    RETURN NEXT r;
END $$;

-- TWMP_User_GetUserByUserName <actor>, @UserName: no row when not found.
CREATE OR REPLACE FUNCTION twmp_user_getuserbyusername(p_actor uuid, p_username text) RETURNS SETOF twmp_user
LANGUAGE sql STABLE AS $$
    SELECT u.* FROM twmp_user u
     WHERE lower(u.username) = lower(coalesce(p_username, ''))
       AND (twmp_is_signed_in(p_actor) OR u.id = p_actor);
$$;

-- TWMP_User_GetUser <actor>, 'UserID'
CREATE OR REPLACE FUNCTION twmp_user_getuser(p_actor uuid, p_userid uuid) RETURNS SETOF twmp_user
LANGUAGE sql STABLE AS $$
    SELECT u.* FROM twmp_user u
     WHERE u.id = p_userid AND (twmp_is_signed_in(p_actor) OR u.id = p_actor);
$$;

-- TWMP_User_GetAllUser <actor>
CREATE OR REPLACE FUNCTION twmp_user_getalluser(p_actor uuid) RETURNS SETOF twmp_user
LANGUAGE sql STABLE AS $$
    SELECT u.* FROM twmp_user u
     WHERE twmp_is_signed_in(p_actor) OR u.id = p_actor
     ORDER BY u.registertime, u.username;
$$;

-- The filter of TWMP_User_SearchUserPage (online = refreshed within 20 minutes).
CREATE OR REPLACE FUNCTION twmp_user_filter(p_actor uuid, p_keyword text, p_isdisable integer,
    p_beginregistertime timestamp, p_endregistertime timestamp,
    p_beginlastlogintime timestamp, p_endlastlogintime timestamp,
    p_isonline integer, p_groupid uuid) RETURNS SETOF twmp_user
LANGUAGE sql STABLE AS $$
    SELECT u.* FROM twmp_user u
     WHERE (twmp_is_signed_in(p_actor) OR u.id = p_actor)
       AND (p_keyword IS NULL OR p_keyword = ''
            OR twmp_contains(u.username, p_keyword) OR twmp_contains(u.name, p_keyword)
            OR twmp_contains(u.company, p_keyword) OR twmp_contains(u.email, p_keyword))
       AND (p_isdisable IS NULL OR u.isdisable = (p_isdisable <> 0))
       AND (p_beginregistertime IS NULL OR u.registertime >= p_beginregistertime)
       AND (p_endregistertime IS NULL OR u.registertime <= p_endregistertime)
       AND (p_beginlastlogintime IS NULL OR u.lastlogintime >= p_beginlastlogintime)
       AND (p_endlastlogintime IS NULL OR u.lastlogintime <= p_endlastlogintime)
       AND (p_isonline IS NULL
            OR (u.lastrefreshtime > localtimestamp - interval '20 minutes') = (p_isonline <> 0))
       AND (p_groupid IS NULL
            OR EXISTS (SELECT 1 FROM twmp_member m WHERE m.userid = u.id AND m.groupid = p_groupid));
$$;

-- TWMP_User_SearchUserPage <actor>, @SearchKeyword|NULL, IsDisable, BeginRegisterTime, EndRegisterTime,
--   BeginLastLoginTime, EndLastLoginTime, IsOnline, GroupID, PageIndex, PageSize, Sort
CREATE OR REPLACE FUNCTION twmp_user_searchuserpage(p_actor uuid, p_keyword text, p_isdisable integer,
    p_beginregistertime timestamp, p_endregistertime timestamp,
    p_beginlastlogintime timestamp, p_endlastlogintime timestamp,
    p_isonline integer, p_groupid uuid, p_pageindex integer, p_pagesize integer, p_sort text)
RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c refcursor;
    v_records bigint;
BEGIN
    SELECT count(*) INTO v_records FROM twmp_user_filter(p_actor, p_keyword, p_isdisable,
        p_beginregistertime, p_endregistertime, p_beginlastlogintime, p_endlastlogintime, p_isonline, p_groupid);
    OPEN c FOR EXECUTE format(
        'SELECT * FROM twmp_user_filter($1, $2, $3, $4, $5, $6, $7, $8, $9) ORDER BY %s, id LIMIT $10 OFFSET $11',
        twmp_order_by(p_sort, ARRAY['id','username','isdisable','registertime','lastlogintime','name','company','email','question'],
                      'registertime DESC'))
        USING p_actor, p_keyword, p_isdisable, p_beginregistertime, p_endregistertime,
              p_beginlastlogintime, p_endlastlogintime, p_isonline, p_groupid,
              twmp_page_limit(p_pagesize), twmp_page_offset(p_pageindex, p_pagesize);
    RETURN NEXT c;
    RETURN NEXT twmp_page_info(v_records, p_pagesize);
END $$;

-- TWMP_User_AddUser <actor>, @UserName, @UserPassword, IsDisable, @Name, @Company, @Email, @Question, @Answer
-- (the system, e.g. self-registration, or an administrator); the new user joins the Users group.
CREATE OR REPLACE FUNCTION twmp_user_adduser(p_actor uuid, p_username text, p_userpassword text, p_isdisable integer,
    p_name text, p_company text, p_email text, p_question text, p_answer text) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    v_id uuid := gen_random_uuid();
BEGIN
    PERFORM twmp_require_admin(p_actor);
    IF coalesce(btrim(p_username), '') = '' THEN
        RAISE EXCEPTION '用户名不能为空。';
    END IF;
    IF EXISTS (SELECT 1 FROM twmp_user WHERE lower(username) = lower(p_username)) THEN
        RAISE EXCEPTION '用户名“%”已经存在。', p_username;
    END IF;
    INSERT INTO twmp_user (id, username, userpassword, isdisable, name, company, email, question, answer)
    VALUES (v_id, p_username, coalesce(p_userpassword, ''), coalesce(p_isdisable, 0) <> 0,
            coalesce(p_name, ''), coalesce(p_company, ''), coalesce(p_email, ''),
            coalesce(p_question, ''), coalesce(p_answer, ''));
    INSERT INTO twmp_member (groupid, userid) VALUES ('a08c0d48-578e-40f1-be22-61fd4867a26f', v_id);
END $$;

-- The fixed users cannot be removed or renamed.
CREATE OR REPLACE FUNCTION twmp_user_check_not_fixed(p_userid uuid) RETURNS void
LANGUAGE plpgsql IMMUTABLE AS $$
BEGIN
    IF p_userid IN ('928a0f0b-06c3-45f0-ae76-ab595a6f8a12', '817c0827-7212-4d8d-8c92-214e8d7cc54a',
                    '14969a20-93c7-4b10-92c1-f3c0a029089a') THEN
        RAISE EXCEPTION '系统内置用户不能删除或改名。';
    END IF;
END $$;

CREATE OR REPLACE FUNCTION twmp_user_require_user(p_userid uuid) RETURNS void
LANGUAGE plpgsql STABLE AS $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM twmp_user WHERE id = p_userid) THEN
        RAISE EXCEPTION '指定的用户不存在。';
    END IF;
END $$;

-- A user may change its own record; administrators may change any.
CREATE OR REPLACE FUNCTION twmp_user_require_self_or_admin(p_actor uuid, p_userid uuid) RETURNS void
LANGUAGE plpgsql STABLE AS $$
BEGIN
    IF NOT (twmp_is_admin(p_actor)
            OR (p_actor = p_userid AND p_actor <> '928a0f0b-06c3-45f0-ae76-ab595a6f8a12')) THEN
        RAISE EXCEPTION '权限不足：只能修改自己的资料。';
    END IF;
END $$;

-- TWMP_User_RemoveUser <actor>, 'UserID'
CREATE OR REPLACE FUNCTION twmp_user_removeuser(p_actor uuid, p_userid uuid) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    PERFORM twmp_user_check_not_fixed(p_userid);
    PERFORM twmp_user_require_user(p_userid);
    DELETE FROM twmp_member WHERE userid = p_userid;
    DELETE FROM twmp_newsclasssecurity WHERE memberid = p_userid;
    DELETE FROM twmp_user WHERE id = p_userid;
END $$;

-- TWMP_User_ModifyUserName <actor>, 'UserID', @UserName
CREATE OR REPLACE FUNCTION twmp_user_modifyusername(p_actor uuid, p_userid uuid, p_username text) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    IF EXISTS (SELECT 1 FROM twmp_user WHERE id = p_userid AND username IS DISTINCT FROM p_username) THEN
        PERFORM twmp_user_check_not_fixed(p_userid);
    END IF;
    PERFORM twmp_user_require_user(p_userid);
    IF coalesce(btrim(p_username), '') = '' THEN
        RAISE EXCEPTION '用户名不能为空。';
    END IF;
    IF EXISTS (SELECT 1 FROM twmp_user WHERE lower(username) = lower(p_username) AND id <> p_userid) THEN
        RAISE EXCEPTION '用户名“%”已经存在。', p_username;
    END IF;
    UPDATE twmp_user SET username = p_username WHERE id = p_userid;
END $$;

-- TWMP_User_SetIsDisable <actor>, 'UserID', 1|0
CREATE OR REPLACE FUNCTION twmp_user_setisdisable(p_actor uuid, p_userid uuid, p_isdisable integer) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    PERFORM twmp_user_require_user(p_userid);
    IF coalesce(p_isdisable, 0) <> 0 AND p_userid IN ('928a0f0b-06c3-45f0-ae76-ab595a6f8a12',
            '817c0827-7212-4d8d-8c92-214e8d7cc54a', '14969a20-93c7-4b10-92c1-f3c0a029089a') THEN
        RAISE EXCEPTION '系统内置用户不能禁用。';
    END IF;
    UPDATE twmp_user SET isdisable = coalesce(p_isdisable, 0) <> 0 WHERE id = p_userid;
END $$;

-- TWMP_User_ModifyPassword <actor>, 'UserID', @NewUserPassword (hash)
CREATE OR REPLACE FUNCTION twmp_user_modifypassword(p_actor uuid, p_userid uuid, p_newuserpassword text) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_user_require_self_or_admin(p_actor, p_userid);
    PERFORM twmp_user_require_user(p_userid);
    IF p_userid IN ('928a0f0b-06c3-45f0-ae76-ab595a6f8a12', '817c0827-7212-4d8d-8c92-214e8d7cc54a') THEN
        RAISE EXCEPTION '该系统用户不能设置密码。';
    END IF;
    UPDATE twmp_user SET userpassword = coalesce(p_newuserpassword, '') WHERE id = p_userid;
END $$;

-- TWMP_User_ModifyQuestionAndAnswer <actor>, 'UserID', @Question, @Answer (hash)
CREATE OR REPLACE FUNCTION twmp_user_modifyquestionandanswer(p_actor uuid, p_userid uuid, p_question text, p_answer text)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_user_require_self_or_admin(p_actor, p_userid);
    PERFORM twmp_user_require_user(p_userid);
    UPDATE twmp_user SET question = coalesce(p_question, ''), answer = coalesce(p_answer, '') WHERE id = p_userid;
END $$;

-- TWMP_User_ModifyUser <actor>, 'UserID', @Name, @Company, @Email
CREATE OR REPLACE FUNCTION twmp_user_modifyuser(p_actor uuid, p_userid uuid, p_name text, p_company text, p_email text)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_user_require_self_or_admin(p_actor, p_userid);
    PERFORM twmp_user_require_user(p_userid);
    UPDATE twmp_user SET name = coalesce(p_name, ''), company = coalesce(p_company, ''), email = coalesce(p_email, '')
     WHERE id = p_userid;
END $$;

-- TWMP_User_RefreshUserOnline 'UserID'
CREATE OR REPLACE FUNCTION twmp_user_refreshuseronline(p_userid uuid) RETURNS void
LANGUAGE sql AS $$
    UPDATE twmp_user SET lastrefreshtime = localtimestamp WHERE id = p_userid;
$$;

-- Groups an actor may see: all for signed-in users, else only its own groups.
CREATE OR REPLACE FUNCTION twmp_group_visible(p_actor uuid, p_groupid uuid) RETURNS boolean
LANGUAGE sql STABLE AS $$
    SELECT twmp_is_signed_in(p_actor)
        OR EXISTS (SELECT 1 FROM twmp_member m WHERE m.userid = p_actor AND m.groupid = p_groupid);
$$;

-- TWMP_User_GetGroup <actor>, 'GroupID'
CREATE OR REPLACE FUNCTION twmp_user_getgroup(p_actor uuid, p_groupid uuid) RETURNS SETOF twmp_group
LANGUAGE sql STABLE AS $$
    SELECT g.* FROM twmp_group g WHERE g.id = p_groupid AND twmp_group_visible(p_actor, g.id);
$$;

-- TWMP_User_GetGroupByGroupName <actor>, @GroupName: no row when not found.
CREATE OR REPLACE FUNCTION twmp_user_getgroupbygroupname(p_actor uuid, p_groupname text) RETURNS SETOF twmp_group
LANGUAGE sql STABLE AS $$
    SELECT g.* FROM twmp_group g
     WHERE lower(g.groupname) = lower(coalesce(p_groupname, '')) AND twmp_group_visible(p_actor, g.id);
$$;

CREATE OR REPLACE FUNCTION twmp_group_filter(p_actor uuid, p_allowdelete integer, p_userid uuid) RETURNS SETOF twmp_group
LANGUAGE sql STABLE AS $$
    SELECT g.* FROM twmp_group g
     WHERE twmp_group_visible(p_actor, g.id)
       AND (p_allowdelete IS NULL OR g.allowdelete = (p_allowdelete <> 0))
       AND (p_userid IS NULL
            OR EXISTS (SELECT 1 FROM twmp_member m WHERE m.groupid = g.id AND m.userid = p_userid));
$$;

-- TWMP_User_SearchGroupPage <actor>, AllowDelete, UserID, PageIndex, PageSize, Sort
CREATE OR REPLACE FUNCTION twmp_user_searchgrouppage(p_actor uuid, p_allowdelete integer, p_userid uuid,
    p_pageindex integer, p_pagesize integer, p_sort text) RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c refcursor;
    v_records bigint;
BEGIN
    SELECT count(*) INTO v_records FROM twmp_group_filter(p_actor, p_allowdelete, p_userid);
    OPEN c FOR EXECUTE format(
        'SELECT * FROM twmp_group_filter($1, $2, $3) ORDER BY %s, id LIMIT $4 OFFSET $5',
        twmp_order_by(p_sort, ARRAY['id','groupname','allowdelete','createtime'], 'createtime ASC'))
        USING p_actor, p_allowdelete, p_userid, twmp_page_limit(p_pagesize), twmp_page_offset(p_pageindex, p_pagesize);
    RETURN NEXT c;
    RETURN NEXT twmp_page_info(v_records, p_pagesize);
END $$;

-- TWMP_User_GetGroupByUser <actor>, 'UserID': all groups of a user (a user may read its own).
CREATE OR REPLACE FUNCTION twmp_user_getgroupbyuser(p_actor uuid, p_userid uuid) RETURNS SETOF twmp_group
LANGUAGE sql STABLE AS $$
    SELECT g.* FROM twmp_group g JOIN twmp_member m ON m.groupid = g.id
     WHERE m.userid = p_userid AND (twmp_is_signed_in(p_actor) OR p_actor = p_userid)
     ORDER BY g.createtime, g.groupname;
$$;

-- TWMP_User_GetUserByGroup <actor>, 'GroupID'
CREATE OR REPLACE FUNCTION twmp_user_getuserbygroup(p_actor uuid, p_groupid uuid) RETURNS SETOF twmp_user
LANGUAGE sql STABLE AS $$
    SELECT u.* FROM twmp_user u JOIN twmp_member m ON m.userid = u.id
     WHERE m.groupid = p_groupid AND twmp_is_signed_in(p_actor)
     ORDER BY u.username;
$$;

-- TWMP_User_CreateGroup <actor>, @GroupName, @Declaration, AllowDelete
CREATE OR REPLACE FUNCTION twmp_user_creategroup(p_actor uuid, p_groupname text, p_declaration text, p_allowdelete integer)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    IF coalesce(btrim(p_groupname), '') = '' THEN
        RAISE EXCEPTION '组名不能为空。';
    END IF;
    IF EXISTS (SELECT 1 FROM twmp_group WHERE lower(groupname) = lower(p_groupname)) THEN
        RAISE EXCEPTION '组名“%”已经存在。', p_groupname;
    END IF;
    INSERT INTO twmp_group (groupname, declaration, allowdelete)
    VALUES (p_groupname, coalesce(p_declaration, ''), coalesce(p_allowdelete, 1) <> 0);
END $$;

-- TWMP_User_ModifyGroup <actor>, 'GroupID', @GroupName, @Declaration, AllowDelete (NULL = unchanged)
CREATE OR REPLACE FUNCTION twmp_user_modifygroup(p_actor uuid, p_groupid uuid, p_groupname text, p_declaration text,
    p_allowdelete integer) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    IF NOT EXISTS (SELECT 1 FROM twmp_group WHERE id = p_groupid) THEN
        RAISE EXCEPTION '指定的组不存在。';
    END IF;
    IF coalesce(btrim(p_groupname), '') = '' THEN
        RAISE EXCEPTION '组名不能为空。';
    END IF;
    IF EXISTS (SELECT 1 FROM twmp_group WHERE lower(groupname) = lower(p_groupname) AND id <> p_groupid) THEN
        RAISE EXCEPTION '组名“%”已经存在。', p_groupname;
    END IF;
    UPDATE twmp_group
       SET groupname = p_groupname, declaration = coalesce(p_declaration, ''),
           allowdelete = CASE WHEN p_allowdelete IS NULL THEN allowdelete ELSE p_allowdelete <> 0 END
     WHERE id = p_groupid;
END $$;

-- TWMP_User_DeleteGroup <actor>, 'GroupID': built-in groups (AllowDelete false) are kept.
CREATE OR REPLACE FUNCTION twmp_user_deletegroup(p_actor uuid, p_groupid uuid) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    v_allowdelete boolean;
BEGIN
    PERFORM twmp_require_admin(p_actor);
    SELECT allowdelete INTO v_allowdelete FROM twmp_group WHERE id = p_groupid;
    IF NOT FOUND THEN
        RAISE EXCEPTION '指定的组不存在。';
    END IF;
    IF NOT v_allowdelete THEN
        RAISE EXCEPTION '该组是系统内置组，不允许删除。';
    END IF;
    DELETE FROM twmp_member WHERE groupid = p_groupid;
    DELETE FROM twmp_newsclasssecurity WHERE memberid = p_groupid;
    DELETE FROM twmp_group WHERE id = p_groupid;
END $$;

-- TWMP_User_AddUserToGroup <actor>, 'UserID', 'GroupID' (user first)
CREATE OR REPLACE FUNCTION twmp_user_addusertogroup(p_actor uuid, p_userid uuid, p_groupid uuid) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    PERFORM twmp_user_require_user(p_userid);
    IF NOT EXISTS (SELECT 1 FROM twmp_group WHERE id = p_groupid) THEN
        RAISE EXCEPTION '指定的组不存在。';
    END IF;
    IF NOT EXISTS (SELECT 1 FROM twmp_member WHERE userid = p_userid AND groupid = p_groupid) THEN
        INSERT INTO twmp_member (groupid, userid) VALUES (p_groupid, p_userid);
    END IF;
END $$;

-- TWMP_User_DeleteUserFromGroup <actor>, 'GroupID', 'UserID' (group first);
-- the built-in Administrator stays in the Administrators group.
CREATE OR REPLACE FUNCTION twmp_user_deleteuserfromgroup(p_actor uuid, p_groupid uuid, p_userid uuid) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    IF p_groupid = 'd78962fb-fbe9-4728-8007-afda0493d964' AND p_userid = '14969a20-93c7-4b10-92c1-f3c0a029089a' THEN
        RAISE EXCEPTION '不能把系统内置管理员移出管理员组。';
    END IF;
    DELETE FROM twmp_member WHERE groupid = p_groupid AND userid = p_userid;
END $$;

-- TWMP_User_GetMemberName <actor>, 'ID': the name of a user, a group or Everyone.
CREATE OR REPLACE FUNCTION twmp_user_getmembername(p_actor uuid, p_id uuid) RETURNS TABLE (membername text)
LANGUAGE sql STABLE AS $$
    SELECT '所有人'::text WHERE p_id = '35c45b40-47b9-4852-ac33-db6274cfce8f'
    UNION ALL
    SELECT u.username FROM twmp_user u WHERE u.id = p_id
    UNION ALL
    SELECT g.groupname FROM twmp_group g WHERE g.id = p_id;
$$;

/* ======================================================================
 * 5. Site settings (called by Alrolix.Website's SystemConfig.SystemConfig, which names them)
 *    Anyone may read them (every page loads them, Guest too); only
 *    administrators may change them.
 * ====================================================================== */

-- TWMP_SystemConfig_GetAllSystemConfig <actor>: rows (name, value)
CREATE OR REPLACE FUNCTION twmp_systemconfig_getallsystemconfig(p_actor uuid)
RETURNS TABLE (name text, value text)
LANGUAGE sql STABLE AS $$
    SELECT c.name, coalesce(c.value, '') FROM twmp_systemconfig c ORDER BY c.name;
$$;

-- TWMP_SystemConfig_GetSystemConfig <actor>, @Name: one row (value) or none
CREATE OR REPLACE FUNCTION twmp_systemconfig_getsystemconfig(p_actor uuid, p_name text)
RETURNS TABLE (value text)
LANGUAGE sql STABLE AS $$
    SELECT coalesce(c.value, '') FROM twmp_systemconfig c WHERE c.name = p_name;
$$;

-- TWMP_SystemConfig_SetSystemConfig <actor>, @Name, @Value: upsert
CREATE OR REPLACE FUNCTION twmp_systemconfig_setsystemconfig(p_actor uuid, p_name text, p_value text) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    IF coalesce(p_name, '') = '' THEN
        RAISE EXCEPTION '配置项名称不能为空。';
    END IF;
    INSERT INTO twmp_systemconfig (name, value) VALUES (p_name, coalesce(p_value, ''))
    ON CONFLICT (name) DO UPDATE SET value = EXCLUDED.value;
END $$;

/* ======================================================================
 * 6. Logs (called by Alrolix.Website's Log.Log)
 *    Anyone may add an entry and read the save flags; reading and
 *    removing entries and changing the settings is for administrators.
 * ====================================================================== */

-- TWMP_Log_GetLog <actor>, 'ID'
CREATE OR REPLACE FUNCTION twmp_log_getlog(p_actor uuid, p_id uuid) RETURNS SETOF twmp_log
LANGUAGE plpgsql STABLE AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    RETURN QUERY SELECT * FROM twmp_log l WHERE l.id = p_id;
END $$;

CREATE OR REPLACE FUNCTION twmp_log_filter(p_userid uuid, p_username text, p_begintime timestamp,
    p_endtime timestamp, p_logtype integer) RETURNS SETOF twmp_log
LANGUAGE sql STABLE AS $$
    SELECT l.* FROM twmp_log l
     WHERE (p_userid IS NULL OR l.userid = p_userid)
       AND (p_username IS NULL OR p_username = '' OR twmp_contains(l.username, p_username))
       AND (p_begintime IS NULL OR l.time >= p_begintime)
       AND (p_endtime IS NULL OR l.time <= p_endtime)
       AND (p_logtype IS NULL OR l.logtype = p_logtype);
$$;

-- TWMP_Log_SearchLogPage <actor>, UserID|NULL, @UserName|NULL, BeginTime, EndTime, LogType|NULL,
--   PageIndex, PageSize (negative = all), Sort
CREATE OR REPLACE FUNCTION twmp_log_searchlogpage(p_actor uuid, p_userid uuid, p_username text,
    p_begintime timestamp, p_endtime timestamp, p_logtype integer,
    p_pageindex integer, p_pagesize integer, p_sort text) RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c refcursor;
    v_records bigint;
BEGIN
    PERFORM twmp_require_admin(p_actor);
    SELECT count(*) INTO v_records FROM twmp_log_filter(p_userid, p_username, p_begintime, p_endtime, p_logtype);
    OPEN c FOR EXECUTE format(
        'SELECT * FROM twmp_log_filter($1, $2, $3, $4, $5) ORDER BY %s, id LIMIT $6 OFFSET $7',
        twmp_order_by(p_sort, ARRAY['id','userid','username','time','logtype'], 'time DESC'))
        USING p_userid, p_username, p_begintime, p_endtime, p_logtype,
              twmp_page_limit(p_pagesize), twmp_page_offset(p_pageindex, p_pagesize);
    RETURN NEXT c;
    RETURN NEXT twmp_page_info(v_records, p_pagesize);
END $$;

-- TWMP_Log_AddLog 'UserID', @UserName, LogType, @Log: callable by anyone;
-- entries older than the retain span (days) are dropped at the same time.
CREATE OR REPLACE FUNCTION twmp_log_addlog(p_userid uuid, p_username text, p_logtype integer, p_log text) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    v_span integer;
BEGIN
    INSERT INTO twmp_log (userid, username, logtype, log)
    VALUES (coalesce(p_userid, '00000000-0000-0000-0000-000000000000'), coalesce(p_username, ''),
            coalesce(p_logtype, 0), coalesce(p_log, ''));
    SELECT CASE WHEN logvalue ~ '^\s*-?[0-9]{1,9}\s*$' THEN btrim(logvalue)::integer END INTO v_span
      FROM twmp_logconfig WHERE logname = 'RetainSpan';
    IF v_span IS NOT NULL AND v_span > 0 THEN
        DELETE FROM twmp_log WHERE time < localtimestamp - make_interval(days => v_span);
    END IF;
END $$;

-- TWMP_Log_RemoveLog <actor>, 'ID'
CREATE OR REPLACE FUNCTION twmp_log_removelog(p_actor uuid, p_id uuid) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    DELETE FROM twmp_log WHERE id = p_id;
END $$;

-- TWMP_Log_RemoveLogBeforeTime <actor>, 'time': entries at or before the time
CREATE OR REPLACE FUNCTION twmp_log_removelogbeforetime(p_actor uuid, p_time timestamp) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    DELETE FROM twmp_log WHERE time <= p_time;
END $$;

-- TWMP_Log_RemoveAllLog <actor>
CREATE OR REPLACE FUNCTION twmp_log_removealllog(p_actor uuid) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    DELETE FROM twmp_log;
END $$;

-- TWMP_Log_GetRetainSpan <actor>: column logvalue (days); no row = the code's default 90
CREATE OR REPLACE FUNCTION twmp_log_getretainspan(p_actor uuid) RETURNS TABLE (logvalue integer)
LANGUAGE sql STABLE AS $$
    SELECT btrim(c.logvalue)::integer FROM twmp_logconfig c
     WHERE c.logname = 'RetainSpan' AND c.logvalue ~ '^\s*-?[0-9]{1,9}\s*$';
$$;

-- TWMP_Log_SetRetainSpan <actor>, days
CREATE OR REPLACE FUNCTION twmp_log_setretainspan(p_actor uuid, p_retainspan integer) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    INSERT INTO twmp_logconfig (logname, logvalue) VALUES ('RetainSpan', coalesce(p_retainspan, 90)::text)
    ON CONFLICT (logname) DO UPDATE SET logvalue = EXCLUDED.logvalue;
END $$;

-- TWMP_Log_GetSaveConfig <actor>, @Name: column value (boolean); no row = the code's default true
CREATE OR REPLACE FUNCTION twmp_log_getsaveconfig(p_actor uuid, p_name text) RETURNS TABLE (value boolean)
LANGUAGE sql STABLE AS $$
    SELECT c.value FROM twmp_logsaveconfig c WHERE c.name = p_name;
$$;

-- TWMP_Log_SetSaveConfig <actor>, @Name, 1|0: upsert
CREATE OR REPLACE FUNCTION twmp_log_setsaveconfig(p_actor uuid, p_name text, p_value integer) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    IF coalesce(p_name, '') = '' THEN
        RAISE EXCEPTION '日志配置名称不能为空。';
    END IF;
    INSERT INTO twmp_logsaveconfig (name, value) VALUES (p_name, coalesce(p_value, 1) <> 0)
    ON CONFLICT (name) DO UPDATE SET value = EXCLUDED.value;
END $$;

-- TWMP_Log_RemoveSaveConfig <actor>, @Name
CREATE OR REPLACE FUNCTION twmp_log_removesaveconfig(p_actor uuid, p_name text) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    DELETE FROM twmp_logsaveconfig WHERE name = p_name;
END $$;

/* ======================================================================
 * 7. Site keywords (called by Alrolix.Website's News.NewsKey)
 *    Anyone may read them; administrators and the NewsKeys group
 *    (4ea71f72-…) may change them.  The field-list argument is ignored:
 *    every column is returned.
 * ====================================================================== */

CREATE OR REPLACE FUNCTION twmp_newskey_require_editor(p_actor uuid) RETURNS void
LANGUAGE plpgsql STABLE AS $$
BEGIN
    IF NOT (twmp_is_admin(p_actor)
            OR EXISTS (SELECT 1 FROM twmp_member m JOIN twmp_user u ON u.id = m.userid
                        WHERE m.userid = p_actor AND NOT u.isdisable
                          AND m.groupid = '4ea71f72-c598-4fe7-a470-e74d1315821e')) THEN
        RAISE EXCEPTION '权限不足：您不能管理关键词。';
    END IF;
END $$;

-- TWMP_NewsKey_GetNewsKey 'ID'
CREATE OR REPLACE FUNCTION twmp_newskey_getnewskey(p_id uuid) RETURNS SETOF twmp_newskey
LANGUAGE sql STABLE AS $$
    SELECT k.* FROM twmp_newskey k WHERE k.id = p_id;
$$;

-- TWMP_NewsKey_GetAllNewsKey
CREATE OR REPLACE FUNCTION twmp_newskey_getallnewskey() RETURNS SETOF twmp_newskey
LANGUAGE sql STABLE AS $$
    SELECT k.* FROM twmp_newskey k ORDER BY k.keyname, k.id;
$$;

CREATE OR REPLACE FUNCTION twmp_newskey_filter(p_keyword text) RETURNS SETOF twmp_newskey
LANGUAGE sql STABLE AS $$
    SELECT k.* FROM twmp_newskey k
     WHERE p_keyword IS NULL OR p_keyword = ''
        OR twmp_contains(k.keyname, p_keyword) OR twmp_contains(k.keyurl, p_keyword)
        OR twmp_contains(k.declaration, p_keyword);
$$;

-- TWMP_NewsKey_SearchNewsKey @SearchKeyword|NULL, StartRecord, Count|NULL, Fields(NULL)
CREATE OR REPLACE FUNCTION twmp_newskey_searchnewskey(p_keyword text, p_startrecord integer, p_count integer,
    p_fields text) RETURNS SETOF twmp_newskey
LANGUAGE sql STABLE AS $$
    SELECT * FROM twmp_newskey_filter(p_keyword) ORDER BY keyname, id
     LIMIT CASE WHEN p_count IS NULL OR p_count < 0 THEN NULL ELSE p_count END
    OFFSET greatest(coalesce(p_startrecord, 0), 0);
$$;

-- TWMP_NewsKey_SearchNewsKeyPage @SearchKeyword|NULL, PageIndex, PageSize, Fields(NULL)
CREATE OR REPLACE FUNCTION twmp_newskey_searchnewskeypage(p_keyword text, p_pageindex integer, p_pagesize integer,
    p_fields text) RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c refcursor;
    v_records bigint;
BEGIN
    SELECT count(*) INTO v_records FROM twmp_newskey_filter(p_keyword);
    OPEN c FOR SELECT * FROM twmp_newskey_filter(p_keyword) ORDER BY keyname, id
                LIMIT twmp_page_limit(p_pagesize) OFFSET twmp_page_offset(p_pageindex, p_pagesize);
    RETURN NEXT c;
    RETURN NEXT twmp_page_info(v_records, p_pagesize);
END $$;

-- TWMP_NewsKey_AddNewsKey <actor>, @KeyName, @KeyUrl, @Declaration
CREATE OR REPLACE FUNCTION twmp_newskey_addnewskey(p_actor uuid, p_keyname text, p_keyurl text, p_declaration text)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_newskey_require_editor(p_actor);
    IF coalesce(btrim(p_keyname), '') = '' THEN
        RAISE EXCEPTION '关键词名称不能为空。';
    END IF;
    IF EXISTS (SELECT 1 FROM twmp_newskey WHERE lower(keyname) = lower(p_keyname)) THEN
        RAISE EXCEPTION '关键词“%”已经存在。', p_keyname;
    END IF;
    INSERT INTO twmp_newskey (keyname, keyurl, declaration)
    VALUES (p_keyname, coalesce(p_keyurl, ''), coalesce(p_declaration, ''));
END $$;

-- TWMP_NewsKey_ModifyNewsKey <actor>, 'ID', @KeyName, @KeyUrl, @Declaration
CREATE OR REPLACE FUNCTION twmp_newskey_modifynewskey(p_actor uuid, p_id uuid, p_keyname text, p_keyurl text,
    p_declaration text) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_newskey_require_editor(p_actor);
    IF NOT EXISTS (SELECT 1 FROM twmp_newskey WHERE id = p_id) THEN
        RAISE EXCEPTION '指定的关键词不存在。';
    END IF;
    IF coalesce(btrim(p_keyname), '') = '' THEN
        RAISE EXCEPTION '关键词名称不能为空。';
    END IF;
    IF EXISTS (SELECT 1 FROM twmp_newskey WHERE lower(keyname) = lower(p_keyname) AND id <> p_id) THEN
        RAISE EXCEPTION '关键词“%”已经存在。', p_keyname;
    END IF;
    UPDATE twmp_newskey SET keyname = p_keyname, keyurl = coalesce(p_keyurl, ''), declaration = coalesce(p_declaration, '')
     WHERE id = p_id;
END $$;

-- TWMP_NewsKey_RemoveNewsKey <actor>, 'ID'
CREATE OR REPLACE FUNCTION twmp_newskey_removenewskey(p_actor uuid, p_id uuid) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_newskey_require_editor(p_actor);
    DELETE FROM twmp_newskey WHERE id = p_id;
END $$;

/* ======================================================================
 * 8. Uploaded files and folders (called by Alrolix.Website's Files.File and Files.FileClass)
 *    No actor: the owner is passed explicitly.  A NULL folder ID means
 *    the top level (stored as the zero GUID); a NULL owner means any owner.
 *    The site's own inline SQL works on the two tables directly.
 * ====================================================================== */

-- TWMP_File_GetFile 'ID'
CREATE OR REPLACE FUNCTION twmp_file_getfile(p_id uuid) RETURNS SETOF twmp_uploadfile
LANGUAGE sql STABLE AS $$
    SELECT f.* FROM twmp_uploadfile f WHERE f.id = p_id;
$$;

-- TWMP_File_GetFileOfOwnerID 'OwnerID'
CREATE OR REPLACE FUNCTION twmp_file_getfileofownerid(p_ownerid uuid) RETURNS SETOF twmp_uploadfile
LANGUAGE sql STABLE AS $$
    SELECT f.* FROM twmp_uploadfile f WHERE f.ownerid = p_ownerid ORDER BY f.name, f.id;
$$;

-- TWMP_File_GetFileOfClassID <owner|NULL>, <class|NULL>
CREATE OR REPLACE FUNCTION twmp_file_getfileofclassid(p_ownerid uuid, p_classid uuid) RETURNS SETOF twmp_uploadfile
LANGUAGE sql STABLE AS $$
    SELECT f.* FROM twmp_uploadfile f
     WHERE (p_ownerid IS NULL OR f.ownerid = p_ownerid)
       AND f.classid = coalesce(p_classid, '00000000-0000-0000-0000-000000000000')
     ORDER BY f.name, f.id;
$$;

-- TWMP_File_GetFileOfClassIDAndName <owner|NULL>, <class|NULL>, @Name (exact, case-insensitive)
CREATE OR REPLACE FUNCTION twmp_file_getfileofclassidandname(p_ownerid uuid, p_classid uuid, p_name text)
RETURNS SETOF twmp_uploadfile
LANGUAGE sql STABLE AS $$
    SELECT f.* FROM twmp_uploadfile f
     WHERE (p_ownerid IS NULL OR f.ownerid = p_ownerid)
       AND f.classid = coalesce(p_classid, '00000000-0000-0000-0000-000000000000')
       AND lower(f.name) = lower(p_name)
     ORDER BY f.createtime, f.id;
$$;

-- TWMP_File_GetName 'ID'
CREATE OR REPLACE FUNCTION twmp_file_getname(p_id uuid) RETURNS TABLE (name text)
LANGUAGE sql STABLE AS $$
    SELECT coalesce(f.name, '') FROM twmp_uploadfile f WHERE f.id = p_id;
$$;

-- TWMP_File_GetSavePath 'ID'
CREATE OR REPLACE FUNCTION twmp_file_getsavepath(p_id uuid) RETURNS TABLE (savepath text)
LANGUAGE sql STABLE AS $$
    SELECT coalesce(f.savepath, '') FROM twmp_uploadfile f WHERE f.id = p_id;
$$;

-- TWMP_File_RemoveFile 'ID'
CREATE OR REPLACE FUNCTION twmp_file_removefile(p_id uuid) RETURNS void
LANGUAGE sql AS $$
    DELETE FROM twmp_uploadfile WHERE id = p_id;
$$;

-- TWMP_FileClass_GetFileClass 'ID': no row for an unknown ID
CREATE OR REPLACE FUNCTION twmp_fileclass_getfileclass(p_id uuid) RETURNS SETOF twmp_uploadfileclass
LANGUAGE sql STABLE AS $$
    SELECT c.* FROM twmp_uploadfileclass c WHERE c.id = p_id;
$$;

-- TWMP_FileClass_GetSubFileClass <owner|NULL>, <ID|NULL>: the sub-folders; refuses an
-- unknown owner or an unknown (non-NULL, non-root) folder.
CREATE OR REPLACE FUNCTION twmp_fileclass_getsubfileclass(p_ownerid uuid, p_id uuid) RETURNS SETOF twmp_uploadfileclass
LANGUAGE plpgsql STABLE AS $$
BEGIN
    IF p_ownerid IS NOT NULL AND NOT EXISTS (SELECT 1 FROM twmp_user WHERE id = p_ownerid) THEN
        RAISE EXCEPTION '文件类别的所有者不存在。';
    END IF;
    IF p_id IS NOT NULL AND p_id <> '00000000-0000-0000-0000-000000000000'
       AND NOT EXISTS (SELECT 1 FROM twmp_uploadfileclass WHERE id = p_id) THEN
        RAISE EXCEPTION '指定的文件类别不存在。';
    END IF;
    RETURN QUERY
        SELECT c.* FROM twmp_uploadfileclass c
         WHERE (p_ownerid IS NULL OR c.ownerid = p_ownerid)
           AND c.parentid = coalesce(p_id, '00000000-0000-0000-0000-000000000000')
         ORDER BY c.name, c.id;
END $$;

-- EXEC TWMP_FileClass_GetSubFileClassOfName <owner|NULL>, <parent|NULL>, @Name
CREATE OR REPLACE FUNCTION twmp_fileclass_getsubfileclassofname(p_ownerid uuid, p_parentid uuid, p_name text)
RETURNS SETOF twmp_uploadfileclass
LANGUAGE sql STABLE AS $$
    SELECT c.* FROM twmp_uploadfileclass c
     WHERE (p_ownerid IS NULL OR c.ownerid = p_ownerid)
       AND c.parentid = coalesce(p_parentid, '00000000-0000-0000-0000-000000000000')
       AND lower(c.name) = lower(p_name)
     ORDER BY c.createtime, c.id;
$$;

-- TWMP_FileClass_GetName 'ID'
CREATE OR REPLACE FUNCTION twmp_fileclass_getname(p_id uuid) RETURNS TABLE (name text)
LANGUAGE sql STABLE AS $$
    SELECT c.name::text FROM twmp_uploadfileclass c WHERE c.id = p_id;
$$;

CREATE OR REPLACE FUNCTION twmp_fileclass_check_name(p_name text) RETURNS void
LANGUAGE plpgsql IMMUTABLE AS $$
BEGIN
    IF p_name IS NULL OR p_name = '' OR length(p_name) > 50 THEN
        RAISE EXCEPTION '文件类别名称不能为空，也不能超过 50 个字符。';
    END IF;
END $$;

-- EXEC TWMP_FileClass_ModifyFileClass 'ID', 'OwnerID', @Name
CREATE OR REPLACE FUNCTION twmp_fileclass_modifyfileclass(p_id uuid, p_ownerid uuid, p_name text) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_fileclass_check_name(p_name);
    IF p_ownerid IS NULL OR NOT EXISTS (SELECT 1 FROM twmp_user WHERE id = p_ownerid) THEN
        RAISE EXCEPTION '文件类别的所有者不存在。';
    END IF;
    IF NOT EXISTS (SELECT 1 FROM twmp_uploadfileclass WHERE id = p_id) THEN
        RAISE EXCEPTION '指定的文件类别不存在。';
    END IF;
    UPDATE twmp_uploadfileclass SET ownerid = p_ownerid, name = p_name WHERE id = p_id;
END $$;

-- EXEC TWMP_FileClass_ModifyFileClass2 'ID', @Name
CREATE OR REPLACE FUNCTION twmp_fileclass_modifyfileclass2(p_id uuid, p_name text) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_fileclass_check_name(p_name);
    IF NOT EXISTS (SELECT 1 FROM twmp_uploadfileclass WHERE id = p_id) THEN
        RAISE EXCEPTION '指定的文件类别不存在。';
    END IF;
    UPDATE twmp_uploadfileclass SET name = p_name WHERE id = p_id;
END $$;

/* ======================================================================
 * 9. News harvesting configurations (called by Alrolix.Website's News.PickConfig)
 *    Reading: anyone; adding, changing, removing: administrators.
 * ====================================================================== */

-- TWMP_PickConfig_GetConfig 'ID'
CREATE OR REPLACE FUNCTION twmp_pickconfig_getconfig(p_id uuid) RETURNS SETOF twmp_newspickconfig
LANGUAGE sql STABLE AS $$
    SELECT p.* FROM twmp_newspickconfig p WHERE p.id = p_id;
$$;

-- TWMP_PickConfig_GetAllConfig
CREATE OR REPLACE FUNCTION twmp_pickconfig_getallconfig() RETURNS SETOF twmp_newspickconfig
LANGUAGE sql STABLE AS $$
    SELECT p.* FROM twmp_newspickconfig p ORDER BY p.createtime, p.id;
$$;

-- TWMP_PickConfig_GetConfigWithLastPickTime: the configurations due for picking (IntervalTime in minutes,
-- 0 for picking by hand only), least recently picked first
CREATE OR REPLACE FUNCTION twmp_pickconfig_getconfigwithlastpicktime() RETURNS SETOF twmp_newspickconfig
LANGUAGE sql STABLE AS $$
    SELECT p.* FROM twmp_newspickconfig p
     WHERE p.intervaltime > 0 AND p.lastpicktime <= localtimestamp - make_interval(mins => p.intervaltime)
     ORDER BY p.lastpicktime, p.id;
$$;

CREATE OR REPLACE FUNCTION twmp_pickconfig_filter(p_keyword text) RETURNS SETOF twmp_newspickconfig
LANGUAGE sql STABLE AS $$
    SELECT p.* FROM twmp_newspickconfig p
     WHERE p_keyword IS NULL OR p_keyword = ''
        OR twmp_contains(p.newsclassname, p_keyword) OR twmp_contains(p.fromurl, p_keyword)
        OR twmp_contains(p.urlprefix, p_keyword) OR twmp_contains(p.defaultauthor, p_keyword)
        OR twmp_contains(p.defaultprovenance, p_keyword);
$$;

CREATE OR REPLACE FUNCTION twmp_pickconfig_orderby(p_sort text) RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT twmp_order_by(p_sort, ARRAY['id','newsclassid','newsclassname','fromurl','urlprefix','urlonly',
                                       'intervaltime','lastpicktime','createtime','browsecount'], 'lastpicktime ASC');
$$;

-- TWMP_PickConfig_SearchConfig @SearchKeyword|NULL, StartRecord, Count|NULL, '[LastPickTime] ASC'
CREATE OR REPLACE FUNCTION twmp_pickconfig_searchconfig(p_keyword text, p_startrecord integer, p_count integer,
    p_sort text) RETURNS SETOF twmp_newspickconfig
LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY EXECUTE format(
        'SELECT * FROM twmp_pickconfig_filter($1) ORDER BY %s, id LIMIT $2 OFFSET $3', twmp_pickconfig_orderby(p_sort))
        USING p_keyword, CASE WHEN p_count IS NULL OR p_count < 0 THEN NULL ELSE p_count END,
              greatest(coalesce(p_startrecord, 0), 0);
END $$;

-- TWMP_PickConfig_SearchConfigPage @SearchKeyword|NULL, PageIndex, PageSize, '[LastPickTime] ASC'
CREATE OR REPLACE FUNCTION twmp_pickconfig_searchconfigpage(p_keyword text, p_pageindex integer, p_pagesize integer,
    p_sort text) RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c refcursor;
    v_records bigint;
BEGIN
    SELECT count(*) INTO v_records FROM twmp_pickconfig_filter(p_keyword);
    OPEN c FOR EXECUTE format(
        'SELECT * FROM twmp_pickconfig_filter($1) ORDER BY %s, id LIMIT $2 OFFSET $3', twmp_pickconfig_orderby(p_sort))
        USING p_keyword, twmp_page_limit(p_pagesize), twmp_page_offset(p_pageindex, p_pagesize);
    RETURN NEXT c;
    RETURN NEXT twmp_page_info(v_records, p_pagesize);
END $$;

CREATE OR REPLACE FUNCTION twmp_pickconfig_classname(p_newsclassid uuid) RETURNS text
LANGUAGE plpgsql STABLE AS $$
DECLARE
    v_name text;
BEGIN
    SELECT coalesce(name, '') INTO v_name FROM twmp_newsclass WHERE id = p_newsclassid;
    IF NOT FOUND THEN
        RAISE EXCEPTION '指定的新闻分类不存在。';
    END IF;
    RETURN v_name;
END $$;

-- TWMP_PickConfig_AddPickConfig <actor>, 'NewsClassID', @FromURL, @URLPrefix, @URLListBlockRegularExpressions,
--   @URLRegularExpressions, @SubjectRegularExpressions, @BodyRegularExpressions, @AuthorRegularExpressions,
--   @PushTimeRegularExpressions, @ProvenanceRegularExpressions, @DefaultAuthor, @DefaultProvenance, URLOnly, IntervalTime
CREATE OR REPLACE FUNCTION twmp_pickconfig_addpickconfig(p_actor uuid, p_newsclassid uuid, p_fromurl text,
    p_urlprefix text, p_urllistblockregularexpressions text, p_urlregularexpressions text,
    p_subjectregularexpressions text, p_bodyregularexpressions text, p_authorregularexpressions text,
    p_pushtimeregularexpressions text, p_provenanceregularexpressions text, p_defaultauthor text,
    p_defaultprovenance text, p_urlonly integer, p_intervaltime integer) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    INSERT INTO twmp_newspickconfig (newsclassid, newsclassname, fromurl, urlprefix, urllistblockregularexpressions,
        urlregularexpressions, subjectregularexpressions, bodyregularexpressions, authorregularexpressions,
        pushtimeregularexpressions, provenanceregularexpressions, defaultauthor, defaultprovenance,
        urlonly, intervaltime, lastpicktime, createtime, browsecount)
    VALUES (p_newsclassid, twmp_pickconfig_classname(p_newsclassid), coalesce(p_fromurl, ''), coalesce(p_urlprefix, ''),
        coalesce(p_urllistblockregularexpressions, ''), coalesce(p_urlregularexpressions, ''),
        coalesce(p_subjectregularexpressions, ''), coalesce(p_bodyregularexpressions, ''),
        coalesce(p_authorregularexpressions, ''), coalesce(p_pushtimeregularexpressions, ''),
        coalesce(p_provenanceregularexpressions, ''), coalesce(p_defaultauthor, ''), coalesce(p_defaultprovenance, ''),
        coalesce(p_urlonly, 0) <> 0, coalesce(p_intervaltime, 0), localtimestamp, localtimestamp, 0);
END $$;

-- TWMP_PickConfig_ModifyPickConfig <actor>, 'ID', 'NewsClassID', then as AddPickConfig's 3..15
CREATE OR REPLACE FUNCTION twmp_pickconfig_modifypickconfig(p_actor uuid, p_id uuid, p_newsclassid uuid, p_fromurl text,
    p_urlprefix text, p_urllistblockregularexpressions text, p_urlregularexpressions text,
    p_subjectregularexpressions text, p_bodyregularexpressions text, p_authorregularexpressions text,
    p_pushtimeregularexpressions text, p_provenanceregularexpressions text, p_defaultauthor text,
    p_defaultprovenance text, p_urlonly integer, p_intervaltime integer) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    IF NOT EXISTS (SELECT 1 FROM twmp_newspickconfig WHERE id = p_id) THEN
        RAISE EXCEPTION '指定的采集配置不存在。';
    END IF;
    UPDATE twmp_newspickconfig
       SET newsclassid = p_newsclassid, newsclassname = twmp_pickconfig_classname(p_newsclassid),
           fromurl = coalesce(p_fromurl, ''), urlprefix = coalesce(p_urlprefix, ''),
           urllistblockregularexpressions = coalesce(p_urllistblockregularexpressions, ''),
           urlregularexpressions = coalesce(p_urlregularexpressions, ''),
           subjectregularexpressions = coalesce(p_subjectregularexpressions, ''),
           bodyregularexpressions = coalesce(p_bodyregularexpressions, ''),
           authorregularexpressions = coalesce(p_authorregularexpressions, ''),
           pushtimeregularexpressions = coalesce(p_pushtimeregularexpressions, ''),
           provenanceregularexpressions = coalesce(p_provenanceregularexpressions, ''),
           defaultauthor = coalesce(p_defaultauthor, ''), defaultprovenance = coalesce(p_defaultprovenance, ''),
           urlonly = coalesce(p_urlonly, 0) <> 0, intervaltime = coalesce(p_intervaltime, 0)
     WHERE id = p_id;
END $$;

-- TWMP_PickConfig_AddCount 'ID', Count: adds the harvested items to the total
CREATE OR REPLACE FUNCTION twmp_pickconfig_addcount(p_id uuid, p_count integer) RETURNS void
LANGUAGE sql AS $$
    UPDATE twmp_newspickconfig SET browsecount = browsecount + coalesce(p_count, 0) WHERE id = p_id;
$$;

-- TWMP_PickConfig_RemovePickConfig <actor>, 'ID'
CREATE OR REPLACE FUNCTION twmp_pickconfig_removepickconfig(p_actor uuid, p_id uuid) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    DELETE FROM twmp_newspickconfig WHERE id = p_id;
END $$;

-- TWMP_PickConfig_RefreshLastPickTime 'ID'
CREATE OR REPLACE FUNCTION twmp_pickconfig_refreshlastpicktime(p_id uuid) RETURNS void
LANGUAGE sql AS $$
    UPDATE twmp_newspickconfig SET lastpicktime = localtimestamp WHERE id = p_id;
$$;

/* ======================================================================
 * 10. News classes and their security (called by Alrolix.Website's News.NewsClass)
 *    Rights come from the class's security rows whose member is the
 *    actor, one of its groups, or Everyone (35c45b40-…); AllSecurity
 *    gives every right; administrators (and the NULL actor) have all.
 *    Rights are not inherited at run time: a new class copies its
 *    parent's rows; a new top-level class gets Everyone = read rights.
 *    A class is visible when it is top level, when the actor may list
 *    the sub-classes of its parent (ListClass), or when it holds any
 *    right on the class itself.
 * ====================================================================== */

-- Has the actor the named right (a column name of twmp_newsclasssecurity) on the class?
CREATE OR REPLACE FUNCTION twmp_newsclass_can(p_classid uuid, p_actor uuid, p_right text) RETURNS boolean
LANGUAGE sql STABLE AS $$
    SELECT twmp_is_admin(p_actor) OR coalesce((
        SELECT bool_or(s.allsecurity OR CASE p_right
                WHEN 'listnews' THEN s.listnews                WHEN 'readnews' THEN s.readnews
                WHEN 'createnews' THEN s.createnews            WHEN 'modifynews' THEN s.modifynews
                WHEN 'deletenews' THEN s.deletenews            WHEN 'verifynews' THEN s.verifynews
                WHEN 'setnewsscore' THEN s.setnewsscore        WHEN 'listclass' THEN s.listclass
                WHEN 'createclass' THEN s.createclass          WHEN 'deletesubclassandnews' THEN s.deletesubclassandnews
                WHEN 'deleteclass' THEN s.deleteclass          WHEN 'readclasssecurity' THEN s.readclasssecurity
                WHEN 'changeclasssecurity' THEN s.changeclasssecurity WHEN 'listothernews' THEN s.listothernews
                WHEN 'readothernews' THEN s.readothernews      WHEN 'modifyothernews' THEN s.modifyothernews
                WHEN 'deleteothernews' THEN s.deleteothernews  ELSE false END)
          FROM twmp_newsclasssecurity s
         WHERE s.newsclassid = p_classid AND s.memberid = ANY (twmp_member_ids(p_actor))), false);
$$;

CREATE OR REPLACE FUNCTION twmp_newsclass_visible(p_classid uuid, p_parentid uuid, p_actor uuid) RETURNS boolean
LANGUAGE sql STABLE AS $$
    SELECT twmp_is_admin(p_actor)
        OR p_parentid = '00000000-0000-0000-0000-000000000000'
        OR twmp_newsclass_can(p_parentid, p_actor, 'listclass')
        OR EXISTS (SELECT 1 FROM twmp_newsclasssecurity s
                    WHERE s.newsclassid = p_classid AND s.memberid = ANY (twmp_member_ids(p_actor))
                      AND (s.allsecurity OR s.listnews OR s.readnews OR s.createnews OR s.modifynews
                           OR s.deletenews OR s.verifynews OR s.setnewsscore OR s.listclass OR s.createclass
                           OR s.deletesubclassandnews OR s.deleteclass OR s.readclasssecurity
                           OR s.changeclasssecurity OR s.listothernews OR s.readothernews
                           OR s.modifyothernews OR s.deleteothernews));
$$;

-- The class and all classes below it.
CREATE OR REPLACE FUNCTION twmp_newsclass_subtree(p_classid uuid) RETURNS SETOF uuid
LANGUAGE sql STABLE AS $$
    WITH RECURSIVE t(id) AS (
        SELECT c.id FROM twmp_newsclass c WHERE c.id = p_classid
        UNION
        SELECT c.id FROM twmp_newsclass c JOIN t ON c.parentnewsclassid = t.id
    )
    SELECT id FROM t;
$$;

CREATE OR REPLACE FUNCTION twmp_newsclass_parent(p_classid uuid) RETURNS uuid
LANGUAGE plpgsql STABLE AS $$
DECLARE
    v_parent uuid;
BEGIN
    SELECT parentnewsclassid INTO v_parent FROM twmp_newsclass WHERE id = p_classid;
    IF NOT FOUND THEN
        RAISE EXCEPTION '指定的新闻分类不存在。';
    END IF;
    RETURN v_parent;
END $$;

-- Changing a class (its settings, place and order): administrators, holders of
-- CreateClass on its parent, holders of AllSecurity on the class.
CREATE OR REPLACE FUNCTION twmp_newsclass_require_manage(p_actor uuid, p_classid uuid) RETURNS void
LANGUAGE plpgsql STABLE AS $$
DECLARE
    v_parent uuid := twmp_newsclass_parent(p_classid);
BEGIN
    IF NOT (twmp_is_admin(p_actor)
            OR (v_parent <> '00000000-0000-0000-0000-000000000000' AND twmp_newsclass_can(v_parent, p_actor, 'createclass'))
            OR twmp_newsclass_can(p_classid, p_actor, 'allsecurity')) THEN
        RAISE EXCEPTION '权限不足：您不能修改该新闻分类。';
    END IF;
END $$;

-- Creating a class under a parent (zero GUID = top level, administrators only).
CREATE OR REPLACE FUNCTION twmp_newsclass_require_create(p_actor uuid, p_parentid uuid) RETURNS void
LANGUAGE plpgsql STABLE AS $$
BEGIN
    IF p_parentid <> '00000000-0000-0000-0000-000000000000'
       AND NOT EXISTS (SELECT 1 FROM twmp_newsclass WHERE id = p_parentid) THEN
        RAISE EXCEPTION '上级新闻分类不存在。';
    END IF;
    IF NOT (twmp_is_admin(p_actor)
            OR (p_parentid <> '00000000-0000-0000-0000-000000000000'
                AND twmp_newsclass_can(p_parentid, p_actor, 'createclass'))) THEN
        RAISE EXCEPTION '权限不足：您不能在该分类下创建子分类。';
    END IF;
END $$;

-- Renumber the children of a parent 0, 1, 2, … in their present order.
CREATE OR REPLACE FUNCTION twmp_newsclass_renumber(p_parentid uuid) RETURNS void
LANGUAGE sql AS $$
    UPDATE twmp_newsclass c SET sortindex = o.rn - 1
      FROM (SELECT id, row_number() OVER (ORDER BY sortindex, name, id) AS rn
              FROM twmp_newsclass WHERE parentnewsclassid = p_parentid) o
     WHERE c.id = o.id AND c.sortindex <> o.rn - 1;
$$;

-- TWMP_NewsClass_GetNewsClass <actor>, 'NewsClassID'
CREATE OR REPLACE FUNCTION twmp_newsclass_getnewsclass(p_actor uuid, p_newsclassid uuid) RETURNS SETOF twmp_newsclass
LANGUAGE sql STABLE AS $$
    SELECT c.* FROM twmp_newsclass c
     WHERE c.id = p_newsclassid AND twmp_newsclass_visible(c.id, c.parentnewsclassid, p_actor);
$$;

CREATE OR REPLACE FUNCTION twmp_newsclass_subfilter(p_actor uuid, p_parentid uuid, p_newwindow integer,
    p_approve integer, p_url integer, p_hidden integer, p_allowreview integer, p_approvereview integer,
    p_allowscore integer, p_allowmultiscore integer) RETURNS SETOF twmp_newsclass
LANGUAGE sql STABLE AS $$
    SELECT c.* FROM twmp_newsclass c
     WHERE c.parentnewsclassid = coalesce(p_parentid, '00000000-0000-0000-0000-000000000000')
       AND twmp_newsclass_visible(c.id, c.parentnewsclassid, p_actor)
       AND (p_newwindow IS NULL OR c.newwindow = (p_newwindow <> 0))
       AND (p_approve IS NULL OR c.approve = (p_approve <> 0))
       AND (p_url IS NULL OR (coalesce(c.url, '') <> '') = (p_url <> 0))
       AND (p_hidden IS NULL OR c.hidden = (p_hidden <> 0))
       AND (p_allowreview IS NULL OR c.allowreview = (p_allowreview <> 0))
       AND (p_approvereview IS NULL OR c.approvereview = (p_approvereview <> 0))
       AND (p_allowscore IS NULL OR c.allowscore = (p_allowscore <> 0))
       AND (p_allowmultiscore IS NULL OR c.allowmultiscore = (p_allowmultiscore <> 0));
$$;

-- TWMP_NewsClass_GetSubNewsClass <actor>, <parent|NULL = top level>, NewWindow, Approve, URL, Hidden,
--   AllowReview, ApproveReview, AllowScore, AllowMultiScore, StartRecord, Count|NULL, '*', '[SortIndex] ASC'
CREATE OR REPLACE FUNCTION twmp_newsclass_getsubnewsclass(p_actor uuid, p_parentid uuid, p_newwindow integer,
    p_approve integer, p_url integer, p_hidden integer, p_allowreview integer, p_approvereview integer,
    p_allowscore integer, p_allowmultiscore integer, p_startrecord integer, p_count integer,
    p_fields text, p_sort text) RETURNS SETOF twmp_newsclass
LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY EXECUTE format(
        'SELECT * FROM twmp_newsclass_subfilter($1, $2, $3, $4, $5, $6, $7, $8, $9, $10) ORDER BY %s, id LIMIT $11 OFFSET $12',
        twmp_order_by(p_sort, ARRAY['id','parentnewsclassid','sortindex','name','newwindow','approve','url','hidden',
                                    'approvereview','allowscore','allowreview','allowmultiscore'], 'sortindex ASC'))
        USING p_actor, p_parentid, p_newwindow, p_approve, p_url, p_hidden, p_allowreview, p_approvereview,
              p_allowscore, p_allowmultiscore,
              CASE WHEN p_count IS NULL OR p_count < 0 THEN NULL ELSE p_count END,
              greatest(coalesce(p_startrecord, 0), 0);
END $$;

-- SELECT * FROM TWMP_NewsClass_GetNewsClassPath('id'): top level first, the class itself last.
CREATE OR REPLACE FUNCTION twmp_newsclass_getnewsclasspath(p_newsclassid uuid) RETURNS SETOF twmp_newsclass
LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY
        WITH RECURSIVE p(id, parentid, depth) AS (
            SELECT c.id, c.parentnewsclassid, 0 FROM twmp_newsclass c WHERE c.id = p_newsclassid
            UNION ALL
            SELECT c.id, c.parentnewsclassid, p.depth + 1
              FROM twmp_newsclass c JOIN p ON c.id = p.parentid
             WHERE p.depth < 100
        )
        SELECT c.* FROM p JOIN twmp_newsclass c ON c.id = p.id ORDER BY p.depth DESC;
END $$;

-- TWMP_NewsClass_CreateNewsClass <actor>, 'ParentNewsClassID' (zero GUID = top level), @Name, NewWindow,
--   Approve, @Declaration, @URL, Hidden, ApproveReview, AllowScore, AllowReview, AllowMultiScore, @Image
CREATE OR REPLACE FUNCTION twmp_newsclass_createnewsclass(p_actor uuid, p_parentid uuid, p_name text,
    p_newwindow integer, p_approve integer, p_declaration text, p_url text, p_hidden integer,
    p_approvereview integer, p_allowscore integer, p_allowreview integer, p_allowmultiscore integer,
    p_image text) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    v_parent uuid := coalesce(p_parentid, '00000000-0000-0000-0000-000000000000');
    v_id uuid := gen_random_uuid();
BEGIN
    PERFORM twmp_newsclass_require_create(p_actor, v_parent);
    IF coalesce(btrim(p_name), '') = '' THEN
        RAISE EXCEPTION '分类名称不能为空。';
    END IF;
    INSERT INTO twmp_newsclass (id, parentnewsclassid, sortindex, name, newwindow, approve, declaration, url, hidden,
        approvereview, allowscore, allowreview, allowmultiscore, image)
    VALUES (v_id, v_parent,
        coalesce((SELECT max(sortindex) + 1 FROM twmp_newsclass WHERE parentnewsclassid = v_parent), 0),
        p_name, coalesce(p_newwindow, 0) <> 0, coalesce(p_approve, 0) <> 0, coalesce(p_declaration, ''),
        coalesce(p_url, ''), coalesce(p_hidden, 0) <> 0, coalesce(p_approvereview, 0) <> 0,
        coalesce(p_allowscore, 0) <> 0, coalesce(p_allowreview, 0) <> 0, coalesce(p_allowmultiscore, 0) <> 0,
        coalesce(p_image, ''));
    IF v_parent = '00000000-0000-0000-0000-000000000000' THEN
        INSERT INTO twmp_newsclasssecurity (newsclassid, memberid, listnews, readnews, listclass, listothernews, readothernews)
        VALUES (v_id, '35c45b40-47b9-4852-ac33-db6274cfce8f', true, true, true, true, true);
    ELSE
        INSERT INTO twmp_newsclasssecurity (newsclassid, memberid, allsecurity, listnews, readnews, createnews,
            modifynews, deletenews, verifynews, setnewsscore, listclass, createclass, deletesubclassandnews,
            deleteclass, readclasssecurity, changeclasssecurity, listothernews, readothernews, modifyothernews,
            deleteothernews)
        SELECT v_id, memberid, allsecurity, listnews, readnews, createnews, modifynews, deletenews, verifynews,
               setnewsscore, listclass, createclass, deletesubclassandnews, deleteclass, readclasssecurity,
               changeclasssecurity, listothernews, readothernews, modifyothernews, deleteothernews
          FROM twmp_newsclasssecurity WHERE newsclassid = v_parent;
    END IF;
END $$;

-- TWMP_NewsClass_ModifyNewsClass <actor>, 'ID', then as CreateNewsClass; the class name copies follow.
CREATE OR REPLACE FUNCTION twmp_newsclass_modifynewsclass(p_actor uuid, p_id uuid, p_name text,
    p_newwindow integer, p_approve integer, p_declaration text, p_url text, p_hidden integer,
    p_approvereview integer, p_allowscore integer, p_allowreview integer, p_allowmultiscore integer,
    p_image text) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_newsclass_require_manage(p_actor, p_id);
    IF coalesce(btrim(p_name), '') = '' THEN
        RAISE EXCEPTION '分类名称不能为空。';
    END IF;
    UPDATE twmp_newsclass
       SET name = p_name, newwindow = coalesce(p_newwindow, 0) <> 0, approve = coalesce(p_approve, 0) <> 0,
           declaration = coalesce(p_declaration, ''), url = coalesce(p_url, ''), hidden = coalesce(p_hidden, 0) <> 0,
           approvereview = coalesce(p_approvereview, 0) <> 0, allowscore = coalesce(p_allowscore, 0) <> 0,
           allowreview = coalesce(p_allowreview, 0) <> 0, allowmultiscore = coalesce(p_allowmultiscore, 0) <> 0,
           image = coalesce(p_image, '')
     WHERE id = p_id;
    UPDATE twmp_news SET newsclassname = p_name WHERE newsclassid = p_id;
    UPDATE twmp_newspickconfig SET newsclassname = p_name WHERE newsclassid = p_id;
END $$;

-- TWMP_NewsClass_MoveNewsClass <actor>, 'ID', 'ParentNewsClassID' (zero GUID = top level)
CREATE OR REPLACE FUNCTION twmp_newsclass_movenewsclass(p_actor uuid, p_id uuid, p_parentid uuid) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    v_target uuid := coalesce(p_parentid, '00000000-0000-0000-0000-000000000000');
    v_old uuid;
BEGIN
    PERFORM twmp_newsclass_require_manage(p_actor, p_id);
    PERFORM twmp_newsclass_require_create(p_actor, v_target);
    IF v_target IN (SELECT twmp_newsclass_subtree(p_id)) THEN
        RAISE EXCEPTION '不能把分类移动到它自己或它的子分类下面。';
    END IF;
    SELECT parentnewsclassid INTO v_old FROM twmp_newsclass WHERE id = p_id;
    IF v_old = v_target THEN
        RETURN;
    END IF;
    UPDATE twmp_newsclass
       SET parentnewsclassid = v_target,
           sortindex = coalesce((SELECT max(sortindex) + 1 FROM twmp_newsclass WHERE parentnewsclassid = v_target), 0)
     WHERE id = p_id;
    PERFORM twmp_newsclass_renumber(v_old);
END $$;

-- TWMP_NewsClass_RemoveNewsClass <actor>, 'ID': the class, its sub-classes and all their news.
CREATE OR REPLACE FUNCTION twmp_newsclass_removenewsclass(p_actor uuid, p_id uuid) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    v_parent uuid := twmp_newsclass_parent(p_id);
    v_ids uuid[];
BEGIN
    IF NOT (twmp_newsclass_can(p_id, p_actor, 'deleteclass')
            OR (v_parent <> '00000000-0000-0000-0000-000000000000'
                AND twmp_newsclass_can(v_parent, p_actor, 'deletesubclassandnews'))) THEN
        RAISE EXCEPTION '权限不足：您不能删除该新闻分类。';
    END IF;
    SELECT array_agg(t) INTO v_ids FROM twmp_newsclass_subtree(p_id) t;
    DELETE FROM twmp_newsreview WHERE newsclassid = ANY (v_ids)
        OR newsid IN (SELECT id FROM twmp_news WHERE newsclassid = ANY (v_ids));
    DELETE FROM twmp_newsscore WHERE newsclassid = ANY (v_ids)
        OR newsid IN (SELECT id FROM twmp_news WHERE newsclassid = ANY (v_ids));
    DELETE FROM twmp_news WHERE newsclassid = ANY (v_ids);
    DELETE FROM twmp_newspickconfig WHERE newsclassid = ANY (v_ids);
    DELETE FROM twmp_newsclasssecurity WHERE newsclassid = ANY (v_ids);
    DELETE FROM twmp_newsclass WHERE id = ANY (v_ids);
    PERFORM twmp_newsclass_renumber(v_parent);
END $$;

-- Move a class one place up (p_step = -1) or down (+1) among its siblings.
CREATE OR REPLACE FUNCTION twmp_newsclass_shift(p_actor uuid, p_id uuid, p_step integer) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    v_parent uuid;
    v_index integer;
    v_other uuid;
BEGIN
    PERFORM twmp_newsclass_require_manage(p_actor, p_id);
    v_parent := twmp_newsclass_parent(p_id);
    PERFORM twmp_newsclass_renumber(v_parent);
    SELECT sortindex INTO v_index FROM twmp_newsclass WHERE id = p_id;
    SELECT id INTO v_other FROM twmp_newsclass
     WHERE parentnewsclassid = v_parent AND sortindex = v_index + p_step;
    IF FOUND THEN
        UPDATE twmp_newsclass SET sortindex = v_index WHERE id = v_other;
        UPDATE twmp_newsclass SET sortindex = v_index + p_step WHERE id = p_id;
    END IF;
END $$;

-- TWMP_NewsClass_ToFrontNewsClass <actor>, 'ID'
CREATE OR REPLACE FUNCTION twmp_newsclass_tofrontnewsclass(p_actor uuid, p_id uuid) RETURNS void
LANGUAGE sql AS $$
    SELECT twmp_newsclass_shift(p_actor, p_id, -1);
$$;

-- TWMP_NewsClass_ToBackNewsClass <actor>, 'ID'
CREATE OR REPLACE FUNCTION twmp_newsclass_tobacknewsclass(p_actor uuid, p_id uuid) RETURNS void
LANGUAGE sql AS $$
    SELECT twmp_newsclass_shift(p_actor, p_id, 1);
$$;

-- TWMP_NewsClass_SetSortIndexNewsClass <actor>, 'ClassID', NewSortIndex
CREATE OR REPLACE FUNCTION twmp_newsclass_setsortindexnewsclass(p_actor uuid, p_id uuid, p_sortindex integer)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_newsclass_require_manage(p_actor, p_id);
    UPDATE twmp_newsclass SET sortindex = coalesce(p_sortindex, 0) WHERE id = p_id;
END $$;

-- TWMP_NewsClass_GetSecurity 'ID' (the entry's own ID)
CREATE OR REPLACE FUNCTION twmp_newsclass_getsecurity(p_id uuid) RETURNS SETOF twmp_newsclasssecurity
LANGUAGE sql STABLE AS $$
    SELECT s.* FROM twmp_newsclasssecurity s WHERE s.id = p_id;
$$;

-- TWMP_NewsClass_GetSecurityByNewsClassID <actor>, 'NewsClassID' (needs ReadClassSecurity)
CREATE OR REPLACE FUNCTION twmp_newsclass_getsecuritybynewsclassid(p_actor uuid, p_newsclassid uuid)
RETURNS SETOF twmp_newsclasssecurity
LANGUAGE plpgsql STABLE AS $$
BEGIN
    IF NOT (twmp_newsclass_can(p_newsclassid, p_actor, 'readclasssecurity')
            OR twmp_newsclass_can(p_newsclassid, p_actor, 'changeclasssecurity')) THEN
        RAISE EXCEPTION '权限不足：您不能查看该分类的权限设置。';
    END IF;
    RETURN QUERY SELECT s.* FROM twmp_newsclasssecurity s WHERE s.newsclassid = p_newsclassid ORDER BY s.id;
END $$;

-- SELECT * FROM TWMP_NewsClass_GetSecurityByMember('class', 'member'): the member's effective
-- rights in the class (its own rows, its groups' rows and Everyone's); all false if none.
CREATE OR REPLACE FUNCTION twmp_newsclass_getsecuritybymember(p_newsclassid uuid, p_memberid uuid)
RETURNS TABLE (allsecurity boolean, listnews boolean, readnews boolean, createnews boolean, modifynews boolean,
    deletenews boolean, verifynews boolean, setnewsscore boolean, listclass boolean, createclass boolean,
    deletesubclassandnews boolean, deleteclass boolean, readclasssecurity boolean, changeclasssecurity boolean,
    listothernews boolean, readothernews boolean, modifyothernews boolean, deleteothernews boolean)
LANGUAGE sql STABLE AS $$
    SELECT a OR coalesce(bool_or(s.allsecurity), false),
           a OR coalesce(bool_or(s.allsecurity OR s.listnews), false),
           a OR coalesce(bool_or(s.allsecurity OR s.readnews), false),
           a OR coalesce(bool_or(s.allsecurity OR s.createnews), false),
           a OR coalesce(bool_or(s.allsecurity OR s.modifynews), false),
           a OR coalesce(bool_or(s.allsecurity OR s.deletenews), false),
           a OR coalesce(bool_or(s.allsecurity OR s.verifynews), false),
           a OR coalesce(bool_or(s.allsecurity OR s.setnewsscore), false),
           a OR coalesce(bool_or(s.allsecurity OR s.listclass), false),
           a OR coalesce(bool_or(s.allsecurity OR s.createclass), false),
           a OR coalesce(bool_or(s.allsecurity OR s.deletesubclassandnews), false),
           a OR coalesce(bool_or(s.allsecurity OR s.deleteclass), false),
           a OR coalesce(bool_or(s.allsecurity OR s.readclasssecurity), false),
           a OR coalesce(bool_or(s.allsecurity OR s.changeclasssecurity), false),
           a OR coalesce(bool_or(s.allsecurity OR s.listothernews), false),
           a OR coalesce(bool_or(s.allsecurity OR s.readothernews), false),
           a OR coalesce(bool_or(s.allsecurity OR s.modifyothernews), false),
           a OR coalesce(bool_or(s.allsecurity OR s.deleteothernews), false)
      FROM (SELECT p_memberid IS NOT NULL AND twmp_is_admin(p_memberid) AS a) adm
      LEFT JOIN twmp_newsclasssecurity s
        ON s.newsclassid = p_newsclassid AND s.memberid = ANY (twmp_member_ids(p_memberid))
     GROUP BY adm.a;
$$;

CREATE OR REPLACE FUNCTION twmp_newsclass_require_changesecurity(p_actor uuid, p_newsclassid uuid) RETURNS void
LANGUAGE plpgsql STABLE AS $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM twmp_newsclass WHERE id = p_newsclassid) THEN
        RAISE EXCEPTION '指定的新闻分类不存在。';
    END IF;
    IF NOT twmp_newsclass_can(p_newsclassid, p_actor, 'changeclasssecurity') THEN
        RAISE EXCEPTION '权限不足：您不能更改该分类的权限设置。';
    END IF;
END $$;

-- TWMP_NewsClass_SetSecurity <actor>, 'NewsClassID', 'MemberID', then the 18 flags (1/0); upsert
CREATE OR REPLACE FUNCTION twmp_newsclass_setsecurity(p_actor uuid, p_newsclassid uuid, p_memberid uuid,
    p_allsecurity integer, p_listnews integer, p_readnews integer, p_createnews integer, p_modifynews integer,
    p_deletenews integer, p_verifynews integer, p_setnewsscore integer, p_listclass integer, p_createclass integer,
    p_deletesubclassandnews integer, p_deleteclass integer, p_readclasssecurity integer,
    p_changeclasssecurity integer, p_listothernews integer, p_readothernews integer, p_modifyothernews integer,
    p_deleteothernews integer) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_newsclass_require_changesecurity(p_actor, p_newsclassid);
    IF NOT (p_memberid = '35c45b40-47b9-4852-ac33-db6274cfce8f'
            OR EXISTS (SELECT 1 FROM twmp_user WHERE id = p_memberid)
            OR EXISTS (SELECT 1 FROM twmp_group WHERE id = p_memberid)) THEN
        RAISE EXCEPTION '指定的用户或组不存在。';
    END IF;
    DELETE FROM twmp_newsclasssecurity WHERE newsclassid = p_newsclassid AND memberid = p_memberid;
    INSERT INTO twmp_newsclasssecurity (newsclassid, memberid, allsecurity, listnews, readnews, createnews,
        modifynews, deletenews, verifynews, setnewsscore, listclass, createclass, deletesubclassandnews,
        deleteclass, readclasssecurity, changeclasssecurity, listothernews, readothernews, modifyothernews,
        deleteothernews)
    VALUES (p_newsclassid, p_memberid, coalesce(p_allsecurity, 0) <> 0, coalesce(p_listnews, 0) <> 0,
        coalesce(p_readnews, 0) <> 0, coalesce(p_createnews, 0) <> 0, coalesce(p_modifynews, 0) <> 0,
        coalesce(p_deletenews, 0) <> 0, coalesce(p_verifynews, 0) <> 0, coalesce(p_setnewsscore, 0) <> 0,
        coalesce(p_listclass, 0) <> 0, coalesce(p_createclass, 0) <> 0, coalesce(p_deletesubclassandnews, 0) <> 0,
        coalesce(p_deleteclass, 0) <> 0, coalesce(p_readclasssecurity, 0) <> 0,
        coalesce(p_changeclasssecurity, 0) <> 0, coalesce(p_listothernews, 0) <> 0,
        coalesce(p_readothernews, 0) <> 0, coalesce(p_modifyothernews, 0) <> 0, coalesce(p_deleteothernews, 0) <> 0);
END $$;

-- TWMP_NewsClass_RemoveSecurity <actor>, 'NewsClassID', 'MemberID'
CREATE OR REPLACE FUNCTION twmp_newsclass_removesecurity(p_actor uuid, p_newsclassid uuid, p_memberid uuid)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_newsclass_require_changesecurity(p_actor, p_newsclassid);
    DELETE FROM twmp_newsclasssecurity WHERE newsclassid = p_newsclassid AND memberid = p_memberid;
END $$;

-- TWMP_NewsClass_ClearSecurityByNewsClassID <actor>, 'NewsClassID'
CREATE OR REPLACE FUNCTION twmp_newsclass_clearsecuritybynewsclassid(p_actor uuid, p_newsclassid uuid) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_newsclass_require_changesecurity(p_actor, p_newsclassid);
    DELETE FROM twmp_newsclasssecurity WHERE newsclassid = p_newsclassid;
END $$;

-- The classes of a subtree (NULL = whole tree), without WithoutID and what lies below it.
CREATE OR REPLACE FUNCTION twmp_newsclass_treerows(p_rootid uuid, p_withoutid uuid) RETURNS SETOF twmp_newsclass
LANGUAGE sql STABLE AS $$
    SELECT c.* FROM twmp_newsclass c
     WHERE (p_rootid IS NULL OR p_rootid = '00000000-0000-0000-0000-000000000000'
            OR c.id IN (SELECT twmp_newsclass_subtree(p_rootid)))
       AND (p_withoutid IS NULL OR c.id NOT IN (SELECT twmp_newsclass_subtree(p_withoutid)));
$$;

-- SELECT * FROM TWMP_NewsClass_GetNewsClassTree(<actor>, <root|NULL>, <without|NULL>) ORDER BY [SortIndex] ASC
CREATE OR REPLACE FUNCTION twmp_newsclass_getnewsclasstree(p_actor uuid, p_rootid uuid, p_withoutid uuid)
RETURNS SETOF twmp_newsclass
LANGUAGE sql STABLE AS $$
    SELECT c.* FROM twmp_newsclass_treerows(p_rootid, p_withoutid) c
     WHERE twmp_newsclass_visible(c.id, c.parentnewsclassid, p_actor)
     ORDER BY c.sortindex, c.id;
$$;

-- SELECT * FROM TWMP_NewsClass_GetNewsClassTreeAllowListClass(<actor>, <root|NULL>, <without|NULL>) …:
-- only the classes whose sub-classes the actor may list.
CREATE OR REPLACE FUNCTION twmp_newsclass_getnewsclasstreeallowlistclass(p_actor uuid, p_rootid uuid, p_withoutid uuid)
RETURNS SETOF twmp_newsclass
LANGUAGE sql STABLE AS $$
    SELECT c.* FROM twmp_newsclass_treerows(p_rootid, p_withoutid) c
     WHERE twmp_newsclass_can(c.id, p_actor, 'listclass')
     ORDER BY c.sortindex, c.id;
$$;

/* ======================================================================
 * 11. News, recycle bin, approval, scores (called by Alrolix.Website's News.News)
 *    Rights per class (section 10): listing needs ListNews (and
 *    ListOtherNews for others' items), reading ReadNews (ReadOtherNews),
 *    changing ModifyNews (ModifyOtherNews), deleting DeleteNews
 *    (DeleteOtherNews), approving VerifyNews, setting the score
 *    SetNewsScore, adding CreateNews.  "Own" = CreatorID is the actor.
 * ====================================================================== */

-- Own-or-other right on a news item: p_right is 'read', 'modify' or 'delete'.
CREATE OR REPLACE FUNCTION twmp_news_can(p_actor uuid, p_classid uuid, p_creatorid uuid, p_right text) RETURNS boolean
LANGUAGE sql STABLE AS $$
    SELECT twmp_is_admin(p_actor)
        OR CASE WHEN p_actor IS NOT DISTINCT FROM p_creatorid AND p_actor <> '928a0f0b-06c3-45f0-ae76-ab595a6f8a12'
                THEN twmp_newsclass_can(p_classid, p_actor, p_right || 'news')
                ELSE twmp_newsclass_can(p_classid, p_actor, p_right || 'othernews')
                     AND (p_right <> 'read' OR twmp_newsclass_can(p_classid, p_actor, 'readnews'))
           END;
$$;

-- The news item, or an error; checks one of the rights of twmp_news_can.
CREATE OR REPLACE FUNCTION twmp_news_require(p_actor uuid, p_newsid uuid, p_right text) RETURNS twmp_news
LANGUAGE plpgsql STABLE AS $$
DECLARE
    r twmp_news;
BEGIN
    SELECT * INTO r FROM twmp_news WHERE id = p_newsid;
    IF NOT FOUND THEN
        RAISE EXCEPTION '指定的新闻不存在。';
    END IF;
    IF NOT twmp_news_can(p_actor, r.newsclassid, r.creatorid, p_right) THEN
        RAISE EXCEPTION '%', CASE p_right WHEN 'modify' THEN '权限不足：您不能修改这条新闻。'
                                          WHEN 'delete' THEN '权限不足：您不能删除这条新闻。'
                                          ELSE '权限不足：您不能阅读这条新闻。' END;
    END IF;
    RETURN r;
END $$;

-- The class a news item may be put in, or an error (must exist, have no redirect URL, and allow CreateNews).
CREATE OR REPLACE FUNCTION twmp_news_require_target(p_actor uuid, p_classid uuid) RETURNS twmp_newsclass
LANGUAGE plpgsql STABLE AS $$
DECLARE
    c twmp_newsclass;
BEGIN
    SELECT * INTO c FROM twmp_newsclass WHERE id = p_classid;
    IF NOT FOUND THEN
        RAISE EXCEPTION '指定的新闻分类不存在。';
    END IF;
    IF coalesce(c.url, '') <> '' THEN
        RAISE EXCEPTION '新闻分类“%”设置了跳转地址，不能在其中发布新闻。', c.name;
    END IF;
    IF NOT twmp_newsclass_can(p_classid, p_actor, 'createnews') THEN
        RAISE EXCEPTION '权限不足：您不能在新闻分类“%”中发布新闻。', c.name;
    END IF;
    RETURN c;
END $$;

-- A date sent as culture-formatted text (@EventTime).
CREATE OR REPLACE FUNCTION twmp_to_timestamp(p_text text) RETURNS timestamp
LANGUAGE plpgsql STABLE AS $$
BEGIN
    IF p_text IS NULL OR btrim(p_text) = '' THEN
        RETURN localtimestamp;
    END IF;
    RETURN p_text::timestamp;
EXCEPTION WHEN others THEN
    RAISE EXCEPTION '无法识别的日期时间：%', p_text;
END $$;

-- The display name of an actor (a user's name, or a group's).
CREATE OR REPLACE FUNCTION twmp_actor_name(p_actor uuid) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT coalesce((SELECT username FROM twmp_user WHERE id = p_actor),
                    (SELECT groupname FROM twmp_group WHERE id = p_actor), '');
$$;

-- TWMP_News_GetNews <actor>, 'NewsID': no row when missing or not readable
-- (reading, changing or approving rights all let the item be fetched).
CREATE OR REPLACE FUNCTION twmp_news_getnews(p_actor uuid, p_newsid uuid) RETURNS SETOF twmp_news
LANGUAGE sql STABLE AS $$
    SELECT n.* FROM twmp_news n
     WHERE n.id = p_newsid
       AND (twmp_news_can(p_actor, n.newsclassid, n.creatorid, 'read')
            OR twmp_news_can(p_actor, n.newsclassid, n.creatorid, 'modify')
            OR twmp_newsclass_can(n.newsclassid, p_actor, 'verifynews'));
$$;

-- TWMP_News_GetNewsWithSubject @Subject: a row when an item has that subject
CREATE OR REPLACE FUNCTION twmp_news_getnewswithsubject(p_subject text) RETURNS TABLE (id uuid)
LANGUAGE sql STABLE AS $$
    SELECT n.id FROM twmp_news n WHERE n.subject = coalesce(p_subject, '') LIMIT 1;
$$;

-- TWMP_News_GetNewsWithURL @URL: a row when an item has that URL
CREATE OR REPLACE FUNCTION twmp_news_getnewswithurl(p_url text) RETURNS TABLE (id uuid)
LANGUAGE sql STABLE AS $$
    SELECT n.id FROM twmp_news n WHERE n.url = coalesce(p_url, '') LIMIT 1;
$$;

-- The filter of the news searches; only the items the actor may list.
CREATE OR REPLACE FUNCTION twmp_news_filter(p_newsclassid uuid, p_actor uuid, p_keyword text,
    p_begincreatetime timestamp, p_endcreatetime timestamp, p_begineventtime timestamp, p_endeventtime timestamp,
    p_approved integer, p_isdeleted integer, p_istopnews integer, p_issubjectimage integer,
    p_minbrowsecount integer, p_maxbrowsecount integer, p_minscore integer, p_maxscore integer,
    p_recursive integer) RETURNS SETOF twmp_news
LANGUAGE sql STABLE AS $$
    WITH cls AS (
        SELECT c.id,
               twmp_newsclass_can(c.id, p_actor, 'listnews') AS ln,
               twmp_newsclass_can(c.id, p_actor, 'listothernews') AS lo
          FROM twmp_newsclass c
         WHERE p_newsclassid IS NULL OR p_newsclassid = '00000000-0000-0000-0000-000000000000'
            OR c.id = p_newsclassid
            OR (coalesce(p_recursive, 0) <> 0 AND c.id IN (SELECT twmp_newsclass_subtree(p_newsclassid)))
    )
    SELECT n.* FROM twmp_news n JOIN cls ON cls.id = n.newsclassid
     WHERE cls.ln
       AND (cls.lo OR (n.creatorid = p_actor AND p_actor <> '928a0f0b-06c3-45f0-ae76-ab595a6f8a12'))
       AND (p_keyword IS NULL OR p_keyword = ''
            OR twmp_contains(n.subject, p_keyword) OR twmp_contains(n.subsubject, p_keyword)
            OR twmp_contains(n.author, p_keyword) OR twmp_contains(n.summary, p_keyword)
            OR twmp_contains(n.body, p_keyword))
       AND (p_begincreatetime IS NULL OR n.createtime >= p_begincreatetime)
       AND (p_endcreatetime IS NULL OR n.createtime <= p_endcreatetime)
       AND (p_begineventtime IS NULL OR n.eventtime >= p_begineventtime)
       AND (p_endeventtime IS NULL OR n.eventtime <= p_endeventtime)
       AND (p_approved IS NULL OR n.approved = (p_approved <> 0))
       AND (p_isdeleted IS NULL OR n.isdeleted = (p_isdeleted <> 0))
       AND (p_istopnews IS NULL OR n.istopnews = (p_istopnews <> 0))
       AND (p_issubjectimage IS NULL OR (coalesce(n.subjectimage, '') <> '') = (p_issubjectimage <> 0))
       AND (p_minbrowsecount IS NULL OR n.browsecount >= p_minbrowsecount)
       AND (p_maxbrowsecount IS NULL OR n.browsecount <= p_maxbrowsecount)
       AND (p_minscore IS NULL OR n.score >= p_minscore)
       AND (p_maxscore IS NULL OR n.score <= p_maxscore);
$$;

CREATE OR REPLACE FUNCTION twmp_news_orderby(p_sort text) RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT twmp_order_by(p_sort, ARRAY['id','newsclassid','newsclassname','subject','subjectimage','subsubject',
                                       'eventtime','createtime','browsecount','creatorid','creator','author','score'],
                         'createtime DESC');
$$;

-- TWMP_News_SearchNews <class|NULL>, <actor>, @SearchKeyword|NULL, BeginCreateTime, EndCreateTime,
--   BeginEventTime, EndEventTime, Approved, IsDeleted, IsTopNews, IsSubjectImage, MinBrowseCount,
--   MaxBrowseCount, MinScore, MaxScore, StartRecord, Count|NULL, Recursive, Sort
CREATE OR REPLACE FUNCTION twmp_news_searchnews(p_newsclassid uuid, p_actor uuid, p_keyword text,
    p_begincreatetime timestamp, p_endcreatetime timestamp, p_begineventtime timestamp, p_endeventtime timestamp,
    p_approved integer, p_isdeleted integer, p_istopnews integer, p_issubjectimage integer,
    p_minbrowsecount integer, p_maxbrowsecount integer, p_minscore integer, p_maxscore integer,
    p_startrecord integer, p_count integer, p_recursive integer, p_sort text) RETURNS SETOF twmp_news
LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY EXECUTE format(
        'SELECT * FROM twmp_news_filter($1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15, $16)'
        ' ORDER BY %s, id LIMIT $17 OFFSET $18', twmp_news_orderby(p_sort))
        USING p_newsclassid, p_actor, p_keyword, p_begincreatetime, p_endcreatetime, p_begineventtime,
              p_endeventtime, p_approved, p_isdeleted, p_istopnews, p_issubjectimage, p_minbrowsecount,
              p_maxbrowsecount, p_minscore, p_maxscore, p_recursive,
              CASE WHEN p_count IS NULL OR p_count < 0 THEN NULL ELSE p_count END,
              greatest(coalesce(p_startrecord, 0), 0);
END $$;

-- TWMP_News_SearchNewsPage: as SearchNews with PageIndex, PageSize in place of StartRecord, Count
CREATE OR REPLACE FUNCTION twmp_news_searchnewspage(p_newsclassid uuid, p_actor uuid, p_keyword text,
    p_begincreatetime timestamp, p_endcreatetime timestamp, p_begineventtime timestamp, p_endeventtime timestamp,
    p_approved integer, p_isdeleted integer, p_istopnews integer, p_issubjectimage integer,
    p_minbrowsecount integer, p_maxbrowsecount integer, p_minscore integer, p_maxscore integer,
    p_pageindex integer, p_pagesize integer, p_recursive integer, p_sort text) RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c refcursor;
    v_records bigint;
BEGIN
    SELECT count(*) INTO v_records FROM twmp_news_filter(p_newsclassid, p_actor, p_keyword, p_begincreatetime,
        p_endcreatetime, p_begineventtime, p_endeventtime, p_approved, p_isdeleted, p_istopnews, p_issubjectimage,
        p_minbrowsecount, p_maxbrowsecount, p_minscore, p_maxscore, p_recursive);
    OPEN c FOR EXECUTE format(
        'SELECT * FROM twmp_news_filter($1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15, $16)'
        ' ORDER BY %s, id LIMIT $17 OFFSET $18', twmp_news_orderby(p_sort))
        USING p_newsclassid, p_actor, p_keyword, p_begincreatetime, p_endcreatetime, p_begineventtime,
              p_endeventtime, p_approved, p_isdeleted, p_istopnews, p_issubjectimage, p_minbrowsecount,
              p_maxbrowsecount, p_minscore, p_maxscore, p_recursive,
              twmp_page_limit(p_pagesize), twmp_page_offset(p_pageindex, p_pagesize);
    RETURN NEXT c;
    RETURN NEXT twmp_page_info(v_records, p_pagesize);
END $$;

-- TWMP_News_AddNews <actor>, 'NewsClassID', @Subject, SubjectColor, @SubjectImage, @SubjectImageInstruction,
--   @SubSubject, @Summary, @Body, @EventTime (text), @Provenance, @Author, @URL, @DependentNews, IsTopNews,
--   Approved|NULL.  Approval: NULL = approved unless the class requires approval and the actor may not
--   approve; an actor without VerifyNews cannot publish approved into a class that requires approval.
CREATE OR REPLACE FUNCTION twmp_news_addnews(p_actor uuid, p_newsclassid uuid, p_subject text, p_subjectcolor integer,
    p_subjectimage text, p_subjectimageinstruction text, p_subsubject text, p_summary text, p_body text,
    p_eventtime text, p_provenance text, p_author text, p_url text, p_dependentnews text, p_istopnews integer,
    p_approved integer) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    c twmp_newsclass := twmp_news_require_target(p_actor, p_newsclassid);
    v_creator uuid := coalesce(p_actor, '817c0827-7212-4d8d-8c92-214e8d7cc54a');
    v_approved boolean;
BEGIN
    IF coalesce(btrim(p_subject), '') = '' THEN
        RAISE EXCEPTION '新闻标题不能为空。';
    END IF;
    IF c.approve AND NOT twmp_newsclass_can(p_newsclassid, p_actor, 'verifynews') THEN
        v_approved := false;
    ELSE
        v_approved := coalesce(p_approved, 1) <> 0;
    END IF;
    INSERT INTO twmp_news (newsclassid, newsclassname, subject, subjectcolor, subjectimage, subjectimageinstruction,
        subsubject, summary, body, eventtime, createtime, browsecount, creatorid, creator, author, provenance,
        approved, isdeleted, url, dependentnews, istopnews, score)
    VALUES (p_newsclassid, c.name, p_subject, coalesce(p_subjectcolor, 0), coalesce(p_subjectimage, ''),
        coalesce(p_subjectimageinstruction, ''), coalesce(p_subsubject, ''), coalesce(p_summary, ''),
        coalesce(p_body, ''), twmp_to_timestamp(p_eventtime), localtimestamp, 0, v_creator,
        twmp_actor_name(v_creator), coalesce(p_author, ''), coalesce(p_provenance, ''), v_approved, false,
        coalesce(p_url, ''), coalesce(p_dependentnews, ''), coalesce(p_istopnews, 0) <> 0, 0);
END $$;

-- TWMP_News_ModifyNews <actor>, 'NewsID', then as AddNews; Approved NULL keeps the stored state,
-- and only an actor with VerifyNews changes it.
CREATE OR REPLACE FUNCTION twmp_news_modifynews(p_actor uuid, p_newsid uuid, p_subject text, p_subjectcolor integer,
    p_subjectimage text, p_subjectimageinstruction text, p_subsubject text, p_summary text, p_body text,
    p_eventtime text, p_provenance text, p_author text, p_url text, p_dependentnews text, p_istopnews integer,
    p_approved integer) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    r twmp_news := twmp_news_require(p_actor, p_newsid, 'modify');
BEGIN
    IF coalesce(btrim(p_subject), '') = '' THEN
        RAISE EXCEPTION '新闻标题不能为空。';
    END IF;
    UPDATE twmp_news
       SET subject = p_subject, subjectcolor = coalesce(p_subjectcolor, 0), subjectimage = coalesce(p_subjectimage, ''),
           subjectimageinstruction = coalesce(p_subjectimageinstruction, ''), subsubject = coalesce(p_subsubject, ''),
           summary = coalesce(p_summary, ''), body = coalesce(p_body, ''), eventtime = twmp_to_timestamp(p_eventtime),
           provenance = coalesce(p_provenance, ''), author = coalesce(p_author, ''), url = coalesce(p_url, ''),
           dependentnews = coalesce(p_dependentnews, ''), istopnews = coalesce(p_istopnews, 0) <> 0,
           approved = CASE WHEN p_approved IS NOT NULL AND twmp_newsclass_can(r.newsclassid, p_actor, 'verifynews')
                           THEN p_approved <> 0 ELSE approved END
     WHERE id = p_newsid;
END $$;

-- TWMP_News_MoveNews <actor>, 'NewsID', 'NewsClassID' (target); newsmodify calls it on every save,
-- so staying in the same class needs no right to publish there.
CREATE OR REPLACE FUNCTION twmp_news_movenews(p_actor uuid, p_newsid uuid, p_newsclassid uuid) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    r twmp_news := twmp_news_require(p_actor, p_newsid, 'modify');
    c twmp_newsclass;
BEGIN
    IF r.newsclassid = p_newsclassid THEN
        RETURN;
    END IF;
    c := twmp_news_require_target(p_actor, p_newsclassid);
    UPDATE twmp_news SET newsclassid = c.id, newsclassname = c.name WHERE id = r.id;
    UPDATE twmp_newsreview SET newsclassid = c.id WHERE newsid = r.id;
    UPDATE twmp_newsscore SET newsclassid = c.id WHERE newsid = r.id;
END $$;

-- TWMP_News_MoveNewsOfClass <actor>, 'SourceNewsClassID', 'TargetNewsClassID'
CREATE OR REPLACE FUNCTION twmp_news_movenewsofclass(p_actor uuid, p_sourceid uuid, p_targetid uuid) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    c twmp_newsclass := twmp_news_require_target(p_actor, p_targetid);
BEGIN
    IF NOT EXISTS (SELECT 1 FROM twmp_newsclass WHERE id = p_sourceid) THEN
        RAISE EXCEPTION '指定的新闻分类不存在。';
    END IF;
    IF NOT (twmp_newsclass_can(p_sourceid, p_actor, 'modifynews')
            AND twmp_newsclass_can(p_sourceid, p_actor, 'modifyothernews')) THEN
        RAISE EXCEPTION '权限不足：您不能移动该分类下的新闻。';
    END IF;
    IF p_sourceid = p_targetid THEN
        RETURN;
    END IF;
    UPDATE twmp_newsreview SET newsclassid = c.id WHERE newsid IN (SELECT id FROM twmp_news WHERE newsclassid = p_sourceid);
    UPDATE twmp_newsscore SET newsclassid = c.id WHERE newsid IN (SELECT id FROM twmp_news WHERE newsclassid = p_sourceid);
    UPDATE twmp_news SET newsclassid = c.id, newsclassname = c.name WHERE newsclassid = p_sourceid;
END $$;

-- TWMP_News_AddBrowseCount <actor>, 'NewsID', N
CREATE OR REPLACE FUNCTION twmp_news_addbrowsecount(p_actor uuid, p_newsid uuid, p_count integer) RETURNS void
LANGUAGE sql AS $$
    UPDATE twmp_news SET browsecount = greatest(browsecount::bigint + coalesce(p_count, 1), 0)::integer WHERE id = p_newsid;
$$;

-- TWMP_News_DeleteNewsToRecycler <actor>, 'NewsID'
CREATE OR REPLACE FUNCTION twmp_news_deletenewstorecycler(p_actor uuid, p_newsid uuid) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_news_require(p_actor, p_newsid, 'delete');
    UPDATE twmp_news SET isdeleted = true WHERE id = p_newsid;
END $$;

-- TWMP_News_RestoreNewsFromRecycler <actor>, 'NewsID'
CREATE OR REPLACE FUNCTION twmp_news_restorenewsfromrecycler(p_actor uuid, p_newsid uuid) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_news_require(p_actor, p_newsid, 'delete');
    UPDATE twmp_news SET isdeleted = false WHERE id = p_newsid;
END $$;

-- TWMP_News_DeleteNews <actor>, 'NewsID': removes the item, its reviews and scores.
CREATE OR REPLACE FUNCTION twmp_news_deletenews(p_actor uuid, p_newsid uuid) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_news_require(p_actor, p_newsid, 'delete');
    DELETE FROM twmp_newsreview WHERE newsid = p_newsid;
    DELETE FROM twmp_newsscore WHERE newsid = p_newsid;
    DELETE FROM twmp_news WHERE id = p_newsid;
END $$;

-- TWMP_News_ClearRecycler <actor>: removes the recycled items this actor may delete.
CREATE OR REPLACE FUNCTION twmp_news_clearrecycler(p_actor uuid) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    v_ids uuid[];
BEGIN
    SELECT array_agg(n.id) INTO v_ids FROM twmp_news n
     WHERE n.isdeleted AND twmp_news_can(p_actor, n.newsclassid, n.creatorid, 'delete');
    IF v_ids IS NOT NULL THEN
        DELETE FROM twmp_newsreview WHERE newsid = ANY (v_ids);
        DELETE FROM twmp_newsscore WHERE newsid = ANY (v_ids);
        DELETE FROM twmp_news WHERE id = ANY (v_ids);
    END IF;
END $$;

-- TWMP_News_SetNewsApproved <actor>, 'NewsID', 1|0 (needs VerifyNews)
CREATE OR REPLACE FUNCTION twmp_news_setnewsapproved(p_actor uuid, p_newsid uuid, p_approved integer) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    v_class uuid;
BEGIN
    SELECT newsclassid INTO v_class FROM twmp_news WHERE id = p_newsid;
    IF NOT FOUND THEN
        RAISE EXCEPTION '指定的新闻不存在。';
    END IF;
    IF NOT twmp_newsclass_can(v_class, p_actor, 'verifynews') THEN
        RAISE EXCEPTION '权限不足：您不能审核这条新闻。';
    END IF;
    UPDATE twmp_news SET approved = coalesce(p_approved, 0) <> 0 WHERE id = p_newsid;
END $$;

-- TWMP_News_AddScore <actor>, 'NewsID', N: the class must allow scoring; unless it allows
-- multiple scores a user scores an item once (anonymous Guest visitors cannot be told apart
-- and are not limited).
CREATE OR REPLACE FUNCTION twmp_news_addscore(p_actor uuid, p_newsid uuid, p_score integer) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    r twmp_news := twmp_news_require(p_actor, p_newsid, 'read');
    c twmp_newsclass;
    v_user uuid := coalesce(p_actor, '817c0827-7212-4d8d-8c92-214e8d7cc54a');
BEGIN
    SELECT * INTO c FROM twmp_newsclass WHERE id = r.newsclassid;
    IF NOT coalesce(c.allowscore, false) THEN
        RAISE EXCEPTION '该分类的新闻不允许评分。';
    END IF;
    IF NOT c.allowmultiscore AND v_user <> '928a0f0b-06c3-45f0-ae76-ab595a6f8a12'
       AND EXISTS (SELECT 1 FROM twmp_newsscore WHERE newsid = p_newsid AND userid = v_user) THEN
        RAISE EXCEPTION '您已经对这条新闻评过分了。';
    END IF;
    INSERT INTO twmp_newsscore (newsid, userid, newsclassid) VALUES (p_newsid, v_user, r.newsclassid);
    UPDATE twmp_news SET score = score + coalesce(p_score, 1) WHERE id = p_newsid;
END $$;

-- TWMP_News_SetNewsScore <actor>, 'NewsID', NewScore (needs SetNewsScore)
CREATE OR REPLACE FUNCTION twmp_news_setnewsscore(p_actor uuid, p_newsid uuid, p_score bigint) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    v_class uuid;
BEGIN
    SELECT newsclassid INTO v_class FROM twmp_news WHERE id = p_newsid;
    IF NOT FOUND THEN
        RAISE EXCEPTION '指定的新闻不存在。';
    END IF;
    IF NOT twmp_newsclass_can(v_class, p_actor, 'setnewsscore') THEN
        RAISE EXCEPTION '权限不足：您不能给这条新闻评分。';
    END IF;
    UPDATE twmp_news SET score = coalesce(p_score, 0) WHERE id = p_newsid;
END $$;

/* ======================================================================
 * 12. Reviews (called by Alrolix.Website's News.NewsReview)
 *    Reading: anyone (the pages ask for Approved = 1 on the public side).
 *    Posting: the class must allow reviews.  Approving, and changing or
 *    removing others' reviews: VerifyNews on the class; a signed-in user
 *    may change or remove its own.
 * ====================================================================== */

-- TWMP_NewsReview_GetNewsReview 'ReviewID'
CREATE OR REPLACE FUNCTION twmp_newsreview_getnewsreview(p_id uuid) RETURNS SETOF twmp_newsreview
LANGUAGE sql STABLE AS $$
    SELECT r.* FROM twmp_newsreview r WHERE r.id = p_id;
$$;

-- The filter of the review searches: by news item (p_newsid) or by class (zero GUID or NULL = all).
CREATE OR REPLACE FUNCTION twmp_newsreview_filter(p_newsid uuid, p_newsclassid uuid, p_recursive integer,
    p_keyword text, p_begintime timestamp, p_endtime timestamp, p_approved integer) RETURNS SETOF twmp_newsreview
LANGUAGE sql STABLE AS $$
    SELECT r.* FROM twmp_newsreview r
     WHERE (p_newsid IS NULL OR r.newsid = p_newsid)
       AND (p_newsclassid IS NULL OR p_newsclassid = '00000000-0000-0000-0000-000000000000'
            OR r.newsclassid = p_newsclassid
            OR (coalesce(p_recursive, 0) <> 0 AND r.newsclassid IN (SELECT twmp_newsclass_subtree(p_newsclassid))))
       AND (p_keyword IS NULL OR p_keyword = ''
            OR twmp_contains(r.body, p_keyword) OR twmp_contains(r.creator, p_keyword))
       AND (p_begintime IS NULL OR r.createtime >= p_begintime)
       AND (p_endtime IS NULL OR r.createtime <= p_endtime)
       AND (p_approved IS NULL OR r.approved = (p_approved <> 0));
$$;

CREATE OR REPLACE FUNCTION twmp_newsreview_orderby(p_sort text) RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT twmp_order_by(p_sort, ARRAY['id','newsid','newsclassid','creatorip','creatorid','creator','createtime','approved'],
                         'createtime DESC');
$$;

-- Rows of a review search: p_start/p_limit already worked out by the caller.
CREATE OR REPLACE FUNCTION twmp_newsreview_rows(p_newsid uuid, p_newsclassid uuid, p_recursive integer,
    p_keyword text, p_begintime timestamp, p_endtime timestamp, p_approved integer,
    p_offset bigint, p_limit bigint, p_sort text) RETURNS refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c refcursor;
BEGIN
    OPEN c FOR EXECUTE format(
        'SELECT * FROM twmp_newsreview_filter($1, $2, $3, $4, $5, $6, $7) ORDER BY %s, id LIMIT $8 OFFSET $9',
        twmp_newsreview_orderby(p_sort))
        USING p_newsid, p_newsclassid, p_recursive, p_keyword, p_begintime, p_endtime, p_approved, p_limit, p_offset;
    RETURN c;
END $$;

-- TWMP_NewsReview_SearchNewsReviewByNewsID 'NewsID', @SearchKeyword|NULL, BeginTime, EndTime, Approved,
--   StartRecord, Count, Sort
CREATE OR REPLACE FUNCTION twmp_newsreview_searchnewsreviewbynewsid(p_newsid uuid, p_keyword text,
    p_begintime timestamp, p_endtime timestamp, p_approved integer, p_startrecord integer, p_count integer,
    p_sort text) RETURNS SETOF twmp_newsreview
LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY EXECUTE format(
        'SELECT * FROM twmp_newsreview_filter($1, NULL, NULL, $2, $3, $4, $5) ORDER BY %s, id LIMIT $6 OFFSET $7',
        twmp_newsreview_orderby(p_sort))
        USING p_newsid, p_keyword, p_begintime, p_endtime, p_approved,
              CASE WHEN p_count IS NULL OR p_count < 0 THEN NULL ELSE p_count END,
              greatest(coalesce(p_startrecord, 0), 0);
END $$;

-- TWMP_NewsReview_SearchNewsReviewPageByNewsID: as above with PageIndex, PageSize
CREATE OR REPLACE FUNCTION twmp_newsreview_searchnewsreviewpagebynewsid(p_newsid uuid, p_keyword text,
    p_begintime timestamp, p_endtime timestamp, p_approved integer, p_pageindex integer, p_pagesize integer,
    p_sort text) RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE
    v_records bigint;
BEGIN
    SELECT count(*) INTO v_records
      FROM twmp_newsreview_filter(p_newsid, NULL, NULL, p_keyword, p_begintime, p_endtime, p_approved);
    RETURN NEXT twmp_newsreview_rows(p_newsid, NULL, NULL, p_keyword, p_begintime, p_endtime, p_approved,
        twmp_page_offset(p_pageindex, p_pagesize), twmp_page_limit(p_pagesize), p_sort);
    RETURN NEXT twmp_page_info(v_records, p_pagesize);
END $$;

-- TWMP_NewsReview_SearchNewsReview 'NewsClassID' (zero GUID = all), @SearchKeyword|NULL, BeginTime, EndTime,
--   Approved, StartRecord, Count, Recursive, Sort
CREATE OR REPLACE FUNCTION twmp_newsreview_searchnewsreview(p_newsclassid uuid, p_keyword text,
    p_begintime timestamp, p_endtime timestamp, p_approved integer, p_startrecord integer, p_count integer,
    p_recursive integer, p_sort text) RETURNS SETOF twmp_newsreview
LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY EXECUTE format(
        'SELECT * FROM twmp_newsreview_filter(NULL, $1, $2, $3, $4, $5, $6) ORDER BY %s, id LIMIT $7 OFFSET $8',
        twmp_newsreview_orderby(p_sort))
        USING p_newsclassid, p_recursive, p_keyword, p_begintime, p_endtime, p_approved,
              CASE WHEN p_count IS NULL OR p_count < 0 THEN NULL ELSE p_count END,
              greatest(coalesce(p_startrecord, 0), 0);
END $$;

-- TWMP_NewsReview_SearchNewsReviewPage: as above with PageIndex, PageSize
CREATE OR REPLACE FUNCTION twmp_newsreview_searchnewsreviewpage(p_newsclassid uuid, p_keyword text,
    p_begintime timestamp, p_endtime timestamp, p_approved integer, p_pageindex integer, p_pagesize integer,
    p_recursive integer, p_sort text) RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE
    v_records bigint;
BEGIN
    SELECT count(*) INTO v_records
      FROM twmp_newsreview_filter(NULL, p_newsclassid, p_recursive, p_keyword, p_begintime, p_endtime, p_approved);
    RETURN NEXT twmp_newsreview_rows(NULL, p_newsclassid, p_recursive, p_keyword, p_begintime, p_endtime, p_approved,
        twmp_page_offset(p_pageindex, p_pagesize), twmp_page_limit(p_pagesize), p_sort);
    RETURN NEXT twmp_page_info(v_records, p_pagesize);
END $$;

-- TWMP_NewsReview_AddNewsReview <actor>, 'NewsID', @CreatorIP, @Creator, @Body, Approved|NULL
-- (NULL: approved unless the class requires approving reviews and the actor may not approve).
-- A signed-in poster is named by its user name; an anonymous one (Guest) by @Creator.
CREATE OR REPLACE FUNCTION twmp_newsreview_addnewsreview(p_actor uuid, p_newsid uuid, p_creatorip text,
    p_creator text, p_body text, p_approved integer) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    n twmp_news;
    c twmp_newsclass;
    v_creatorid uuid := coalesce(p_actor, '928a0f0b-06c3-45f0-ae76-ab595a6f8a12');
    v_creator text;
    v_approved boolean;
BEGIN
    SELECT * INTO n FROM twmp_news WHERE id = p_newsid AND NOT isdeleted;
    IF NOT FOUND THEN
        RAISE EXCEPTION '指定的新闻不存在。';
    END IF;
    SELECT * INTO c FROM twmp_newsclass WHERE id = n.newsclassid;
    IF NOT coalesce(c.allowreview, false) THEN
        RAISE EXCEPTION '该分类的新闻不允许发表评论。';
    END IF;
    IF coalesce(btrim(p_body), '') = '' THEN
        RAISE EXCEPTION '评论内容不能为空。';
    END IF;
    IF v_creatorid = '928a0f0b-06c3-45f0-ae76-ab595a6f8a12' THEN
        v_creator := coalesce(nullif(btrim(p_creator), ''), '匿名');
    ELSE
        v_creator := coalesce(nullif(twmp_actor_name(v_creatorid), ''), p_creator, '');
    END IF;
    IF c.approvereview AND NOT twmp_newsclass_can(c.id, p_actor, 'verifynews') THEN
        v_approved := false;
    ELSE
        v_approved := coalesce(p_approved, 1) <> 0;
    END IF;
    INSERT INTO twmp_newsreview (newsid, newsclassid, creatorip, creatorid, creator, createtime, approved, body)
    VALUES (p_newsid, n.newsclassid, coalesce(nullif(p_creatorip, ''), '0.0.0.0'), v_creatorid, v_creator,
            localtimestamp, v_approved, p_body);
END $$;

-- The review, or an error; "own" reviews (a signed-in poster) or VerifyNews on the class.
CREATE OR REPLACE FUNCTION twmp_newsreview_require(p_actor uuid, p_id uuid, p_ownok boolean) RETURNS twmp_newsreview
LANGUAGE plpgsql STABLE AS $$
DECLARE
    r twmp_newsreview;
BEGIN
    SELECT * INTO r FROM twmp_newsreview WHERE id = p_id;
    IF NOT FOUND THEN
        RAISE EXCEPTION '指定的评论不存在。';
    END IF;
    IF NOT (twmp_newsclass_can(r.newsclassid, p_actor, 'verifynews')
            OR (p_ownok AND r.creatorid = p_actor AND p_actor <> '928a0f0b-06c3-45f0-ae76-ab595a6f8a12')) THEN
        RAISE EXCEPTION '权限不足：您不能管理这条评论。';
    END IF;
    RETURN r;
END $$;

-- TWMP_NewsReview_ModifyNewsReview <actor>, 'ReviewID', @Body
CREATE OR REPLACE FUNCTION twmp_newsreview_modifynewsreview(p_actor uuid, p_id uuid, p_body text) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_newsreview_require(p_actor, p_id, true);
    UPDATE twmp_newsreview SET body = coalesce(p_body, '') WHERE id = p_id;
END $$;

-- TWMP_NewsReview_RemoveNewsReview <actor>, 'ReviewID'
CREATE OR REPLACE FUNCTION twmp_newsreview_removenewsreview(p_actor uuid, p_id uuid) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_newsreview_require(p_actor, p_id, true);
    DELETE FROM twmp_newsreview WHERE id = p_id;
END $$;

-- TWMP_NewsReview_SetNewsReviewApproved <actor>, 'ReviewID', 1|0
CREATE OR REPLACE FUNCTION twmp_newsreview_setnewsreviewapproved(p_actor uuid, p_id uuid, p_approved integer)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_newsreview_require(p_actor, p_id, false);
    UPDATE twmp_newsreview SET approved = coalesce(p_approved, 0) <> 0 WHERE id = p_id;
END $$;

/* ======================================================================
 * 13. Site visit counters (called by Alrolix.Website's Counter.Counter)
 *    The code never names the counter tables; these are this schema's:
 *    news_counter (one row per counted site), news_counter_hour (one row
 *    per counter and hour: hourcount = visits, i.e. first accesses, the
 *    "H" figures; hourscount = page views, every hit, the "S" figures),
 *    news_counter_region (visits per region).  Anyone may read and count;
 *    creating, changing and removing counters is for administrators.
 * ====================================================================== */

CREATE TABLE IF NOT EXISTS news_counter (
    counterid   serial    PRIMARY KEY,
    countername text      NOT NULL,
    siteurl     text      DEFAULT '',
    createtime  timestamp NOT NULL DEFAULT localtimestamp
);
CREATE UNIQUE INDEX IF NOT EXISTS news_counter_name_key ON news_counter (lower(countername));

CREATE TABLE IF NOT EXISTS news_counter_hour (
    counterid  integer   NOT NULL,
    counttime  timestamp NOT NULL,
    hourcount  integer   NOT NULL DEFAULT 0,
    hourscount integer   NOT NULL DEFAULT 0,
    PRIMARY KEY (counterid, counttime)
);

CREATE TABLE IF NOT EXISTS news_counter_region (
    counterid   integer   NOT NULL,
    region      text      NOT NULL,
    createtime  timestamp NOT NULL DEFAULT localtimestamp,
    regioncount integer   NOT NULL DEFAULT 0,
    PRIMARY KEY (counterid, region)
);

-- the system's preset counter, number 1: the default CounterID of the site's Counter control
INSERT INTO news_counter (counterid, countername, siteurl) VALUES (1, '网站', '') ON CONFLICT (counterid) DO NOTHING;
DO $$ BEGIN PERFORM setval(pg_get_serial_sequence('news_counter', 'counterid'), greatest((SELECT max(counterid) FROM news_counter), 1)); END $$;

-- News_Counter_GetCounter CounterId
CREATE OR REPLACE FUNCTION news_counter_getcounter(p_counterid integer)
RETURNS TABLE (counterid integer, countername text, siteurl text)
LANGUAGE sql STABLE AS $$
    SELECT c.counterid, c.countername, coalesce(c.siteurl, '') FROM news_counter c WHERE c.counterid = p_counterid;
$$;

-- News_Counter_GetCounterFromName @CounterName
CREATE OR REPLACE FUNCTION news_counter_getcounterfromname(p_countername text)
RETURNS TABLE (counterid integer, countername text, siteurl text)
LANGUAGE sql STABLE AS $$
    SELECT c.counterid, c.countername, coalesce(c.siteurl, '') FROM news_counter c
     WHERE lower(c.countername) = lower(coalesce(p_countername, ''));
$$;

CREATE OR REPLACE FUNCTION news_counter_filter(p_keyword text)
RETURNS TABLE (counterid integer, countername text, siteurl text)
LANGUAGE sql STABLE AS $$
    SELECT c.counterid, c.countername, coalesce(c.siteurl, '') FROM news_counter c
     WHERE p_keyword IS NULL OR p_keyword = ''
        OR twmp_contains(c.countername, p_keyword) OR twmp_contains(c.siteurl, p_keyword);
$$;

-- News_Counter_SearchCounterPage <actor>, @SearchKeyword|NULL, PageIndex, PageSize, Sort
CREATE OR REPLACE FUNCTION news_counter_searchcounterpage(p_actor uuid, p_keyword text, p_pageindex integer,
    p_pagesize integer, p_sort text) RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c refcursor;
    v_records bigint;
BEGIN
    SELECT count(*) INTO v_records FROM news_counter_filter(p_keyword);
    OPEN c FOR EXECUTE format(
        'SELECT * FROM news_counter_filter($1) ORDER BY %s, counterid LIMIT $2 OFFSET $3',
        twmp_order_by(p_sort, ARRAY['counterid','countername','siteurl'], 'counterid ASC'))
        USING p_keyword, twmp_page_limit(p_pagesize), twmp_page_offset(p_pageindex, p_pagesize);
    RETURN NEXT c;
    RETURN NEXT twmp_page_info(v_records, p_pagesize);
END $$;

-- News_Counter_CreateCounter <actor>, @CounterName, @SiteUrl
CREATE OR REPLACE FUNCTION news_counter_createcounter(p_actor uuid, p_countername text, p_siteurl text) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    IF coalesce(btrim(p_countername), '') = '' THEN
        RAISE EXCEPTION '统计站点名称不能为空。';
    END IF;
    IF EXISTS (SELECT 1 FROM news_counter WHERE lower(countername) = lower(p_countername)) THEN
        RAISE EXCEPTION '统计站点名称“%”已经存在。', p_countername;
    END IF;
    INSERT INTO news_counter (countername, siteurl) VALUES (p_countername, coalesce(p_siteurl, ''));
END $$;

-- News_Counter_ModifyCounter <actor>, CounterId, @CounterName, @SiteUrl
CREATE OR REPLACE FUNCTION news_counter_modifycounter(p_actor uuid, p_counterid integer, p_countername text,
    p_siteurl text) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    IF NOT EXISTS (SELECT 1 FROM news_counter WHERE counterid = p_counterid) THEN
        RAISE EXCEPTION '指定的统计站点不存在。';
    END IF;
    IF coalesce(btrim(p_countername), '') = '' THEN
        RAISE EXCEPTION '统计站点名称不能为空。';
    END IF;
    IF EXISTS (SELECT 1 FROM news_counter WHERE lower(countername) = lower(p_countername) AND counterid <> p_counterid) THEN
        RAISE EXCEPTION '统计站点名称“%”已经存在。', p_countername;
    END IF;
    UPDATE news_counter SET countername = p_countername, siteurl = coalesce(p_siteurl, '') WHERE counterid = p_counterid;
END $$;

-- News_Counter_RemoveCounter <actor>, CounterId
CREATE OR REPLACE FUNCTION news_counter_removecounter(p_actor uuid, p_counterid integer) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM twmp_require_admin(p_actor);
    DELETE FROM news_counter_hour WHERE counterid = p_counterid;
    DELETE FROM news_counter_region WHERE counterid = p_counterid;
    DELETE FROM news_counter WHERE counterid = p_counterid;
END $$;

-- News_Counter_AddCount CounterId, FirstAccess, @Region: one hit in the current hour
-- (a first access is also a visit, and counts for its region); unknown counters are ignored.
CREATE OR REPLACE FUNCTION news_counter_addcount(p_counterid integer, p_firstaccess integer, p_region text) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    v_first integer := CASE WHEN coalesce(p_firstaccess, 0) <> 0 THEN 1 ELSE 0 END;
BEGIN
    IF NOT EXISTS (SELECT 1 FROM news_counter WHERE counterid = p_counterid) THEN
        RETURN;
    END IF;
    INSERT INTO news_counter_hour AS h (counterid, counttime, hourcount, hourscount)
    VALUES (p_counterid, date_trunc('hour', localtimestamp), v_first, 1)
    ON CONFLICT (counterid, counttime)
    DO UPDATE SET hourcount = h.hourcount + EXCLUDED.hourcount, hourscount = h.hourscount + 1;
    IF v_first = 1 AND coalesce(btrim(p_region), '') <> '' THEN
        INSERT INTO news_counter_region AS r (counterid, region, createtime, regioncount)
        VALUES (p_counterid, btrim(p_region), localtimestamp, 1)
        ON CONFLICT (counterid, region) DO UPDATE SET regioncount = r.regioncount + 1;
    END IF;
END $$;

-- News_Counter_GetSiteCount CounterId: one row of totals (H = visits, page views = every hit)
CREATE OR REPLACE FUNCTION news_counter_getsitecount(p_counterid integer)
RETURNS TABLE (countername text, siteurl text, countfromdate timestamp, counttodate timestamp, countdays integer,
    totalcount integer, totalpagecount integer, maxcount integer, maxcountdate timestamp, yesterdaycount integer,
    todaycount integer, monthcount integer, yearcount integer, yesterdaypageview integer, todaypaegview integer,
    monthpageview integer, yearpageview integer, meandatecount double precision,
    meandatepagecount double precision, predictioncount double precision, predictionpagecount double precision)
LANGUAGE sql STABLE AS $$
    WITH c AS (SELECT * FROM news_counter WHERE counterid = p_counterid),
    t AS (SELECT localtimestamp AS now, current_date::timestamp AS today),
    h AS (SELECT * FROM news_counter_hour WHERE counterid = p_counterid),
    d AS (SELECT date_trunc('day', counttime) AS day, sum(hourcount) AS v FROM h GROUP BY 1),
    m AS (SELECT day, v FROM d ORDER BY v DESC, day DESC LIMIT 1),
    s AS (
        SELECT coalesce(min(h.counttime), (SELECT createtime FROM c)) AS fromdate,
               coalesce(sum(h.hourcount), 0) AS total, coalesce(sum(h.hourscount), 0) AS totalpages,
               coalesce(sum(h.hourcount) FILTER (WHERE h.counttime >= t.today - interval '1 day' AND h.counttime < t.today), 0) AS yv,
               coalesce(sum(h.hourscount) FILTER (WHERE h.counttime >= t.today - interval '1 day' AND h.counttime < t.today), 0) AS yp,
               coalesce(sum(h.hourcount) FILTER (WHERE h.counttime >= t.today), 0) AS tv,
               coalesce(sum(h.hourscount) FILTER (WHERE h.counttime >= t.today), 0) AS tp,
               coalesce(sum(h.hourcount) FILTER (WHERE h.counttime >= date_trunc('month', t.today)), 0) AS mv,
               coalesce(sum(h.hourscount) FILTER (WHERE h.counttime >= date_trunc('month', t.today)), 0) AS mp,
               coalesce(sum(h.hourcount) FILTER (WHERE h.counttime >= t.today - interval '1 year'), 0) AS av,
               coalesce(sum(h.hourscount) FILTER (WHERE h.counttime >= t.today - interval '1 year'), 0) AS ap
          FROM t LEFT JOIN h ON true
         GROUP BY t.today
    ),
    x AS (
        SELECT s.*, greatest((t.today::date - date_trunc('day', s.fromdate)::date) + 1, 1) AS days,
               greatest(extract(epoch FROM t.now - t.today) / 86400.0, 1.0 / 24) AS dayfraction, t.now
          FROM s, t
    )
    SELECT c.countername, coalesce(c.siteurl, ''), x.fromdate, x.now, x.days::integer,
           x.total::integer, x.totalpages::integer,
           coalesce((SELECT v FROM m), 0)::integer, coalesce((SELECT day FROM m), date_trunc('day', x.now)),
           x.yv::integer, x.tv::integer, x.mv::integer, x.av::integer,
           x.yp::integer, x.tp::integer, x.mp::integer, x.ap::integer,
           x.total::double precision / x.days, x.totalpages::double precision / x.days,
           round((x.tv / x.dayfraction)::numeric, 2)::double precision,
           round((x.tp / x.dayfraction)::numeric, 2)::double precision
      FROM c, x;
$$;

-- The hour-of-day sums of a set of hour rows (the h_0 … h_23, s_0 … s_23 columns).
CREATE OR REPLACE FUNCTION news_counter_hoursrow(p_counterid integer, p_from timestamp, p_to timestamp)
RETURNS TABLE (h_0 integer, h_1 integer, h_2 integer, h_3 integer, h_4 integer, h_5 integer, h_6 integer,
    h_7 integer, h_8 integer, h_9 integer, h_10 integer, h_11 integer, h_12 integer, h_13 integer, h_14 integer,
    h_15 integer, h_16 integer, h_17 integer, h_18 integer, h_19 integer, h_20 integer, h_21 integer,
    h_22 integer, h_23 integer,
    s_0 integer, s_1 integer, s_2 integer, s_3 integer, s_4 integer, s_5 integer, s_6 integer,
    s_7 integer, s_8 integer, s_9 integer, s_10 integer, s_11 integer, s_12 integer, s_13 integer, s_14 integer,
    s_15 integer, s_16 integer, s_17 integer, s_18 integer, s_19 integer, s_20 integer, s_21 integer,
    s_22 integer, s_23 integer)
LANGUAGE sql STABLE AS $$
    SELECT coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 0), 0)::integer AS h_0,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 1), 0)::integer AS h_1,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 2), 0)::integer AS h_2,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 3), 0)::integer AS h_3,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 4), 0)::integer AS h_4,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 5), 0)::integer AS h_5,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 6), 0)::integer AS h_6,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 7), 0)::integer AS h_7,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 8), 0)::integer AS h_8,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 9), 0)::integer AS h_9,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 10), 0)::integer AS h_10,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 11), 0)::integer AS h_11,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 12), 0)::integer AS h_12,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 13), 0)::integer AS h_13,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 14), 0)::integer AS h_14,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 15), 0)::integer AS h_15,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 16), 0)::integer AS h_16,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 17), 0)::integer AS h_17,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 18), 0)::integer AS h_18,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 19), 0)::integer AS h_19,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 20), 0)::integer AS h_20,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 21), 0)::integer AS h_21,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 22), 0)::integer AS h_22,
               coalesce(sum(x.hourcount) FILTER (WHERE extract(hour FROM x.counttime) = 23), 0)::integer AS h_23,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 0), 0)::integer AS s_0,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 1), 0)::integer AS s_1,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 2), 0)::integer AS s_2,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 3), 0)::integer AS s_3,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 4), 0)::integer AS s_4,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 5), 0)::integer AS s_5,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 6), 0)::integer AS s_6,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 7), 0)::integer AS s_7,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 8), 0)::integer AS s_8,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 9), 0)::integer AS s_9,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 10), 0)::integer AS s_10,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 11), 0)::integer AS s_11,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 12), 0)::integer AS s_12,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 13), 0)::integer AS s_13,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 14), 0)::integer AS s_14,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 15), 0)::integer AS s_15,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 16), 0)::integer AS s_16,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 17), 0)::integer AS s_17,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 18), 0)::integer AS s_18,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 19), 0)::integer AS s_19,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 20), 0)::integer AS s_20,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 21), 0)::integer AS s_21,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 22), 0)::integer AS s_22,
               coalesce(sum(x.hourscount) FILTER (WHERE extract(hour FROM x.counttime) = 23), 0)::integer AS s_23
      FROM news_counter_hour x
     WHERE x.counterid = p_counterid
       AND (p_from IS NULL OR x.counttime >= p_from) AND (p_to IS NULL OR x.counttime < p_to);
$$;

-- News_Counter_GetHourCount CounterId, Year, Month, Day: the 24 hours up to the end of that day
-- (for today: up to the current hour).  Set 1: FromCountTime, ToCountTime.  Set 2: one row for a
-- whole day; else two rows: the hours of ToCountTime's day, then those of FromCountTime's day.
CREATE OR REPLACE FUNCTION news_counter_gethourcount(p_counterid integer, p_year integer, p_month integer,
    p_day integer) RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c1 refcursor;
    c2 refcursor;
    v_day timestamp := make_date(p_year, p_month, p_day)::timestamp;
    v_to timestamp;
    v_from timestamp;
BEGIN
    v_to := least(v_day + interval '1 day', greatest(date_trunc('hour', localtimestamp) + interval '1 hour', v_day + interval '1 hour'));
    v_from := v_to - interval '1 day';
    OPEN c1 FOR SELECT v_from AS fromcounttime, v_to AS tocounttime;
    RETURN NEXT c1;
    IF extract(hour FROM v_from) = 0 THEN
        OPEN c2 FOR SELECT * FROM news_counter_hoursrow(p_counterid, v_from, v_to);
    ELSE
        OPEN c2 FOR SELECT * FROM news_counter_hoursrow(p_counterid, date_trunc('day', v_to), v_to)
                    UNION ALL
                    SELECT * FROM news_counter_hoursrow(p_counterid, v_from, date_trunc('day', v_to));
    END IF;
    RETURN NEXT c2;
END $$;

-- News_Counter_GetHoursCount CounterId: one row, MinCountDate, MaxCountDate and the hour-of-day totals
CREATE OR REPLACE FUNCTION news_counter_gethourscount(p_counterid integer) RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c refcursor;
BEGIN
    OPEN c FOR
        SELECT coalesce((SELECT min(counttime) FROM news_counter_hour WHERE counterid = p_counterid), localtimestamp) AS mincountdate,
               coalesce((SELECT max(counttime) FROM news_counter_hour WHERE counterid = p_counterid), localtimestamp) AS maxcountdate,
               r.*
          FROM news_counter_hoursrow(p_counterid, NULL, NULL) r;
    RETURN NEXT c;
END $$;

-- The first result set of the "…sCount" statistics: MinCreateTime, MaxCreateTime.
CREATE OR REPLACE FUNCTION news_counter_span(p_counterid integer) RETURNS refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c refcursor;
BEGIN
    OPEN c FOR
        SELECT coalesce(min(counttime), localtimestamp) AS mincreatetime,
               coalesce(max(counttime), localtimestamp) AS maxcreatetime
          FROM news_counter_hour WHERE counterid = p_counterid;
    RETURN c;
END $$;

-- News_Counter_GetWeekCount CounterId, Year, Month, Day: the days of that week (Sunday first)
CREATE OR REPLACE FUNCTION news_counter_getweekcount(p_counterid integer, p_year integer, p_month integer,
    p_day integer) RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c1 refcursor;
    c2 refcursor;
    v_date date := make_date(p_year, p_month, p_day);
    v_from timestamp;
BEGIN
    v_from := (v_date - extract(dow FROM v_date)::integer)::timestamp;
    OPEN c1 FOR SELECT v_from AS fromcounttime, v_from + interval '7 days' AS tocounttime;
    RETURN NEXT c1;
    OPEN c2 FOR
        SELECT date_trunc('day', counttime) AS createtime, sum(hourcount)::integer AS hourcount,
               sum(hourscount)::integer AS hourscount
          FROM news_counter_hour
         WHERE counterid = p_counterid AND counttime >= v_from AND counttime < v_from + interval '7 days'
         GROUP BY 1 ORDER BY 1;
    RETURN NEXT c2;
END $$;

-- News_Counter_GetWeeksCount CounterId: totals per weekday (1 = Sunday … 7 = Saturday)
CREATE OR REPLACE FUNCTION news_counter_getweekscount(p_counterid integer) RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c refcursor;
BEGIN
    RETURN NEXT news_counter_span(p_counterid);
    OPEN c FOR
        SELECT extract(dow FROM counttime)::integer + 1 AS weekday, sum(hourcount)::integer AS hourcount,
               sum(hourscount)::integer AS hourscount
          FROM news_counter_hour WHERE counterid = p_counterid
         GROUP BY 1 ORDER BY 1;
    RETURN NEXT c;
END $$;

-- News_Counter_GetMonthCount CounterId, Year, Month: the days of that month
CREATE OR REPLACE FUNCTION news_counter_getmonthcount(p_counterid integer, p_year integer, p_month integer)
RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c1 refcursor;
    c2 refcursor;
    v_from timestamp := make_date(p_year, p_month, 1)::timestamp;
BEGIN
    OPEN c1 FOR SELECT v_from AS fromcounttime, v_from + interval '1 month' AS tocounttime;
    RETURN NEXT c1;
    OPEN c2 FOR
        SELECT date_trunc('day', counttime) AS createtime, sum(hourcount)::integer AS hourcount,
               sum(hourscount)::integer AS hourscount
          FROM news_counter_hour
         WHERE counterid = p_counterid AND counttime >= v_from AND counttime < v_from + interval '1 month'
         GROUP BY 1 ORDER BY 1;
    RETURN NEXT c2;
END $$;

-- News_Counter_GetMonthsCount CounterId: totals per day of the month (read by ordinal: day, H, S)
CREATE OR REPLACE FUNCTION news_counter_getmonthscount(p_counterid integer) RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c refcursor;
BEGIN
    RETURN NEXT news_counter_span(p_counterid);
    OPEN c FOR
        SELECT extract(day FROM counttime)::integer AS day, sum(hourcount)::integer AS hourcount,
               sum(hourscount)::integer AS hourscount
          FROM news_counter_hour WHERE counterid = p_counterid
         GROUP BY 1 ORDER BY 1;
    RETURN NEXT c;
END $$;

-- News_Counter_GetYearCount CounterId, Year: the months of that year
CREATE OR REPLACE FUNCTION news_counter_getyearcount(p_counterid integer, p_year integer) RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c1 refcursor;
    c2 refcursor;
    v_from timestamp := make_date(p_year, 1, 1)::timestamp;
BEGIN
    OPEN c1 FOR SELECT v_from AS fromcounttime, v_from + interval '1 year' AS tocounttime;
    RETURN NEXT c1;
    OPEN c2 FOR
        SELECT extract(month FROM counttime)::integer AS month, sum(hourcount)::integer AS hourcount,
               sum(hourscount)::integer AS hourscount
          FROM news_counter_hour
         WHERE counterid = p_counterid AND counttime >= v_from AND counttime < v_from + interval '1 year'
         GROUP BY 1 ORDER BY 1;
    RETURN NEXT c2;
END $$;

-- News_Counter_GetYearsCount CounterId: totals per month of the year
CREATE OR REPLACE FUNCTION news_counter_getyearscount(p_counterid integer) RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE
    c refcursor;
BEGIN
    RETURN NEXT news_counter_span(p_counterid);
    OPEN c FOR
        SELECT extract(month FROM counttime)::integer AS month, sum(hourcount)::integer AS hourcount,
               sum(hourscount)::integer AS hourscount
          FROM news_counter_hour WHERE counterid = p_counterid
         GROUP BY 1 ORDER BY 1;
    RETURN NEXT c;
END $$;

-- News_Counter_GetRegionCount CounterId
CREATE OR REPLACE FUNCTION news_counter_getregioncount(p_counterid integer)
RETURNS TABLE (counterid integer, region text, createtime timestamp, regioncount integer)
LANGUAGE sql STABLE AS $$
    SELECT r.counterid, r.region, r.createtime, r.regioncount FROM news_counter_region r
     WHERE r.counterid = p_counterid ORDER BY r.regioncount DESC, r.region;
$$;

-- News_Counter_GetRegionCountSum CounterId
CREATE OR REPLACE FUNCTION news_counter_getregioncountsum(p_counterid integer) RETURNS TABLE (sumregioncount integer)
LANGUAGE sql STABLE AS $$
    SELECT sum(r.regioncount)::integer FROM news_counter_region r WHERE r.counterid = p_counterid;
$$;
