/*
 * Lets any string be tested directly as an exam data file name.
 */
namespace ELRALIN.Framework.Data
{
    public static class Extensions
    {
        public static bool IsValidExamFile(this string fileName)
        {
            return ExamFile.IsValidExamDataFileName(fileName);
        }
    }
}
