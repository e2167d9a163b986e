/*
 * Two security questions, each paired with an answer string, plus the chosen LoginMethod.
 */
using NordaTia.Models.Enums;

namespace NordaTia.Models.Profile
{
    public class SecuritySettingsModel
    {
        public SecuirityQuestionModel SecurityQuestion1 { get; set; }

        public SecuirityQuestionModel SecurityQuestion2 { get; set; }

        public string SecurityQuestionAnswer1 { get; set; }

        public string SecurityQuestionAnswer2 { get; set; }

        public LoginMethod LoginMethod { get; set; }
    }
}
