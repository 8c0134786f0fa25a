-- ELRALIN database: the reference and seed data without which the application can't be used.
-- Addresses are settings pointing at this machine (127.0.0.1); change them through the screens.

-- Roles = ELRALINRole (005_ELRALINGlobal/src/ELRALINRole.cs).
insert into Roles (RoleId, RoleName) values
    (1, 'Super User'),
    (2, 'School Administrator'),
    (3, 'Exam Officer');

-- One row per ScreenType value (005_ELRALINGlobal/src/ScreenType.cs; the other names are aliases of these).
insert into ScreenMasters (ScreenMasterId, ScreenName) values
    (1000, 'General'), (1001, 'Component'), (1002, 'Ping'), (1003, 'Pull Request'), (1004, 'Sent EDI'),
    (1005, 'Log On'), (1006, 'View Users'), (1007, 'Add User'), (1008, 'Home'), (1009, 'Forgot Password'),
    (1010, 'Import Centre Certificate'), (1011, 'Transactions'), (1012, 'View Product Catalogue'),
    (1013, 'Import Product Catalogue'), (1014, 'Windows Service Transactions'), (1015, 'Select School'),
    (1016, 'Application Configuration'), (1017, 'Change Password'), (1018, 'School Application Configuration'),
    (1019, 'Business Error Log'), (1020, 'Audit Log'), (1021, 'Transaction Log'), (1022, 'Edit Sequence'),
    (1023, 'Poll Now'), (1024, 'Edit User'), (1025, 'View And Resend'), (1026, 'Edit Incoming Sequence Number'),
    (1027, 'Widget');

-- Transaction names passed to usp_Insert_ELRALINTransactions: ELRALINTransactionName members, the EDI
-- data types (ElectronicDataInterchangeFileType) and the incoming transaction names
-- (ValidIncomingTransactionType).
insert into ELRALINTransactionMasters (TransactionName) values
    ('Ping'), ('ProcessRequestProductCatalogue'), ('ProcessELRALINCentreSetup'), ('ManageProductCatalogue'),
    ('ManageProductCatalogueStatic'), ('ManageProductCatalogueInstance'), ('PullRequest'),
    ('ProcessOutOfSequenceMessageNotification'), ('ProcessNonConformingMessageNotification'),
    ('A'), ('E'), ('F'), ('M'), ('R'),
    ('ManageRequestProductCatalogue'), ('ProcessProductCatalogue'), ('ProcessProductCatalogueStatic'),
    ('ProcessProductCatalogueInstance');

-- Signal masters: (int)SignalMessageType (004 Transport/TransportTypes.cs) and the two literals of ImprovedLightClient.
insert into SignalResponseMasters (SignalResponseMasterId, SignalName) values
    (1, 'PullRequest'), (2, 'Receipt'), (3, 'Error'), (1001, 'ErrorEnvelope'), (1002, 'UnrecognisedSignal');

-- The system configuration row (GetMailTemplate dereferences it); values inside the model's ranges.
insert into SystemConfigurations (ELRALINApplicationUrl, ContactEmail, ContactPhoneNumber,
    PickupFileFromEdiFolderInMinutes, SendELRALINRequestInMinutes, PollingInMinutes,
    NoOfDaysToStoreAuditLogs, NoOfDaysToStoreMessages, NoOfDaysToStoreFeedbackMessages, NoOfDaysToStoreBusinessErrorLogs)
values ('http://127.0.0.1:8080/', 'support@elralin.local', '01234567890', 5, 5, 30, 90, 90, 90, 90);

-- The super user's SMTP settings (SchoolId NULL): a local mail catcher (python3 -m smtpd ... 127.0.0.1:2525).
insert into SMTPEmailProviders (SchoolId, HostName, Port, UserName, Password, AuthenticationRequired, FromEmail, EmailChoice)
values (null, '127.0.0.1', 2525, 'elralin', '', false, 'noreply@elralin.local', 0);

-- One school (there is no procedure that creates schools; it gets ELRALINSchoolId 1), its configuration and one centre.
insert into ELRALINSchools (EstablishmentId, EstablishmentName, LAId, LAName)
    values ('9991234', 'ELRALIN Demo School', '999', 'Demo Local Authority');
insert into SchoolConfigurations (SchoolId, ContactEmail, ContactPhoneNumber, NumberOfAttemptCheckForAOConnection)
values (1, 'exams@demo-school.local', '01234567890', 3);
insert into Centres (ELRALINSchoolId, CentreNumber) values (1, '12345');

-- The awarding organisation(s), with their AS4 endpoint at the awarding-body stand-in (default port 18080).
insert into AwardingOrganisations (AONumber, Name)
    values ('01', 'Awarding Organisation 01');
insert into AwardingOrganisationDetails (AwardingOrganisationId, EndPoint, ContactEmail, Description, PhoneNumber)
    values (1, 'http://127.0.0.1:18080/01/', 'contact@ao01.local', 'Awarding Organisation 01 (local stand-in)', '01234567891');

-- ASP.NET membership schema version and application ("/" is SqlMembershipProvider's default applicationName).
insert into aspnet_SchemaVersions (Feature, CompatibleSchemaVersion, IsCurrentVersion) values
    ('common', '1', true), ('membership', '1', true);
insert into aspnet_Applications (ApplicationId, ApplicationName, LoweredApplicationName)
values ('7d1e6a40-3c52-4b8e-9f0a-1c2d3e4f5a60', '/', '/');

-- The initial super user: user name "superuser", first password "Welcome@123" (changed at first log-on).
-- PasswordFormat 1 (Hashed): Password = Base64(SHA1(FromBase64(PasswordSalt) + UTF-16LE(password))).
insert into aspnet_Users (ApplicationId, UserId, UserName, LoweredUserName, LastActivityDate)
values ('7d1e6a40-3c52-4b8e-9f0a-1c2d3e4f5a60', 'c0ffee00-0000-4000-8000-000000000001', 'superuser', 'superuser', utc_now());
insert into aspnet_Membership (ApplicationId, UserId, Password, PasswordFormat, PasswordSalt, Email, LoweredEmail,
    IsApproved, IsLockedOut, CreateDate, LastLoginDate, LastPasswordChangedDate)
values ('7d1e6a40-3c52-4b8e-9f0a-1c2d3e4f5a60', 'c0ffee00-0000-4000-8000-000000000001',
    '/I9NvnhLeGcgK9O2MjP96VSvzrQ=', 1, '8WlAbWXoNEVZW5HZLvoQbA==', 'superuser@elralin.local', 'superuser@elralin.local',
    true, false, utc_now(), utc_now(), utc_now());
insert into UserDetails (UserId, Forename, Surname, SchoolId, IsLicenseKeyUser, IsFirstTimeLogOn)
values ('c0ffee00-0000-4000-8000-000000000001', 'Super', 'User', null, false, true);
insert into UserRoles (UserId, RoleId) values ('c0ffee00-0000-4000-8000-000000000001', 1);
