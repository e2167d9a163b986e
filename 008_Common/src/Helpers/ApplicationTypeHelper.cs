/*
 * Maps an ApplicationType value to a display name: the two multi-word values get a spaced name,
 * and every other value falls back to the enum member's own name.
 */
using Common.Enums;

namespace Common.Helpers
{
    public static class ApplicationTypeHelper
    {
        public static string GetApplicationName(this ApplicationType appType)
        {
            switch (appType)
            {
                case ApplicationType.LineCheck:
                    return "Line Check";
                case ApplicationType.KitchenSync:
                    return "Kitchen Sync";
                default:
                    return appType.ToString();
            }
        }
    }
}
