/*
 * Pairs an EDI file path with a school's integer identifier and holds no behaviour.
 */
using System.Resources;
using ELRALIN.Global;
using ELRALIN.Resources;
using System.Web;
using System.Web.Mvc;

namespace ELRALIN.Model
{
    public class EdiFileNotConnectedInformation
    {
        public string FilePath { get; set; }

        public int SchoolId { get; set; }
    }
}
