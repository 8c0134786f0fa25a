/*
 * Defines the numeric ids of top-level menus (Home=1 up to SetupUsers=8) and of their submenus,
 * which PopulateMenuHelper stores in MenuId and MasterPageMenuId.
 */
namespace ELRALIN.Security
{
    public enum ELRALINMenu
    {
        Home=1,
        SystemConfig,
        SchoolConfig,
        Transactions,
        Catalogue,
        Logs,
        Archive,
        SetupUsers
    }

    public enum ELRALINSubmenu
    {
        SelectSchool=51,
        UploadMISCertificate,
        SchoolConfig,
        /// <summary>
        /// Explicit values skip 54 and 60, so the members after them count on from 55 and 61.
        /// </summary>
        Polling=55,
        MISConfigs,
        AddCentres,
        ImportCentreCertificates,
        TestPingAOs,
        ViewAuditLogs=61,
        ViewTransactionLogs,
        ViewBusinessErrorLogs,
        ViewArchive,
        EditSequenceNumber,
        SubmitELRALINRequest,
        Transactions,
        ViewResend,
        EditIncomingSequenceNumber
    }
}
