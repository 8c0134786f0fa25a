/*
 * Reads centre numbers, MIS identifiers and awarding body ids from an X.509 certificate's subject
 * name and from the directory addresses in its first Subject Alternative Name extension. badSplit
 * turns each name into key=value lines. extract_name then sorts those lines so OU entries come
 * before CN entries, and files each CN under the most recent of OU=NCN, OU=AB or OU=MIS. The
 * constructor runs this at once, enforces the count rules and publishes deduplicated read-only
 * copies. Any failure throws, so a constructed instance always holds at least one awarding body
 * id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using ELRALIN.Framework.Data;

namespace ELRALIN.Framework.ApplicationProgramInterface
{
    public class ELRALINAccessKey
    {
        /// <summary>
        /// These lists collect across the subject and every directory address and may hold
        /// duplicates. They are deduplicated only when copied into the public properties.
        /// </summary>
        private IList<string> misIdentifiers = new List<string>();
        private IList<string> centreNumbers = new List<string>();
        private IList<string> awardingBodyIds = new List<string>();

        public ELRALINAccessKey(X509Certificate2 cert)
        {
            Certificate = cert;
            ExtractFromCertificate();
        }

        /// <summary>
        /// Ranks a key for the sort in extract_name: O is 1, OU 2 and CN 3, and any other key ranks
        /// -1 and sorts first.
        /// </summary>
        private static int getVal(string s)
        {
            switch (s)
            {
                case "C=":
                    return 0;
                case "O":
                    return 1;
                case "OU":
                    return 2;
                case "CN":
                    return 3;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Sorting puts every OU of the name before every CN, so the OU that sets userType is seen
        /// first; e.g. ["CN=12345", "OU=NCN"] becomes ["OU=NCN", "CN=12345"] and 12345 is added as
        /// a centre number. userType restarts at INVALID for each name, so a CN with no recognised
        /// OU in the same name is ignored.
        /// </summary>
        private void extract_name(string[] name)
        {
            var names = new List<string>(name);
            names.Sort((a, b) =>
                           {
                               if (a.Equals(b))
                               {
                                   return 0;
                               }
                               var sa = a.Split('=')[0];
                               var sb = b.Split('=')[0];

                               return getVal(sa) - getVal(sb);
                           });
            var userType = "INVALID";
            foreach (var n in names)
            {
                if (n.Equals("OU=NCN"))
                {
                    userType = "NCN";
                }
                else if (n.Equals("OU=AB"))
                {
                    userType = "AB";
                }
                else if (n.Equals("OU=MIS"))
                {
                    userType = "MIS";
                }
                else if (n.StartsWith("CN=", StringComparison.Ordinal))
                {
                    // validID throws InvalidDataException when the id fails the format for its
                    // kind, so one malformed CN aborts the whole construction.
                    var id = n.Substring(3); //get the number

                    if (validID(userType, id) && userType.Equals("NCN"))
                    {
                        centreNumbers.Add(id.ToString());
                    }
                    if (validID(userType, id) && userType.Equals("MIS"))
                    {
                        misIdentifiers.Add(id.ToString());
                    }
                    else if (validID(userType, id) && userType.Equals("AB"))
                    {
                        awardingBodyIds.Add(id.ToString());
                    }
                }
            }
        }

        

        private void ExtractFromCertificate()
        {
            // Format(true) writes one RDN per line, which badSplit turns into the key=value array.
            extract_name(badSplit(Certificate.SubjectName.Format(true)));

            var e = Certificate.Extensions.GetEnumerator();
            while (e.MoveNext())
            {
                var oi = e.Current;
                // Only the first extension with this friendly name is read; the break below stops
                // the scan.
                if (oi.Oid.FriendlyName == "Subject Alternative Name")
                {
                    var ae = new AsnEncodedData(oi.Oid, oi.RawData);
                    // After DirectoryAddresses every directory address starts with the "Directory
                    // Address" marker, so the split yields one piece per address plus whatever
                    // text precedes the first.
                    string san = DirectoryAddresses(ae.Format(true));
                    var formats = san.Split(new[] { "Directory Address" }, StringSplitOptions.None);

                    foreach (var f in formats)
                    {
                        // Each piece is parsed on its own, so an address's OU governs only the CNs
                        // within that address.
                        extract_name(badSplit(f));
                    }
                    break;
                }
            }
            // After both passes, there must be at least one centre number or MIS id, at least one
            // awarding body id, and never both centre numbers and MIS ids. The first two rules
            // throw InvalidDataException, the last InvalidOperationException.
            if (centreNumbers.Count < 1 && misIdentifiers.Count < 1)
            {
                 throw new InvalidDataException("No centre numbers specified");
            }
            if (awardingBodyIds.Count < 1)
            {
                throw new InvalidDataException("No Awarding Body identifiers specified");
            }
            if (centreNumbers.Count != 0 && misIdentifiers.Count != 0)
            {
                throw new InvalidOperationException("Cannot have both MIS and centre identifiers");
            }

            // Distinct keeps first occurrences, so an id listed in both the subject and the SAN
            // appears once.
            AwardingBodyId = new ReadOnlyCollection<string>(awardingBodyIds.Distinct().ToList());
            CentreNumbers = new ReadOnlyCollection<string>(centreNumbers.Distinct().ToList());
            ManagementInformationSystemIdentifiers = new ReadOnlyCollection<string>(misIdentifiers.Distinct().ToList());
        }

        public ReadOnlyCollection<string> AwardingBodyId
        {
            get;
            private set;
        }

        public ReadOnlyCollection<string> CentreNumbers
        {
            get;
            private set;
        }

        public ReadOnlyCollection<string> ManagementInformationSystemIdentifiers
        {
            get;
            private set;
        }

        public X509Certificate2 Certificate
        {
            get;
            private set;
        }

        #region Validator Functions

        /// <summary>
        /// Returns false only for a userType it doesn't know, such as INVALID; for NCN, MIS or AB
        /// it either returns true or throws.
        /// </summary>
        private static bool validID(string userType, string id)
        {
            switch (userType)
            {
                case "NCN":
                    if (StringValidators.IsValidCentreNumber(id))
                    {
                        return true;
                    }
                    throw new InvalidDataException("Centre number not valid: " + id);
                case "MIS":
                    if (StringValidators.IsValidManagementInformationSystemIdentifier(id))
                    {
                        return true;
                    }
                    throw new InvalidDataException("MIS identifier not valid: " + id);
                case "AB":
                    if (StringValidators.IsValidAwardingBodyId(id))
                    {
                        return true;
                    }
                    throw new InvalidDataException("Award body number not valid: " + id);
            }

            return false;
        }


        #endregion

        /// <summary>
        /// Mono formats a directory address of the Subject Alternative Name as "Unknown (164)=" and
        /// the DER of the name in hexadecimal; this writes it the way Windows does.
        /// </summary>
        static string DirectoryAddresses(string formatted)
        {
            return Regex.Replace(formatted, @"Unknown \(164\)=([0-9A-Fa-f]+)", m =>
            {
                // Each pair of hex digits becomes one byte, e.g. "AB12" gives 0xAB, 0x12; an odd
                // trailing digit is dropped by the integer division.
                string hex = m.Groups[1].Value;
                byte[] der = new byte[hex.Length / 2];
                for (int i = 0; i < der.Length; i++)
                {
                    der[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
                }
                // The marker text matches the split string in ExtractFromCertificate, and
                // Format(true) puts each RDN on its own line for badSplit.
                return "Directory Address:\n" + new X500DistinguishedName(der).Format(true);
            });
        }

        /// <summary>
        /// Splits on CRLF or LF, trims, and keeps only lines holding '='. For example, a piece of
        /// ":", "OU=NCN" and "CN=12345" lines gives ["OU=NCN", "CN=12345"].
        /// </summary>
        static string[] badSplit(string formatted)
        {
            string[] tokens = formatted.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            IList<string> l = new List<string>();
            foreach (var str2 in tokens)
            {
                var str = str2.Trim();
                if (str.Contains("="))
                {
                    l.Add(str);
                }
            }
            return l.ToArray();
        }
    }
}
