namespace ELRALIN.ClientFramework.ApplicationProgrammingInterface
{
    using ELRALIN.Global;

    /// <summary> The IdentityInformation wish to output information from the application interface </summary>
    public class IdentityInformation
    {
        /// <summary> 1, batch mode 2, interactive mode or an exception screen shot will be returned to the caller </summary>
        public ScreenType ScreenType { get; set; }

        /// <summary> The database identity for the assigning school or awarding organisation centre </summary>
        public int ELRALINSchoolId { get; set; }

        /// <summary> The database identity that a result file is save against in the database, a populated transaction identity indicates that a result file was saved </summary>
        public int ELRALINTransactionId { get; set; }

        /// <summary> The ELRALIN application transaction name </summary>
        public string ELRALINTransactionName { get; set; }

        /// <summary> The database identity for the result transaction request </summary>
        public int ELRALINTransactionRequestId { get; set; }

        /// <summary> The database identity for the result response request </summary>
        public int ELRALINTransactionResponseId { get; set; }

        /// <summary> The database identity for the result response envelope </summary>
        public int ELRALINTransactionResponseEnvelopeId { get; set; }

        /// <summary> The database identity for the result response envelope signal </summary>
        public int ELRALINTransactionResponseEnvelopeSignalId { get; set; }

        /// <summary> true indicates that the response content is edi, false indicated standard application/xml response content</summary>
        public bool IsEdiMessage { get; set; }

        /// <summary>The Awarding Organisation ELRALIN database identity </summary>
        public int AwardingOrganisationCentreId { get; set; }
        
        /// <summary> Set to true when the school and awarding organisation are the same, false if they are disparate</summary>
        public bool IsAOAssignedCentre { get; set; }

        /// <summary>Awarding Organisation Centre Number of the consuming assigning school, can be the AO or another school</summary>
        public string AONumber { get; set; }

        /// <summary> Awarding Organisation Name of the consuming assigning school, can be the AO or another school</summary>
        public string AOName { get; set; }

        /// <summary> Awarding Organisation A Centre Number, EDI file Id</summary>
        public string CentreNumber { get; set; }

        /// <summary> Expected Edi Reader Values : AO is Awaiting Confirmation or AO ResultSent,AO Updated\Appeal\Word Order\Lan Code etc</summary>
        public string StateDescription { get; set; }
        
        /// <summary>
        /// Populated when the state of the transaction is in a failed state
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// True when the transaction carries a result file; the send methods in ELRALINLightClient
        /// never read or set this flag.
        /// </summary>
        public bool IsResultFile { get; set; }
    }
}
