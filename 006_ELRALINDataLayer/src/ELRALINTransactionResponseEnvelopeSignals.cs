namespace ELRALIN.DataLayer
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;

    using ELRALIN.DataLayer.Common;
    using ELRALIN.Model;

    /// <summary>
    /// Defines the <see cref="ELRALINTransactionResponseEnvelopeSignal" />
    /// </summary>
    public static class ELRALINTransactionResponseEnvelopeSignals
    {
        /// <summary>
        /// Defines the ELRALINTransactionResponseEnvelopeSignal
        /// </summary>
        /// <param name="elraLinTransactionResponseEnvelopeSignal">The <see cref="ELRALINTransactionResponseEnvelopeSignal"/></param>
        /// <returns>The <see cref="int"/></returns>
        public static int InsertELRALINTransactionResponseEnvelope(ELRALINTransactionResponseEnvelopeSignal elraLinTransactionResponseEnvelopeSignal)
        {
            // The method name says envelope, but it inserts a signal row linked to an existing
            // envelope id. The null check guards that argument.
            if (elraLinTransactionResponseEnvelopeSignal == null)
            {
                throw new ArgumentNullException("elraLinTransactionResponseEnvelopeSignal");
            }

            //do the actual call here.
            using (var context = new ELRALINEntities())
            {
                // ELRALINTransactionResponseEnvelopeID must refer to an envelope row that is already
                // stored, so the envelope is inserted first.
                var sqlParam = new List<SqlParameter>
                                                         {
                                                             new SqlParameter("@ELRALINTransactionResponseEnvelopeID", elraLinTransactionResponseEnvelopeSignal.ELRALINTransactionResponseEnvelopeId),
                                                             new SqlParameter("@SignalResponseMasterID", elraLinTransactionResponseEnvelopeSignal.SignalResponseMasterId),
                                                             new SqlParameter("@AwardingOrganisationCentreID", elraLinTransactionResponseEnvelopeSignal.AwardingOrganisationCentreId),
                                                             new SqlParameter("@SchoolId", elraLinTransactionResponseEnvelopeSignal.SchoolId)
                                                         };

                // The returned id is what signal errors pass as
                // ELRALINTransactionResponseEnvelopeSignalID.
                return BaseDataAccess.Insert<int>(context, "usp_Insert_ELRALINTransactionResponseEnvelopeSignals", sqlParam);
            }
        }
    }
}
