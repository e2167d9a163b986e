/*
 * A user's two chosen security questions with their answers and login method; the questions are
 * full objects and the answers are plain strings.
 */
using NordaTia.Models.Enums;

namespace NordaTia.Api.Models.Profile
{
    public class SecuritySettingsApiModel
    {
        public SecuirityQuestionApiModel SecurityQuestion1 { get; set; }
        public SecuirityQuestionApiModel SecurityQuestion2 { get; set; }
        public string SecurityQuestionAnswer1 { get; set; }
        public string SecurityQuestionAnswer2 { get; set; }
        public LoginMethod LoginMethod { get; set; }
    }
}
