/*
 * Holds one awarding organisation's polling settings: its endpoint, id, name and frequency,
 * alongside the running Task and its paired CancellationTokenSource.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ELRALIN.Model
{
  public class ActiveAwardingOrganization
    {
      public string EndPoint { get; set; }

      public int AwardingOrganisationId { get; set; }

      public string AoName { get; set; }

      public int Frequency { get; set; }

      public Task Pulling { get; set; }

      public CancellationTokenSource Cancellation { get; set; }
    }
}
