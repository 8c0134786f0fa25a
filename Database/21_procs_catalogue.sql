-- ELRALIN database: the procedures of the product catalogue and submit-request screens
-- Same conventions as 20_procs_transactions.sql.
-- The catalogue grids get the search column chosen on the screen and the search text with its
-- quotes already doubled (likewise @AwardType and the availability grid's @SeriesLabel): those are
-- written into the query text as the callers expect.

-- ---------------------------------------------------------------------------------------------
-- Helpers of the catalogue grids
-- ---------------------------------------------------------------------------------------------
-- "<column>"::text ILIKE '%<text>%' for the screen's search, or '' when there is none.
create function elralin_catalogue_search(p_column text, p_value text) returns text language sql immutable as $$
    select case when coalesce(btrim(p_column), '') = '' or p_value is null then ''
                else format('%I', btrim(p_column)) || '::text ILIKE ''%' || p_value || '%''' end
$$;

-- grid_filter(@GridWhereClause) with one more condition (already PostgreSQL) joined by AND.
create function elralin_grid_filter(p_where text, p_extra text) returns text language sql immutable as $$
    select case when coalesce(p_extra, '') = '' then grid_filter(p_where)
                when coalesce(btrim(p_where), '') = '' then ' WHERE ' || p_extra
                else grid_filter(p_where) || ' AND ' || p_extra end
$$;

-- The base columns of a QE (QualificationElementBase) for a derived table over QualificationElements q.
create function elralin_qe_columns() returns text language sql immutable as $$
    select 'q.QualificationElementId as "QualificationElementId", q.AwardingOrganisationCentreId as "AwardingOrganisationCentreId",'
        || ' q.AoqeId as "AoqeId", q.QEDescription as "QEDescription", q.QualificationElementTitle as "QualificationElementTitle",'
        || ' q.QEShortTitle as "QEShortTitle", q.QEEffectiveVersionDate as "QEEffectiveVersionDate",'
        || ' q.QEEffectiveVersionEndDate as "QEEffectiveVersionEndDate", q.PrivateLearnerType as "PrivateLearnerType",'
        || ' q.QEModerationType as "QEModerationType", q.IsFirstLanguageRequired as "IsFirstLanguageRequired",'
        || ' q.QualificationReferenceNumber as "QualificationReferenceNumber", q.LearningAimCode as "LearningAimCode",'
        || ' q.QEAdminCode as "QEAdminCode"'
$$;

-- The QEs of one type for the AO centre ($1), available in the series $2 when one is given, joined to
-- the table of that type's attributes (alias p_alias).
create function elralin_qe_source(p_type text, p_table text, p_alias text) returns text language sql immutable as $$
    select ' from QualificationElements q left join ' || p_table || ' ' || p_alias || ' on ' || p_alias
        || '.QualificationElementId = q.QualificationElementId'
        || ' where q.AwardingOrganisationCentreId = $1 and q.QualificationElementType = ' || quote_literal(p_type)
        || ' and (coalesce($2, '''') = '''' or exists (select 1 from QEAvailabilities v'
        || ' where v.QualificationElementId = q.QualificationElementId and v.SeriesLabel = $2))'
$$;

-- ---------------------------------------------------------------------------------------------
-- Awarding organisations with a catalogue, and the submit-request screen
-- ---------------------------------------------------------------------------------------------
-- usp_GetAwardingOrganisationsHeavingProductCatalogueByCenterId @ELRALINSchoolId, @CentreId -> AwardingOrganisation
create function usp_GetAwardingOrganisationsHeavingProductCatalogueByCenterId(p_elralinschoolid integer, p_centreid integer)
returns table ("AwardingOrganisationDetailId" integer, "AwardingOrganisationId" integer, "AONumber" text, "Name" text,
               "EndPoint" text, "MisCertificate" bytea, "ContactEmail" text, "Description" text, "PhoneNumber" text)
language sql stable as $$
    select r."AwardingOrganisationDetailId", r."AwardingOrganisationId", r."AONumber", r."Name", r."EndPoint", r."MisCertificate",
           r."ContactEmail", r."Description", r."PhoneNumber"
    from AwardingOrganisationRows r
    where exists (select 1 from AwardingOrganisationCentres a join QualificationElements q on q.AwardingOrganisationCentreId = a.AwardingOrganisationCentreId
                  where a.AwardingOrganisationDetailId = r."AwardingOrganisationDetailId" and a.ELRALINSchoolId = p_elralinschoolid
                    and a.CentreId = p_centreid)
    order by r."AONumber"
$$;

-- usp_InsertELRALINRequest @AwardingOrganisationCentreId, @Feedback, @ELRALINSchoolId -> new ELRALINRequestId:
-- queues a product-catalogue request for the AO centre (identified by the AO-assigned centre number
-- when there is one, else by the centre number).
create function usp_InsertELRALINRequest(p_awardingorganisationcentreid integer, p_feedback text, p_elralinschoolid integer)
returns table ("ELRALINRequestId" integer)
language sql as $$
    insert into ELRALINRequests (ELRALINSchoolId, AwardingOrganisationCentreId, Feedback, IdentifierType, IdentifierValue, TransactionType)
    select p_elralinschoolid, a.AwardingOrganisationCentreId, p_feedback,
           case when coalesce(a.AOAssignCentreNumber, '') = '' then 'NCN (HCN)' else 'AO Assigned Centre ID' end,
           coalesce(nullif(a.AOAssignCentreNumber, ''), c.CentreNumber), 'ProcessRequestProductCatalogue'
    from AwardingOrganisationCentres a join Centres c on c.CentreId = a.CentreId
    where a.AwardingOrganisationCentreId = p_awardingorganisationcentreid and a.ELRALINSchoolId = p_elralinschoolid
    returning ELRALINRequestId
$$;

-- usp_SelectELRALINRequestList [GRID] @ELRALINSchoolId, @TotalCount OUT, @OrderBy, @GridWhereClause, @PageNumber,
-- @PageSize -> ELRALINRequestSubmitGridModel: the school's requests with their status (Feedback).
create function usp_SelectELRALINRequestList(p_elralinschoolid integer, p_totalcount bigint, p_orderby text, p_where text,
                                             p_page integer, p_size integer)
returns table ("LastModifiedDate" timestamp, "CentreNumber" text, "Name" text, "AONumber" text, "IdentifierType" text,
               "IdentifierValue" text, "Feedback" text, "TransactionType" text)
language plpgsql as $$
declare
    v_sql text := 'select r.LastModifiedDate as "LastModifiedDate", c.CentreNumber as "CentreNumber", o.Name as "Name",'
        || ' o.AONumber as "AONumber", r.IdentifierType as "IdentifierType", r.IdentifierValue as "IdentifierValue",'
        || ' r.Feedback as "Feedback", r.TransactionType as "TransactionType"'
        || ' from ELRALINRequests r'
        || ' join AwardingOrganisationCentres a on a.AwardingOrganisationCentreId = r.AwardingOrganisationCentreId'
        || ' join Centres c on c.CentreId = a.CentreId'
        || ' join AwardingOrganisationDetails d on d.AwardingOrganisationDetailId = a.AwardingOrganisationDetailId'
        || ' join AwardingOrganisations o on o.AwardingOrganisationId = d.AwardingOrganisationId'
        || ' where r.ELRALINSchoolId = $1';
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || grid_filter(p_where) into v_total using p_elralinschoolid;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || grid_filter(p_where)
        || grid_tail(p_orderby, '"LastModifiedDate" desc', p_page, p_size) using p_elralinschoolid;
end $$;

-- ---------------------------------------------------------------------------------------------
-- Product catalogue: choices
-- ---------------------------------------------------------------------------------------------
-- usp_CheckQualificationElementExistOrNotByAOCentreId @ELRALINSchoolId, @AwardingOrganisationCentreId
-- -> the number of QEs of the school's AO centre (0: no catalogue).
create function usp_CheckQualificationElementExistOrNotByAOCentreId(p_elralinschoolid integer, p_awardingorganisationcentreid integer)
returns table ("Count" integer)
language sql stable as $$
    select count(*)::integer from QualificationElements q
    join AwardingOrganisationCentres a on a.AwardingOrganisationCentreId = q.AwardingOrganisationCentreId
    where q.AwardingOrganisationCentreId = p_awardingorganisationcentreid and a.ELRALINSchoolId = p_elralinschoolid
$$;

-- usp_GetSeriesByAwardingOrganisationCentreID @AwardingOrganisationCentreID, @QualificationElementType (display name)
create function usp_GetSeriesByAwardingOrganisationCentreID(p_awardingorganisationcentreid integer, p_qualificationelementtype text)
returns table ("SeriesLabel" text)
language sql stable as $$
    select distinct v.SeriesLabel from QEAvailabilities v
    join QualificationElements q on q.QualificationElementId = v.QualificationElementId
    where q.AwardingOrganisationCentreId = p_awardingorganisationcentreid and q.QualificationElementType = p_qualificationelementtype
      and coalesce(v.SeriesLabel, '') <> ''
    order by 1
$$;

-- usp_GetQualificationTypesByAwardingOrganisationCentreID @AwardingOrganisationCentreID -> the schemes' qualification types
create function usp_GetQualificationTypesByAwardingOrganisationCentreID(p_awardingorganisationcentreid integer)
returns table ("QualificationType" text)
language sql stable as $$
    select distinct q.QualificationType from QualificationElements q
    where q.AwardingOrganisationCentreId = p_awardingorganisationcentreid and q.QualificationElementType = 'Scheme'
      and coalesce(q.QualificationType, '') <> ''
    order by 1
$$;

-- usp_Select_AwardTypes @AwardingOrganisationCentreID -> the award types
create function usp_Select_AwardTypes(p_awardingorganisationcentreid integer)
returns table ("AwardType" text)
language sql stable as $$
    select distinct w.AwardType from QEAwards w
    join QualificationElements q on q.QualificationElementId = w.QualificationElementId
    where q.AwardingOrganisationCentreId = p_awardingorganisationcentreid and coalesce(w.AwardType, '') <> ''
    order by 1
$$;

-- ---------------------------------------------------------------------------------------------
-- Product catalogue: the five tabs
-- ---------------------------------------------------------------------------------------------
-- usp_GetProductCatalogueSchemes [GRID] @AwardingOrganisationCentreId, @QualificationType, @SeriesLabel,
-- @TotalCount OUT, @OrderBy, @GridWhereClause, @PageNumber, @PageSize, @SearchPCDetialForColumn, @SearchTextValue
-- -> Scheme: one row per scheme and availability (in the series given).
create function usp_GetProductCatalogueSchemes(p_awardingorganisationcentreid integer, p_qualificationtype text, p_serieslabel text,
        p_totalcount bigint, p_orderby text, p_where text, p_page integer, p_size integer, p_searchcolumn text, p_searchtext text)
returns table ("QEId" integer, "AwardingOrganisationCentreId" integer, "AoqeId" text, "QEShortTitle" text, "QEDescription" text,
               "QETitle" text, "QEEffectiveVersionDate" timestamp, "QEEffectiveVersionEndDate" timestamp, "PrivateLearnerType" text,
               "QEModerationType" text, "FirstLanguageRequired" boolean, "RecordDeleted" boolean, "QualificationReferenceNumber" text,
               "LearningAimCode" text, "QEAdminCode" text, "SeriesLabel" text, "QualificationType" text, "SeriesBased" boolean,
               "QEAvailabilityText" text, "AssessmentMaxLearnerAge" integer, "AssessmentMinLearnerAge" integer,
               "FirstTeachingDate" timestamp, "LastTeachingDate" timestamp, "QECentreAuthenticationAgreementText" text,
               "DateOfBirthRequired" boolean, "LegalSexRequired" boolean)
language plpgsql as $$
declare
    v_sql text := 'select q.QualificationElementId as "QEId", q.AwardingOrganisationCentreId as "AwardingOrganisationCentreId",'
        || ' q.AoqeId as "AoqeId", q.QEShortTitle as "QEShortTitle", q.QEDescription as "QEDescription",'
        || ' q.QualificationElementTitle as "QETitle", q.QEEffectiveVersionDate as "QEEffectiveVersionDate",'
        || ' q.QEEffectiveVersionEndDate as "QEEffectiveVersionEndDate", q.PrivateLearnerType as "PrivateLearnerType",'
        || ' q.QEModerationType as "QEModerationType", q.IsFirstLanguageRequired as "FirstLanguageRequired",'
        || ' q.IsRecordDeleted as "RecordDeleted", q.QualificationReferenceNumber as "QualificationReferenceNumber",'
        || ' q.LearningAimCode as "LearningAimCode", q.QEAdminCode as "QEAdminCode", v.SeriesLabel as "SeriesLabel",'
        || ' q.QualificationType as "QualificationType", v.SeriesBased as "SeriesBased", v.QEAvailabilityText as "QEAvailabilityText",'
        || ' v.AssessmentMaxLearnerAge as "AssessmentMaxLearnerAge", v.AssessmentMinLearnerAge as "AssessmentMinLearnerAge",'
        || ' v.FirstTeachingDate as "FirstTeachingDate", v.LastTeachingDate as "LastTeachingDate",'
        || ' v.QECentreAuthenticationAgreementText as "QECentreAuthenticationAgreementText",'
        || ' v.DateOfBirthRequired as "DateOfBirthRequired", v.LegalSexRequired as "LegalSexRequired"'
        || ' from QualificationElements q left join QEAvailabilities v on v.QualificationElementId = q.QualificationElementId'
        || ' where q.AwardingOrganisationCentreId = $1 and q.QualificationElementType = ''Scheme'''
        || ' and (coalesce($2, '''') = '''' or q.QualificationType = $2)'
        || ' and (coalesce($3, '''') = '''' or v.SeriesLabel = $3)';
    v_where text := elralin_grid_filter(p_where, elralin_catalogue_search(p_searchcolumn, p_searchtext));
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || v_where into v_total
        using p_awardingorganisationcentreid, p_qualificationtype, p_serieslabel;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || v_where || grid_tail(p_orderby, '"AoqeId" asc', p_page, p_size)
        using p_awardingorganisationcentreid, p_qualificationtype, p_serieslabel;
end $$;

-- usp_GetProductCatalogueAward [GRID] @TotalCount OUT, @AwardingOrganisationCentreId, @SeriesLabel, @OrderBy,
-- @GridWhereClause, @PageNumber, @PageSize, @AwardType, @SearchPCDetialForColumn, @SearchTextValue -> Award
create function usp_GetProductCatalogueAward(p_totalcount bigint, p_awardingorganisationcentreid integer, p_serieslabel text,
        p_orderby text, p_where text, p_page integer, p_size integer, p_awardtype text, p_searchcolumn text, p_searchtext text)
returns table ("QualificationElementId" integer, "AwardingOrganisationCentreId" integer, "AoqeId" text, "QEDescription" text,
               "QualificationElementTitle" text, "QEShortTitle" text, "QEEffectiveVersionDate" timestamp,
               "QEEffectiveVersionEndDate" timestamp, "PrivateLearnerType" text, "QEModerationType" text,
               "IsFirstLanguageRequired" boolean, "QualificationReferenceNumber" text, "LearningAimCode" text, "QEAdminCode" text,
               "IsRecordDeleted" boolean, "AccreditationEndReviewDate" timestamp, "AccreditationStartDate" timestamp,
               "AOAccredVersionNumber" text, "AssessmentLanguageType" text, "AwardLevelType" text, "AwardType" text,
               "IsCertificateOfUnitCreditIssued" boolean, "CertificationEndDate" timestamp, "CertificationStartDate" timestamp,
               "IsContributingUnitsListed" boolean, "CourseLengthType" text, "IsEndorsedTitleRequired" boolean,
               "GuidedLearningHoursMax" integer, "GuidedLearningHoursMin" integer, "OperationalEndDate" timestamp,
               "OperationalStartDate" timestamp, "QEDeliveryModelType" text, "IsQEEvidenceRequirementProvided" boolean,
               "QEEvidenceRequirementType" text, "RegistrationExpiryMonth" integer, "ResitRuleText" text,
               "IsStatementOfCreditIssued" boolean, "StudyGuideAvailableType" text, "StudyGuideDetails" text,
               "StudyGuideReference" text, "StudyGuideReferenceType" text, "QEClassification" text, "PartyIdAccreditor" text,
               "PartyIdSectorLead" text, "PartyRoleTypeAssessor" text)
language plpgsql as $$
declare
    v_sql text := 'select ' || elralin_qe_columns() || ', q.IsRecordDeleted as "IsRecordDeleted",'
        || ' w.AccreditationEndReviewDate as "AccreditationEndReviewDate", w.AccreditationStartDate as "AccreditationStartDate",'
        || ' w.AOAccredVersionNumber as "AOAccredVersionNumber", w.AssessmentLanguageType as "AssessmentLanguageType",'
        || ' w.AwardLevelType as "AwardLevelType", w.AwardType as "AwardType",'
        || ' w.IsCertificateOfUnitCreditIssued as "IsCertificateOfUnitCreditIssued", w.CertificationEndDate as "CertificationEndDate",'
        || ' w.CertificationStartDate as "CertificationStartDate", w.IsContributingUnitsListed as "IsContributingUnitsListed",'
        || ' w.CourseLengthType as "CourseLengthType", w.IsEndorsedTitleRequired as "IsEndorsedTitleRequired",'
        || ' w.GuidedLearningHoursMax as "GuidedLearningHoursMax", w.GuidedLearningHoursMin as "GuidedLearningHoursMin",'
        || ' w.OperationalEndDate as "OperationalEndDate", w.OperationalStartDate as "OperationalStartDate",'
        || ' w.QEDeliveryModelType as "QEDeliveryModelType", w.IsQEEvidenceRequirementProvided as "IsQEEvidenceRequirementProvided",'
        || ' w.QEEvidenceRequirementType as "QEEvidenceRequirementType", w.RegistrationExpiryMonth as "RegistrationExpiryMonth",'
        || ' w.ResitRuleText as "ResitRuleText", w.IsStatementOfCreditIssued as "IsStatementOfCreditIssued",'
        || ' w.StudyGuideAvailableType as "StudyGuideAvailableType", w.StudyGuideDetails as "StudyGuideDetails",'
        || ' w.StudyGuideReference as "StudyGuideReference", w.StudyGuideReferenceType as "StudyGuideReferenceType",'
        || ' w.QEClassification as "QEClassification", w.PartyIdAccreditor as "PartyIdAccreditor",'
        || ' w.PartyIdSectorLead as "PartyIdSectorLead", w.PartyRoleTypeAssessor as "PartyRoleTypeAssessor"'
        || elralin_qe_source('Award', 'QEAwards', 'w')
        || case when coalesce(p_awardtype, '') = '' then '' else ' and w.AwardType = ''' || p_awardtype || '''' end;
    v_where text := elralin_grid_filter(p_where, elralin_catalogue_search(p_searchcolumn, p_searchtext));
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || v_where into v_total using p_awardingorganisationcentreid, p_serieslabel;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || v_where || grid_tail(p_orderby, '"QEShortTitle" asc', p_page, p_size)
        using p_awardingorganisationcentreid, p_serieslabel;
end $$;

-- usp_GetProductCatalogueAssessables [GRID] @TotalCount OUT, @AwardingOrganisationCentreId, @SeriesLabel, @OrderBy,
-- @GridWhereClause, @PageNumber, @PageSize, @SearchPCDetialForColumn, @SearchTextValue -> Assessable
create function usp_GetProductCatalogueAssessables(p_totalcount bigint, p_awardingorganisationcentreid integer, p_serieslabel text,
        p_orderby text, p_where text, p_page integer, p_size integer, p_searchcolumn text, p_searchtext text)
returns table ("QualificationElementId" integer, "AwardingOrganisationCentreId" integer, "AoqeId" text, "QEDescription" text,
               "QualificationElementTitle" text, "QEShortTitle" text, "QEEffectiveVersionDate" timestamp,
               "QEEffectiveVersionEndDate" timestamp, "PrivateLearnerType" text, "QEModerationType" text,
               "IsFirstLanguageRequired" boolean, "QualificationReferenceNumber" text, "LearningAimCode" text, "QEAdminCode" text,
               "IsRecordDeleted" boolean, "ExtraTimeRequired" boolean, "AssessmentMethodType" text,
               "AssessmentActualDateTimeRequired" boolean, "AttendanceDataRequired" boolean, "CambridgeAssessmentTimeZoneNumber" integer,
               "CarryForwardPermissible" boolean, "MaximumExtraTimeMinutes" integer, "OnDemand" boolean, "QETimetabled" boolean,
               "TestDayPhotographRequired" boolean, "TierLevelType" text, "TierLevelCommonReference" text, "TimeAllowedMinutes" integer,
               "PartyRoleTypeAssessor" text, "PartyRoleTypeAdditionalDecider" text, "AssessmentMediumType" text)
language plpgsql as $$
declare
    v_sql text := 'select ' || elralin_qe_columns() || ', q.IsRecordDeleted as "IsRecordDeleted",'
        || ' s.ExtraTimeRequired as "ExtraTimeRequired", s.AssessmentMethodType as "AssessmentMethodType",'
        || ' s.AssessmentActualDateTimeRequired as "AssessmentActualDateTimeRequired", s.AttendanceDataRequired as "AttendanceDataRequired",'
        || ' s.CambridgeAssessmentTimeZoneNumber as "CambridgeAssessmentTimeZoneNumber", s.CarryForwardPermissible as "CarryForwardPermissible",'
        || ' s.MaximumExtraTimeMinutes as "MaximumExtraTimeMinutes", s.OnDemand as "OnDemand", s.QETimetabled as "QETimetabled",'
        || ' s.TestDayPhotographRequired as "TestDayPhotographRequired", s.TierLevelType as "TierLevelType",'
        || ' s.TierLevelCommonReference as "TierLevelCommonReference", s.TimeAllowedMinutes as "TimeAllowedMinutes",'
        || ' s.PartyRoleTypeAssessor as "PartyRoleTypeAssessor", s.PartyRoleTypeAdditionalDecider as "PartyRoleTypeAdditionalDecider",'
        || ' s.AssessmentMediumType as "AssessmentMediumType"'
        || elralin_qe_source('Assessable', 'QEAssessables', 's');
    v_where text := elralin_grid_filter(p_where, elralin_catalogue_search(p_searchcolumn, p_searchtext));
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || v_where into v_total using p_awardingorganisationcentreid, p_serieslabel;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || v_where || grid_tail(p_orderby, '"QEShortTitle" asc', p_page, p_size)
        using p_awardingorganisationcentreid, p_serieslabel;
end $$;

-- usp_GetProductCatalogueLearningUnits [GRID], parameters as usp_GetProductCatalogueAssessables -> LearningUnit
create function usp_GetProductCatalogueLearningUnits(p_totalcount bigint, p_awardingorganisationcentreid integer, p_serieslabel text,
        p_orderby text, p_where text, p_page integer, p_size integer, p_searchcolumn text, p_searchtext text)
returns table ("QualificationElementId" integer, "AwardingOrganisationCentreId" integer, "AoqeId" text, "QEDescription" text,
               "QualificationElementTitle" text, "QEShortTitle" text, "QEEffectiveVersionDate" timestamp,
               "QEEffectiveVersionEndDate" timestamp, "PrivateLearnerType" text, "QEModerationType" text,
               "IsFirstLanguageRequired" boolean, "QualificationReferenceNumber" text, "LearningAimCode" text, "QEAdminCode" text,
               "IsRecordDeleted" boolean, "LearningUnitLevelType" text, "MaximumResitsAllowed" integer)
language plpgsql as $$
declare
    v_sql text := 'select ' || elralin_qe_columns() || ', q.IsRecordDeleted as "IsRecordDeleted",'
        || ' u.LearningUnitLevelType as "LearningUnitLevelType", u.MaximumResitsAllowed as "MaximumResitsAllowed"'
        || elralin_qe_source('Learning Unit', 'QELearningUnits', 'u');
    v_where text := elralin_grid_filter(p_where, elralin_catalogue_search(p_searchcolumn, p_searchtext));
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || v_where into v_total using p_awardingorganisationcentreid, p_serieslabel;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || v_where || grid_tail(p_orderby, '"QEShortTitle" asc', p_page, p_size)
        using p_awardingorganisationcentreid, p_serieslabel;
end $$;

-- usp_GetProductCataloguePathways [GRID] @AwardingOrganisationCentreId, @SeriesLabel, @OrderBy, @GridWhereClause,
-- @PageNumber, @PageSize, @TotalCount OUT, @SearchPCDetialForColumn, @SearchTextValue -> Pathway.
-- The business layer's default sort names the column "AOQEId"; the derived table carries that spelling too.
create function usp_GetProductCataloguePathways(p_awardingorganisationcentreid integer, p_serieslabel text, p_orderby text, p_where text,
        p_page integer, p_size integer, p_totalcount bigint, p_searchcolumn text, p_searchtext text)
returns table ("QualificationElementId" integer, "AwardingOrganisationCentreId" integer, "AoqeId" text, "QEDescription" text,
               "QualificationElementTitle" text, "QEShortTitle" text, "QEEffectiveVersionDate" timestamp,
               "QEEffectiveVersionEndDate" timestamp, "PrivateLearnerType" text, "QEModerationType" text,
               "IsFirstLanguageRequired" boolean, "QualificationReferenceNumber" text, "LearningAimCode" text, "QEAdminCode" text,
               "EqualsIndicator" boolean, "MandatoryInGroup" boolean, "MinimumUnitSelection" integer, "MaximumUnitSelection" integer,
               "MinimumPathwaySelection" integer, "MaximumPathwaySelection" integer, "MinimumCreditValue" integer)
language plpgsql as $$
declare
    v_sql text := 'select ' || elralin_qe_columns() || ','
        || ' p.EqualsIndicator as "EqualsIndicator", p.MandatoryInGroup as "MandatoryInGroup",'
        || ' p.MinimumUnitSelection as "MinimumUnitSelection", p.MaximumUnitSelection as "MaximumUnitSelection",'
        || ' p.MinimumPathwaySelection as "MinimumPathwaySelection", p.MaximumPathwaySelection as "MaximumPathwaySelection",'
        || ' p.MinimumCreditValue as "MinimumCreditValue", q.AoqeId as "AOQEId"'
        || elralin_qe_source('Pathway', 'QEPathways', 'p');
    v_columns text := '"QualificationElementId", "AwardingOrganisationCentreId", "AoqeId", "QEDescription", "QualificationElementTitle",'
        || ' "QEShortTitle", "QEEffectiveVersionDate", "QEEffectiveVersionEndDate", "PrivateLearnerType", "QEModerationType",'
        || ' "IsFirstLanguageRequired", "QualificationReferenceNumber", "LearningAimCode", "QEAdminCode", "EqualsIndicator",'
        || ' "MandatoryInGroup", "MinimumUnitSelection", "MaximumUnitSelection", "MinimumPathwaySelection", "MaximumPathwaySelection",'
        || ' "MinimumCreditValue"';
    v_where text := elralin_grid_filter(p_where, elralin_catalogue_search(p_searchcolumn, p_searchtext));
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || v_where into v_total using p_awardingorganisationcentreid, p_serieslabel;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select ' || v_columns || ' from (' || v_sql || ') T' || v_where
        || grid_tail(p_orderby, '"AoqeId" asc', p_page, p_size) using p_awardingorganisationcentreid, p_serieslabel;
end $$;

-- ---------------------------------------------------------------------------------------------
-- Product catalogue: the pathway tree
-- ---------------------------------------------------------------------------------------------
-- The PathwayNodeModel of QE q.
create view PathwayNodeRows as
select q.QualificationElementId as "QualificationElementId", q.AoqeId as "AoqeId", q.QEShortTitle as "QEShortTitle",
       q.QualificationElementType as "QualificationElementType",
       (select count(*)::integer from QERelationships r where r.ParentQualificationElementId = q.QualificationElementId) as "ChildrenCount",
       p.MaximumUnitSelection as "MaximumUnitSelection", p.MinimumUnitSelection as "MinimumUnitSelection",
       p.MaximumPathwaySelection as "MaximumPathwaySelection", p.MinimumPathwaySelection as "MinimumPathwaySelection",
       q.AwardingOrganisationCentreId as awardingorganisationcentreid
from QualificationElements q
left join QEPathways p on p.QualificationElementId = q.QualificationElementId;

-- usp_GetProductCataloguePathwayChildNodes @AwardingOrganisationCentreId, @QualificationElementId -> the children
create function usp_GetProductCataloguePathwayChildNodes(p_awardingorganisationcentreid integer, p_qualificationelementid integer)
returns table ("QualificationElementId" integer, "AoqeId" text, "QEShortTitle" text, "QualificationElementType" text,
               "ChildrenCount" integer, "MaximumUnitSelection" integer, "MinimumUnitSelection" integer,
               "MaximumPathwaySelection" integer, "MinimumPathwaySelection" integer)
language sql stable as $$
    select n."QualificationElementId", n."AoqeId", n."QEShortTitle", n."QualificationElementType", n."ChildrenCount",
           n."MaximumUnitSelection", n."MinimumUnitSelection", n."MaximumPathwaySelection", n."MinimumPathwaySelection"
    from QERelationships r join PathwayNodeRows n on n."QualificationElementId" = r.ChildQualificationElementId
    where r.ParentQualificationElementId = p_qualificationelementid and n.awardingorganisationcentreid = p_awardingorganisationcentreid
    order by n."AoqeId"
$$;

-- usp_GetProductCataloguePathwayRootNode @AwardingOrganisationCentreId, @QualificationElementId -> the element itself
create function usp_GetProductCataloguePathwayRootNode(p_awardingorganisationcentreid integer, p_qualificationelementid integer)
returns table ("QualificationElementId" integer, "AoqeId" text, "QEShortTitle" text, "QualificationElementType" text,
               "ChildrenCount" integer, "MaximumUnitSelection" integer, "MinimumUnitSelection" integer,
               "MaximumPathwaySelection" integer, "MinimumPathwaySelection" integer)
language sql stable as $$
    select n."QualificationElementId", n."AoqeId", n."QEShortTitle", n."QualificationElementType", n."ChildrenCount",
           n."MaximumUnitSelection", n."MinimumUnitSelection", n."MaximumPathwaySelection", n."MinimumPathwaySelection"
    from PathwayNodeRows n
    where n."QualificationElementId" = p_qualificationelementid and n.awardingorganisationcentreid = p_awardingorganisationcentreid
$$;

-- ---------------------------------------------------------------------------------------------
-- Product catalogue: the detail grids of a QE ($1 = AO centre, $2 = QE, $3 = availability)
-- ---------------------------------------------------------------------------------------------
-- usp_GetQualificationElementRelationships [GRID] @TotalCount OUT, @OrderBy, @GridWhereClause, @PageNumber, @PageSize,
-- @AwardingOrganisationCentreId, @QEParentId -> QualificationElementRelationship: the children of the QE
create function usp_GetQualificationElementRelationships(p_totalcount bigint, p_orderby text, p_where text, p_page integer, p_size integer,
        p_awardingorganisationcentreid integer, p_qeparentid integer)
returns table ("AwardingOrganisationCentreId" integer, "QualificationElementId" integer, "AoqeId" text, "QEChildShortTitle" text,
               "RelationshipType" text, "RelationshipRuleType" text, "QualificationElementType" text)
language plpgsql as $$
declare
    v_sql text := 'select q.AwardingOrganisationCentreId as "AwardingOrganisationCentreId", q.QualificationElementId as "QualificationElementId",'
        || ' q.AoqeId as "AoqeId", q.QEShortTitle as "QEChildShortTitle", r.RelationshipType as "RelationshipType",'
        || ' r.RelationshipRuleType as "RelationshipRuleType", q.QualificationElementType as "QualificationElementType"'
        || ' from QERelationships r join QualificationElements q on q.QualificationElementId = r.ChildQualificationElementId'
        || ' where q.AwardingOrganisationCentreId = $1 and r.ParentQualificationElementId = $2';
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || grid_filter(p_where) into v_total using p_awardingorganisationcentreid, p_qeparentid;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || grid_filter(p_where) || grid_tail(p_orderby, '"AoqeId" asc', p_page, p_size)
        using p_awardingorganisationcentreid, p_qeparentid;
end $$;

-- usp_GetQualificationElementPreferences [GRID], parameters as usp_GetQualificationElementRelationships -> QualificationElementPreference
create function usp_GetQualificationElementPreferences(p_totalcount bigint, p_orderby text, p_where text, p_page integer, p_size integer,
        p_awardingorganisationcentreid integer, p_qeparentid integer)
returns table ("AwardingOrganisationCentreId" integer, "QualificationElementId" integer, "QEPartyIdCreator" text, "QEPreference" text)
language plpgsql as $$
declare
    v_sql text := 'select q.AwardingOrganisationCentreId as "AwardingOrganisationCentreId", q.QualificationElementId as "QualificationElementId",'
        || ' p.QEPartyIdCreator as "QEPartyIdCreator", p.QEPreference as "QEPreference"'
        || ' from QEPreferences p join QualificationElements q on q.QualificationElementId = p.QualificationElementId'
        || ' where q.AwardingOrganisationCentreId = $1 and q.QualificationElementId = $2';
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || grid_filter(p_where) into v_total using p_awardingorganisationcentreid, p_qeparentid;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || grid_filter(p_where)
        || grid_tail(p_orderby, '"QEPartyIdCreator" asc', p_page, p_size) using p_awardingorganisationcentreid, p_qeparentid;
end $$;

-- usp_GetQualificationElementLearnerIdentifiers [GRID], parameters as usp_GetQualificationElementRelationships -> QualificationElementLearnerIdentifier
create function usp_GetQualificationElementLearnerIdentifiers(p_totalcount bigint, p_orderby text, p_where text, p_page integer,
        p_size integer, p_awardingorganisationcentreid integer, p_qeparentid integer)
returns table ("AwardingOrganisationCentreId" integer, "QualificationElementId" integer, "QEPartyRRReferenceType" text,
               "QELearnerIdMandatory" boolean)
language plpgsql as $$
declare
    v_sql text := 'select q.AwardingOrganisationCentreId as "AwardingOrganisationCentreId", q.QualificationElementId as "QualificationElementId",'
        || ' l.QEPartyRRReferenceType as "QEPartyRRReferenceType", l.QELearnerIdMandatory as "QELearnerIdMandatory"'
        || ' from QELearnerIdentifiers l join QualificationElements q on q.QualificationElementId = l.QualificationElementId'
        || ' where q.AwardingOrganisationCentreId = $1 and q.QualificationElementId = $2';
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || grid_filter(p_where) into v_total using p_awardingorganisationcentreid, p_qeparentid;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || grid_filter(p_where)
        || grid_tail(p_orderby, '"QEPartyRRReferenceType" asc', p_page, p_size) using p_awardingorganisationcentreid, p_qeparentid;
end $$;

-- usp_GetQualificationElementAssessmentMaterial [GRID], parameters as usp_GetQualificationElementRelationships + @QEAvailabilityId (0: every availability)
-- -> QualificationElementAssessmentMaterial
create function usp_GetQualificationElementAssessmentMaterial(p_totalcount bigint, p_orderby text, p_where text, p_page integer,
        p_size integer, p_awardingorganisationcentreid integer, p_qeparentid integer, p_qeavailabilityid integer)
returns table ("AwardingOrganisationCentreId" integer, "QualificationElementId" integer, "MaterialId" text, "MaterialName" text,
               "Source" text, "MaterialDescription" text, "SourceType" text, "MediumType" text, "NumberPerLearner" integer,
               "NumberPerCentre" integer, "ReleaseDate" timestamp)
language plpgsql as $$
declare
    v_sql text := 'select q.AwardingOrganisationCentreId as "AwardingOrganisationCentreId", q.QualificationElementId as "QualificationElementId",'
        || ' m.MaterialId as "MaterialId", m.MaterialName as "MaterialName", m.Source as "Source",'
        || ' m.MaterialDescription as "MaterialDescription", m.SourceType as "SourceType", m.MediumType as "MediumType",'
        || ' m.NumberPerLearner as "NumberPerLearner", m.NumberPerCentre as "NumberPerCentre", m.ReleaseDate as "ReleaseDate"'
        || ' from QEAvailabilityAssessmentMaterials m join QEAvailabilities v on v.QEAvailabilityId = m.QEAvailabilityId'
        || ' join QualificationElements q on q.QualificationElementId = v.QualificationElementId'
        || ' where q.AwardingOrganisationCentreId = $1 and q.QualificationElementId = $2 and (coalesce($3, 0) = 0 or v.QEAvailabilityId = $3)';
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || grid_filter(p_where) into v_total
        using p_awardingorganisationcentreid, p_qeparentid, p_qeavailabilityid;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || grid_filter(p_where) || grid_tail(p_orderby, '"MaterialId" asc', p_page, p_size)
        using p_awardingorganisationcentreid, p_qeparentid, p_qeavailabilityid;
end $$;

-- usp_GetQualificationElementGrades [GRID] @TotalCount OUT, @OrderBy, @GridWhereClause, @PageNumber, @PageSize,
-- @AwardingOrganisationCentreId, @QEQualificationElementId -> QualificationElementGrade
create function usp_GetQualificationElementGrades(p_totalcount bigint, p_orderby text, p_where text, p_page integer, p_size integer,
        p_awardingorganisationcentreid integer, p_qequalificationelementid integer)
returns table ("AwardingOrganisationCentreId" integer, "QualificationElementId" integer, "Grade" text, "Description" text,
               "Outcome" text, "Sequence" integer, "PerformancePoints" numeric, "Level1Threshold" numeric, "Level2Threshold" numeric,
               "Level3Threshold" numeric, "EffectiveDate" timestamp, "EffectiveEndDate" timestamp, "Owner" text)
language plpgsql as $$
declare
    v_sql text := 'select q.AwardingOrganisationCentreId as "AwardingOrganisationCentreId", q.QualificationElementId as "QualificationElementId",'
        || ' g.Grade as "Grade", g.Description as "Description", g.Outcome as "Outcome", g.Sequence as "Sequence",'
        || ' g.PerformancePoints::numeric as "PerformancePoints", g.Level1Threshold::numeric as "Level1Threshold",'
        || ' g.Level2Threshold::numeric as "Level2Threshold", g.Level3Threshold::numeric as "Level3Threshold",'
        || ' g.EffectiveDate as "EffectiveDate", g.EffectiveEndDate as "EffectiveEndDate", g.Owner as "Owner"'
        || ' from QualificationElementGrades g join QualificationElements q on q.QualificationElementId = g.QualificationElementId'
        || ' where q.AwardingOrganisationCentreId = $1 and q.QualificationElementId = $2';
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || grid_filter(p_where) into v_total
        using p_awardingorganisationcentreid, p_qequalificationelementid;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || grid_filter(p_where) || grid_tail(p_orderby, '"Grade" asc', p_page, p_size)
        using p_awardingorganisationcentreid, p_qequalificationelementid;
end $$;

-- usp_SelectQEAdditionalDataList [GRID] @qualificationElementId, @awardingOrganisationCentreId, @TotalCount OUT,
-- @OrderBy, @GridWhereClause, @PageNumber, @PageSize, @SeriesLabel (quotes doubled) -> QEAdditionalData: the QE's availabilities
create function usp_SelectQEAdditionalDataList(p_qualificationelementid integer, p_awardingorganisationcentreid integer,
        p_totalcount bigint, p_orderby text, p_where text, p_page integer, p_size integer, p_serieslabel text)
returns table ("QeaEffectiveStartDateTime" timestamp, "QeaEffectiveEndDateTime" timestamp, "SeriesLabel" text, "QEAvailabilityId" integer)
language plpgsql as $$
declare
    v_sql text := 'select v.QeaEffectiveStartDateTime as "QeaEffectiveStartDateTime", v.QeaEffectiveEndDateTime as "QeaEffectiveEndDateTime",'
        || ' v.SeriesLabel as "SeriesLabel", v.QEAvailabilityId as "QEAvailabilityId"'
        || ' from QEAvailabilities v join QualificationElements q on q.QualificationElementId = v.QualificationElementId'
        || ' where q.AwardingOrganisationCentreId = $1 and q.QualificationElementId = $2'
        || case when coalesce(p_serieslabel, '') = '' then '' else ' and v.SeriesLabel = ''' || p_serieslabel || '''' end;
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || grid_filter(p_where) into v_total
        using p_awardingorganisationcentreid, p_qualificationelementid;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || grid_filter(p_where)
        || grid_tail(p_orderby, '"QeaEffectiveStartDateTime" desc', p_page, p_size) using p_awardingorganisationcentreid, p_qualificationelementid;
end $$;

-- usp_SelectQEAdditionalDataKeyEventList [GRID] @qualificationElementId, @awardingOrganisationCentreId, @TotalCount OUT,
-- @OrderBy, @GridWhereClause, @PageNumber, @PageSize, @AvailabilityId -> QEAdditionalDataKeyEvent
create function usp_SelectQEAdditionalDataKeyEventList(p_qualificationelementid integer, p_awardingorganisationcentreid integer,
        p_totalcount bigint, p_orderby text, p_where text, p_page integer, p_size integer, p_availabilityid integer)
returns table ("QeaEffectiveStartDateTime" timestamp, "KeyEventName" text, "KeyEventStartDateTime" timestamp,
               "KeyEventEndDateTime" timestamp, "KeyEventAdditionalText" text, "TimePeriodType" text)
language plpgsql as $$
declare
    v_sql text := 'select v.QeaEffectiveStartDateTime as "QeaEffectiveStartDateTime", k.KeyEventName as "KeyEventName",'
        || ' k.KeyEventStartDateTime as "KeyEventStartDateTime", k.KeyEventEndDateTime as "KeyEventEndDateTime",'
        || ' k.KeyEventAdditionalText as "KeyEventAdditionalText", k.TimePeriodType as "TimePeriodType"'
        || ' from QEAvailabilityKeyEvents k join QEAvailabilities v on v.QEAvailabilityId = k.QEAvailabilityId'
        || ' join QualificationElements q on q.QualificationElementId = v.QualificationElementId'
        || ' where q.AwardingOrganisationCentreId = $1 and q.QualificationElementId = $2 and v.QEAvailabilityId = $3';
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || grid_filter(p_where) into v_total
        using p_awardingorganisationcentreid, p_qualificationelementid, p_availabilityid;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || grid_filter(p_where)
        || grid_tail(p_orderby, '"KeyEventStartDateTime" asc', p_page, p_size)
        using p_awardingorganisationcentreid, p_qualificationelementid, p_availabilityid;
end $$;

-- usp_SelectQEAdditionalDataKeyEventFeeList [GRID], parameters as usp_SelectQEAdditionalDataKeyEventList -> QEAdditionalDataKeyEventFee
create function usp_SelectQEAdditionalDataKeyEventFeeList(p_qualificationelementid integer, p_awardingorganisationcentreid integer,
        p_totalcount bigint, p_orderby text, p_where text, p_page integer, p_size integer, p_availabilityid integer)
returns table ("KeyEventName" text, "QEFeeCategoryType" text, "FeePeriodTitle" text, "FeePeriodStartDateTime" timestamp,
               "FeePeriodEndDateTime" timestamp, "FeeAmount" numeric, "FeeAdditionalText" text)
language plpgsql as $$
declare
    v_sql text := 'select k.KeyEventName as "KeyEventName", f.QEFeeCategoryType as "QEFeeCategoryType", f.FeePeriodTitle as "FeePeriodTitle",'
        || ' f.FeePeriodStartDateTime as "FeePeriodStartDateTime", f.FeePeriodEndDateTime as "FeePeriodEndDateTime",'
        || ' f.FeeAmount::numeric as "FeeAmount", f.FeeAdditionalText as "FeeAdditionalText"'
        || ' from QEAvailabilityKeyEventFees f join QEAvailabilityKeyEvents k on k.QEAvailabilityKeyEventId = f.QEAvailabilityKeyEventId'
        || ' join QEAvailabilities v on v.QEAvailabilityId = k.QEAvailabilityId'
        || ' join QualificationElements q on q.QualificationElementId = v.QualificationElementId'
        || ' where q.AwardingOrganisationCentreId = $1 and q.QualificationElementId = $2 and v.QEAvailabilityId = $3';
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || grid_filter(p_where) into v_total
        using p_awardingorganisationcentreid, p_qualificationelementid, p_availabilityid;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || grid_filter(p_where)
        || grid_tail(p_orderby, '"FeePeriodStartDateTime" asc', p_page, p_size)
        using p_awardingorganisationcentreid, p_qualificationelementid, p_availabilityid;
end $$;

-- usp_SelectQEGradeBoundaryList [GRID] @qualificationElementId, @awardingOrganisationCentreId, @AvailabilityId, @OrderBy,
-- @GridWhereClause, @PageNumber, @PageSize, @TotalCount OUT -> GradeBoundary
create function usp_SelectQEGradeBoundaryList(p_qualificationelementid integer, p_awardingorganisationcentreid integer,
        p_availabilityid integer, p_orderby text, p_where text, p_page integer, p_size integer, p_totalcount bigint)
returns table ("QEAvailabilityMaximumMarkId" integer, "QEAMaxMarkGradeBoundaryId" integer, "AwardingOrganisationCentreId" integer,
               "QualificationElementId" integer, "QEOutcomeValueType" text, "QEGrade" text, "GradeBoundaryLowerLimit" integer)
language plpgsql as $$
declare
    v_sql text := 'select x.QEAvailabilityMaximumMarkId as "QEAvailabilityMaximumMarkId", b.QEAMaxMarkGradeBoundaryId as "QEAMaxMarkGradeBoundaryId",'
        || ' q.AwardingOrganisationCentreId as "AwardingOrganisationCentreId", q.QualificationElementId as "QualificationElementId",'
        || ' x.QEOutcomeValueType as "QEOutcomeValueType", b.QEGrade as "QEGrade", b.GradeBoundaryLowerLimit as "GradeBoundaryLowerLimit"'
        || ' from QEAMaxMarkGradeBoundaries b join QEAvailabilityMaximumMarks x on x.QEAvailabilityMaximumMarkId = b.QEAvailabilityMaximumMarkId'
        || ' join QEAvailabilities v on v.QEAvailabilityId = x.QEAvailabilityId'
        || ' join QualificationElements q on q.QualificationElementId = v.QualificationElementId'
        || ' where q.AwardingOrganisationCentreId = $1 and q.QualificationElementId = $2 and v.QEAvailabilityId = $3';
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || grid_filter(p_where) into v_total
        using p_awardingorganisationcentreid, p_qualificationelementid, p_availabilityid;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || grid_filter(p_where)
        || grid_tail(p_orderby, '"QEOutcomeValueType" asc, "QEGrade" asc', p_page, p_size)
        using p_awardingorganisationcentreid, p_qualificationelementid, p_availabilityid;
end $$;

-- usp_SelectQEMaximumMarksList [GRID], parameters as usp_SelectQEGradeBoundaryList -> MaximumMarks
create function usp_SelectQEMaximumMarksList(p_qualificationelementid integer, p_awardingorganisationcentreid integer,
        p_availabilityid integer, p_orderby text, p_where text, p_page integer, p_size integer, p_totalcount bigint)
returns table ("QEAvailabilityMaximumMarkId" integer, "AwardingOrganisationCentreId" integer, "QualificationElementId" integer,
               "QEOutcomeValueType" text, "QEAvailabilityMaximumMark" integer)
language plpgsql as $$
declare
    v_sql text := 'select x.QEAvailabilityMaximumMarkId as "QEAvailabilityMaximumMarkId",'
        || ' q.AwardingOrganisationCentreId as "AwardingOrganisationCentreId", q.QualificationElementId as "QualificationElementId",'
        || ' x.QEOutcomeValueType as "QEOutcomeValueType", x.QEAvailabilityMaximumMark as "QEAvailabilityMaximumMark"'
        || ' from QEAvailabilityMaximumMarks x join QEAvailabilities v on v.QEAvailabilityId = x.QEAvailabilityId'
        || ' join QualificationElements q on q.QualificationElementId = v.QualificationElementId'
        || ' where q.AwardingOrganisationCentreId = $1 and q.QualificationElementId = $2 and v.QEAvailabilityId = $3';
    v_total bigint;
begin
    execute 'select count(*) from (' || v_sql || ') T' || grid_filter(p_where) into v_total
        using p_awardingorganisationcentreid, p_qualificationelementid, p_availabilityid;
    perform set_config('out.totalcount', v_total::text, false);
    return query execute 'select * from (' || v_sql || ') T' || grid_filter(p_where)
        || grid_tail(p_orderby, '"QEOutcomeValueType" asc', p_page, p_size)
        using p_awardingorganisationcentreid, p_qualificationelementid, p_availabilityid;
end $$;
