namespace ELRALIN.Global
{
   /// <summary>
    /// Enum having list of screen types.
    /// </summary>
    public enum ScreenType
    {
        /// <summary>
        /// General
        /// </summary>
        General = 1000,

        /// <summary>
        /// Component
        /// </summary>
        Component,

        /// <summary>
        /// Ping
        /// </summary>
        Ping,

        /// <summary>
        /// Pull Request
        /// </summary>
        PullRequest ,
       
        /// <summary>
        /// Sent EDI
        /// </summary>
        SentEdi ,
       
        /// <summary>
        /// Log On
        /// </summary>
        LogOn ,
       
        /// <summary>
        /// View Users
        /// </summary>
        ViewUsers ,
       
        /// <summary>
        /// Add User
        /// </summary>
        AddUser ,
       
        /// <summary>
        /// Home
        /// </summary>
        Home ,
       
        /// <summary>
        /// Forgot Password
        /// </summary>
        ForgotPassword ,
       
        /// <summary>
        /// Import Centre Certificate
        /// </summary>
        ImportCentreCertificate ,
       
        /// <summary>
        /// Transactions
        /// </summary>
        Transactions ,
       
        /// <summary>
        /// View Product Catalogue
        /// </summary>
        ViewProductCatalogue ,
       
        /// <summary>
        /// Import Product Catalogue
        /// </summary>
        ImportProductCatalogue ,
       
        /// <summary>
        /// Windows Service Transactions
        /// </summary>
        WindowServiceTransactions ,
       
        /// <summary>
        /// Select School
        /// </summary>
        SelectSchool ,
       
        /// <summary>
        /// Application Configuration
        /// </summary>
        ApplicationConfiguration,
       
        /// <summary>
        /// Change Password
        /// </summary>
        ChangePassword,
       
        /// <summary>
        /// School Application Configuration
        /// </summary>
        SchoolApplicationConfiguration,
       
        /// <summary>
        /// Business Error Log
        /// </summary>
        BusinessErrorLog,
       
        /// <summary>
        /// Audit Log
        /// </summary>
        AuditLog,
       
        /// <summary>
        /// Transaction Log
        /// </summary>
        TransactionLog,
       
        /// <summary>
        /// Edit Sequence
        /// </summary>
        EditSequence,
       
        /// <summary>
        /// Poll Now
        /// </summary>
        PollNow,
       
        /// <summary>
        /// Edit User
        /// </summary>
        EditUser,
       
        /// <summary>
        /// View And Resend
        /// </summary>
        ViewAndResend,
       
        /// <summary>
        /// Edit Incoming Sequence Number
        /// </summary>
        EditIncomingSequenceNumber,

        /// <summary>
        /// Widget
        /// </summary>
        Widget,

        // Names the callers use for the screens above; each one shares the value of the screen it
        // means, since the value is stored as the screen master id.
        ELRALINWebLogin = LogOn,
        Login = LogOn,
        ELRALINWebForgotPassword = ForgotPassword,
        ELRALINWebChangePassword = ChangePassword,
        ConfirmMessage = ChangePassword,
        A2CHOME = Home,
        ProductCatalogue = ViewProductCatalogue,
        SystemConfig = ApplicationConfiguration,
        SuperUserScreen = ApplicationConfiguration,
        SchoolConfig = SchoolApplicationConfiguration,
        ELRALINAuditLog = AuditLog,
        AuditLogErrorlogs = BusinessErrorLog,
        AuditLogTransactions = TransactionLog,
        FileDetails = TransactionLog,
        ELRALINAccounts = EditSequence,
        EditAODetails = EditSequence,
        A2IMPORTCENTERCERTIFICATE = ImportCentreCertificate,
        AwardingOrganisationCentres = ImportCentreCertificate,
        A2PING = Ping,
        PingAwardingBody = Ping,
        A2POLL = PollNow,
        PollAwardingBody = PollNow,
        SchoolUserIndex = ViewUsers,
        ManageSchoolUser = ViewUsers,
        SchoolUserAddEdit = AddUser,
        AddSchoolUser = AddUser,
        SchoolUserEdit = EditUser,
        ViewAndResendTransaction = ViewAndResend,
        PullMessage = PullRequest,
        ClientFrameWork = Component,
        ASQ_WEBSITE_AO_HISTORIC_ADMIN_PAYMENTS_PAGE = Component,
        AwardingBodyApplication = SentEdi,
        ELRALINAwardingOrganisations = Transactions,
        AutomatedBackGroundService = WindowServiceTransactions
    }
}
