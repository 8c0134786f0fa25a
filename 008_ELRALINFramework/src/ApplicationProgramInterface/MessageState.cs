/*
 * Enumerates the states a message can be recorded in.
 */
namespace ELRALIN.Framework.ApplicationProgramInterface
{
    public enum MessageState
    {
        Sent,
        Received,
        Error,
        Unknown
    }
}
