using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Globalization;
using System.Linq;
using ELRALIN.DataLayer;
using ELRALIN.Model;
using ELRALIN.Global;
using ELRALIN.Resources;
using ELRALIN.Framework.ApplicationProgramInterface;
using ELRALIN.Logging;
using System.Runtime.InteropServices;
using System.Data;


namespace ELRALIN.Business
{
    /// <summary>
    /// This class will have all the Business Logic related to Outbound Awarding Organisation 
    /// </summary>
    public static class AwardingOrganisationCentres
    {
        /// <summary>
        /// Insert Awarding Organisation Centre Certificate
        /// </summary>
        /// <param name="validationDictionary">It is a reference to IValidationDictionary.</param>
        /// <param name="elraLinSchoolId">The Id identify the the AwardingOrganisationCentres records for the specific company, college or sixthform etc and also identify which database to connect.</param>
        /// <param name="fileName">FileName is the filename user have uploaded.</param>
        /// <param name="certificate">certificate is ABCertificate to be uploaded.</param>
        /// <param name="certificatePassword">Password for certificate</param>
        /// <param name="userId">UserId to be audited with the information.</param>
        /// <param name="roleId">RoleId to be audited with the information.</param>
        public static void InsertAwardingOrganisationCentreCertificate(IValidation validationDictionary, int elraLinSchoolId, string fileName, byte[] certificate, string certificatePassword, Guid userId, ELRALINRole roleId)
        {
            // Errors are reported through the validation dictionary rather than thrown, so it must
            // exist before anything else runs.
            if (validationDictionary == null)
                throw new ArgumentNullException("validationDictionary");

            ABCertificateInfo abCertificate = null;

            #region extract certificate
            try
            {
                abCertificate = new ABCertificateInfo(certificate, certificatePassword);
            }
            catch (CryptographicException cryptographicException)
            {
                // This HRESULT is treated as a wrong password on an otherwise readable
                // certificate. It gets a password-specific message instead of the generic
                // invalid-file one.
                if (Marshal.GetHRForException(cryptographicException) == -2147024810) // password is incorrect, still certificate is valid
                {
                    validationDictionary.AddError("Password", Resource.ELRALINMessageCertificateIncorrectPassward);
                    Logger.LogError(ScreenType.AwardingOrganisationCentres, cryptographicException, elraLinSchoolId);
                    return;
                }

                // Any other cryptographic failure means the file could not be read as a
                // certificate. Nothing has been written to the database yet.
                validationDictionary.AddError("FileName", Resource.ImportCentreCertificateInvalid);
                Logger.LogError(ScreenType.AwardingOrganisationCentres, cryptographicException, elraLinSchoolId);
                return;
            }
            catch (Exception exception)
            {
                // Non-cryptographic failures while parsing are also reported as an invalid file
                // and logged, not rethrown.
                validationDictionary.AddError("FileName", Resource.ImportCentreCertificateInvalid);

                Logger.LogError(ScreenType.AwardingOrganisationCentres, exception, elraLinSchoolId);
                return;
            }
            #endregion

            // The certificate must name at least one centre and at least one awarding body.
            // Otherwise nothing is inserted and a single error is added.
            if (abCertificate.CentreNumbers.Count() == 0)
            {
                validationDictionary.AddError("FileName", Resource.ELRALINMessageAwardingBodyCentreNotPresent);
                return;
            }

            if (abCertificate.AwardingBodyId.Count() == 0)
            {
                validationDictionary.AddError("FileName", Resource.ELRALINMessageAwardingBodyAONotPresent);
                return;
            }

            // Get certificate expiry date
            DateTime certificateExpiryDate = Convert.ToDateTime(abCertificate.Certificate.GetExpirationDateString(), CultureInfo.CurrentCulture);

            IList<InsertedAwardingOrganisationCentre> insertedAwardingOrganisationCentreList = null;

            DataTable awardingOrganisationCentreList = null;
            DataTable awardingOrganisationCentreAoIdList = null;

            try
            {
                // Both tables use a single "Item" string column. They are handed to the data layer
                // as lists of values, one row per centre number or awarding body id.
                awardingOrganisationCentreAoIdList = new DataTable();
                awardingOrganisationCentreList = new DataTable();

                // The invariant locale keeps the table's formatting and comparison independent of
                // the server culture.
                awardingOrganisationCentreAoIdList.Locale = CultureInfo.InvariantCulture;
                awardingOrganisationCentreList.Locale = CultureInfo.InvariantCulture;

                AwardingOrganisationCentreCertificate awardingOrganisationCentreCertificate = new AwardingOrganisationCentreCertificate();
                awardingOrganisationCentreCertificate.ELRALINSchoolId = elraLinSchoolId;
                awardingOrganisationCentreCertificate.CertificateFileName = fileName;
                awardingOrganisationCentreCertificate.CertificatePassword = certificatePassword;
                awardingOrganisationCentreCertificate.AOCentreCertificate = certificate;

                awardingOrganisationCentreList.Columns.Add(new DataColumn("Item", typeof(string)));

                for (int counter = 0; counter < abCertificate.CentreNumbers.Count(); counter++)
                {
                    awardingOrganisationCentreList.Rows.Add(abCertificate.CentreNumbers[counter]);
                }

                awardingOrganisationCentreCertificate.CentreNumberList = awardingOrganisationCentreList;

                awardingOrganisationCentreAoIdList.Columns.Add(new DataColumn("Item", typeof(string)));

                for (int counter = 0; counter < abCertificate.AwardingBodyId.Count(); counter++)
                {
                    awardingOrganisationCentreAoIdList.Rows.Add(abCertificate.AwardingBodyId[counter]);
                }

                awardingOrganisationCentreCertificate.AwardingBodyIdList = awardingOrganisationCentreAoIdList;
                awardingOrganisationCentreCertificate.CertificateExpiryDate = certificateExpiryDate;

                // Returns one entry per centre or awarding body actually stored. The entries are
                // flagged by IsCentre, and ValidateInsertedCertificate compares them against the
                // certificate.
                insertedAwardingOrganisationCentreList = DataLayer.AwardingOrganisationCentres.InsertAwardingOrganisationCentreCertificate(awardingOrganisationCentreCertificate);
            }
            catch
            {
                throw;
            }
            finally
            {
                // Both tables are created as the first step inside the try, so they are normally
                // non-null here. They are no longer needed once the insert has returned.
                awardingOrganisationCentreList.Dispose();
                awardingOrganisationCentreAoIdList.Dispose();
            }

            // Runs only after a successful insert. A data layer exception propagates to the caller
            // without any validation messages.
            ValidateInsertedCertificate(validationDictionary, abCertificate, insertedAwardingOrganisationCentreList, elraLinSchoolId, userId, roleId);
        }

        /// <summary>
        /// Validate Inserted Certificate
        /// </summary>
        /// <param name="validationDictionary">It is a reference to IValidationDictionary.</param>
        /// <param name="abCertificateInfo">Certificate information extracted from the uploaded certificate.</param>
        /// <param name="insertedAwardingOrganisationCentreList">Centres and awarding organisations inserted for the certificate.</param>
        /// <param name="schoolId">School Id to be audited with the information.</param>
        /// <param name="userId">UserId to be audited with the information.</param>
        /// <param name="roleId">RoleId to be audited with the information.</param>
        private static void ValidateInsertedCertificate(IValidation validationDictionary, ABCertificateInfo abCertificateInfo, IList<InsertedAwardingOrganisationCentre> insertedAwardingOrganisationCentreList, int? schoolId, Guid userId, ELRALINRole roleId)
        {
            // Compares what the certificate claimed with what the database accepted. It adds a
            // success message plus separate errors for unmatched centres and unmatched awarding
            // bodies.
            if (insertedAwardingOrganisationCentreList == null)
                throw new ArgumentNullException("insertedAwardingOrganisationCentreList");

            if (abCertificateInfo == null)
                throw new ArgumentNullException("abCertificateInfo");

            if (validationDictionary == null)
                throw new ArgumentNullException("validationDictionary");

            // The result list mixes centres and awarding bodies. IsCentre splits it, and Name
            // holds the number shown to the user.
            List<string> insertedCentreNumbers = insertedAwardingOrganisationCentreList.Where(c => c.IsCentre == true).Select(c => c.Name).ToList();
            List<string> insertedAWNumbers = insertedAwardingOrganisationCentreList.Where(c => c.IsCentre == false).Select(c => c.Name).ToList();

            //validate caCentreNumberList with centreNolist
            List<string> invalidCentreCollection = abCertificateInfo.CentreNumbers.Except(insertedCentreNumbers).ToList();
            //validate remaining collection with assigned number list.
            invalidCentreCollection = invalidCentreCollection.Except(insertedAwardingOrganisationCentreList.Where(c => c.IsCentre == true).Select(c => c.AOAssignNumber)).ToList();

            //validate caAwardingOrgIdList with AWNoList
            List<string> invalidAwCollection = abCertificateInfo.AwardingBodyId.Except(insertedAWNumbers).ToList();

            // Do not merge the messages, it is requirement

            if (insertedCentreNumbers.Count > 0 && insertedAWNumbers.Count > 0)
            {
                // The success entry is added under the "Success" key through AddError, so callers
                // must read that key separately from the real errors. It is written only when both
                // at least one centre and at least one body were inserted.
                String message = string.Format(CultureInfo.InvariantCulture, Resource.ImportCentreCertificateSuccess, string.Join(",", insertedCentreNumbers), string.Join(",", insertedAWNumbers));
                validationDictionary.AddError("Success", message);
                Logger.LogInformation(ScreenType.AwardingOrganisationCentres, message, schoolId, userId, roleId);
            }

            // Invalid centres and invalid bodies stay as separate messages and are not combined,
            // even when both occur.
            if (invalidCentreCollection.Count > 0)
                validationDictionary.AddError("FileName", string.Format(CultureInfo.InvariantCulture, Resource.ImportCentreCertificateCenterNotValid, string.Join(",", invalidCentreCollection.ToArray())));

            if (invalidAwCollection.Count > 0)
                validationDictionary.AddError("FileName", string.Format(CultureInfo.InvariantCulture, Resource.ImportCentreCertificateAwardingBodyNotValid, string.Join(",", invalidAwCollection.ToArray())));

        }
        /// <summary>
        ///  This function will return all the Matched  AwardingOrganisationCentre record from database for given awardingOrganisationDetailId and centreId.
        /// </summary>
        /// <param name="elraLinSchoolId">Filters the Result by elraLinSchoolId</param>
        /// <param name="centreId">Filters the result by centreId.</param>
        /// <param name="awardingOrganisationDetailId">Filter result by awardingOrganisationDetailId.</param>
        /// <returns>Returns AwardingOrganisationCentresByUniqueKeyWithAOCentre using uniquekey constraint.</returns> 
        public static AwardingOrganisationCentresByUniqueKeyWithAOCentre SelectByUniqueWithAOCentre(int elraLinSchoolId, int centreId, int awardingOrganisationDetailId)
        {
            // This is a thin pass-through. Uniqueness is on school, centre and awarding
            // organisation detail together.
            return DataLayer.AwardingOrganisationCentres.SelectByUniqueWithAOCentre(elraLinSchoolId, centreId, awardingOrganisationDetailId);
        }

        /// <summary>
        ///  This function will return the record from database for given elraLinSchoolId and awardingOrganisationCentreId. See in Message Inbox Details
        /// </summary>
        /// <param name="elraLinSchoolId">The Id specify the the AwardingOrganisationCentres records for the specific school and which database to connect.</param>
        /// <param name="awardingOrganisationCentreId">Filters the result set by this criteria.</param>
        /// <returns>Returns AwardingOrganisationCentresWithCentreAODetail.</returns> 
        public static AwardingOrganisationCentresWithCentreAODetail SelectByAwardingOrganisationCentreId(int elraLinSchoolId, int awardingOrganisationCentreId)
        {
            // This is a thin pass-through keyed by school and awarding organisation centre id.
            return DataLayer.AwardingOrganisationCentres.SelectByAwardingOrganisationCentreId(elraLinSchoolId, awardingOrganisationCentreId);
        }

        /// <summary>
        /// Select By Awarding Organization List
        /// </summary>
        /// <param name="awardingOrganisationCentreIdList">Filters the Result by awardingOrganisationCentreIdList</param>
        /// <param name="schoolId">Filter the result by schoolId</param>
        /// <returns>Returns AwardingOrganisationCentresWithCentreAODetail list.</returns>
        public static IList<AwardingOrganisationCentresWithCentreAODetail> SelectByAwardingOrganisationCentreIdList(IList<int> awardingOrganisationCentreIdList, int schoolId)
        {
            // The list is passed on as given. What happens with an empty or null list is decided
            // by the data layer.
            return DataLayer.AwardingOrganisationCentres.SelectByAwardingOrganisationCentreIdList(awardingOrganisationCentreIdList, schoolId);
        }

        /// <summary>
        /// Select Awarding Organisation Centre List
        /// </summary>
        /// <param name="awardingOrganisationCentresModel">Filters the results based on awardingOrganisationCentresModel</param>
        /// <returns>Returns IList<AwardingOrganisationCentresSelectModel>.</returns>
        public static IList<AwardingOrganisationCentresSelectModel> SelectAwardingOrganisationCentreList(AwardingOrganisationCentresModel awardingOrganisationCentresModel)
        {
            // The model carries all the filters and is passed on unchanged.
            return DataLayer.AwardingOrganisationCentres.SelectAwardingOrganisationCentreList(awardingOrganisationCentresModel);
        }

        /// <summary>
        ///  Select Awarding Organisation Centre Last Sequence Number
        /// </summary>
        /// <param name="elraLinSchoolId">Filter the result by elraLinSchoolId.</param>
        /// <param name="awardingOrganisationCentreId">Filter the result by awardingOrganisationCentreId.</param>
        /// <returns>Returns Last Sequence Number</returns>
        public static long SelectAwardingOrganisationCentreLastSequenceNumber(int elraLinSchoolId, int awardingOrganisationCentreId)
        {
            // Returns the last outgoing sequence number as stored for this centre and awarding
            // body pair.
            return DataLayer.AwardingOrganisationCentres.SelectAwardingOrganisationCentreLastSequenceNumber(elraLinSchoolId, awardingOrganisationCentreId);
        }

        /// <summary>
        /// Select Expected And Pending Sequence Number
        /// </summary>
        /// <param name="elraLinSchoolId">Filter result by elraLinSchoolId</param>
        /// <param name="awardingOrganisationCentreId">Filter result by awardingOrganisationCentreId</param>
        /// <returns>Returns the expected and the pending incoming sequence numbers</returns>
        public static Tuple<long, string> SelectExpectedAndPendingIncomingSequenceNumbers(int elraLinSchoolId, int awardingOrganisationCentreId)
        {
            // Item1 is the expected incoming number and Item2 lists the pending ones, as they come
            // from the data layer.
            return DataLayer.AwardingOrganisationCentres.SelectExpectedAndPendingIncomingSequenceNumbers(elraLinSchoolId, awardingOrganisationCentreId);          
        }

        /// <summary>
        /// Update Awarding OrganisationCentre Sequence Number
        /// </summary>
        /// <param name="elraLinSchoolId">It is the unique identifier of the particular company/ school/ college/ universitys </param>
        /// <param name="editSequenceModelSave">filters result by editSequenceModel</param>
        /// <param name="userName">username</param>
        /// <param name="userId">userid</param>
        /// <param name="roleType">role type</param>
        public static void UpdateAwardingOrganisationCentreSequenceNumber(int elraLinSchoolId, EditSequenceModelSave editSequenceModelSave, String userName, Guid? userId = null, ELRALINRole? roleType = null)
        {
            // The model supplies both the ids for the update and the numbers written to the audit
            // log.
            if (editSequenceModelSave == null)
                throw new ArgumentNullException("editSequenceModelSave");

            // The data layer returns the value being replaced, so the audit entry can record both
            // old and new. The update always happens before the log line.
            long oldSequenceNumber = DataLayer.AwardingOrganisationCentres.UpdateAwardingOrganisationCentreSequenceNumber(elraLinSchoolId, editSequenceModelSave.AwardingOrganisationCentreId, editSequenceModelSave.ResetSequenceNumber);

            // Audit text order is user, awarding body number, centre number, old value, new value.
            // It must match the placeholders in EditSequenceNumberAuditLog.
            Logger.LogInformation(ScreenType.EditAODetails, string.Format(CultureInfo.InvariantCulture, Resource.EditSequenceNumberAuditLog, userName, editSequenceModelSave.AwardingOrganisationNumber, editSequenceModelSave.CentreNumber, oldSequenceNumber, editSequenceModelSave.ResetSequenceNumber), elraLinSchoolId, userId, roleType);
        }

        /// <summary>
        /// Update Incoming Message Sequencing Number and Ignore Pending Sequence
        /// </summary>
        /// <param name="schoolId">Parameter to identify which database to connect and which SP/Stored Procedure to call.</param>
        /// <param name="incomingSequenceNumber">contains resetSequenceNumber to be save and ignorePendingMessages bool value</param>
        /// <param name="userName">UserName to audit with the information.</param>
        /// <param name="userId">Identity of the user performing the change.</param>
        /// <param name="roleId">RoleType of the user performing the change.</param>
        public static void UpdateIncomingSequenceNumber(int schoolId, IncomingSequenceNumberSave incomingSequenceNumber, String userName, Guid userId, ELRALINRole roleId)
        {
            // The model supplies the reset value, the ignore-pending flag and the audit fields.
            if (incomingSequenceNumber == null)
                throw new ArgumentNullException("incomingSequenceNumber");

            // Unlike the outgoing reset, the old value is not read back here. The audit uses
            // OldSequenceNumber exactly as supplied by the caller.
            DataLayer.AwardingOrganisationCentres.UpdateIncomingSequenceNumber(schoolId, incomingSequenceNumber.AwardingOrganisationCentreId, incomingSequenceNumber.ResetSequenceNumber, incomingSequenceNumber.IgnorePendingMessages);
            Logger.LogInformation(ScreenType.EditAODetails, string.Format(CultureInfo.InvariantCulture, Resource.EditIncomingSequenceNumberAuditLog, userName, incomingSequenceNumber.AwardingOrganisationNumber, incomingSequenceNumber.CentreNumber, incomingSequenceNumber.OldSequenceNumber, incomingSequenceNumber.ResetSequenceNumber), schoolId, userId, roleId);
        }
    }
}
