/*
 * Regex checks for centre numbers, MIS identifiers and awarding body ids, used when reading
 * certificates and when building or parsing party ids.
 */
using System.Text.RegularExpressions;
using ELRALIN.Framework.ApplicationProgramInterface;

namespace ELRALIN.Framework.Data
{
    /// <summary>
    /// Provides functions for validating data types
    /// </summary>
    public static class StringValidators
    {
        //centre number - 08473 or 9094B
        private static Regex CNValidator = new Regex("^[0-9A-Za-z]{5}$");
        //MIS - 3456 or 1234
        private static Regex MISValidator = new Regex("^[0-9]{3,4}$");
        //centre sub number - 084733 or 909400
        private static Regex TalriRaSubsiteValidator = new Regex("^[0-9A-Za-z]{6}[A-Za-z]{0,1}$");
        //edifact sub number - 90940B or 90940
        private static Regex EdifactSubCentreCNValidator = new Regex("^[0-9]{5}[A-Za-z]{0,1}$");

        /// <summary>
        /// Accepts if any of three patterns match: five alphanumerics ("9094B"), five digits plus
        /// an optional letter ("90940B"), or six alphanumerics plus an optional letter ("084733").
        /// Null or empty gives false.
        /// </summary>
        public static bool IsValidCentreNumber(string centreNumber)
        {
            if (string.IsNullOrEmpty(centreNumber))
            {
                return false;
            }
            if (centreNumber.Trim().Length == 0)
            {
                return false;
            }
            if (CNValidator.IsMatch(centreNumber))
            {
                return true;
            }
            if (EdifactSubCentreCNValidator.IsMatch(centreNumber))
            {
                return true;
            }
            if (TalriRaSubsiteValidator.IsMatch(centreNumber))
            {
                return true;
            }
            return false;
        }

        //Awarding Body number - 01
        private static Regex ABValidator = new Regex("^[0-9]{2}$");

        /// <summary>
        /// Exactly two digits, e.g. "01"; a null id makes Regex.IsMatch throw ArgumentNullException
        /// rather than return false.
        /// </summary>
        public static bool IsValidAwardingBodyId(string id)
        {
            return ABValidator.IsMatch(id);
        }

        /// <summary>
        /// Three or four digits only, so "12" and "12345" fail.
        /// </summary>
        public static bool IsValidManagementInformationSystemIdentifier(string identifier)
        {
            return MISValidator.IsMatch(identifier);
        }
    }
}
