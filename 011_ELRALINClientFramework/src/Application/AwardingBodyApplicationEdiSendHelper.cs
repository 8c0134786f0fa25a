/*
 * Takes EDI files dropped into per-centre folders under the shared source path, sends each one to
 * the awarding organisation named inside it, and then files it away. ProcessEDIFile checks the
 * folder layout and the centre, keeps an EdiFileInformation record for the length of the attempt,
 * and calls SendFileEdi. SendFileEdi checks the file contents, opens a transaction and sends.
 * Depending on the outcome it calls MoveFileToSent or PermanentMoveFile, or it leaves the file in
 * place when the failure is recorded as not connected. Both move methods put the file under a
 * subfolder named after the centre number, and they log rather than throw when the move fails.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using ELRALIN.Configuration;
using ELRALIN.Framework;
using ELRALIN.Framework.Data;
using ELRALIN.Global;
using ELRALIN.Logging;
using ELRALIN.Model;
using ELRALIN.Resources;
using ELRALIN.Transport.Transport.Messages;
using ELRALIN.Business;

namespace ELRALIN.ClientFramework.Application
{
    /// <summary>
    /// AwardingBodyApplication ediFile sending file helper to the AO.
    /// </summary>
    public static class AwardingBodyApplicationEdiSendHelper
    {
        /// <summary>
        /// Move file to sent folder.
        /// </summary>
        /// <param name="filePath">File path.</param>
        /// <param name="elraLinSchoolId">ELRALIN school identifier.</param>
        /// <param name="centreNumber">Centre number.</param>
        /// <param name="sentFolderPath">Sent folder path.</param>
        /// <param name="awardingOrganisationCentreId">Awarding organisation centre identifier.</param>
        internal static void MoveFileToSent(string filePath, int? elraLinSchoolId, string centreNumber, string sentFolderPath, int? awardingOrganisationCentreId)
        {
            // The target is sentFolderPath, then the centre number folder, then the file name. For
            // example, "D:\Sent", "12345" and "C:\In\12345\a.edi" give "D:\Sent\12345\a.edi".
            string sentFilePath = Path.Combine(sentFolderPath, centreNumber, Path.GetFileName(filePath));
            try
            {
                // CreateDirectory does nothing when the folder already exists, so repeated sends
                // for the same centre need no check first.
                Directory.CreateDirectory(Path.GetDirectoryName(sentFilePath));
                // File.Move throws when the target exists, so an earlier file of the same name is
                // deleted first and the newer file replaces it.
                if (File.Exists(sentFilePath))
                {
                    File.Delete(sentFilePath);
                }

                File.Move(filePath, sentFilePath);
            }
            catch (Exception ex)
            {
                // A failed move is only logged. The file stays where it was, and the caller gets
                // no exception.
                Logger.LogError(ScreenType.AwardingBodyApplication, string.Format(CultureInfo.CurrentCulture, Resource.ELRALINMessageFileCanNotMoveToExceptionFolder, Path.GetFileName(filePath), sentFilePath, ex.GetBaseException().ToString()), elraLinSchoolId, awardingOrganisationCentreId);
            }
        }

        /// <summary>
        /// Permanent move file.
        /// </summary>
        /// <param name="filePath">File path.</param>
        /// <param name="errorMessage">Error message.</param>
        /// <param name="elraLinSchoolId">ELRALIN school identifier.</param>
        /// <param name="centreNumber">Centre number.</param>
        /// <param name="exceptionFolderPath">Exception folder path.</param>
        /// <param name="awardingOrganisationCentreId">Awarding organisation centre identifier.</param>
        internal static void PermanentMoveFile(string filePath, string errorMessage, int? elraLinSchoolId, string centreNumber, string exceptionFolderPath, int? awardingOrganisationCentreId)
        {
            // The reason is logged before the move is tried, so it is recorded even if the move
            // then fails and is logged a second time.
            Logger.LogError(ScreenType.AwardingBodyApplication, string.Format(CultureInfo.CurrentCulture, Resource.ELRALINMessageEDIFileNotProceed, Path.GetFileName(filePath), errorMessage), elraLinSchoolId, awardingOrganisationCentreId);
            // Uses the same layout as the sent folder: exception folder, centre number folder,
            // file name. An empty centre number puts the file directly in the exception folder,
            // because Path.Combine skips empty parts.
            string exceptionFilePath = Path.Combine(exceptionFolderPath, centreNumber, Path.GetFileName(filePath));
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(exceptionFilePath));
                // As with the sent move, any file of the same name already in the exception folder
                // is replaced.
                if (File.Exists(exceptionFilePath))
                {
                    File.Delete(exceptionFilePath);
                }

                File.Move(filePath, exceptionFilePath);
            }
            catch (Exception ex)
            {
                Logger.LogError(ScreenType.AwardingBodyApplication, string.Format(CultureInfo.CurrentCulture, Resource.ELRALINMessageFileCanNotMoveToExceptionFolder, Path.GetFileName(filePath), exceptionFilePath, ex.GetBaseException().ToString()), elraLinSchoolId, awardingOrganisationCentreId);
            }
        }

        /// <summary>
        /// Process ediFile.
        /// </summary>
        /// <param name="file">File.</param>
        /// <param name="awardingOrganisationList">Awarding organisation list.</param>
        internal static void ProcessEDIFile(string file, IList<AwardingOrganisation> awardingOrganisationList)
        {
            // Declared outside the try so that the final catch can attach the school id once the
            // centre has been found.
            Centre centre = null;

            try
            {
                // Accepts only files exactly one folder below combineSourcePath, compared as plain
                // strings. With source "S", the file "S\12345\a.edi" passes, because its folder is
                // "S\12345" and that folder's parent is "S". "S\a.edi" fails the first test, and
                // "S\12345\sub\a.edi" fails the second.
                if (AwardingBodyApplicationHelper.combineSourcePath != Path.GetDirectoryName(file) && AwardingBodyApplicationHelper.combineSourcePath == Directory.GetParent(file).Parent.FullName)
                {
                    // The folder name is taken as the centre number and looked up as a centre
                    // name.
                    string centreNumber = Directory.GetParent(file).Name;
                    centre = Centres.SelectCentreByCentreName(centreNumber);

                    if (centre != null)
                    {
                        // Both values keep their defaults when the insert throws. The finally
                        // block therefore only deletes a record that was actually created, and it
                        // passes on whatever SendFileEdi reported.
                        int edifileInformationId = 0;
                        bool isCancelled = false;
                        try
                        {
                            // The record stores the path relative to the shared EDI root, with
                            // leading and trailing separators trimmed. A result of zero or less
                            // skips the send and leaves the file where it is.
                            edifileInformationId = EdiFileInformations.InsertEdiFileInformation(new EdiFileInformation { FilePath = file.Replace(CommonSetting.Default.SharedPathEDI, string.Empty).Trim(Path.DirectorySeparatorChar) });

                            if (edifileInformationId > 0)
                            {
                                Logger.LogInformation(ScreenType.AwardingBodyApplication, string.Format(CultureInfo.InvariantCulture, Resource.ELRALINMessageSentEDIStartFile, Path.GetFileName(file), Path.GetDirectoryName(file)), centre.ELRALINSchoolId);
                                isCancelled = AwardingBodyApplicationEdiSendHelper.SendFileEdi(file, centre.ELRALINSchoolId, centre.CentreId, centreNumber, awardingOrganisationList, AwardingBodyApplicationHelper.combineExceptionPath, AwardingBodyApplicationHelper.combineDestinationPath);
                            }
                        }
                        catch (SqlException sqlex)
                        {
                            // A SqlException with number 2601 leaves the file untouched in the
                            // source folder. Any other database error sends it to the exception
                            // folder.
                            if (sqlex.Number != 2601)
                            {
                                AwardingBodyApplicationEdiSendHelper.PermanentMoveFile(file, Resource.ELRALINMessageGenericException, centre.ELRALINSchoolId, centreNumber, AwardingBodyApplicationHelper.combineExceptionPath, null);
                            }
                        }
                        catch
                        {
                            AwardingBodyApplicationEdiSendHelper.PermanentMoveFile(file, Resource.ELRALINMessageGenericException, centre.ELRALINSchoolId, centreNumber, AwardingBodyApplicationHelper.combineExceptionPath, null);
                        }
                        finally
                        {
                            // The record exists only for this attempt. It is removed whether the
                            // send succeeded, failed or threw, and isCancelled is passed to the
                            // delete.
                            if (edifileInformationId > 0)
                            {
                                EdiFileInformations.DeleteEdiFileInformation(edifileInformationId, isCancelled);
                            }
                        }
                    }
                    else
                    {
                        // The centre is unknown, so no school id is available and the log entry
                        // carries none.
                        AwardingBodyApplicationEdiSendHelper.PermanentMoveFile(file, string.Format(CultureInfo.InvariantCulture, Resource.ELRALINMessageCentreNotConfiguredException, centreNumber), null, centreNumber, AwardingBodyApplicationHelper.combineExceptionPath, null);
                    }
                }
                else
                {
                    // The centre number here is the folder relative to the source root.
                    // "S\12345\sub\a.edi" gives "12345\sub", so the file keeps that nesting under
                    // the exception folder. A file directly in the root gives an empty value.
                    string centreNumber = Path.GetDirectoryName(file).Replace(AwardingBodyApplicationHelper.combineSourcePath, string.Empty).Trim(Path.DirectorySeparatorChar);
                    // The message writes the expected layout with a literal "{Centre number}"
                    // placeholder, next to the folder where the file was actually found.
                    AwardingBodyApplicationEdiSendHelper.PermanentMoveFile(file, string.Format(CultureInfo.InvariantCulture, Resource.ELRALINMessageInValidEDIFilePlacement, AwardingBodyApplicationHelper.combineSourcePath + @"\" + @"{Centre number}", Path.GetDirectoryName(file)), null, centreNumber, AwardingBodyApplicationHelper.combineExceptionPath, null);
                }
            }
            catch (Exception ex)
            {
                int? schoolId = null;

                if (centre != null)
                {
                    schoolId = centre.ELRALINSchoolId;
                }

                // Anything that escapes the steps above, including a failed centre lookup, is only
                // logged.
                Logger.LogError(ScreenType.AwardingBodyApplication, ex, schoolId);
            }
        }

        /// <summary>
        /// Send ediFile.
        /// </summary>
        /// <param name="filePath">File path.</param>
        /// <param name="elraLinSchoolId">ELRALIN school identifier.</param>
        /// <param name="centreId">Centre identifier.</param>
        /// <param name="centreNumber">Centre number.</param>
        /// <param name="awardingOrganisationList">Awarding organisation list.</param>
        /// <param name="exceptionFolderPath">Exception folder path.</param>
        /// <param name="sentFolderPath">Sent folder path.</param>
        /// <returns>Send edi file status.</returns>
        internal static bool SendFileEdi(string filePath, int elraLinSchoolId, int centreId, string centreNumber, IList<AwardingOrganisation> awardingOrganisationList, string exceptionFolderPath, string sentFolderPath)
        {
            AwardingOrganisation awardingOrganisation = null;
            string errorMessage = string.Empty;
            bool isCancelled = false;
            TransactionInformation transactionInfomation = null;

            if (centreNumber == null)
            {
                errorMessage = Resource.ELRALINMessageCentreNotSpecified;
            }
            else
            {
                try
                {
                    // ExamFile reads the file at filePath. Any exception while reading or sending
                    // is caught below, and its base exception text becomes the error, which routes
                    // the file to the exception folder.
                    var examFile = new ExamFile(filePath);

                    // The checks run in order and stop at the first failure. The file must be
                    // sendable, its own centre number must match the folder's ignoring case, and
                    // its awarding body id must match an AONumber in the list, also ignoring case.
                    if (!examFile.IsAllowedToSend)
                    {
                        errorMessage = string.Format(CultureInfo.InvariantCulture, Resource.ELRALINMessageEDIFileInvalidFormat, centreNumber, examFile.CentreNumber);
                    }
                    else if (!centreNumber.Equals(examFile.CentreNumber, StringComparison.OrdinalIgnoreCase))
                    {
                        errorMessage = string.Format(CultureInfo.InvariantCulture, Resource.ELRALINMessageFileCentreNotMatchWithCentre, centreNumber, examFile.CentreNumber);
                    }
                    else
                    {
                        string awardingBodyId = examFile.AwardingBodyId;
                        // If several organisations share the AONumber, only the first match is
                        // used.
                        awardingOrganisation = awardingOrganisationList.Where(c => c.AONumber.Equals(awardingBodyId, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

                        if (awardingOrganisation == null)
                        {
                            errorMessage = string.Format(CultureInfo.InvariantCulture, Resource.ELRALINMessageAONotConfiguredException, awardingBodyId);
                        }
                        else
                        {
                            // AddTransaction opens a transaction for this centre, organisation and
                            // data type. A non-empty StateDescription on the ELRALIN side means
                            // the transaction could not start, and its ErrorMessage then becomes
                            // the reason.
                            transactionInfomation = AwardingBodyApplicationHelper.AddTransaction(elraLinSchoolId, centreId, awardingOrganisation, examFile.DataType, ScreenType.AwardingBodyApplication, centreNumber, Path.GetFileName(filePath));

                            if (string.IsNullOrEmpty(transactionInfomation.elraLinIdentityInformation.StateDescription))
                            {
                                transactionInfomation.awardingBody.SendFileEdi(filePath, examFile);
                                // After the send, the awarding body's state description is the
                                // result, and only the name of SignalMessageType.Receipt counts as
                                // success.
                                errorMessage = transactionInfomation.awardingBody.IdentityInformation.StateDescription;

                                // Any state other than Receipt counts as a failed send. The more
                                // detailed error message is used when one exists.
                                if (errorMessage != SignalMessageType.Receipt.ToString())
                                {
                                    if (!string.IsNullOrEmpty(transactionInfomation.elraLinIdentityInformation.ErrorMessage))
                                    {
                                        errorMessage = transactionInfomation.elraLinIdentityInformation.ErrorMessage;
                                    }

                                    // InsertCheckEdiFileInformation records the failure against
                                    // the school, using the same relative path form as
                                    // ProcessEDIFile. When it returns false, the attempt is marked
                                    // cancelled: the error is logged here, the message is cleared
                                    // and the file is not moved, so it stays in the source folder.
                                    // When it returns true, the error stands and the file goes to
                                    // the exception folder.
                                    if (!EdiFileNotConnectedInformations.InsertCheckEdiFileInformation(new EdiFileNotConnectedInformation { SchoolId = elraLinSchoolId, FilePath = filePath.Replace(CommonSetting.Default.SharedPathEDI, string.Empty).Trim(Path.DirectorySeparatorChar) }))
                                    {
                                        isCancelled = true;
                                        Logger.LogError(ScreenType.AwardingBodyApplication, string.Format(CultureInfo.InvariantCulture, "{0}: {1}", Path.GetFileName(filePath), errorMessage), elraLinSchoolId, transactionInfomation.elraLinIdentityInformation.AwardingOrganisationCentreId);
                                        errorMessage = string.Empty;
                                    }
                                }
                                else
                                {
                                    // On a receipt, clearing the message sends the file to the
                                    // sent folder below.
                                    errorMessage = string.Empty;
                                }
                            }
                            else
                            {
                                errorMessage = transactionInfomation.elraLinIdentityInformation.ErrorMessage;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    errorMessage = ex.GetBaseException().ToString();
                }

                // The log entries below get the awarding organisation centre id only when the
                // transaction produced a positive one; otherwise they get null.
                int? awardingOrganisationCentreId = null;

                if (transactionInfomation != null && transactionInfomation.elraLinIdentityInformation != null && transactionInfomation.elraLinIdentityInformation.AwardingOrganisationCentreId > 0)
                {
                    awardingOrganisationCentreId = transactionInfomation.elraLinIdentityInformation.AwardingOrganisationCentreId;
                }

                // A cancelled attempt leaves the file in place. An empty message moves the file to
                // the sent folder. Any other message moves it to the exception folder and logs it.
                if (!isCancelled)
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        AwardingBodyApplicationEdiSendHelper.MoveFileToSent(filePath, elraLinSchoolId, centreNumber, sentFolderPath, awardingOrganisationCentreId);
                    }
                    else
                    {
                        AwardingBodyApplicationEdiSendHelper.PermanentMoveFile(filePath, errorMessage, elraLinSchoolId, centreNumber, exceptionFolderPath, awardingOrganisationCentreId);
                    }
                }
            }

            // This is true only in the not-connected case above, and ProcessEDIFile passes it on
            // when it deletes the record.
            return isCancelled;
        }
    }
}
