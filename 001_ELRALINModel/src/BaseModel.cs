/*
 * Declares an abstract base type that has no members.
 */
namespace ELRALIN.Model
{
    public abstract class BaseModel
    {

    }
}
