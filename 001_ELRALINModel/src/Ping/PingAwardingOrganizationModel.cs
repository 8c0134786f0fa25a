/*
 * Holds one awarding organisation's ping result, with the feedback and timestamp kept as strings.
 */
namespace ELRALIN.Model.Ping
{
    public class PingAwardingOrganizationModel
    {
        public string Name { get; set; }
        public int AwardingOrganisationDetailId { get; set; }
        public string AONumber { get; set; }
        public string Feedback { get; set; }
        public string Timestamp { get; set; }
        public int AwardingOrganisationCentreId { get; set; }
    }
}
