/*
 * Keys for stored settings. Members up to LastDownloadTime take the implicit values 0 to 11, so
 * inserting one there renumbers all that follow; later groups use fixed values from 100.
 */
namespace Common.Enums
{
	public enum SettingType
	{
		None = -1,
		ServerUrl,
		DBSchemeVersion,
		SessionId,
		AppSettings,
		SessionIdUTF,
		LastWeeklyActionDateOsUnsupported,
		LastApplicationVersion,
		Cookies,
		RequestedPermissions,
		LastUploadTime,
		LastLicensesSyncTime,
		LastDownloadTime,
		UseLeftSideKeyboard = 100,
		LastSelectedNode = 200,
		LastDailyActionDateTaskListReceived = 201,
		IsTemperatureTypeFahrenheit = 300,
		LastWeeklyActionDateRecipeListReceived = 400,
		LastRecipesEventLocation = 500,
		LastRecipesEventDate = 501
	}
}
