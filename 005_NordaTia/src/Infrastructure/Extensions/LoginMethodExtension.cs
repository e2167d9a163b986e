/*
 * Gives the localized name of a login method. A value that is not listed yields an empty string
 * instead of throwing.
 */
using NordaTia.Models.Enums;
using NordaTia.Resources.Multilingual;

namespace NordaTia.Infrastructure.Extensions
{
	public static class LoginMethodExtension
	{
		public static string GetName(this LoginMethod loginMethod)
		{
			switch (loginMethod)
			{
				case LoginMethod.Email:
					return Labels.Email;
				case LoginMethod.Phone:
					return Labels.Phone;
				case LoginMethod.EmailPhone:
					return Labels.EmailOrPhone;
				default:
					return string.Empty;
			}
		}
	}
}
