using System.Threading.Tasks;
using ELRALIN.ClientFramework.Application;

namespace ELRALIN.Service
{
    /// <summary>
    /// The background component's host: runs the awarding-body loops (send queued requests,
    /// send EDI files, pull messages) until the process is stopped.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Task.WaitAll(
                AwardingBodyApplication.SendRpcSpecificInterval(),
                AwardingBodyApplication.PollEdiSpecificInterval(),
                AwardingBodyApplication.StartPullRequest());
        }
    }
}
