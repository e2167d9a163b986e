/*
 * A long flag set of user permissions, grouped by prefix into bit ranges: C_ 1–5, R_ 10–13, LC_
 * 20–29, TKS_ 30–33, I_ 40, and equipment checks 50–52. None is bit 0, while Undefined has no bits
 * set.
 */
using System;

namespace Common.Enums
{
	[Flags]
	public enum PermissionType : long
	{
		Undefined = 0,
		None = 1,
		C_Access = 1 << 1,
		C_DataEntry = 1 << 2,
		C_Sync = 1 << 3,
		C_AdminUnlock = 1 << 4,
		C_UnitsConfig = 1 << 5,
		R_Access = 1 << 10,
		R_DataEntry = 1 << 11,
		R_AddProduct = 1 << 12,
		R_EditInvoice = 1 << 13,
		LC_Access = 1 << 20,
		LC_EditLineCheck = 1 << 21,
		LC_AddLineCheck = 1 << 22,
		LC_EditPrepStationStandards = 1 << 23,
		LC_EditContainers = 1 << 24,
		LC_EditThresholdStars = 1 << 25,
		LC_EditThresholdTemps = 1 << 26,
		LC_EditThresholdLocalAlerts = 1 << 27,
		LC_EditThresholdGlobalAlerts = 1 << 28,
		LC_EditCompletionRange = 1 << 29,
		TKS_Access = 1 << 30,
		/// <summary>
		/// From bit 31 on, the 1L literal is needed; an int 1 &lt;&lt; 31 is negative and would set
		/// every upper bit when widened to long.
		/// </summary>
		TKS_Catering = 1L << 31,
		TKS_Scaling = 1L << 32,
		TKS_InventoryAdjustment = 1L << 33,
		I_Access = 1L << 40,
		LC_EquipmentCheckAccess = 1L << 50,
		LC_AddEquipmentCheck = 1L << 51,
		LC_EditEquipmentCheck = 1L << 52,
	}
}
