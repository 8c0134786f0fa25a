/*
 * Contract for a loaded certificate: the awarding body and centre identifiers read from it, the
 * certificate itself, and an export as bytes.
 */
using System.Collections.ObjectModel;
using System.Security.Cryptography.X509Certificates;

namespace ELRALIN.Framework.ApplicationProgramInterface
{
    public interface ICertificateInfo
    {
        ReadOnlyCollection<string> AwardingBodyId { get; }
        ReadOnlyCollection<string> CentreNumbers { get; }
        X509Certificate2 Certificate { get; }

        byte[] Export();
    }
}
