/*
 * Data-type letters whose exam files ExamFile marks as allowed to send.
 */
namespace ELRALIN.Framework.TransactionInformation
{
    public enum ElectronicDataInterchangeFileType
    {
        A, E, F, M
    }
}
