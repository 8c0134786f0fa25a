/*
 * Builds and parses the party id strings for centres ("syvifen:ncn:" plus a centre number) and
 * awarding bodies ("syvifen:ab:" plus two digits). It also holds role and service constants and
 * derives message routing from an exam file name. Parsing returns null for anything without the
 * prefix or failing StringValidators. Building an awarding body id throws on bad input.
 */
using System;
using System.Globalization;

namespace ELRALIN.Framework.Data
{
    public static class EdiActions
    {
        /// <summary>
        /// Same pattern ExamFile uses; e.g. "A1234501.X02" gives DataType A, CentreNumber 12345,
        /// AwardingBodyID 01, SequenceNumber 02.
        /// </summary>
        public const string EdiFileTypeFormat = @"^(?<DataType>[ACDEFLMORSUXZacdeflmorsuxz]{1})(?<CentreNumber>[0-9A-Za-z]{5})(?<AwardingBodyID>[0-9]{2})\.[Xx](?<SequenceNumber>[0-9]{2})$";

        public static readonly string AwardingBodyRole = "awardingBody";
        public static readonly string CentreRole = "centre";

        public static readonly string EdiService = "uri:syvifen.org.uk/formats/edi/13";
        public static readonly string ELRALINService = "http://syvifen.org.uk/elralin";
        public static readonly string OldELRALINService = "uri:syvifen.org.uk/formats/a2s/schema/2010/12/a2cshema.xsd";
        public static readonly string CertificateService = "uri:telbetia.com/formats/certificate/1";
        public static readonly string EdifactService = "uri:beldetec.com/edifact";
        public static readonly string DefaultRole = "http://docs.oasis-open.org/ebxml-msg/ebms/v3.0/ns/core/200704/defaultRole";
        public static readonly string MisService = "uri:syvifen.org.uk/misQuery";

        private const string CentrePartyPrefix = "syvifen:ncn:";
        private const string AoPartyPrefix = "syvifen:ab:";

        /// <summary>
        /// Gives "syvifen:ncn:" plus the centre number, or null if the number is invalid. A string
        /// argument ignores the numeric format, so no padding is applied.
        /// </summary>
        public static string CentrePartyId(string centreNumber)
        {
            if (!StringValidators.IsValidCentreNumber(centreNumber))
            {
                return null;
            }
            // Every valid centre number has at least five characters, so the width of 5 never adds
            // padding.
            return string.Format(CultureInfo.InvariantCulture, "{0}{1,5:00000}", CentrePartyPrefix, centreNumber);
        }

        public static string CentreNumber(string ediName)
        {
            if (String.IsNullOrEmpty(ediName))
            {
                return null;
            }
            // The prefix is matched ignoring case, e.g. "SYVIFEN:NCN:9094B" yields "9094B"; the
            // remainder keeps its case.
            if (!ediName.StartsWith(CentrePartyPrefix, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            string s = ediName.Substring(CentrePartyPrefix.Length);
            if (!StringValidators.IsValidCentreNumber(s))
            {
                return null;
            }
            return s;
        }

        /// <summary>
        /// Unlike CentreNumber, a null name throws here, while an empty one returns null.
        /// </summary>
        public static string AwardingBodyId(string ediName)
        {
            if (ediName == null)
            {
                throw new ArgumentNullException("ediName");
            }
            if (!ediName.StartsWith(AoPartyPrefix, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            string s = ediName.Substring(AoPartyPrefix.Length);
            if (!StringValidators.IsValidAwardingBodyId(s))
            {
                return null;
            }
            return s;
        }

        /// <summary>
        /// For example, "01" gives "syvifen:ab:01".
        /// </summary>
        public static string AwardingBodyPartyId(string awardingBodyId)
        {
            if (awardingBodyId == null)
            {
                throw new ArgumentNullException("awardingBodyId");
            }
            if (awardingBodyId.Length != 2)
            {
                throw new ArgumentException("not valid ab id");
            }
            if (!Char.IsDigit(awardingBodyId[0]) || !Char.IsDigit(awardingBodyId[1]))
            {
                throw new ArgumentException("not valid ab id");
            }
            // The id is already two digits by this point, so the format adds nothing to it.
            return string.Format(CultureInfo.InvariantCulture, "{0}{1,2:00}", AoPartyPrefix, awardingBodyId);
        }

        public static string NewAwardingBodyPartyId(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            // No validation beyond null: any name is placed after the prefix.
            return string.Format(CultureInfo.InvariantCulture, "syvifen:elralin:ab:{0}", name);
        }

        public static void GetRouting(string fileName, out string source, out string destination)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            // ExamFile throws for a path with no file name. For a name that doesn't match, its
            // fields stay null and AwardingBodyPartyId then throws ArgumentNullException.
            var f = new ExamFile(fileName);
            // Types listed in ElectronicDataInterchangeFileType go from centre to awarding body.
            // For example, "A1234501.X02" gives source "syvifen:ncn:12345" and destination
            // "syvifen:ab:01", while "C1234501.X02" gives the reverse.
            if (f.IsAllowedToSend)
            {
                source = CentrePartyId(f.CentreNumber);
                destination = AwardingBodyPartyId(f.AwardingBodyId);
            }
            else
            {
                destination = CentrePartyId(f.CentreNumber);
                source = AwardingBodyPartyId(f.AwardingBodyId);
            }
        }
    }
}
