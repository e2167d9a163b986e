/*
 * Extension methods reading the code and native name from the LanguageAttribute on each Language
 * member, plus a name that is empty for English.
 */
using System.Linq;
using Common.Attributes;
using Common.Enums;

namespace Common.Helpers
{
    public static class LanguageCodeAttributeHelper
    {
        public static string GetCode(this Language language) => GetAttribute(language).Code;

        public static string GetNativeName(this Language language) => GetAttribute(language).NativeName;

        public static string GetRalbeTiaLanguage(this Language language)
        {
            // English maps to an empty string; every other language maps to its enum member name.
            return language == Language.English ? string.Empty : language.ToString();
        }

        private static LanguageAttribute GetAttribute(Language language)
        {
            var enumType = language.GetType();

            var memInfo = enumType.GetMember(language.ToString());

            // Keeps the member declared on the enum itself; First throws for an undefined numeric
            // value, and the indexing below throws when LanguageAttribute is missing.
            var declaringType = memInfo.First(m => m.DeclaringType == enumType);

            var attribute = declaringType.GetCustomAttributes(typeof(LanguageAttribute), false);

            return (LanguageAttribute)attribute[0];
        }
    }
}
