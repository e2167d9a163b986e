/*
 * Declares one parameterless check with no result, named for verifying page attributes.
 */
namespace Common.Analytics
{
    public interface IAnalyticsPagesValidator
    {
        void VerifyPagesHaveAttributes();
    }
}
