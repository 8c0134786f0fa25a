-- ELRALIN database: the procedures of log on and logging, users, configuration, schools and the log
-- screens, and the aspnet_* procedures Mono's
-- SqlMembershipProvider calls. One function per procedure, same name (unquoted), parameters in the
-- order the C# passes them; result columns named like the C# model properties. OUTPUT parameters
-- and the RETURN status go back through set_config('out.<name>', ..., false). See 01_core.sql for
-- the naming rule and 00_types.sql for the grid helpers.

-- ---------------------------------------------------------------------------------------------
-- Row sources shared by several procedures
-- ---------------------------------------------------------------------------------------------
-- The UserDetail model (001_ELRALINModel/src/UserDetail.cs): membership user + ELRALIN profile.
create view UserDetailRows as
select u.UserName as "UserName", u.UserId as "UserGuid", m.IsApproved as "IsApproved", m.IsLockedOut as "IsLockedOut",
       m.LastPasswordChangedDate as "LastPasswordChangedDate", m.FailedPasswordAttemptCount as "FailedPasswordAttemptCount",
       m.FailedPasswordAnswerAttemptCount as "FailedPasswordAnswerAttemptCount", d.Forename as "Forename", d.Surname as "Surname",
       btrim(coalesce(d.Forename, '') || ' ' || coalesce(d.Surname, '')) as "DisplayName", m.LastLoginDate as "LastLogOnDate",
       u.LastActivityDate as "LastActivityDate", d.SchoolId as "SchoolId", m.LastLockoutDate as "LastLockoutDate",
       m.Email as "UserEmail", m.PasswordSalt as "PasswordSalt", m.Password as "Password", s.EstablishmentName as "SchoolName",
       coalesce(d.IsLicenseKeyUser, false) as "IsLicenseKeyUser", coalesce(d.IsFirstTimeLogOn, false) as "IsFirstTimeLogOn",
       u.LoweredUserName as loweredusername
from aspnet_Users u
join aspnet_Membership m on m.UserId = u.UserId
left join UserDetails d on d.UserId = u.UserId
left join ELRALINSchools s on s.ELRALINSchoolId = d.SchoolId;

-- The Model.SchoolUser grid/edit row: Role is the comma list of role ids, Status a display text.
create view SchoolUserRows as
select u.UserName as "UserName", u.UserId as "UserId", d.Forename as "Forename", d.Surname as "Surname",
       coalesce((select string_agg(r.RoleId::text, ',' order by r.RoleId) from UserRoles r where r.UserId = u.UserId), '') as "Role",
       case when not m.IsApproved then 'Deactivated' when m.IsLockedOut then 'Locked' else 'Active' end as "Status",
       m.IsApproved as "IsApproved", m.Email as "Email", coalesce(d.IsLicenseKeyUser, false) as "IsLicenseKeyUser",
       d.SchoolId as schoolid,
       exists (select 1 from UserRoles r where r.UserId = u.UserId and r.RoleId = 1) as issuperuser,
       exists (select 1 from UserRoles r where r.UserId = u.UserId and r.RoleId in (1, 2)) as isadministrator
from aspnet_Users u
join aspnet_Membership m on m.UserId = u.UserId
left join UserDetails d on d.UserId = u.UserId;

-- ---------------------------------------------------------------------------------------------
-- Accounts and users
-- ---------------------------------------------------------------------------------------------
-- usp_GetUserDetailsByUserName @UserName -> UserDetail (0/1 row)
create function usp_GetUserDetailsByUserName(p_username text)
returns table ("UserName" text, "UserGuid" uuid, "IsApproved" boolean, "IsLockedOut" boolean, "LastPasswordChangedDate" timestamp,
               "FailedPasswordAttemptCount" integer, "FailedPasswordAnswerAttemptCount" integer, "Forename" text, "Surname" text,
               "DisplayName" text, "LastLogOnDate" timestamp, "LastActivityDate" timestamp, "SchoolId" integer, "LastLockoutDate" timestamp,
               "UserEmail" text, "PasswordSalt" text, "Password" text, "SchoolName" text, "IsLicenseKeyUser" boolean, "IsFirstTimeLogOn" boolean)
language sql stable as $$
    select v."UserName", v."UserGuid", v."IsApproved", v."IsLockedOut", v."LastPasswordChangedDate", v."FailedPasswordAttemptCount",
           v."FailedPasswordAnswerAttemptCount", v."Forename", v."Surname", v."DisplayName", v."LastLogOnDate", v."LastActivityDate",
           v."SchoolId", v."LastLockoutDate", v."UserEmail", v."PasswordSalt", v."Password", v."SchoolName", v."IsLicenseKeyUser", v."IsFirstTimeLogOn"
    from UserDetailRows v
    where v.loweredusername = lower(btrim(p_username))
$$;

-- usp_GetUserRolesByUserId @UserId -> role ids (ELRALINRole)
create function usp_GetUserRolesByUserId(p_userid uuid)
returns table ("RoleId" integer)
language sql stable as $$
    select r.RoleId from UserRoles r where r.UserId = p_userid order by r.RoleId
$$;

-- usp_ResetPasswordByUserId @UserId, @PasswordSalt (the new password's hash), @LastPasswordChangedDate.
-- The mailed password is system-made, so the next log-on asks for a new one.
create function usp_ResetPasswordByUserId(p_userid uuid, p_passwordsalt text, p_lastpasswordchangeddate timestamp)
returns void language sql as $$
    update aspnet_Membership set Password = p_passwordsalt, PasswordFormat = 1,
           LastPasswordChangedDate = coalesce(p_lastpasswordchangeddate, utc_now())
    where UserId = p_userid;
    update UserDetails set IsFirstTimeLogOn = true, LastModifiedDate = utc_now() where UserId = p_userid;
$$;

-- usp_ResetFirstLogonForUser @UserName
create function usp_ResetFirstLogonForUser(p_username text)
returns void language sql as $$
    update UserDetails set IsFirstTimeLogOn = false, LastModifiedDate = utc_now()
    where UserId in (select u.UserId from aspnet_Users u where u.LoweredUserName = lower(btrim(p_username)));
$$;

-- usp_GetSchoolUserList @SchoolId, @RoleId, @TotalCount OUT, @OrderBy, @GridWhereClause, @PageNumber, @PageSize
-- The users of the school that the caller's role may manage: a school administrator (2) all of them,
-- an exam officer (3) only users without an administrator role.
create function usp_GetSchoolUserList(p_schoolid integer, p_roleid integer, p_totalcount bigint,
                                      p_orderby text, p_where text, p_page integer, p_size integer)
returns table ("UserName" text, "UserId" uuid, "Forename" text, "Surname" text, "Role" text, "Status" text,
               "IsApproved" boolean, "Email" text, "IsLicenseKeyUser" boolean)
language plpgsql as $$
declare
    v_sql text := 'select v."UserName", v."UserId", v."Forename", v."Surname", v."Role", v."Status", v."IsApproved", v."Email", v."IsLicenseKeyUser"'
               || ' from SchoolUserRows v where v.schoolid = $1 and ($2 <> 3 or not v.isadministrator)';
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || grid_filter(p_where) into v_total using p_schoolid, p_roleid;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || grid_filter(p_where)
        || grid_tail(p_orderby, '"UserName" asc', p_page, p_size) using p_schoolid, p_roleid;
end $$;

-- usp_GetSuperUserList @TotalCount OUT, @OrderBy, @GridWhereClause, @PageNumber, @PageSize: the super users.
create function usp_GetSuperUserList(p_totalcount bigint, p_orderby text, p_where text, p_page integer, p_size integer)
returns table ("UserName" text, "UserId" uuid, "Forename" text, "Surname" text, "Role" text, "Status" text,
               "IsApproved" boolean, "Email" text, "IsLicenseKeyUser" boolean)
language plpgsql as $$
declare
    v_sql text := 'select v."UserName", v."UserId", v."Forename", v."Surname", v."Role", v."Status", v."IsApproved", v."Email", v."IsLicenseKeyUser"'
               || ' from SchoolUserRows v where v.issuperuser';
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || grid_filter(p_where) into v_total;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || grid_filter(p_where)
        || grid_tail(p_orderby, '"UserName" asc', p_page, p_size);
end $$;

-- usp_GetSchoolUser @SchoolId, @RoleId, @UserId, @UserProfile: the user to edit (of the school, or a
-- super user when no school is given, within the caller's role), or the caller's own profile.
create function usp_GetSchoolUser(p_schoolid integer, p_roleid integer, p_userid uuid, p_userprofile boolean)
returns table ("UserName" text, "UserId" uuid, "Forename" text, "Surname" text, "Role" text, "Status" text,
               "IsApproved" boolean, "Email" text, "IsLicenseKeyUser" boolean)
language sql stable as $$
    select v."UserName", v."UserId", v."Forename", v."Surname", v."Role", v."Status", v."IsApproved", v."Email", v."IsLicenseKeyUser"
    from SchoolUserRows v
    where v."UserId" = p_userid
      and (coalesce(p_userprofile, false)
           or ((case when coalesce(p_schoolid, 0) > 0 then v.schoolid = p_schoolid else v.schoolid is null end)
               and (p_roleid <> 3 or not v.isadministrator)))
$$;

-- usp_DeleteUsers @UserIds (CSV of GUIDs) -> DeleteSchoolUser per user: only deactivated users are deleted.
create function usp_DeleteUsers(p_userids text)
returns table ("UserName" text, "Deleted" boolean)
language plpgsql as $$
declare
    v_id uuid;
    v_approved boolean;
begin
    foreach v_id in array csv_items(p_userids)::uuid[] loop
        select u.UserName, m.IsApproved into "UserName", v_approved
        from aspnet_Users u join aspnet_Membership m on m.UserId = u.UserId where u.UserId = v_id;
        continue when not found;
        "Deleted" := not v_approved;
        if "Deleted" then
            delete from aspnet_Users u where u.UserId = v_id;   -- membership, profile and roles cascade
        end if;
        return next;
    end loop;
end $$;

-- usp_GetUserDetailsByUserIds @UserIds (CSV of GUIDs) -> UserDetail list
create function usp_GetUserDetailsByUserIds(p_userids text)
returns table ("UserName" text, "UserGuid" uuid, "IsApproved" boolean, "IsLockedOut" boolean, "LastPasswordChangedDate" timestamp,
               "FailedPasswordAttemptCount" integer, "FailedPasswordAnswerAttemptCount" integer, "Forename" text, "Surname" text,
               "DisplayName" text, "LastLogOnDate" timestamp, "LastActivityDate" timestamp, "SchoolId" integer, "LastLockoutDate" timestamp,
               "UserEmail" text, "PasswordSalt" text, "Password" text, "SchoolName" text, "IsLicenseKeyUser" boolean, "IsFirstTimeLogOn" boolean)
language sql stable as $$
    select v."UserName", v."UserGuid", v."IsApproved", v."IsLockedOut", v."LastPasswordChangedDate", v."FailedPasswordAttemptCount",
           v."FailedPasswordAnswerAttemptCount", v."Forename", v."Surname", v."DisplayName", v."LastLogOnDate", v."LastActivityDate",
           v."SchoolId", v."LastLockoutDate", v."UserEmail", v."PasswordSalt", v."Password", v."SchoolName", v."IsLicenseKeyUser", v."IsFirstTimeLogOn"
    from UserDetailRows v
    where v."UserGuid" = any (csv_items(p_userids)::uuid[])
$$;

-- Unlocks the user and, when p_password is given, stores that hash (a mailed, system-made password:
-- the next log-on asks for a new one). Used by the unlock and activate procedures below.
create function elralin_unlock_user(p_userid uuid, p_password text, p_approve boolean)
returns void language sql as $$
    update aspnet_Membership
    set IsLockedOut = false, FailedPasswordAttemptCount = 0, FailedPasswordAttemptWindowStart = '1754-01-01',
        FailedPasswordAnswerAttemptCount = 0, FailedPasswordAnswerAttemptWindowStart = '1754-01-01', LastLockoutDate = '1754-01-01',
        IsApproved = IsApproved or p_approve,
        Password = coalesce(p_password, Password),
        LastPasswordChangedDate = case when p_password is null then LastPasswordChangedDate else utc_now() end
    where UserId = p_userid;
    update UserDetails set IsFirstTimeLogOn = true, LastModifiedDate = utc_now() where UserId = p_userid and p_password is not null;
$$;

-- usp_UnlockSelectedUsers @UserIds, @newPasswords (CSV of hashes in the same order)
create function usp_UnlockSelectedUsers(p_userids text, p_newpasswords text)
returns void language sql as $$
    select elralin_unlock_user(i.id::uuid, p.pw, false)
    from unnest(csv_items(p_userids)) with ordinality as i(id, n)
    left join unnest(csv_items(p_newpasswords)) with ordinality as p(pw, n) on p.n = i.n;
$$;

-- usp_UnlockSelectedUsersEmailDisabled @UserIds: unlock, password unchanged
create function usp_UnlockSelectedUsersEmailDisabled(p_userids text)
returns void language sql as $$
    select elralin_unlock_user(i.id::uuid, null, false) from unnest(csv_items(p_userids)) as i(id);
$$;

-- usp_InsertSchoolUser @SchoolId, @UserId, @RoleId (dbo.ListInt), @Forename, @SurName: the ELRALIN
-- profile and roles of a user just created by Membership.CreateUser (school <= 0: a super user).
create function usp_InsertSchoolUser(p_schoolid integer, p_userid uuid, p_roleid integer[], p_forename text, p_surname text)
returns void language sql as $$
    insert into UserDetails (UserId, Forename, Surname, SchoolId, IsLicenseKeyUser, IsFirstTimeLogOn)
    values (p_userid, p_forename, p_surname, case when p_schoolid > 0 then p_schoolid end, false, true)
    on conflict (UserId) do update set Forename = excluded.Forename, Surname = excluded.Surname, SchoolId = excluded.SchoolId,
                                       LastModifiedDate = utc_now();
    insert into UserRoles (UserId, RoleId) select distinct p_userid, r from unnest(p_roleid) as r on conflict do nothing;
$$;

-- usp_UpdateSchoolUser @SchoolId, @UserId, @UserName, @Email, @RoleId (dbo.ListInt), @Forename, @SurName
-- [, @PasswordHash]: user name, e-mail, names and roles (replaced); a new hash also unlocks the user.
create function usp_UpdateSchoolUser(p_schoolid integer, p_userid uuid, p_username text, p_email text, p_roleid integer[],
                                     p_forename text, p_surname text, p_passwordhash text default null)
returns void language plpgsql as $$
begin
    update aspnet_Users set UserName = btrim(p_username), LoweredUserName = lower(btrim(p_username)) where UserId = p_userid;
    update aspnet_Membership set Email = btrim(p_email), LoweredEmail = lower(btrim(p_email)) where UserId = p_userid;
    update UserDetails set Forename = p_forename, Surname = p_surname, LastModifiedDate = utc_now() where UserId = p_userid;
    if coalesce(array_length(p_roleid, 1), 0) > 0 then
        delete from UserRoles where UserId = p_userid;
        insert into UserRoles (UserId, RoleId) select distinct p_userid, r from unnest(p_roleid) as r;
    end if;
    if p_passwordhash is not null then
        update aspnet_Membership
        set Password = p_passwordhash, LastPasswordChangedDate = utc_now(), IsLockedOut = false,
            FailedPasswordAttemptCount = 0, FailedPasswordAttemptWindowStart = '1754-01-01', LastLockoutDate = '1754-01-01'
        where UserId = p_userid;
    end if;
end $$;

-- usp_DeactivateSelectedUsers @UserIds
create function usp_DeactivateSelectedUsers(p_userids text)
returns void language sql as $$
    update aspnet_Membership set IsApproved = false where UserId = any (csv_items(p_userids)::uuid[]);
$$;

-- usp_ActivateSelectedUsers @UserIds, @newPasswords (same order): activate, unlock, new password
create function usp_ActivateSelectedUsers(p_userids text, p_newpasswords text)
returns void language sql as $$
    select elralin_unlock_user(i.id::uuid, p.pw, true)
    from unnest(csv_items(p_userids)) with ordinality as i(id, n)
    left join unnest(csv_items(p_newpasswords)) with ordinality as p(pw, n) on p.n = i.n;
$$;

-- usp_ActivateSelectedUsersEmailDisabled @UserIds: activate and unlock, password unchanged
create function usp_ActivateSelectedUsersEmailDisabled(p_userids text)
returns void language sql as $$
    select elralin_unlock_user(i.id::uuid, null, true) from unnest(csv_items(p_userids)) as i(id);
$$;

-- ---------------------------------------------------------------------------------------------
-- Configuration and e-mail
-- ---------------------------------------------------------------------------------------------
-- usp_GetSuperUserApplicationConfiguration -> Model.EmailProvider (the super user's SMTP row)
create function usp_GetSuperUserApplicationConfiguration()
returns table ("Email" text, "UserId" text, "Password" text, "IsPasswordChanged" boolean, "AuthenticationRequired" boolean,
               "Host" text, "Port" integer, "SMTPEmailProviderId" integer)
language sql stable as $$
    select p.FromEmail, p.UserName, p.Password, false, p.AuthenticationRequired, p.HostName, p.Port, p.SMTPEmailProviderId
    from SMTPEmailProviders p where p.SchoolId is null
$$;

-- usp_SaveSuperUserApplicationConfiguration @SMTPEmailProviderId, @HostName, @Port, @UserName, @Password,
-- @PasswordChanged, @AuthenticationRequired, @FromEmail, @RecordId OUT: upsert the super user's SMTP row.
create function usp_SaveSuperUserApplicationConfiguration(p_smtpemailproviderid integer, p_hostname text, p_port integer,
        p_username text, p_password text, p_passwordchanged boolean, p_authenticationrequired boolean, p_fromemail text,
        p_recordid bigint)
returns void language plpgsql as $$
declare
    v_id integer;
begin
    update SMTPEmailProviders
    set HostName = p_hostname, Port = p_port, UserName = p_username,
        Password = case when p_passwordchanged then p_password else Password end,
        AuthenticationRequired = coalesce(p_authenticationrequired, false), FromEmail = p_fromemail, LastModifiedDate = utc_now()
    where SchoolId is null
    returning SMTPEmailProviderId into v_id;
    if not found then
        insert into SMTPEmailProviders (SchoolId, HostName, Port, UserName, Password, AuthenticationRequired, FromEmail)
        values (null, p_hostname, p_port, p_username, p_password, coalesce(p_authenticationrequired, false), p_fromemail)
        returning SMTPEmailProviderId into v_id;
    end if;
    perform set_config('out.recordid', v_id::text, false);
end $$;

-- USP_UpdateSystemConfiguration @FieldNames, @FieldValues, @Delimiter: the named columns
-- (SystemConfigurationColumName) of the one row, paired with the values by position.
create function USP_UpdateSystemConfiguration(p_fieldnames text, p_fieldvalues text, p_delimiter text)
returns void language plpgsql as $$
declare
    v_names text[] := string_to_array(p_fieldnames, p_delimiter);
    v_values text[] := string_to_array(p_fieldvalues, p_delimiter);
    v_type text;
begin
    for i in 1 .. coalesce(array_length(v_names, 1), 0) loop
        select c.data_type into v_type from information_schema.columns c
        where c.table_schema = 'public' and c.table_name = 'systemconfigurations' and c.column_name = lower(btrim(v_names[i]));
        if not found then
            raise exception 'Unknown system configuration field %', v_names[i];
        end if;
        execute format('update SystemConfigurations set %I = $1::%s, LastModifiedDate = utc_now()', lower(btrim(v_names[i])), v_type)
            using v_values[i];
    end loop;
end $$;

-- USP_UpdateSchoolConfiguration @FieldNames, @FieldValues, @Delimiter, @SchoolId, @schoolConfigurationId:
-- the named columns (SchoolConfigurationColumName) of the school's row, created when missing.
create function USP_UpdateSchoolConfiguration(p_fieldnames text, p_fieldvalues text, p_delimiter text, p_schoolid integer,
                                              p_schoolconfigurationid integer)
returns void language plpgsql as $$
declare
    v_names text[] := string_to_array(p_fieldnames, p_delimiter);
    v_values text[] := string_to_array(p_fieldvalues, p_delimiter);
    v_type text;
begin
    insert into SchoolConfigurations (SchoolId) values (p_schoolid) on conflict (SchoolId) do nothing;
    for i in 1 .. coalesce(array_length(v_names, 1), 0) loop
        select c.data_type into v_type from information_schema.columns c
        where c.table_schema = 'public' and c.table_name = 'schoolconfigurations' and c.column_name = lower(btrim(v_names[i]));
        if not found then
            raise exception 'Unknown school configuration field %', v_names[i];
        end if;
        execute format('update SchoolConfigurations set %I = $1::%s, LastModifiedDate = utc_now() where SchoolId = $2',
                       lower(btrim(v_names[i])), v_type)
            using v_values[i], p_schoolid;
    end loop;
end $$;

-- usp_SaveSchoolUserApplicationConfiguration @SMTPEmailProviderId, @HostName, @Port, @UserName, @Password,
-- @PasswordChanged, @AuthenticationRequired, @SMTPEmail, @AmazonCloudEmail, @EmailChoice, @SchoolId, @RecordId OUT
create function usp_SaveSchoolUserApplicationConfiguration(p_smtpemailproviderid integer, p_hostname text, p_port integer,
        p_username text, p_password text, p_passwordchanged boolean, p_authenticationrequired boolean, p_smtpemail text,
        p_amazoncloudemail text, p_emailchoice integer, p_schoolid integer, p_recordid bigint)
returns void language plpgsql as $$
declare
    v_id integer;
begin
    insert into SMTPEmailProviders as p (SchoolId, HostName, Port, UserName, Password, AuthenticationRequired, SMTPEmail,
                                         AmazonCloudEmail, EmailChoice)
    values (p_schoolid, p_hostname, p_port, p_username, case when p_passwordchanged then p_password end,
            coalesce(p_authenticationrequired, false), p_smtpemail, p_amazoncloudemail, coalesce(p_emailchoice, 0))
    on conflict (SchoolId) do update
    set HostName = excluded.HostName, Port = excluded.Port, UserName = excluded.UserName,
        Password = case when p_passwordchanged then p_password else p.Password end,
        AuthenticationRequired = excluded.AuthenticationRequired, SMTPEmail = excluded.SMTPEmail,
        AmazonCloudEmail = excluded.AmazonCloudEmail, EmailChoice = excluded.EmailChoice, LastModifiedDate = utc_now()
    returning p.SMTPEmailProviderId into v_id;
    perform set_config('out.recordid', v_id::text, false);
end $$;

-- usp_GetSchoolUserApplicationConfiguration @SchoolId -> SchoolEmailProvider (the school's SMTP row)
create function usp_GetSchoolUserApplicationConfiguration(p_schoolid integer)
returns table ("EmailConfigurationChoice" integer, "IsFacilityInstallation" boolean, "SMTPEmail" text, "AmazonCloudEmail" text,
               "UserId" text, "Password" text, "IsPasswordChanged" boolean, "AuthenticationRequired" boolean, "Host" text,
               "Port" integer, "SMTPEmailProviderId" integer, "SchoolId" integer)
language sql stable as $$
    select p.EmailChoice, p.IsFacilityInstallation, p.SMTPEmail, p.AmazonCloudEmail, p.UserName, p.Password, false,
           p.AuthenticationRequired, p.HostName, p.Port, p.SMTPEmailProviderId, p.SchoolId
    from SMTPEmailProviders p where p.SchoolId = p_schoolid
$$;

-- Usp_GetSystemConfigurations -> SystemConfigurations (the one row)
create function Usp_GetSystemConfigurations()
returns table ("SystemConfigurationId" integer, "ELRALINApplicationUrl" text, "ContactEmail" text, "ContactPhoneNumber" text,
               "PickupFileFromEdiFolderInMinutes" smallint, "SendELRALINRequestInMinutes" smallint, "PollingInMinutes" smallint,
               "NoOfDaysToStoreAuditLogs" integer, "NoOfDaysToStoreMessages" integer, "NoOfDaysToStoreFeedbackMessages" integer,
               "NoOfDaysToStoreBusinessErrorLogs" integer)
language sql stable as $$
    select c.SystemConfigurationId, c.ELRALINApplicationUrl, c.ContactEmail, c.ContactPhoneNumber, c.PickupFileFromEdiFolderInMinutes,
           c.SendELRALINRequestInMinutes, c.PollingInMinutes, c.NoOfDaysToStoreAuditLogs, c.NoOfDaysToStoreMessages,
           c.NoOfDaysToStoreFeedbackMessages, c.NoOfDaysToStoreBusinessErrorLogs
    from SystemConfigurations c order by c.SystemConfigurationId limit 1
$$;

-- usp_GetSchoolConfigurations @SchoolID -> SchoolApplicationConfiguration
create function usp_GetSchoolConfigurations(p_schoolid integer)
returns table ("SchoolConfigurationId" integer, "ContactEmail" text, "ContactPhoneNumber" text, "NumberOfAttemptCheckForAOConnection" smallint)
language sql stable as $$
    select c.SchoolConfigurationId, c.ContactEmail, c.ContactPhoneNumber, c.NumberOfAttemptCheckForAOConnection
    from SchoolConfigurations c where c.SchoolId = p_schoolid
$$;

-- usp_GetSMTPProviderDetails @schoolId, @ApplicationName -> SmtpProvider: the settings mail is sent with.
-- A school with e-mail choice 1 uses its own SMTP row, with 2 the super user's SMTP (its AmazonCloudEmail as
-- sender), with 0 none; a school without a row, and no school, use the super user's row.
create function usp_GetSMTPProviderDetails(p_schoolid integer, p_applicationname text)
returns table ("Host" text, "Port" integer, "UserName" text, "Password" text, "FromEmail" text, "SchoolId" integer,
               "AuthenticationRequired" boolean)
language plpgsql stable as $$
declare
    s SMTPEmailProviders%rowtype;
begin
    if coalesce(p_schoolid, 0) > 0 then
        select * into s from SMTPEmailProviders p where p.SchoolId = p_schoolid;
        if found then
            if s.EmailChoice = 1 then
                return query select s.HostName, coalesce(s.Port, 25), s.UserName, s.Password, s.SMTPEmail, s.SchoolId, s.AuthenticationRequired
                             where coalesce(s.HostName, '') <> '';
                return;
            elsif s.EmailChoice <> 2 then
                return;
            end if;
        end if;
    end if;
    return query
        select p.HostName, coalesce(p.Port, 25), p.UserName, p.Password,
               coalesce(nullif(case when s.EmailChoice = 2 then s.AmazonCloudEmail end, ''), p.FromEmail),
               case when coalesce(p_schoolid, 0) > 0 then p_schoolid end, p.AuthenticationRequired
        from SMTPEmailProviders p where p.SchoolId is null and coalesce(p.HostName, '') <> '';
end $$;

-- usp_CheckSMTPConfigured @ApplicationName, @IsRecordExist OUT (1 when the super user's SMTP is set up)
create function usp_CheckSMTPConfigured(p_applicationname text, p_isrecordexist bigint)
returns table ("Host" text, "Port" integer, "UserName" text, "Password" text, "FromEmail" text, "SchoolId" integer,
               "AuthenticationRequired" boolean)
language plpgsql as $$
begin
    perform set_config('out.isrecordexist',
        case when exists (select 1 from SMTPEmailProviders p where p.SchoolId is null and coalesce(p.HostName, '') <> '') then '1' else '0' end,
        false);
end $$;

-- ---------------------------------------------------------------------------------------------
-- Logs
-- ---------------------------------------------------------------------------------------------
-- usp_GetAuditLogs @SchoolId, @UserId, @RoleType, @OrderBy, @GridWhereClause, @PageNumber, @PageSize, @TotalCount OUT
-- Rows visible to everyone, plus: super user all rows (of the selected school when one is given),
-- school administrator the school's rows, exam officer the own rows.
create function usp_GetAuditLogs(p_schoolid integer, p_userid uuid, p_roletype integer, p_orderby text, p_where text,
                                 p_page integer, p_size integer, p_totalcount bigint)
returns table ("InformationLogId" integer, "LastModifiedDate" timestamp, "Screen" text, "Description" text,
               "SchoolName" text, "UserName" text, "ELRALINRoleType" text)
language plpgsql as $$
declare
    v_sql text := 'select l.InformationLogId as "InformationLogId", l.LastModifiedDate as "LastModifiedDate", sm.ScreenName as "Screen",'
               || ' l.Message as "Description", s.EstablishmentName as "SchoolName", u.UserName as "UserName", r.RoleName as "ELRALINRoleType"'
               || ' from InformationLogs l left join ScreenMasters sm on sm.ScreenMasterId = l.ScreenMasterId'
               || ' left join ELRALINSchools s on s.ELRALINSchoolId = l.ELRALINSchoolId left join aspnet_Users u on u.UserId = l.UserId'
               || ' left join Roles r on r.RoleId = l.RoleType'
               || ' where l.IsVisibleToAll or case $3 when 1 then ($1 is null or $1 <= 0 or l.ELRALINSchoolId = $1)'
               || ' when 2 then l.ELRALINSchoolId = $1 else l.UserId = $2 end';
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || grid_filter(p_where) into v_total using p_schoolid, p_userid, p_roletype;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || grid_filter(p_where)
        || grid_tail(p_orderby, '"LastModifiedDate" desc', p_page, p_size) using p_schoolid, p_userid, p_roletype;
end $$;

-- Model.ErrorLog rows (Centre and AwardingOrganization through the row's AO centre), for the error log procedures.
create view ErrorLogRows as
select e.ErrorLogId as "ErrorLogId", c.CentreNumber as "Centre", ao.Name as "AwardingOrganization",
       e.LastModifiedDate as "LastModifiedDate", sm.ScreenName as "Screen", e.ErrorMessage as "Description",
       e.ELRALINSchoolId as schoolid
from ErrorLogs e
left join ScreenMasters sm on sm.ScreenMasterId = e.ScreenMasterId
left join AwardingOrganisationCentres aoc on aoc.AwardingOrganisationCentreId = e.AwardingOrganisationCentreId
left join Centres c on c.CentreId = aoc.CentreId
left join AwardingOrganisationDetails d on d.AwardingOrganisationDetailId = aoc.AwardingOrganisationDetailId
left join AwardingOrganisations ao on ao.AwardingOrganisationId = d.AwardingOrganisationId;

-- usp_GetErrorLogs @SchoolId, @OrderBy, @GridWhereClause, @PageNumber, @PageSize, @TotalCount OUT
-- The school's error rows, or all rows when no school is given.
create function usp_GetErrorLogs(p_schoolid integer, p_orderby text, p_where text, p_page integer, p_size integer, p_totalcount bigint)
returns table ("ErrorLogId" integer, "Centre" text, "AwardingOrganization" text, "LastModifiedDate" timestamp, "Screen" text, "Description" text)
language plpgsql as $$
declare
    v_sql text := 'select v."ErrorLogId", v."Centre", v."AwardingOrganization", v."LastModifiedDate", v."Screen", v."Description"'
               || ' from ErrorLogRows v where $1 is null or $1 <= 0 or v.schoolid = $1';
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || grid_filter(p_where) into v_total using p_schoolid;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || grid_filter(p_where)
        || grid_tail(p_orderby, '"LastModifiedDate" desc', p_page, p_size) using p_schoolid;
end $$;

-- usp_GetErrorLogDetails @SchoolId, @ErrorLogId -> Model.ErrorLog
create function usp_GetErrorLogDetails(p_schoolid integer, p_errorlogid integer)
returns table ("ErrorLogId" integer, "Centre" text, "AwardingOrganization" text, "LastModifiedDate" timestamp, "Screen" text, "Description" text)
language sql stable as $$
    select v."ErrorLogId", v."Centre", v."AwardingOrganization", v."LastModifiedDate", v."Screen", v."Description"
    from ErrorLogRows v
    where v."ErrorLogId" = p_errorlogid and (p_schoolid is null or p_schoolid <= 0 or v.schoolid = p_schoolid)
$$;

-- usp_Insert_Logs: log4net's AdoNetAppender (009_ELRALINLogging/src/Logger.cs), called BY NAME.
-- @IsError = 1: ErrorLogs; otherwise InformationLogs (the audit trail).
create function usp_Insert_Logs(screenmasterid integer default null, elralinschoolid integer default null,
                                errormessage text default null, logtype text default null, iserror boolean default null,
                                userid uuid default null, roletype integer default null, isvisibletoall integer default null,
                                awardingorganisationcentreid integer default null)
returns void language plpgsql as $$
#variable_conflict use_variable
begin
    if coalesce(iserror, false) then
        insert into ErrorLogs (ScreenMasterId, ELRALINSchoolId, AwardingOrganisationCentreId, ErrorMessage, LogType, LastModifiedDate)
        values (screenmasterid, elralinschoolid, awardingorganisationcentreid, errormessage, logtype, utc_now());
    else
        insert into InformationLogs (ScreenMasterId, ELRALINSchoolId, UserId, RoleType, IsVisibleToAll, Message, LogType,
                                     AwardingOrganisationCentreId, LastModifiedDate)
        values (screenmasterid, elralinschoolid, userid, roletype, coalesce(isvisibletoall, 0) <> 0, errormessage, logtype,
                awardingorganisationcentreid, utc_now());
    end if;
end $$;

-- ---------------------------------------------------------------------------------------------
-- Schools and centres
-- ---------------------------------------------------------------------------------------------
-- usp_SelectSchoolList @TotalCount OUT, @OrderBy, @GridWhereClause, @PageNumber, @PageSize -> ELRALINSchool
create function usp_SelectSchoolList(p_totalcount bigint, p_orderby text, p_where text, p_page integer, p_size integer)
returns table ("ELRALINSchoolId" integer, "EstablishmentId" text, "EstablishmentName" text, "LAId" text, "LAName" text)
language plpgsql as $$
declare
    v_sql text := 'select s.ELRALINSchoolId as "ELRALINSchoolId", s.EstablishmentId as "EstablishmentId",'
               || ' s.EstablishmentName as "EstablishmentName", s.LAId as "LAId", s.LAName as "LAName"'
               || ' from ELRALINSchools s where s.IsActive';
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || grid_filter(p_where) into v_total;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || grid_filter(p_where)
        || grid_tail(p_orderby, '"LAId" asc', p_page, p_size);
end $$;

-- usp_GetCentresBySchoolID @schoolID -> Centre list (AwardingOrganisationCentreId 0: not per AO)
create function usp_GetCentresBySchoolID(p_schoolid integer)
returns table ("CentreId" integer, "ELRALINSchoolId" integer, "AwardingOrganisationCentreId" integer, "CentreNumber" text,
               "AOAssignCentreNumber" text)
language sql stable as $$
    select c.CentreId, c.ELRALINSchoolId, 0, c.CentreNumber, null::text from Centres c where c.ELRALINSchoolId = p_schoolid order by c.CentreNumber
$$;

-- ---------------------------------------------------------------------------------------------
-- ASP.NET membership procedures, as Mono's SqlMembershipProvider calls them (BY NAME; the result
-- sets are read by position). The RETURN status goes to out.returnvalue. Stored times are UTC.
-- ---------------------------------------------------------------------------------------------
create function aspnet_CheckSchemaVersion(feature text default null, compatibleschemaversion text default null)
returns void language plpgsql as $$
#variable_conflict use_variable
begin
    perform set_config('out.returnvalue',
        case when exists (select 1 from aspnet_SchemaVersions v
                          where lower(v.Feature) = lower(feature) and v.CompatibleSchemaVersion = compatibleschemaversion)
             then '0' else '1' end, false);
end $$;

-- The membership user of an application by name (NULL when missing).
create function elralin_membership_userid(p_applicationname text, p_username text)
returns uuid language sql stable as $$
    select u.UserId
    from aspnet_Applications a
    join aspnet_Users u on u.ApplicationId = a.ApplicationId
    join aspnet_Membership m on m.UserId = u.UserId
    where a.LoweredApplicationName = lower(p_applicationname) and u.LoweredUserName = lower(p_username)
$$;

create function aspnet_Membership_CreateUser(applicationname text default null, username text default null, password text default null,
        passwordsalt text default null, email text default null, passwordquestion text default null, passwordanswer text default null,
        isapproved boolean default null, currenttimeutc timestamp default null, createdate timestamp default null,
        uniqueemail boolean default null, passwordformat integer default null, userid uuid default null)
returns void language plpgsql as $$
#variable_conflict use_variable
declare
    v_app uuid;
    v_uid uuid;
    v_now timestamp := utc_now();
begin
    perform set_config('out.returnvalue', '0', false);
    select a.ApplicationId into v_app from aspnet_Applications a where a.LoweredApplicationName = lower(applicationname);
    if not found then
        insert into aspnet_Applications (ApplicationName, LoweredApplicationName) values (applicationname, lower(applicationname))
        returning ApplicationId into v_app;
    end if;
    select u.UserId into v_uid from aspnet_Users u where u.ApplicationId = v_app and u.LoweredUserName = lower(username);
    if found then
        if exists (select 1 from aspnet_Membership m where m.UserId = v_uid) then
            perform set_config('out.returnvalue', '6', false);     -- duplicate user name
            return;
        end if;
    else
        v_uid := coalesce(userid, gen_random_uuid());
        if exists (select 1 from aspnet_Users u where u.UserId = v_uid) then
            perform set_config('out.returnvalue', '10', false);    -- duplicate provider user key
            return;
        end if;
    end if;
    if coalesce(uniqueemail, false)
       and exists (select 1 from aspnet_Membership m where m.ApplicationId = v_app and m.LoweredEmail = lower(email)) then
        perform set_config('out.returnvalue', '7', false);         -- duplicate e-mail
        return;
    end if;
    if not exists (select 1 from aspnet_Users u where u.UserId = v_uid) then
        insert into aspnet_Users (ApplicationId, UserId, UserName, LoweredUserName, LastActivityDate)
        values (v_app, v_uid, username, lower(username), v_now);
    end if;
    insert into aspnet_Membership (ApplicationId, UserId, Password, PasswordFormat, PasswordSalt, Email, LoweredEmail,
                                   PasswordQuestion, PasswordAnswer, IsApproved, IsLockedOut, CreateDate, LastLoginDate,
                                   LastPasswordChangedDate, LastLockoutDate, FailedPasswordAttemptCount, FailedPasswordAttemptWindowStart,
                                   FailedPasswordAnswerAttemptCount, FailedPasswordAnswerAttemptWindowStart)
    values (v_app, v_uid, password, coalesce(passwordformat, 0), passwordsalt, email, lower(email),
            passwordquestion, passwordanswer, coalesce(isapproved, true), false, v_now, v_now,
            v_now, '1754-01-01', 0, '1754-01-01', 0, '1754-01-01');
    perform set_config('out.userid', v_uid::text, false);
end $$;

create function aspnet_Membership_GetUserByName(applicationname text default null, username text default null,
        currenttimeutc timestamp default null, updatelastactivity boolean default null)
returns table ("Email" text, "PasswordQuestion" text, "Comment" text, "IsApproved" boolean, "CreateDate" timestamp,
               "LastLoginDate" timestamp, "LastActivityDate" timestamp, "LastPasswordChangedDate" timestamp, "UserId" uuid,
               "IsLockedOut" boolean, "LastLockoutDate" timestamp)
language plpgsql as $$
#variable_conflict use_variable
declare
    v_uid uuid := elralin_membership_userid(applicationname, username);
begin
    if coalesce(updatelastactivity, false) then
        update aspnet_Users u set LastActivityDate = utc_now() where u.UserId = v_uid;
    end if;
    return query
        select m.Email, m.PasswordQuestion, m.Comment, m.IsApproved, m.CreateDate, m.LastLoginDate, u.LastActivityDate,
               m.LastPasswordChangedDate, u.UserId, m.IsLockedOut, m.LastLockoutDate
        from aspnet_Users u join aspnet_Membership m on m.UserId = u.UserId where u.UserId = v_uid;
end $$;

create function aspnet_Membership_GetUserByUserId(userid uuid default null, currenttimeutc timestamp default null,
        updatelastactivity boolean default null)
returns table ("Email" text, "PasswordQuestion" text, "Comment" text, "IsApproved" boolean, "CreateDate" timestamp,
               "LastLoginDate" timestamp, "LastActivityDate" timestamp, "LastPasswordChangedDate" timestamp, "UserName" text,
               "IsLockedOut" boolean, "LastLockoutDate" timestamp)
language plpgsql as $$
#variable_conflict use_variable
begin
    if coalesce(updatelastactivity, false) then
        update aspnet_Users u set LastActivityDate = utc_now() where u.UserId = userid;
    end if;
    return query
        select m.Email, m.PasswordQuestion, m.Comment, m.IsApproved, m.CreateDate, m.LastLoginDate, u.LastActivityDate,
               m.LastPasswordChangedDate, u.UserName, m.IsLockedOut, m.LastLockoutDate
        from aspnet_Users u join aspnet_Membership m on m.UserId = u.UserId where u.UserId = userid;
end $$;

create function aspnet_Membership_GetPasswordWithFormat(applicationname text default null, username text default null,
        updatelastloginactivitydate boolean default null, currenttimeutc timestamp default null)
returns table ("Password" text, "PasswordFormat" integer, "PasswordSalt" text, "FailedPasswordAttemptCount" integer,
               "FailedPasswordAnswerAttemptCount" integer, "IsApproved" boolean, "LastLoginDate" timestamp, "LastActivityDate" timestamp)
language plpgsql as $$
#variable_conflict use_variable
declare
    v_uid uuid := elralin_membership_userid(applicationname, username);
begin
    if v_uid is null then
        perform set_config('out.returnvalue', '1', false);
        return;
    end if;
    perform set_config('out.returnvalue', '0', false);
    if coalesce(updatelastloginactivitydate, false) then
        update aspnet_Users u set LastActivityDate = utc_now() where u.UserId = v_uid;
        update aspnet_Membership m set LastLoginDate = utc_now() where m.UserId = v_uid and not m.IsLockedOut;
    end if;
    return query
        select m.Password, m.PasswordFormat, m.PasswordSalt, m.FailedPasswordAttemptCount, m.FailedPasswordAnswerAttemptCount,
               m.IsApproved, m.LastLoginDate, u.LastActivityDate
        from aspnet_Users u join aspnet_Membership m on m.UserId = u.UserId where u.UserId = v_uid;
end $$;

-- After a password check: a wrong one counts within the attempt window and locks the user at
-- @MaxInvalidPasswordAttempts (LastLockoutDate = now); a right one clears the count.
create function aspnet_Membership_UpdateUserInfo(applicationname text default null, username text default null,
        ispasswordcorrect boolean default null, updatelastloginactivitydate boolean default null,
        maxinvalidpasswordattempts integer default null, passwordattemptwindow integer default null,
        currenttimeutc timestamp default null, lastlogindate timestamp default null, lastactivitydate timestamp default null)
returns void language plpgsql as $$
#variable_conflict use_variable
declare
    v_uid uuid := elralin_membership_userid(applicationname, username);
    v_now timestamp := utc_now();
    m aspnet_Membership%rowtype;
begin
    select * into m from aspnet_Membership x where x.UserId = v_uid for update;
    if not found then
        perform set_config('out.returnvalue', '1', false);
        return;
    end if;
    perform set_config('out.returnvalue', '0', false);
    if m.IsLockedOut then
        return;
    end if;
    if not coalesce(ispasswordcorrect, false) then
        if v_now > m.FailedPasswordAttemptWindowStart + make_interval(mins => coalesce(passwordattemptwindow, 10)) then
            m.FailedPasswordAttemptCount := 1;
        else
            m.FailedPasswordAttemptCount := m.FailedPasswordAttemptCount + 1;
        end if;
        m.FailedPasswordAttemptWindowStart := v_now;
        if m.FailedPasswordAttemptCount >= coalesce(maxinvalidpasswordattempts, 5) then
            m.IsLockedOut := true;
            m.LastLockoutDate := v_now;
        end if;
    elsif m.FailedPasswordAttemptCount > 0 or m.FailedPasswordAnswerAttemptCount > 0 then
        m.FailedPasswordAttemptCount := 0;
        m.FailedPasswordAttemptWindowStart := '1754-01-01';
        m.FailedPasswordAnswerAttemptCount := 0;
        m.FailedPasswordAnswerAttemptWindowStart := '1754-01-01';
        m.LastLockoutDate := '1754-01-01';
    end if;
    if coalesce(updatelastloginactivitydate, false) then
        update aspnet_Users u set LastActivityDate = v_now where u.UserId = v_uid;
        m.LastLoginDate := v_now;
    end if;
    update aspnet_Membership x
    set IsLockedOut = m.IsLockedOut, LastLockoutDate = m.LastLockoutDate, LastLoginDate = m.LastLoginDate,
        FailedPasswordAttemptCount = m.FailedPasswordAttemptCount, FailedPasswordAttemptWindowStart = m.FailedPasswordAttemptWindowStart,
        FailedPasswordAnswerAttemptCount = m.FailedPasswordAnswerAttemptCount,
        FailedPasswordAnswerAttemptWindowStart = m.FailedPasswordAnswerAttemptWindowStart
    where x.UserId = v_uid;
end $$;

create function aspnet_Membership_SetPassword(applicationname text default null, username text default null,
        newpassword text default null, passwordsalt text default null, currenttimeutc timestamp default null,
        passwordformat integer default null)
returns void language plpgsql as $$
#variable_conflict use_variable
declare
    v_uid uuid := elralin_membership_userid(applicationname, username);
begin
    update aspnet_Membership m
    set Password = newpassword, PasswordFormat = coalesce(passwordformat, 0), PasswordSalt = passwordsalt,
        LastPasswordChangedDate = utc_now()
    where m.UserId = v_uid;
    perform set_config('out.returnvalue', case when found then '0' else '1' end, false);
end $$;

create function aspnet_Membership_UnlockUser(applicationname text default null, username text default null)
returns void language plpgsql as $$
#variable_conflict use_variable
declare
    v_uid uuid := elralin_membership_userid(applicationname, username);
begin
    update aspnet_Membership m
    set IsLockedOut = false, FailedPasswordAttemptCount = 0, FailedPasswordAttemptWindowStart = '1754-01-01',
        FailedPasswordAnswerAttemptCount = 0, FailedPasswordAnswerAttemptWindowStart = '1754-01-01', LastLockoutDate = '1754-01-01'
    where m.UserId = v_uid;
    perform set_config('out.returnvalue', case when found then '0' else '1' end, false);
end $$;

create function aspnet_Membership_UpdateUser(applicationname text default null, username text default null, email text default null,
        comment text default null, isapproved boolean default null, lastlogindate timestamp default null,
        lastactivitydate timestamp default null, uniqueemail boolean default null, currenttimeutc timestamp default null)
returns void language plpgsql as $$
#variable_conflict use_variable
declare
    v_uid uuid := elralin_membership_userid(applicationname, username);
begin
    if v_uid is null then
        perform set_config('out.returnvalue', '1', false);
        return;
    end if;
    if coalesce(uniqueemail, false)
       and exists (select 1 from aspnet_Membership m where m.UserId <> v_uid and m.ApplicationId = (select x.ApplicationId from aspnet_Membership x where x.UserId = v_uid)
                   and m.LoweredEmail = lower(email)) then
        perform set_config('out.returnvalue', '7', false);
        return;
    end if;
    update aspnet_Users u set LastActivityDate = coalesce(lastactivitydate, utc_now()) where u.UserId = v_uid;
    update aspnet_Membership m
    set Email = email, LoweredEmail = lower(email), Comment = comment, IsApproved = coalesce(isapproved, m.IsApproved),
        LastLoginDate = coalesce(lastlogindate, m.LastLoginDate)
    where m.UserId = v_uid;
    perform set_config('out.returnvalue', '0', false);
end $$;
