using System.Diagnostics.CodeAnalysis;

namespace ELRALIN.Global
{
    /// <summary>
    /// Valid Incoming TransactionType
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification = "Not a flag")]
    public enum ValidIncomingTransactionType
    {
        /// <summary>
        /// ManageRequestProductCatalogue
        /// </summary>
        ManageRequestProductCatalogue,

        /// <summary>
        /// ProcessProductCatalogue
        /// </summary>
        ProcessProductCatalogue,

        /// <summary>
        /// ProcessProductCatalogueStatic
        /// </summary>
        ProcessProductCatalogueStatic,

        /// <summary>
        /// ProcessProductCatalogueInstance
        /// </summary>
        ProcessProductCatalogueInstance,

        /// <summary>
        /// ProcessOutOfSequenceMessageNotification
        /// </summary>
        ProcessOutOfSequenceMessageNotification, 

        /// <summary>
        /// ProcessNonConformingMessageNotification
        /// </summary>
        //// ReSharper disable InconsistentNaming
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NonConforming")]
        ProcessNonConformingMessageNotification,
        //// ReSharper restore InconsistentNaming

        /// <summary>
        /// OnDemandAwardingBodyStatusActuals
        /// </summary>
        OnDemandAwardingBodyStatusActuals,

        /// <summary>
        /// OnDemandAwardingBodyStatusRequests
        /// </summary>
        OnDemandAwardingBodyStatusRequests
    }
}
