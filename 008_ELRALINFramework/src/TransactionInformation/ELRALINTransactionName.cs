namespace ELRALIN.Framework.TransactionInformation
{
    //ELRALIN Transactions
    // The second names are other names of the same transaction; ToString must give the first
    // name (it goes on the wire), so each is declared where the runtime's name lookup finds the
    // first name: after it for 1 and 8, before it for 3 to 7.
    public enum ELRALINTransactionName
    {
        Ping = 0,
        ProcessRequestProductCatalogue = 1,
        InitialProductCatalogueProcessing = ProcessRequestProductCatalogue,
        ProcessELRALINCentreSetup = 2,
        InitialProductCatalogue = ManageProductCatalogue,
        ManageProductCatalogue = 3,
        InitialStaticProductCatalogue = ManageProductCatalogueStatic,
        ManageProductCatalogueStatic = 4,
        InitialInstanceProductCatalogue = ManageProductCatalogueInstance,
        ManageProductCatalogueInstance = 5,
        Poll = PullRequest,
        PullRequest = 6,

        OutSequenceProcessing = ProcessOutOfSequenceMessageNotification,
        ProcessOutOfSequenceMessageNotification = 7,
        ProcessNonConformingMessageNotification = 8,
        FeedbackMessageProcessingAndInitialProductCatalogue = ProcessNonConformingMessageNotification
    }
}
