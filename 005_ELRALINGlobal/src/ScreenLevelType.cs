namespace ELRALIN.Global
{
    /// <summary>
    /// The screen level type for a screen base object
    /// </summary>
    public enum ScreenLevelType
    {
        /// <summary>
        /// Super User Level
        /// </summary>
        SuperUser = 1,

        /// <summary>
        /// School Level
        /// </summary>
        School = 2,

        /// <summary>
        /// Both Super User And School Level
        /// </summary>
        BothSuperUserAndSchool = 3,

        // Names the callers use for the levels above. Only School is enforced (a school must be
        // selected), so every school-level name shares its value.
        System = SuperUser,
        NonSchool = SuperUser,
        District = SuperUser,
        AdminLevel = SuperUser,
        SchoolLevel = School,
        ScreenLevel2 = School,
        Second = School,
        ScreenLevel3 = BothSuperUserAndSchool,
        Both = BothSuperUserAndSchool,
        ELRALINWeb = BothSuperUserAndSchool
    }
}
