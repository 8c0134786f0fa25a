namespace ELRALIN.Global
{
    /// <summary>
    /// The validation failure type for a receive failure
    /// </summary>
    public enum ValidationFailureType
    {
        /// <summary>
        /// No Validation Error
        /// </summary>
        None,

        /// <summary>
        /// Invalid Schema
        /// </summary>
        InvalidSchema,

        /// <summary>
        /// Unrecognised Transaction Name
        /// </summary>
        UnrecognisedTransactionName,

        /// <summary>
        /// Unrecognised Initiator
        /// </summary>
        UnrecognisedInitiator,

        /// <summary>
        /// Unrecognised Receiver
        /// </summary>
        UnrecognisedReceiver,

        /// <summary>
        /// Invalid Data Blocks
        /// </summary>
        InvalidDataBlocks,

        /// <summary>
        /// Same Sequence Number
        /// </summary>
        SameSequenceNumber,

        // Names the incoming message checks use, one for each failure above.
        FileSchemaValidationFailure = InvalidSchema,
        InvalidTransactionNameOrAction = UnrecognisedTransactionName,
        WrongAwardingOrganisationId = UnrecognisedInitiator,
        WrongCentreNumber = UnrecognisedReceiver,
        DataBlocksMismatch = InvalidDataBlocks,
        IncomingSequenceDuplicated = SameSequenceNumber
    }
}
