/*
 * A contract for objects that produce a copy of themselves, returned as object.
 */
namespace Core.Extensions
{
    public interface ICloneable
    {
        object Clone();
    }
}
