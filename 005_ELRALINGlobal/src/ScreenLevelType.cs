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
        BothSuperUserAndSchool = 3
    }
}
