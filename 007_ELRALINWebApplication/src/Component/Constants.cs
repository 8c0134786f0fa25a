namespace ELRALIN.Component.Constants
{
    /// <summary>
    /// MIS application names (compared with CommonSetting.MISApplicationName).
    /// </summary>
    public enum MISApplicationNameContext
    {
        Facility
    }
}
