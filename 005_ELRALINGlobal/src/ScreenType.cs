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
        Widget
    }
}
