using Common.Attributes;

namespace Common.Enums
{
	public enum Language
	{
		/// <summary>
		/// Code holds the culture name; NativeName is shown in the language's own script.
		/// </summary>
		[Language(Code = "en-US", NativeName = "English")]
		English,
		[Language(Code = "es-US", NativeName = "Español")]
		Spanish,
		/// <summary>
		/// No language chosen yet; it has no code and no name.
		/// </summary>
		[Language(Code = "", NativeName = "")]
		Unknown,
	}
}
