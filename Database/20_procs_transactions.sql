-- ELRALIN database: the procedures of the client framework and the screens around it:
-- centres and awarding organisations
-- (AO), certificates, message sequences, the outgoing/incoming transaction records, view and
-- resend, the transaction and EDI logs, feedback, the request queue, EDI file claims and polling.
-- One function per procedure, same name (unquoted), parameters in the order the C# passes them
-- (named p_<name>), result columns named like the C# model properties. OUTPUT parameters go back
-- through set_config('out.<name>', ..., false). Naming rule: 01_core.sql; grid helpers: 00_types.sql.
-- Ids the client framework leaves at 0 are stored as NULL (nullif(..., 0)).

-- ---------------------------------------------------------------------------------------------
-- Centres, awarding organisations and their certificates
-- ---------------------------------------------------------------------------------------------
-- usp_Select_CentresBySchoolIdLinkedAwardingOrganisation @ELRALINSchoolId -> Centre list: the
-- school's centres linked to at least one AO, one row each (AwardingOrganisationCentreId = its first link).
create function usp_Select_CentresBySchoolIdLinkedAwardingOrganisation(p_elralinschoolid integer)
returns table ("CentreId" integer, "ELRALINSchoolId" integer, "AwardingOrganisationCentreId" integer, "CentreNumber" text,
               "AOAssignCentreNumber" text)
language sql stable as $$
    select distinct on (c.CentreNumber, c.CentreId) c.CentreId, c.ELRALINSchoolId, a.AwardingOrganisationCentreId, c.CentreNumber,
           a.AOAssignCentreNumber
    from Centres c
    join AwardingOrganisationCentres a on a.CentreId = c.CentreId and a.ELRALINSchoolId = c.ELRALINSchoolId and a.IsActive
    where c.ELRALINSchoolId = p_elralinschoolid
    order by c.CentreNumber, c.CentreId, a.AwardingOrganisationCentreId
$$;

-- usp_Select_CentreByName @centreNumber -> Centre (the EDI folder name is the centre number).
create function usp_Select_CentreByName(p_centrenumber text)
returns table ("CentreId" integer, "ELRALINSchoolId" integer, "AwardingOrganisationCentreId" integer, "CentreNumber" text,
               "AOAssignCentreNumber" text)
language sql stable as $$
    select c.CentreId, c.ELRALINSchoolId, 0, c.CentreNumber, null::text from Centres c where c.CentreNumber = p_centrenumber
$$;

-- usp_Insert_AwardingOrganisationDetails @AONumber, @Name, @EndPoint, @MISCertificate, @ContactEmail,
-- @Description, @PhoneNumber -> new AwardingOrganisationDetailId (the AO is created when new).
create function usp_Insert_AwardingOrganisationDetails(p_aonumber text, p_name text, p_endpoint text, p_miscertificate bytea,
                                                       p_contactemail text, p_description text, p_phonenumber text)
returns table ("AwardingOrganisationDetailId" integer)
language plpgsql as $$
declare
    v_aoid integer;
    v_id integer;
begin
    insert into AwardingOrganisations (AONumber, Name) values (p_aonumber, p_name)
        on conflict (AONumber) do update set Name = excluded.Name, LastModifiedDate = utc_now()
        returning AwardingOrganisationId into v_aoid;
    insert into AwardingOrganisationDetails (AwardingOrganisationId, EndPoint, MISCertificate, ContactEmail, Description, PhoneNumber)
        values (v_aoid, p_endpoint, p_miscertificate, p_contactemail, p_description, p_phonenumber)
        returning AwardingOrganisationDetailId into v_id;
    return query select v_id;
end $$;

-- The AwardingOrganisation model (one row per AO detail).
create view AwardingOrganisationRows as
select d.AwardingOrganisationDetailId as "AwardingOrganisationDetailId", o.AwardingOrganisationId as "AwardingOrganisationId",
       o.AONumber as "AONumber", o.Name as "Name", d.EndPoint as "EndPoint", d.MISCertificate as "MisCertificate",
       d.ContactEmail as "ContactEmail", d.Description as "Description", d.PhoneNumber as "PhoneNumber",
       o.IsActive and d.IsActive as isactive
from AwardingOrganisationDetails d
join AwardingOrganisations o on o.AwardingOrganisationId = d.AwardingOrganisationId;

-- usp_Select_AwardingOrganisationsByCentreId @ELRALINSchoolId, @CentreId, @AwardingOrganisationsByCentreId
-- -> PingAwardingOrganizationModel: the AOs linked to the school's centre (the third value, an
-- AwardingOrganisationCentreId of that centre, names the centre when @CentreId is 0).
create function usp_Select_AwardingOrganisationsByCentreId(p_elralinschoolid integer, p_centreid integer,
                                                           p_awardingorganisationsbycentreid integer)
returns table ("Name" text, "AwardingOrganisationDetailId" integer, "AONumber" text, "Feedback" text, "Timestamp" text,
               "AwardingOrganisationCentreId" integer)
language sql stable as $$
    select o.Name, a.AwardingOrganisationDetailId, o.AONumber, null::text, null::text, a.AwardingOrganisationCentreId
    from AwardingOrganisationCentres a
    join AwardingOrganisationDetails d on d.AwardingOrganisationDetailId = a.AwardingOrganisationDetailId
    join AwardingOrganisations o on o.AwardingOrganisationId = d.AwardingOrganisationId
    where a.ELRALINSchoolId = p_elralinschoolid and a.IsActive
      and a.CentreId = coalesce(nullif(p_centreid, 0),
              (select x.CentreId from AwardingOrganisationCentres x where x.AwardingOrganisationCentreId = p_awardingorganisationsbycentreid))
    order by o.AONumber
$$;

-- usp_Select_AwardingOrganisationByUniqueKey @AwardingOrganisationDetailId -> AwardingOrganisation;
-- NULL: all active AOs.
create function usp_Select_AwardingOrganisationByUniqueKey(p_awardingorganisationdetailid integer default null)
returns table ("AwardingOrganisationDetailId" integer, "AwardingOrganisationId" integer, "AONumber" text, "Name" text,
               "EndPoint" text, "MisCertificate" bytea, "ContactEmail" text, "Description" text, "PhoneNumber" text)
language sql stable as $$
    select r."AwardingOrganisationDetailId", r."AwardingOrganisationId", r."AONumber", r."Name", r."EndPoint", r."MisCertificate",
           r."ContactEmail", r."Description", r."PhoneNumber"
    from AwardingOrganisationRows r
    where case when p_awardingorganisationdetailid is null then r.isactive
               else r."AwardingOrganisationDetailId" = p_awardingorganisationdetailid end
    order by r."AONumber", r."AwardingOrganisationDetailId"
$$;

-- usp_InsertUpdate_AwardingOrganisationCentres @ELRALINSchoolID, @AwardingBodyIdList (ListNVarchar),
-- @CentreNumberList (ListNVarchar), @AOCentreCertificate, @CertificatePassword, @CertificateExpiredDate,
-- @CertificateFileName -> InsertedAwardingOrganisationCentre: stores the certificate for every
-- (centre of the school whose number or AO-assigned number is listed) x (listed AO), and returns the
-- centres (IsCentre, Name = centre number) and AOs (Name = AO number) it was stored for.
create function usp_InsertUpdate_AwardingOrganisationCentres(p_elralinschoolid integer, p_awardingbodyidlist text[],
        p_centrenumberlist text[], p_aocentrecertificate bytea, p_certificatepassword text,
        p_certificateexpireddate timestamp, p_certificatefilename text)
returns table ("Name" text, "IsCentre" boolean, "AOAssignNumber" text)
language plpgsql as $$
declare
    v_centres integer[];
    v_details integer[];
begin
    select array_agg(distinct c.CentreId) into v_centres from Centres c
    where c.ELRALINSchoolId = p_elralinschoolid
      and (c.CentreNumber = any (p_centrenumberlist)
           or exists (select 1 from AwardingOrganisationCentres a where a.CentreId = c.CentreId
                      and a.ELRALINSchoolId = p_elralinschoolid and a.AOAssignCentreNumber = any (p_centrenumberlist)));
    select array_agg(d.AwardingOrganisationDetailId) into v_details from AwardingOrganisations o
    join AwardingOrganisationDetails d on d.AwardingOrganisationId = o.AwardingOrganisationId and d.IsActive
    where o.IsActive and o.AONumber = any (p_awardingbodyidlist);
    if v_centres is null or v_details is null then
        return;
    end if;
    insert into AwardingOrganisationCentres (ELRALINSchoolId, CentreId, AwardingOrganisationDetailId, AOCentreCertificate,
                                             CertificatePassword, CertificateExpiredDate, CertificateFileName)
        select p_elralinschoolid, c.id, d.id, p_aocentrecertificate, p_certificatepassword, p_certificateexpireddate, p_certificatefilename
        from unnest(v_centres) c(id) cross join unnest(v_details) d(id)
    on conflict (ELRALINSchoolId, CentreId, AwardingOrganisationDetailId) do update
        set AOCentreCertificate = excluded.AOCentreCertificate, CertificatePassword = excluded.CertificatePassword,
            CertificateExpiredDate = excluded.CertificateExpiredDate, CertificateFileName = excluded.CertificateFileName,
            IsActive = true, LastModifiedDate = utc_now();
    return query
        select c.CentreNumber, true,
               (select min(a.AOAssignCentreNumber) from AwardingOrganisationCentres a
                where a.ELRALINSchoolId = p_elralinschoolid and a.CentreId = c.CentreId and a.AOAssignCentreNumber = any (p_centrenumberlist))
        from Centres c where c.CentreId = any (v_centres);
    return query
        select distinct o.AONumber, false, null::text from AwardingOrganisations o
        join AwardingOrganisationDetails d on d.AwardingOrganisationId = o.AwardingOrganisationId
        where d.AwardingOrganisationDetailId = any (v_details);
end $$;

-- usp_SELECT_AwardingOrganisationCentresByUniqueKeyWithAOCentre @ELRALINSchoolID, @AwardingOrganisationDetailId, @CentreID
create function usp_SELECT_AwardingOrganisationCentresByUniqueKeyWithAOCentre(p_elralinschoolid integer,
        p_awardingorganisationdetailid integer, p_centreid integer)
returns table ("AOCentreCertificate" bytea, "CertificatePassword" text, "AOAssignCentreNumber" text, "CentreNumber" text,
               "AwardingOrganisationCentreId" integer)
language sql stable as $$
    select a.AOCentreCertificate, a.CertificatePassword, a.AOAssignCentreNumber, c.CentreNumber, a.AwardingOrganisationCentreId
    from AwardingOrganisationCentres a join Centres c on c.CentreId = a.CentreId
    where a.ELRALINSchoolId = p_elralinschoolid and a.AwardingOrganisationDetailId = p_awardingorganisationdetailid
      and a.CentreId = p_centreid
$$;

-- The AwardingOrganisationCentresWithCentreAODetail model.
create view AwardingOrganisationCentreDetailRows as
select o.AONumber as "AONumber", o.Name as "AOName", c.CentreNumber as "CentreNumber", d.EndPoint as "EndPoint",
       a.AOCentreCertificate as "AOCentreCertificate", a.CertificatePassword as "CertificatePassword",
       a.AOAssignCentreNumber as "AOAssignCentreNumber", a.AwardingOrganisationCentreId as "AwardingOrganisationCentreId",
       a.ELRALINSchoolId as elralinschoolid
from AwardingOrganisationCentres a
join Centres c on c.CentreId = a.CentreId
join AwardingOrganisationDetails d on d.AwardingOrganisationDetailId = a.AwardingOrganisationDetailId
join AwardingOrganisations o on o.AwardingOrganisationId = d.AwardingOrganisationId;

-- usp_Select_AwardingOrganisationCentresByIdList @AwardingOrganisationCentreIdList (ListInt), @SchoolId
create function usp_Select_AwardingOrganisationCentresByIdList(p_awardingorganisationcentreidlist integer[], p_schoolid integer)
returns table ("AONumber" text, "AOName" text, "CentreNumber" text, "EndPoint" text, "AOCentreCertificate" bytea,
               "CertificatePassword" text, "AOAssignCentreNumber" text, "AwardingOrganisationCentreId" integer)
language sql stable as $$
    select r."AONumber", r."AOName", r."CentreNumber", r."EndPoint", r."AOCentreCertificate", r."CertificatePassword",
           r."AOAssignCentreNumber", r."AwardingOrganisationCentreId"
    from AwardingOrganisationCentreDetailRows r
    where r."AwardingOrganisationCentreId" = any (p_awardingorganisationcentreidlist) and r.elralinschoolid = p_schoolid
$$;

-- DataLayer.AwardingOrganisationCentres.SelectByAwardingOrganisationCentreId calls the name above with
-- (@ELRALINSchoolID int, @AwardingOrganisationCentreId int), a shape one function can't also take (an
-- overload is not told apart by the SQL Server stand-in); the declared name meant for it answers that shape.
create function usp_SelectAwardingOrganisationCentresByAwardingOrganisationCentreId(p_elralinschoolid integer,
        p_awardingorganisationcentreid integer)
returns table ("AONumber" text, "AOName" text, "CentreNumber" text, "EndPoint" text, "AOCentreCertificate" bytea,
               "CertificatePassword" text, "AOAssignCentreNumber" text, "AwardingOrganisationCentreId" integer)
language sql stable as $$
    select * from usp_Select_AwardingOrganisationCentresByIdList(array[p_awardingorganisationcentreid], p_elralinschoolid)
$$;

-- usp_Select_AwardingOrganisationCentres @ELRALINSchoolID, @ActiveStatus, @ExpireStatus, @ExpireMessage,
-- @ToExpireMessage -> the school's imported certificates: expired (Status = @ExpireStatus, Message =
-- @ExpireMessage), active (Status = @ActiveStatus; Message = @ToExpireMessage within 30 days of expiry).
create function usp_Select_AwardingOrganisationCentres(p_elralinschoolid integer, p_activestatus text, p_expirestatus text,
                                                       p_expiremessage text, p_toexpiremessage text)
returns table ("AONumber" text, "Name" text, "CentreNumber" text, "CertificateExpiredDate" timestamp,
               "LastModifiedDate" timestamp, "Status" text, "Message" text)
language sql stable as $$
    select o.AONumber, o.Name, c.CentreNumber, a.CertificateExpiredDate, a.LastModifiedDate,
           case when a.CertificateExpiredDate < utc_now() then p_expirestatus else p_activestatus end,
           case when a.CertificateExpiredDate < utc_now() then p_expiremessage
                when a.CertificateExpiredDate < utc_now() + interval '30 days' then p_toexpiremessage end
    from AwardingOrganisationCentres a
    join Centres c on c.CentreId = a.CentreId
    join AwardingOrganisationDetails d on d.AwardingOrganisationDetailId = a.AwardingOrganisationDetailId
    join AwardingOrganisations o on o.AwardingOrganisationId = d.AwardingOrganisationId
    where a.ELRALINSchoolId = p_elralinschoolid and a.CertificateExpiredDate is not null
    order by c.CentreNumber, o.AONumber
$$;

-- ---------------------------------------------------------------------------------------------
-- Message sequences. AwardingOrganisationCentres.OutgoingSequence = the last number sent (the next
-- message carries it + 1); IncomingSequence = the last incoming number processed.
-- ---------------------------------------------------------------------------------------------
-- usp_SelectAwardingOrganisationCentreLastSequenceNumber @SchoolID, @awardingOrganisationCentreId -> bigint
create function usp_SelectAwardingOrganisationCentreLastSequenceNumber(p_schoolid integer, p_awardingorganisationcentreid integer)
returns table ("OutgoingSequence" bigint)
language sql stable as $$
    select a.OutgoingSequence from AwardingOrganisationCentres a
    where a.AwardingOrganisationCentreId = p_awardingorganisationcentreid and a.ELRALINSchoolId = p_schoolid
$$;

-- usp_SelectExpectedAndPendingIncomingSequenceNumbers @SchoolID, @awardingOrganisationCentreId,
-- @IncomingSequence OUT (last processed) -> the pending incoming sequences as a comma list.
create function usp_SelectExpectedAndPendingIncomingSequenceNumbers(p_schoolid integer, p_awardingorganisationcentreid integer,
                                                                    p_incomingsequence bigint)
returns table ("PendingSequence" text)
language plpgsql as $$
begin
    perform set_config('out.incomingsequence',
        coalesce((select a.IncomingSequence from AwardingOrganisationCentres a
                  where a.AwardingOrganisationCentreId = p_awardingorganisationcentreid and a.ELRALINSchoolId = p_schoolid), 0)::text,
        false);
    return query
        select string_agg(s::text, ',' order by s) from (
            select distinct m.IncomingSequence as s from ELRALINTransactionResponseEnvelopeMessages m
            join AwardingOrganisationCentres a on a.AwardingOrganisationCentreId = m.AwardingOrganisationCentreId
            where m.AwardingOrganisationCentreId = p_awardingorganisationcentreid and a.ELRALINSchoolId = p_schoolid
              and m.SequenceStatus = 2) x;
end $$;

-- usp_UpdateSelectAwardingOrganisationCentreLastSequenceNumber @SchoolID, @awardingOrganisationCentreId,
-- @outgoingSequence -> the previous last-sent number. The saved number is the one the next message carries.
create function usp_UpdateSelectAwardingOrganisationCentreLastSequenceNumber(p_schoolid integer,
        p_awardingorganisationcentreid integer, p_outgoingsequence bigint)
returns table ("OutgoingSequence" bigint)
language plpgsql as $$
declare
    v_old bigint;
begin
    select a.OutgoingSequence into v_old from AwardingOrganisationCentres a
    where a.AwardingOrganisationCentreId = p_awardingorganisationcentreid and a.ELRALINSchoolId = p_schoolid for update;
    update AwardingOrganisationCentres set OutgoingSequence = greatest(p_outgoingsequence - 1, 0), LastModifiedDate = utc_now()
    where AwardingOrganisationCentreId = p_awardingorganisationcentreid and ELRALINSchoolId = p_schoolid;
    return query select v_old;
end $$;

-- Marks the pending messages that now follow the last processed number as processed, in order,
-- and stores the new last processed number. Returns how many it released.
create function elralin_release_pending_messages(p_awardingorganisationcentreid integer, p_last bigint)
returns integer
language plpgsql as $$
declare
    v_last bigint := p_last;
    v_count integer := 0;
begin
    loop
        update ELRALINTransactionResponseEnvelopeMessages set SequenceStatus = 1, LastModifiedDate = utc_now()
        where AwardingOrganisationCentreId = p_awardingorganisationcentreid and SequenceStatus = 2 and IncomingSequence = v_last + 1;
        exit when not found;
        v_last := v_last + 1;
        v_count := v_count + 1;
    end loop;
    update AwardingOrganisationCentres set IncomingSequence = v_last, LastModifiedDate = utc_now()
    where AwardingOrganisationCentreId = p_awardingorganisationcentreid;
    return v_count;
end $$;

-- usp_ProcessEditIncomingSequenceNumber @SchoolID, @awardingOrganisationCentreId, @NewSequence (the
-- next number expected), @IgnorePendingMessages (1/0) -> 1-column int (messages moved).
-- Ignoring: every pending message becomes ignored. Otherwise the pending messages before the new
-- number are taken as processed, and those that now follow on are processed in order.
create function usp_ProcessEditIncomingSequenceNumber(p_schoolid integer, p_awardingorganisationcentreid integer,
                                                      p_newsequence bigint, p_ignorependingmessages integer)
returns table ("Count" integer)
language plpgsql as $$
declare
    v_count integer;
begin
    perform 1 from AwardingOrganisationCentres a
    where a.AwardingOrganisationCentreId = p_awardingorganisationcentreid and a.ELRALINSchoolId = p_schoolid for update;
    if not found then
        return query select 0;
        return;
    end if;
    if p_ignorependingmessages = 1 then
        update ELRALINTransactionResponseEnvelopeMessages set SequenceStatus = 3, LastModifiedDate = utc_now()
        where AwardingOrganisationCentreId = p_awardingorganisationcentreid and SequenceStatus = 2;
    else
        update ELRALINTransactionResponseEnvelopeMessages set SequenceStatus = 1, LastModifiedDate = utc_now()
        where AwardingOrganisationCentreId = p_awardingorganisationcentreid and SequenceStatus = 2
          and IncomingSequence < p_newsequence;
    end if;
    get diagnostics v_count = row_count;
    return query select v_count + elralin_release_pending_messages(p_awardingorganisationcentreid, greatest(p_newsequence - 1, 0));
end $$;

-- usp_CheckIncomingSequenceAlreadyUsed @Sequence, @SchoolId, @AwardingOrganisationCentreId -> 1 when
-- the number was already processed or is held pending for the AO centre, else 0.
create function usp_CheckIncomingSequenceAlreadyUsed(p_sequence bigint, p_schoolid integer, p_awardingorganisationcentreid integer)
returns table ("Used" integer)
language sql stable as $$
    select case when exists (select 1 from AwardingOrganisationCentres a
                             where a.AwardingOrganisationCentreId = p_awardingorganisationcentreid and a.IncomingSequence >= p_sequence)
                  or exists (select 1 from ELRALINTransactionResponseEnvelopeMessages m
                             where m.AwardingOrganisationCentreId = p_awardingorganisationcentreid and m.ELRALINSchoolId = p_schoolid
                               and m.IncomingSequence = p_sequence and m.SequenceStatus in (1, 2))
                then 1 else 0 end
$$;

-- ---------------------------------------------------------------------------------------------
-- Outgoing and incoming transaction records
-- ---------------------------------------------------------------------------------------------
-- usp_Insert_ELRALINTransactions @TransactionName, @AwardingOrganisationCentreID, @SchoolId, @CentreNumber
-- -> new ELRALINTransactionId (a transaction name not in the master yet is added to it).
create function usp_Insert_ELRALINTransactions(p_transactionname text, p_awardingorganisationcentreid integer, p_schoolid integer,
                                               p_centrenumber text)
returns table ("ELRALINTransactionId" integer)
language plpgsql as $$
declare
    v_master integer;
    v_id integer;
begin
    insert into ELRALINTransactionMasters (TransactionName) values (coalesce(p_transactionname, '')) on conflict (TransactionName) do nothing;
    select m.ELRALINTransactionMasterId into v_master from ELRALINTransactionMasters m where m.TransactionName = coalesce(p_transactionname, '');
    insert into ELRALINTransactions (ELRALINTransactionMasterId, SchoolId, AwardingOrganisationCentreId, CentreNumber)
        values (v_master, nullif(p_schoolid, 0), nullif(p_awardingorganisationcentreid, 0), p_centrenumber)
        returning ELRALINTransactionId into v_id;
    return query select v_id;
end $$;

-- The outgoing transactions with their latest request, message, EDI file and response.
create view ELRALINTransactionRows as
select t.ELRALINTransactionId, t.SchoolId, t.AwardingOrganisationCentreId, t.CentreNumber, t.LastModifiedDate, m.TransactionName,
       o.Name as aoname, e.FileName, r.ELRALINTransactionRequestId, r.Envelope, r.CentreNumber as requestcentrenumber,
       g.ELRALINTransactionMessageId, g.ELRALINMessageGuid, g.OutgoingSequence,
       (select s.TransactionResponseStatus from ELRALINTransactionResponses s
        where s.ELRALINTransactionRequestId = r.ELRALINTransactionRequestId order by s.ELRALINTransactionResponseId desc limit 1) as responsestatus
from ELRALINTransactions t
join ELRALINTransactionMasters m on m.ELRALINTransactionMasterId = t.ELRALINTransactionMasterId
left join AwardingOrganisationCentres a on a.AwardingOrganisationCentreId = t.AwardingOrganisationCentreId
left join AwardingOrganisationDetails d on d.AwardingOrganisationDetailId = a.AwardingOrganisationDetailId
left join AwardingOrganisations o on o.AwardingOrganisationId = d.AwardingOrganisationId
left join lateral (select x.FileName from ELRALINTransactionEdis x where x.ELRALINTransactionId = t.ELRALINTransactionId
                   order by x.ELRALINTransactionEdiId desc limit 1) e on true
left join lateral (select x.ELRALINTransactionRequestId, x.Envelope, x.CentreNumber from ELRALINTransactionRequests x
                   where x.ELRALINTransactionId = t.ELRALINTransactionId order by x.ELRALINTransactionRequestId desc limit 1) r on true
left join lateral (select x.ELRALINTransactionMessageId, x.ELRALINMessageGuid, x.OutgoingSequence from ELRALINTransactionMessages x
                   where x.ELRALINTransactionId = t.ELRALINTransactionId order by x.ELRALINTransactionMessageId desc limit 1) g on true;

-- usp_SelectELRALINTransactionToResend @ListELRALINTransactionRequestsId (ListInt), @SchoolId -> ELRALINTransactionToResend
create function usp_SelectELRALINTransactionToResend(p_listelralintransactionrequestsid integer[], p_schoolid integer)
returns table ("AwardingOrganisationCentreId" integer, "CentreNumber" text, "OutgoingSequence" bigint, "TransactionName" text,
               "FileName" text, "ELRALINMessageGuid" text, "SchoolId" integer, "Envelope" bytea, "ELRALINTransactionRequestId" integer)
language sql stable as $$
    select t.AwardingOrganisationCentreId, coalesce(r.CentreNumber, t.CentreNumber), g.OutgoingSequence, m.TransactionName,
           (select x.FileName from ELRALINTransactionEdis x where x.ELRALINTransactionId = t.ELRALINTransactionId
            order by x.ELRALINTransactionEdiId desc limit 1),
           g.ELRALINMessageGuid, t.SchoolId, r.Envelope, r.ELRALINTransactionRequestId
    from ELRALINTransactionRequests r
    join ELRALINTransactions t on t.ELRALINTransactionId = r.ELRALINTransactionId
    join ELRALINTransactionMasters m on m.ELRALINTransactionMasterId = t.ELRALINTransactionMasterId
    left join lateral (select x.ELRALINMessageGuid, x.OutgoingSequence from ELRALINTransactionMessages x
                       where x.ELRALINTransactionId = t.ELRALINTransactionId order by x.ELRALINTransactionMessageId desc limit 1) g on true
    where r.ELRALINTransactionRequestId = any (p_listelralintransactionrequestsid) and t.SchoolId = p_schoolid
    order by r.ELRALINTransactionRequestId
$$;

-- usp_Insert_ELRALINTransactionEdis @ELRALINTransactionId, @TransactionName (the EDI file name),
-- @AwardingOrganisationCentreID, @SchoolId
create function usp_Insert_ELRALINTransactionEdis(p_elralintransactionid integer, p_transactionname text,
                                                  p_awardingorganisationcentreid integer, p_schoolid integer)
returns table ("ELRALINTransactionEdiId" integer)
language sql as $$
    insert into ELRALINTransactionEdis (ELRALINTransactionId, FileName, AwardingOrganisationCentreId, SchoolId)
    values (p_elralintransactionid, p_transactionname, nullif(p_awardingorganisationcentreid, 0), nullif(p_schoolid, 0))
    returning ELRALINTransactionEdiId
$$;

-- usp_Insert_ELRALINTransactionErrors @AwardingOrganisationCentreID, @ELRALINTransactionId, @ErrorDescription, @SchoolId
create function usp_Insert_ELRALINTransactionErrors(p_awardingorganisationcentreid integer, p_elralintransactionid integer,
                                                    p_errordescription text, p_schoolid integer)
returns table ("ELRALINTransactionErrorId" integer)
language sql as $$
    insert into ELRALINTransactionErrors (ELRALINTransactionId, ErrorDescription, AwardingOrganisationCentreId, SchoolId)
    values (p_elralintransactionid, p_errordescription, nullif(p_awardingorganisationcentreid, 0), nullif(p_schoolid, 0))
    returning ELRALINTransactionErrorId
$$;

-- usp_Insert_ELRALINTransactionMessages @ELRALINTransactionId, @AwardingOrganisationCentreID,
-- @ELRALINMessageGuid, @OutgoingSequence, @SchoolId
create function usp_Insert_ELRALINTransactionMessages(p_elralintransactionid integer, p_awardingorganisationcentreid integer,
                                                      p_elralinmessageguid text, p_outgoingsequence bigint, p_schoolid integer)
returns table ("ELRALINTransactionMessageId" integer)
language sql as $$
    insert into ELRALINTransactionMessages (ELRALINTransactionId, ELRALINMessageGuid, OutgoingSequence, AwardingOrganisationCentreId, SchoolId)
    values (p_elralintransactionid, p_elralinmessageguid, p_outgoingsequence, nullif(p_awardingorganisationcentreid, 0), nullif(p_schoolid, 0))
    returning ELRALINTransactionMessageId
$$;

-- usp_Insert_ELRALINTransactionRequests @ELRALINTransactionId, @ELRALINTransactionGUID, @EndPoint, @Envelope,
-- @AwardingOrganisationCentreID, @SchoolId, @CentreNumber
create function usp_Insert_ELRALINTransactionRequests(p_elralintransactionid integer, p_elralintransactionguid text, p_endpoint text,
        p_envelope bytea, p_awardingorganisationcentreid integer, p_schoolid integer, p_centrenumber text)
returns table ("ELRALINTransactionRequestId" integer)
language sql as $$
    insert into ELRALINTransactionRequests (ELRALINTransactionId, ELRALINTransactionGUID, EndPoint, Envelope, AwardingOrganisationCentreId,
                                            SchoolId, CentreNumber)
    values (p_elralintransactionid, p_elralintransactionguid, p_endpoint, p_envelope, nullif(p_awardingorganisationcentreid, 0),
            nullif(p_schoolid, 0), p_centrenumber)
    returning ELRALINTransactionRequestId
$$;

-- usp_SelectEnvelopeByTransactionRequestId @schoolId, @ELRALINTransactionRequestId -> the envelope sent
create function usp_SelectEnvelopeByTransactionRequestId(p_schoolid integer, p_elralintransactionrequestid integer)
returns table ("Envelope" bytea)
language sql stable as $$
    select r.Envelope from ELRALINTransactionRequests r
    where r.ELRALINTransactionRequestId = p_elralintransactionrequestid and r.SchoolId = p_schoolid
$$;

-- usp_SelectEnvelopeByTransactionRequestIdAndTransactionMessageId @schoolId, @ELRALINTransactionRequestId,
-- @ELRALINTransactionMessageId -> the envelope that carried the message
create function usp_SelectEnvelopeByTransactionRequestIdAndTransactionMessageId(p_schoolid integer,
        p_elralintransactionrequestid integer, p_elralintransactionmessageid integer)
returns table ("Envelope" bytea)
language sql stable as $$
    select r.Envelope from ELRALINTransactionRequests r
    join ELRALINTransactionMessages g on g.ELRALINTransactionId = r.ELRALINTransactionId
    where r.ELRALINTransactionRequestId = p_elralintransactionrequestid and g.ELRALINTransactionMessageId = p_elralintransactionmessageid
      and r.SchoolId = p_schoolid
$$;

-- usp_Insert_ELRALINTransactionResponses @ELRALINTransactionRequestId, @TransactionResponseStatus,
-- @AwardingOrganisationCentreID, @IsErrorAssociated, @SchoolId
create function usp_Insert_ELRALINTransactionResponses(p_elralintransactionrequestid integer, p_transactionresponsestatus text,
        p_awardingorganisationcentreid integer, p_iserrorassociated boolean, p_schoolid integer)
returns table ("ELRALINTransactionResponseId" integer)
language sql as $$
    insert into ELRALINTransactionResponses (ELRALINTransactionRequestId, TransactionResponseStatus, IsErrorAssociated,
                                             AwardingOrganisationCentreId, SchoolId)
    values (nullif(p_elralintransactionrequestid, 0), p_transactionresponsestatus, coalesce(p_iserrorassociated, false),
            nullif(p_awardingorganisationcentreid, 0), nullif(p_schoolid, 0))
    returning ELRALINTransactionResponseId
$$;

-- usp_Insert_ELRALINTransactionResponseErrors @ELRALINTransactionResponseID, @AwardingOrganisationCentreID,
-- @ErrorDescription, @SchoolId
create function usp_Insert_ELRALINTransactionResponseErrors(p_elralintransactionresponseid integer,
        p_awardingorganisationcentreid integer, p_errordescription text, p_schoolid integer)
returns table ("ELRALINTransactionResponseErrorId" integer)
language sql as $$
    insert into ELRALINTransactionResponseErrors (ELRALINTransactionResponseId, ErrorDescription, AwardingOrganisationCentreId, SchoolId)
    values (nullif(p_elralintransactionresponseid, 0), p_errordescription, nullif(p_awardingorganisationcentreid, 0), nullif(p_schoolid, 0))
    returning ELRALINTransactionResponseErrorId
$$;

-- usp_Insert_ELRALINTransactionResponseEnvelopes @ELRALINTransactionResponseID, @IsSignalMessage,
-- @ResponseEnvelope, @IsEDIMessage, @AwardingOrganisationCentreID, @SchoolId
create function usp_Insert_ELRALINTransactionResponseEnvelopes(p_elralintransactionresponseid integer, p_issignalmessage boolean,
        p_responseenvelope bytea, p_isedimessage boolean, p_awardingorganisationcentreid integer, p_schoolid integer)
returns table ("ELRALINTransactionResponseEnvelopeId" integer)
language sql as $$
    insert into ELRALINTransactionResponseEnvelopes (ELRALINTransactionResponseId, IsSignalMessage, ResponseEnvelope, IsEDIMessage,
                                                     AwardingOrganisationCentreId, SchoolId)
    values (nullif(p_elralintransactionresponseid, 0), coalesce(p_issignalmessage, false), p_responseenvelope,
            coalesce(p_isedimessage, false), nullif(p_awardingorganisationcentreid, 0), nullif(p_schoolid, 0))
    returning ELRALINTransactionResponseEnvelopeId
$$;

-- usp_Insert_ELRALINTransactionResponseEnvelopeSignals @ELRALINTransactionResponseEnvelopeID,
-- @SignalResponseMasterID, @AwardingOrganisationCentreID, @SchoolId
create function usp_Insert_ELRALINTransactionResponseEnvelopeSignals(p_elralintransactionresponseenvelopeid integer,
        p_signalresponsemasterid integer, p_awardingorganisationcentreid integer, p_schoolid integer)
returns table ("ELRALINTransactionResponseEnvelopeSignalId" integer)
language sql as $$
    insert into ELRALINTransactionResponseEnvelopeSignals (ELRALINTransactionResponseEnvelopeId, SignalResponseMasterId,
                                                           AwardingOrganisationCentreId, SchoolId)
    values (nullif(p_elralintransactionresponseenvelopeid, 0), p_signalresponsemasterid, nullif(p_awardingorganisationcentreid, 0),
            nullif(p_schoolid, 0))
    returning ELRALINTransactionResponseEnvelopeSignalId
$$;

-- usp_Insert_ELRALINTransactionResponseEnvelopeSignalErrors @ELRALINTransactionResponseEnvelopeSignalID,
-- @ErrorCode, @ErrorDetail, @Origin, @RefMessageId, @Severity, @ShortDescription, @Category, @Description,
-- @AwardingOrganisationCentreID, @SchoolId
create function usp_Insert_ELRALINTransactionResponseEnvelopeSignalErrors(p_elralintransactionresponseenvelopesignalid integer,
        p_errorcode text, p_errordetail text, p_origin text, p_refmessageid text, p_severity text, p_shortdescription text,
        p_category text, p_description text, p_awardingorganisationcentreid integer, p_schoolid integer)
returns table ("ELRALINTransactionResponseEnvelopeSignalErrorId" integer)
language sql as $$
    insert into ELRALINTransactionResponseEnvelopeSignalErrors (ELRALINTransactionResponseEnvelopeSignalId, ErrorCode, ErrorDetail, Origin,
        RefMessageId, Severity, ShortDescription, Category, Description, AwardingOrganisationCentreId, SchoolId)
    values (nullif(p_elralintransactionresponseenvelopesignalid, 0), p_errorcode, p_errordetail, p_origin, p_refmessageid, p_severity,
            p_shortdescription, p_category, p_description, nullif(p_awardingorganisationcentreid, 0), nullif(p_schoolid, 0))
    returning ELRALINTransactionResponseEnvelopeSignalErrorId
$$;

-- usp_Insert_ELRALINTransactionResponseEnvelopeMessages @ELRALINSchoolID, @AwardingOrganisationDetailId (0),
-- @CentreID (0), @ELRALINTransactionResponseEnvelopeID, @MessageID, @RefMessageID, @TimeStamp, @TransactionName,
-- @IncomingSequence, @ResponseEnvelope, @IsFeedbackMessage, @AwardingOrganisationCentreID, @AwardingOrganisationNumber,
-- @CentreNumber, @IsMessageLevelFeedbackMessage, @ELRALINTransactionRequestId, @DataImportStatus, @IsRedCodeFeedback
-- -> new message id. A valid message (DataImportStatus 0) that is the next incoming number is processed
-- (with the pending ones that follow on); one ahead of a gap is held pending and an out-of-sequence
-- notification (last processed, pending and missing numbers) is queued for the AO.
create function usp_Insert_ELRALINTransactionResponseEnvelopeMessages(p_elralinschoolid integer, p_awardingorganisationdetailid integer,
        p_centreid integer, p_elralintransactionresponseenvelopeid integer, p_messageid text, p_refmessageid text, p_timestamp timestamp,
        p_transactionname text, p_incomingsequence bigint, p_responseenvelope bytea, p_isfeedbackmessage boolean,
        p_awardingorganisationcentreid integer, p_awardingorganisationnumber text, p_centrenumber text,
        p_ismessagelevelfeedbackmessage boolean, p_elralintransactionrequestid integer, p_dataimportstatus smallint,
        p_isredcodefeedback boolean)
returns table ("ELRALINTransactionResponseEnvelopeMessageId" integer)
language plpgsql as $$
declare
    v_aoc integer := nullif(p_awardingorganisationcentreid, 0);
    v_last bigint;
    v_status smallint;
    v_id integer;
    v_pending text;
    v_missing text;
begin
    if coalesce(p_dataimportstatus, 0) = 0 and coalesce(p_incomingsequence, 0) > 0 and v_aoc is not null then
        select a.IncomingSequence into v_last from AwardingOrganisationCentres a where a.AwardingOrganisationCentreId = v_aoc for update;
        if p_incomingsequence = v_last + 1 then
            v_status := 1;
        elsif p_incomingsequence > v_last + 1 then
            v_status := 2;
        end if;
    end if;
    insert into ELRALINTransactionResponseEnvelopeMessages (ELRALINTransactionResponseEnvelopeId, ELRALINSchoolId, AwardingOrganisationCentreId,
        MessageId, RefMessageId, TimeStamp, TransactionName, IncomingSequence, ResponseEnvelope, IsFeedbackMessage,
        IsMessageLevelFeedbackMessage, AwardingOrganisationNumber, CentreNumber, ELRALINTransactionRequestId, DataImportStatus,
        IsRedCodeFeedback, SequenceStatus)
    values (nullif(p_elralintransactionresponseenvelopeid, 0), nullif(p_elralinschoolid, 0), v_aoc, p_messageid, p_refmessageid,
        p_timestamp, p_transactionname, p_incomingsequence, p_responseenvelope, coalesce(p_isfeedbackmessage, false),
        coalesce(p_ismessagelevelfeedbackmessage, false), p_awardingorganisationnumber, p_centrenumber,
        nullif(p_elralintransactionrequestid, 0), coalesce(p_dataimportstatus, 0), coalesce(p_isredcodefeedback, false), v_status)
    returning ELRALINTransactionResponseEnvelopeMessageId into v_id;
    if v_status = 1 then
        perform elralin_release_pending_messages(v_aoc, p_incomingsequence);
    elsif v_status = 2 then
        select string_agg(s::text, ',' order by s) into v_pending from (
            select distinct m.IncomingSequence as s from ELRALINTransactionResponseEnvelopeMessages m
            where m.AwardingOrganisationCentreId = v_aoc and m.SequenceStatus = 2) x;
        select string_agg(g::text, ',' order by g) into v_missing
        from generate_series(v_last + 1, (select max(m.IncomingSequence) from ELRALINTransactionResponseEnvelopeMessages m
                                          where m.AwardingOrganisationCentreId = v_aoc and m.SequenceStatus = 2)) g
        where not exists (select 1 from ELRALINTransactionResponseEnvelopeMessages m
                          where m.AwardingOrganisationCentreId = v_aoc and m.SequenceStatus = 2 and m.IncomingSequence = g);
        -- One notification waits per centre: a newer gap replaces the text of one not yet taken by the queue.
        update ELRALINOutSequenceRequests o set LastSequence = v_last, PendingSequence = v_pending, MissingSequence = v_missing,
               LastModifiedDate = utc_now()
        where o.AwardingOrganisationCentreId = v_aoc and not o.IsSent
          and not exists (select 1 from ELRALINSentQueues q where q.ELRALINOutSequenceRequestId = o.ELRALINOutSequenceRequestId);
        if not found then
            insert into ELRALINOutSequenceRequests (SchoolId, AwardingOrganisationCentreId, LastSequence, PendingSequence, MissingSequence)
            values (nullif(p_elralinschoolid, 0), v_aoc, v_last, v_pending, v_missing);
        end if;
    end if;
    return query select v_id;
end $$;

-- The stored message XML as text (a leading byte-order mark dropped).
create function elralin_xml_text(p_data bytea) returns text language sql immutable as $$
    select ltrim(convert_from(p_data, 'UTF8'), chr(65279))
$$;

-- Usp_GetXMLFeedbackForResponseEnvelopeMessage @SchoolId, @ELRALINTransactionResponseEnvelopeMessageId -> ELRALINFeedback
create function Usp_GetXMLFeedbackForResponseEnvelopeMessage(p_schoolid integer, p_elralintransactionresponseenvelopemessageid integer)
returns table ("XmlFeedback" text, "IsMessageLevelFeedbackMessage" boolean)
language sql stable as $$
    select elralin_xml_text(m.ResponseEnvelope), m.IsMessageLevelFeedbackMessage
    from ELRALINTransactionResponseEnvelopeMessages m
    where m.ELRALINTransactionResponseEnvelopeMessageId = p_elralintransactionresponseenvelopemessageid and m.ELRALINSchoolId = p_schoolid
$$;

-- usp_Insert_ELRALINTransactionResponseEnvelopeEDIs @AwardingOrganisationCentreID, @ELRALINTransactionResponseEnvelopeID,
-- @Data, @FileName, @AwardingOrganisationNumber, @CentreNumber, @ELRALINSchoolId, @TransactionName,
-- @ELRALINTransactionRequestId -> the sub-folder name the file is written to (its own id, so files never clash).
create function usp_Insert_ELRALINTransactionResponseEnvelopeEDIs(p_awardingorganisationcentreid integer,
        p_elralintransactionresponseenvelopeid integer, p_data bytea, p_filename text, p_awardingorganisationnumber text,
        p_centrenumber text, p_elralinschoolid integer, p_transactionname text, p_elralintransactionrequestid integer)
returns table ("FolderName" text)
language plpgsql as $$
declare
    v_id integer;
begin
    insert into ELRALINTransactionResponseEnvelopeEDIs (ELRALINTransactionResponseEnvelopeId, ELRALINSchoolId, AwardingOrganisationCentreId,
        Data, FileName, AwardingOrganisationNumber, CentreNumber, TransactionName, ELRALINTransactionRequestId)
    values (nullif(p_elralintransactionresponseenvelopeid, 0), nullif(p_elralinschoolid, 0), nullif(p_awardingorganisationcentreid, 0),
        p_data, p_filename, p_awardingorganisationnumber, p_centrenumber, p_transactionname, nullif(p_elralintransactionrequestid, 0))
    returning ELRALINTransactionResponseEnvelopeEdiId into v_id;
    update ELRALINTransactionResponseEnvelopeEDIs set FolderName = v_id::text where ELRALINTransactionResponseEnvelopeEdiId = v_id;
    return query select v_id::text;
end $$;

-- usp_GetTransactionResponseEnvelopeEDI @SchoolId, @TransactionResponseEnvelopeEdiId -> ELRALINTransactionResponseEnvelopeEdi
create function usp_GetTransactionResponseEnvelopeEDI(p_schoolid integer, p_transactionresponseenvelopeediid integer)
returns table ("ELRALINTransactionResponseEnvelopeEdiId" integer, "AwardingOrganisationCentreId" integer,
               "ELRALINTransactionResponseEnvelopeId" integer, "Data" bytea, "FileName" text, "AwardingOrganisationNumber" text,
               "CentreNumber" text, "ELRALINSchoolId" integer, "TransactionName" text, "ELRALINTransactionRequestId" integer)
language sql stable as $$
    select e.ELRALINTransactionResponseEnvelopeEdiId, coalesce(e.AwardingOrganisationCentreId, 0),
           coalesce(e.ELRALINTransactionResponseEnvelopeId, 0), e.Data, e.FileName, e.AwardingOrganisationNumber, e.CentreNumber,
           e.ELRALINSchoolId, e.TransactionName, coalesce(e.ELRALINTransactionRequestId, 0)
    from ELRALINTransactionResponseEnvelopeEDIs e
    where e.ELRALINTransactionResponseEnvelopeEdiId = p_transactionresponseenvelopeediid and e.ELRALINSchoolId = p_schoolid
$$;

-- AO name of an AO centre.
create function elralin_ao_name(p_awardingorganisationcentreid integer) returns text language sql stable as $$
    select o.Name from AwardingOrganisationCentres a
    join AwardingOrganisationDetails d on d.AwardingOrganisationDetailId = a.AwardingOrganisationDetailId
    join AwardingOrganisations o on o.AwardingOrganisationId = d.AwardingOrganisationId
    where a.AwardingOrganisationCentreId = p_awardingorganisationcentreid
$$;

-- The pull transaction an incoming message or file came with (0 when none).
create function elralin_request_transaction(p_elralintransactionrequestid integer) returns integer language sql stable as $$
    select coalesce((select r.ELRALINTransactionId from ELRALINTransactionRequests r
                     where r.ELRALINTransactionRequestId = p_elralintransactionrequestid), 0)
$$;

-- usp_SelectELRALINTransactionLog [GRID] @SchoolId, @TotalCount OUT, @OrderBy, @GridWhereClause, @PageNumber,
-- @PageSize -> ELRALINTransactionLog: the school's outgoing transactions (Feedback = the response status)
-- and incoming messages (ELRALINTransactionMessageId = the incoming message id, ELRALINTransactionRequestId
-- NULL; a feedback message carries its XML in Feedback).
create function usp_SelectELRALINTransactionLog(p_schoolid integer, p_totalcount bigint, p_orderby text, p_where text,
                                                p_page integer, p_size integer)
returns table ("SchoolId" integer, "ELRALINTransactionId" integer, "ELRALINTransactionRequestId" integer,
               "ELRALINTransactionMessageId" integer, "CentreNumber" text, "AwardingOrganisation" text, "TransactionDate" timestamp,
               "TransactionName" text, "MessageGuid" text, "FileName" text, "Sequence" bigint, "Feedback" text,
               "IsFeedbackMessage" boolean, "IsRedCodeFeedback" boolean)
language plpgsql as $$
declare
    v_sql text := 'select t.SchoolId as "SchoolId", t.ELRALINTransactionId as "ELRALINTransactionId",'
        || ' t.ELRALINTransactionRequestId as "ELRALINTransactionRequestId", t.ELRALINTransactionMessageId as "ELRALINTransactionMessageId",'
        || ' t.CentreNumber as "CentreNumber", t.aoname as "AwardingOrganisation", t.LastModifiedDate as "TransactionDate",'
        || ' t.TransactionName as "TransactionName", t.ELRALINMessageGuid as "MessageGuid", t.FileName as "FileName",'
        || ' t.OutgoingSequence as "Sequence", t.responsestatus as "Feedback", false as "IsFeedbackMessage", false as "IsRedCodeFeedback"'
        || ' from ELRALINTransactionRows t where t.SchoolId = $1'
        || ' union all'
        || ' select m.ELRALINSchoolId, elralin_request_transaction(m.ELRALINTransactionRequestId), null::integer,'
        || ' m.ELRALINTransactionResponseEnvelopeMessageId, m.CentreNumber, elralin_ao_name(m.AwardingOrganisationCentreId),'
        || ' m.LastModifiedDate, m.TransactionName, m.MessageId, null::text, m.IncomingSequence,'
        || ' case when m.IsFeedbackMessage then elralin_xml_text(m.ResponseEnvelope) end, m.IsFeedbackMessage, m.IsRedCodeFeedback'
        || ' from ELRALINTransactionResponseEnvelopeMessages m where m.ELRALINSchoolId = $1';
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || grid_filter(p_where) into v_total using p_schoolid;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || grid_filter(p_where)
        || grid_tail(p_orderby, '"TransactionDate" desc', p_page, p_size) using p_schoolid;
end $$;

-- usp_EDINotification [GRID] @SchoolId, @TotalCount OUT, @OrderBy, @GridWhereClause, @PageNumber, @PageSize
-- -> EdiNotifications: the EDI files sent (with their transaction, response and signal errors and the
-- response status) and the EDI files received (ELRALINTransactionResponseEnvelopeEdiId).
create function usp_EDINotification(p_schoolid integer, p_totalcount bigint, p_orderby text, p_where text, p_page integer, p_size integer)
returns table ("SchoolId" integer, "ELRALINTransactionId" integer, "CentreNumber" text, "AwardingOrganisation" text,
               "TransactionDate" timestamp, "TransactionName" text, "FileName" text, "ELRALINTransactionRequestId" integer,
               "ELRALINTransactionResponseEnvelopeEdiId" integer, "TransactionError" text, "ResponseError" text, "SignalError" text,
               "TransactionResponseStatus" text)
language plpgsql as $$
declare
    v_sql text := 'select t.SchoolId as "SchoolId", t.ELRALINTransactionId as "ELRALINTransactionId", t.CentreNumber as "CentreNumber",'
        || ' t.aoname as "AwardingOrganisation", t.LastModifiedDate as "TransactionDate", t.TransactionName as "TransactionName",'
        || ' t.FileName as "FileName", t.ELRALINTransactionRequestId as "ELRALINTransactionRequestId",'
        || ' null::integer as "ELRALINTransactionResponseEnvelopeEdiId",'
        || ' (select string_agg(x.ErrorDescription, ''. '' order by x.ELRALINTransactionErrorId) from ELRALINTransactionErrors x'
        || '  where x.ELRALINTransactionId = t.ELRALINTransactionId) as "TransactionError",'
        || ' (select string_agg(x.ErrorDescription, ''. '' order by x.ELRALINTransactionResponseErrorId) from ELRALINTransactionResponseErrors x'
        || '  join ELRALINTransactionResponses s on s.ELRALINTransactionResponseId = x.ELRALINTransactionResponseId'
        || '  join ELRALINTransactionRequests r on r.ELRALINTransactionRequestId = s.ELRALINTransactionRequestId'
        || '  where r.ELRALINTransactionId = t.ELRALINTransactionId) as "ResponseError",'
        || ' (select string_agg(concat_ws('': '', x.ErrorCode, coalesce(x.Description, x.ShortDescription, x.ErrorDetail)), ''. '''
        || '  order by x.ELRALINTransactionResponseEnvelopeSignalErrorId) from ELRALINTransactionResponseEnvelopeSignalErrors x'
        || '  join ELRALINTransactionResponseEnvelopeSignals g on g.ELRALINTransactionResponseEnvelopeSignalId = x.ELRALINTransactionResponseEnvelopeSignalId'
        || '  join ELRALINTransactionResponseEnvelopes e on e.ELRALINTransactionResponseEnvelopeId = g.ELRALINTransactionResponseEnvelopeId'
        || '  join ELRALINTransactionResponses s on s.ELRALINTransactionResponseId = e.ELRALINTransactionResponseId'
        || '  join ELRALINTransactionRequests r on r.ELRALINTransactionRequestId = s.ELRALINTransactionRequestId'
        || '  where r.ELRALINTransactionId = t.ELRALINTransactionId) as "SignalError",'
        || ' t.responsestatus as "TransactionResponseStatus"'
        || ' from ELRALINTransactionRows t where t.SchoolId = $1'
        || ' and exists (select 1 from ELRALINTransactionEdis x where x.ELRALINTransactionId = t.ELRALINTransactionId)'
        || ' union all'
        || ' select e.ELRALINSchoolId, elralin_request_transaction(e.ELRALINTransactionRequestId), e.CentreNumber,'
        || ' elralin_ao_name(e.AwardingOrganisationCentreId), e.LastModifiedDate, e.TransactionName, e.FileName, null::integer,'
        || ' e.ELRALINTransactionResponseEnvelopeEdiId, null::text, null::text, null::text, null::text'
        || ' from ELRALINTransactionResponseEnvelopeEDIs e where e.ELRALINSchoolId = $1';
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || grid_filter(p_where) into v_total using p_schoolid;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || grid_filter(p_where)
        || grid_tail(p_orderby, '"TransactionDate" desc', p_page, p_size) using p_schoolid;
end $$;

-- usp_SelectSuccessTransactionLog [GRID] @SchoolId, @TotalCount OUT, @OrderBy, @GridWhereClause, @PageNumber,
-- @PageSize -> ELRALINTransactionLogSuccess: the EDI files and XML messages the school has sent (the
-- requests that can be viewed and resent).
create function usp_SelectSuccessTransactionLog(p_schoolid integer, p_totalcount bigint, p_orderby text, p_where text,
                                                p_page integer, p_size integer)
returns table ("CentreNumber" text, "AwardingOrganisation" text, "OutgoingSequence" bigint, "LastModifiedDate" timestamp,
               "TransactionName" text, "FileName" text, "ELRALINMessageGuid" text, "ELRALINTransactionRequestId" integer,
               "SchoolId" integer, "AwardingOrganisationCentreId" integer)
language plpgsql as $$
declare
    v_sql text := 'select coalesce(t.requestcentrenumber, t.CentreNumber) as "CentreNumber", t.aoname as "AwardingOrganisation",'
        || ' t.OutgoingSequence as "OutgoingSequence", t.LastModifiedDate as "LastModifiedDate", t.TransactionName as "TransactionName",'
        || ' t.FileName as "FileName", t.ELRALINMessageGuid as "ELRALINMessageGuid", t.ELRALINTransactionRequestId as "ELRALINTransactionRequestId",'
        || ' t.SchoolId as "SchoolId", t.AwardingOrganisationCentreId as "AwardingOrganisationCentreId"'
        || ' from ELRALINTransactionRows t where t.SchoolId = $1 and t.ELRALINTransactionRequestId is not null'
        || ' and (t.FileName is not null or t.ELRALINTransactionMessageId is not null)';
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || grid_filter(p_where) into v_total using p_schoolid;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || grid_filter(p_where)
        || grid_tail(p_orderby, '"LastModifiedDate" desc', p_page, p_size) using p_schoolid;
end $$;

-- ---------------------------------------------------------------------------------------------
-- Feedback, out-of-sequence notifications and the request queue
-- ---------------------------------------------------------------------------------------------
-- usp_Insert_ELRALINFeedbackMessages @ELRALINTransactionResponseEnvelopeMessageId, @SchoolId,
-- @AwardingOrganisationCentreId, @Code, @Severity (SeverityType), @FeedbackMessage, @FeedbackLevel (FeedbackLevelType)
create function usp_Insert_ELRALINFeedbackMessages(p_elralintransactionresponseenvelopemessageid integer, p_schoolid integer,
        p_awardingorganisationcentreid integer, p_code text, p_severity integer, p_feedbackmessage text, p_feedbacklevel integer)
returns table ("ELRALINFeedbackMessageId" integer)
language sql as $$
    insert into ELRALINFeedbackMessages (ELRALINTransactionResponseEnvelopeMessageId, SchoolId, AwardingOrganisationCentreId, Code,
                                         Severity, FeedbackMessage, FeedbackLevel)
    values (nullif(p_elralintransactionresponseenvelopemessageid, 0), nullif(p_schoolid, 0), nullif(p_awardingorganisationcentreid, 0),
            p_code, coalesce(p_severity, 0), p_feedbackmessage, coalesce(p_feedbacklevel, 0))
    returning ELRALINFeedbackMessageId
$$;

-- usp_GetELRALINFeedbackMessages @AwardingOrganisationCentreId, @ELRALINFeedbackMessageId -> ELRALINFeedbackMessage
-- (MessageId and TransactionName of the message the feedback is about).
create function usp_GetELRALINFeedbackMessages(p_awardingorganisationcentreid integer, p_elralinfeedbackmessageid integer)
returns table ("ELRALINFeedbackMessageId" integer, "ELRALINTransactionResponseEnvelopeMessageId" integer, "SchoolId" integer,
               "AwardingOrganisationCentreId" integer, "LastModifiedDate" timestamp, "Code" text, "SeverityValue" tinyint,
               "Severity" integer, "FeedbackMessage" text, "FeedbackLevelValue" tinyint, "FeedbackLevel" integer,
               "MessageId" text, "TransactionName" text)
language sql stable as $$
    select f.ELRALINFeedbackMessageId, coalesce(f.ELRALINTransactionResponseEnvelopeMessageId, 0), coalesce(f.SchoolId, 0),
           coalesce(f.AwardingOrganisationCentreId, 0), f.LastModifiedDate, f.Code, f.Severity, f.Severity::integer, f.FeedbackMessage,
           f.FeedbackLevel, f.FeedbackLevel::integer, m.MessageId, m.TransactionName
    from ELRALINFeedbackMessages f
    left join ELRALINTransactionResponseEnvelopeMessages m
           on m.ELRALINTransactionResponseEnvelopeMessageId = f.ELRALINTransactionResponseEnvelopeMessageId
    where f.ELRALINFeedbackMessageId = p_elralinfeedbackmessageid and f.AwardingOrganisationCentreId = p_awardingorganisationcentreid
$$;

-- usp_Select_ELRALINOutSequenceRequests @AwardingOrganisationCentreId, @ELRALINOutSequenceRequestId -> ELRALINOutSequenceRequest
create function usp_Select_ELRALINOutSequenceRequests(p_awardingorganisationcentreid integer, p_elralinoutsequencerequestid integer)
returns table ("LastSequence" bigint, "PendingSequence" text, "MissingSequence" text)
language sql stable as $$
    select o.LastSequence, o.PendingSequence, o.MissingSequence from ELRALINOutSequenceRequests o
    where o.ELRALINOutSequenceRequestId = p_elralinoutsequencerequestid and o.AwardingOrganisationCentreId = p_awardingorganisationcentreid
$$;

-- usp_SelectELRALINRequestListToSend (no parameters) -> AwardingOrganisationRequest: the AO centres with
-- a request, out-of-sequence notification or feedback waiting and nothing in flight.
create function usp_SelectELRALINRequestListToSend()
returns table ("AwardingOrganisationCentreId" integer, "ELRALINSchoolId" integer)
language sql stable as $$
    select a.AwardingOrganisationCentreId, a.ELRALINSchoolId from AwardingOrganisationCentres a
    where (exists (select 1 from ELRALINRequests r where r.AwardingOrganisationCentreId = a.AwardingOrganisationCentreId and not r.IsSent)
           or exists (select 1 from ELRALINOutSequenceRequests o where o.AwardingOrganisationCentreId = a.AwardingOrganisationCentreId and not o.IsSent)
           or exists (select 1 from ELRALINFeedbackMessages f where f.AwardingOrganisationCentreId = a.AwardingOrganisationCentreId and not f.IsSent))
      and not exists (select 1 from ELRALINSentQueues q where q.AwardingOrganisationCentreId = a.AwardingOrganisationCentreId)
    order by a.AwardingOrganisationCentreId
$$;

-- usp_InsertCheckELRALINSentQueues @AwardingOrganisationCentreId -> ELRALINRequestSend, or no row when
-- nothing waits: claims the centre's next item (request, then out-of-sequence notification, then
-- feedback) in the sent queue with the outgoing number it will carry. A centre already in the queue
-- gives a unique violation (error 2601), which the sender passes over.
create function usp_InsertCheckELRALINSentQueues(p_awardingorganisationcentreid integer)
returns table ("ELRALINSendRequestId" integer, "ELRALINRequestId" integer, "AwardingOrganisationCentreId" integer,
               "AOAssignCentreNumber" text, "CentreId" integer, "AwardingOrganisationDetailId" integer, "CentreNumber" text,
               "ELRALINSchoolId" integer, "OutgoingSequence" bigint, "ELRALINOutSequenceRequestId" integer, "ELRALINFeedbackMessageId" integer)
language plpgsql as $$
declare
    v_request integer;
    v_outsequence integer;
    v_feedback integer;
    v_id integer;
begin
    select min(r.ELRALINRequestId) into v_request from ELRALINRequests r
    where r.AwardingOrganisationCentreId = p_awardingorganisationcentreid and not r.IsSent;
    if v_request is null then
        select min(o.ELRALINOutSequenceRequestId) into v_outsequence from ELRALINOutSequenceRequests o
        where o.AwardingOrganisationCentreId = p_awardingorganisationcentreid and not o.IsSent;
        if v_outsequence is null then
            select min(f.ELRALINFeedbackMessageId) into v_feedback from ELRALINFeedbackMessages f
            where f.AwardingOrganisationCentreId = p_awardingorganisationcentreid and not f.IsSent;
            if v_feedback is null then
                return;
            end if;
        end if;
    end if;
    insert into ELRALINSentQueues (AwardingOrganisationCentreId, ELRALINRequestId, ELRALINOutSequenceRequestId, ELRALINFeedbackMessageId,
                                   OutgoingSequence)
    select a.AwardingOrganisationCentreId, v_request, v_outsequence, v_feedback, a.OutgoingSequence + 1
    from AwardingOrganisationCentres a where a.AwardingOrganisationCentreId = p_awardingorganisationcentreid
    returning ELRALINSendRequestId into v_id;
    return query
        select q.ELRALINSendRequestId, q.ELRALINRequestId, q.AwardingOrganisationCentreId, a.AOAssignCentreNumber, a.CentreId,
               a.AwardingOrganisationDetailId, c.CentreNumber, a.ELRALINSchoolId, q.OutgoingSequence, q.ELRALINOutSequenceRequestId,
               q.ELRALINFeedbackMessageId
        from ELRALINSentQueues q
        join AwardingOrganisationCentres a on a.AwardingOrganisationCentreId = q.AwardingOrganisationCentreId
        join Centres c on c.CentreId = a.CentreId
        where q.ELRALINSendRequestId = v_id;
end $$;

-- usp_DeleteELRALINSentQueues @AwardingOrganisationCentreId, @ELRALINSendRequestId, @Feedback, @IsSuccessful,
-- @OutgoingSequence: takes the item off the queue and marks it done with the status text (the sender
-- reads the queue again until nothing waits, so a failed item is not taken again); a success commits
-- the outgoing number to the AO centre.
create function usp_DeleteELRALINSentQueues(p_awardingorganisationcentreid integer, p_elralinsendrequestid integer, p_feedback text,
                                            p_issuccessful boolean, p_outgoingsequence bigint)
returns void
language plpgsql as $$
declare
    v_request integer;
    v_outsequence integer;
    v_feedback integer;
begin
    delete from ELRALINSentQueues q
    where q.ELRALINSendRequestId = p_elralinsendrequestid and q.AwardingOrganisationCentreId = p_awardingorganisationcentreid
    returning q.ELRALINRequestId, q.ELRALINOutSequenceRequestId, q.ELRALINFeedbackMessageId into v_request, v_outsequence, v_feedback;
    if not found then
        return;
    end if;
    update ELRALINRequests set IsSent = true, Feedback = coalesce(nullif(p_feedback, ''), Feedback), LastModifiedDate = utc_now()
    where ELRALINRequestId = v_request;
    update ELRALINOutSequenceRequests set IsSent = true, LastModifiedDate = utc_now() where ELRALINOutSequenceRequestId = v_outsequence;
    update ELRALINFeedbackMessages set IsSent = true, LastModifiedDate = utc_now() where ELRALINFeedbackMessageId = v_feedback;
    if p_issuccessful then
        update AwardingOrganisationCentres set OutgoingSequence = p_outgoingsequence, LastModifiedDate = utc_now()
        where AwardingOrganisationCentreId = p_awardingorganisationcentreid;
    end if;
end $$;

-- usp_DeleteELRALINSentQueuesLongTime (no parameters): drops queue entries left by a send that never
-- finished (older than ten minutes), so that the centre is not blocked.
create function usp_DeleteELRALINSentQueuesLongTime()
returns void
language sql as $$
    delete from ELRALINSentQueues where CreatedDate < utc_now() - interval '10 minutes'
$$;

-- ---------------------------------------------------------------------------------------------
-- EDI file bookkeeping
-- ---------------------------------------------------------------------------------------------
-- usp_Insert_EDIFileInformation @FilePath -> the claim id (a file already claimed: unique violation, error 2601)
create function usp_Insert_EDIFileInformation(p_filepath text)
returns table ("EDIFileInformationId" integer)
language sql as $$
    insert into EDIFileInformation (FilePath) values (p_filepath) returning EDIFileInformationId
$$;

-- usp_Delete_EDIFileInformation @ediFileInformationId, @endPointIssue: releases the claim; unless the
-- awarding body could not be reached, the file's failed-connection count is cleared too.
create function usp_Delete_EDIFileInformation(p_edifileinformationid integer, p_endpointissue boolean)
returns void
language plpgsql as $$
declare
    v_path text;
begin
    delete from EDIFileInformation where EDIFileInformationId = p_edifileinformationid returning FilePath into v_path;
    if not coalesce(p_endpointissue, false) then
        delete from EDIFileNotConnectedInformations where FilePath = v_path;
    end if;
end $$;

-- usp_Delete_EDIFileInformationLongTime (no parameters): drops claims left by a send that never
-- finished (older than one hour).
create function usp_Delete_EDIFileInformationLongTime()
returns void
language sql as $$
    delete from EDIFileInformation where CreatedDate < utc_now() - interval '1 hour'
$$;

-- usp_InsertCheck_EDIFileNotConnectedInformations @SchoolId, @FilePath -> bit: counts one failed
-- attempt to reach the awarding body; true (and the count starts again) once the attempts reach the
-- school's NumberOfAttemptCheckForAOConnection.
create function usp_InsertCheck_EDIFileNotConnectedInformations(p_schoolid integer, p_filepath text)
returns table ("Result" boolean)
language plpgsql as $$
declare
    v_attempts integer;
    v_limit integer;
begin
    insert into EDIFileNotConnectedInformations as n (SchoolId, FilePath, AttemptCount) values (p_schoolid, p_filepath, 1)
    on conflict (SchoolId, FilePath) do update set AttemptCount = n.AttemptCount + 1, LastAttemptDate = utc_now()
    returning n.AttemptCount into v_attempts;
    select coalesce(max(s.NumberOfAttemptCheckForAOConnection), 1) into v_limit from SchoolConfigurations s where s.SchoolId = p_schoolid;
    if v_attempts >= v_limit then
        delete from EDIFileNotConnectedInformations where SchoolId = p_schoolid and FilePath = p_filepath;
        return query select true;
    else
        return query select false;
    end if;
end $$;

-- ---------------------------------------------------------------------------------------------
-- Polling
-- ---------------------------------------------------------------------------------------------
-- usp_GetActiveAwardingOrganisation (no parameters) -> ActiveAwardingOrganization: the active AOs with
-- an endpoint; Frequency in seconds (PollingInMinutes of the system configuration).
create function usp_GetActiveAwardingOrganisation()
returns table ("EndPoint" text, "AwardingOrganisationId" integer, "AoName" text, "Frequency" integer)
language sql stable as $$
    select distinct on (o.AwardingOrganisationId) d.EndPoint, o.AwardingOrganisationId, o.Name,
           coalesce((select s.PollingInMinutes from SystemConfigurations s order by s.SystemConfigurationId limit 1), 30)::integer * 60
    from AwardingOrganisations o
    join AwardingOrganisationDetails d on d.AwardingOrganisationId = o.AwardingOrganisationId and d.IsActive
    where o.IsActive and coalesce(d.EndPoint, '') <> ''
    order by o.AwardingOrganisationId, d.AwardingOrganisationDetailId
$$;

-- usp_CheckPullMessageSync @ELRALINSchoolId, @AwardingOrganisationId, @Status OUT (bit): takes the pull
-- lock of the school and AO (a lock older than one hour is taken over); @Status = whether it was taken.
-- The caller reads rows of Model.SchoolUser and ignores them: none are returned.
create function usp_CheckPullMessageSync(p_elralinschoolid integer, p_awardingorganisationid integer, p_status boolean)
returns table ("UserName" text)
language plpgsql as $$
declare
    v_taken integer;
begin
    insert into PullMessageSyncLocks as l (ELRALINSchoolId, AwardingOrganisationId) values (p_elralinschoolid, p_awardingorganisationid)
    on conflict (ELRALINSchoolId, AwardingOrganisationId) do update set LockedOn = utc_now()
        where l.LockedOn < utc_now() - interval '1 hour';
    get diagnostics v_taken = row_count;
    perform set_config('out.status', (v_taken > 0)::text, false);
end $$;

-- usp_ReleasePullMessageSyncLock @ELRALINSchoolId, @AwardingOrganisationId (rows read and ignored: none)
create function usp_ReleasePullMessageSyncLock(p_elralinschoolid integer, p_awardingorganisationid integer)
returns table ("UserName" text)
language plpgsql as $$
begin
    delete from PullMessageSyncLocks where ELRALINSchoolId = p_elralinschoolid and AwardingOrganisationId = p_awardingorganisationid;
end $$;

-- usp_GetCentresByAwardingOrganization @ELRALINSchoolId, @AwardingOrganisationDetailId -> Centre list:
-- the school's centres holding a certificate for the AO.
create function usp_GetCentresByAwardingOrganization(p_elralinschoolid integer, p_awardingorganisationdetailid integer)
returns table ("CentreId" integer, "ELRALINSchoolId" integer, "AwardingOrganisationCentreId" integer, "CentreNumber" text,
               "AOAssignCentreNumber" text)
language sql stable as $$
    select c.CentreId, a.ELRALINSchoolId, a.AwardingOrganisationCentreId, c.CentreNumber, a.AOAssignCentreNumber
    from AwardingOrganisationCentres a join Centres c on c.CentreId = a.CentreId
    where a.ELRALINSchoolId = p_elralinschoolid and a.AwardingOrganisationDetailId = p_awardingorganisationdetailid
      and a.IsActive and a.AOCentreCertificate is not null
    order by c.CentreNumber
$$;

-- usp_GetSchoolsByAwardingOrganization @AwardingOrganizationId -> SchoolAwardingOrganizationDetail: the
-- (school, AO detail) pairs with a certificate for the AO.
create function usp_GetSchoolsByAwardingOrganization(p_awardingorganizationid integer)
returns table ("ELRALINSchoolId" integer, "AwardingOrganisationDetailId" integer)
language sql stable as $$
    select distinct a.ELRALINSchoolId, a.AwardingOrganisationDetailId
    from AwardingOrganisationCentres a
    join AwardingOrganisationDetails d on d.AwardingOrganisationDetailId = a.AwardingOrganisationDetailId
    where d.AwardingOrganisationId = p_awardingorganizationid and a.IsActive and a.AOCentreCertificate is not null
    order by 1, 2
$$;
