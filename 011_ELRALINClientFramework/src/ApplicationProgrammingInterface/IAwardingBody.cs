/*
 * Interface for an awarding body endpoint: its id, centre, certificate details and client, with
 * operations to ping, pull requests, send EDI files and check readiness.
 */
using ELRALIN.Framework.ApplicationProgramInterface;

namespace ELRALIN.ClientFramework.ApplicationProgrammingInterface
{
    using ELRALIN.Framework.Data;

  public interface IAwardingBody
  {
    string AwardingBodyId { get; }
    string CentreNumber { get; }
    ICertificateInfo CertificateDetails { get; }
    ELRALINLightClient Client { get; }
    string Name { get; }
    void Ping();
    bool PullRequest();
    void SendFileEdi(string fileName, ExamFile examFile);
    bool IsReadyForSending();
  }
}
