/*
 * Holds a single path to an EDI file, with no behaviour.
 */
namespace ELRALIN.Model
{
    public class EdiFileInformation
    {
        public string FilePath { get; set; }
    }
}
