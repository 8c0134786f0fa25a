/*
 * Names the transaction kinds the framework distinguishes, from ping and product catalogue
 * handling to pull requests and message notifications.
 */
namespace ELRALIN.Framework.TransactionInformation
{
    //ELRALIN Transactions
    public enum ELRALINTransactionName
    {
        Ping,
        ProcessRequestProductCatalogue,
        ProcessELRALINCentreSetup,
        ManageProductCatalogue,
        ManageProductCatalogueStatic,
        ManageProductCatalogueInstance,
        PullRequest,

        ProcessOutOfSequenceMessageNotification,
        ProcessNonConformingMessageNotification
    }
}
