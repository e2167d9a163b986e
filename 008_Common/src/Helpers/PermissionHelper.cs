/*
 * Turns the permission strings received for a user into PermissionType flags and decides whether
 * the current application type may log in. CalculatePermissions matches known keys exactly against
 * the list and ORs the matched flags together. CanApplicationLogin reads the application type and
 * permissions from BaseAppSettings.Instance, so it reflects whatever Permissions value was stored
 * there.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Enums;
using Xamarin.Forms;

namespace Common.Helpers
{
    public static class PermissionHelper
    {
        /// <summary>
        /// Keys are compared as whole strings, and strings not present in this table contribute
        /// nothing.
        /// </summary>
        private static readonly Dictionary<string, PermissionType> PermissionDictionary = new Dictionary<string, PermissionType>
        {
            { "264|568", PermissionType.C_Access },
            { "264|569", PermissionType.C_DataEntry },
            { "264|570", PermissionType.C_Sync },
            { "264|579", PermissionType.C_AdminUnlock },
            { "264|616", PermissionType.C_UnitsConfig },
            { "214|459", PermissionType.I_Access },
            { "269|575", PermissionType.R_Access },
            { "269|576", PermissionType.R_DataEntry },
            { "269|577", PermissionType.R_AddProduct },
            { "269|578", PermissionType.R_EditInvoice },
            { "272|580", PermissionType.LC_Access },
            { "272|593", PermissionType.LC_EditLineCheck },
            { "272|594", PermissionType.LC_AddLineCheck },
            { "272|595", PermissionType.LC_EditPrepStationStandards },
            { "272|596", PermissionType.LC_EditContainers },
            { "272|597", PermissionType.LC_EditThresholdStars },
            { "272|598", PermissionType.LC_EditThresholdTemps },
            { "272|599", PermissionType.LC_EditThresholdLocalAlerts },
            { "272|600", PermissionType.LC_EditThresholdGlobalAlerts },
            { "272|607", PermissionType.LC_EditCompletionRange },
            { "272|619", PermissionType.LC_AddEquipmentCheck },
            { "272|620", PermissionType.LC_EditEquipmentCheck },
            { "272|621", PermissionType.LC_EquipmentCheckAccess },
            { "270|580", PermissionType.TKS_Access },
            { "270|581", PermissionType.TKS_Catering },
            { "270|582", PermissionType.TKS_Scaling },
            { "270|306", PermissionType.TKS_InventoryAdjustment },
        };

        public static PermissionType CalculatePermissions(IList<string> permissions)
        {
            var calculatedPermissions = PermissionType.None;

            if (permissions != null)
            {
                // Iterates the table rather than the input, so duplicate input strings count once
                // and unknown ones drop out; Contains scans the list once per table entry.
                var listOfPermissions = PermissionDictionary.Where(x => permissions.Contains(x.Key)).Select(x => x.Value);

                // Aggregate without a seed throws on an empty sequence, so it runs only when
                // something matched; otherwise the result stays None.
                if (listOfPermissions.Any())
                {
                    // For input "264|568" and "264|570" the result is C_Access | C_Sync.
                    calculatedPermissions = listOfPermissions.Aggregate((accum, current) => accum |= current);
                }
            }

            return calculatedPermissions;
        }

        public static bool CanApplicationLogin
        {
            get
            {
                // Each case matches only when its access flag is set; a listed type without its
                // flag, or any unlisted type, falls to default and returns false.
                switch (BaseAppSettings.Instance.ApplicationType)
                {
                    case ApplicationType.Counter when BaseAppSettings.Instance.Permissions.HasFlag(PermissionType.C_Access):
                    case ApplicationType.Impact when BaseAppSettings.Instance.Permissions.HasFlag(PermissionType.I_Access):
                    case ApplicationType.Reconciler when BaseAppSettings.Instance.Permissions.HasFlag(PermissionType.R_Access):
                    case ApplicationType.LineCheck when BaseAppSettings.Instance.Permissions.HasFlag(PermissionType.LC_Access):
                    case ApplicationType.KitchenSync when BaseAppSettings.Instance.Permissions.HasFlag(PermissionType.TKS_Access):
                        return true;
                    default:
                        return false;
                }
            }
        }
    }
}
