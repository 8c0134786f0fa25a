namespace ELRALIN.Global
{
    /// <summary>
    /// ELRALINRoles enum
    /// </summary>
    public enum ELRALINRole
    {
        /// <summary>
        /// Super User
        /// </summary>
        SuperUser = 1,

        /// <summary>
        /// School Administrator
        /// </summary>
        SchoolAdministrator = 2,

        /// <summary>
        /// Exam Officer
        /// </summary>
        ExamOfficer = 3
    }
}
