/*
 * Declares a static class with no members in the helpers namespace.
 */
namespace Common.Helpers
{
    public static class DBHelper
    {
    }
}
