/*
 * Keeps one long-running pull loop for each active awarding organisation, and on each cycle asks
 * every configured centre of every linked school for waiting messages. The shared
 * PullMessages.CacheAwardingOrganisation dictionary holds each organisation together with its
 * polling task and cancellation source. RefreshAwardingOrganization adds and updates entries, and
 * CreateThreadPerAo starts a task for each entry that has an endpoint but no task.
 * CancelAwardingOrganizationThread signals entries that are missing from the active list, and
 * RemoveAwardingOrganizationThread drops those whose task has ended as cancelled. Each loop calls
 * PullMessageForSchool, which runs schools in parallel and reaches PullRequest for each centre
 * through PullMessageForCenter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ELRALIN.Configuration;
using ELRALIN.Framework.TransactionInformation;
using ELRALIN.Global;
using ELRALIN.Logging;
using ELRALIN.Model;
using ELRALIN.Resources;
using ELRALIN.Business;

namespace ELRALIN.ClientFramework.Application
{
    /// <summary>
    /// Awarding body PullMessage helper class.
    /// </summary>
    public static class AwardingBodyApplicationPullMessageHelper
    {
        /// <summary>
        /// Refresh awarding organization.
        /// </summary>
        /// <returns>Active list of awarding organization.</returns>
        public static IList<ActiveAwardingOrganization> RefreshAwardingOrganization()
        {
            // Entries are only added or updated here, never removed. An organisation that drops
            // out of the active list stays cached until it is cancelled and cleared by the other
            // methods.
            var listOfActiveAo = PullMessages.GetActiveAwardingOrganisation();
            var cacheAwardingOrganisation = PullMessages.CacheAwardingOrganisation;
            foreach (var ao in listOfActiveAo)
            {
                if (!cacheAwardingOrganisation.Keys.Contains(ao.AwardingOrganisationId))
                {
                    // The poll tasks read the cache, so it is changed only under its lock.
                    lock (cacheAwardingOrganisation)
                    {
                        cacheAwardingOrganisation.Add(ao.AwardingOrganisationId, ao);
                    }
                }
                else
                {
                    // A known organisation's cached object is updated in place, so it keeps its
                    // running task and cancellation source; only the name and frequency are
                    // copied.
                    var awardingOrg = cacheAwardingOrganisation[ao.AwardingOrganisationId];
                    if (!awardingOrg.AoName.Equals(ao.AoName))
                    {
                        awardingOrg.AoName = ao.AoName;
                    }

                    if (!awardingOrg.Frequency.Equals(ao.Frequency))
                    {
                        awardingOrg.Frequency = ao.Frequency;
                    }
                }
            }

            // The returned list is what CancelAwardingOrganizationThread takes to decide which
            // cached entries have retired.
            return listOfActiveAo;
        }

        /// <summary>
        /// Create thread per AO.
        /// </summary>
        public static void CreateThreadPerAo()
        {
            var cacheAwardingOrganisation = PullMessages.CacheAwardingOrganisation;
            foreach (var ao in cacheAwardingOrganisation)
            {
                Action autoPullDelegate = null;
                // Entries without an endpoint get no task and keep a null Pulling. Entries that
                // already have a task are skipped, so a later call starts only organisations that
                // are new.
                if (!string.IsNullOrWhiteSpace(ao.Value.EndPoint))
                {
                    var aoPolling = ao.Value;
                    if (aoPolling.Pulling == null)
                    {
                        CancellationTokenSource cancellationSource = new CancellationTokenSource();
                        CancellationToken cancellationToken = cancellationSource.Token;
                        // The source is kept on the cache entry so that
                        // CancelAwardingOrganizationThread can stop this loop later.
                        aoPolling.Cancellation = cancellationSource;

                        // PullMessagePerAo runs up to its first await and then continues on its
                        // own. The task is stored on the entry, so later calls see the entry as
                        // running.
                        aoPolling.Pulling = AwardingBodyApplicationPullMessageHelper.PullMessagePerAo(ao.Key, cancellationToken);

                        if (autoPullDelegate == null)
                        {
                            // The wrapper waits on the pull task and discards the
                            // AggregateException that Wait raises when that task is cancelled or
                            // faults.
                            autoPullDelegate = new Action(() =>
                            {
                                try
                                {
                                    aoPolling.Pulling.Wait();
                                }
                                catch (AggregateException)
                                {
                                }
                            });
                        }

                        // Because the token is passed in, the wrapper never starts if cancellation
                        // has already been requested.
                        Task.Run(autoPullDelegate, cancellationToken);
                    }
                }
            }
        }

        /// <summary>
        /// Remove awarding organization thread.
        /// </summary>
        public static void RemoveAwardingOrganizationThread()
        {
            var cacheAwardingOrganisation = PullMessages.CacheAwardingOrganisation;
            // Reverse buffers the entries before the loop, so removing from the dictionary inside
            // it does not break the enumeration.
            foreach (var ao in cacheAwardingOrganisation.Reverse())
            {
                var activeAo = ao.Value;
                // An entry added without an endpoint has a null Pulling and is skipped here.
                if (activeAo.Pulling != null && activeAo.Pulling.IsCanceled)
                {
                    // Only a task in the Canceled state is removed, and PullMessagePerAo ends that
                    // way after its token is cancelled. A task that completed normally stays in
                    // the cache.
                    lock (cacheAwardingOrganisation)
                    {
                        cacheAwardingOrganisation.Remove(activeAo.AwardingOrganisationId);
                    }

                    // The entry object is also detached from its disposed task and source by
                    // setting both to null.
                    activeAo.Pulling.Dispose();
                    activeAo.Cancellation.Dispose();
                    activeAo.Pulling = null;
                    activeAo.Cancellation = null;
                }
            }
        }

        /// <summary>
        /// Cancel awarding organization thread.
        /// </summary>
        /// <param name="listOfActiveAo">List of active awarding organization.</param>
        public static void CancelAwardingOrganizationThread(IList<ActiveAwardingOrganization> listOfActiveAo)
        {
            if (listOfActiveAo != null)
            {
                Dictionary<int, ActiveAwardingOrganization> cacheAwardingOrganisation = PullMessages.CacheAwardingOrganisation;
                // Retired organisations are cached entries whose id appears nowhere in the active
                // list. A null list cancels nothing.
                var retireAo = cacheAwardingOrganisation.Values.Where(ca => listOfActiveAo.Count(a => a.AwardingOrganisationId.Equals(ca.AwardingOrganisationId)) == 0);
                foreach (var ao in retireAo)
                {
                    if (cacheAwardingOrganisation.Keys.Contains(ao.AwardingOrganisationId))
                    {
                        var activeAo = cacheAwardingOrganisation[ao.AwardingOrganisationId];
                        if (activeAo.Cancellation != null)
                        {
                            // Cancel only signals. The loop notices at its next check, and
                            // RemoveAwardingOrganizationThread removes the entry once the task has
                            // ended.
                            activeAo.Cancellation.Cancel();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pull message per Awarding Organization.
        /// </summary>
        /// <param name="awardingOrganisationId">Awarding organisation identifier.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Awarding organisation identifier.</returns>
        private static async Task<int> PullMessagePerAo(int awardingOrganisationId, CancellationToken cancellationToken)
        {
            var cacheAwardingOrganisation = PullMessages.CacheAwardingOrganisation;
            // An id that is not in the cache ends the task at once with a normal result, so
            // RemoveAwardingOrganizationThread will never remove that entry.
            if (cacheAwardingOrganisation.ContainsKey(awardingOrganisationId))
            {
                var awardingOrg = cacheAwardingOrganisation[awardingOrganisationId];
                var pollingSeconds = TimeSpan.FromSeconds(awardingOrg.Frequency);

                // The first wait uses the cached Frequency. The delay takes no token, so
                // cancellation is only noticed after a wait ends.
                await Task.Delay(pollingSeconds);
                while (!cancellationToken.IsCancellationRequested)
                {
                    try
                    {
                        AwardingBodyApplicationPullMessageHelper.PullMessageForSchool(awardingOrganisationId);

                        lock (cacheAwardingOrganisation)
                        {
                            awardingOrg = cacheAwardingOrganisation[awardingOrganisationId];
                        }

                        // Later waits use the configured polling interval. That value is also
                        // written back into the cache entry, replacing the frequency set by
                        // RefreshAwardingOrganization.
                        awardingOrg.Frequency = ConfigurationHelper.GetPollingInSecond();
                        pollingSeconds = TimeSpan.FromSeconds(awardingOrg.Frequency);

                        await Task.Delay(pollingSeconds);
                    }
                    catch (Exception ex)
                    {
                        // An exception is logged, and the loop carries on for as long as
                        // cancellation has not been requested.
                        Logger.LogError(ScreenType.PullMessage, ex);
                    }
                }

                if (cancellationToken.IsCancellationRequested)
                {
                    // Throwing here makes the async task end as Canceled, which is the state
                    // RemoveAwardingOrganizationThread looks for.
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }

            return awardingOrganisationId;
        }

        /// <summary>
        /// Pull message for school.
        /// </summary>
        /// <param name="awardingOrganizationId">Awarding organisation identifier.</param>
        /// <returns>Status of pull message.</returns>
        internal static bool PullMessageForSchool(int awardingOrganizationId)
        {
            bool status = true;
            try
            {
                var listOfActiveAoSchool = PullMessages.GetSchoolsByAwardingOrganizationId(awardingOrganizationId);

                // Groups the rows by school. For example, rows (school 5, detail 1), (5, 2) and
                // (7, 1) give {5: [1, 2], 7: [1]}, so schools run in parallel while each school's
                // details run one after another.
                Dictionary<int, IList<SchoolAwardingOrganizationDetail>> distinctSchools = new Dictionary<int, IList<SchoolAwardingOrganizationDetail>>();

                foreach (var item in listOfActiveAoSchool)
                {
                    if (distinctSchools.Keys.Contains(item.ELRALINSchoolId))
                    {
                        distinctSchools[item.ELRALINSchoolId].Add(item);
                    }
                    else
                    {
                        distinctSchools.Add(item.ELRALINSchoolId, new List<SchoolAwardingOrganizationDetail>() { item });
                    }
                }

                // Parallel foreach loop
                Parallel.ForEach(distinctSchools.Keys, CommonUtility.GetParallelOptions, (int schoolId) =>
                {
                    if (distinctSchools.Keys.Contains(schoolId))
                    {
                        var listOfSchool = distinctSchools[schoolId];

                        foreach (var item in listOfSchool)
                        {
                            // CheckPullMessageSync takes a lock for this school and organisation.
                            // When the lock is not granted, that detail is skipped this cycle. The
                            // lock is released in finally, even when the pull throws.
                            if (PullMessages.CheckPullMessageSync(schoolId, awardingOrganizationId))
                            {
                                try
                                {
                                    status = PullMessageForCenter(item.AwardingOrganisationDetailId, schoolId);
                                }
                                finally
                                {
                                    PullMessages.ReleasePullMessageSyncLock(schoolId, awardingOrganizationId);
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // Any exception outside the per-centre handling makes the result false and is
                // logged without a school id.
                status = false;
                Logger.LogError(ScreenType.PullMessage, ex);
            }

            return status;
        }

        /// <summary>
        /// Pull message for center.
        /// </summary>
        /// <param name="awardingOrganisationDetailId">Awarding organisation detail identifier.</param>
        /// <param name="schoolId">School identifier.</param>
        /// <returns>Status of pull message.</returns>
        internal static bool PullMessageForCenter(int awardingOrganisationDetailId, int schoolId)
        {
            bool status = true;
            // Only the first organisation found for the detail id is used, and the centres to pull
            // are those of this school for the same detail id.
            var awardingOrganisation = AwardingOrganisations.SelectAwardingOrganisationList(awardingOrganisationDetailId).FirstOrDefault();
            var listOfCenterForPulling = PullMessages.GetCentresByAwardingOrganizationId(schoolId, awardingOrganisationDetailId);

            foreach (var item in listOfCenterForPulling)
            {
                try
                {
                    // Each centre is tried on its own. A failure sets status to false and is
                    // logged with the school id, and the loop goes on. If no organisation was
                    // found, PullRequest throws ArgumentNullException for every centre, and each
                    // of those is logged this way.
                    PullRequest(awardingOrganisation, item);
                }
                catch (Exception ex)
                {
                    status = false;
                    Logger.LogError(ScreenType.PullMessage, ex, item.ELRALINSchoolId);
                }
            }

            // Nothing is logged when no organisation was found for the detail id, since
            // awardingOrganisation is then null.
            if (awardingOrganisation != null)
            {
                Logger.LogInformation(ScreenType.PullMessage, string.Format(CultureInfo.CurrentCulture, Resource.PullMessageInformationLog, awardingOrganisation.Name, awardingOrganisation.AONumber), schoolId);
            }

            return status;
        }

        /// <summary>
        /// Pulls the request.
        /// </summary>
        /// <param name="awardingOrganisation">Awarding organisation.</param>
        /// <param name="centre">Centre.</param>
        public static void PullRequest(AwardingOrganisation awardingOrganisation, Centre centre)
        {
            if (awardingOrganisation == null)
            {
                throw new ArgumentNullException("awardingOrganisation");
            }

            if (centre == null)
            {
                throw new ArgumentNullException("centre");
            }

            // Opens a pull request transaction with no file name, passing the centre number the
            // organisation assigned.
            TransactionInformation transactionInfomation = AwardingBodyApplicationHelper.AddTransaction(centre.ELRALINSchoolId, centre.CentreId, awardingOrganisation, ELRALINTransactionName.PullRequest.ToString(), ScreenType.PullMessage, centre.CentreNumber, null, centre.AOAssignCentreNumber);
            // An empty StateDescription means the transaction is ready. After the pull, any error
            // the awarding body reports is logged with its own organisation centre id.
            if (string.IsNullOrEmpty(transactionInfomation.elraLinIdentityInformation.StateDescription))
            {
                transactionInfomation.awardingBody.PullRequest();
                if (!string.IsNullOrEmpty(transactionInfomation.awardingBody.IdentityInformation.ErrorMessage))
                {
                    Logger.LogError(ScreenType.PullMessage, transactionInfomation.awardingBody.IdentityInformation.ErrorMessage, centre.ELRALINSchoolId, transactionInfomation.awardingBody.IdentityInformation.AwardingOrganisationCentreId);
                }
            }
            else
            {
                // When the transaction could not start, its ErrorMessage is logged if there is
                // one; otherwise the state description itself is logged.
                string message = string.Empty;
                if (!string.IsNullOrEmpty(transactionInfomation.elraLinIdentityInformation.ErrorMessage))
                {
                    message = transactionInfomation.elraLinIdentityInformation.ErrorMessage;
                }
                else
                {
                    message = transactionInfomation.elraLinIdentityInformation.StateDescription;
                }

                Logger.LogError(ScreenType.PullMessage, message, centre.ELRALINSchoolId, transactionInfomation.elraLinIdentityInformation.AwardingOrganisationCentreId);
            }
        }
    }
}
